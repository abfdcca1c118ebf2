/*
 * Hosts the Forms app as the launcher activity and exposes hooks to the Java side for driving it.
 * OnCreate sets the static Instance, zeroes the base activity's status bar height, picks the tab
 * and toolbar layouts, initializes Forms and dialogs, registers Android implementations in
 * FreshIOC, loads App and then resolves _backdoor. The exported methods forward to _backdoor or
 * FeatureFlags, so they depend on OnCreate having finished. The lifecycle overrides record pause
 * and resume, send the task to the background when back is pressed at the root page, and free
 * image memory on trim.
 */
using System;
using System.Reflection;
using Android;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidHUD;
using FFImageLoading;
using FFImageLoading.Forms.Platform;
using FreshMvvm;
using Java.Interop;
using Plugin.Permissions;
using Refractored.FabControl;
using SolneNex.Droid.Geography;
using SolneNex.Droid.Platform;
using SolneNex.Geography;
using SolneNex.Models;
using SolneNex.Platform;
using Xamarin.Forms.Platform.Android;
using Exception = System.Exception;

namespace SolneNex.Droid
{
    [Activity(
        Label = "PrivoFen",
        Icon = "@drawable/privofen_icon",
        Theme = "@style/MainTheme",
        MainLauncher = true,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Stays null until resolved at the end of OnCreate; exported calls that use it before then
        /// throw NullReferenceException.
        /// </summary>
        private ISneakyBackdoor _backdoor;
        private App _app;

        /// <summary>
        /// Set at the start of OnCreate, so a later-created activity replaces the earlier one here.
        /// </summary>
        internal static MainActivity Instance { get; private set; }

        protected override void OnCreate(Bundle bundle)
        {
            Instance = this;
            KillTheStupidBlueBar();

            // Hack for nesting wizard inside a master detail page
            // Ref: https://forums.xamarin.com/discussion/19618/xam-formsappcompat-usetoolbarasactionbar-shows-two-times-one-white-one-blue
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);
            global::Xamarin.Forms.Forms.Init(this, bundle);
            // With the flag cleared, the window no longer draws the system bar backgrounds itself.
            Window.ClearFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

            Acr.UserDialogs.UserDialogs.Init(this);
            // Registered before App is constructed so anything the app resolves while loading
            // finds these implementations.
            FreshIOC.Container.Register<IAccountStore, AccountStore_droid>();
            FreshIOC.Container.Register<IAppVersion, AppVersion_droid>();
            FreshIOC.Container.Register<IDeviceLog, DeviceLog_droid>();
            FreshIOC.Container.Register<IFileStorage, FileStorage_droid>();
            FreshIOC.Container.Register<IPdfViewer, PdfViewer_droid>();
            FreshIOC.Container.Register<ISQLite, SQLite_droid>();
            FreshIOC.Container.Register<IMapImageScaleFinder, MapImageScaleFinder>();
            _app = new App();
            LoadApplication(_app);
            // Resolved only after LoadApplication, so this happens after the app has been
            // constructed and loaded.
            _backdoor = FreshIOC.Container.Resolve<ISneakyBackdoor>();

            // Must be done after App.Load/Awake
            CachedImageRenderer.Init(false);
        }

        /// <summary>
        /// On API 21 or later, looks for the base class's private status bar height field under
        /// statusBarHeight, then _statusBarHeight, and sets it to 0 on this activity; if neither
        /// name exists, or the API level is lower, nothing changes.
        /// </summary>
        private void KillTheStupidBlueBar()
        {
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                FieldInfo info = typeof(FormsAppCompatActivity).GetField("statusBarHeight", BindingFlags.NonPublic | BindingFlags.Instance);
                if (info == null)
                {
                    info = typeof(FormsAppCompatActivity).GetField("_statusBarHeight", BindingFlags.NonPublic | BindingFlags.Instance);
                }
                if (info != null)
                {
                    info.SetValue(this, 0);
                }
            }
        }

        /// <summary>
        /// Export makes the method callable from the Java side under the given name; each exported
        /// method here is a thin forwarder.
        /// </summary>
        [Export("IsNavigating")]
        public bool IsNavigating()
        {
            return _backdoor.IsNavigating;
        }

        [Export("SetFastTravelInitData")]
        public void SetFastTravelInitData(string initData)
        {
            _backdoor.FastTravelInitData = initData;
        }

        [Export("FastTravelTo")]
        public void FastTravelTo(string page)
        {
            _backdoor.FastTravelTo(page);
        }

        [Export("LoadMainPage")]
        public async void LoadMainPage(string credentials)
        {
            // The navigation action stays pushed until the main page loads, so IsNavigating stays
            // true while sign-in is awaited. What sign-in or loading throws is reported, and the
            // action is popped either way.
            _backdoor.PushNavigationAction();
            try
            {
                await _backdoor.AuthenticateAsync(credentials);
                _app.LoadMainPage();
            }
            catch (Exception e)
            {
                PrivoFenAnalytics.Instance.Report(e, "loadMainPage");
            }
            finally
            {
                _backdoor.PopNavigationAction();
            }
        }

        [Export("SetApplicationVersionStatus")]
        public void SetApplicationVersionStatus(string status)
        {
            // Parsing ignores case; a name that matches no AppVersionStatus member throws
            // ArgumentException before UseAppVersionStatus is set, so the flag stays as it was.
            _backdoor.AppVersionStatus = (AppVersionStatus)Enum.Parse(typeof(AppVersionStatus), status, true);
            _backdoor.UseAppVersionStatus = true;
            // The returned task is not awaited, so this method returns before the check finishes.
            App.Instance.AppVersionStatusCheckAsync();
        }

        [Export("StartUpCheckDone")]
        public bool StartUpCheckDone()
        {
            return _backdoor.StartUpCheckDone;
        }

        [Export("EnsureAllFeaturesAreOn")]
        public void EnsureAllFeatures()
        {
            FeatureFlags.EnsureAllFeaturesAreOn();
        }

        [Export("AllowErrorsToCrashApp")]
        public void AllowErrorsToCrashApp()
        {
            FeatureFlags.AllowErrorsToCrashApp = true;
        }

        [Export("ImportImage")]
        public void ImportImage(string image)
        {
            // Input that is not valid Base64 throws FormatException before _backdoor is touched.
            byte[] bytes = Convert.FromBase64String(image);
            _backdoor.ImportImage(bytes);
        }

        [Export("SetEstimatingFeatureEnabled")]
        public void SetEstimatingFeatureEnabled(bool enabled)
        {
            _backdoor.SetEstimatingFeatureEnabled(enabled);
        }

        protected override void OnPause()
        {
            // Any exception from recording the status or from base.OnPause is reported and
            // swallowed rather than passed back to Android.
            try
            {
                AppLifeCycle.Status = AppLifeCycle.AppStatus.Paused;
                base.OnPause();
            }
            catch (Exception e)
            {
                PrivoFenAnalytics.Instance.Report(e, "appPause");
            }
        }

        protected override void OnResume()
        {
            AppLifeCycle.Status = AppLifeCycle.AppStatus.Resumed;
            base.OnResume();
        }

        public override void OnBackPressed()
        {
            var cur = Xamarin.Forms.Application.Current.MainPage as Xamarin.Forms.MasterDetailPage;
            var detail = cur?.Detail;
            // Holds only when the main page is a MasterDetailPage whose detail shows just its root
            // page with no modals; if the main page is another type, detail is null and the
            // comparison is false.
            if (detail?.Navigation.NavigationStack.Count == 1 && detail.Navigation.ModalStack.Count == 0)
            {
                // Moves the task to the background instead of letting the default back handling
                // run, then returns without calling the base.
                MoveTaskToBack(true);
                return;
            }

            base.OnBackPressed();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // Hands the result to the Permissions plugin, which needs it to complete its pending
            // permission requests.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override void OnTrimMemory([GeneratedEnum]Android.Content.TrimMemory level)
        {
            // Runs on every trim level: the image memory cache is cleared first so that the forced
            // full collection can reclaim those images.
            ImageService.Instance.InvalidateMemoryCache();
            global::System.GC.Collect(global::System.GC.MaxGeneration, GCCollectionMode.Forced);

            base.OnTrimMemory(level);
        }
    }
}
