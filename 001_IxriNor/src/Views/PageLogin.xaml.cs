/*
 * Runs the login form. Each appearance sets its placeholders, texts and colors. Tap handlers are
 * attached once. A login tap checks that both fields have text, shows a loading stack and awaits
 * LoginHelpers.DoLoginAsync. On success it saves Response.Login, sets Globals.IsUserLoggedIn,
 * shows a toast and switches to the home page. The back button also goes to the home page, and
 * forgot-password swaps in PagePassword.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.System;
using IxriNor.Helpers.Dependency;
using IxriNor.Helpers.Database;
using IxriNor.Models;
using IxriNor.Models.LocalResource;

namespace IxriNor.Views
{
    public partial class PageLogin : ContentPage
    {
        public PageLogin()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true stops the default back handling after the root page is replaced.
            Application.Current.MainPage = new ChildSplashScreen.PageHome();
            return true;
        }

        /// <summary>
        /// Handlers are added on the first appearance only, so repeat visits keep one login and
        /// one forgot-password handler.
        /// </summary>
        protected override void OnAppearing()
        {
            TextEmailId.Placeholder = Messages.TextEnterEmail;
            TextPassword.Placeholder = Messages.TextEnterPassword;
            TextLogin.Text = Messages.TextLogin;
            TextForgotPassword.Text = Messages.TextForgotPassword;
            TextEmailId.PlaceholderColor = Color.FromHex(Colors.DarkBlue);
            TextPassword.PlaceholderColor = Color.FromHex(Colors.DarkBlue);
            TextLogin.TextColor = Color.White;
            // Both recognizers are added together below, so one nonzero count shows that both
            // handlers already exist, while the text and color setup above still reruns.
            if (StackLogin.GestureRecognizers.Count > 0)
                return;
            var gesture = new TapGestureRecognizer();
            StackLogin.GestureRecognizers.Add(gesture);
            gesture.Tapped += TapFrameLogin_Tapped;
            var gesture1 = new TapGestureRecognizer();
            TextForgotPassword.GestureRecognizers.Add(gesture1);
            gesture1.Tapped += TapForgotPassword_Tapped;
        }

        private void TapForgotPassword_Tapped(object sender, EventArgs e)
        {
            Application.Current.MainPage = new PagePassword();
        }

        private async void TapFrameLogin_Tapped(object sender, EventArgs e)
        {
            // IsNullOrEmpty lets whitespace-only input through, and Trim below then sends it as an
            // empty string.
            if(String.IsNullOrEmpty(TextEmailId.Text))
            {
                TextEmailId.Focus();
                return;
            }
            if (String.IsNullOrEmpty(TextPassword.Text))
            {
                TextPassword.Focus();
                return;
            }
            TextEmailId.Unfocus();
            TextPassword.Unfocus();
            SetLoadingVisibility(true);
            // The loading stack stays visible for at least this one second before the request is
            // made.
            await Task.Delay(TimeSpan.FromSeconds(1));
            // Trim strips surrounding spaces, so " user@site " is sent as "user@site".
            var data = new LoginLayer() { Username = TextEmailId.Text.Trim() + "", Password = TextPassword.Text.Trim() + "" };
            bool status = await new LoginHelpers().DoLoginAsync(data);
            if (status)
            {
                // Response.Login is read only after DoLoginAsync reports success.
                AccountHelpers.SaveUserData(Response.Login);
                Globals.IsUserLoggedIn = true;
                DependencyService.Get<ToastMessage>().ShowToastMessage("Login Success");
                Application.Current.MainPage = new ChildSplashScreen.PageHome();
            }
            // On failure this is the only step after the request: the loading stack hides and both
            // fields keep their text for another try.
            SetLoadingVisibility(false);
        }

        private void SetLoadingVisibility(bool isVisible)
        {
            StackLoading.IsVisible = isVisible;
        }
    }
}
