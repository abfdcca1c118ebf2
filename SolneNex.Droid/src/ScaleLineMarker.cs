/*
 * Draws a scale line and an optional text label on a Google Map from a MapScaleLine given in
 * screen pixels, turning each point into a map coordinate through the map's projection at the time
 * of the call. SetMarker clears whatever it drew before, adds a polyline from start to end and,
 * when ShowLabel is set, adds a marker whose icon is a bitmap of the label text.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using SolneNex.Models;
using Google = Android.Gms;
using Point = Android.Graphics.Point;

namespace SolneNex.Droid
{
    public class ScaleLineMarker
    {
        private readonly Google.Maps.GoogleMap _map;
        private readonly Context _currentContext;
        private Android.Gms.Maps.Model.Polyline _line;
        private Android.Gms.Maps.Model.Marker _label;

        public ScaleLineMarker(Context currentContext, Google.Maps.GoogleMap map)
        {
            _map = map;
            _currentContext = currentContext;
        }

        public void RemoveMarker()
        {
            // The null-conditional calls make this do nothing before the first SetMarker.
            _line?.Remove();
            _label?.Remove();
        }

        public void SetMarker(MapScaleLine mapScaleLine)
        {
            RemoveMarker();
            AddLine(mapScaleLine);
            if (mapScaleLine.ShowLabel)
            {
                AddLabel(mapScaleLine);
            }
        }

        private void AddLine(MapScaleLine mapScaleLine)
        {
            var polyOptions = new Google.Maps.Model.PolylineOptions();
            polyOptions.InvokeColor(Color.ParseColor(mapScaleLine.Color).ToArgb());
            polyOptions.InvokeWidth(mapScaleLine.LineHeight);
            // A z-index of 100 draws the line above overlays that have a lower z-index.
            polyOptions.InvokeZIndex(100);
            polyOptions.Add(GetLatLngFromPoint(_map, mapScaleLine.LineStartX, mapScaleLine.LineStartY));
            polyOptions.Add(GetLatLngFromPoint(_map, mapScaleLine.LineEndX, mapScaleLine.LineEndY));
            _line = _map.AddPolyline(polyOptions);
        }

        private void AddLabel(MapScaleLine mapScaleLine)
        {
            var backgroundText = new TextView(_currentContext)
            {
                Text = mapScaleLine.LabelText,
                TextSize = 12,
            };
            Android.Text.TextPaint paint = backgroundText.Paint;
            var bounds = new Rect();
            paint.GetTextBounds(backgroundText.Text, 0, backgroundText.Length(), bounds);
            paint.TextAlign = Paint.Align.Center;
            paint.Color = Color.ParseColor(mapScaleLine.Color);

            // The bitmap is sized to the measured text bounds, so the label has no padding.
            Bitmap bitmap = Bitmap.CreateBitmap(bounds.Width(), bounds.Height(), Bitmap.Config.Argb8888);
            var canvas = new Canvas(bitmap);
            // The text is centred horizontally because TextAlign is Center, and its baseline is
            // raised by bounds.Bottom, the descent below the baseline, so descenders stay inside
            // the bitmap.
            canvas.DrawText(
                backgroundText.Text,
                canvas.Width / 2f,
                canvas.Height - bounds.Bottom,
                paint);

            // An anchor of (0.5, 1) puts the bottom centre of the label bitmap at LabelX, LabelY.
            _label = _map.AddMarker(
                new Google.Maps.Model.MarkerOptions()
                    .SetPosition(GetLatLngFromPoint(_map, mapScaleLine.LabelX, mapScaleLine.LabelY))
                    .SetIcon(Google.Maps.Model.BitmapDescriptorFactory.FromBitmap(bitmap))
                    .Anchor(.5f, 1));
        }

        private static Google.Maps.Model.LatLng GetLatLngFromPoint(Google.Maps.GoogleMap map, int x, int y)
        {
            var point = new Point(x, y);
            return map.Projection.FromScreenLocation(point);
        }
    }
}
