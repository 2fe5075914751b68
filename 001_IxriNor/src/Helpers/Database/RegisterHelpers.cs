/*
 * Supports the registration flow. Static lookups fill Response.Country, State, City and University
 * for cascading pickers, GetGender supplies fixed choices, and PostRegisterAsync posts the form
 * and stores the reply in Response.FirstLoginData. The instance methods PostemailDetails and
 * ValidateStudentInfo post contact and student-check forms and report only whether a response came
 * back. The lookups leave different values in the cache when they fail, so callers should check
 * the returned flag before reading the lists.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Dependency;
using IxriNor.Models;
using Xamarin.Forms;

namespace IxriNor.Helpers.Database
{
    public class RegisterHelpers
    {

        /// <summary>
        /// Makes no request. It replaces Response.Country with one fixed entry whose id is "1" and
        /// returns false, so callers cannot read the false result as a failed load; the list is
        /// usable as soon as the call finishes.
        /// </summary>
        public static async Task<bool> GetCountryAsync()
        {
            bool IsSuccess = false;

            Response.Country = new List<Country>() {
                new Country(){CountryId = "1",
                     CountryName = "USA" } };

            return IsSuccess;

        }

        public static async Task<bool> GetStateAsync(string CountryId)
        {
            bool IsSuccess = false;

            // CountryId goes into the query without escaping. On a null response Response.State
            // keeps the list it held before, unlike the city and university lookups.
            var response = await Connection.GetConnection(string.Format(ApiEndPoint.GetState, CountryId));

            if (response != null)
            {
                Response.State = JsonConvert.DeserializeObject<List<State>>(response);
                IsSuccess = true;
            }

            return IsSuccess;
        }

        public static async Task<bool> GetCityAsync(string StateId)
        {
            bool IsSuccess = false;

            // Clearing first means Response.City is null while the request is in flight, and it
            // stays null if no response arrives, so readers must handle null rather than an empty
            // list.
            Response.City = null;

            var response = await Connection.GetConnection(string.Format(ApiEndPoint.GetCity, StateId));

            if (response != null)
            {
                Response.City = JsonConvert.DeserializeObject<List<City>>(response);
                IsSuccess = true;
            }

            return IsSuccess;
        }

        public static async Task<bool> GetUniversityAsync(string StateId)
        {
            bool IsSuccess = false;

            var response = await Connection.GetConnection(string.Format(ApiEndPoint.GetUniversity, StateId));

            // Cleared only after the request returns, so the old list stays readable during the
            // await. It is null afterwards whenever the response is null.
            Response.University = null;
            if (response != null)
            {
                Response.University = JsonConvert.DeserializeObject<List<University>>(response);
                IsSuccess = true;
            }
            return IsSuccess;
        }

        public static List<string> GetGender()
        {
            // Returns a new list on every call, always in this order.
            return new List<string> { "Male" , "Female" , "Any"};
        }

        public static async Task<bool> PostRegisterAsync(RegisterRequestLayer request)
        {
            bool isSuccess = false;

            // Maps model properties to the server's form keys. EmailAddress is sent as EmailId,
            // and Country, State, City and University are sent as CountryId, StateId, CityId and
            // UniversityId, so those properties must hold ids rather than display names.
            var keyValuePairs = new FormUrlEncodedContent(new []
                                 {
                                    new KeyValuePair<string, string>("FullName" , request.FullName),
                                    new KeyValuePair<string, string>("EmailId", request.EmailAddress),
                                    new KeyValuePair<string, string>("MobileNo" , request.MobileNo),
                                    new KeyValuePair<string, string>("Gender", request.Gender),
                                    new KeyValuePair<string, string>("Address" , request.Address),
                                    new KeyValuePair<string, string>("CountryId", request.Country),
                                    new KeyValuePair<string, string>("StateId" , request.State),
                                    new KeyValuePair<string, string>("CityId", request.City),
                                    new KeyValuePair<string, string>("Zipcode" , request.Zipcode),
                                    new KeyValuePair<string, string>("StudentId", request.StudentId),
                                    new KeyValuePair<string, string>("SSNo" , request.SSNo),
                                    new KeyValuePair<string, string>("DrivingLicenceNo", request.DrivingLicenceNo),
                                    new KeyValuePair<string, string>("CountryOfIssuance" , request.CountryOfIssuance),
                                    new KeyValuePair<string, string>("StateOfIssuance", request.StateOfIssuance),
                                    new KeyValuePair<string, string>("UniversityId" , request.University)
                                 });

            var response = await Connection.PostConnection(ApiEndPoint.Register, keyValuePairs);

            if(response !=null)
            {
                // Kept in Response.FirstLoginData; on a null response the previous value remains
                // and false is returned.
                Response.FirstLoginData = JsonConvert.DeserializeObject<RegisterResponse>(response);
                isSuccess = true;
            }

            return isSuccess;

        }

        public async Task<bool> PostemailDetails(string EmailID , string SSNumber , string StudentID, string Comment , string Subject)
        {
            bool IsSuccess = false;

            // The value passed as Subject is sent under the form key ToEmail. The toast appears
            // only when a response arrives.
            var keyValuePairs = new FormUrlEncodedContent(new[]
                                 {
                                    new KeyValuePair<string, string>("EmailID" , EmailID),
                                    new KeyValuePair<string, string>("SSNumber", SSNumber),
                                    new KeyValuePair<string, string>("StudentID" , StudentID),
                                    new KeyValuePair<string, string>("Comment", Comment),
                                    new KeyValuePair<string, string>("ToEmail" , Subject)
                                 });

            var response = await Connection.PostConnection(ApiEndPoint.emaildetails, keyValuePairs);

            if (response != null)
            {
                DependencyService.Get<ToastMessage>().ShowToastMessage("Mail sent successfully.");
                IsSuccess = true;
            }

            return IsSuccess;
        }

        public async Task<bool> ValidateStudentInfo(string FirstName , string LastName , string StudentID , string SSN , string UniversityID)
        {
            bool IsSuccess = false;

            var keyValuePairs = new FormUrlEncodedContent(new[]
                                 {
                                    new KeyValuePair<string, string>("FirstName" , FirstName),
                                    new KeyValuePair<string, string>("LastName", LastName),
                                    new KeyValuePair<string, string>("StudentID" , StudentID),
                                    new KeyValuePair<string, string>("SSN", SSN),
                                    new KeyValuePair<string, string>("UniversityID" , UniversityID)
                                 });

            // Only the presence of a response is checked. The body is not parsed, and
            // Response.ValidateInfo is not updated here.
            var response = await Connection.PostConnection(ApiEndPoint.ValidateInfo, keyValuePairs);

            if (response != null)
            {
                IsSuccess = true;
            }

            return IsSuccess;
        }
    }
}
