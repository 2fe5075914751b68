// Part of the backend stand-in (see BackendServer.cs): the seed data, and the records kept in
// memory and saved to the data file when one is given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;

namespace IxriNor.Server
{
    public class State { public string StateId { get; set; } public string StateName { get; set; } public string CountryId { get; set; } }
    public class City { public string CityId { get; set; } public string CityName { get; set; } public string StateId { get; set; } }
    public class University { public string UniversityId { get; set; } public string UniversityName { get; set; } public string StateId { get; set; } }
    public class Agency { public string Name { get; set; } public string City { get; set; } public string State { get; set; } public string EmailId { get; set; } public string PhoneNo1 { get; set; } }
    public class Ad { public string ImageUrl { get; set; } public string Link { get; set; } }

    public class Seed
    {
        public List<State> States { get; set; }
        public List<City> Cities { get; set; }
        public List<University> Universities { get; set; }
        public List<Agency> Agencies { get; set; }
        public List<Ad> Ads { get; set; }
        public string AdDuration { get; set; }
    }

    /// <summary>
    /// Users and consents hold their fields as posted; Tokens maps a token to a user's e-mail.
    /// </summary>
    public class Records
    {
        public List<Dictionary<string, string>> Users { get; set; } = new List<Dictionary<string, string>>();
        public Dictionary<string, string> Tokens { get; set; } = new Dictionary<string, string>();
        public List<Dictionary<string, string>> Consents { get; set; } = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> Enquiries { get; set; } = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> Alerts { get; set; } = new List<Dictionary<string, string>>();
    }

    public class Store
    {
        public static readonly int[] Slots = { 1, 2, 3, 4 };
        const string PasswordChars = "abcdefghjkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        public Seed Seed { get; }
        public Records Data { get; }
        public TextWriter Log { get; }
        readonly string dataFile;

        public Store(string seedFile, string dataFile, TextWriter log)
        {
            Seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedFile));
            this.dataFile = dataFile;
            Log = log;
            Data = dataFile != null && File.Exists(dataFile) ? JsonSerializer.Deserialize<Records>(File.ReadAllText(dataFile)) : new Records();
        }

        public void Save()
        {
            if (dataFile != null)
                File.WriteAllText(dataFile, JsonSerializer.Serialize(Data));
        }

        public void Mail(string to, string text) => Log.WriteLine($"mail: to {to}: {text}");

        public static string NewPassword() => "Ix" + RandomNumberGenerator.GetString(PasswordChars, 8) + "7!";

        public Dictionary<string, string> User(string email) =>
            Data.Users.FirstOrDefault(u => string.Equals(u["EmailId"], email, StringComparison.OrdinalIgnoreCase));

        public Dictionary<string, string> Find(string email, string password)
        {
            var user = User(email);
            return user != null && user["Password"] == password ? user : null;
        }

        public Dictionary<string, string> ByToken(string token) =>
            token != null && Data.Tokens.TryGetValue(token, out var email) ? User(email) : null;

        public string NewToken(Dictionary<string, string> user)
        {
            var token = Guid.NewGuid().ToString("N");
            Data.Tokens[token] = user["EmailId"];
            Save();
            return token;
        }

        /// <summary>
        /// The slot number in which that user is still an active participant, else null.
        /// </summary>
        public int? ActiveSlot(Dictionary<string, string> consent, string email) =>
            Slots.Cast<int?>().FirstOrDefault(n => string.Equals(consent.GetValueOrDefault("UserId" + n), email, StringComparison.OrdinalIgnoreCase)
                && consent.GetValueOrDefault("IsActiveUserId" + n) == true.ToString());

        /// <summary>
        /// A consent in the shape of the app's AcceptedConsent.
        /// </summary>
        public Dictionary<string, object> Accepted(Dictionary<string, string> consent)
        {
            var reply = new Dictionary<string, object>();
            foreach (var field in new[] { "ConsentId", "CreatedBy", "ModifiedDate", "Latitude", "Longitude", "Address" })
                reply[field] = consent.GetValueOrDefault(field);
            var created = consent.GetValueOrDefault("CreatedDate");
            reply["CreatedDate"] = DateTime.TryParseExact(created, "MM-dd-yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                ? date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) : created;
            foreach (var n in Slots)
            {
                var id = consent.GetValueOrDefault("UserId" + n);
                reply["UserId" + n] = id;
                reply["Username" + n] = string.IsNullOrEmpty(id) ? "" : User(id)?["FullName"];
                reply[$"UserId{n}Image"] = consent.GetValueOrDefault($"UserId{n}Image");
                reply["IsActiveUserId" + n] = consent.GetValueOrDefault("IsActiveUserId" + n) == true.ToString();
            }
            reply["IsActive"] = Slots.Any(n => (bool)reply["IsActiveUserId" + n]);
            reply["IsDeleted"] = false;
            return reply;
        }
    }
}
