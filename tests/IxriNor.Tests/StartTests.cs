/*
 * Checks what a fresh start sets up and what survives a restart: the splash page, the states list,
 * the stored position, the restored login, and how swiping to home behaves. Session resets the
 * static fields of Response and Globals before each start. Any state seen after Restart must
 * therefore come from the data folder.
 */
using System.Linq;
using IxriNor.Helpers.Constants;
using Xamarin.Forms;
using Xunit;

namespace IxriNor.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheSplashLoadsStatesStoresThePositionAndRestoresTheLogin()
        {
            using (var session = new Session())
            {
                Assert.Equal("PageSplash", session.PageName);
                Assert.Contains("LabelAppName First by IxriNor", session.Screen);
                // States keep the order the backend sends them in.
                Assert.Equal(new[] { "Nevada", "California", "Oregon" }, Response.State.Select(s => s.StateName));
                // Both values come from Session.Home, "39.5296,-119.8138".
                Assert.Equal(39.5296, Globals.location.Latitude);
                Assert.Equal(-119.8138, Globals.location.Longitude);
                Assert.False(Globals.IsUserLoggedIn);

                var password = session.Register("ann@mail.example", "Ann Lee");
                session.LogIn("ann@mail.example", password);
                // Restart sets every Globals flag back to false first, so a true IsUserLoggedIn
                // below proves the login was reloaded.
                session.Restart();

                Assert.True(Globals.IsUserLoggedIn);
                Assert.Equal("ann@mail.example", Response.Login.UserName);
                session.Do("swipe");
                Assert.Contains("StackLogout [tap]", session.Screen);
            }
        }

        [Fact]
        public void SwipingToHomeDropsTheSplashPage()
        {
            using (var session = new Session())
            {
                // Re-sending disappearing and appearing to the splash must not leave a second page
                // or a toast once home is reached.
                session.AppearAgain();
                session.Do("swipe");
                Assert.Equal("PageHome", session.PageName);
                Assert.Single(((CarouselPage)session.Phone.App.MainPage).Children);
                Assert.Contains("StackRegister [tap]", session.Screen);
                Assert.Empty(session.Phone.Toasts);
            }
        }

        [Fact]
        public void SwipingWithLocationOffWarns()
        {
            using (var session = new Session(location: false))
            {
                // With location off the position keeps its default zero.
                Assert.Equal(0, Globals.location.Latitude);
                session.Do("swipe");
                Assert.Equal(new[] { "Please turn on location." }, session.Phone.Toasts);
            }
        }
    }
}
