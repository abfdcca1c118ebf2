/*
 * Keeps one username and password pair in the Xamarin.Auth account store under a fixed service
 * name. Every read takes the first account found for that service. SaveCredentials deletes the
 * existing account before saving, so a later lookup finds the new pair.
 */
using System;
using System.Linq;
using SolneNex.Platform;
using Xamarin.Auth;

namespace SolneNex.Droid.Platform
{
    public class AccountStore_droid : IAccountStore
    {
        const string _passwordkey = "Password";

        /// <summary>
        /// A new account store is created from the application context on each call, so none is
        /// held between calls.
        /// </summary>
        private Android.Content.Context _context { get { return global::Android.App.Application.Context; } }

        public string GetPassword()
        {
            var account = AccountStore.Create(_context).FindAccountsForService("PrivoFen").FirstOrDefault();

            if (account == null)
            {
                return null;
            }

            // The password is kept in the account's property bag under the shared key, not as a
            // separate field.
            return account.Properties[_passwordkey];
        }

        public string GetUsername()
        {
            var account = AccountStore.Create(_context).FindAccountsForService("PrivoFen").FirstOrDefault();

            if (account == null)
            {
                return null;
            }

            return account.Username;
        }

        public void DeleteCredentials()
        {
            var account = AccountStore.Create(_context).FindAccountsForService("PrivoFen").FirstOrDefault();

            if (account != null)
            {
                AccountStore.Create(_context).Delete(account, "PrivoFen");
            }
        }

        public void SaveCredentials(string username, string password)
        {
            if (username == null)
                throw new ArgumentNullException("username");

            if (password == null)
                throw new ArgumentNullException("password");

            // Both arguments are checked before the store is touched, so a rejected call leaves
            // any saved credentials in place.
            var account = new Account
            {
                Username = username,
            };
            account.Properties.Add(_passwordkey, password);

            // Removing the old entry first matters because every reader takes only the first
            // account for the service.
            DeleteCredentials();
            AccountStore.Create(_context).Save(account, "PrivoFen");
        }
    }
}
