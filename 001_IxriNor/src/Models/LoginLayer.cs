/*
 * Carries a username and password pair; the reset view fills only Username.
 */
namespace IxriNor.Models
{
    public class LoginLayer
	{
		public string Username { get; set; }
        public string Password { get; set; }
    }
}
