/*
 * Provides static checks and formatters for text the user enters. Names are checked by splitting
 * on spaces, and passwords and emails by regular expressions. Phone, SSN and student ID strings
 * get dashes inserted at fixed positions. Each method works on its argument directly, so a null
 * argument throws.
 */
using System;
using System.Text.RegularExpressions;

namespace IxriNor.Helpers.System
{
    public class ValidationHelpers
    {
        /// <summary>
        /// Splits Full Name into Array
        /// Count must be atleast 2 different names
        /// First Name and Last Name.
        /// </summary>
        /// <returns><c>true</c> if this instance is full name the specified FullName; otherwise, <c>false</c>.</returns>
        /// <param name="FullName">Full name.</param>
        public static bool IsFullName(string FullName)
        {
            string[] Names = FullName.Split(' ');
            // Only the second piece is checked. So "first last" passes, while "first" and "first "
            // (whose second piece is empty) fail.
            if (Names.Length < 2)
                return false;
            else
                if (!string.IsNullOrEmpty(Names[1]))
                return true;
            else
                return false;
        }

        public static bool IsPasswordValid(string Password)
        {
            // The lookaheads need at least one lowercase letter, one uppercase letter, one digit
            // and one other character, and .{6,} needs six or more characters in all. For example,
            // "Ab1!xy" passes, but "Ab1xyz" fails because it has no symbol.
            if (new Regex(@"^(?=.*[a-z])(?=.*[A-Z])(?=.*\d)(?=.*[^\da-zA-Z]).{6,}$").Match(Password).Success)
                return true;
            return false;
        }

        /// <summary>
        /// The regex is built once when the class is initialised and reused by every IsValidEmail
        /// call.
        /// </summary>
        static Regex ValidEmailRegex = CreateValidEmailRegex();
        private static Regex CreateValidEmailRegex()
        {
            // The local part is either a quoted string or unquoted characters with no leading or
            // trailing dot and no two dots in a row. The domain starts and ends with a letter or
            // digit, then ends in a dot and a letters-only part at least two characters long.
            string validEmailPattern = @"^(?!\.)(""([^""\r\\]|\\[""\r\\])*""|"
                + @"([-a-z0-9!#$%&'*+/=?^_`{|}~]|(?<!\.)\.)*)(?<!\.)"
                + @"@[a-z0-9][\w\.-]*[a-z0-9]\.[a-z][a-z\.]*[a-z]$";

            return new Regex(validEmailPattern, RegexOptions.IgnoreCase);
        }

        public static bool IsValidEmail(string email)
        {
            return ValidEmailRegex.IsMatch(email);
        }

        public static string FormatePhoneNumber(string PhoneNumber)
        {
            // Input that already has two or more dashes comes back unchanged. Otherwise a dash
            // goes in at index 6 and then at index 3, so "5551234567" becomes "555-123-4567".
            // Input shorter than six characters throws.
            if (PhoneNumber.Split('-').Length >= 3)
                return PhoneNumber;
            else
                return PhoneNumber.Insert(6, "-").Insert(3, "-");
        }

        public static string FormatSSNNumber(string SSnNumber)
        {
            // Uses the same scheme with inserts at 5 and then 3, so "123456789" becomes
            // "123-45-6789".
            if (SSnNumber.Split('-').Length >= 3)
                return SSnNumber;
            else
                return SSnNumber.Insert(5, "-").Insert(3, "-");
        }

        public static string FormateStudentId(string StudentId)
        {
            // Uses the same positions as FormatSSNNumber, so a nine-character ID gets a 3-2-4
            // grouping.
            if (StudentId.Split('-').Length >= 3)
                return StudentId;
            else
                return StudentId.Insert(5, "-").Insert(3, "-");
        }
    }
}
