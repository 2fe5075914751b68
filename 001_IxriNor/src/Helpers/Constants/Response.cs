/*
 * Static cache of the latest server results. The Database helpers deserialize responses into these
 * fields, so Response.Login must be filled by DoLoginAsync before any token-based call. Every
 * field starts as an empty object, but RegisterHelpers may set City and University to null.
 */
using System.Collections.Generic;
using IxriNor.Models;

namespace IxriNor.Helpers.Constants
{
    public class Response
    {
        public static LoginResponse Login = new LoginResponse();

        public static RegisterRequestLayer Register = new RegisterRequestLayer();

        public static RegisterResponse FirstLoginData = new RegisterResponse();

        public static List<Country> Country = new List<Country>();

        public static List<State> State = new List<State>();

        public static List<City> City = new List<City>();

        public static List<University> University = new List<University>();

        public static List<AcceptedConsent> AcceptedConsent = new List<AcceptedConsent>();

        public static List<Advertisement> Advertisement = new List<Advertisement>();

        public static ValidateStudentInfo ValidateInfo = new ValidateStudentInfo();
    }


}
