using System;
using System.IO;
using System.Threading;
using Android.Content;
using SolneNex.Droid;

// Does Android's part for the app's MainActivity: starts it, calls its exported methods as a UI
// test does, then presses back, trims memory and pauses it. The first argument is the address of
// the API stand-in; the device's storage goes to a fresh temporary folder.
Environment.SetEnvironmentVariable("PRIVOFEN_API_URL", args.Length > 0 ? args[0] : "http://127.0.0.1:5080");
var device = Directory.CreateTempSubdirectory("droidhost").FullName;
Environment.SetEnvironmentVariable("HOME", device);

var activity = new MainActivity();
activity.PerformCreate(null);
activity.PerformResume();
for (var i = 0; i < 100 && !activity.StartUpCheckDone(); i++)
    Thread.Sleep(50);
Console.WriteLine($"Start-up check done: {activity.StartUpCheckDone()}, main page: {Xamarin.Forms.Application.Current.MainPage.GetType().Name}");

activity.EnsureAllFeatures();
activity.SetEstimatingFeatureEnabled(false);
activity.LoadMainPage("jane@acme.example:secret");
for (var i = 0; i < 100 && activity.IsNavigating(); i++)
    Thread.Sleep(50);
Console.WriteLine($"Signed in as {new SolneNex.Droid.Platform.AccountStore_droid().GetUsername()}; main page: {Xamarin.Forms.Application.Current.MainPage.GetType().Name}");

activity.OnBackPressed();
Console.WriteLine($"Back on the root page moves the task to the back: {activity.IsTaskMovedToBack}");
activity.OnTrimMemory(TrimMemory.RunningLow);
activity.PerformPause();
Console.WriteLine($"Paused: {SolneNex.Models.AppLifeCycle.Status}");
