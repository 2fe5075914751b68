/*
 * Lists accepted consent records and opens the tapped one in PageViewConsent. Each appearance
 * rewires the back tap, shows the refresh spinner, waits two seconds, awaits
 * ConsentHelpers.GetAcceptedConsent and then binds the list to Response.AcceptedConsent. Back
 * navigation, by tap or hardware key, replaces the app's main page with a new PageHome.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using IxriNor.Helpers;
using IxriNor.Helpers.Database;
using IxriNor.Models;
using IxriNor.Models.LocalResource;
using IxriNor.Views.ChildSplashScreen;
using IxriNor.Helpers.Constants;

namespace IxriNor.Views
{
	public partial class PageConsent : ContentPage
	{
		public PageConsent()
		{
			InitializeComponent();
			// PageConsentCS holds the most recently constructed instance, set once the XAML
			// controls exist.
			PageConsentCS = this;
		}

		public static PageConsent PageConsentCS;
		protected override async void OnAppearing()
		{
			#region Control Declaration
			LabelConsent.Text = Messages.TextConsentList.ToUpper();
			GridHeader.BackgroundColor = Color.FromHex(Colors.DarkBlue);
			// Clearing before adding keeps one recognizer on StackBack however often the page
			// appears, so a tap runs BackButtonEvent once.
			StackBack.GestureRecognizers.Clear();
			var TapStackBackTapped = new TapGestureRecognizer();
			StackBack.GestureRecognizers.Add(TapStackBackTapped);
			TapStackBackTapped.Tapped += TapStackBack_Tapped;
			#endregion

			try
			{
				ListConsent.IsRefreshing = true;
				await Task.Delay(TimeSpan.FromSeconds(2));

				#region HttpCall
				ConsentHelpers ch = new ConsentHelpers();
				await ch.GetAcceptedConsent();
				#endregion

				ListConsent.ItemsSource = Response.AcceptedConsent;
				// Unsubscribing first keeps a single handler attached across repeated appearances.
				ListConsent.ItemSelected -= ListConsent_ItemSelected;
				ListConsent.ItemSelected += ListConsent_ItemSelected;
				ListConsent.IsRefreshing = false;
			}
			catch
			{
				// Any failure in the delay, the call or the binding only stops the spinner, and
				// the list keeps whatever source it had before.
				ListConsent.IsRefreshing = false;
			}
		}

		protected override bool OnBackButtonPressed()
		{
			BackButtonEvent();
			// Returning true consumes the hardware back press, so the platform does not handle it
			// itself.
			return true;
		}

		private void TapStackBack_Tapped(object sender, EventArgs e)
		{
			BackButtonEvent();
		}

		private void BackButtonEvent()
		{
			#region MoveToPreviousScreen
			Application.Current.MainPage = new PageHome();
			#endregion
		}

		#region ItemSelection
		private void ListConsent_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (ListConsent.SelectedItem != null)
			{
				AcceptedConsent q = (sender as ListView).SelectedItem as AcceptedConsent;

				// Clearing the selection removes the highlight. It raises ItemSelected again with
				// a null item, which the check above ignores.
				ListConsent.SelectedItem = null;
				Application.Current.MainPage = new PageViewConsent(q);
			}
		}
		#endregion
	}
}
