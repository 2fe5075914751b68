namespace IxriNor.Models
{
    /// <summary>
    /// Answers collected across the registration steps; Country, State, City, CountryOfIssuance,
    /// StateOfIssuance, University and StateOfuniver hold ids, not names.
    /// </summary>
    public class RegisterRequestLayer
    {
        public string FullName { get; set; }
        public string EmailAddress { get; set; }
        public string MobileNo { get; set; }
        public string Gender { get; set; }
        public string Address { get; set; }
        public string Country { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Zipcode { get; set; }
        public string StudentId { get; set; }
        public string SSNo { get; set; }
        public string DrivingLicenceNo { get; set; }
        public string CountryOfIssuance { get; set; }
        public string StateOfIssuance { get; set; }
        public string University { get; set; }
        public string StateOfuniver { get; set; }
    }
}
