// Stands in for the app's REST backend, which can't be had here: the routes of the app's
// ApiEndPoint under /api/, doing the real work on the seed data (seed.json) and on the users,
// tokens, consents, enquiries and alerts it keeps in memory, saved to the data file when one is
// given. Mail and fax are not rebuilt: the server writes what it would send to its log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace IxriNor.Server
{
    public static class BackendServer
    {
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions();

        /// <summary>
        /// Starts the server on the address that --urls gives; --data names the data file.
        /// </summary>
        public static WebApplication Start(string[] args, TextWriter log)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            var app = builder.Build();
            var store = new Store(Path.Combine(AppContext.BaseDirectory, "seed.json"), builder.Configuration["data"], log);
            Map(app.MapGroup("/api"), store);
            app.Start();
            return app;
        }

        static void Post(RouteGroupBuilder api, string path, Store store, Func<IFormCollection, IResult> handle)
        {
            api.MapPost(path, async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                lock (store) return handle(form);
            });
        }

        static void Get(RouteGroupBuilder api, string path, Store store, Func<IQueryCollection, IResult> handle)
        {
            api.MapGet(path, (HttpRequest request) => { lock (store) return handle(request.Query); });
        }

        static IResult Reply(object value) => Results.Json(value, Json);

        static IResult Refuse(int status, string message) => Results.Text(message, "text/plain", null, status);

        static IResult Unknown() => Refuse(401, "Unknown or expired token.");

        static void Map(RouteGroupBuilder api, Store store)
        {
            Post(api, "User/Login", store, form =>
            {
                var user = store.Find(form["Username"], form["Password"]);
                if (user == null) return Refuse(400, "Invalid username or password.");
                return Reply(new { Token = store.NewToken(user), UserName = user["EmailId"] });
            });

            Post(api, "user/register", store, form =>
            {
                if (string.IsNullOrEmpty(form["EmailId"])) return Refuse(400, "An e-mail address is required.");
                if (store.User(form["EmailId"]) != null) return Refuse(409, "Email address already exists.");
                var user = form.ToDictionary(field => field.Key, field => field.Value.ToString());
                user["Password"] = Store.NewPassword();
                store.Data.Users.Add(user);
                store.Save();
                store.Mail(user["EmailId"], $"Welcome to IxriNor, {user["FullName"]}. Your password is {user["Password"]}");
                return Reply(new { Token = store.NewToken(user), Username = user["EmailId"], Password = user["Password"] });
            });

            Post(api, "User/ResetPassword", store, form =>
            {
                var user = store.User(form["Username"]);
                if (user == null) return Refuse(400, "No user is registered with this e-mail address.");
                user["Password"] = Store.NewPassword();
                store.Save();
                store.Mail(user["EmailId"], $"Your new IxriNor password is {user["Password"]}");
                return Results.Text("A new password has been sent to your e-mail address.");
            });

            Post(api, "User/ChangePassword", store, form =>
            {
                var user = store.ByToken(form["Token"]);
                if (user == null) return Unknown();
                if (user["Password"] != form["OldPassword"]) return Refuse(400, "The current password is wrong.");
                user["Password"] = form["NewPassword"];
                store.Save();
                return Results.Text("Password changed.");
            });

            Get(api, "Region/State", store, query => Reply(store.Seed.States.Where(s => s.CountryId == query["CountryId"])));
            Get(api, "Region/City", store, query => Reply(store.Seed.Cities.Where(c => c.StateId == query["StateId"])));
            Get(api, "Region/University", store, query => Reply(store.Seed.Universities.Where(u => u.StateId == query["StateId"])));

            Post(api, "Consent/RetriveProfile", store, form =>
            {
                var user = store.Find(form["Username"], form["Password"]);
                if (user == null) return Refuse(400, "Invalid username or password.");
                return Reply(new { FullName = user["FullName"] });
            });

            Post(api, "Consent/AcceptInvitation", store, form =>
            {
                var consent = form.ToDictionary(field => field.Key, field => field.Value.ToString());
                foreach (var id in Store.Slots.Select(n => consent.GetValueOrDefault("UserId" + n)).Where(id => !string.IsNullOrEmpty(id)).Append(consent.GetValueOrDefault("CreatedBy")))
                    if (store.User(id) == null) return Refuse(400, $"{id} is not a registered user.");
                consent["ConsentId"] = (store.Data.Consents.Count + 1).ToString(CultureInfo.InvariantCulture);
                foreach (var n in Store.Slots)
                    consent["IsActiveUserId" + n] = (!string.IsNullOrEmpty(consent.GetValueOrDefault("UserId" + n))).ToString();
                store.Data.Consents.Add(consent);
                store.Save();
                return Reply(new { ConsentId = consent["ConsentId"] });
            });

            Get(api, "Consent/UserConsent", store, query =>
            {
                var user = store.ByToken(query["Token"]);
                if (user == null) return Unknown();
                return Reply(store.Data.Consents.Where(c => store.ActiveSlot(c, user["EmailId"]) != null).Select(store.Accepted));
            });

            Post(api, "Consent/RemoveConsent", store, form =>
            {
                var consent = store.Data.Consents.FirstOrDefault(c => c["ConsentId"] == form["ConsentId"]);
                var slot = consent == null ? null : store.ActiveSlot(consent, form["UserId"]);
                if (slot == null) return Refuse(400, "This consent holds no active place for that user.");
                consent["IsActiveUserId" + slot] = false.ToString();
                consent[$"UserId{slot}RemoveComment"] = form["Comment"];
                consent[$"UserId{slot}RemovedDate"] = form["ModifiedDate"];
                consent["ModifiedDate"] = form["ModifiedDate"];
                store.Save();
                return Results.Text("Consent removed.");
            });

            Get(api, "LawEnforement/List", store, query =>
            {
                var user = store.ByToken(query["Token"]);
                if (user == null) return Unknown();
                var state = store.Seed.States.FirstOrDefault(s => s.StateId == user.GetValueOrDefault("StateId"))?.StateName;
                var agencies = store.Seed.Agencies.Where(a => a.State == state).ToList();
                return Reply(agencies.Count > 0 ? agencies : store.Seed.Agencies);
            });

            Get(api, "LawEnforement/Search", store, query =>
            {
                string keyword = query["Keyword"];
                bool Has(string text) => text.Contains(keyword, StringComparison.OrdinalIgnoreCase);
                return Reply(store.Seed.Agencies.Where(a => Has(a.Name) || Has(a.City) || Has(a.State)));
            });

            Post(api, "LawEnforement/EmergencyFax", store, form =>
            {
                var user = store.ByToken(form["Token"]);
                if (user == null) return Unknown();
                store.Data.Alerts.Add(new Dictionary<string, string> { ["EmailId"] = user["EmailId"], ["Latitude"] = form["Latitude"], ["Longitude"] = form["Longitude"] });
                store.Save();
                store.Log.WriteLine($"fax: emergency alert from {user["FullName"]} at latitude {form["Latitude"]}, longitude {form["Longitude"]}");
                return Results.Text("Fax has been sent.");
            });

            Get(api, "Ads/GetAdsList", store, query => Reply(store.Seed.Ads));
            Get(api, "Ads/GetAdsDuration", store, query => Reply(new { Duration = store.Seed.AdDuration }));

            Post(api, "ContactUs/SendEnquiry", store, form =>
            {
                var enquiry = form.ToDictionary(field => field.Key, field => field.Value.ToString());
                store.Data.Enquiries.Add(enquiry);
                store.Save();
                store.Mail("the company", $"{enquiry.GetValueOrDefault("ToEmail")} from {enquiry.GetValueOrDefault("EmailID")} (SSN {enquiry.GetValueOrDefault("SSNumber")}, student id {enquiry.GetValueOrDefault("StudentID")}): {enquiry.GetValueOrDefault("Comment")}");
                return Results.Text("Enquiry sent.");
            });
        }
    }
}
