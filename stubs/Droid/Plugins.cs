// Plain stand-ins for the plug-ins the app calls: dialogs that the host answers, the image cache,
// permissions answered through the activity, the current activity, a location the host sets,
// Xamarin.Essentials' MainThread (the real one throws here), and Xamarin.Auth's account store,
// which keeps accounts in a JSON file in the device's storage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Plugin.Permissions.Abstractions;
using AndroidPermission = Android.Content.PM.Permission;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        Task AlertAsync(string message, string title = null, string okText = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
    }

    /// <summary>
    /// Every dialog shown is kept; a confirmation is answered by the host, and declined unless it
    /// says otherwise.
    /// </summary>
    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; private set; }
        public static List<string> Shown { get; } = new List<string>();
        public static Func<string, bool> ConfirmAnswer { get; set; }

        public static void Init(Activity activity)
        {
            Instance = new UserDialogs();
        }

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            lock (Shown)
                Shown.Add(message);
            return Task.CompletedTask;
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            lock (Shown)
                Shown.Add(message);
            return Task.FromResult(ConfirmAnswer?.Invoke(message) ?? false);
        }
    }
}

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();
        public Dictionary<string, byte[]> MemoryCache { get; } = new Dictionary<string, byte[]>();

        public void InvalidateMemoryCache() => MemoryCache.Clear();
    }
}

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(bool? enableFastRenderer)
        {
            IsInitialized = true;
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; }
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new Current();
    }

    internal class Current : ICurrentActivity
    {
        public Activity Activity => Application.Context as Activity;
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Unknown,
        Location
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current => PermissionsImplementation.Current;
    }

    /// <summary>
    /// Asks through the current activity and completes once the activity passes on the results.
    /// </summary>
    public class PermissionsImplementation : IPermissions
    {
        private const int RequestCode = 25;
        private static readonly Dictionary<Permission, string> AndroidNames = new Dictionary<Permission, string>
        {
            [Permission.Location] = "android.permission.ACCESS_FINE_LOCATION"
        };

        private readonly Dictionary<string, PermissionStatus> _statuses = new Dictionary<string, PermissionStatus>();
        private TaskCompletionSource<bool> _pending;

        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            return Task.FromResult(_statuses.TryGetValue(AndroidNames[permission], out var status) ? status : PermissionStatus.Unknown);
        }

        public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            _pending = new TaskCompletionSource<bool>();
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.RequestPermissions(permissions.Select(p => AndroidNames[p]).ToArray(), RequestCode);
            await _pending.Task;
            return permissions.ToDictionary(p => p, p => CheckPermissionStatusAsync(p).Result);
        }

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, AndroidPermission[] grantResults)
        {
            if (requestCode != RequestCode)
                return;
            for (var i = 0; i < permissions.Length; i++)
                _statuses[permissions[i]] = grantResults[i] == AndroidPermission.Granted ? PermissionStatus.Granted : PermissionStatus.Denied;
            _pending?.TrySetResult(true);
        }
    }
}

namespace Plugin.Geolocator
{
    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    /// <summary>
    /// The device's location is what the host sets; with none, location is not available.
    /// </summary>
    public class GeolocatorImplementation
    {
        public static Position DevicePosition { get; set; }

        public bool IsGeolocationAvailable => DevicePosition != null;
        public bool IsGeolocationEnabled => DevicePosition != null;

        public Task<Position> GetPositionAsync(TimeSpan? timeout = null)
        {
            return DevicePosition == null ? Task.FromCanceled<Position>(new System.Threading.CancellationToken(true)) : Task.FromResult(DevicePosition);
        }
    }
}

namespace AndroidHUD
{
    /// <summary>
    /// The progress overlay; the app shows none through it in these jobs.
    /// </summary>
    public static class AndHUD
    {
    }
}

namespace Refractored.FabControl
{
    /// <summary>
    /// The floating action button control; the app's layouts use the support library's.
    /// </summary>
    public static class FabControl
    {
    }
}

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
    }

    /// <summary>
    /// The photo picker is answered by the host: the path of the file it chose, or null when
    /// cancelled, as it is when the host gives no answer.
    /// </summary>
    public static class MediaPicker
    {
        public static Func<string> PickedPhoto { get; set; }

        public static Task<FileResult> PickPhotoAsync()
        {
            var path = PickedPhoto?.Invoke();
            return Task.FromResult(path == null ? null : new FileResult(path));
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }
}

namespace Xamarin.Auth
{
    public class Account
    {
        public string Username { get; set; }
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();
    }

    public class AccountStore
    {
        private readonly string _path;

        private AccountStore(string path)
        {
            _path = path;
        }

        public static AccountStore Create(Context context) =>
            new AccountStore(Path.Combine(Storage.Root, ".xamarin.auth.json"));

        public IEnumerable<Account> FindAccountsForService(string serviceId) => Load().Where(a => a.Service == serviceId).Select(a => a.Account).ToList();

        /// <summary>
        /// Replaces the account of the same user name for the service.
        /// </summary>
        public void Save(Account account, string serviceId)
        {
            Write(Others(account, serviceId).Append(new Stored { Service = serviceId, Account = account }));
        }

        public void Delete(Account account, string serviceId)
        {
            Write(Others(account, serviceId));
        }

        private IEnumerable<Stored> Others(Account account, string serviceId) =>
            Load().Where(a => a.Service != serviceId || a.Account.Username != account.Username);

        private void Write(IEnumerable<Stored> accounts) => File.WriteAllText(_path, JsonSerializer.Serialize(accounts.ToList()));

        private List<Stored> Load() => File.Exists(_path) ? JsonSerializer.Deserialize<List<Stored>>(File.ReadAllText(_path)) : new List<Stored>();

        private class Stored
        {
            public string Service { get; set; }
            public Account Account { get; set; }
        }
    }
}
