/*
 * Fetches advertisement data and the ad duration from the API through Connection.GetConnection and
 * turns the JSON reply into model objects. When the request fails, each method returns null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxriNor.Helpers.Constants;
using IxriNor.Models;

namespace IxriNor.Helpers.Database
{
    public class AdvertisementHelper
    {
        public async Task<List<Advertisement>> GetAds()
        {
            var server_response = await Connection.GetConnection(ApiEndPoint.Advertisement);
            // GetConnection gives null for any failed request, so null passes straight through to
            // the caller.
            if(server_response != null)
            {
                return JsonConvert.DeserializeObject<List<Advertisement>>(server_response);
            }
            return null;
        }

        public async Task<AdDuration> GetAdDuration()
        {
            var server_response = await Connection.GetConnection(ApiEndPoint.AdDuration);
            if (server_response != null)
            {
                return JsonConvert.DeserializeObject<AdDuration>(server_response);
            }
            return null;
        }
    }
}
