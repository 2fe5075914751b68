namespace IxriNor.Models
{
    /// <summary>
    /// Password change request sent with the session token.
    /// </summary>
    public class ChangePassword
    {
        public string Token { get; set; }
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
