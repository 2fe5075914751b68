using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using IxriNor.Handset;
using IxriNor.Helpers.Constants;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxriNor.Tests
{
    /// <summary>
    /// The app started on the phone stand-in, as a fresh process would start it, from its own data
    /// folder, with the backend stand-in in-process.
    /// </summary>
    public sealed class Session : IDisposable
    {
        public const string Home = "39.5296,-119.8138";

        readonly StringWriter output = new StringWriter();
        readonly StringWriter serverLog = new StringWriter();
        public string Data { get; } = Directory.CreateTempSubdirectory("ixrinor-").FullName;
        public Phone Phone { get; private set; }
        readonly CultureInfo culture = CultureInfo.CurrentCulture;

        /// <summary>
        /// api: a backend of the test's own instead of the stand-in; decimalComma: the phone's
        /// language writes 1,5 for 1.5.
        /// </summary>
        public Session(bool location = true, string api = null, bool decimalComma = false)
        {
            if (decimalComma)
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Environment.SetEnvironmentVariable("IXRINOR_API_URL", api);
            Environment.SetEnvironmentVariable("IXRINOR_LOCATION", Home);
            Environment.SetEnvironmentVariable("IXRINOR_GPS", location ? null : "off");
            Start();
        }

        void Start()
        {
            Environment.SetEnvironmentVariable("IXRINOR_DATA", Data);
            foreach (var field in typeof(Response).GetFields().Concat(typeof(Globals).GetFields()).Where(f => f.FieldType != typeof(string)))
                field.SetValue(null, Activator.CreateInstance(field.FieldType));
            foreach (var flag in typeof(Globals).GetProperties(BindingFlags.Public | BindingFlags.Static))
                flag.SetValue(null, false);
            Phone = new Phone(TextWriter.Synchronized(output), TextWriter.Synchronized(serverLog));
        }

        /// <summary>
        /// Closes the app and starts it again on the same data.
        /// </summary>
        public void Restart()
        {
            Phone.Dispose();
            Start();
        }

        public void Dispose()
        {
            CultureInfo.CurrentCulture = culture;
            Phone.Dispose();
            Directory.Delete(Data, true);
        }

        public string Output => output.ToString();
        public string ServerLog => serverLog.ToString();
        public string Screen => string.Join("\n", Phone.Screen());
        public string PageName => Phone.Page.GetType().Name;

        public void Do(params string[] commands)
        {
            foreach (var command in commands)
                Phone.Command(command);
        }

        /// <summary>
        /// The page on screen appears again on the same instance, as when the phone brings the app
        /// back to the front.
        /// </summary>
        public void AppearAgain()
        {
            var page = Phone.App.MainPage;
            Phone.Loop.Run(() => { page.SendDisappearing(); page.SendAppearing(); });
            Phone.Loop.RunUntilIdle(() => Phone.Alert != null, TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// A user registered from another phone; returns the password the server mailed.
        /// </summary>
        public string Register(string email, string fullName, string stateId = "1") =>
            (string)JObject.Parse(Post("user/register", new Dictionary<string, string> { ["EmailId"] = email, ["FullName"] = fullName, ["StateId"] = stateId }))["Password"];

        /// <summary>
        /// A request to the backend from another phone.
        /// </summary>
        public string Post(string path, Dictionary<string, string> form)
        {
            var reply = new HttpClient().PostAsync(Globals.ApiBaseUrl + path, new FormUrlEncodedContent(form)).Result;
            Assert.True(reply.IsSuccessStatusCode);
            return reply.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Logs in from the splash page.
        /// </summary>
        public void LogIn(string email, string password)
        {
            Do("tap ButtonTemp", "type TextEmailId " + email, "type TextPassword " + password, "tap TextLogin");
            Assert.Equal("PageHome", PageName);
        }

        /// <summary>
        /// The last password mailed to that address, as the server's log shows it.
        /// </summary>
        public string MailedPassword(string email) =>
            Regex.Matches(ServerLog, $@"mail: to {Regex.Escape(email)}: .* password is (\S+)").Last().Groups[1].Value;

        /// <summary>
        /// Fills the personal step of the registration and taps Next.
        /// </summary>
        public void FillPersonalStep(string email)
        {
            Do("type TextFullName Ann Lee", "type TextEmailAddress " + email, "type TextMobileNo 5551234567",
                "pick PickerGender Female", "type TextAddress 1 Main St", "pick PickerCountry USA",
                "pick PickerState Nevada", "pick PickerCity Reno", "type TextZipcode 895012", "tap TextSumbit");
        }

        /// <summary>
        /// Fills the student step with California as the state of issuance, and submits it.
        /// </summary>
        public void FillStudentStep()
        {
            Do("type TextSSNo 123456789", "type TextStudentId 4567", "pick PickerCountryOfIssuance USA",
                "pick PickerStateOfIssuance California", "pick PickerUniversityState Nevada",
                "pick PickerUniversity Desert College", "tap TextSumbit");
        }
    }
}
