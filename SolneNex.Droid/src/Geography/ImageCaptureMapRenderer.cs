/*
 * Shows a Google map inside a Xamarin.Forms ImageCaptureMap on Android, with overlay buttons, and
 * captures the framed area as an image plus its geographic extent. OnElementChanged inflates the
 * layout, adds a map fragment and requests the map asynchronously. OnMapReady then registers the
 * camera listeners, shows the controls and subscribes to the control's events. Selecting imagery
 * adds tile overlays, pins an anchor point and swaps the buttons. Taking a snapshot stops the
 * camera listeners and writes the JPEG, corners, zoom and meters per pixel back to the control;
 * cancelling the save re-subscribes. _googleMap stays null until OnMapReady, so handlers that can
 * run earlier check it first.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using FreshMvvm;
using Plugin.CurrentActivity;
using Plugin.Geolocator;
using SolneNex.Droid.Geography;
using SolneNex.Factories.Interfaces;
using SolneNex.Geography;
using SolneNex.Helpers;
using SolneNex.Models;
using SolneNex.Models.MapImagery;
using SolneNex.Wrappers.Interfaces;
using System;
using System.IO;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ImageCaptureMap), typeof(ImageCaptureMapRenderer))]

namespace SolneNex.Droid.Geography
{
    /// <summary>
    /// One renderer object implements every map callback, so it passes itself to GetMapAsync,
    /// Snapshot, SetOnMapLoadedCallback and the listener setters.
    /// </summary>
    public class ImageCaptureMapRenderer :
        Xamarin.Forms.Platform.Android.ViewRenderer,
        IOnMapReadyCallback,
        GoogleMap.ISnapshotReadyCallback,
        GoogleMap.IOnCameraIdleListener,
        GoogleMap.IOnCameraMoveListener,
        GoogleMap.IOnMarkerClickListener,
        GoogleMap.IOnMapLoadedCallback
    {
        #region Fields

        private Activity _activity;
        private Android.Views.View _view;
        private SupportMapFragment _mapFragment;
        private Button _snapshotButton;
        private Button _importButton;
        private Button _cancelButton;
        private Button _locateMeButton;
        private Button _hideAllButton;
        private FloatingActionButton _rotateLeftButton;
        private FloatingActionButton _rotateRightButton;
        private Android.Views.View _horizontalLine;
        private Android.Views.View _verticalLine;
        private ImageButton _selectMapImageryButton;
        /// <summary>
        /// Null until OnMapReady; members that can run before then check it, and the rest assume it
        /// is set.
        /// </summary>
        private GoogleMap _googleMap;
        private ImageCaptureMap _mapControl;
        /// <summary>
        /// Camera target at the moment imagery was selected. Null means no imagery has been chosen
        /// yet. Once set, it turns on the snap-back in OnCameraMove and changes which buttons
        /// OnHideAll toggles.
        /// </summary>
        private Coordinate _selectedImageryAnchorPoint;
        /// <summary>
        /// Camera target last accepted by OnCameraIdle; it is replaced only when the camera settles
        /// 200 m or more away.
        /// </summary>
        private Coordinate _lastPosition;
        /// <summary>
        /// Created on the first selection that has a tile provider and reused for later selections.
        /// </summary>
        private TileOverlay _blankTileOverlay;
        /// <summary>
        /// Its Disabled flag is set from _disabledTileLoadingAfterMapHasLoaded when OnMapLoaded
        /// fires.
        /// </summary>
        private MapImageryTileProvider _currentImageryTileProvider;
        /// <summary>
        /// Cancelled in DestroyView when the renderer is torn down.
        /// </summary>
        private CancellationTokenSource _viewDisposedCancellationTokenSource;
        private Marker _marker;
        private Marker _nearmapWatermark;
        /// <summary>
        /// Last known orientation; OnConfigurationChanged compares against it to detect rotation of
        /// the device.
        /// </summary>
        private Android.Content.Res.Orientation _currentOrientation;
        /// <summary>
        /// Degrees added or subtracted per rotate click; for example a bearing of 10 becomes 10.25
        /// after rotate left and 9.75 after rotate right.
        /// </summary>
        private const float BearingIncrement = .25f;
        private IMapScaleLineFactory _mapScaleLineFactory;
        private ScaleLineMarker _scaleLineMarker;
        /// <summary>
        /// Copied from the selected imagery model and applied to the tile provider once the map
        /// reports it has loaded.
        /// </summary>
        private bool _disabledTileLoadingAfterMapHasLoaded;
        /// <summary>
        /// True when the selected model is a NearmapImageryModel; OnCameraIdle then only redraws
        /// the watermark and skips position tracking.
        /// </summary>
        private bool _nearmapWatermarkEnabled;

        #endregion

        #region Constructor

        public ImageCaptureMapRenderer(Context context) : base(context)
        {
        }

        #endregion

        #region IOnMapReadyCallback

        public void OnMapReady(GoogleMap googleMap)
        {
            _googleMap = googleMap;
            // The scale line marker draws on the map, so it can only be created once the map
            // exists.
            _scaleLineMarker = new ScaleLineMarker(Context, _googleMap);

            AddCameraListeners();

            _googleMap.SetIndoorEnabled(false);
            // Seeds the idle-distance check with the initial camera target, so the first
            // OnCameraIdle measures from here rather than from a default coordinate.
            _lastPosition = new Coordinate(
                _googleMap.CameraPosition.Target.Latitude,
                _googleMap.CameraPosition.Target.Longitude);

            // With a known address, the map opens on it at MinZoomLevel with a marker.
            if (_mapControl.AddressCoordinate != null)
            {
                MoveToCoordinate(
                    _mapControl.AddressCoordinate.Latitude,
                    _mapControl.AddressCoordinate.Longitude,
                        ImageCaptureMap.MinZoomLevel,
                    animate: true,
                    setMarker: true);
            }

            // These controls were hidden in SetupView and appear only now, because their handlers
            // need the map.
            _importButton.Visibility = ViewStates.Visible;
            _locateMeButton.Visibility = ViewStates.Visible;
            _cancelButton.Visibility = ViewStates.Visible;
            _rotateLeftButton.Visibility = ViewStates.Visible;
            _rotateRightButton.Visibility = ViewStates.Visible;
            _hideAllButton.Visibility = ViewStates.Visible;

            // Control events drive the map, so they are subscribed only after the map is ready;
            // DestroyView removes all four.
            _mapControl.MoveToCoordinate += MoveToCoordinate;
            _mapControl.MapImagerySelected += OnMapImagerySelected;
            _mapControl.Snapshot += OnSnapShot;
            _mapControl.SnapshotCancelled += OnSnapShotCancelled;
        }

        #endregion

        #region ISnapshotReadyCallback

        /// <summary>
        /// Called by the map after OnSnapShot requests a snapshot; it fills the control's capture
        /// properties and then notifies it.
        /// </summary>
        public void OnSnapshotReady(Bitmap snapshot)
        {
            var cameraPosition = _googleMap.CameraPosition;
            var cameraPositionTarget = cameraPosition.Target;
            var visibleRegion = _googleMap.Projection.VisibleRegion;
            // FarLeft and FarRight are the two top corners of the visible region, which together
            // give the width of the captured area on the ground.
            var farLeftLatLng = visibleRegion.FarLeft;
            var farRightLatLng = visibleRegion.FarRight;

            _mapControl.CenterCoordinate = new Coordinate(cameraPositionTarget.Latitude, cameraPositionTarget.Longitude);
            _mapControl.TopLeftCoordinate = new Coordinate(farLeftLatLng.Latitude, farLeftLatLng.Longitude);
            _mapControl.TopRightCoordinate = new Coordinate(farRightLatLng.Latitude, farRightLatLng.Longitude);
            _mapControl.ZoomLevel = _googleMap.CameraPosition.Zoom;

            byte[] byteArray;
            using (var stream = new MemoryStream())
            {
                // Compresses at JPEG quality 100, the highest setting.
                snapshot.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                byteArray = stream.ToArray();
                stream.Close();
            }
            _mapControl.MapImage = byteArray;

            // Meters per pixel comes from the bitmap width and the top-edge corner coordinates, so
            // it must run after TopLeftCoordinate and TopRightCoordinate are set above.
            _mapControl.MetersPerPixel = MapScale.GetMetersPerPixel(snapshot.Width, _mapControl.TopLeftCoordinate, _mapControl.TopRightCoordinate);

            // Stops the control from moving the map or changing imagery after capture;
            // OnSnapShotCancelled adds both handlers back. The Snapshot handler stays subscribed.
            _mapControl.MoveToCoordinate -= MoveToCoordinate;
            _mapControl.MapImagerySelected -= OnMapImagerySelected;
            // Raised last, so the control sees every property set above.
            _mapControl.SnapShotReady();
        }

        #endregion

        #region IOnCameraIdleListener

        public void OnCameraIdle()
        {
            AddScaleLine();

            // While the watermark is enabled, it is redrawn at the new bottom-right corner and the
            // method returns early, so neither _lastPosition nor CenterCoordinate is updated.
            if (_nearmapWatermarkEnabled)
            {
                SetNearmapWatermark(visible: true);
                return;
            }

            var distance = _lastPosition.DistanceInMetersFrom(new Coordinate(
                _googleMap.CameraPosition.Target.Latitude,
                _googleMap.CameraPosition.Target.Longitude));

            // Small pans are ignored: settling 150 m away keeps _lastPosition, while 250 m away
            // replaces it.
            if (distance < 200)
            {
                return;
            }

            _lastPosition = new Coordinate(
                _googleMap.CameraPosition.Target.Latitude,
                _googleMap.CameraPosition.Target.Longitude);

            // Only fills CenterCoordinate when the control has none; OnCameraMove overwrites it on
            // every move anyway.
            if (_mapControl.CenterCoordinate == null)
            {
                _mapControl.CenterCoordinate = _lastPosition;
            }
        }

        #endregion

        #region IOnMapLoadedCallback

        /// <summary>
        /// Registered in OnMapImagerySelected, so it runs only after imagery has been chosen; with
        /// no tile provider it does nothing.
        /// </summary>
        public void OnMapLoaded()
        {
            if (_currentImageryTileProvider != null)
            {
                _currentImageryTileProvider.Disabled = _disabledTileLoadingAfterMapHasLoaded;
            }
        }

        #endregion

        #region ScaleBar

        /// <summary>
        /// Builds the scale line from the screen density, the screen width in pixels and the
        /// top-edge corners of the visible region. It is drawn when the camera goes idle and
        /// removed while it moves.
        /// </summary>
        public void AddScaleLine()
        {
            var region = _googleMap.Projection.VisibleRegion;
            var bounds = region.FarLeft;
            var boundsFarRight = region.FarRight;
            var scaleLine = _mapScaleLineFactory.Create(
                (int)Resources.DisplayMetrics.DensityDpi,
                Resources.DisplayMetrics.WidthPixels,
                new Coordinate(bounds.Latitude, bounds.Longitude),
                new Coordinate(boundsFarRight.Latitude, boundsFarRight.Longitude));

            _scaleLineMarker.SetMarker(scaleLine);
        }

        #endregion

        #region IOnCameraMoveListener

        public void OnCameraMove()
        {
            var lat = _googleMap.CameraPosition.Target.Latitude;
            var lng = _googleMap.CameraPosition.Target.Longitude;
            var zoom = _googleMap.CameraPosition.Zoom;

            // Keeps the control's center and zoom in step with the camera during every movement.
            _mapControl.CenterCoordinate = new Coordinate(lat, lng);
            _mapControl.ZoomLevel = zoom;

            // The scale line would be stale while moving; OnCameraIdle draws it again.
            _scaleLineMarker.RemoveMarker();

            if (_selectedImageryAnchorPoint == null)
            {
                return;
            }

            // The watermark is removed while the camera moves; OnCameraIdle puts it back at the
            // new corner when it is enabled.
            SetNearmapWatermark(false);

            var shouldSnapToAnchorPoint = false;
            var distance = new Coordinate(lat, lng).DistanceInMetersFrom(_selectedImageryAnchorPoint);
            // After imagery is selected, the user can zoom and rotate but not pan away: a center
            // 30 m from the anchor snaps straight back without animation, keeping the current zoom
            // and bearing, while 20 m is allowed.
            if (distance > 23)
            {
                lat = _selectedImageryAnchorPoint.Latitude;
                lng = _selectedImageryAnchorPoint.Longitude;
                shouldSnapToAnchorPoint = true;
            }

            if (shouldSnapToAnchorPoint)
            {
                MoveToCoordinate(lat, lng, zoom, animate: false, setMarker: false, _googleMap.CameraPosition.Bearing);
            }
        }

        #endregion

        #region OnMarkerClick

        public bool OnMarkerClick(Marker marker)
        {
            // return true to mark that we handled the event, so the default behavior wont get triggered.
            return true;
        }

        #endregion

        #region Overrides

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            // The base call runs first so Element reflects the new element before the checks
            // below.
            base.OnElementChanged(e);

            // Setup runs only when a new element is attached and no old element is being replaced.
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            _mapControl = (ImageCaptureMap)e.NewElement;
            // The scale line factory is resolved from the container here, before SetupMap, so it
            // is available by the time camera-idle events arrive.
            _mapScaleLineFactory = FreshIOC.Container.Resolve<IMapScaleLineFactory>();

            SetupView();
            SetupMap();

            // The inflated layout is added only after its buttons are wired and the map fragment
            // is queued.
            AddView(_view);
        }

        /// <summary>
        /// The renderer sizes its inflated child itself: both measure specs are Exactly the
        /// renderer's bounds, so l=0, r=1080 gives the child a width of exactly 1080 pixels.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            int msw = MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly);
            int msh = MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Exactly);
            _view.Measure(msw, msh);
            _view.Layout(0, 0, r - l, b - t);
        }

        protected override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            // After imagery is selected, a change of orientation re-centers on the current target
            // at the current zoom. No bearing is passed, so the bearing resets to 0.5 degrees and
            // tilt to 0.
            if (_selectedImageryAnchorPoint != null && _currentOrientation != newConfig.Orientation && _googleMap != null)
            {
                MoveToCoordinate(
                    _googleMap.CameraPosition.Target.Latitude,
                     _googleMap.CameraPosition.Target.Longitude,
                         _googleMap.CameraPosition.Zoom,
                     animate: true,
                     setMarker: false);
            }

            // Recorded on every configuration change, even when no move was made.
            _currentOrientation = newConfig.Orientation;
        }

        protected override void Dispose(bool disposing)
        {
            // Leaves fullscreen before tearing down the views and map.
            SetFullScreen(_activity.Window, false);
            DestroyView();
            base.Dispose(disposing);
        }

        #endregion

        #region Private Helpers

        private void SetupView()
        {
            // The context is cast to Activity, so the renderer must be created with an Activity
            // context.
            _activity = (Activity)Context;
            SetFullScreen(_activity.Window, true);

            _view = _activity.LayoutInflater.Inflate(Resource.Layout.view_image_capture_map, this, false);
            _snapshotButton = _view.FindViewById<Button>(Resource.Id.snapshotButton);
            // The snapshot button stays gone until imagery is selected; the import and locate
            // buttons stay invisible until the map is ready.
            _snapshotButton.Visibility = ViewStates.Gone;
            _snapshotButton.Click += OnSnapShot;

            _importButton = _view.FindViewById<Button>(Resource.Id.importButton);
            _importButton.Visibility = ViewStates.Invisible;
            _importButton.Click += OnImport;

            _cancelButton = _view.FindViewById<Button>(Resource.Id.cancelButton);
            _cancelButton.Click += OnCancel;

            _locateMeButton = _view.FindViewById<Button>(Resource.Id.locateMeButton);
            _locateMeButton.Visibility = ViewStates.Invisible;
            _locateMeButton.Click += OnLocateMe;

            _selectMapImageryButton = _view.FindViewById<ImageButton>(Resource.Id.selectMapImageryButton);
            _selectMapImageryButton.Click += OnSelectMapImagery;

            _hideAllButton = _view.FindViewById<Button>(Resource.Id.hideAllButton);
            _hideAllButton.Click += OnHideAll;

            _horizontalLine = _view.FindViewById<Android.Views.View>(Resource.Id.horizontalLine);
            _verticalLine = _view.FindViewById<Android.Views.View>(Resource.Id.verticalLine);

            _rotateLeftButton = _view.FindViewById<FloatingActionButton>(Resource.Id.rotateLeftButton);
            _rotateLeftButton.SetOnTouchListener(new RepeatListener());
            _rotateLeftButton.Click += OnRotateLeft;

            _rotateRightButton = _view.FindViewById<FloatingActionButton>(Resource.Id.rotateRightButton);
            _rotateRightButton.SetOnTouchListener(new RepeatListener());
            _rotateRightButton.Click += OnRotateRight;

            // A default coordinate until OnMapReady replaces it with the camera target.
            _lastPosition = new Coordinate();
            // The token source is created once per view and cancelled in DestroyView.
            _viewDisposedCancellationTokenSource = new CancellationTokenSource();

            _currentOrientation = _activity.Resources.Configuration.Orientation;
        }

        private void OnHideAll(object sender, EventArgs e)
        {
            var visibility = ViewStates.Visible;
            // The button's Tag holds the current mode: "hide" means the next tap hides, and the
            // tap flips both the Tag and the button text.
            if (_hideAllButton.Tag.ToString() == "hide")
            {
                visibility = ViewStates.Gone;
                _hideAllButton.Text = "Show";
                _hideAllButton.Tag = "show";
                if (_marker != null)
                {
                    _marker.Visible = false;
                }
            }
            else
            {
                visibility = ViewStates.Visible;
                _hideAllButton.Text = "Hide";
                _hideAllButton.Tag = "hide";
                if (_marker != null)
                {
                    _marker.Visible = true;
                }
            }

            // Before imagery is selected the snapshot button stays gone, and after it the cancel
            // and locate buttons stay hidden, so hiding and showing leaves them alone.
            if (_selectedImageryAnchorPoint == null)
            {
                _cancelButton.Visibility = visibility;
                _locateMeButton.Visibility = visibility;
            }
            else
            {
                _snapshotButton.Visibility = visibility;
            }
            // These controls follow the toggle in both phases.
            _importButton.Visibility = visibility;
            _rotateLeftButton.Visibility = visibility;
            _rotateRightButton.Visibility = visibility;
            _horizontalLine.Visibility = visibility;
            _verticalLine.Visibility = visibility;
        }

        /// <summary>
        /// Configures a hybrid map with the compass on and the zoom controls and tilt gestures off.
        /// It adds a new fragment under the "map" tag to the mapFragment container, then requests
        /// the map, which arrives in OnMapReady.
        /// </summary>
        private void SetupMap()
        {
            _mapFragment = _activity.GetFragmentManager().FindFragmentByTag("map") as SupportMapFragment;
            var mapOptions = new GoogleMapOptions()
                .InvokeMapType(GoogleMap.MapTypeHybrid)
                .InvokeZoomControlsEnabled(false)
                .InvokeCompassEnabled(true)
                .InvokeTiltGesturesEnabled(false);

            _mapFragment = SupportMapFragment.NewInstance(mapOptions);

            Android.Support.V4.App.FragmentTransaction fragTx = _activity.GetFragmentManager().BeginTransaction();
            fragTx.Add(Resource.Id.mapFragment, _mapFragment, "map");
            fragTx.Commit();

            if (_googleMap == null)
            {
                _mapFragment.GetMapAsync(this);
            }
        }

        private void DestroyView()
        {
            // Listeners and control events are detached before anything is disposed, so no
            // callback reaches a disposed view or map.
            RemoveCameraListeners();
            _mapControl.MoveToCoordinate -= MoveToCoordinate;
            _mapControl.MapImagerySelected -= OnMapImagerySelected;
            _mapControl.Snapshot -= OnSnapShot;
            _mapControl.SnapshotCancelled -= OnSnapShotCancelled;

            _viewDisposedCancellationTokenSource.Cancel();
            _view.Dispose();

            _googleMap?.Dispose();
            // The fragment is removed from the activity before its managed wrapper is disposed.
            _activity.GetFragmentManager().BeginTransaction().Remove(_mapFragment).Commit();
            _mapFragment.Dispose();
            _snapshotButton.Dispose();
            _rotateLeftButton.Dispose();
            _rotateRightButton.Dispose();
            _importButton.Dispose();
            _cancelButton.Dispose();
            _hideAllButton.Dispose();
            _locateMeButton.Dispose();
            _horizontalLine.Dispose();
            _verticalLine.Dispose();
        }

        private void OnSnapShot(object sender, EventArgs args)
        {
            // Stopping any running animation makes the snapshot capture a settled camera. Removing
            // the listeners stops the camera handlers from changing the control's values during
            // capture.
            _googleMap.StopAnimation();
            RemoveCameraListeners();

            _mapControl.ShowSaveMapDialog();

            // The address marker is removed so it does not appear in the captured image.
            _marker?.Remove();

            // The result arrives asynchronously in OnSnapshotReady.
            _googleMap.Snapshot(this);
        }

        private void OnSnapShotCancelled(object sender, EventArgs args)
        {
            // Restores what OnSnapshotReady and OnSnapShot detached, so the user can keep moving
            // the map after a cancelled save.
            _mapControl.MoveToCoordinate += MoveToCoordinate;
            _mapControl.MapImagerySelected += OnMapImagerySelected;
            AddCameraListeners();
        }

        private void OnCancel(object sender, EventArgs args)
        {
            _mapControl.Cancel();
        }

        private void OnImport(object sender, EventArgs args)
        {
            _mapControl.ImportImage();
        }

        private void OnRotateLeft(object sender, EventArgs e)
        {
            // The bearing is read when the queued action runs on the main thread, so rapid
            // repeated clicks build on each other.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                var newBearing = _googleMap.CameraPosition.Bearing + BearingIncrement;
                Rotate(newBearing);
            });
        }

        private void OnRotateRight(object sender, EventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                var newBearing = _googleMap.CameraPosition.Bearing - BearingIncrement;
                Rotate(newBearing);
            });
        }

        /// <summary>
        /// Keeps the current target, zoom and tilt and changes only the bearing, using MoveCamera
        /// with no animation so small steps apply at once.
        /// </summary>
        private void Rotate(float newBearing)
        {
            var location = new LatLng(_googleMap.CameraPosition.Target.Latitude, _googleMap.CameraPosition.Target.Longitude);
            var zoom_level = _googleMap.CameraPosition.Zoom;
            var oldPosition = _googleMap.CameraPosition;
            var position = new Android.Gms.Maps.Model.CameraPosition(location, zoom_level, oldPosition.Tilt, newBearing);
            _googleMap.MoveCamera(CameraUpdateFactory.NewCameraPosition(position));
        }

        private async void OnLocateMe(object sender, EventArgs args)
        {
            var permissionApproved = await FreshIOC.Container
                .Resolve<ICrossPermissionsWrapper>()
                .HasLocationPermissionAsync();

            if (!permissionApproved)
            {
                return;
            }

            var locator = new GeolocatorImplementation();
            if (!locator.IsGeolocationAvailable || !locator.IsGeolocationEnabled)
            {
                Toast.MakeText(
                    Context,
                    "Location is not available",
                    ToastLength.Long).Show();
                return;
            }

            // The button is hidden during the lookup so it cannot be tapped again until the
            // finally block restores it.
            _locateMeButton.Visibility = ViewStates.Invisible;
            try
            {
                // The position request has a five-second timeout; a cancellation is swallowed by
                // the catch below, and a null position leaves the map where it is.
                var position = await locator.GetPositionAsync(TimeSpan.FromSeconds(5));
                if (position != null)
                {
                    MoveToCoordinate(position.Latitude, position.Longitude, ImageCaptureMap.MinZoomLevel, animate: true, setMarker: true);
                }
            }
            catch (OperationCanceledException)
            {
                // do nothing
            }
            finally
            {
                _locateMeButton.Visibility = ViewStates.Visible;
            }
        }

        private async void OnSelectMapImagery(object sender, EventArgs args)
        {
            // Below MinZoomLevel, the user must confirm before selection proceeds; declining
            // leaves the map unchanged.
            if (_googleMap.CameraPosition.Zoom < ImageCaptureMap.MinZoomLevel)
            {
                var confirmed = await _mapControl.ShowSnappingConfirmation();
                if (!confirmed)
                {
                    return;
                }
            }

            _mapControl.SelectMapImagery();
        }

        private void OnMapImagerySelected(object sender, MapImagerySelectedEventArgs args)
        {
            // Models without a tile provider skip the overlays but still switch the map into the
            // selected state below.
            if (args.SelectedMapImageryModel.TileMapImageryProvider != null)
            {
                if (_blankTileOverlay == null)
                {
                    // The blank overlay is added once; each later selection adds a new imagery
                    // overlay on top of the existing ones.
                    var options = new TileOverlayOptions().InvokeTileProvider(new BlankTileProvider(Context));
                    _blankTileOverlay = _googleMap.AddTileOverlay(options);
                }

                _currentImageryTileProvider = new MapImageryTileProvider(
                    Context,
                    args.SelectedMapImageryModel.TileMapImageryProvider)
                { ImageryDate = args.SelectedMapImageryModel.Date };

                var imageOptions = new TileOverlayOptions().InvokeTileProvider(_currentImageryTileProvider);
                _googleMap.AddTileOverlay(imageOptions);
            }

            // Applied when OnMapLoaded fires, which the next line registers.
            _disabledTileLoadingAfterMapHasLoaded = args.SelectedMapImageryModel.DisabledLoadingAdditionalTiles;
            _googleMap.SetOnMapLoadedCallback(this);
            _cancelButton.Visibility = ViewStates.Gone;
            _locateMeButton.Visibility = ViewStates.Invisible;
            _selectMapImageryButton.Visibility = ViewStates.Gone;
            _snapshotButton.Visibility = ViewStates.Visible;

            // The zoom range is limited to what the selected imagery supports.
            _googleMap.SetMinZoomPreference(args.SelectedMapImageryModel.MinZoom);
            _googleMap.SetMaxZoomPreference(args.SelectedMapImageryModel.MaxZoom);
            // The anchor is the current camera target; from now on OnCameraMove keeps the center
            // within 23 m of it.
            _selectedImageryAnchorPoint = new Coordinate(
                _googleMap.CameraPosition.Target.Latitude,
                _googleMap.CameraPosition.Target.Longitude);
            _nearmapWatermarkEnabled = args.SelectedMapImageryModel is NearmapImageryModel;
            SetNearmapWatermark(_nearmapWatermarkEnabled);
        }

        /// <summary>
        /// The event version ignores a null coordinate and always animates.
        /// </summary>
        private void MoveToCoordinate(object sender, MoveToCoordinateEventArgs e)
        {
            if (e.NewCoordinate != null)
            {
                MoveToCoordinate(e.NewCoordinate.Latitude, e.NewCoordinate.Longitude, e.Zoom, true, e.SetMarker);
            }
        }

        /// <summary>
        /// Builds a camera at the target with tilt 0 and the given bearing, or 0.5 degrees when
        /// none is given. With no map yet, the camera call is skipped, and SetMarker also returns
        /// without doing anything.
        /// </summary>
        private void MoveToCoordinate(double lat, double lon, float zoom, bool animate, bool setMarker, float? bearing = null)
        {
            var target = new LatLng(lat, lon);

            var builder = Android.Gms.Maps.Model.CameraPosition.InvokeBuilder();
            builder.Target(target);
            builder.Zoom(zoom);
            builder.Tilt(0);
            if (bearing.HasValue)
            {
                builder.Bearing(bearing.Value);
            }
            else
            {
                builder.Bearing(.5f);
            }

            var cu = CameraUpdateFactory.NewCameraPosition(builder.Build());
            if (animate)
            {
                _googleMap?.AnimateCamera(cu);
            }
            else
            {
                _googleMap?.MoveCamera(cu);
            }

            if (setMarker)
            {
                SetMarker(new LatLng(lat, lon));
            }
        }

        private void SetMarker(LatLng coordinate)
        {
            if (_googleMap == null)
            {
                return;
            }

            // Clear removes everything drawn on the map, so only the new marker remains; a null
            // coordinate just clears.
            _googleMap.Clear();
            if (coordinate == null)
            {
                return;
            }

            _marker = _googleMap.AddMarker(new MarkerOptions().SetPosition(coordinate));
        }

        private void SetNearmapWatermark(bool visible)
        {
            if (_googleMap == null)
            {
                return;
            }

            // The previous watermark is always removed first, so at most one exists, and passing
            // false only removes it.
            _nearmapWatermark?.Remove();

            if (!visible)
            {
                return;
            }

            // An anchor of (1,1) puts the icon's bottom-right corner on the visible region's
            // NearRight point, so it sits in the screen's bottom-right corner at 70% opacity.
            var options = new MarkerOptions()
                .Flat(false)
                .Draggable(false)
                .SetAlpha(.7f)
                .Anchor(1, 1)
                .SetPosition(_googleMap.Projection.VisibleRegion.NearRight)
                .SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.nearmap_watermark));
            _nearmapWatermark = _googleMap.AddMarker(options);
        }

        /// <summary>
        /// Registers this renderer for idle, move and marker-click events; it does nothing before
        /// the map exists.
        /// </summary>
        private void AddCameraListeners()
        {
            if (_googleMap != null)
            {
                _googleMap.SetOnCameraIdleListener(this);
                _googleMap.SetOnCameraMoveListener(this);
                _googleMap.SetOnMarkerClickListener(this);
            }
        }

        /// <summary>
        /// Passing null detaches each listener; OnSnapShot and DestroyView rely on this.
        /// </summary>
        private void RemoveCameraListeners()
        {
            if (_googleMap != null)
            {
                _googleMap.SetOnCameraIdleListener(null);
                _googleMap.SetOnCameraMoveListener(null);
                _googleMap.SetOnMarkerClickListener(null);
            }
        }

        /// <summary>
        /// Sets or clears only the Fullscreen flag and keeps the other system UI flags; a null
        /// window is ignored.
        /// </summary>
        private static void SetFullScreen(Android.Views.Window window, bool enabled)
        {
            if (window == null)
            {
                return;
            }
            var value = (int)window.DecorView.SystemUiVisibility;

            if (enabled)
            {
                // For example, a value that already holds other flags keeps them, with only the
                // Fullscreen bit added.
                value = value | (int)SystemUiFlags.Fullscreen;
            }
            else
            {
                value = value & ~(int)SystemUiFlags.Fullscreen;
            }

            window.DecorView.SystemUiVisibility = (StatusBarVisibility)value;
        }
        #endregion
    }
}
