/*
 * Drives the consent flows. In We Consent, the logged-in user and partners fill up to four
 * figures, and a consent is posted with the phone's location. After that come the success page
 * with its ads, and Change Consent, which lists, shows and removes consents. AddPartner taps a
 * figure, fills its partner form with a user's e-mail, password and a comment, and confirms it.
 * Results are checked on the screen, in the toasts and in the records saved in server.json.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IxriNor.Models;
using Xunit;

namespace IxriNor.Tests
{
    public class ConsentTests
    {
        static void AddPartner(Session session, string figure, string email, string password)
        {
            session.Do("tap " + figure, "type TextUsername " + email, "type TextPassword " + password, "type TextComment fine by me", "tap LabelOk");
        }

        [Fact]
        public void WeConsentWithSelfAndTwoPartnersEndsOnTheSuccessPage()
        {
            // This session uses a decimal comma, yet the latitude still reaches the backend with a
            // point, as the check on server.json below shows.
            using (var session = new Session(decimalComma: true))
            {
                var password = session.Register("ann@mail.example", "Ann Lee");
                var bo = session.Register("bo@mail.example", "Bo Chen");
                var cy = session.Register("cy@mail.example", "Cy Diaz");
                session.LogIn("ann@mail.example", password);
                session.Do("tap StackWeConsent", "tap TextNext");
                Assert.Equal("Please select atleast 2 person.", session.Phone.Toasts[^1]);

                // The first figure tapped asks whether it is the logged-in user, and Yes fills
                // slot 1 and takes that figure off the grid.
                session.Do("tap ImageBoy1");
                Assert.Contains("alert: ann@mail.example | Is it you? | Yes, No", session.Screen);
                session.Do("answer Yes");
                Assert.Contains("ImageSelected1 boy_1.png", session.Screen);
                Assert.DoesNotContain("ImageBoy1", session.Screen);

                // A wrong password and the user's own address are both refused, and Cancel closes
                // the form each time.
                AddPartner(session, "ImageGal2", "bo@mail.example", "wrong");
                Assert.Equal("Username or Password is incorrect.", session.Phone.Toasts[^1]);
                session.Do("tap LabelCancel");
                AddPartner(session, "ImageGal2", "ann@mail.example", password);
                Assert.Equal("ann@mail.example is already added.", session.Phone.Toasts[^1]);
                session.Do("tap LabelCancel");
                AddPartner(session, "ImageGal2", "bo@mail.example", bo);
                Assert.Equal("Bo Chen has been added to your consent.", session.Phone.Toasts[^1]);
                AddPartner(session, "ImageGal3", "cy@mail.example", cy);
                Assert.Contains("ImageSelected3 gal_3.png", session.Screen);

                // With three people the consent is posted, and the heart image carries the count,
                // heart_3.
                session.Do("tap TextNext");
                Assert.Equal("Consent created successfully.", session.Phone.Toasts[^1]);
                Assert.Equal("PageConsentSuccess", session.PageName);
                Assert.Contains("ImageHeart heart_3.png", session.Screen);
                var data = File.ReadAllText(Path.Combine(session.Data, "server.json"));
                // The figure images are saved with a capital first letter, Boy_1, while the screen
                // shows boy_1.png, and the unused fourth slot is posted as empty.
                Assert.Contains("\"UserId3\":\"cy@mail.example\",\"UserId4\":\"\",\"UserId1Image\":\"Boy_1\",\"UserId2Image\":\"Gal_2\",\"UserId3Image\":\"Gal_3\"", data);
                Assert.Contains("\"Latitude\":\"39.5296\"", data);

                // The ad on screen is read after the wait because it may have changed; its link is
                // the image address without the images folder and the .png ending.
                session.Do("wait 6");
                var shown = session.Phone.Screen().Single(line => line.StartsWith("imgAds "));
                session.Do("tap imgAds");
                Assert.Equal(shown.Replace("imgAds https://ads.example/images/", "https://ads.example/").Replace(".png", ""), session.Phone.Links.Single());

                // Back from the success page goes home and does not close the app.
                session.Do("back");
                Assert.Equal("PageHome", session.PageName);
                Assert.False(session.Phone.Closed);
                session.Do("tap StackWeConsent", "tap ImageBoy1", "answer Yes");
                AddPartner(session, "ImageGal2", "bo@mail.example", bo);
                session.Do("tap TextNext", "tap imgAds");
                Assert.Equal("https://ads.example/safe-ride", session.Phone.Links[^1]);
            }
        }

        [Fact]
        public void WeConsentNeedsLocationAndALogin()
        {
            // This session has no login either, so location is checked before login.
            using (var session = new Session(location: false))
            {
                session.Do("swipe", "tap StackWeConsent");
                Assert.Equal("Please turn on location before adding consent.", session.Phone.Toasts[^1]);
                Assert.Equal("PageHome", session.PageName);
            }
            using (var session = new Session())
            {
                session.Do("swipe", "tap StackWeConsent");
                Assert.Equal("PageLogin", session.PageName);
            }
        }

        [Fact]
        public void AtMostFourPeopleShareAConsent()
        {
            using (var session = new Session())
            {
                var password = session.Register("ann@mail.example", "Ann Lee");
                session.LogIn("ann@mail.example", password);
                session.Do("tap StackWeConsent", "tap ImageGal1", "answer Yes");
                foreach (var (figure, name) in new[] { ("ImageBoy1", "bo"), ("ImageBoy2", "cy"), ("ImageBoy3", "di") })
                    AddPartner(session, figure, name + "@mail.example", session.Register(name + "@mail.example", name + " Test"));
                Assert.Contains("ImageSelected4 boy_3.png", session.Screen);

                // A fifth figure is refused with a toast, and its partner form does not open.
                session.Do("tap ImageGal4");
                Assert.Equal("You can set only 4 images.", session.Phone.Toasts[^1]);
                Assert.DoesNotContain("TextUsername", session.Screen);
            }
        }

        [Fact]
        public void ChangeConsentListsViewsAndRemovesOne()
        {
            using (var session = new Session())
            {
                var password = session.Register("ann@mail.example", "Ann Lee");
                session.Register("bo@mail.example", "Bo Chen");
                session.Register("cy@mail.example", "Cy Diaz");
                foreach (var (partner, date) in new[] { ("bo@mail.example", "12-01-2026 20:15:00"), ("cy@mail.example", "12-02-2026 21:30:00") })
                {
                    // Every field, as the consent page posts them.
                    var consent = typeof(AcceptConsent).GetProperties().ToDictionary(p => p.Name, p => "");
                    consent["UserId1"] = consent["CreatedBy"] = "ann@mail.example";
                    consent["UserId2"] = partner;
                    consent["UserId1Image"] = "Gal_1";
                    consent["UserId2Image"] = "Boy_2";
                    // Dates are posted in month-day-year form with a 24-hour clock. Store.Accepted
                    // returns them in ISO order, and the list shows them with the day name and a
                    // 12-hour time.
                    consent["CreatedDate"] = consent["ModifiedDate"] = date;
                    session.Post("Consent/AcceptInvitation", consent);
                }
                session.LogIn("ann@mail.example", password);
                session.Do("tap StackChangeConsent");
                // Each line names the people in the consent, taken from each slot user's FullName.
                Assert.Contains("  0: 01 Dec 2026, Tue 08:15 PM | In this consent: Ann Lee, Bo Chen", session.Screen);
                Assert.Contains("  1: 02 Dec 2026, Wed 09:30 PM | In this consent: Ann Lee, Cy Diaz", session.Screen);

                session.Do("select ListConsent 1");
                Assert.Equal("PageViewConsent", session.PageName);
                Assert.Contains("ImageSelected2 boy_2.png", session.Screen);
                // After the page appears again, one removal must still give exactly one toast.
                session.AppearAgain();
                var toasts = session.Phone.Toasts.Count;
                // Next opens the removal form, and OK removes Ann's place, so RemoveConsent marks
                // her slot inactive and stores the comment.
                session.Do("tap TextNext", "type TextComment changed my mind", "tap LabelOk");
                Assert.Equal(new[] { "Consent removed successfully." }, session.Phone.Toasts.Skip(toasts));
                Assert.Equal("PageConsent", session.PageName);
                // Only consents in which Ann still holds an active slot are listed, so the consent
                // with Cy drops out.
                Assert.Contains("  0: 01 Dec 2026, Tue 08:15 PM | In this consent: Ann Lee, Bo Chen", session.Screen);
                Assert.DoesNotContain("Cy Diaz", session.Screen);
                // The comment is stored under slot 1, Ann's place as creator.
                Assert.Contains("\"UserId1RemoveComment\":\"changed my mind\"", File.ReadAllText(Path.Combine(session.Data, "server.json")));
            }
        }
    }
}
