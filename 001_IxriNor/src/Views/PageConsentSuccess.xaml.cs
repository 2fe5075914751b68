/*
 * Shows a thank-you screen with a heart image chosen by count and a rotating ad banner. The
 * constructor shows the first image of ImageArray. A TimerClass then fires every adDuration
 * seconds, and DoStuff, run on the main thread, advances imageCount through the array. Tapping the
 * ad opens the AdURL entry matching the image on screen, and back navigation goes to a new
 * PageHome.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using IxriNor.Models.LocalResource;
using IxriNor.Views.ChildSplashScreen;

namespace IxriNor.Views
{
	public partial class PageConsentSuccess : ContentPage
	{
		int count = 2;
		/// <summary>
		/// The rotation position of this page's ads.
		/// </summary>
		public int imageCount = 0;
		public string[] ImageArray = new string[] { };
		public string[] AdURL = new string[] { };

		public PageConsentSuccess(int _count, int adDuration, string[] ImageArr = null,string[] LinkArr=null)
		{
			InitializeComponent();
			count = _count;
			ImageArray = ImageArr;
			AdURL = LinkArr;

			if (ImageArray != null && ImageArray.Length > 0 && !string.IsNullOrEmpty(ImageArray[0]))
			{
				imgAds.Source = ImageSource.FromUri(new Uri(ImageArray[0]));
				imageCount = imageCount + 1;
			}

			// adDuration is multiplied by 1000, e.g. 5 becomes 5000, and the first image stays that
			// long too. The callback is marshalled to the main thread because imgAds is a UI control.
			new TimerClass(obj => Device.BeginInvokeOnMainThread(() => DoStuff()), null, adDuration * 1000, adDuration * 1000);
		}

		protected override void OnAppearing()
		{
			// With count 2 this loads heart_2.png.
			ImageHeart.Source = "heart_" + count + ".png";
			LabelHeader.Text = Messages.TextThankYouHeader;
			LabelFooter.Text = Messages.TextThankYouFooter;

			// The recognizers are added on the first appearance only.
			if (StackBack.GestureRecognizers.Count > 0)
				return;
			var TapStackBackTapped = new TapGestureRecognizer();
			StackBack.GestureRecognizers.Add(TapStackBackTapped);
			TapStackBackTapped.Tapped += TapStackBack_Tapped;

			var TapStkAdImageTapped = new TapGestureRecognizer();
			stkAdImage.GestureRecognizers.Add(TapStkAdImageTapped);
			TapStkAdImageTapped.Tapped += tapSackAd_Tapped;
		}

		#region BackButton
		protected override bool OnBackButtonPressed()
		{
			Application.Current.MainPage = new PageHome();
			return true;
		}
		private void TapStackBack_Tapped(object sender, EventArgs e)
		{
			Application.Current.MainPage = new PageHome();
		}
		#endregion
		/// <summary>
		/// With three images, the constructor shows [0] and sets imageCount to 1. Ticks show [1]
		/// and [2], leaving imageCount at 3, and the next tick wraps it to 0 and shows [0] again.
		/// An empty entry keeps the previous image but still advances the index.
		/// </summary>
		public void DoStuff()
		{
			try
			{
				if (imageCount == ImageArray.Length)
				{
					imageCount = 0;
				}
				if (!string.IsNullOrEmpty(ImageArray[imageCount]))
				{
					imgAds.Source = ImageSource.FromUri(new Uri(ImageArray[imageCount]));
				}
				imageCount = imageCount + 1;
			}
			catch (Exception)
			{

			}


		}

		private void tapSackAd_Tapped(object sender, EventArgs e)
		{
			try {
				// imageCount is one past the image on screen, so imageCount - 1 picks its link. If
				// no image was ever shown, the index is -1, the access throws and the same alert
				// appears.
				Device.OpenUri(new Uri(AdURL[imageCount - 1]));
			} catch(Exception)
			{
				DisplayAlert("Error", "URL Not in Proper Format", "Ok");
			}
		}

	}
}
