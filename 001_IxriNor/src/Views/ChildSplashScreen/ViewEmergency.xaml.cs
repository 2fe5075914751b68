/*
 * Provides the emergency popup content hosted by PageSplash, with buttons to dial 911, send an
 * emergency through EnforcementHelpers, or close. All handlers are wired once in the constructor
 * through SetOnLoadData. Closing and sending both hide the popup through PageSplash.ClosePopup, so
 * this view relies on PageSplash being its host.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Database;
using IxriNor.Helpers.Dependency;

namespace IxriNor.Views.ChildSplashScreen
{
    public partial class ViewEmergency : ContentView
    {
        public ViewEmergency()
        {
            InitializeComponent();
            SetOnLoadData();
        }
        void SetOnLoadData()
        {
            LabelEmergencyMessage.Text = IxriNor.Models.LocalResource.Messages.TextEmergencyMessage;
            ButtonCall911.Text = IxriNor.Models.LocalResource.Messages.TextCall911;
            ButtonYes.Text = IxriNor.Models.LocalResource.Messages.TextYes;
            ButtonCall911.TextColor = Color.FromHex(Colors.LightBlue);
            ButtonYes.TextColor = Color.FromHex(Colors.LightBlue);
            FrameContainer.BackgroundColor = Color.FromHex(Colors.LightPink);
            var TapClose = new TapGestureRecognizer();
            ImageCloseButton.GestureRecognizers.Add(TapClose);
            TapClose.Tapped += TapClose_Tapped;
            ButtonCall911.Clicked += ButtonCall911_Clicked;
            ButtonYes.Clicked += ButtonYes_Clicked;
        }
        /// <summary>
        /// A logged-out user is sent to the login page and nothing is sent. Otherwise the method
        /// awaits SendEmergency, closes the popup whatever the result, and then shows an alert on
        /// the current MainPage.
        /// </summary>
        private async void ButtonYes_Clicked(object sender, EventArgs e)
        {
            if (!Helpers.Constants.Globals.IsUserLoggedIn)
            {
                Application.Current.MainPage = new PageLogin();
                return;
            }
            var emergency = new EnforcementHelpers();
            bool isSent = await emergency.SendEmergency();
            PageSplash.ClosePopup();
            if (isSent)
                await Application.Current.MainPage.DisplayAlert("Message", "Fax has been sent.", "OK");
            else
                await Application.Current.MainPage.DisplayAlert("Error", "Error while sending fax.", "OK");
        }

        private void ButtonCall911_Clicked(object sender, EventArgs e)
        {
            // Hands a tel: URI to the platform, which opens its phone handler with that number.
            Device.OpenUri(new System.Uri(String.Format("tel:911")));
        }

        private void TapClose_Tapped(object sender, EventArgs e)
        {
            // Pauses the siren started by PageSplash's tap before hiding the popup.
            DependencyService.Get<AudioService>().PauseAudioFile();
            PageSplash.ClosePopup();
        }

    }
}
