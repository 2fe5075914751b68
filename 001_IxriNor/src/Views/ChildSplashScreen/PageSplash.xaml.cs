/*
 * Shows the splash screen's localized labels and an emergency image. Tapping the image plays a
 * siren through the AudioService dependency and shows a fresh ViewEmergency inside a popup stack.
 * The back button hides that popup before anything else. The static PageSplashCS lets
 * ViewEmergency close the popup through ClosePopup without holding a page reference.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Dependency;
using IxriNor.Helpers.Database;

namespace IxriNor.Views.ChildSplashScreen
{
    public partial class PageSplash : ContentPage
    {
        /// <summary>
        /// Set in the constructor, so it always names the most recently constructed PageSplash;
        /// ClosePopup fails with a NullReferenceException if none has been built.
        /// </summary>
        public static PageSplash PageSplashCS;
        public PageSplash()
        {
            InitializeComponent();
            PageSplashCS = this;
        }
        protected override void OnAppearing()
        {
            // Any exception during setup is swallowed, leaving the labels set before the failure
            // and the rest as defined in XAML.
            try
            {
                LabelEmergencyNote.Text = IxriNor.Models.LocalResource.Messages.TextEmergencyNote;
                LabelPoweredBy.Text = IxriNor.Models.LocalResource.Messages.TextPoweredBy;
                LabelAppName.Text = IxriNor.Models.LocalResource.Messages.AppName;
                // Device.OnPlatform takes iOS, Android and Windows Phone values in that order: 24
                // on iOS, the Large named size on the others.
                LabelAppName.FontSize = Device.OnPlatform<double>(24, Device.GetNamedSize(NamedSize.Large, LabelAppName), Device.GetNamedSize(NamedSize.Large, LabelAppName));
                LabelAppVersion.Text = IxriNor.Models.LocalResource.Messages.TextAppVersion;
                LabelPoweredBy.TextColor = Color.FromHex(Colors.DarkBlue);
                // The recognizer of an earlier appearance is removed, so one tap plays the siren
                // and builds the popup once.
                ImageEmergencyButton.GestureRecognizers.Clear();
                var emergencyTapped = new TapGestureRecognizer();
                ImageEmergencyButton.GestureRecognizers.Add(emergencyTapped);
                emergencyTapped.Tapped += TapEmergency_Tapped;
                ImageEmergency.Opacity = 0.2;
            }
            catch (System.Exception)
            {

            }

        }
        /// <summary>
        /// Returning true consumes the back press while the popup is open; false lets the
        /// platform's default back handling run.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (StackEmergencyChild.IsVisible)
            {
                StackEmergencyChild.IsVisible = false;
                return true;
            }
            return false;
        }
        private async void TapEmergency_Tapped(object sender, EventArgs e)
        {
            DependencyService.Get<AudioService>().PlayAudioFile("policesiren.mp3");
            // Removing the first child before adding keeps a single ViewEmergency in the
            // container, provided it held at most one. Each tap builds a new view rather than
            // reusing the old one.
            if (StackEmergencyChildContainer.Children.Count > 0)
            {
                StackEmergencyChildContainer.Children.RemoveAt(0);
            }
            StackEmergencyChildContainer.Children.Add(new ViewEmergency());
            StackEmergencyChild.IsVisible = true;
        }
        private void ButtonTemp_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new PageLogin();
        }
        /// <summary>
        /// Static, so it acts through PageSplashCS on the latest PageSplash, not necessarily the
        /// one on screen.
        /// </summary>
        public static void ClosePopup()
        {
            PageSplashCS.StackEmergencyChild.IsVisible = false;
        }


    }
}
