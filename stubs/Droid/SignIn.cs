// Plain stand-in for the product's sign-in service, which can't be had here: it accepts any
// non-blank user name and password.
using System.Threading.Tasks;

namespace SignInStandIn
{
    public static class SignInService
    {
        public static Task<bool> SignInAsync(string username, string password)
        {
            return Task.FromResult(!string.IsNullOrWhiteSpace(username) && !string.IsNullOrWhiteSpace(password));
        }
    }
}
