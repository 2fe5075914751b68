/*
 * Wraps the consent endpoints: each method builds a form body or query, calls Connection, treats
 * any non-null response as success, and often shows a toast through the platform ToastMessage
 * service. GetAcceptedConsent and PostRemoveConsent read the token and user name from
 * Response.Login, so a successful DoLoginAsync must come first. GetAcceptedConsent also replaces
 * Response.AcceptedConsent and precomputes display text on each item. The post methods only report
 * success and leave the shared cache unchanged.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Dependency;
using IxriNor.Models;
using Xamarin.Forms;
using System.Net.Http;

namespace IxriNor.Helpers.Database
{
   public class ConsentHelpers
    {
        /// <summary>
        /// Posts the other person's username and password through PostConnectionMatchConcent rather
        /// than PostConnection. The returned profile is used only for the FullName in the toast and
        /// is not stored, so the caller gets nothing back except a success flag.
        /// </summary>
        public async Task<bool> PostRetrieveProfile(LoginLayer request)
        {
            bool IsSuccess = false;

            var keyValuePairs = new FormUrlEncodedContent(new[]
                                 {
                                    new KeyValuePair<string, string>("Username" , request.Username),
                                    new KeyValuePair<string, string>("Password", request.Password)
                                 });

            var response = await Connection.PostConnectionMatchConcent(ApiEndPoint.ConsentRetrieveProfile, keyValuePairs);

            if (response != null)
            {
                var resultant = JsonConvert.DeserializeObject<ConsentUserLayer>(response);

                DependencyService.Get<ToastMessage>().ShowToastMessage($"{resultant.FullName} has been added to your consent.");
                IsSuccess = true;
            }

            return IsSuccess;
        }

        /// <summary>
        /// Sends all four participant slots, each with its image and comment, plus location and
        /// timestamps, exactly as the request holds them. The response body is not read; it is only
        /// checked for null.
        /// </summary>
        public async Task<bool> PostAcceptInvitation(AcceptConsent request)
        {
            bool IsSuccess = false;

            var keyValuePairs = new FormUrlEncodedContent(new[]
                                 {
                                    new KeyValuePair<string, string>("UserId1" , request.UserId1),
                                    new KeyValuePair<string, string>("UserId2", request.UserId2),
                                    new KeyValuePair<string, string>("UserId3" , request.UserId3),
                                    new KeyValuePair<string, string>("UserId4", request.UserId4),
                                    new KeyValuePair<string, string>("UserId1Image" , request.UserId1Image),
                                    new KeyValuePair<string, string>("UserId2Image", request.UserId2Image),
                                    new KeyValuePair<string, string>("UserId3Image" , request.UserId3Image),
                                    new KeyValuePair<string, string>("UserId4Image", request.UserId4Image),
                                    new KeyValuePair<string, string>("UserId1Comment" , request.UserId1Comment),
                                    new KeyValuePair<string, string>("UserId2Comment", request.UserId2Comment),
                                    new KeyValuePair<string, string>("UserId3Comment" , request.UserId3Comment),
                                    new KeyValuePair<string, string>("UserId4Comment", request.UserId4Comment),
                                    new KeyValuePair<string, string>("Longitude" , request.Longitude),
                                    new KeyValuePair<string, string>("Latitude", request.Latitude),
                                    new KeyValuePair<string, string>("Address" , request.Address),
                                    new KeyValuePair<string, string>("CreatedBy", request.CreatedBy),
                                    new KeyValuePair<string, string>("CreatedDate" , request.CreatedDate),
                                    new KeyValuePair<string, string>("ModifiedDate", request.ModifiedDate)
                                 });

            var response = await Connection.PostConnection(ApiEndPoint.ConsentAcceptInvitation, keyValuePairs);

            if (response != null)
            {
                DependencyService.Get<ToastMessage>().ShowToastMessage("Consent created successfully.");
                IsSuccess = true;
            }

            return IsSuccess;
        }

        public async Task<bool> GetAcceptedConsent()
        {
            // isSuccess stays false when the request yields no response.
            bool isSuccess = false;

            // The login token goes into the query string, so this call needs Response.Login to
            // have been filled by an earlier login.
            var response = await Connection.GetConnection(string.Format(ApiEndPoint.ConsentAcceptedInvitation, Response.Login.Token));

            if (response != null)
            {
                // Replaces the shared list outright. On a null response the previous list is kept
                // and the method returns false.
                Response.AcceptedConsent = JsonConvert.DeserializeObject<List<AcceptedConsent>>(response);

                isSuccess = true;

                if (Response.AcceptedConsent.Count > 0)
                {
                    foreach (var item in Response.AcceptedConsent)
                    {
                        // DateTime.Parse uses the current culture and throws if CreatedDate cannot
                        // be parsed. The format gives day, abbreviated month, year, abbreviated
                        // weekday and 12-hour time with an AM/PM designator.
                        item._HeaderText = DateTime.Parse(item.CreatedDate).ToString("dd MMM yyyy, ddd hh:mm tt");

                        // Builds a readable participant list. Username1 follows the prefix
                        // directly, and each later name is added after a comma only when its
                        // matching UserId is non-empty, so a consent with slots 1 and 3 filled by
                        // A and C reads "In this consent: A, C".
                        item._BodyText = "In this consent: ";

                        if (!string.IsNullOrEmpty(item.UserId1))
                        {
                            item._BodyText += item.Username1;
                        }

                        if (!string.IsNullOrEmpty(item.UserId2))
                        {
                            item._BodyText += ", " + item.Username2;
                        }

                        if (!string.IsNullOrEmpty(item.UserId3))
                        {
                            item._BodyText += ", " + item.Username3;
                        }

                        if (!string.IsNullOrEmpty(item.UserId4))
                        {
                            item._BodyText += ", " + item.Username4;
                        }
                    }
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// The UserId field carries Response.Login.UserName, so the removal is made as the
        /// logged-in user. The comment and modification date are passed through unchanged.
        /// </summary>
        public async Task<bool> PostRemoveConsent(string ConsentId, string Comment , string ModifiedDate)
        {
            bool IsSuccess = false;

            var keyValuePairs = new FormUrlEncodedContent(new[]
                                 {
                                    new KeyValuePair<string, string>("ConsentId" , ConsentId),
                                    new KeyValuePair<string, string>("UserId", Response.Login.UserName),
                                    new KeyValuePair<string, string>("Comment", Comment),
                                    new KeyValuePair<string, string>("ModifiedDate" , ModifiedDate)
                                 });

            var response = await Connection.PostConnection(ApiEndPoint.ConsentRemoveConsent, keyValuePairs);

            if (response != null)
            {
                DependencyService.Get<ToastMessage>().ShowToastMessage("Consent removed successfully.");
                IsSuccess = true;
            }

            return IsSuccess;
        }
    }
}
