/*
 * Drives the emergency flow through a Session by text commands and checks what the screen, audio
 * output, opened links and backend log show. The first test opens the emergency screen from the
 * splash, dials 911 and closes it. The second shows that Yes leads to login when nobody is logged
 * in, and that it sends the alert with the user's name and the session's home position once a
 * saved login is back.
 */
using Xunit;

namespace IxriNor.Tests
{
    public class EmergencyTests
    {
        [Fact]
        public void SirenCallAndCloseFromTheSplash()
        {
            using (var session = new Session())
            {
                session.Do("tap ImageEmergencyButton");
                Assert.Contains("audio: play policesiren.mp3", session.Output);
                Assert.Contains("ButtonCall911 [button] Call 911", session.Screen);

                session.Do("tap ButtonCall911");
                Assert.Equal(new[] { "tel:911" }, session.Phone.Links);

                session.Do("tap ImageCloseButton");
                Assert.Contains("audio: pause", session.Output);
                Assert.DoesNotContain("ButtonCall911", session.Screen);
            }
        }

        [Fact]
        public void YesSendsTheAlertWhenLoggedInAndOpensLoginWhenNot()
        {
            // With decimalComma the culture is de-DE, yet the log must still show 39.5296 with a
            // point.
            using (var session = new Session(decimalComma: true))
            {
                session.Do("tap ImageEmergencyButton", "tap ButtonYes");
                Assert.Equal("PageLogin", session.PageName);

                var password = session.Register("ann@mail.example", "Ann Lee");
                session.Do("type TextEmailId ann@mail.example", "type TextPassword " + password, "tap TextLogin");
                // Restart reopens the app on the same data folder, so the alert below relies on
                // the stored login.
                session.Restart();
                session.Do("tap ImageEmergencyButton", "tap ButtonYes");
                Assert.Contains("alert: Message | Fax has been sent. | OK", session.Screen);
                Assert.Contains("fax: emergency alert from Ann Lee at latitude 39.5296, longitude -119.8138", session.ServerLog);
                session.Do("answer OK");
                Assert.DoesNotContain("ButtonYes", session.Screen);
            }
        }
    }
}
