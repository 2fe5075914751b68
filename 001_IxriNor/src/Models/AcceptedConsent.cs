/*
 * Carries one consent record with up to four participant slots, each holding an id, username,
 * active flag and image, plus creator, active and deleted flags, two date fields, a location and
 * header and body texts; every member is a settable property with no logic.
 */
namespace IxriNor.Models
{
    public class AcceptedConsent
    {
        public string ConsentId { get; set; }
        public string UserId1 { get; set; }
        public string Username1 { get; set; }
        public bool IsActiveUserId1 { get; set; }
        public string UserId1Image { get; set; }
        public string UserId2 { get; set; }
        public string Username2 { get; set; }
        public bool IsActiveUserId2 { get; set; }
        public string UserId2Image { get; set; }
        public string UserId3 { get; set; }
        public string Username3 { get; set; }
        public bool IsActiveUserId3 { get; set; }
        public string UserId3Image { get; set; }
        public string UserId4 { get; set; }
        public string Username4 { get; set; }
        public string UserId4Image { get; set; }
        public bool IsActiveUserId4 { get; set; }
        public string CreatedBy { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Dates and coordinates are kept as strings here, unlike the double coordinates of
        /// LocationLayer, so any parsing has to happen outside this class.
        /// </summary>
        public string CreatedDate { get; set; }
        public string ModifiedDate { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Address { get; set; }

        public string _HeaderText { get; set; }
        public string _BodyText { get; set; }
    }
}
