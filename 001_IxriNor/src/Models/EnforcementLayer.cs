namespace IxriNor.Models
{
    /// <summary>
    /// One law-enforcement agency with its contact details.
    /// </summary>
    public class EnforcementLayer
    {
        public string EmailId { get; set; }
        public string PhoneNo1 { get; set; }
    }
}
