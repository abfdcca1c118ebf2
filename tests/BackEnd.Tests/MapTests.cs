/*
 * Drives the Android image capture map screen in a device fixture. Most tests open the page by
 * fast travel to one fixed coordinate, press buttons found by resource id, and then check the
 * underlying GoogleMap (camera, markers, tile overlays, polylines) or the Forms map's snapshot
 * properties. Dialogs, geolocation, permissions and the photo picker are set through static hooks.
 * Because these hooks are static, each test sets what it needs and clears it in a finally block or
 * in the constructor. The tile provider and the scale finder are also tested directly, using a
 * counting imagery fake and PNG screenshots drawn with SkiaSharp.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using FreshMvvm;
using SkiaSharp;
using SolneNex;
using SolneNex.Droid;
using SolneNex.Droid.Geography;
using SolneNex.Factories.Interfaces;
using SolneNex.Geography;
using SolneNex.Models;
using SolneNex.Pages;
using SolneNex.Services.MapImagery.Interfaces;
using Xunit;
using Id = SolneNex.Droid.Resource.Id;

namespace BackEnd.Tests
{
    /// <summary>
    /// xUnit does not run tests in the same collection in parallel, and the static hooks used here
    /// depend on that.
    /// </summary>
    [Collection("Droid")]
    public class MapTests
    {
        private const double Latitude = 39.7392, Longitude = -104.9903;
        private readonly DroidFixture _droid;

        public MapTests(DroidFixture droid)
        {
            _droid = droid;
            // xUnit builds a new instance for each test, so this clears any confirmation answer
            // left by an earlier test; tests that need one set it themselves.
            UserDialogs.ConfirmAnswer = null;
        }

        /// <summary>
        /// Holds one opened map page: the Forms map, its Android renderer and the GoogleMap of the
        /// "map" fragment. View&lt;T&gt; looks up child views of the renderer by resource id.
        /// </summary>
        private class MapScreen
        {
            public MainActivity Activity;
            public ImageCaptureMap Map;
            public ImageCaptureMapRenderer Renderer;
            public GoogleMap Google;

            public T View<T>(int id) where T : View => Renderer.FindViewById<T>(id);
        }

        /// <summary>
        /// The init data is a "lat,lon" string and must be set before FastTravelTo. The page is
        /// then read from App.Instance.CurrentPage, so this relies on the navigation having
        /// finished synchronously.
        /// </summary>
        private MapScreen Open()
        {
            var activity = _droid.Start();
            activity.SetFastTravelInitData($"{Latitude},{Longitude}");
            activity.FastTravelTo(nameof(ImageCaptureMapPage));
            var map = ((ImageCaptureMapPage)App.Instance.CurrentPage).Map;
            return new MapScreen
            {
                Activity = activity,
                Map = map,
                Renderer = (ImageCaptureMapRenderer)Xamarin.Forms.Platform.Android.Platform.GetRenderer(map),
                Google = ((SupportMapFragment)activity.GetFragmentManager().FindFragmentByTag("map")).Map
            };
        }

        /// <summary>
        /// Builds a 1080 x 1920 PNG like a map screenshot: a flat background and, if asked, a 200
        /// px bar placed where the scale line factory puts its line for Create(480, 1080). The bar
        /// is centred vertically on LineStartY, because its top is LineStartY minus half of
        /// LineHeight. D5 and the import test read 0.1524 m/px from this bar.
        /// </summary>
        private static byte[] Screenshot(bool withLine)
        {
            var line = FreshIOC.Container.Resolve<IMapScaleLineFactory>().Create(480, 1080);
            using var bitmap = new SKBitmap(1080, 1920);
            using (var canvas = new SKCanvas(bitmap))
            {
                canvas.Clear(new SKColor(0x40, 0x60, 0x40));
                if (withLine)
                    canvas.DrawRect(line.LineStartX, line.LineStartY - line.LineHeight / 2, 200, line.LineHeight, new SKPaint { Color = SKColor.Parse(line.Color) });
            }
            return SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100).ToArray();
        }

        [Fact]
        public void D3_MapReadySelectImageryRotateAndSnapshot()
        {
            var screen = Open();

            // The camera opens at the init coordinate at zoom 18, with one marker at that point.
            Assert.Equal((Latitude, Longitude, 18f), (screen.Google.CameraPosition.Target.Latitude, screen.Google.CameraPosition.Target.Longitude, screen.Google.CameraPosition.Zoom));
            Assert.Equal(Latitude, screen.Google.Markers.Single().Position.Latitude);
            Assert.Equal(ViewStates.Visible, screen.View<Button>(Id.importButton).Visibility);

            var rotateLeft = screen.View<FloatingActionButton>(Id.rotateLeftButton);
            // One down/up pair on rotate-left leaves the bearing at .75.
            rotateLeft.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down));
            rotateLeft.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up));
            Assert.Equal(.75f, screen.Google.CameraPosition.Bearing);

            // After imagery is selected there are two overlays: index 0 is a blank tile provider
            // and index 1 is the imagery, whose loaded tiles must all decode as images. A
            // translucent icon marker appears, snapshot is shown and cancel is hidden.
            screen.View<ImageButton>(Id.selectMapImageryButton).CallOnClick();
            Assert.IsType<BlankTileProvider>(screen.Google.TileOverlays[0].Provider);
            var imagery = screen.Google.TileOverlays[1];
            Assert.NotEmpty(imagery.LoadedTiles);
            Assert.All(imagery.LoadedTiles.Values, tile => Assert.NotNull(SKBitmap.Decode(tile.Data)));
            Assert.Contains(screen.Google.Markers, marker => marker.Options.Alpha == .7f && marker.Options.Icon != null);
            Assert.Equal(ViewStates.Visible, screen.View<Button>(Id.snapshotButton).Visibility);
            Assert.Equal(ViewStates.Gone, screen.View<Button>(Id.cancelButton).Visibility);

            // Once the map has loaded, a tile at a new zoom still comes from the imagery server.
            screen.Map.MoveTo(new Coordinate(Latitude, Longitude), 19, false);
            // Tile keys carry the zoom level, and the format is read from the image header through
            // SKCodec.
            Assert.Contains(imagery.LoadedTiles, tile => tile.Key.zoom == 19 && SKCodec.Create(new SKMemoryStream(tile.Value.Data)).EncodedFormat == SKEncodedImageFormat.Jpeg);
            screen.Map.MoveTo(new Coordinate(Latitude, Longitude), 18, false);

            // A snapshot asks for confirmation first; answering yes lets it fill MapImage, the
            // corner coordinates and MetersPerPixel.
            UserDialogs.ConfirmAnswer = message => true;
            screen.Map.TakeSnapshot();

            Assert.Equal(18f, screen.Map.ZoomLevel);
            Assert.Equal(Latitude, screen.Map.CenterCoordinate.Latitude, 6);
            Assert.True(screen.Map.TopLeftCoordinate.Latitude > Latitude && screen.Map.TopRightCoordinate.Longitude > screen.Map.TopLeftCoordinate.Longitude);
            using var image = SKBitmap.Decode(screen.Map.MapImage);
            Assert.Equal((1080, 1920), (image.Width, image.Height));
            // Web Mercator at zoom 18 and 480 dpi: 40075016.686 m / (256 * 2^18 * 3) px, times cos(latitude).
            var expected = 40075016.686 / (256 * Math.Pow(2, 18) * 3) * Math.Cos(Latitude * Math.PI / 180);
            // Worked numbers: 40075016.686 / 201326592 is about 0.19906 m/px, and times cos
            // 39.7392° (about 0.7689) this gives about 0.1531. So the check accepts roughly 0.1515
            // to 0.1546.
            Assert.InRange(screen.Map.MetersPerPixel.Value, expected * .99, expected * 1.01);
        }

        [Fact]
        public void ControlsHideShowLocateImportCancelAndASnapshotCancelled()
        {
            var screen = Open();
            var hide = screen.View<Button>(Id.hideAllButton);

            // The hide button toggles its own text and the visibility of the import button and the
            // marker; a second click restores all three.
            hide.CallOnClick();
            Assert.Equal(("Show", ViewStates.Gone, false), (hide.Text, screen.View<Button>(Id.importButton).Visibility, screen.Google.Markers.Single().Visible));
            hide.CallOnClick();
            Assert.Equal(("Hide", ViewStates.Visible, true), (hide.Text, screen.View<Button>(Id.importButton).Visibility, screen.Google.Markers.Single().Visible));

            // Fakes the device position and grants every requested permission; both hooks are
            // cleared in finally, so a failure here cannot leak into other tests.
            Plugin.Geolocator.GeolocatorImplementation.DevicePosition = new Plugin.Geolocator.Position(40.0150, -105.2705);
            Android.App.Activity.PermissionDialog = permissions => permissions.Select(p => Android.Content.PM.Permission.Granted).ToArray();
            try
            {
                screen.View<Button>(Id.locateMeButton).CallOnClick();
                // The camera move after locate-me is awaited through WaitFor, not asserted at
                // once.
                DroidFixture.WaitFor(() => screen.Google.CameraPosition.Target.Latitude == 40.0150);
            }
            finally
            {
                Plugin.Geolocator.GeolocatorImplementation.DevicePosition = null;
                Android.App.Activity.PermissionDialog = null;
            }

            // With no photo picked, import shows no dialog and leaves MetersPerPixel null.
            var shown = UserDialogs.Shown.Count;
            screen.View<Button>(Id.importButton).CallOnClick();
            Assert.Equal((shown, null), (UserDialogs.Shown.Count, screen.Map.MetersPerPixel));
            // The screenshot is written into the fixture's device folder, and the picker hook
            // returns that path.
            var picked = System.IO.Path.Combine(_droid.Device, "screenshot.png");
            System.IO.File.WriteAllBytes(picked, Screenshot(true));
            Xamarin.Essentials.MediaPicker.PickedPhoto = () => picked;
            try
            {
                screen.View<Button>(Id.importButton).CallOnClick();
                DroidFixture.WaitFor(() => screen.Map.MetersPerPixel != null);
            }
            finally
            {
                Xamarin.Essentials.MediaPicker.PickedPhoto = null;
            }
            // 0.1524 m/px comes from the 200 px scale bar drawn in the screenshot.
            Assert.Equal(0.1524, screen.Map.MetersPerPixel.Value, 6);

            // Answering no cancels the snapshot, so MapImage stays null, and the map can still be
            // moved afterwards.
            UserDialogs.ConfirmAnswer = message => false;
            screen.Map.TakeSnapshot();
            Assert.Null(screen.Map.MapImage);
            screen.Map.MoveTo(new Coordinate(40.0, -105.0), 19, false);
            Assert.Equal(40.0, screen.Map.CenterCoordinate.Latitude);

            // Cancel leaves the page and removes the "map" fragment.
            screen.View<Button>(Id.cancelButton).CallOnClick();
            Assert.IsNotType<ImageCaptureMapPage>(App.Instance.CurrentPage);
            Assert.Null(screen.Activity.GetFragmentManager().FindFragmentByTag("map"));
        }

        [Fact]
        public void AfterImageryIsSelectedTheCentreSnapsBackBeyond23Metres()
        {
            var screen = Open();
            screen.View<ImageButton>(Id.selectMapImageryButton).CallOnClick();

            // 0.0001° of latitude is about 11.1 m, which is within 23 m, so the camera stays where
            // it was moved.
            screen.Map.MoveTo(new Coordinate(Latitude + 0.0001, Longitude), 18, false);
            Assert.Equal(Latitude + 0.0001, screen.Google.CameraPosition.Target.Latitude, 6);

            // 0.0004° is about 44.5 m, which is beyond 23 m, so the centre snaps back to the
            // starting latitude.
            screen.Map.MoveTo(new Coordinate(Latitude + 0.0004, Longitude), 18, false);
            Assert.Equal(Latitude, screen.Google.CameraPosition.Target.Latitude, 6);
        }

        [Fact]
        public void BelowTheMinimumZoomSelectingImageryNeedsConfirmation()
        {
            var screen = Open();
            // Zoom 16 is below the minimum for imagery, so selecting imagery asks for
            // confirmation.
            screen.Map.MoveTo(new Coordinate(Latitude, Longitude), 16, false);

            UserDialogs.ConfirmAnswer = message => false;
            screen.View<ImageButton>(Id.selectMapImageryButton).CallOnClick();
            // If the user declines, no overlay is added, not even the blank one.
            Assert.Empty(screen.Google.TileOverlays);

            UserDialogs.ConfirmAnswer = message => true;
            screen.View<ImageButton>(Id.selectMapImageryButton).CallOnClick();
            Assert.Equal(2, screen.Google.TileOverlays.Count);
        }

        /// <summary>
        /// Imagery fake that counts requests and returns an empty array for column 0 and three
        /// bytes for any other column.
        /// </summary>
        private class Imagery : ITileMapImageryProvider
        {
            public int Requests;

            public Task<byte[]> GetTileAsync(int x, int y, int zoom, DateTime? date)
            {
                Requests++;
                return Task.FromResult(x == 0 ? new byte[0] : new byte[] { 1, 2, 3 });
            }
        }

        [Fact]
        public void TileProviderGivesNoTileForEmptyImageryAndABlankTileOnceDisabled()
        {
            var activity = _droid.Start();
            var imagery = new Imagery();
            var provider = new MapImageryTileProvider(activity, imagery);

            // Empty imagery bytes give TileProvider.NoTile, and any other bytes are passed through
            // as the tile data.
            Assert.Same(TileProvider.NoTile, provider.GetTile(0, 1, 18));
            Assert.Equal(new byte[] { 1, 2, 3 }, provider.GetTile(1, 1, 18).Data);

            // Once disabled, the provider returns a 256 x 256 blank tile without asking the
            // imagery source, so the request count stays at 2.
            provider.Disabled = true;
            var blank = provider.GetTile(2, 1, 18);
            Assert.Equal((256, 256), (SKBitmap.Decode(blank.Data).Width, blank.Width));
            Assert.Equal(2, imagery.Requests);
        }

        [Fact]
        public void D4_TheScaleLineIsDrawnWhenTheCameraSettles()
        {
            var screen = Open();
            // Settling the camera at zoom 19 draws the scale line as a single polyline.
            screen.Map.MoveTo(new Coordinate(Latitude, Longitude), 19, false);

            var line = screen.Google.Polylines.Single().Options.Points;
            var start = screen.Google.Projection.ToScreenLocation(line[0]);
            var end = screen.Google.Projection.ToScreenLocation(line[1]);
            var region = screen.Google.Projection.VisibleRegion;
            // Metres per pixel comes from the width of the visible region divided by the 1080 px
            // screen width.
            var metersPerPixel = new Coordinate(region.FarLeft.Latitude, region.FarLeft.Longitude).DistanceInMetersFrom(new Coordinate(region.FarRight.Latitude, region.FarRight.Longitude)) / 1080;
            // The line starts at screen pixel (48, 288). Its length must match 100 ft (30.48 m)
            // within 1 px; at zoom 19 near 0.0765 m/px, that is about 398 px.
            Assert.Equal((48, 288), (start.X, start.Y));
            Assert.InRange(end.X - start.X, 100 / 3.28084 / metersPerPixel - 1, 100 / 3.28084 / metersPerPixel + 1);
            // The line's label is a marker with a bitmap icon, anchored at its bottom centre.
            Assert.Contains(screen.Google.Markers, marker => marker.Options.Icon?.Bitmap.Width > 0 && marker.Options.AnchorV == 1 && marker.Options.AnchorU == .5f);

            screen.Map.MoveTo(new Coordinate(Latitude, Longitude), 18, false);
            // Settling again replaces the line instead of adding a second one.
            Assert.Single(screen.Google.Polylines);
        }

        [Fact]
        public async Task D5_TheScaleFinderReadsTheScaleLineOfAScreenshot()
        {
            var screen = Open();
            var finder = FreshIOC.Container.Resolve<IMapImageScaleFinder>();

            // The 100 ft line is 200 px long: 30.48 m / 200 px.
            Assert.Equal(0.1524, (await finder.GetScaleAsync(Screenshot(true))).Value, 6);
            // Empty bytes, bytes that are not an image, and a screenshot with no scale bar all
            // give null instead of throwing.
            Assert.Null(await finder.GetScaleAsync(new byte[0]));
            Assert.Null(await finder.GetScaleAsync(new byte[] { 1, 2, 3 }));
            Assert.Null(await finder.GetScaleAsync(Screenshot(false)));

            // Importing a base64 image goes through the same scale finder and sets MetersPerPixel
            // on the map, which the test waits for.
            screen.Activity.ImportImage(Convert.ToBase64String(Screenshot(true)));
            DroidFixture.WaitFor(() => screen.Map.MetersPerPixel != null);
            Assert.Equal(0.1524, screen.Map.MetersPerPixel.Value, 6);
        }
    }
}
