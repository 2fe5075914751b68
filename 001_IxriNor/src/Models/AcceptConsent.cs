namespace IxriNor.Models
{
    /// <summary>
    /// A new consent for up to four participants, each with a figure name and a comment; all
    /// values are sent as text.
    /// </summary>
    public class AcceptConsent
    {
        public string UserId1 { get; set; }
        public string UserId2 { get; set; }
        public string UserId3 { get; set; }
        public string UserId4 { get; set; }
        public string UserId1Image { get; set; }
        public string UserId2Image { get; set; }
        public string UserId3Image { get; set; }
        public string UserId4Image { get; set; }
        public string UserId1Comment { get; set; }
        public string UserId2Comment { get; set; }
        public string UserId3Comment { get; set; }
        public string UserId4Comment { get; set; }
        public string Longitude { get; set; }
        public string Latitude { get; set; }
        public string Address { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedDate { get; set; }
        public string ModifiedDate { get; set; }
    }
}
