/*
 * Runs Android-side tests of the app against the shared DroidFixture, so every test reuses one
 * device folder and one API. Each test first calls Start, which creates and resumes a MainActivity
 * and waits for its start-up check. App.Instance, FreshIOC.Container, FeatureFlags and the static
 * Android hooks are process-wide, so their state carries from one test to the next. A test that
 * sets such a hook or flag resets it in a finally block so later tests are unaffected.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using FFImageLoading;
using FreshMvvm;
using SolneNex;
using SolneNex.Droid;
using SolneNex.Models;
using SolneNex.Pages;
using SolneNex.Platform;
using Xamarin.Forms;
using Xunit;
using AndroidView = Android.Views.View;

namespace BackEnd.Tests
{
    /// <summary>
    /// Tests in one xUnit collection run one at a time, which the shared static state needs.
    /// </summary>
    [Collection("Droid")]
    public class DroidTests
    {
        private readonly DroidFixture _droid;

        public DroidTests(DroidFixture droid)
        {
            _droid = droid;
        }

        /// <summary>
        /// Reads the page shown at this moment, so call it only after navigation has settled.
        /// </summary>
        private static Page Current => App.Instance.CurrentPage;

        [Fact]
        public void D1_StartLifecycleBackTrimAndPermissions()
        {
            var activity = _droid.Start();

            Assert.True(Forms.IsInitialized);
            Assert.Same(App.Instance, Xamarin.Forms.Application.Current);
            Assert.True(FFImageLoading.Forms.Platform.CachedImageRenderer.IsInitialized);
            // Reads a private field of the Forms activity through reflection; if the field is
            // renamed, GetField returns null and the test fails with a null reference.
            Assert.Equal(0, typeof(Xamarin.Forms.Platform.Android.FormsAppCompatActivity).GetField("_statusBarHeight", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(activity));
            Assert.False(activity.IsNavigating());

            activity.PerformPause();
            Assert.Equal(AppLifeCycle.AppStatus.Paused, AppLifeCycle.Status);
            activity.PerformResume();
            Assert.Equal(AppLifeCycle.AppStatus.Resumed, AppLifeCycle.Status);

            // The argument is a username and password joined by a colon; D2 shows the part before
            // the colon coming back as the stored username.
            activity.LoadMainPage("jane@acme.example:secret");
            // Fast travel is only meaningful once the main-page navigation has finished.
            DroidFixture.WaitFor(() => !activity.IsNavigating());
            activity.FastTravelTo(nameof(ImageCaptureMapPage));
            // The first back press pops the page pushed by fast travel, leaving one page, so the
            // task stays in front.
            activity.OnBackPressed();
            Assert.False(activity.IsTaskMovedToBack);
            Assert.Single(App.Instance.Navigation.NavigationStack);
            // With only the root page left there is nothing to pop, so this back press moves the
            // task to the back.
            activity.OnBackPressed();
            Assert.True(activity.IsTaskMovedToBack);

            // The cache entry is put in so the test can see that trimming memory empties the image
            // memory cache.
            ImageService.Instance.MemoryCache["tile"] = new byte[10];
            activity.OnTrimMemory(TrimMemory.RunningLow);
            Assert.Empty(ImageService.Instance.MemoryCache);

            // This hook answers every permission request with Granted, one result per requested
            // permission.
            Android.App.Activity.PermissionDialog = permissions => permissions.Select(p => Permission.Granted).ToArray();
            try
            {
                Assert.True(FreshIOC.Container.Resolve<SolneNex.Wrappers.Interfaces.ICrossPermissionsWrapper>().HasLocationPermissionAsync().Result);
            }
            finally
            {
                // The hook is static, so it is cleared here even when the assertion throws.
                Android.App.Activity.PermissionDialog = null;
            }
        }

        [Fact]
        public void D2_BackdoorExports()
        {
            var activity = _droid.Start();

            // The init data is latitude then longitude, comma-separated; the map page's coordinate
            // takes its longitude from the second value.
            activity.SetFastTravelInitData("39.7392,-104.9903");
            activity.FastTravelTo(nameof(ImageCaptureMapPage));
            Assert.Equal(-104.9903, ((ImageCaptureMapPage)Current).Map.AddressCoordinate.Longitude);
            // An unknown page name is rejected rather than ignored.
            Assert.Throws<ArgumentException>(() => activity.FastTravelTo("NoSuchPage"));

            activity.LoadMainPage("jane@acme.example:secret");
            DroidFixture.WaitFor(() => App.Instance.MainPage is MasterDetailPage);
            Assert.Equal("jane@acme.example", FreshIOC.Container.Resolve<IAccountStore>().GetUsername());
            // Loading again with other credentials replaces the stored account.
            activity.LoadMainPage("sam@summit.example:pw");
            DroidFixture.WaitFor(() => !activity.IsNavigating());
            Assert.Equal("sam@summit.example", FreshIOC.Container.Resolve<IAccountStore>().GetUsername());

            // The lowercase status is accepted and shows an update prompt, while an unknown status
            // name throws.
            activity.SetApplicationVersionStatus("deprecated");
            Assert.Contains("Please update from The Play Store.", Acr.UserDialogs.UserDialogs.Shown.Last());
            Assert.Throws<ArgumentException>(() => activity.SetApplicationVersionStatus("Ancient"));

            activity.EnsureAllFeatures();
            Assert.True(FeatureFlags.EstimatingEnabled);
            activity.SetEstimatingFeatureEnabled(false);
            Assert.False(FeatureFlags.EstimatingEnabled);

            // With this flag on, Report rethrows the exception it is handed.
            activity.AllowErrorsToCrashApp();
            try
            {
                Assert.Throws<InvalidOperationException>(() => PrivoFenAnalytics.Instance.Report(new InvalidOperationException("boom"), "test"));
            }
            finally
            {
                // FeatureFlags is static, so the flag is reset for the tests that follow.
                FeatureFlags.AllowErrorsToCrashApp = false;
            }

            // Input that is not valid base64 fails while decoding and never reaches storage.
            Assert.Throws<FormatException>(() => activity.ImportImage("not base64!"));
        }

        [Fact]
        public void D6_PlatformServicesAsTheAppResolvesThem()
        {
            _droid.Start();

            var accounts = FreshIOC.Container.Resolve<IAccountStore>();
            accounts.SaveCredentials("jane@acme.example", "secret");
            // A second save replaces the first pair instead of keeping both.
            accounts.SaveCredentials("sam@summit.example", "pw");
            Assert.Equal(("sam@summit.example", "pw"), (accounts.GetUsername(), accounts.GetPassword()));
            accounts.DeleteCredentials();
            Assert.Null(accounts.GetUsername());

            var version = FreshIOC.Container.Resolve<IAppVersion>();
            Assert.Equal(("2.0", "droid"), (version.GetVersion(), version.Platform));

            FreshIOC.Container.Resolve<IDeviceLog>().LogWarn("low battery");
            // Entries are stored as level letter, tag and message, so a warning appears with the W
            // prefix.
            Assert.Contains("W/PrivoFen: low battery", Android.Util.Log.Entries);

            var files = FreshIOC.Container.Resolve<IFileStorage>();
            var path = files.GetAppFilePath("roof.pdf");
            files.SaveFile(path, new byte[] { 1, 2 });
            Assert.True(files.FileExists(path));
            Assert.Equal(new byte[] { 1, 2 }, files.GetFile(path));
            files.CopyFile(path, files.GetCacheFilePath("copy.pdf"), false);
            // Cache paths live under the fixture's device folder because the fixture points HOME
            // at it.
            Assert.StartsWith(_droid.Device, files.GetCacheFilePath("copy.pdf"));
            // Saving an empty byte array is refused.
            Assert.Throws<ArgumentException>(() => files.SaveFile(path, new byte[0]));

            var viewer = FreshIOC.Container.Resolve<IPdfViewer>();
            // With no activity starter set, no app can take the view intent, so a toast is shown.
            viewer.View(path);
            Assert.Equal("No application available to view PDF", Android.Widget.Toast.Shown.Last());
            Intent started = null;
            // Capturing the intent lets the test check the content URI and MIME type the viewer
            // builds.
            Context.ActivityStarter = intent => started = intent;
            try
            {
                viewer.View(path);
            }
            finally
            {
                Context.ActivityStarter = null;
            }
            Assert.Equal(("content://com.privofen.solnenex.fileprovider/files/roof.pdf", "application/pdf"), (started.Data.ToString(), started.Type));
            // A path outside the app's files folder cannot be mapped to a content URI, so a
            // different toast is shown.
            viewer.View(Path.Combine(Path.GetTempPath(), "outside.pdf"));
            Assert.Equal("Unable to open PDF", Android.Widget.Toast.Shown.Last());

            var sqlite = FreshIOC.Container.Resolve<ISQLite>();
            Assert.Equal(files.GetAppFilePath("app.db"), sqlite.GetPath("app.db"));
            var connection = sqlite.GetConnection("app.db");
            connection.ExecuteAsync("CREATE TABLE IF NOT EXISTS Note (Text TEXT)").Wait();
            connection.ExecuteAsync("INSERT INTO Note VALUES (?), (?)", "a", "b").Wait();
            // Truncating empties the tables but keeps them, so the COUNT query below still finds
            // Note and returns zero.
            sqlite.TruncateAllTables("app.db");
            Assert.Equal(0, sqlite.GetConnection("app.db").ExecuteScalarAsync<int>("SELECT COUNT(*) FROM Note").Result);
        }

        [Fact]
        public void D7_MasterDetailPaddingAndRepeatedClicks()
        {
            var activity = _droid.Start();
            activity.LoadMainPage("jane@acme.example:secret");
            DroidFixture.WaitFor(() => App.Instance.MainPage is MasterDetailPage);

            var renderer = Assert.IsType<CustomMasterDetailRenderer>(Xamarin.Forms.Platform.Android.Platform.GetRenderer(App.Instance.MainPage));
            Assert.Equal(2, renderer.Children.Count);
            var container = new Xamarin.Forms.Platform.Android.AppCompat.MasterDetailContainer(activity) { TopPadding = 72 };
            renderer.AddView(container);
            // The renderer resets the top padding of a container added to it, so 72 becomes 0.
            Assert.Equal(0, container.TopPadding);

            var button = new AndroidView(activity);
            var clicks = 0;
            // Repeated clicks may arrive off the test thread, hence Interlocked here and Volatile
            // reads below.
            button.Click += (sender, e) => Interlocked.Increment(ref clicks);
            button.SetOnTouchListener(new RepeatListener());
            // Pressing down fires one click at once; further clicks keep coming while the press is
            // held.
            button.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down));
            Assert.Equal(1, clicks);
            DroidFixture.WaitFor(() => Volatile.Read(ref clicks) >= 3);
            button.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up));
            var afterRelease = Volatile.Read(ref clicks);
            Thread.Sleep(250);
            // One repeat already under way when the button is released may still land, so the
            // count may grow by at most one.
            Assert.InRange(Volatile.Read(ref clicks), afterRelease, afterRelease + 1);

            button.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down));
            DroidFixture.WaitFor(() => Volatile.Read(ref clicks) >= afterRelease + 4);
            // Cancel must stop the repeats just as releasing the button does.
            button.DispatchTouchEvent(new MotionEvent(MotionEventActions.Cancel));
            var afterCancel = Volatile.Read(ref clicks);
            Thread.Sleep(250);
            Assert.InRange(Volatile.Read(ref clicks), afterCancel, afterCancel + 1);
        }

        [Fact]
        public void NavigationCountStaysUpUntilEveryActionIsPopped()
        {
            var activity = _droid.Start();
            var backdoor = FreshIOC.Container.Resolve<ISneakyBackdoor>();

            backdoor.PushNavigationAction();
            backdoor.PushNavigationAction();
            // Navigation is tracked as a count: after two pushes and one pop it is still going on.
            backdoor.PopNavigationAction();
            Assert.True(activity.IsNavigating());
            backdoor.PopNavigationAction();
            Assert.False(activity.IsNavigating());
        }

        [Fact]
        public void AnExpiredBuildStaysBlockedFromTheMainPage()
        {
            var activity = _droid.Start();

            // Marking the build expired before loading the main page shows the expired screen.
            activity.SetApplicationVersionStatus("Expired");
            activity.LoadMainPage("jane@acme.example:secret");
            DroidFixture.WaitFor(() => !activity.IsNavigating());
            // A later Current status and reload must not lift the block; the asserts below check
            // that it stays expired.
            activity.SetApplicationVersionStatus("Current");
            activity.LoadMainPage("jane@acme.example:secret");
            DroidFixture.WaitFor(() => !activity.IsNavigating());

            // Fast travel must also be refused while the build is expired.
            activity.FastTravelTo(nameof(ImageCaptureMapPage));

            Assert.True(App.Instance.IsExpired);
            Assert.IsNotType<MasterDetailPage>(App.Instance.MainPage);
            Assert.IsNotType<ImageCaptureMapPage>(Current);
            Assert.Contains("expired", ((Label)((ContentPage)App.Instance.MainPage).Content).Text);

            // Changes the server's version-status row read by key 3 so the start-up check no
            // longer finds the app's version 2.0.
            var listed = _droid.Api.Store.Find("AppVersionStatuses", 3);
            listed["AppVersion"] = "unlisted";
            try
            {
                _droid.Start();
            }
            finally
            {
                // The store is shared by every test, so the row is restored even if start-up
                // throws.
                listed["AppVersion"] = "2.0";
            }
            Assert.True(App.Instance.IsExpired);
            Assert.Contains("could not be checked", ((Label)((ContentPage)App.Instance.MainPage).Content).Text);
        }

        [Fact]
        public void SharedFileNamesAreCleanedAndTheCacheIsClearedByAccessTime()
        {
            _droid.Start();
            var files = FreshIOC.Container.Resolve<IFileStorage>();

            // Colon and slash are stripped from the name, and the file is placed in the shared
            // download folder.
            Assert.EndsWith(Path.Combine("sdcard", "Download", "roof1a.pdf"), files.GetSharedFilePath("roof:1/a.pdf"));

            var old = files.GetCacheFilePath("old.png");
            var fresh = files.GetCacheFilePath("fresh.png");
            files.SaveFile(old, new byte[] { 1 });
            files.SaveFile(fresh, new byte[] { 1 });
            // One file's access time is set before the cutoff used below and the other after it.
            File.SetLastAccessTime(old, new DateTime(2026, 1, 1));
            File.SetLastAccessTime(fresh, new DateTime(2026, 6, 1));

            // Only files last accessed before the given time are deleted.
            files.ClearCache(new DateTime(2026, 3, 1));
            Assert.False(files.FileExists(old));
            Assert.True(files.FileExists(fresh));
            // With no cutoff, every remaining cache file is deleted.
            files.ClearCache();
            Assert.False(files.FileExists(fresh));
        }
    }
}
