/*
 * Supplies one blank image for every map tile request. The first GetTile call decodes a drawable
 * resource, re-encodes it as PNG bytes and caches the result as a Tile; each later call returns
 * that same cached instance whatever the x, y or zoom. Dispose releases the cached tile before
 * disposing the Java base object.
 */
using System;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Gms.Maps.Model;

using JavaObject = Java.Lang.Object;

namespace SolneNex.Droid.Geography
{
    public class BlankTileProvider : JavaObject, ITileProvider
    {
        private readonly Context _context;
        private Tile _blankTile;

        public BlankTileProvider(Context context)
        {
            _context = context;
        }

        public Tile GetTile(int x, int y, int zoom)
        {
            if (_blankTile != null)
            {
                return _blankTile;
            }
            using (var bitmap = BitmapFactory.DecodeResource(_context.Resources, Resource.Drawable.blank_tile))
            using (var stream = new MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Png, 0, stream);
                // The tile is always declared as 256×256, whatever size the decoded bitmap has.
                _blankTile = new Tile(256, 256, stream.ToArray());
            }
            return _blankTile;
        }

        protected override void Dispose(bool disposing)
        {
            _blankTile?.Dispose();
            base.Dispose(disposing);
        }
    }
}
