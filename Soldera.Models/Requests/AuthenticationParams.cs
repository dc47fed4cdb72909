/*
 * Carries a user name, a password and a NewPassword field.
 */
namespace Soldera.Models.Requests
{
    public class AuthenticationParams
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string NewPassword { get; set; }
    }
}
