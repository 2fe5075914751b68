/*
 * Shows a fixed, numbered list of terms in a list view, with a header label, a header colour and a
 * back control. The back control, like the hardware back button, returns to the FAQ page.
 * OnAppearing sets the texts, re-creates the back tap recognizer and calls SetTermsList.
 * SetTermsList builds the items, binds them to the list and subscribes a handler that clears any
 * selection, so rows behave as read-only text.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using IxriNor.Helpers.Constants;
using IxriNor.Models.LocalResource;

namespace IxriNor.Views
{
    public partial class PageTermsAndCondition : ContentPage
    {
        public PageTermsAndCondition()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Runs on each appearance, so the tap handler is replaced and the list is rebuilt each
        /// time.
        /// </summary>
        protected override void OnAppearing()
        {
            // The texts and colour are reassigned on every appearance from Messages and Colors.
            LabelFAQs.Text = Messages.TextTermsAndCondition;
            GridHeader.BackgroundColor = Color.FromHex(Colors.DarkBlue);

            // Without this Clear, every appearance would add one more recognizer, and a single tap
            // would run BackKeyEvent once per appearance, building several FAQ pages.
            StackBack.GestureRecognizers.Clear();
            TapGestureRecognizer tapBackKey = new TapGestureRecognizer();
            StackBack.GestureRecognizers.Add(tapBackKey);
            tapBackKey.Tapped += TapBackKey_Tapped;

            SetTermsList();
        }

        void TapBackKey_Tapped(object sender, EventArgs e)
        {
            // The tap and the hardware back button both go through BackKeyEvent, so the two exits
            // always lead to the same page.
            BackKeyEvent();
        }

        protected override bool OnBackButtonPressed()
        {
            BackKeyEvent();

            // True tells the platform the back press was handled, so it does not also navigate
            // after the root page has been replaced.
            return true;
        }

        void BackKeyEvent()
        {
            // Assigning MainPage replaces the whole root page rather than popping a navigation
            // stack, and each call builds a new PageFaq.
            App.Current.MainPage = new PageFaq();
        }

        void SetTermsList()
        {
            // The items go into a fresh list on every call. Each item carries only Body text, and
            // its number (1 to 16) is part of the string itself. The order in which items are
            // added is the order in which they are displayed.
            var ItemFaq = new List<SampleFaq>();
            ItemFaq.Add(new SampleFaq
            {
                Body = "1. IXRINOR is a free mobile application for all registered users."
            });
            ItemFaq.Add(new SampleFaq
            {
                Body = "2. Retrieval of data by authorized sources will incur applicable fees and costs. Registrants must research applicable State and Local laws and regulations to ensure that their registration or intimate actions do not violate age and other similar restrictive State and Local government laws and regulations.Use of IXRINOR will not establish consent where a party is below the applicable age of consent."
            });
            ItemFaq.Add(new SampleFaq
            {
                Body = "3. Fraudulent registrations by users will be investigated and prosecuted to the fullest extent."
            });
            ItemFaq.Add(new SampleFaq
            {
                Body = "4. Attempts by anyone to invade or misuse secure and confidential IXRINOR data and information will be investigated and prosecuted to the fullest extent."
            });
            ItemFaq.Add(new SampleFaq
            {
                Body = "5. Registrants will be responsible for all expenses reasonably incurred by IXRINOR associated with lawsuits, criminal proceedings, academic discipline proceedings, or other legal proceedings involving registrants regarding securely stored IXRINOR transactional data, and IXRINOR will not advance payment of such expenses."
            });
            ItemFaq.Add(new SampleFaq
            {
                Body = "6. California SB967 does not specify use of IXRINOR however, IXRINOR was created, designed and implemented in the spirit of CA SB 967 to provide objective evidence and documentation of advance mutual affirmative consent."
            });
            ItemFaq.Add(new SampleFaq
            {
                Body = "7. IXRINOR does not resolve the issue of last second change of mind, but does provide (for an) a potential Emergency exit from the situation, if necessary."
            });
            ItemFaq.Add(new SampleFaq
            {
                Body = "8. Registration does not imply consent. Registration will remain on file indefinitely."
            });
            ItemFaq.Add(new SampleFaq
            {
                Body = "9. Consent is applicable to a single event, time, date, location, participant(s) and activity. Consent must be obtained for each event."
            });
            ItemFaq.Add(new SampleFaq
            {
                Body = "10. All data will be erased from mobile devices after consent is obtained."
            });
            ItemFaq.Add(new SampleFaq
            {
                Body = "11. Advertising and rewards screen display cannot be eliminated from consent process."
            });
            ItemFaq.Add(new SampleFaq
            {
                Body = "12. Data of consent transactions shall only be released: (1) upon the order of a court of competent jurisdiction; (2) upon the order of a governmental agency(3) upon the official written request of an academic institution in a situation where the consent or non - consent to an intimate act of a registrant is at issue (4) AND upon payment of applicable fees."
            });
            ItemFaq.Add(new SampleFaq
            {
                Body = "13. IXRINOR accepts no responsibility for advertising errors or reward errors. However, IXRINOR will investigate any such errors and seek resolution when applicable."
            });
            ItemFaq.Add(new SampleFaq
            {
                Body = "14. IXRINOR is powered by VelroTra, LLC, a Nevada Limited Liability Company. Any dispute between a registrant and VelroTra, LLC shall be resolved under Nevada law and shall be litigated in the Courts of Washoe County, Nevada."
            });
            ItemFaq.Add(new SampleFaq
            {
                Body = "15. CHANGE CONSENT: For security reasons prior entered data cannot be retrieved by USER. Prior entered data cannot be modified by USER after it is submitted.All entered data is time stamped, location stamped, encrypted and stored as a permanent record.Data is retrievable solely by the Company in accordance with published retrieval policy.In the event of “CHANGE CONSENT” by any USER, the following procedure must be performed within a 24-hour period of CONSENT submission by USER."
            });
            ItemFaq.Add(new SampleFaq
            {
                Body = "16. “CHANGE CONSENT” can ONLY be activated during the 24-hour period after CONSENT submission.Process for “CHANGE CONSENT” will NOT accommodate requests that occur after the 24 - hour period starting at CONSENT submission."
            });

            // Binding a new ItemsSource replaces any list bound on an earlier appearance, so
            // rebuilding the list does not duplicate rows.
            ListFaq.ItemsSource = ItemFaq;

            // The handler only clears the selection, so tapping a row leaves no item highlighted.
            ListFaq.ItemSelected += ListFaq_ItemSelected;
        }

        void ListFaq_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null changes the selection again and raises ItemSelected a
            // second time. On that second call SelectedItem is already null, so the check stops
            // any further work.
            if (ListFaq.SelectedItem != null)
            {
                ListFaq.SelectedItem = null;
            }
        }
    }
}
