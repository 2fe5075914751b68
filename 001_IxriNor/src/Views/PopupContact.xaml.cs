/*
 * A popup for sending a contact message. The subject passed in is shown in MailSub. The email,
 * social security number, student ID and comment are checked in a fixed order, and the first
 * failure shows a toast and focuses that field. If all pass, the trimmed values and the subject go
 * to RegisterHelpers.PostemailDetails. While the user types, text-changed handlers reformat the
 * SSN and student ID. The popup closes only when the post returns true or the user taps cancel or
 * close.
 */
using System;
using System.Threading.Tasks;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Database;
using IxriNor.Helpers.Dependency;
using IxriNor.Helpers.System;

namespace IxriNor.Views
{
    public partial class PopupContact : PopupPage
    {
        public PopupContact(string Subject)
        {
            InitializeComponent();
            // The cancel label and the close image share one recognizer, so both close the popup
            // the same way.
            var labelTap = new TapGestureRecognizer();
            LabelCancel.GestureRecognizers.Add(labelTap);
            ImageClose.GestureRecognizers.Add(labelTap);
            labelTap.Tapped += TapConfirmCancel_Tapped;

            var labelTap1 = new TapGestureRecognizer();
            LabelOk.GestureRecognizers.Add(labelTap1);
            labelTap1.Tapped += TapConfirmOkay_Tapped;

            TextSocialsecuritynumber.TextChanged += TextSocialsecuritynumber_TextChanged;

            TextStudentid.TextChanged += TextStudentid_TextChanged;
            MailSub.Text = Subject;
           
        }

        /// <summary>
        /// Once the SSN text reaches nine characters, it is replaced with the output of
        /// FormatSSNNumber. Assigning Text raises TextChanged again, so this handler then runs on
        /// the formatted value. The submit check later requires exactly 11 characters.
        /// </summary>
        private void TextSocialsecuritynumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            var oldValue = TextSocialsecuritynumber.Text;
            if (TextSocialsecuritynumber.Text.Length >= 9)
            {
                TextSocialsecuritynumber.Text = ValidationHelpers.FormatSSNNumber(oldValue);
            }
        }

        /// <summary>
        /// A student ID longer than ten characters is replaced with the output of FormateStudentId.
        /// The submit check only needs at least four characters.
        /// </summary>
        private void TextStudentid_TextChanged(object sender, TextChangedEventArgs e)
        {
            var oldValue = TextStudentid.Text;
            if (TextStudentid.Text.Length > 10)
            {
                TextStudentid.Text = ValidationHelpers.FormateStudentId(oldValue);
            }
        }

        /// <summary>
        /// The pop is not awaited, so the handler returns while the closing animation runs.
        /// </summary>
        private void TapConfirmCancel_Tapped(object sender, EventArgs e)
        {
            PopupNavigation.PopAsync(true);
        }

        private async void TapConfirmOkay_Tapped(object sender, EventArgs e)
        {

            // IsNullOrEmpty comes first in the condition, so IsValidEmail is only called when
            // there is some text to check.
            if (string.IsNullOrEmpty(TextEmailid.Text) || !ValidationHelpers.IsValidEmail(TextEmailid.Text))
            {
                ShowErrorMessage("Please enter valid Email Id.");
                TextEmailid.Focus();
            }
            else if (string.IsNullOrEmpty(TextSocialsecuritynumber.Text))
            {
                ShowErrorMessage("Please enter valid SSNo.");
                TextSocialsecuritynumber.Focus();
            }
            else if (TextSocialsecuritynumber.Text.Length != 11)
            {
                ShowErrorMessage("Please enter Proper SSN No.");
                TextSocialsecuritynumber.Focus();
            }

            else if (string.IsNullOrEmpty(TextStudentid.Text))
            {
                ShowErrorMessage("Please enter Student Id");
                TextStudentid.Focus();
            }
            else if (TextStudentid.Text.Length < 4)
            {
                ShowErrorMessage("Please enter atleast 4 digit Student Id");
                TextStudentid.Focus();
            }
            else if (string.IsNullOrEmpty(TextComment.Text))
            {
                ShowErrorMessage("Please enter Comment");
                TextComment.Focus();
            }

            else
            {
                // All entries lose focus before posting, and the handler waits one second before
                // the request is made.
                TextEmailid.Unfocus();
                TextSocialsecuritynumber.Unfocus();
                TextStudentid.Unfocus();
                TextComment.Unfocus();
                await Task.Delay(TimeSpan.FromSeconds(1));
                RegisterHelpers Register = new RegisterHelpers();
                // Every value is trimmed before sending, including the subject. The length checks
                // above ran on the untrimmed text, so leading or trailing spaces counted toward
                // the 11-character SSN and the four-character student ID.
                bool result = await Register.PostemailDetails(TextEmailid.Text.Trim(),TextSocialsecuritynumber.Text.Trim(), TextStudentid.Text.Trim(), TextComment.Text.Trim(), MailSub.Text.Trim());
               
               
                // When the result is false, the popup stays open with everything the user entered,
                // and no message is shown here.
                if(result)
                {
                    await PopupNavigation.PopAsync(true);
                  
                }
            }
        }

        void ShowErrorMessage(string message)
        {
            DependencyService.Get<ToastMessage>().ShowToastMessage(message);
        }
    }
}
