using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics;
using FreshMvvm;
using SolneNex.Factories.Interfaces;
using SolneNex.Geography;
using SolneNex.Models;
using Color = Android.Graphics.Color;
using Point = Android.Graphics.Point;

namespace SolneNex.Droid.Geography
{
    /// <summary>
    /// Finds the scale line the app draws on the map inside a screenshot and turns its pixel length
    /// into meters per pixel.
    /// </summary>
    public class MapImageScaleFinder : IMapImageScaleFinder
    {
        private readonly IMapScaleLineFactory _mapScaleLineFactory;

        public MapImageScaleFinder()
        {
            _mapScaleLineFactory = FreshIOC.Container.Resolve<IMapScaleLineFactory>();
        }

        /// <summary>
        /// Returns null when the image is null, empty or not an image, the line is not found, or its
        /// length cannot be measured. Runs synchronously; the Task is already completed.
        /// </summary>
        public Task<double?> GetScaleAsync(byte[] image)
        {
            if (image == null || image.Length == 0)
            {
                return Task.FromResult<double?>(null);
            }
            
            double? mapImageryScale = null;
            // decode image here
            using (Bitmap bitmap = BitmapFactory.DecodeByteArray(image, 0, image.Length))
            {
                if (bitmap == null)
                {
                    return Task.FromResult<double?>(null);
                }

                // The factory is given the bitmap's density and width, so the expected start point
                // and real-world length match this screenshot.
                MapScaleLine mapScaleLine = _mapScaleLineFactory.Create(bitmap.Density, bitmap.Width);
                Color color = Color.ParseColor(mapScaleLine.Color);
                var tryHereFirst = new Point(mapScaleLine.LineStartX, mapScaleLine.LineStartY);
                Point point = FindPointWithColor(bitmap, color, tryHereFirst);

                if (point == null)
                {
                    return Task.FromResult<double?>(null);
                }
                // start at the left of this line and work out the width by looking for the first and last pixels with this color.
                int? lineLength = FindLineLengthInPixels(bitmap, color, point.Y);
                if (!lineLength.HasValue)
                {
                    return Task.FromResult<double?>(null);
                }

                // Now compare the length in pixels to the length in real time, and apply the scale.
                const double feetInMeter = 3.28084;
                // Example: a 500 ft line is 500 / 3.28084 ≈ 152.4 m; at 200 px that gives about
                // 0.762 meters per pixel.
                double metersLineIsSupposedToBe = mapScaleLine.LineLengthInFeet / feetInMeter;

                // Guards the division; FindLineLengthInPixels already returns null for lengths of
                // 1 or less.
                if (lineLength.Value > 0)
                {
                    mapImageryScale = metersLineIsSupposedToBe / lineLength.Value;
                }
            }

            return Task.FromResult(mapImageryScale);
        }

        /// <summary>
        /// Checks the expected start point first, then steps diagonally by 2 from the top-left
        /// corner. Only pixels where x equals y are tested, so a line off that diagonal is missed.
        /// Returns null when nothing matches.
        /// </summary>
        private static Point FindPointWithColor(Bitmap bitmap, Color color, Point tryHereFirst)
        {
            if (tryHereFirst != null)
            {
                Color pixelColor = GetPixelColor(bitmap, tryHereFirst);
                if (AreColorsCloseEnoughToBeTheSame(color, pixelColor))
                {
                    return tryHereFirst;
                }
            }

            var point = new Point(0, 0);
            while (true)
            {
                if (point.X >= bitmap.Width || point.Y >= bitmap.Height)
                {
                    point = null;
                    break;
                }

                if (AreColorsCloseEnoughToBeTheSame(GetPixelColor(bitmap, point), color))
                {
                    break;
                }
                point.X = point.X + 2;
                point.Y = point.Y + 2;
            }

            return point;
        }
        
        // Give this y coordinate, find the extents of the line.
        private static int? FindLineLengthInPixels(Bitmap bitmap, Color color, int yCoordinate)
        {
            // A row of 0 is treated as not found.
            if (yCoordinate == 0)
            {
                return null;
            }

            // Go on the y coordinate given and go left to right and find the line. 
            // Put these in a dictionary. dictionary key = x value, value = color at point. Then look at the keys and find extents of line.
            var pixelsByX = new System.Collections.Generic.Dictionary<int, Color>();
            for (var x = 0; x < bitmap.Width; x++)
            {
                // Alpha is dropped here, so every sampled color is fully opaque.
                Color pixelColor = GetPixelColor(bitmap.GetPixel(x, yCoordinate));
                pixelsByX.Add(x, pixelColor);
            }

            var firstPixel = pixelsByX.FirstOrDefault(pixel => AreColorsCloseEnoughToBeTheSame(color, pixel.Value));
            var lastPixel = pixelsByX.LastOrDefault(pixel => AreColorsCloseEnoughToBeTheSame(color, pixel.Value));
            // A match at x 0 is rejected, and FirstOrDefault gives key 0 when nothing matches, so
            // this covers both a missing line and one touching the left edge.
            if (firstPixel.Key == 0 || lastPixel.Key == 0)
            {
                return null;
            }

            // Keys run only up to Width - 1, so this check never rejects anything.
            if ((firstPixel.Key == bitmap.Width) || (lastPixel.Key == bitmap.Width))
            {
                return null;
            }

            // Include both first and last pixel in calculation... "1-100" is 100 length, not 99.
            int lineLength = lastPixel.Key - firstPixel.Key + 1;

            // One doesn't count if it's not drawn long horizontally. 
            if (lineLength <= 1)
            {
                return null;
            }

            return lineLength;
        }

        private static Color GetPixelColor(Bitmap bitmap, Point point)
        {
            return GetPixelColor(bitmap.GetPixel(point.X, point.Y));
        }
        
        /// <summary>
        /// Rebuilds the color from red, green and blue only, giving alpha 255, so comparisons do
        /// not depend on pixel transparency.
        /// </summary>
        private static Color GetPixelColor(int pixel)
        {
            int red = Color.GetRedComponent(pixel);
            int green = Color.GetGreenComponent(pixel);
            int blue = Color.GetBlueComponent(pixel);
            return Color.Rgb(red, green, blue);
        }
        
        /// <summary>
        /// Each channel, alpha included, may differ by at most 1, which allows for small rounding
        /// in the screenshot colors.
        /// </summary>
        private static bool AreColorsCloseEnoughToBeTheSame(Color color1, Color color2)
        {
            if (CloseEnough(color1.R, color2.R, 1) == false)
            {
                return false;
            }
            if (CloseEnough(color1.G, color2.G, 1) == false)
            {
                return false;
            }
            if (CloseEnough(color1.B, color2.B, 1) == false)
            {
                return false;
            }
            if (CloseEnough(color1.A, color2.A, 1) == false)
            {
                return false;
            }
            return true;
        }
        
        private static bool CloseEnough(int value1, int value2, int tolerance)
        {
            return (Math.Abs(value1 - value2) <= tolerance);
        }
    }
}
