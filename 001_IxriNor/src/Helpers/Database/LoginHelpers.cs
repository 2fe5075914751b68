/*
 * Posts the login credentials and, on any non-null response, stores the deserialized LoginResponse
 * in Response.Login, where later calls read the token and user name.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using IxriNor.Helpers.Constants;
using IxriNor.Models;

namespace IxriNor.Helpers.Database
{
    public class LoginHelpers
    {
        public async Task<bool> DoLoginAsync(LoginLayer request)
        {
            bool IsSuccess = false;

            var keyValuePairs = new FormUrlEncodedContent(new[]
                                 {
                                    new KeyValuePair<string, string>("Username" , request.Username),
                                    new KeyValuePair<string, string>("Password", request.Password)
                                 });

            var response = await Connection.PostConnection(ApiEndPoint.Login, keyValuePairs);

            if (response != null)
            {
                // On a null response this assignment is skipped, so any earlier Response.Login
                // stays in place and the method returns false.
                Response.Login = JsonConvert.DeserializeObject<LoginResponse>(response);
                IsSuccess = true;
            }


            return IsSuccess;
        }
    }
}
