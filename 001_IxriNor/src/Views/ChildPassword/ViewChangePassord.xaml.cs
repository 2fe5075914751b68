/*
 * Change-password screen: it checks the old, new and confirm fields on tap, sends the change with
 * a session token, and on success logs in again with the new password and then opens PageHome. The
 * first-login state picks where the token and username come from: Response.FirstLoginData on a
 * first login, Response.Login otherwise. On a first login the old-password row is hidden and
 * filled from the first-login data, and the global first-login flag is cleared.
 */
using System;

using IxriNor.Helpers;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Database;
using IxriNor.Helpers.Dependency;
using IxriNor.Helpers.System;
using IxriNor.Models;
using IxriNor.Views.ChildSplashScreen;

using Xamarin.Forms;
using IxriNor.Models.LocalResource;

namespace IxriNor.Views.ChildPassword
{
    public partial class ViewChangePassord : ContentView
    {
        // Read before SetOnLoadData clears the flag: a returning user's session is in Response.Login.
        bool FirstLogin = Globals.IsFirstLogin;

        public ViewChangePassord()
        {
            InitializeComponent();
            SetOnLoadData();
        }
        /// <summary>
        /// Runs once from the constructor. It clears Globals.IsUserLoggedIn on every load, and only
        /// the re-login after a successful change sets it back to true.
        /// </summary>
        void SetOnLoadData()
        {
            // The global flag is still true here on a first login. The old password is filled from
            // the first-login data so that the empty-field check at submit passes even though its
            // row is hidden.
            if (Globals.IsFirstLogin)
            {
                Globals.IsFirstLogin = false;
                StackOldPassword.IsVisible = false;
                TextOldPassword.Text = Response.FirstLoginData.Password;
            }
            TextUsername.Text = FirstLogin ? Response.FirstLoginData.Username : Response.Login.UserName;
            TextOldPassword.PlaceholderColor = Color.FromHex(Colors.DarkBlue);
            TextNewPassword.PlaceholderColor = Color.FromHex(Colors.DarkBlue);
            TextConfirmPassword.PlaceholderColor = Color.FromHex(Colors.DarkBlue);
            TextSumbit.TextColor = Color.White;
            TextOldPassword.Placeholder = Messages.TextOldPassword;
            TextNewPassword.Placeholder = Messages.TextNewPassword;
            TextConfirmPassword.Placeholder = Messages.TextConfirmPassword;
            var tgr = new TapGestureRecognizer();
            TextSumbit.GestureRecognizers.Add(tgr);
            tgr.Tapped += TapStackSubmit_Tapped;
            Globals.IsUserLoggedIn = false;
        }

        void ShowErrorMessage(string message)
        {
            DependencyService.Get<ToastMessage>().ShowToastMessage(message);
        }

        /// <summary>
        /// The checks run in order and stop at the first failure, which is toasted and given focus.
        /// For example, a 5-character new password fails the length test, and because of the
        /// short-circuit IsPasswordValid is never called. An empty confirm field makes Equals
        /// false.
        /// </summary>
        async void TapStackSubmit_Tapped(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(TextOldPassword.Text))
            {
                ShowErrorMessage("Please enter your password.");
                TextOldPassword.Focus();
            }
            else if (string.IsNullOrEmpty(TextNewPassword.Text))
            {
                ShowErrorMessage("Please enter your new password.");
                TextNewPassword.Focus();
            }
            else if (TextNewPassword.Text.Length < 6 || !ValidationHelpers.IsPasswordValid(TextNewPassword.Text))
            {
                ShowErrorMessage("New password must contain 1 Uppercase, 1 Lowercase, 1 Special Character 1 Numerical digit & a total of at least 6 characters.");
                TextNewPassword.Focus();
            }
            else if (!TextNewPassword.Text.Equals(TextConfirmPassword.Text))
            {
                ShowErrorMessage("New password and confirm password are not same.");
                TextConfirmPassword.Focus();
            }
            else
            {
                // The loading indicator is cleared at the end only.
                PagePassword.SetLoadingVisibility(true);
                // Uses the FirstLogin value captured at construction, not the global flag that
                // SetOnLoadData has already cleared.
                ChangePassword change = new ChangePassword
                {
                    Token = FirstLogin ? Response.FirstLoginData.Token : Response.Login.Token,
                    NewPassword = TextNewPassword.Text.Trim(),
                    OldPassword = TextOldPassword.Text.Trim()
                };
                PasswordHelpers Password = new PasswordHelpers();
                // A null result means failure: no message is shown and the user stays on this
                // screen.
                var PasswordResult = await Password.DoChangePasswordAsync(change);
                // On success the user is logged in again with the trimmed username and the new
                // password, so Response.Login holds a fresh session before the home page opens.
                if (PasswordResult != null)
                {
                    ShowErrorMessage("Password successfully updated.");
                    LoginHelpers Login = new LoginHelpers();
                    {
                        var result = new LoginLayer
                        {
                            Username = TextUsername.Text.Trim(),
                            Password = TextNewPassword.Text.Trim()
                        };
                        var LoginResult = await Login.DoLoginAsync(result);
                        // Only a successful login saves Response.Login and marks the user as
                        // logged in. PageHome replaces the main page whether the login succeeded
                        // or failed.
                        if (LoginResult)
                        {
                            AccountHelpers.SaveUserData(Response.Login);
                            Globals.IsUserLoggedIn = true;
                        }
                        Application.Current.MainPage = new PageHome();
                    }
                }
                PagePassword.SetLoadingVisibility(false);
            }
        }
    }
}
