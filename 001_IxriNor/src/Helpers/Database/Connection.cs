/*
 * Sends HTTP requests to the API at Globals.ApiBaseUrl and returns the reply body as a string,
 * with null meaning failure. Each call builds its own HttpClient that asks for JSON. An empty 200
 * reply becomes "Success" so callers can tell it apart from failure. In PostConnection and
 * GetConnection a 401 clears Globals.IsUserLoggedIn and makes PageLogin the main page, and most
 * other statuses show the server body in a toast. PostConnectionMatchConcent reports every non-200
 * status as a silent null.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Dependency;
using IxriNor.Models;
using IxriNor.Views;

namespace IxriNor.Helpers.Database
{
    public class Connection
    {
        /// <summary>
        /// Posts form content to EndPoint, relative to the base address. Returns the body on 200
        /// and null otherwise. Each non-200 status also has a side effect chosen by status and
        /// endpoint.
        /// </summary>
        public static async Task<string> PostConnection(string EndPoint, FormUrlEncodedContent formContent)
        {
            var client = new HttpClient();
            client.BaseAddress = new Uri(Globals.ApiBaseUrl);
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            HttpResponseMessage response;
            // A network error yields null, the failure value, like a refused request.
            try { response = await client.PostAsync(EndPoint, formContent); }
            catch (Exception) { return null; }
            if (response.StatusCode == global::System.Net.HttpStatusCode.OK)
            {
                var server_response = await response.Content.ReadAsStringAsync();
                // An empty body on 200 becomes "Success", so a caller that tests for null still
                // sees the call as successful.
                if (string.IsNullOrEmpty(server_response))
                    return "Success";
                return server_response;
            }
            else if (response.StatusCode == global::System.Net.HttpStatusCode.Unauthorized)
            {
                // The flag is cleared and the login page replaces the current page. The method
                // still falls through to return null.
                Globals.IsUserLoggedIn = false;
                Xamarin.Forms.Application.Current.MainPage = new PageLogin();
            }
            else if (EndPoint == "user/register")
            {
                // Any non-200, non-401 status from this endpoint shows this fixed message,
                // whatever the server sent.
                DependencyService.Get<ToastMessage>().ShowToastMessage("Email Address Already exist. Please use another email address.");
            }
            else
            { 
                // The student-info check fails quietly, with null and no toast.
                if (EndPoint == "User/ValidateStudentInfo")
                {
                    return null;
                }
                // For other endpoints the raw response body becomes the toast text.
                DependencyService.Get<ToastMessage>().ShowToastMessage(await response.Content.ReadAsStringAsync());
            }

                return null;
        }

        /// <summary>
        /// Sends the same request as PostConnection, but without the 401 handling or toast. Any
        /// non-200 status simply yields null.
        /// </summary>
        public static async Task<string> PostConnectionMatchConcent(string EndPoint, FormUrlEncodedContent formContent)
        {
            var client = new HttpClient { BaseAddress = new Uri(Globals.ApiBaseUrl) };
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            HttpResponseMessage response;
            try { response = await client.PostAsync(EndPoint, formContent); }
            catch (Exception) { return null; }
            if (response.StatusCode == global::System.Net.HttpStatusCode.OK)
            {
                var server_response = await response.Content.ReadAsStringAsync();
                if (string.IsNullOrEmpty(server_response))
                    return "Success";
                return server_response;
            }
            
            else
                return null;
        }

        /// <summary>
        /// GET counterpart of PostConnection, with the same return values and the same 401
        /// handling. Other statuses toast the body.
        /// </summary>
        public static async Task<string> GetConnection(string EndPoint)
        {

            var client = new HttpClient();
            client.BaseAddress = new Uri(Globals.ApiBaseUrl);
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // Network errors are caught here and turn into null, as in the two post methods.
            try
            {
                // .Result blocks the calling thread until the response arrives. A network error
                // raised here lands in the empty catch and ends as null.
                var response = client.GetAsync(EndPoint).Result;
                if (response.StatusCode == global::System.Net.HttpStatusCode.OK)
                {
                    var server_response = await response.Content.ReadAsStringAsync();
                    if (string.IsNullOrEmpty(server_response))
                        return "Success";
                    return server_response;
                }
                else if (response.StatusCode == global::System.Net.HttpStatusCode.Unauthorized)
                {
                    Globals.IsUserLoggedIn = false;
                    Xamarin.Forms.Application.Current.MainPage = new PageLogin();
                }
                else
                    DependencyService.Get<ToastMessage>().ShowToastMessage(response.Content.ReadAsStringAsync().Result);
            }
            catch (Exception)
            {
            }

            // Reached after a 401, after a toasted error status, and after any caught exception.
            return null;

        }
    }
}
