/*
 * Reports whether the app may use location, asking through the Plugin.Permissions CrossPermissions
 * singleton only when the current status is not already Granted.
 */
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using SolneNex.Wrappers.Interfaces;

namespace SolneNex.Wrappers.Interfaces
{
    public interface ICrossPermissionsWrapper
    {
        Task<bool> HasLocationPermissionAsync();
    }
}

namespace SolneNex.Wrappers
{
    /// <summary>
    /// Asks for the location permission when it has not been granted yet.
    /// </summary>
    public class CrossPermissionsWrapper : ICrossPermissionsWrapper
    {
        public async Task<bool> HasLocationPermissionAsync()
        {
            if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location) == PermissionStatus.Granted)
                return true;
            // Denied, unknown and every other status lead to the request; the answer for Location
            // is read from the returned dictionary.
            var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
            return results[Permission.Location] == PermissionStatus.Granted;
        }
    }
}
