using System;
using System.IO;
using System.Threading;
using System.Linq;
using Acr.UserDialogs;
using Android.Content;
using Android.Gms.Maps;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using FreshMvvm;
using SolneNex;
using SolneNex.Droid;
using SolneNex.Droid.Geography;
using SolneNex.Factories.Interfaces;
using SolneNex.Models;
using SolneNex.Pages;
using SkiaSharp;
using Xamarin.Forms.Platform.Android;

// Does Android's part for the app's MainActivity: starts it, calls its exported methods as a UI
// test does, works the map capture screen as its user would, then presses back, trims memory and pauses it. The first argument is the address of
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
if (App.Instance.IsExpired)
{
    Console.WriteLine("Blocked: " + ((Xamarin.Forms.Label)((Xamarin.Forms.ContentPage)App.Instance.MainPage).Content).Text);
    return;
}

activity.EnsureAllFeatures();
activity.SetEstimatingFeatureEnabled(false);
activity.LoadMainPage("jane@acme.example:secret");
for (var i = 0; i < 100 && activity.IsNavigating(); i++)
    Thread.Sleep(50);
Console.WriteLine($"Signed in as {new SolneNex.Droid.Platform.AccountStore_droid().GetUsername()}; main page: {Xamarin.Forms.Application.Current.MainPage.GetType().Name}");

// The map screen: fast travel there, let the map get ready, select imagery, pan and rotate, then
// capture it as the user accepting the save dialog would.
activity.SetFastTravelInitData("39.7392,-104.9903");
activity.FastTravelTo("ImageCaptureMapPage");
var page = (ImageCaptureMapPage)App.Instance.CurrentPage;
var renderer = (ImageCaptureMapRenderer)Platform.GetRenderer(page.Map);
var google = ((SupportMapFragment)activity.GetFragmentManager().FindFragmentByTag("map")).Map;
Console.WriteLine($"Map ready at {google.CameraPosition.Target.Latitude}, {google.CameraPosition.Target.Longitude}, zoom {google.CameraPosition.Zoom}, pins {google.Markers.Count}");

renderer.FindViewById<ImageButton>(Resource.Id.selectMapImageryButton).CallOnClick();
Console.WriteLine($"Imagery selected: {google.TileOverlays.Count} tile overlays, {google.TileOverlays.Last().LoadedTiles.Count} tiles loaded");
page.Map.MoveTo(new Coordinate(39.73925, -104.99025), 19, false);
var rotate = renderer.FindViewById<FloatingActionButton>(Resource.Id.rotateRightButton);
rotate.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down));
Thread.Sleep(300);
rotate.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up));
Console.WriteLine($"Panned and rotated: bearing {google.CameraPosition.Bearing:F2}");

UserDialogs.ConfirmAnswer = message => true;
page.Map.TakeSnapshot();
var map = page.Map;
Console.WriteLine($"Captured centre {map.CenterCoordinate.Latitude:F6}, {map.CenterCoordinate.Longitude:F6}; top left {map.TopLeftCoordinate.Latitude:F6}, {map.TopLeftCoordinate.Longitude:F6}; " +
    $"top right {map.TopRightCoordinate.Latitude:F6}, {map.TopRightCoordinate.Longitude:F6}; zoom {map.ZoomLevel}; {map.MapImage.Length} bytes of JPEG; {map.MetersPerPixel:F4} m/px");

// A screenshot of the map screen with its scale line, imported through the backdoor.
var line = FreshIOC.Container.Resolve<IMapScaleLineFactory>().Create(480, 1080, map.TopLeftCoordinate, map.TopRightCoordinate);
using (var screenshot = new SKBitmap(1080, 1920))
{
    using (var canvas = new SKCanvas(screenshot))
    {
        canvas.Clear(new SKColor(0x40, 0x60, 0x40));
        canvas.DrawRect(line.LineStartX, line.LineStartY - line.LineHeight / 2, line.LineEndX - line.LineStartX + 1, line.LineHeight, new SKPaint { Color = SKColor.Parse(line.Color) });
    }
    var png = SKImage.FromBitmap(screenshot).Encode(SKEncodedImageFormat.Png, 100).ToArray();
    activity.ImportImage(Convert.ToBase64String(png));
    Console.WriteLine($"Imported screenshot: {map.MetersPerPixel:F4} m/px from its {line.LabelText} scale line");

    // The Import button, with the same screenshot chosen in the photo picker.
    var picked = Path.Combine(device, "screenshot.png");
    File.WriteAllBytes(picked, png);
    Xamarin.Essentials.MediaPicker.PickedPhoto = () => picked;
    map.MetersPerPixel = null;
    renderer.FindViewById<Button>(Resource.Id.importButton).CallOnClick();
    for (var i = 0; i < 100 && map.MetersPerPixel == null; i++)
        Thread.Sleep(50);
    Console.WriteLine($"Import button: picked {Path.GetFileName(picked)}, {map.MetersPerPixel:F4} m/px");
}

page.Navigation.PopAsync();
activity.OnBackPressed();
Console.WriteLine($"Back on the root page moves the task to the back: {activity.IsTaskMovedToBack}");
activity.OnTrimMemory(TrimMemory.RunningLow);
activity.PerformPause();
Console.WriteLine($"Paused: {SolneNex.Models.AppLifeCycle.Status}");
