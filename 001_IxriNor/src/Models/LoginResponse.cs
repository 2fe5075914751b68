namespace IxriNor.Models
{
    /// <summary>
    /// Login reply: the session token and the signed-in user's name.
    /// </summary>
    public class LoginResponse
    {
        public string Token { get; set; }
        public string UserName { get; set; }
    }
}
