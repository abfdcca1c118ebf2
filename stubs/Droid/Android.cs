// Plain stand-in for the Android host that Xamarin.Android binds: activities with the lifecycle
// that the host drives, the application context, the package manager reading the app's
// AndroidManifest.xml, resources looked up by the app's Resource ids under Resources/, storage
// in the user's personal folder, logcat, intents and toasts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Application : Context
    {
        /// <summary>
        /// The application context; the host sets it to the running activity.
        /// </summary>
        public static Context Context { get; set; } = new Context();
    }

    /// <summary>
    /// The host calls the Perform methods in the order Android does.
    /// </summary>
    public class Activity : Context
    {
        public Window Window { get; } = new Window();
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public bool IsTaskMovedToBack { get; private set; }

        /// <summary>
        /// Answers a permission request as the system dialog would; unset, every permission is denied.
        /// </summary>
        public static Func<string[], Permission[]> PermissionDialog { get; set; }

        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        public void PerformResume() => OnResume();
        public void PerformPause() => OnPause();

        /// <summary>
        /// The app's files folder exists from its first start.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            Application.Context = this;
            Directory.CreateDirectory(Storage.Root);
        }

        protected virtual void OnResume()
        {
            IsTaskMovedToBack = false;
        }

        protected virtual void OnPause()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void OnTrimMemory(TrimMemory level)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public bool MoveTaskToBack(bool nonRoot)
        {
            IsTaskMovedToBack = true;
            return true;
        }

        public void Finish()
        {
        }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = PermissionDialog?.Invoke(permissions) ?? permissions.Select(p => Permission.Denied).ToArray();
            OnRequestPermissionsResult(requestCode, permissions, results);
        }
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        /// <summary>
        /// Starts the activity that handles an intent; unset, no installed app handles any.
        /// </summary>
        public static Action<Intent> ActivityStarter { get; set; }

        public Resources Resources => Resources.System;
        public string PackageName => AndroidManifest.Package;
        public PackageManager PackageManager { get; } = new PackageManager();
        public Java.IO.File CacheDir => new Java.IO.File(Path.Combine(Storage.Root, "cache"));

        public void StartActivity(Intent intent)
        {
            if (ActivityStarter == null)
                throw new ActivityNotFoundException("No activity found to handle " + intent.Action);
            ActivityStarter(intent);
        }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1,
        NewDocument = 0x80000,
        NewTask = 0x10000000
    }

    public enum TrimMemory
    {
        RunningLow = 10
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }
    }

    /// <summary>
    /// The app's manifest, read from the AndroidManifest.xml that ships beside the app.
    /// </summary>
    internal static class AndroidManifest
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private static readonly Lazy<XElement> Root = new Lazy<XElement>(() => XElement.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")));

        public static string Package => (string)Root.Value.Attribute("package");
        public static string VersionName => (string)Root.Value.Attribute(AndroidNs + "versionName");

        /// <summary>
        /// The paths resource of the provider declared for the authority, such as
        /// Resources/xml/file_paths.xml for @xml/file_paths, or null when none is declared.
        /// </summary>
        public static string ProviderPaths(string authority) => Root.Value.Descendants("provider")
            .Where(p => (string)p.Attribute(AndroidNs + "authorities") == authority)
            .SelectMany(p => p.Elements("meta-data"))
            .Select(m => ((string)m.Attribute(AndroidNs + "resource")).TrimStart('@').Split('/'))
            .Select(resource => Res.Resources.GetPath(resource[0], resource[1]))
            .FirstOrDefault();
    }

    /// <summary>
    /// The device's storage is the user's personal folder, where the app's own files go; its sdcard
    /// folder is the external storage.
    /// </summary>
    internal static class Storage
    {
        public static string Root => System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create);
        public static string External => Path.Combine(Root, "sdcard");
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != AndroidManifest.Package)
                throw new ArgumentException("Package not installed: " + packageName);
            return new PackageInfo { PackageName = packageName, VersionName = AndroidManifest.VersionName };
        }
    }
}

namespace Android.Content.Res
{
    public enum Orientation
    {
        Portrait = 1
    }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;
    }

    /// <summary>
    /// Resource ids are the app's own Resource constants; each names a file under Resources/ in
    /// the folder of its type (layout, drawable).
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
        public Configuration Configuration { get; } = new Configuration();

        private static readonly Lazy<Dictionary<string, Dictionary<string, int>>> Ids = new Lazy<Dictionary<string, Dictionary<string, int>>>(() =>
            AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (global::System.Reflection.ReflectionTypeLoadException) { return new Type[0]; } })
                .Where(t => t.Name == "Resource" && t.GetNestedType("Layout") != null)
                .SelectMany(t => t.GetNestedTypes())
                .GroupBy(t => t.Name)
                .ToDictionary(g => g.Key, g => g.SelectMany(t => t.GetFields()).Where(f => f.IsLiteral).GroupBy(f => f.Name).ToDictionary(f => f.Key, f => (int)f.First().GetValue(null))));

        public static int GetId(string type, string name) => Ids.Value[type][name];

        public static string GetName(string type, int id) =>
            Ids.Value[type].FirstOrDefault(pair => pair.Value == id).Key ?? throw new NotFoundException($"Resource ID #0x{id:x}");

        public static string GetPath(string type, int id) => GetPath(type, GetName(type, id));

        public static string GetPath(string type, string name)
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", type.ToLowerInvariant());
            return Directory.GetFiles(folder, name + ".*").Single();
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public enum BuildVersionCodes
    {
        P = 28
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.P;
        }
    }

    public static class Environment
    {
        public const string DirectoryDownloads = "Download";

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var path = Path.Combine(Storage.External, type);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.Util
{
    public enum DisplayMetricsDensity
    {
        Xxhigh = 480
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public DisplayMetricsDensity DensityDpi { get; set; } = DisplayMetricsDensity.Xxhigh;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
    }

    /// <summary>
    /// Logcat: each entry is kept and written to standard error.
    /// </summary>
    public static class Log
    {
        public static List<string> Entries { get; } = new List<string>();

        public static int Info(string tag, string message) => Write("I", tag, message);
        public static int Warn(string tag, string message) => Write("W", tag, message);
        public static int Error(string tag, string message) => Write("E", tag, message);

        private static int Write(string level, string tag, string message)
        {
            var entry = $"{level}/{tag}: {message}";
            lock (Entries)
                Entries.Add(entry);
            Console.Error.WriteLine(entry);
            return entry.Length;
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string _uri;

        private Uri(string uri)
        {
            _uri = uri;
        }

        public static Uri Parse(string uri) => new Uri(uri);

        public override string ToString() => _uri;
    }
}

namespace Android.Runtime
{
    /// <summary>
    /// Resource ids are fixed in the app's Resource class, so there is nothing to update.
    /// </summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
