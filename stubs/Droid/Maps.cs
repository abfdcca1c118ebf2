// Plain stand-in for Google Maps on Android: a map whose camera, projection and visible region
// follow target, zoom and bearing on the Web Mercator model; markers, polylines and tile overlays
// that ask their ITileProvider for the tiles in view; listeners fired as the camera moves and
// settles; and a snapshot of the view's size drawn from the overlays' tiles with SkiaSharp.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;
using Android.Gms.Maps.Model;
using Android.Graphics;
using SkiaSharp;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class GoogleMapOptions : Java.Lang.Object
    {
        /// <summary>
        /// Each option setter here ignores its value and returns the same object, while the Maps
        /// SDK records the setting for the map it creates.
        /// </summary>
        public GoogleMapOptions InvokeMapType(int mapType) => this;
        public GoogleMapOptions InvokeZoomControlsEnabled(bool enabled) => this;
        public GoogleMapOptions InvokeCompassEnabled(bool enabled) => this;
        public GoogleMapOptions InvokeTiltGesturesEnabled(bool enabled) => this;
    }

    /// <summary>
    /// Hosts one map; the map is ready once the fragment has been added to its activity.
    /// </summary>
    public class SupportMapFragment : Android.Support.V4.App.Fragment
    {
        private IOnMapReadyCallback _pending;

        private SupportMapFragment()
        {
            Map = new GoogleMap();
        }

        public GoogleMap Map { get; }

        /// <summary>
        /// The options are ignored, so the new map takes none of the settings they carry.
        /// </summary>
        public static SupportMapFragment NewInstance(GoogleMapOptions options) => new SupportMapFragment();

        /// <summary>
        /// Answers synchronously once the fragment is added, and otherwise keeps only the latest
        /// callback, dropping any earlier one still waiting, while the Maps SDK calls each callback
        /// on the main thread once the map is ready.
        /// </summary>
        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            if (IsAdded)
                callback.OnMapReady(Map);
            else
                _pending = callback;
        }

        protected internal override void OnAttached()
        {
            _pending?.OnMapReady(Map);
            _pending = null;
        }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewCameraPosition(CameraPosition position) => new CameraUpdate(position);
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(CameraPosition position)
        {
            Position = position;
        }

        internal CameraPosition Position { get; }
    }

    public class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeHybrid = 4;
        private const int TileSizeDp = 256;

        private readonly List<Marker> _markers = new List<Marker>();
        private readonly List<Polyline> _polylines = new List<Polyline>();
        private readonly List<TileOverlay> _tileOverlays = new List<TileOverlay>();
        private IOnCameraIdleListener _idleListener;
        private IOnCameraMoveListener _moveListener;
        private IOnMapLoadedCallback _loadedCallback;
        private float _minZoom = 2, _maxZoom = 21;

        internal GoogleMap()
        {
            CameraPosition = new CameraPosition(new LatLng(0, 0), _minZoom, 0, 0);
        }

        public interface ISnapshotReadyCallback { void OnSnapshotReady(Bitmap snapshot); }
        public interface IOnCameraIdleListener { void OnCameraIdle(); }
        public interface IOnCameraMoveListener { void OnCameraMove(); }
        public interface IOnMarkerClickListener { bool OnMarkerClick(Marker marker); }
        public interface IOnMapLoadedCallback { void OnMapLoaded(); }

        public CameraPosition CameraPosition { get; private set; }
        public Projection Projection => new Projection(this);
        public bool IndoorEnabled { get; private set; } = true;
        public IOnMarkerClickListener MarkerClickListener { get; private set; }
        public IReadOnlyList<Marker> Markers => _markers;
        public IReadOnlyList<Polyline> Polylines => _polylines;
        public IReadOnlyList<TileOverlay> TileOverlays => _tileOverlays;

        /// <summary>
        /// The map fills the screen.
        /// </summary>
        public int Width => Resources.System.DisplayMetrics.WidthPixels;
        public int Height => Resources.System.DisplayMetrics.HeightPixels;

        internal double WorldSize(double zoom) => TileSizeDp * Math.Pow(2, zoom) * (int)Resources.System.DisplayMetrics.DensityDpi / 160.0;

        public bool SetIndoorEnabled(bool enabled) => IndoorEnabled = enabled;
        public void SetOnCameraIdleListener(IOnCameraIdleListener listener) => _idleListener = listener;
        public void SetOnCameraMoveListener(IOnCameraMoveListener listener) => _moveListener = listener;
        public void SetOnMarkerClickListener(IOnMarkerClickListener listener) => MarkerClickListener = listener;
        public void SetMinZoomPreference(float zoom) => _minZoom = zoom;
        public void SetMaxZoomPreference(float zoom) => _maxZoom = zoom;

        /// <summary>
        /// The callback runs before this returns, straight after the tile requests, while the Maps
        /// SDK calls it later, once the map has finished rendering.
        /// </summary>
        public void SetOnMapLoadedCallback(IOnMapLoadedCallback callback)
        {
            _loadedCallback = callback;
            LoadTiles();
        }

        public void MoveCamera(CameraUpdate update)
        {
            var position = update.Position;
            var bearing = ((position.Bearing % 360) + 360) % 360;
            CameraPosition = new CameraPosition(position.Target, Math.Clamp(position.Zoom, _minZoom, _maxZoom), position.Tilt, bearing);
            _moveListener?.OnCameraMove();
            LoadTiles();
            _idleListener?.OnCameraIdle();
        }

        /// <summary>
        /// Moves at once: the stand-in draws no frames in between.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);

        public void StopAnimation()
        {
        }

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(options, m => _markers.Remove(m));
            _markers.Add(marker);
            return marker;
        }

        public Polyline AddPolyline(PolylineOptions options)
        {
            var polyline = new Polyline(options, p => _polylines.Remove(p));
            _polylines.Add(polyline);
            return polyline;
        }

        public TileOverlay AddTileOverlay(TileOverlayOptions options)
        {
            var overlay = new TileOverlay(options.TileProvider, o => _tileOverlays.Remove(o));
            _tileOverlays.Add(overlay);
            LoadTiles();
            return overlay;
        }

        public void Clear()
        {
            _markers.Clear();
            _polylines.Clear();
            _tileOverlays.Clear();
        }

        /// <summary>
        /// Asks every overlay for the tiles in view it has not loaded yet, then tells the loaded
        /// callback once.
        /// </summary>
        private void LoadTiles()
        {
            var zoom = (int)Math.Round(CameraPosition.Zoom);
            foreach (var overlay in _tileOverlays.ToArray())
                foreach (var (x, y) in VisibleTiles(zoom))
                    overlay.Load(x, y, zoom);

            var callback = _loadedCallback;
            _loadedCallback = null;
            callback?.OnMapLoaded();
        }

        private IEnumerable<(int x, int y)> VisibleTiles(int zoom)
        {
            var region = Projection.VisibleRegion;
            var corners = new[] { region.FarLeft, region.FarRight, region.NearLeft, region.NearRight }.Select(c => Projection.ToWorld(c, Math.Pow(2, zoom))).ToArray();
            var tiles = 1 << zoom;
            for (var x = (int)Math.Floor(corners.Min(c => c.x)); x <= (int)Math.Floor(corners.Max(c => c.x)); x++)
                for (var y = Math.Max(0, (int)Math.Floor(corners.Min(c => c.y))); y <= Math.Min(tiles - 1, (int)Math.Floor(corners.Max(c => c.y))); y++)
                    yield return (((x % tiles) + tiles) % tiles, y);
        }

        /// <summary>
        /// Draws the overlays' tiles in view, in the order they were added, at the camera's
        /// bearing.
        /// </summary>
        public void Snapshot(ISnapshotReadyCallback callback)
        {
            // Markers, polylines and any base map are left out, unlike the Maps SDK, whose
            // snapshot shows the whole map view.
            var zoom = (int)Math.Round(CameraPosition.Zoom);
            var bitmap = new SKBitmap(Width, Height);
            using (var canvas = new SKCanvas(bitmap))
            {
                canvas.Clear(new SKColor(0xe5, 0xe3, 0xdf));
                var scale = WorldSize(CameraPosition.Zoom) / Math.Pow(2, zoom);
                var centre = Projection.ToWorld(CameraPosition.Target, Math.Pow(2, zoom));
                canvas.Translate(Width / 2f, Height / 2f);
                canvas.RotateDegrees(-CameraPosition.Bearing);
                foreach (var overlay in _tileOverlays)
                    foreach (var (x, y) in VisibleTiles(zoom))
                    {
                        var tile = overlay.Load(x, y, zoom);
                        if (tile?.Data == null)
                            continue;
                        using (var image = SKBitmap.Decode(tile.Data))
                            canvas.DrawBitmap(image, SKRect.Create((float)((x - centre.x) * scale), (float)((y - centre.y) * scale), (float)scale, (float)scale));
                    }
            }
            callback.OnSnapshotReady(new Bitmap(bitmap));
        }
    }

    /// <summary>
    /// Screen pixels to and from positions: the camera target is at the centre of the view, and
    /// the view is turned by the bearing.
    /// </summary>
    public class Projection : Java.Lang.Object
    {
        private readonly GoogleMap _map;

        internal Projection(GoogleMap map)
        {
            _map = map;
        }

        public VisibleRegion VisibleRegion => new VisibleRegion(
            FromScreenLocation(new Point(0, 0)), FromScreenLocation(new Point(_map.Width, 0)),
            FromScreenLocation(new Point(0, _map.Height)), FromScreenLocation(new Point(_map.Width, _map.Height)));

        /// <summary>
        /// Web Mercator position in a world of the given size.
        /// </summary>
        internal static (double x, double y) ToWorld(LatLng position, double worldSize)
        {
            var sinLatitude = Math.Sin(position.Latitude * Math.PI / 180);
            return ((position.Longitude + 180) / 360 * worldSize,
                (0.5 - Math.Log((1 + sinLatitude) / (1 - sinLatitude)) / (4 * Math.PI)) * worldSize);
        }

        /// <summary>
        /// Tilt plays no part in either direction here, so a tilted camera projects as if it were
        /// flat, unlike the Maps SDK.
        /// </summary>
        public LatLng FromScreenLocation(Point point)
        {
            var camera = _map.CameraPosition;
            var worldSize = _map.WorldSize(camera.Zoom);
            var centre = ToWorld(camera.Target, worldSize);
            var bearing = camera.Bearing * Math.PI / 180;
            double dx = point.X - _map.Width / 2.0, dy = point.Y - _map.Height / 2.0;
            var x = centre.x + dx * Math.Cos(bearing) - dy * Math.Sin(bearing);
            var y = centre.y + dx * Math.Sin(bearing) + dy * Math.Cos(bearing);
            var longitude = x / worldSize * 360 - 180;
            var latitude = Math.Atan(Math.Sinh(Math.PI * (1 - 2 * y / worldSize))) * 180 / Math.PI;
            return new LatLng(latitude, ((longitude + 540) % 360) - 180);
        }

        public Point ToScreenLocation(LatLng position)
        {
            var camera = _map.CameraPosition;
            var worldSize = _map.WorldSize(camera.Zoom);
            var centre = ToWorld(camera.Target, worldSize);
            var world = ToWorld(position, worldSize);
            var bearing = camera.Bearing * Math.PI / 180;
            double dx = world.x - centre.x, dy = world.y - centre.y;
            return new Point((int)Math.Round(_map.Width / 2.0 + dx * Math.Cos(bearing) + dy * Math.Sin(bearing)),
                (int)Math.Round(_map.Height / 2.0 - dx * Math.Sin(bearing) + dy * Math.Cos(bearing)));
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        /// <summary>
        /// Values are stored as given, while the Maps SDK clamps latitude to -90..90 and wraps
        /// longitude into -180..180.
        /// </summary>
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class VisibleRegion : Java.Lang.Object
    {
        internal VisibleRegion(LatLng farLeft, LatLng farRight, LatLng nearLeft, LatLng nearRight)
        {
            FarLeft = farLeft;
            FarRight = farRight;
            NearLeft = nearLeft;
            NearRight = nearRight;
        }

        public LatLng FarLeft { get; }
        public LatLng FarRight { get; }
        public LatLng NearLeft { get; }
        public LatLng NearRight { get; }
    }

    public class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing)
        {
            Target = target;
            Zoom = zoom;
            Tilt = tilt;
            Bearing = bearing;
        }

        public LatLng Target { get; }
        public float Zoom { get; }
        public float Tilt { get; }
        public float Bearing { get; }

        public static Builder InvokeBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            private LatLng _target;
            private float _zoom, _tilt, _bearing;

            public Builder Target(LatLng target) { _target = target; return this; }
            public Builder Zoom(float zoom) { _zoom = zoom; return this; }
            public Builder Tilt(float tilt) { _tilt = tilt; return this; }
            public Builder Bearing(float bearing) { _bearing = bearing; return this; }
            public CameraPosition Build() => new CameraPosition(_target, _zoom, _tilt, _bearing);
        }
    }

    public class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBitmap(Bitmap image) => new BitmapDescriptor(image);
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(BitmapFactory.DecodeResource(Resources.System, resourceId));
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public BitmapDescriptor Icon { get; private set; }
        public float AnchorU { get; private set; } = .5f;
        public float AnchorV { get; private set; } = 1;
        public float Alpha { get; private set; } = 1;

        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
        public MarkerOptions Anchor(float u, float v) { AnchorU = u; AnchorV = v; return this; }
        /// <summary>
        /// Flat and Draggable ignore their argument and record nothing, while the Maps SDK stores
        /// both settings on the options.
        /// </summary>
        public MarkerOptions Flat(bool flat) => this;
        public MarkerOptions Draggable(bool draggable) => this;
        public MarkerOptions SetAlpha(float alpha) { Alpha = alpha; return this; }
    }

    public class Marker : Java.Lang.Object
    {
        private readonly Action<Marker> _remove;

        internal Marker(MarkerOptions options, Action<Marker> remove)
        {
            Options = options;
            _remove = remove;
        }

        public MarkerOptions Options { get; }
        public LatLng Position => Options.Position;
        public bool Visible { get; set; } = true;

        public void Remove() => _remove(this);
    }

    public class PolylineOptions : Java.Lang.Object
    {
        public List<LatLng> Points { get; } = new List<LatLng>();

        /// <summary>
        /// Colour, width and z-index are ignored and only the points are kept, while the Maps SDK
        /// keeps each of these settings.
        /// </summary>
        public PolylineOptions InvokeColor(int color) => this;
        public PolylineOptions InvokeWidth(float width) => this;
        public PolylineOptions InvokeZIndex(float zIndex) => this;
        public PolylineOptions Add(LatLng point) { Points.Add(point); return this; }
    }

    public class Polyline : Java.Lang.Object
    {
        private readonly Action<Polyline> _remove;

        internal Polyline(PolylineOptions options, Action<Polyline> remove)
        {
            Options = options;
            _remove = remove;
        }

        public PolylineOptions Options { get; }

        public void Remove() => _remove(this);
    }

    public interface ITileProvider
    {
        Tile GetTile(int x, int y, int zoom);
    }

    public class Tile : Java.Lang.Object
    {
        public Tile(int width, int height, byte[] data)
        {
            Width = width;
            Height = height;
            Data = data;
        }

        public int Width { get; }
        public int Height { get; }
        public byte[] Data { get; }
    }

    public static class TileProvider
    {
        public static Tile NoTile { get; } = new Tile(-1, -1, null);
    }

    public class TileOverlayOptions : Java.Lang.Object
    {
        public ITileProvider TileProvider { get; private set; }

        public TileOverlayOptions InvokeTileProvider(ITileProvider provider) { TileProvider = provider; return this; }
    }

    /// <summary>
    /// Keeps the tiles it has loaded, as the map's tile cache does.
    /// </summary>
    public class TileOverlay : Java.Lang.Object
    {
        private readonly Dictionary<(int, int, int), Tile> _tiles = new Dictionary<(int, int, int), Tile>();
        private readonly Action<TileOverlay> _remove;

        internal TileOverlay(ITileProvider provider, Action<TileOverlay> remove)
        {
            Provider = provider;
            _remove = remove;
        }

        public ITileProvider Provider { get; }
        public IReadOnlyDictionary<(int x, int y, int zoom), Tile> LoadedTiles => _tiles;

        internal Tile Load(int x, int y, int zoom)
        {
            if (!_tiles.TryGetValue((x, y, zoom), out var tile))
                _tiles[(x, y, zoom)] = tile = Provider.GetTile(x, y, zoom);
            return tile;
        }

        public void Remove() => _remove(this);
    }
}
