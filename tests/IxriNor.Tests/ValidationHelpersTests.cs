/*
 * Table-driven checks of ValidationHelpers, the name, password, email and number-formatting rules
 * the forms rely on. In each table, a failing row breaks exactly one requirement that the valid
 * row meets.
 */
using IxriNor.Helpers.System;
using Xunit;

namespace IxriNor.Tests
{
    /// <summary>
    /// The rules that the registration, password and contact forms rest on.
    /// </summary>
    public class ValidationHelpersTests
    {
        /// <summary>
        /// Exactly one space between two names; a trailing or doubled space fails.
        /// </summary>
        [Theory]
        [InlineData("Ann Lee", true)]
        [InlineData("Ann", false)]
        [InlineData("Ann ", false)]
        [InlineData("Ann  Lee", false)]
        public void FullNameNeedsTwoNames(string name, bool valid)
        {
            Assert.Equal(valid, ValidationHelpers.IsFullName(name));
        }

        /// <summary>
        /// Failing rows each miss one thing: six characters, a lowercase letter, an uppercase
        /// letter, a digit, a symbol.
        /// </summary>
        [Theory]
        [InlineData("Abc12!", true)]
        [InlineData("Ab12!", false)]
        [InlineData("abc12!", false)]
        [InlineData("ABC12!", false)]
        [InlineData("Abcde!", false)]
        [InlineData("Abc123", false)]
        public void PasswordNeedsSixCharactersOfEveryKind(string password, bool valid)
        {
            Assert.Equal(valid, ValidationHelpers.IsPasswordValid(password));
        }

        /// <summary>
        /// Dots are allowed inside the name part but not leading or doubled; the domain needs a dot
        /// and spaces are refused.
        /// </summary>
        [Theory]
        [InlineData("ann@mail.example", true)]
        [InlineData("ann.lee@mail.example", true)]
        [InlineData("ann@mail", false)]
        [InlineData(".ann@mail.example", false)]
        [InlineData("ann..lee@mail.example", false)]
        [InlineData("ann lee@mail.example", false)]
        public void EmailNeedsAWellFormedAddress(string email, bool valid)
        {
            Assert.Equal(valid, ValidationHelpers.IsValidEmail(email));
        }

        [Fact]
        public void NumbersAreFormattedWithDashesOnce()
        {
            Assert.Equal("555-123-4567", ValidationHelpers.FormatePhoneNumber("5551234567"));
            Assert.Equal("555-123-4567", ValidationHelpers.FormatePhoneNumber("555-123-4567"));
            Assert.Equal("123-45-6789", ValidationHelpers.FormatSSNNumber("123456789"));
            Assert.Equal("123-45-6789", ValidationHelpers.FormatSSNNumber("123-45-6789"));
            Assert.Equal("123-45-678901", ValidationHelpers.FormateStudentId("12345678901"));
        }
    }
}
