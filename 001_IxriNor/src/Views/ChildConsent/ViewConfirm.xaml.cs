/*
 * Builds a confirmation panel whose texts come from the localized message resources, then wires
 * its taps. The close image and the cancel label share one recognizer, which hides the popup
 * through PageMatchConsent. The accept label shows a toast and replaces the app's main page with
 * the home page. Setup runs once from the constructor, after InitializeComponent, because it uses
 * the named controls that this call creates.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxriNor.Helpers;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Dependency;
using IxriNor.Models;

namespace IxriNor.Views.ChildConsent
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ViewConfirm : ContentView
	{
		public ViewConfirm()
		{
			InitializeComponent();
		    SetOnLoadData();
		}

        #region Events & Methods (SetOnLoadData)
        void SetOnLoadData()
        {
            TextUsername.Placeholder = IxriNor.Models.LocalResource.Messages.TextEnterEmail;
            TextPassword.Placeholder = IxriNor.Models.LocalResource.Messages.TextEnterPassword;
            LabelCancel.Text = IxriNor.Models.LocalResource.Messages.TextCancel.ToUpper();
            LabelOk.Text = IxriNor.Models.LocalResource.Messages.TextAccept.ToUpper();
            LabelDescription.Text = IxriNor.Models.LocalResource.Messages.TextAcceptNote;

            // Attaching one recognizer to two views means a tap on either of them reaches the same
            // handler.
            TapGestureRecognizer TapImageClose = new TapGestureRecognizer();
            ImageClose.GestureRecognizers.Add(TapImageClose);
            LabelCancel.GestureRecognizers.Add(TapImageClose);

            TapImageClose.Tapped += TapImageClose_Tapped;

            TapGestureRecognizer TapStackOkay = new TapGestureRecognizer();
            LabelOk.GestureRecognizers.Add(TapStackOkay);

            TapStackOkay.Tapped += TapStackOkay_Tapped;
        }
        #endregion

        #region Events & Methods (TapStackOkay - GestureRecognizer)
        void TapStackOkay_Tapped(object sender, EventArgs e)
        {
            // Nothing hides the popup here; the MainPage assignment that follows replaces the
            // current page instead.
            DependencyService.Get<ToastMessage>().ShowToastMessage("Consent has been successfully submitted.");

            Application.Current.MainPage = new Views.ChildSplashScreen.PageHome();
        }
        #endregion

        #region Events & Methods (TapImageClose - GestureRecognizer)
        void TapImageClose_Tapped(object sender, EventArgs e)
        {
            PageMatchConsent.SetPopupVisibility(false);
        }
        #endregion

    }
}
