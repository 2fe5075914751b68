/*
 * Builds the home menu page and routes each menu tap to another screen. Each appearance shows
 * either the register row or the logout row by login state, then fills the localized labels in
 * white. Tap recognizers are attached on the first appearance only. Every handler replaces
 * Application.Current.MainPage with a new page rather than pushing one, so no navigation history
 * is built. The two consent entries send a logged-out user to PageLogin, and adding consent also
 * requires device location to be on. Logout deletes local data and returns to the splash screen.
 */
using Plugin.Geolocator;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxriNor.Helpers.Constants;
namespace IxriNor.Views.ChildSplashScreen
{
    public partial class PageHome : ContentPage
    {
        public PageHome()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            // Asks Xamarin.Forms to lay out the page's children again; OnDisappearing makes the
            // same call.
            UpdateChildrenLayout();
            // Login state is read again on each appearance, so exactly one of the register and
            // logout rows is visible and it follows login changes made on other pages.
            if (Globals.IsUserLoggedIn)
            {
                StackRegister.IsVisible = false;
                StackLogout.IsVisible = true;
            }
            else
            {
                StackRegister.IsVisible = true;
                StackLogout.IsVisible = false;
            }
            // Texts are assigned on every appearance rather than once in the constructor.
            LabelRegister.Text = IxriNor.Models.LocalResource.Messages.TextMenuRegister;
            LabelWeConsent.Text = IxriNor.Models.LocalResource.Messages.TextMenuWeConsent;
            LabelChangeConsent.Text = IxriNor.Models.LocalResource.Messages.TextMenuChangeConsent;
            LabelContactUs.Text = IxriNor.Models.LocalResource.Messages.TextMenuContactUs;
            LabelFaq.Text = IxriNor.Models.LocalResource.Messages.TextMenuFaq;
            LabelLawEnforcement.Text = IxriNor.Models.LocalResource.Messages.TextMenuLawEnforcement;
            // String.ToUpper() upper-cases by the current culture's rules, so the tag line,
            // powered-by and logout labels show in capitals whatever case the resource holds.
            LabelAppTagLine.Text = IxriNor.Models.LocalResource.Messages.TextAppTagLine.ToUpper();
            LabelRegisterNote.Text = IxriNor.Models.LocalResource.Messages.TextRegisterNote;
            LabelPoweredBy.Text = IxriNor.Models.LocalResource.Messages.TextPoweredBy.ToUpper();
            LabelLogout.Text = IxriNor.Models.LocalResource.Messages.TextLogout.ToUpper();
            LabelAppTagLine.TextColor = Color.White;
            LabelPoweredBy.TextColor = Color.White;
            LabelRegisterNote.TextColor = Color.White;
            LabelRegister.TextColor = Color.White;
            LabelWeConsent.TextColor = Color.White;
            LabelChangeConsent.TextColor = Color.White;
            LabelContactUs.TextColor = Color.White;
            LabelFaq.TextColor = Color.White;
            LabelLawEnforcement.TextColor = Color.White;
            // The recognizers are added on the first appearance only, so one tap runs its handler
            // once however often the page appears.
            if (StackRegister.GestureRecognizers.Count > 0)
                return;
            // Each recognizer sits on a whole row's stack, so a tap anywhere in the row, label
            // included, fires its handler.
            var TapStackRegister = new TapGestureRecognizer();
            StackRegister.GestureRecognizers.Add(TapStackRegister);
            TapStackRegister.Tapped += TapStackRegister_Tapped;
            var TapStackWeConsent = new TapGestureRecognizer();
            StackWeConsent.GestureRecognizers.Add(TapStackWeConsent);
            TapStackWeConsent.Tapped += TapStackWeConsent_Tapped;
            var TapChangeConsent = new TapGestureRecognizer();
            StackChangeConsent.GestureRecognizers.Add(TapChangeConsent);
            TapChangeConsent.Tapped += TapChangeConsent_Tapped;
            var TapContactUs = new TapGestureRecognizer();
            StackContact.GestureRecognizers.Add(TapContactUs);
            TapContactUs.Tapped += TapContactUs_Tapped;
            var TapStackFaq = new TapGestureRecognizer();
            StackFaq.GestureRecognizers.Add(TapStackFaq);
            TapStackFaq.Tapped += TapStackFaq_Tapped;
            var TapStackLawEnforcement = new TapGestureRecognizer();
            StackLawEnforcement.GestureRecognizers.Add(TapStackLawEnforcement);
            TapStackLawEnforcement.Tapped += TapStackLawEnforcement_Tapped;
            var TapStackLogout = new TapGestureRecognizer();
            StackLogout.GestureRecognizers.Add(TapStackLogout);
            TapStackLogout.Tapped += TapStackLagout_Tapped;
        }
        protected override void OnDisappearing()
        {
            UpdateChildrenLayout();
        }
        /// <summary>
        /// The steps run in order: local data is deleted, the method waits half a second, then the
        /// splash flag is set before PageSplashScreen is built. Anything that reads the flag while
        /// that page is constructed therefore sees true.
        /// </summary>
        private async void TapStackLagout_Tapped(object sender, EventArgs e)
        {
            Helpers.System.AccountHelpers.DeleteLocalData();
            await Task.Delay(TimeSpan.FromMilliseconds(500));
            Globals.IsSplashVisible = true;
            Application.Current.MainPage = new PageSplashScreen();
        }
        private void TapStackFaq_Tapped(object sender, EventArgs e)
        {
            // Setting MainPage replaces this page outright; the same holds for each navigation
            // handler below.
            Application.Current.MainPage = new PageFaq();
        }
        private void TapStackLawEnforcement_Tapped(object sender, EventArgs e)
        {
            Application.Current.MainPage = new PageLawEnforcement();
        }
        private void TapContactUs_Tapped(object sender, EventArgs e)
        {
            Application.Current.MainPage = new PageContact();
        }
        private void TapChangeConsent_Tapped(object sender, EventArgs e)
        {
            // A logged-out user gets the login page instead of the consent page.
            if (!Globals.IsUserLoggedIn) Application.Current.MainPage = new PageLogin();
            else Application.Current.MainPage = new PageConsent();
        }
        /// <summary>
        /// The location check comes before the login check. A logged-out user with location off
        /// therefore sees only the toast and stays on this page.
        /// </summary>
        async void TapStackWeConsent_Tapped(object sender, EventArgs e)
        {
            var locator = CrossGeolocator.Current;
            if (!locator.IsGeolocationEnabled)
            {
                DependencyService.Get<Helpers.Dependency.ToastMessage>().ShowToastMessage("Please turn on location before adding consent.");
                return;
            }
            if (!Globals.IsUserLoggedIn) Application.Current.MainPage = new PageLogin();
            else Application.Current.MainPage = new PageMatchConsent();
        }
        private void TapStackRegister_Tapped(object sender, EventArgs e)
        {
            // Opens registration with the argument "Personal".
            Application.Current.MainPage = new PageRegister("Personal");
        }
    }
}
