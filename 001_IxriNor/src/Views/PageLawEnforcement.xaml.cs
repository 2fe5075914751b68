/*
 * Shows a list of law-enforcement contacts and lets the user search it and contact an entry. On
 * each appearance the page loads the list if a user is logged in, and otherwise puts focus in the
 * search box. A tap on the search area replaces the list with search results. Both loads set
 * IsRefreshing around an awaited EnforcementHelpers call and keep the previous ItemsSource when
 * that call returns null. Picking an entry offers email or call, and the device back button and
 * the back area both return to the splash page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Database;
using IxriNor.Models;
using IxriNor.Models.LocalResource;

namespace IxriNor.Views
{
    public partial class PageLawEnforcement : ContentPage
    {
        public PageLawEnforcement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Subscriptions of an earlier appearance are removed before they are added again, so a
        /// single tap runs its handler once.
        /// </summary>
        protected async override void OnAppearing()
        {
            Globals.IsSplashVisible = true;
            GridHeader.BackgroundColor = Color.FromHex(Colors.DarkBlue);
            LabelEnforcementNote.Text = Messages.TextEnforcementNote;
            LabelLawEnforcement.Text = Messages.TextMenuLawEnforcement.ToUpper();
            StackSearch.GestureRecognizers.Clear();
            StackBack.GestureRecognizers.Clear();
            var gesture = new TapGestureRecognizer();
            StackSearch.GestureRecognizers.Add(gesture);
            gesture.Tapped += TapStackSearch_Tapped;
            var gesture1 = new TapGestureRecognizer();
            StackBack.GestureRecognizers.Add(gesture1);
            gesture1.Tapped += TapStackBack_Tapped;
            // With pull-to-refresh off, the spinner is driven only by the IsRefreshing assignments
            // in this class.
            ListEnforcement.IsPullToRefreshEnabled = false;
            // Awaiting here hands control back to the UI loop before the load starts, so the
            // header and label changes above are applied first.
            await Task.Delay(TimeSpan.FromMilliseconds(100));
            if (Globals.IsUserLoggedIn)
            {
                ListEnforcement.IsRefreshing = true;
                var response = await new EnforcementHelpers().ListEnforcement();
                if (response != null)
                {
                    // A null response skips this assignment, so the list keeps whatever items it
                    // already had.
                    ListEnforcement.ItemsSource = response;
                }
                ListEnforcement.IsRefreshing = false;
            }
            else
            {
                TextSearchbox.Focus();
            }
            // The selection handler is attached only after the awaited load, so on the first
            // appearance a row picked during loading is not handled.
            ListEnforcement.ItemSelected -= ListEnforcement_ItemSelected;
            ListEnforcement.ItemSelected += ListEnforcement_ItemSelected;
        }

        private async void ListEnforcement_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The cast yields null when nothing is selected or the item is not an
            // EnforcementLayer, and then no sheet is shown.
            EnforcementLayer data = (sender as ListView).SelectedItem as EnforcementLayer;
            if (data != null)
            {
                var action = await DisplayActionSheet("Contact to Law Enforcement", "Cancel", null, "Email", "Call");
                // Cancel or dismissing the sheet matches no case, and an empty email or phone
                // value also opens nothing.
                switch (action)
                {
                    case "Email":
                        if (!String.IsNullOrEmpty(data.EmailId))
                            Device.OpenUri(new Uri("mailto:" + data.EmailId));
                        break;
                    case "Call":
                        if (!String.IsNullOrEmpty(data.PhoneNo1))
                            Device.OpenUri(new Uri("tel:" + data.PhoneNo1));
                        break;
                }
            }

        }

        protected override bool OnBackButtonPressed()
        {
            BackButtonEvent();
            // Returning true marks the press as handled, so the default back navigation does not
            // run.
            return true;
        }

        private void TapStackBack_Tapped(object sender, EventArgs e)
        {
            BackButtonEvent();
        }

        private void BackButtonEvent()
        {
            // The page leaves by replacing the application's root page, not by popping a
            // navigation stack.
            Application.Current.MainPage = new PageSplashScreen();
        }

        private async void TapStackSearch_Tapped(object sender, EventArgs e)
        {
            TextSearchbox.Unfocus();
            await Task.Delay(TimeSpan.FromMilliseconds(100));
            ListEnforcement.IsRefreshing = true;
            // Text is null until the user types, so an untouched search box searches for "".
            var response = await new EnforcementHelpers().SearchEnforcement((TextSearchbox.Text ?? "").Trim());
            if (response != null)
            {
                ListEnforcement.ItemsSource = response;
            }
            ListEnforcement.IsRefreshing = false;
        }
    }
}
