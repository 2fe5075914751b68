/*
 * Drives a reset-password form. The constructor localizes the note, the button text and the email
 * placeholder, then wires a tap on the submit stack. On a tap, a non-blank address is trimmed into
 * a LoginLayer and passed to PasswordHelpers.DoResetPasswordAsync while PagePassword shows its
 * loading state. A non-empty returned string counts as success: a toast is shown and the main page
 * switches to the login page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxriNor.Helpers;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Database;
using IxriNor.Helpers.Dependency;
using IxriNor.Models;

namespace IxriNor.Views.ChildPassword
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ViewResetPassword : ContentView
	{
		public ViewResetPassword()
		{
			InitializeComponent();
            SetOnLoadData();
        }

        #region Events & Methods (SetOnLoadData)
        void SetOnLoadData()
        {
            LabelResetPasswordNote.TextColor = Color.White;
            TextSumbit.TextColor = Color.White;
            TextEmailAddress.PlaceholderColor = Color.FromHex(Colors.DarkBlue);

            LabelResetPasswordNote.Text = IxriNor.Models.LocalResource.Messages.TextResetPasswordNote;
            TextSumbit.Text = IxriNor.Models.LocalResource.Messages.TextResetPassword.ToUpper();
            TextEmailAddress.Placeholder = IxriNor.Models.LocalResource.Messages.TextEnterEmail;

            // The recognizer is attached to StackSubmitButton, so taps on that view start the
            // submit.
            TapGestureRecognizer TapSubmitButton = new TapGestureRecognizer();
            StackSubmitButton.GestureRecognizers.Add(TapSubmitButton);

            TapSubmitButton.Tapped += TapSubmitButton_Tapped;
        }
        #endregion

        #region Events & Methods (TapSubmitButton)

        /// <summary>
        /// Awaits the reset call; the loading flag is set before and cleared after.
        /// </summary>
        async void TapSubmitButton_Tapped(object sender, EventArgs e)
        {
            // An empty, blank or null address only moves focus to the entry; no request is made
            // and the loading state is untouched.
            if (string.IsNullOrWhiteSpace(TextEmailAddress.Text))
            {
                TextEmailAddress.Focus();
                return;
            }
            PagePassword.SetLoadingVisibility(true);

            PasswordHelpers helper = new PasswordHelpers();
                LoginLayer login = new LoginLayer() { Username = TextEmailAddress.Text.Trim() };
                // A null or empty result leaves the user on this form with no message.
                if(!String.IsNullOrEmpty(await helper.DoResetPasswordAsync(login)))
                {
                    DependencyService.Get<ToastMessage>().ShowToastMessage("Your new password has been sent to your registered email address.");
                    Application.Current.MainPage = new PageLogin();
                }
            // Runs on both outcomes, and on success it runs after the page switch; if the awaited
            // call throws, this line is not reached.
            PagePassword.SetLoadingVisibility(false);
        }
        #endregion
    }
}
