/*
 * Holds a token together with a username and password, all strings.
 */
namespace IxriNor.Models
{
    public class RegisterResponse
	{
		public string Token { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
