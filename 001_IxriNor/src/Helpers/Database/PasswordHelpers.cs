/*
 * Sends password reset and password change requests as form posts and hands back the raw response
 * text without parsing it. Null means Connection returned nothing, so callers must check for null
 * and interpret the body themselves.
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
    public class PasswordHelpers
    {
        public async Task<string> DoResetPasswordAsync(LoginLayer request)
        {

            // A reset sends only the username and no token, so it can be called before
            // Response.Login is filled.
            var keyValuePairs = new FormUrlEncodedContent(new[]
                                 {
                                    new KeyValuePair<string, string>("Username" , request.Username),
                                 });

            var response = await Connection.PostConnection(ApiEndPoint.ResetPassword, keyValuePairs);

            if (response != null)
            {
                return response;
            }

            return null;
        }

        public async Task<string> DoChangePasswordAsync(ChangePassword request)
        {

            // The change request takes its Token from the ChangePassword object rather than from
            // Response.Login, so the caller must set it.
            var keyValuePairs = new FormUrlEncodedContent(new[]
                                 {
                                    new KeyValuePair<string, string>("Token" , request.Token),
                                    new KeyValuePair<string, string>("OldPassword", request.OldPassword),
                                    new KeyValuePair<string, string>("NewPassword" , request.NewPassword)
                                 });

            var response = await Connection.PostConnection(ApiEndPoint.ChangePassword, keyValuePairs);

            if (response != null)
            {
                return response;
            }

            return null;

        }
    }
}
