/*
 * Shows a fixed FAQ list of nine numbered statements and a link to the terms and conditions. On
 * each appearance, OnAppearing sets the header texts and colours, replaces the back and terms tap
 * recognizers, and calls SetFaqList, which builds new SampleFaq items and binds them to ListFaq.
 * Back, by tap or hardware key, replaces the main page with a new PageHome, and the terms link
 * replaces it with a new PageTermsAndCondition. Rows cannot stay selected.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxriNor.Views.ChildSplashScreen;
using IxriNor.Helpers.Constants;
using IxriNor.Models.LocalResource;

namespace IxriNor.Views
{
	public partial class PageFaq : ContentPage
	{
		public PageFaq()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			#region Control Declaration
			LabelFAQs.Text = Messages.TextFaq;
			GridHeader.BackgroundColor = Color.FromHex(Colors.DarkBlue);
			TextTerms.Text = Messages.TextTermsAndCondition;
			// White text is set in code on each appearance, over whatever colour the XAML gives
			// TextTerms.
			TextTerms.TextColor = Color.White;
			// Recognizers of an earlier appearance are removed, so a tap runs its handler once.
			StackBack.GestureRecognizers.Clear();
			StackTerms.GestureRecognizers.Clear();
			var tapBackKeyTapped = new TapGestureRecognizer();
			StackBack.GestureRecognizers.Add(tapBackKeyTapped);
			tapBackKeyTapped.Tapped += TapBackKey_Tapped;

			var tapStackTermsTapped = new TapGestureRecognizer();
			StackTerms.GestureRecognizers.Add(tapStackTermsTapped);
			tapStackTermsTapped.Tapped += TapStackTerms_Tapped;
			#endregion

			SetFaqList();
		}

		private void TapStackTerms_Tapped(object sender, System.EventArgs e)
		{
			// Replacing MainPage swaps the root page instead of pushing onto a navigation stack,
			// so this page is dropped.
			Application.Current.MainPage = new PageTermsAndCondition();
		}

		private void TapBackKey_Tapped(object sender, System.EventArgs e)
		{
			BackKeyEvent();
		}

		protected override bool OnBackButtonPressed()
		{
			BackKeyEvent();
			// Returning true marks the back press handled, so only BackKeyEvent runs.
			return true;
		}

		private void BackKeyEvent()
		{
			#region MoveToPreviousScreen
			Application.Current.MainPage = new PageHome();
			#endregion
		}

		#region SetFaqList
		private void SetFaqList()
		{
			// A new list is built on every call, so each appearance rebinds ListFaq to fresh
			// items. The numbering lives in each Body text, not in the list position.
			List<SampleFaq> sampleFaqs = new List<SampleFaq>();
			sampleFaqs.Add(new SampleFaq
			{
				Body = "1. IXRINOR mobile application was not created to, and was not designed to promote any sexual agenda whatsoever."
			});
			sampleFaqs.Add(new SampleFaq
			{
				Body = "2. The intended purpose of IXRINOR is to provide a conduit to obtain documentation establishing that all involved consenting adults mutually and affirmatively agreed upon a consensual intimate act or series of intimate actions."
			});
			sampleFaqs.Add(new SampleFaq
			{
				Body = "3. The use of an image of a bed was chosen to convey the broad concept of intimacy and not specifically intended to promote sexual activities."
			});
			sampleFaqs.Add(new SampleFaq
			{
				Body = "4. Multiple images of “GUYS” and “GALS” were depicted so as not to imply any moral judgement of any intimate activity."
			});
			sampleFaqs.Add(new SampleFaq
			{
				Body = "5. Registration presumes that all parties are of the age of consent within the State such intimacies will be consented to or occur. Use of IXRINOR will not establish consent where a party is below the applicable age of consent.The age of consent is dependent on which state or nation the act occurs in."
			});
			sampleFaqs.Add(new SampleFaq
			{
				Body = "6. It is the participating party’s responsibility to research and apply applicable State and Local laws and regulations prior to registration."
			});
			sampleFaqs.Add(new SampleFaq
			{
				Body = "7. Consent is only applicable when all participating parties are not impaired by alcohol, drugs or any other compounds that impact sound and reasonable decision making."
			});
			sampleFaqs.Add(new SampleFaq
			{
				Body = "8. Data of consent transactions obtained by law enforcement departments or representatives of the courts is to be held confidential unless unsealed by court's justices. IXRINOR does not guarantee that data secured and encrypted on its confidential servers regarding date, time location, parties involved, and comments will be retrievable without error or technical corruption.IxriNor does guarantee that it will provide its maximum effort to retrieve said data upon authorized third party request and authorized third party payment of applicable retrieval fees"
			});
			sampleFaqs.Add(new SampleFaq
			{
				Body = "9. IXRINOR was designed and created in response to CA SB967, and any other potential future State law or resolution.IXRINOR provides a possible solution for secure and confidential documentation ensuring that all parties engaging in intimate activities definitively obtain advance, clear, mutual, affirmative consent from all participating parties."
			});

			// Assigning ItemsSource replaces the rows shown with these nine items.
			ListFaq.ItemsSource = sampleFaqs;
			ListFaq.ItemSelected += ListFaq_ItemSelected;
		}
		#endregion
		#region ItemSelection
		private void ListFaq_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (ListFaq.SelectedItem != null)
			{
				// Clearing the selection undoes the tap highlight, since the rows here are
				// read-only text. The null selection raises ItemSelected again, and the check
				// above stops there.
				ListFaq.SelectedItem = null;
			}
		}
		#endregion
	}
	/// <summary>
	/// One FAQ row. Body carries the whole text of one numbered statement, including its number.
	/// </summary>
	public class SampleFaq
	{
		public string Body { set; get; }
	}
}
