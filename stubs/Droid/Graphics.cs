// Plain stand-in for Android.Graphics, handing the pixels on to SkiaSharp: bitmaps that really
// decode, read pixels and encode, a canvas that draws text, colours, points and rectangles.
using System;
using System.IO;
using Android.Content.Res;
using SkiaSharp;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        public enum Config
        {
            Argb8888
        }

        public enum CompressFormat
        {
            Jpeg,
            Png
        }

        internal Bitmap(SKBitmap bitmap)
        {
            Native = bitmap;
        }

        internal SKBitmap Native { get; }
        public int Width => Native.Width;
        public int Height => Native.Height;
        public int Density => (int)Resources.System.DisplayMetrics.DensityDpi;

        /// <summary>
        /// The config argument is ignored here, while Android sets the bitmap's pixel format from
        /// it.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0)
                throw new ArgumentException("width and height must be > 0");
            return new Bitmap(new SKBitmap(new SKImageInfo(width, height, SKColorType.Bgra8888, SKAlphaType.Premul)));
        }

        public int GetPixel(int x, int y) => (int)(uint)Native.GetPixel(x, y);

        /// <summary>
        /// Gives true whenever no exception is thrown, while Android returns false when the bitmap
        /// could not be compressed.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using (var data = Native.Encode(format == CompressFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg, quality))
                data.SaveTo(stream);
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            Native.Dispose();
            base.Dispose(disposing);
        }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// Null when the bytes are not an image.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var bitmap = SKBitmap.Decode(new System.IO.MemoryStream(data, offset, length));
            return bitmap == null ? null : new Bitmap(bitmap);
        }

        /// <summary>
        /// The resources argument is ignored here and the file is found through the static
        /// Resources.GetPath, while Android decodes from the Resources object passed in.
        /// </summary>
        public static Bitmap DecodeResource(Resources resources, int id)
        {
            return new Bitmap(SKBitmap.Decode(Resources.GetPath("Drawable", id)));
        }
    }

    public class Canvas : Java.Lang.Object
    {
        private readonly SKCanvas _canvas;

        public Canvas(Bitmap bitmap)
        {
            _canvas = new SKCanvas(bitmap.Native);
            Width = bitmap.Width;
            Height = bitmap.Height;
        }

        public int Width { get; }
        public int Height { get; }

        public void DrawText(string text, float x, float y, Paint paint)
        {
            using (var font = paint.Font)
            using (var skPaint = new SKPaint { Color = (SKColor)(uint)paint.Color.ToArgb(), IsAntialias = true })
                _canvas.DrawText(text, x, y, (SKTextAlign)paint.TextAlign, font, skPaint);
            _canvas.Flush();
        }
    }

    public class Paint : Java.Lang.Object
    {
        public enum Align
        {
            Left = SKTextAlign.Left,
            Center = SKTextAlign.Center,
            Right = SKTextAlign.Right
        }

        public Align TextAlign { get; set; }
        public Color Color { get; set; } = Color.Black;
        public float TextSize { get; set; } = 12;
        internal SKFont Font => new SKFont(SKTypeface.Default, TextSize);

        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            SKRect measured;
            using (var font = Font)
                font.MeasureText(text.Substring(start, end - start), out measured);
            bounds.Left = (int)Math.Floor(measured.Left);
            bounds.Top = (int)Math.Floor(measured.Top);
            bounds.Right = (int)Math.Ceiling(measured.Right);
            bounds.Bottom = (int)Math.Ceiling(measured.Bottom);
        }
    }

    public struct Color
    {
        public Color(int argb)
        {
            A = (byte)(argb >> 24);
            R = (byte)(argb >> 16);
            G = (byte)(argb >> 8);
            B = (byte)argb;
        }

        public static Color Black => new Color(unchecked((int)0xff000000));

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

        /// <summary>
        /// Takes #RRGGBB or #AARRGGBB.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            // Only hex forms are taken here, so a colour name such as red or blue throws, while
            // Android's parseColor also accepts a set of colour names.
            if (colorString == null || colorString[0] != '#' || (colorString.Length != 7 && colorString.Length != 9))
                throw new ArgumentException("Unknown color");
            var value = Convert.ToUInt32(colorString.Substring(1), 16);
            return new Color((int)(colorString.Length == 7 ? value | 0xff000000 : value));
        }

        public static int GetRedComponent(int color) => (color >> 16) & 0xff;
        public static int GetGreenComponent(int color) => (color >> 8) & 0xff;
        public static int GetBlueComponent(int color) => color & 0xff;
        public static Color Rgb(int red, int green, int blue) => new Color(unchecked((int)0xff000000) | (red << 16) | (green << 8) | blue);
    }

    public class Point : Java.Lang.Object
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
    }
}
