/*
 * Drives the app's account flows on a simulated phone: each test opens a Session in a using block,
 * sends it scripted commands such as swipe, tap, type and pick, and checks the page name, the
 * screen lines and the toasts. The flows covered are registration, login and logout, password
 * reset and change, and a session whose token the backend refuses. Some tests read server.json in
 * the session's data folder for the fields the backend kept, and Restart is called where a state
 * must outlast the running app.
 */
using System.IO;
using IxriNor.Helpers.Constants;
using Xunit;

namespace IxriNor.Tests
{
    public class AccountTests
    {
        [Fact]
        public void RegistrationRunsToTheFirstLoginAndHome()
        {
            using (var session = new Session())
            {
                session.Do("swipe", "tap StackRegister");
                session.FillPersonalStep("ann@mail.example");
                Assert.Contains("TextSSNo [entry]", session.Screen);
                // A university of the first state chosen is dropped when the state changes.
                session.Do("type TextSSNo 123456789", "pick PickerCountryOfIssuance USA", "pick PickerUniversityState Nevada",
                    "pick PickerUniversity Desert College", "pick PickerUniversityState California", "tap TextSumbit");
                Assert.Equal("EulaScreen", session.PageName);

                // Accept is refused until the terms have been opened with LabelTandC.
                session.Do("tap LabelAccept");
                Assert.Equal("Please accept the terms and conditions.", session.Phone.Toasts[^1]);
                session.Do("tap LabelTandC", "tap LabelAccept");
                // A new account has no old password to type: the register route generated one, and
                // this page replaces it.
                Assert.Equal("PagePassword", session.PageName);
                Assert.DoesNotContain("TextOldPassword", session.Screen);
                // The backend keeps a registration as posted, so this empty UniversityId shows
                // that the university dropped on the state change was sent as empty.
                Assert.Contains("\"UniversityId\":\"\"", File.ReadAllText(Path.Combine(session.Data, "server.json")));

                session.Do("type TextNewPassword Secret1!", "type TextConfirmPassword Secret1!", "tap TextSumbit");
                Assert.Equal("PageHome", session.PageName);
                Assert.True(Globals.IsUserLoggedIn);
                Assert.Contains("StackLogout [tap]", session.Screen);

                // This login with Secret1! works only because the password page replaced the
                // password that the register route generated.
                session.Do("tap StackLogout", "tap ButtonTemp", "type TextEmailId ann@mail.example", "type TextPassword Secret1!", "tap TextLogin");
                Assert.Equal("Login Success", session.Phone.Toasts[^1]);
            }
        }

        [Fact]
        public void PersonalStepChecksAndFormatsItsAnswers()
        {
            using (var session = new Session())
            {
                // A one-word name such as Ann is refused, and the later toasts show the checks
                // running from name to e-mail to gender.
                session.Do("swipe", "tap StackRegister", "type TextFullName Ann", "tap TextSumbit");
                Assert.Equal("Please enter Full Name.", session.Phone.Toasts[^1]);
                // ann@mail fails the e-mail check because its domain has no dot.
                session.Do("type TextFullName Ann Lee", "type TextEmailAddress ann@mail", "tap TextSumbit");
                Assert.Equal("Please enter valid Email Id.", session.Phone.Toasts[^1]);
                // Typed digits are cut and formatted: 555123456789 keeps its first ten digits and
                // shows as 555-123-4567, and the zip 8950123 keeps five digits, 89501.
                session.Do("type TextEmailAddress ann@mail.example", "type TextMobileNo 555123456789", "type TextZipcode 8950123", "pick PickerCountry USA", "pick PickerState California");
                Assert.Contains("TextMobileNo [entry] CELL NUMBER: 555-123-4567", session.Screen);
                Assert.Contains("TextZipcode [entry] ZIPCODE: 89501", session.Screen);
                // Choosing California loads its two cities into PickerCity with none chosen yet,
                // hence the empty value before the list.
                Assert.Contains("PickerCity [picker] CITY:  [Sacramento, San Diego]", session.Screen);
                session.Do("tap TextSumbit");
                Assert.Equal("Please choose gender.", session.Phone.Toasts[^1]);
            }
        }

        [Fact]
        public void TakenEmailSendsTheRegistrationBackWithTheAnswersKept()
        {
            using (var session = new Session())
            {
                // The address is taken first under another name, so the app's registration runs
                // into the register route's 409.
                session.Register("ann@mail.example", "Ann Other");
                session.Do("swipe", "tap StackRegister");
                session.FillPersonalStep("ann@mail.example");
                session.FillStudentStep();
                session.Do("tap LabelTandC", "tap LabelAccept");

                // The app shows its own text for the refusal and returns to the personal step with
                // the answers kept.
                Assert.Equal("Email Address Already exist. Please use another email address.", session.Phone.Toasts[^1]);
                Assert.Contains("TextFullName [entry] FULL NAME: Ann Lee", session.Screen);
                Assert.Contains("PickerCity [picker] CITY: Reno", session.Screen);

                session.Do("type TextEmailAddress ann.lee@mail.example", "tap TextSumbit");
                Assert.Contains("PickerStateOfIssuance [picker] STATE OF ISSUANCE: California", session.Screen);
                session.Do("tap TextSumbit", "tap LabelTandC", "tap LabelAccept");
                Assert.Equal("PagePassword", session.PageName);
                // With the new address the registration goes through, and the state of issuance
                // reaches the backend as an id string, not as the name shown on screen.
                Assert.Contains("\"StateOfIssuance\":\"2\"", File.ReadAllText(Path.Combine(session.Data, "server.json")));
            }
        }

        [Fact]
        public void LoginRefusesEmptyFieldsAndWrongPasswordsThenLogsInAndOut()
        {
            using (var session = new Session())
            {
                var password = session.Register("ann@mail.example", "Ann Lee");
                // Login with both fields empty, and then with only the e-mail filled in, keeps the
                // page and raises no toast.
                session.Do("tap ButtonTemp", "tap TextLogin", "type TextEmailId ann@mail.example", "tap TextLogin");
                Assert.Equal("PageLogin", session.PageName);
                Assert.Empty(session.Phone.Toasts);

                session.Do("type TextPassword wrong", "tap TextLogin");
                // The toast list holds the login route's 400 text and nothing else.
                Assert.Equal(new[] { "Invalid username or password." }, session.Phone.Toasts);
                Assert.Equal("PageLogin", session.PageName);

                session.Do("type TextPassword " + password, "tap TextLogin");
                Assert.Equal("PageHome", session.PageName);
                Assert.True(Globals.IsUserLoggedIn);

                session.Do("tap StackLogout");
                // Logging out opens the splash page and clears the flag, and the restart shows
                // that the logout is kept.
                Assert.Equal("PageSplash", session.PageName);
                Assert.False(Globals.IsUserLoggedIn);
                session.Restart();
                Assert.False(Globals.IsUserLoggedIn);
            }
        }

        [Fact]
        public void ForgottenPasswordIsResetAndMailed()
        {
            using (var session = new Session())
            {
                session.Register("ann@mail.example", "Ann Lee");
                session.Do("tap ButtonTemp", "tap TextForgotPassword");
                // Appearing a second time must not add a second e-mail field.
                session.AppearAgain();
                Assert.Single(session.Phone.Screen(), line => line.StartsWith("TextEmailAddress "));
                session.Do("type TextEmailAddress nobody@mail.example", "tap TextSumbit");
                // The reset route's 400 text is shown and the page stays, so the address can be
                // retyped.
                Assert.Equal("No user is registered with this e-mail address.", session.Phone.Toasts[^1]);
                Assert.Equal("PagePassword", session.PageName);

                session.Do("type TextEmailAddress ann@mail.example", "tap TextSumbit");
                Assert.Equal("Your new password has been sent to your registered email address.", session.Phone.Toasts[^1]);
                Assert.Equal("PageLogin", session.PageName);
                // The reset route gave the account a new generated password, so only the mailed
                // one can log in.
                session.Do("type TextEmailId ann@mail.example", "type TextPassword " + session.MailedPassword("ann@mail.example"), "tap TextLogin");
                Assert.Equal("PageHome", session.PageName);
            }
        }

        [Fact]
        public void ResetWaitsForTheServerWithThePhoneFreeAndSurvivesAnUnreachableOne()
        {
            var backend = new WaitingBackend();
            using (var session = new Session(api: backend.Url))
            {
                backend.Loop = session.Phone.Loop;
                session.Do("tap ButtonTemp", "tap TextForgotPassword", "type TextEmailAddress ann@mail.example", "tap TextSumbit");
                Assert.True(backend.LoopWasFree);
                Assert.Equal("PageLogin", session.PageName);
            }
            // With the backend disposed, its Url no longer answers, and the same reset leaves the
            // password page up without a toast.
            backend.Dispose();
            using (var session = new Session(api: backend.Url))
            {
                session.Do("tap ButtonTemp", "tap TextForgotPassword", "type TextEmailAddress ann@mail.example", "tap TextSumbit");
                Assert.Equal("PagePassword", session.PageName);
                Assert.Empty(session.Phone.Toasts);
            }
        }

        [Fact]
        public void ReturningUserChangesPasswordAfterARestart()
        {
            using (var session = new Session())
            {
                var password = session.Register("bea@mail.example", "Bea Ray");
                session.LogIn("bea@mail.example", password);
                // After a login and a restart, forgot password opens as a change of password with
                // the stored e-mail already filled in.
                session.Restart();

                session.Do("tap ButtonTemp", "tap TextForgotPassword");
                Assert.Contains("TextUsername [entry] : bea@mail.example", session.Screen);
                session.Do("type TextOldPassword wrong", "type TextNewPassword Better2@", "type TextConfirmPassword Better2@", "tap TextSumbit");
                Assert.Equal("The current password is wrong.", session.Phone.Toasts[^1]);
                Assert.Equal("PagePassword", session.PageName);

                // Only the old password is retyped; the new and confirm fields still hold Better2@
                // from the first try.
                session.Do("type TextOldPassword " + password, "tap TextSumbit");
                Assert.Equal("Password successfully updated.", session.Phone.Toasts[^1]);
                Assert.Equal("PageHome", session.PageName);
                session.Do("tap StackLogout");
                session.LogIn("bea@mail.example", "Better2@");
            }
        }

        [Fact]
        public void RefusedTokenEndsTheSessionAndOpensLogin()
        {
            using (var session = new Session())
            {
                Directory.CreateDirectory(Path.Combine(session.Data, "userdata"));
                // This stored login carries a token the backend does not know, yet after the
                // restart the app counts as logged in without asking the server.
                File.WriteAllText(Path.Combine(session.Data, "userdata", "user.dat"), "{\"Token\":\"stale\",\"UserName\":\"ann@mail.example\"}");
                session.Restart();
                Assert.True(Globals.IsUserLoggedIn);

                // Change consent sends that token and the backend answers 401, so the app ends the
                // session and opens the login page.
                session.Do("swipe", "tap StackChangeConsent");
                Assert.Equal("PageLogin", session.PageName);
                Assert.False(Globals.IsUserLoggedIn);
            }
        }
    }
}
