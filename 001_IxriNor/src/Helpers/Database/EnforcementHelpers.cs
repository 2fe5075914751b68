/*
 * Calls the law-enforcement endpoints. Keyword search and the token-based list return deserialized
 * EnforcementLayer lists, or null when Connection gives no response. SendEmergency posts the
 * stored device location with the session token and returns whether a response arrived.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using IxriNor.Helpers.Constants;
using IxriNor.Models;
using Xamarin.Forms;
using IxriNor.Helpers.Dependency;
using System.Net.Http;

namespace IxriNor.Helpers.Database
{
    public class EnforcementHelpers
    {
        public async Task<List<EnforcementLayer>> SearchEnforcement(string Keyword)
        {
            // EscapeDataString makes the keyword safe to place in the query, for example "campus
            // police" becomes "campus%20police". A null Keyword throws ArgumentNullException.
            var response = await Connection.GetConnection(string.Format(ApiEndPoint.EnforcementSearch, Uri.EscapeDataString(Keyword)));

            if (response != null)
            {
                return JsonConvert.DeserializeObject<List<EnforcementLayer>>(response);
            }

            return null;
        }

        public async Task<bool> SendEmergency()
        {
            // Invariant culture keeps a dot as the decimal separator whatever the device locale,
            // so 40.5 is never sent as "40,5". Globals.location must already hold the position to
            // report.
            var keyValuePairs = new FormUrlEncodedContent(new[]
                                 {
                                    new KeyValuePair<string, string>("Latitude" , Globals.location.Latitude.ToString(CultureInfo.InvariantCulture)),
                                    new KeyValuePair<string, string>("Longitude", Globals.location.Longitude.ToString(CultureInfo.InvariantCulture)),
                                    new KeyValuePair<string, string>("Token" , Response.Login.Token)
                                 });

            var response = await Connection.PostConnection(ApiEndPoint.EnforcementEmergency, keyValuePairs);

            if (response != null)
            {
                return true;
            }

            return false;
        }


        public async Task<List<EnforcementLayer>> ListEnforcement()
        {
            var response = await Connection.GetConnection(string.Format(ApiEndPoint.EnforcementList, Response.Login.Token));

            if (response != null)
            {
                return JsonConvert.DeserializeObject<List<EnforcementLayer>>(response);

            }

            return null;
        }
    }
}
