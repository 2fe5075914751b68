/*
 * Keeps the signed-in user's login response as JSON in userdata/user.dat in the app's local
 * storage, using PCLStorage. SaveUserData writes the file. GetUserData reads it back into
 * Response.Login and sets Globals.IsUserLoggedIn from whether the file holds any text.
 * DeleteLocalData removes the file and clears both values. Every method opens the folder and file
 * with OpenIfExists, so a missing folder or file is created instead of causing an error.
 */
using Newtonsoft.Json;
using PCLStorage;
using System.Threading.Tasks;
using IxriNor.Helpers.Constants;
using IxriNor.Models;

namespace IxriNor.Helpers.System
{
    public class AccountHelpers
    {
        public static async Task<bool> SaveUserData(LoginResponse response)
        {
            //User Data storage
            var LocalFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync("userdata", CreationCollisionOption.OpenIfExists);
            var file = await LocalFolder.CreateFileAsync("user.dat", CreationCollisionOption.OpenIfExists);
            await file.WriteAllTextAsync(JsonConvert.SerializeObject(response));


            return true;
        }

        /// <summary>
        /// Only creates userdata/isfirst.dat if it is absent, and writes nothing to it. Because the
        /// method is async void, callers cannot await it or catch its exceptions.
        /// </summary>
        public static async void createfirsttimrfile()
        {
            //User Data storage
            var LocalFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync("userdata", CreationCollisionOption.OpenIfExists);
            var file = await LocalFolder.CreateFileAsync("isfirst.dat", CreationCollisionOption.OpenIfExists);





        }

        public static async Task<LoginResponse> GetUserData()
        {

            // The flag starts false, so an empty or newly created file leaves the user signed out.
            Globals.IsUserLoggedIn = false;

            //User Data storage
            var LocalFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync("userdata", CreationCollisionOption.OpenIfExists);
            var file = await LocalFolder.CreateFileAsync("user.dat", CreationCollisionOption.OpenIfExists);
            string jsonData = await file.ReadAllTextAsync();
            // When the file is empty, Response.Login is left as it was and returned unchanged.
            if (!string.IsNullOrEmpty(jsonData))
            {
                Globals.IsUserLoggedIn = true;
                Response.Login = JsonConvert.DeserializeObject<LoginResponse>(jsonData);
            }


            return Response.Login;
        }

        public static async Task<bool> DeleteLocalData()
        {
            //User Data storage
            var LocalFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync("userdata", CreationCollisionOption.OpenIfExists);
            // The file is opened, or created, first so there is an object to delete. The in-memory
            // login state is cleared afterwards.
            var file = await LocalFolder.CreateFileAsync("user.dat", CreationCollisionOption.OpenIfExists);
            await file.DeleteAsync();
            Response.Login = null;
            Globals.IsUserLoggedIn = false;
            return true;

        }

    }
}
