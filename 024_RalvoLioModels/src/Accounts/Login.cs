/*
 * Carries a username and password pair as plain string properties.
 */
namespace RalvoLio.Models.Accounts
{
    public class Login
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
