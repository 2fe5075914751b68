/*
 * Shows one accepted consent and lets the user remove it with a comment. OnAppearing fills labels
 * from localized messages, shows the four images of the selected consent, hides the matching boy
 * and gal images, and wires the tap handlers once. Tapping remove opens a confirmation panel,
 * whose OK button posts the removal and, on success, returns to the consent page. Cancel and the
 * hardware back button close that panel first.
 */
using System;

using Xamarin.Forms;
using Constants = IxriNor.Helpers.Constants;
using IxriNor.Models;

namespace IxriNor.Views
{
    public partial class PageViewConsent : ContentPage
    {
        /// <summary>
        /// The field is static, so every instance shares it, and each new page's constructor
        /// replaces the consent an earlier page was showing.
        /// </summary>
        private static AcceptedConsent selected;
        public PageViewConsent(AcceptedConsent _selected)
        {
            InitializeComponent();
            selected = _selected;
        }

        protected override void OnAppearing()
        {
            TextComment.Text = "";
            TextComment.Placeholder = Models.LocalResource.Messages.TextEnterComment;
            LabelConsent.Text = Models.LocalResource.Messages.TextConsentList.ToUpper();
            LabelDescription.Text = Models.LocalResource.Messages.TextRemoveConsent;
            GridHeader.BackgroundColor = Color.FromHex(Constants.Colors.DarkBlue);
            TextNext.Text = Models.LocalResource.Messages.TextRemoveConsent.ToUpper();
            TextNext.TextColor = Color.Red;

            LabelCancel.Text = Models.LocalResource.Messages.TextCancel;
            LabelOk.Text = Models.LocalResource.Messages.TextSubmit;
            GridHeader.BackgroundColor = Color.FromHex(Constants.Colors.DarkBlue);
            GridGals.BackgroundColor = Color.FromHex(Constants.Colors.LightBlue);
            GridGuys.BackgroundColor = Color.FromHex(Constants.Colors.LightBlue);
            LabelGals.Text = Models.LocalResource.Messages.TextGals;
            LabelGuys.Text = Models.LocalResource.Messages.TextGuys;

            // The image file name is the lowercased id plus ".png", so "Boy_1" loads "boy_1.png".
            // Each of the four ids must be non-null for ToLower to run.
            ImageSelected1.Source = selected.UserId1Image.ToLower() + ".png";
            ImageSelected2.Source = selected.UserId2Image.ToLower() + ".png";
            ImageSelected3.Source = selected.UserId3Image.ToLower() + ".png";
            ImageSelected4.Source = selected.UserId4Image.ToLower() + ".png";

            // Hides the ImageBoy or ImageGal control whose name matches each selected id.
            SetImageVisibility(selected.UserId1Image);
            SetImageVisibility(selected.UserId2Image);
            SetImageVisibility(selected.UserId3Image);
            SetImageVisibility(selected.UserId4Image);

            // OnAppearing runs on every appearance, so the recognizers are added on the first one
            // only and a tap raises its handler once.
            if (StackBack.GestureRecognizers.Count > 0)
                return;
            var TapStackBack = new TapGestureRecognizer();
            StackBack.GestureRecognizers.Add(TapStackBack);
            TapStackBack.Tapped += TapStackBack_Tapped;

            var TapStackRemove = new TapGestureRecognizer();
            StackNext.GestureRecognizers.Add(TapStackRemove);
            TapStackRemove.Tapped += TapStackRemove_Tapped;

            var TapStackCancel = new TapGestureRecognizer();
            StackCancel.GestureRecognizers.Add(TapStackCancel);
            // One recognizer serves both StackCancel and ImageClose, so either one closes the
            // panel.
            ImageClose.GestureRecognizers.Add(TapStackCancel);
            TapStackCancel.Tapped += TapStackCancel_Tapped;

            var TapStackOk = new TapGestureRecognizer();
            StackOk.GestureRecognizers.Add(TapStackOk);
            TapStackOk.Tapped += TapStackOk_Tapped;
        }

        private async void TapStackOk_Tapped(object sender, EventArgs e)
        {
            StackLoading.IsVisible = true;
            // Keeps the loading overlay on screen for one second before the request is sent.
            await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(1));

            Helpers.Database.ConsentHelpers ConsentHelpers = new Helpers.Database.ConsentHelpers();
            // The comment is trimmed before sending. It is non-null at first because OnAppearing
            // sets it to "". The time is the local clock, formatted as month-day-year with a
            // 24-hour time.
            var posCon = await ConsentHelpers.PostRemoveConsent(selected.ConsentId, TextComment.Text.Trim(),
                DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss"));
            // On success, the cached AcceptedConsent is cleared and the root page is replaced. On
            // failure the panel stays open. In both cases the overlay is then hidden.
            if (posCon)
            {
                Constants.Response.AcceptedConsent = null;
                Application.Current.MainPage = new PageConsent();
            }
            StackLoading.IsVisible = false;
        }

        private void TapStackCancel_Tapped(object sender, EventArgs e)
        {
            StackRemoveConsent.IsVisible = false;
        }

        private void TapStackRemove_Tapped(object sender, EventArgs e)
        {
            StackRemoveConsent.IsVisible = true;
        }

        /// <summary>
        /// Matching is exact and case-sensitive. An unknown id hides nothing, and a repeated id
        /// hides the same image again.
        /// </summary>
        private void SetImageVisibility(string ImageName)
        {
            switch (ImageName)
            {
                case "Boy_1":
                    ImageBoy1.IsVisible = false;
                    break;
                case "Boy_2":
                    ImageBoy2.IsVisible = false;
                    break;
                case "Boy_3":
                    ImageBoy3.IsVisible = false;
                    break;
                case "Boy_4":
                    ImageBoy4.IsVisible = false;
                    break;
                case "Gal_1":
                    ImageGal1.IsVisible = false;
                    break;
                case "Gal_2":
                    ImageGal2.IsVisible = false;
                    break;
                case "Gal_3":
                    ImageGal3.IsVisible = false;
                    break;
                case "Gal_4":
                    ImageGal4.IsVisible = false;
                    break;
            }
        }

        /// <summary>
        /// Returning true stops the platform's default back handling. The first press closes an
        /// open panel, and a later press goes to the consent page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (StackRemoveConsent.IsVisible)
                StackRemoveConsent.IsVisible = false;
            else
                Application.Current.MainPage = new PageConsent();

            return true;
        }

        /// <summary>
        /// Replaces the root page rather than popping, so this page is discarded.
        /// </summary>
        private void TapStackBack_Tapped(object sender, EventArgs e)
        {
            Application.Current.MainPage = new PageConsent();
        }
    }
}
