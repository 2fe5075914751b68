/*
 * Walks the info pages reached by swiping from the splash: contact links, the enquiry popup, FAQ
 * and terms, and the law enforcement list. Each step is a text command to the Session, and each
 * result is read from the page name, the screen text, the phone's links and toasts, or the backend
 * log. The enquiry form is checked one rule at a time until a mail is sent. The law enforcement
 * list is checked both logged out and after a login under another state.
 */
using Xunit;

namespace IxriNor.Tests
{
    public class InfoTests
    {
        [Fact]
        public void ContactLinksAndTheEnquiryForm()
        {
            using (var session = new Session())
            {
                session.Do("swipe", "tap StackContact", "tap LabelMobileNo", "tap LabelCompanyEmail");
                // Links keep tap order, one per tapped label.
                Assert.Equal(new[] { "tel:CALL FIRST BY IXRINOR", "mailto:support@mail.example" }, session.Phone.Links);

                session.Do("tap LabelIssueResolution");
                Assert.Equal("PopupContact", session.PageName);
                Assert.Contains("MailSub Issue Resolution", session.Screen);
                // Each LabelOk tap reports only the first failing field, in the order email, SSN,
                // student id, comment, so [^1] reads the latest toast.
                session.Do("tap LabelOk");
                Assert.Equal("Please enter valid Email Id.", session.Phone.Toasts[^1]);
                session.Do("type TextEmailid ann@mail.example", "type TextSocialsecuritynumber 12345", "tap LabelOk");
                Assert.Equal("Please enter Proper SSN No.", session.Phone.Toasts[^1]);
                // A 5-digit SSN is refused and 9 digits pass; a 2-digit student id is refused and
                // 4 digits pass.
                session.Do("type TextSocialsecuritynumber 123456789", "type TextStudentid 12", "tap LabelOk");
                Assert.Equal("Please enter atleast 4 digit Student Id", session.Phone.Toasts[^1]);
                session.Do("type TextStudentid 4567", "tap LabelOk");
                Assert.Equal("Please enter Comment", session.Phone.Toasts[^1]);
                session.Do("type TextComment the app froze", "tap LabelOk");
                Assert.Equal("Mail sent successfully.", session.Phone.Toasts[^1]);
                Assert.Equal("PageContact", session.PageName);
                // The SSN typed as 123456789 reaches the mail dashed as 123-45-6789.
                Assert.Contains("mail: to the company: Issue Resolution from ann@mail.example (SSN 123-45-6789, student id 4567): the app froze", session.ServerLog);

                // The same popup opens with another subject, and Cancel returns to the contact
                // page without a toast check or mail.
                session.Do("tap LabelChangePassword");
                Assert.Contains("MailSub Forgot/Change Password", session.Screen);
                session.Do("tap LabelCancel");
                Assert.Equal("PageContact", session.PageName);
                session.Do("back");
                Assert.Equal("PageHome", session.PageName);
            }
        }

        [Fact]
        public void FaqAndTermsAndBack()
        {
            using (var session = new Session())
            {
                session.Do("swipe", "tap StackFaq");
                // Screen rows read "index: text", so index 8 holding item 9 shows the list is
                // counted from zero.
                Assert.Contains("  8: 9. IXRINOR was designed", session.Screen);
                session.Do("tap TextTerms");
                Assert.Equal("PageTermsAndCondition", session.PageName);
                // A row at index 15 shows the terms have at least 16 entries.
                Assert.Contains("  15: 16. ", session.Screen);
                session.Do("back");
                Assert.Equal("PageFaq", session.PageName);
                session.Do("tap StackBack");
                Assert.Equal("PageHome", session.PageName);
            }
        }

        [Fact]
        public void LawEnforcementSearchListAndContact()
        {
            using (var session = new Session())
            {
                session.Do("swipe", "tap StackLawEnforcement");
                Assert.Equal("PageLawEnforcement", session.PageName);
                session.Do("tap StackSearch");
                Assert.Contains("desk@pdx-police.example", session.Screen);
                Assert.Contains("desk@sac-pd.example", session.Screen);
                // Searching "oregon" leaves one row at index 0 and nothing at index 1.
                session.Do("type TextSearchbox oregon", "tap StackSearch");
                Assert.Contains("  0: desk@pdx-police.example | 555-010-3001", session.Screen);
                Assert.DoesNotContain("  1: ", session.Screen);
                // Logged out, back from this page lands on the splash, not home.
                session.Do("back");
                Assert.Equal("PageSplash", session.PageName);

                // A user of state 2 sees the sac-pd desk first once logged in.
                var password = session.Register("ann@mail.example", "Ann Lee", stateId: "2");
                session.LogIn("ann@mail.example", password);
                session.Do("tap StackLawEnforcement");
                Assert.Contains("  0: desk@sac-pd.example | 555-010-2001", session.Screen);
                session.Do("select ListEnforcement 0");
                // Selecting a row opens an alert offering Email, Call or Cancel for that row.
                Assert.Contains("alert: Contact to Law Enforcement | | Email, Call, Cancel", session.Screen);
                session.Do("answer Email");
                Assert.Equal("mailto:desk@sac-pd.example", session.Phone.Links[^1]);
                // After searching "reno", row 1 with Call dials 555-010-1002, so the call goes to
                // the selected row's number.
                session.Do("type TextSearchbox reno", "tap StackSearch", "select ListEnforcement 1", "answer Call");
                Assert.Equal("tel:555-010-1002", session.Phone.Links[^1]);
            }
        }
    }
}
