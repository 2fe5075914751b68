/*
 * Shows the contact screen: company address, phone and email labels, plus two help links. Taps on
 * phone and email hand tel: and mailto: URIs, built from the Messages strings, to the device. The
 * two help labels push a PopupContact popup titled for that topic. Back, by tap or hardware key,
 * replaces the main page with a new PageHome.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using IxriNor.Models.LocalResource;
using IxriNor.Views.ChildSplashScreen;
using IxriNor.Helpers.Constants;

namespace IxriNor.Views
{
	public partial class PageContact : ContentPage
	{
		public PageContact()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			#region Control Declaration
			// Header colour and title are set on every appearance, before the first-appearance
			// check below.
			GridHeader.BackgroundColor = Color.FromHex(Colors.DarkBlue);
			LabelContactUs.Text = Messages.TextMenuContactUs.ToUpper();
			// The recognizers are added, and the texts set, on the first appearance only.
			if (StackBack.GestureRecognizers.Count > 0)
				return;
			var tapStackBackTapped = new TapGestureRecognizer();
			StackBack.GestureRecognizers.Add(tapStackBackTapped);
			tapStackBackTapped.Tapped += TapStackBack_Tapped;

			// Environment.NewLine is passed as argument {0}, so any {0} in the address format text
			// becomes a line break.
			LabelAddress.Text = string.Format(Messages.TextCompanyAddress, Environment.NewLine);
			LabelMobileNo.Text = Messages.TextCompanyNo;
			LabelCompanyEmail.Text = Messages.TextCompanyEmail;
			#endregion

			#region Tapped Addons
			var tapCompanyEmailTapped = new TapGestureRecognizer();
			LabelCompanyEmail.GestureRecognizers.Add(tapCompanyEmailTapped);
			tapCompanyEmailTapped.Tapped += TapCompanyEmail_Tapped;

			var tapCompanyNoTapped = new TapGestureRecognizer();
			LabelMobileNo.GestureRecognizers.Add(tapCompanyNoTapped);
			tapCompanyNoTapped.Tapped += TapCompanyNo_Tapped;

			var tapIssueReoslveTapped = new TapGestureRecognizer();
			LabelIssueResolution.GestureRecognizers.Add(tapIssueReoslveTapped);
			tapIssueReoslveTapped.Tapped += TapIssueReolve_Tapped;

			var tapNewPasswordTapped = new TapGestureRecognizer();
			LabelChangePassword.GestureRecognizers.Add(tapNewPasswordTapped);
			tapNewPasswordTapped.Tapped += TapNewPassword_Tapped;
			#endregion
		}

		#region Onclick Events
		private void TapNewPassword_Tapped(object sender, EventArgs e)
		{
			// The popup is pushed without await, so the handler returns without waiting for the
			// push to complete.
			PopupContact p = new PopupContact("Forgot/Change Password");
			Navigation.PushPopupAsync(p);
		}

		private void TapIssueReolve_Tapped(object sender, EventArgs e)
		{
			PopupContact p = new PopupContact("Issue Resolution");
			Navigation.PushPopupAsync(p);
		}

		private void TapCompanyNo_Tapped(object sender, EventArgs e)
		{
			// The number text goes into the URI as it is, and new Uri throws if the resulting
			// string is not a valid URI.
			Device.OpenUri(new Uri($"tel:{Messages.TextCompanyNo}"));
		}

		private void TapCompanyEmail_Tapped(object sender, EventArgs e)
		{
			// Same pattern as the phone tap, with the mailto: scheme so the device offers a mail
			// composer.
			Device.OpenUri(new Uri($"mailto:{Messages.TextCompanyEmail}"));
		}
		#endregion

		protected override bool OnBackButtonPressed()
		{
			BackEvent();
			// Returning true keeps the platform from handling the back press itself, so only
			// BackEvent runs.
			return true;
		}
		private void TapStackBack_Tapped(object sender, EventArgs e)
		{
			BackEvent();
		}
		private void BackEvent()
		{
			#region MoveToPreviousScreen
			Application.Current.MainPage = new PageHome();
			#endregion
		}
	}
}
