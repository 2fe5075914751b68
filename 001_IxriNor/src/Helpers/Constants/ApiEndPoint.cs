/*
 * Holds the relative request paths that the helper classes pass to Connection. Entries containing
 * {0} are composite format templates that the helpers fill with string.Format; the rest are used
 * as they stand. The fields are public static and not readonly, so any code can reassign them.
 */
using System.Collections.Generic;

namespace IxriNor.Helpers.Constants
{
    public class ApiEndPoint {

        public static string Login = "User/Login";
        public static string ResetPassword = "User/ResetPassword";
        public static string ChangePassword = "User/ChangePassword";
        public static string GetCountry = "Region/Country";

        /// <summary>
        /// For example, string.Format(GetState, "5") yields "Region/State?CountryId=5";
        /// GetStateAsync inserts the value without escaping it.
        /// </summary>
        public static string GetState = "Region/State?CountryId={0}";

        public static string GetCity = "Region/City?StateId={0}";

        public static string GetUniversity = "Region/University?StateId={0}";

        public static string Register = "user/register";

        public static string ConsentRetrieveProfile = "Consent/RetriveProfile";

        public static string ConsentAcceptInvitation = "Consent/AcceptInvitation";

        public static string ConsentAcceptedInvitation = "Consent/UserConsent?Token={0}";

        public static string ConsentRemoveConsent = "Consent/RemoveConsent";

        public static string EnforcementSearch = "LawEnforement/Search?Keyword={0}";

        public static string EnforcementList = "LawEnforement/List?Token={0}";

        public static string EnforcementEmergency = "LawEnforement/EmergencyFax";

        public static string Advertisement = "Ads/GetAdsList";
        public static string AdDuration = "Ads/GetAdsDuration";
        public static string emaildetails = "ContactUs/SendEnquiry";
        public static string ValidateInfo = "User/ValidateStudentInfo";
    }

}
