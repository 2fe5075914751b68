/*
 * Lets the signed-in user pair up to four avatar images with user logins and submit the group as
 * one consent request. Tapping an avatar either offers the slot to the signed-in user or opens a
 * credential popup; a login that the profile call accepts fills the next empty user slot, hides
 * that avatar and copies its picture into the next free selected-image view. The slot fields,
 * _ImageName and SeletedCount are shared page state: _ImageName carries the tapped avatar from
 * SetImageOnBed to the popup's OK handler, and SeletedCount gates both further picks and the final
 * submit. Next posts the slots, then loads ads and replaces the main page with the success page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

using Xamarin.Forms;
using IxriNor.Models;
using IxriNor.Models.LocalResource;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Dependency;
using IxriNor.Helpers.Database;
using IxriNor.Views.ChildSplashScreen;
using Plugin.Connectivity;

using Rg.Plugins.Popup.Services;

namespace IxriNor.Views
{
	public partial class PageMatchConsent : ContentPage
	{
		/// <summary>
		/// Holds the most recently constructed instance; each constructor call overwrites it.
		/// </summary>
		public static PageMatchConsent PageMatchConsentCS;

		/// <summary>
		/// Logins for the four slots, filled first to last. They start as "" rather than null so
		/// the duplicate check can call Equals on each one and the IsNullOrEmpty checks can find
		/// the first free slot.
		/// </summary>
		String User1 = "";
		String User2 = "";
		String User3 = "";
		String User4 = "";
		/// <summary>
		/// Count of confirmed picks, raised only in SetImageVisibility, which runs once per filled
		/// slot, so it tracks the number of non-empty User slots. At 4 further taps are refused,
		/// and Next needs at least 2.
		/// </summary>
		int SeletedCount;

		/// <summary>
		/// Avatar key per slot, left null until that slot is filled.
		/// </summary>
		String User1Image, User2Image, User3Image, User4Image;
		/// <summary>
		/// Comment per slot; a slot taken through the "Is it you?" prompt gets no comment, so it is
		/// sent as null.
		/// </summary>
		String User1Comment, User2Comment, User3Comment, User4Comment;
		/// <summary>
		/// Avatar key tapped before the credential popup opened, read by the OK handler when it
		/// fills a slot.
		/// </summary>
		String _ImageName;

		public PageMatchConsent()
		{
			InitializeComponent();
			PageMatchConsentCS = this;
		}

		/// <summary>
		/// Labels and placeholders are reset and the comment box cleared on every appearance, while
		/// the tap handlers below are attached only once.
		/// </summary>
		protected override void OnAppearing()
		{
			TextComment.Text = "";
			ImageBed.MinimumHeightRequest = 500;
			TextUsername.Placeholder = Messages.TextEnterEmail;
			TextPassword.Placeholder = Messages.TextEnterPassword;
			TextComment.Placeholder = Messages.TextEnterComment;

			LabelCancel.Text = Messages.TextCancel.ToUpper();
			btnOk.Text = Messages.TextAccept.ToUpper();
			LabelDescription.Text = Messages.TextAcceptNote;

			GridHeader.BackgroundColor = Color.FromHex(Colors.DarkBlue);
			GridGals.BackgroundColor = Color.FromHex(Colors.LightBlue);
			GridGuys.BackgroundColor = Color.FromHex(Colors.LightBlue);

			LabelGals.Text = Messages.TextGals;
			LabelGuys.Text = Messages.TextGuys;
			TextNext.Text = Messages.TextNext.ToUpper();
			LabelConsent.Text = Messages.TextConsent.ToUpper();

			// The recognizers are added on the first appearance only.
			if (StackBack.GestureRecognizers.Count > 0)
				return;
			TapGestureRecognizer gestureCloseMyPopup = new TapGestureRecognizer();
			StackBack.GestureRecognizers.Add(gestureCloseMyPopup);
			gestureCloseMyPopup.Tapped += TapBackButton_Tapped;

			TapGestureRecognizer gestureNextButtonTapped = new TapGestureRecognizer();
			StackNext.GestureRecognizers.Add(gestureNextButtonTapped);
			gestureNextButtonTapped.Tapped += TapNextButton_Tapped;

			// Each avatar gets its own handler passing a fixed key, for example ImageGal1 goes to
			// TapImageChoose5 with "Gal_1"; the key must match a case in SetImageVisibility or the
			// pick is counted without any avatar being hidden.
			TapGestureRecognizer TapImageTappedChoose1 = new TapGestureRecognizer();
			ImageBoy1.GestureRecognizers.Add(TapImageTappedChoose1);
			TapImageTappedChoose1.Tapped += TapImageChoose1_Tapped;

			TapGestureRecognizer TapImageTappedChoose2 = new TapGestureRecognizer();
			ImageBoy2.GestureRecognizers.Add(TapImageTappedChoose2);
			TapImageTappedChoose2.Tapped += TapImageChoose2_Tapped;

			TapGestureRecognizer TapImageTappedChoose3 = new TapGestureRecognizer();
			ImageBoy3.GestureRecognizers.Add(TapImageTappedChoose3);
			TapImageTappedChoose3.Tapped += TapImageChoose3_Tapped;

			TapGestureRecognizer TapImageTappedChoose4 = new TapGestureRecognizer();
			ImageBoy4.GestureRecognizers.Add(TapImageTappedChoose4);
			TapImageTappedChoose4.Tapped += TapImageChoose4_Tapped;

			TapGestureRecognizer TapImageTappedChoose5 = new TapGestureRecognizer();
			ImageGal1.GestureRecognizers.Add(TapImageTappedChoose5);
			TapImageTappedChoose5.Tapped += TapImageChoose5_Tapped;

			TapGestureRecognizer TapImageTappedChoose6 = new TapGestureRecognizer();
			ImageGal2.GestureRecognizers.Add(TapImageTappedChoose6);
			TapImageTappedChoose6.Tapped += TapImageChoose6_Tapped;

			TapGestureRecognizer TapImageTappedChoose7 = new TapGestureRecognizer();
			ImageGal3.GestureRecognizers.Add(TapImageTappedChoose7);
			TapImageTappedChoose7.Tapped += TapImageChoose7_Tapped;

			TapGestureRecognizer TapImageTappedChoose8 = new TapGestureRecognizer();
			ImageGal4.GestureRecognizers.Add(TapImageTappedChoose8);
			TapImageTappedChoose8.Tapped += TapImageChoose8_Tapped;

			// One recognizer serves both the cancel label and the close icon.
			TapGestureRecognizer TapImageTappedTapConformCencel = new TapGestureRecognizer();
			LabelCancel.GestureRecognizers.Add(TapImageTappedTapConformCencel);
			ImageClose.GestureRecognizers.Add(TapImageTappedTapConformCencel);
			TapImageTappedTapConformCencel.Tapped += TapConfirmCancel_Tapped;

			TapGestureRecognizer TapImageTappedTapConformOkay = new TapGestureRecognizer();
			LabelOk.GestureRecognizers.Add(TapImageTappedTapConformOkay);
			TapImageTappedTapConformOkay.Tapped += TapConfirmOkay_Tapped;
		}

		/// <summary>
		/// Checks the popup fields in order, focusing the first empty one, then rejects a duplicate
		/// login, verifies the credentials with PostRetrieveProfile and on success writes the
		/// trimmed login, the pending avatar key and the trimmed comment into the first empty slot.
		/// </summary>
		private async void TapConfirmOkay_Tapped(object sender, EventArgs e)
		{
			if (string.IsNullOrWhiteSpace(TextUsername.Text))
			{
				TextUsername.Focus();
			}
			else if (string.IsNullOrEmpty(TextPassword.Text))
			{
				TextPassword.Focus();
			}
			else
			{
				TextUsername.Unfocus();
				TextPassword.Unfocus();
				await Task.Delay(TimeSpan.FromMilliseconds(500));

				// Rejects a login that already holds a slot, compared as it is stored, trimmed. Empty
				// slots hold "", and the text was checked above to be non-blank, so an empty slot
				// never matches.
				if (User1.Equals(TextUsername.Text.Trim()) || User2.Equals(TextUsername.Text.Trim()) || User3.Equals(TextUsername.Text.Trim()) || User4.Equals(TextUsername.Text.Trim()))
				{
					DependencyService.Get<ToastMessage>().ShowToastMessage(string.Format(@"{0} is already added.", TextUsername.Text));

				}
				else
				{
					// The loading overlay stays up across the profile call and is hidden below
					// whether the login succeeds or fails.
					StackLoading.IsVisible = true;
					ConsentHelpers ConsentHelpers = new ConsentHelpers();
					if (await ConsentHelpers.PostRetrieveProfile(new LoginLayer { Username = TextUsername.Text.Trim(), Password = TextPassword.Text.Trim() }))
					{
						// The first empty slot wins; with User1 already taken by the signed-in
						// user, a confirmed login lands in User2.
						if (string.IsNullOrEmpty(User1))
						{
							User1 = TextUsername.Text.Trim();
							User1Image = _ImageName;
							User1Comment = TextComment.Text.Trim();
						}
						else if (string.IsNullOrEmpty(User2))
						{
							User2 = TextUsername.Text.Trim();
							User2Image = _ImageName;
							User2Comment = TextComment.Text.Trim();
						}
						else if (string.IsNullOrEmpty(User3))
						{
							User3 = TextUsername.Text.Trim();
							User3Image = _ImageName;
							User3Comment = TextComment.Text.Trim();
						}
						else if (string.IsNullOrEmpty(User4))
						{
							User4 = TextUsername.Text.Trim();
							User4Image = _ImageName;
							User4Comment = TextComment.Text.Trim();
						}
						StackPopupConfirm.IsVisible = false;
						SetImageVisibility(_ImageName);
					}
					else
					{
						DependencyService.Get<ToastMessage>().ShowToastMessage("Username or Password is incorrect.");
					}
					// Credentials are cleared after every attempt, success or failure, while the
					// comment box keeps its text until the page next appears.
					TextUsername.Text = "";
					TextPassword.Text = "";
					StackLoading.IsVisible = false;
				}
			}
		}

		private void TapConfirmCancel_Tapped(object sender, EventArgs e)
		{
			StackPopupConfirm.IsVisible = false;
		}

		private void TapImageChoose6_Tapped(object sender, EventArgs e)
		{
			SetImageOnBed("Gal_2");
		}

		private void TapImageChoose7_Tapped(object sender, EventArgs e)
		{
			SetImageOnBed("Gal_3");
		}

		private void TapImageChoose8_Tapped(object sender, EventArgs e)
		{
			SetImageOnBed("Gal_4");
		}

		private void TapImageChoose5_Tapped(object sender, EventArgs e)
		{
			SetImageOnBed("Gal_1");
		}

		private void TapImageChoose4_Tapped(object sender, EventArgs e)
		{
			SetImageOnBed("Boy_4");
		}

		private void TapImageChoose3_Tapped(object sender, EventArgs e)
		{
			SetImageOnBed("Boy_3");
		}

		private void TapImageChoose2_Tapped(object sender, EventArgs e)
		{
			SetImageOnBed("Boy_2");
		}

		private void Button_Clicked(object sender, EventArgs e)
		{

		}

		private void TapImageChoose1_Tapped(object sender, EventArgs e)
		{
			SetImageOnBed("Boy_1");
		}
		/// <summary>
		/// Only while User1 is empty is the signed-in user offered the tapped avatar without a
		/// password; choosing Yes fills slot one from Response.Login.UserName. Every other tap
		/// stores the key in _ImageName and shows the credential popup, and a slot is filled only
		/// if OK later succeeds.
		/// </summary>
		private async void SetImageOnBed(String ImageName)
		{
            if (SeletedCount >= 4)
            {
                DependencyService.Get<ToastMessage>().ShowToastMessage(@"You can set only 4 images.");
            }
            else 
            {
                if (string.IsNullOrEmpty(User1))
                {
                    bool answer = await DisplayAlert(Response.Login.UserName, "Is it you?", "Yes", "No");
                    if (answer)
                    {
                        User1 = Response.Login.UserName;
                        User1Image = ImageName;

                        SetImageVisibility(ImageName);
                    }
                    else
                    {
                        _ImageName = ImageName;
                        StackPopupConfirm.IsVisible = true;
                    }
                }
                else
                {
                    _ImageName = ImageName;
                    StackPopupConfirm.IsVisible = true;
                }
            }
            
		}
		/// <summary>
		/// Counts the pick and hides the chosen avatar so it cannot be tapped again, passing its
		/// picture on to the next free selected-image view. Example: picking Boy_2 first and then
		/// Gal_1 puts Boy_2's picture in ImageSelected1 and Gal_1's in ImageSelected2.
		/// </summary>
		private void SetImageVisibility(String ImageName)
		{
			SeletedCount ++;
			switch (ImageName)
			{
				case "Boy_1":
					ImageBoy1.IsVisible = false;
					SetImageOnBad(ImageBoy1.Source);
					break;
				case "Boy_2":
					ImageBoy2.IsVisible = false;
					SetImageOnBad(ImageBoy2.Source);
					break;
				case "Boy_3":
					ImageBoy3.IsVisible = false;
					SetImageOnBad(ImageBoy3.Source);
					break;
				case "Boy_4":
					ImageBoy4.IsVisible = false;
					SetImageOnBad(ImageBoy4.Source);
					break;
				case "Gal_1":
					ImageGal1.IsVisible = false;
					SetImageOnBad(ImageGal1.Source);
					break;
				case "Gal_2":
					ImageGal2.IsVisible = false;
					SetImageOnBad(ImageGal2.Source);
					break;
				case "Gal_3":
					ImageGal3.IsVisible = false;
					SetImageOnBad(ImageGal3.Source);
					break;
				case "Gal_4":
					ImageGal4.IsVisible = false;
					SetImageOnBad(ImageGal4.Source);
					break;
			}
		}

		/// <summary>
		/// Fills the first selected-image view whose Source is still null; if all four are already
		/// set, the picture is not shown anywhere.
		/// </summary>
		private void SetImageOnBad(ImageSource source) 
		{
			if (ImageSelected1.Source == null)
			{
				ImageSelected1.Source = source;
			}
			else if (ImageSelected2.Source == null)
			{
				ImageSelected2.Source = source;
			}
			else if (ImageSelected3.Source == null)
			{
				ImageSelected3.Source = source;
			}
			else if (ImageSelected4.Source == null)
			{
				ImageSelected4.Source = source;
			}

		}

		/// <summary>
		/// Submits only with two or more picks; empty slots go out as "" logins with null image and
		/// comment.
		/// </summary>
		private async void TapNextButton_Tapped(object sender, EventArgs e)
		{
			if (SeletedCount > 1)
			{
				StackLoading.IsVisible = true;
				// Coordinates are formatted with the invariant culture so the decimal separator is
				// a point, for example 12.5 rather than "12,5" on a comma locale; Address is the
				// fixed text "NA".
				AcceptConsent request = new AcceptConsent()
				{
					UserId1 = User1,
					UserId2 = User2,
					UserId3 = User3,
					UserId4 = User4,
					UserId1Image = User1Image,
					UserId2Image = User2Image,
					UserId3Image = User3Image,
					UserId4Image = User4Image,
					UserId1Comment = User1Comment,
					UserId2Comment = User2Comment,
					UserId3Comment = User3Comment,
					UserId4Comment = User4Comment,
					CreatedBy = Response.Login.UserName,
					Latitude = Globals.location.Latitude.ToString(CultureInfo.InvariantCulture),
					Longitude = Globals.location.Longitude.ToString(CultureInfo.InvariantCulture),
					Address = "NA",
					CreatedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss"),
					ModifiedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss")
				};

				await Task.Delay(TimeSpan.FromSeconds(1));

				ConsentHelpers ConsentHelpers = new ConsentHelpers();
				// If the post fails, the page stays as it is, with the overlay hidden and no
				// message shown.
				if (await ConsentHelpers.PostAcceptInvitation(request))
				{
					int Index = 0;
					int Duration = 4;

					AdvertisementHelper Ads = new AdvertisementHelper();
					List<Advertisement> AdvList = await Ads.GetAds();
                    AdDuration Addd = await Ads.GetAdDuration();
					// ImageUrl and Link are parallel arrays sized to the ad list, so entry i of
					// each comes from the same ad.
					String[] ImageUrl = new String[AdvList.Count];
					String[] Link = new String[AdvList.Count];
					foreach (Advertisement item in AdvList)
					{
						ImageUrl[Index] = item.ImageUrl;
						Link[Index] = item.Link;
						Index ++;
					}
                    // The starting value of 4 is replaced by the fetched duration before it
                    // reaches the success page, which also receives the pick count.
                    Duration = Convert.ToInt32(Addd.Duration);
                    Application.Current.MainPage = new PageConsentSuccess(SeletedCount, Duration, ImageUrl, Link);
				}

				StackLoading.IsVisible = false;

			}
			else {
				DependencyService.Get<ToastMessage>().ShowToastMessage(@"Please select atleast 2 person.");
			}
		}
		/// <summary>
		/// Returning true stops the platform's default back handling; instead the whole MainPage is
		/// swapped for the home page, the same as tapping the header back area.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			BackButtonEvent();
			return true;
		}
		private void TapBackButton_Tapped(object sender, EventArgs e) 
		{
			BackButtonEvent();
		}
		private void BackButtonEvent()
		{
            Application.Current.MainPage = new ChildSplashScreen.PageHome();
		}

		public static void SetPopupVisibility(Boolean isVisible, ContentView view = null)
		{
		}
	}
}
