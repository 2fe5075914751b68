/*
 * A thank-you screen that fills its header, footer and title texts from Messages on each
 * appearance. Both its back control and the hardware back button go through BackButtonEvent, which
 * makes a new home page the root page.
 */
using System;
using Xamarin.Forms;
using IxriNor.Helpers.Constants;
using IxriNor.Models.LocalResource;
using IxriNor.Views.ChildSplashScreen;

namespace IxriNor.Views
{
    public partial class PageThankYou : ContentPage
    {
        public PageThankYou()
        {
            InitializeComponent();

        }

        protected override void OnAppearing()
        {
            LabelFooter.Text = Messages.TextThankYouFooter;
            LabelHeader.Text = Messages.TextThankYouHeader;
            GridHeader.BackgroundColor = Color.FromHex(Colors.DarkBlue);
            // The thank-you title is shown in upper case whatever casing Messages holds.
            LabelThankYou.Text = Messages.TextThankYou.ToUpper();

            // The recognizer of an earlier appearance is removed, so one tap invokes the handler
            // once.
            StackBack.GestureRecognizers.Clear();
            TapGestureRecognizer tapBack = new TapGestureRecognizer();
            StackBack.GestureRecognizers.Add(tapBack);
            tapBack.Tapped += TapBackButton_Tapped;
        }

        private void TapBackButton_Tapped(object sender, EventArgs e)
        {
            BackButtonEvent();
        }

        protected override bool OnBackButtonPressed()
        {
            BackButtonEvent();

            // Returning true marks the press as handled, so the switch to the home page is the
            // only effect.
            return true;
        }

        void BackButtonEvent()
        {
            // Assigning MainPage replaces the root page outright, and each call builds a new
            // PageHome.
            App.Current.MainPage = new PageHome();
        }
    }
}
