/*
 * Builds a comment popup whose labels and placeholder come from the localized message resources,
 * with the placeholder coloured dark blue. The close image and the cancel label share one
 * recognizer routed to TapImageClose_Tapped, and the OK label gets a recognizer of its own. Setup
 * runs from the constructor after InitializeComponent, since it uses the named controls.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxriNor.Helpers;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Dependency;

namespace IxriNor.Views.ChildConsent
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ViewPopup : ContentView
	{
		public ViewPopup()
		{
			InitializeComponent();
		    SetOnLoadData();
		}

        #region Events & Methods (SetOnLoadData)
        void SetOnLoadData()
        {
            LabelCancel.Text = IxriNor.Models.LocalResource.Messages.TextCancel.ToUpper();
            LabelOk.Text = IxriNor.Models.LocalResource.Messages.TextOk.ToUpper();
            TextComment.Placeholder = IxriNor.Models.LocalResource.Messages.TextWriteComments;
            TextComment.PlaceholderColor = Color.FromHex(Colors.DarkBlue);
            LabelDescription.Text = IxriNor.Models.LocalResource.Messages.TextAcceptNote;

            // Both views join the same recognizer, so a tap on either raises one shared Tapped
            // event.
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
            // Only a toast is shown; unlike the confirm view, neither the popup's visibility nor
            // the main page changes.
            DependencyService.Get<ToastMessage>().ShowToastMessage("Consent has been successfully removed.");
        }
        #endregion

        #region Events & Methods (TapImageClose - GestureRecognizer)
        void TapImageClose_Tapped(object sender, EventArgs e)
        {
        }
        #endregion

    }
}
