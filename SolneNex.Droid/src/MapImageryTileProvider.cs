/*
 * Supplies 256-pixel map tiles to a Google Maps tile overlay by fetching image bytes from the
 * injected imagery provider for each x, y, zoom and the optional ImageryDate. When Disabled is
 * set, every request gets one blank tile that is decoded from a drawable once and cached in
 * _blankTile.
 */
using System;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Gms.Maps.Model;
using SolneNex.Services.MapImagery.Interfaces;
using Java.Lang;
using Object = Java.Lang.Object;
using R = SolneNex.Droid.Resource;

namespace SolneNex.Droid
{
    public class MapImageryTileProvider : Object, ITileProvider
    {
        private readonly ITileMapImageryProvider _tileMapImageryProvider;
        private readonly Context _context;
        private Tile _blankTile;
        public DateTime? ImageryDate { get; set; }
        
        public bool Disabled { get; set; }

        public MapImageryTileProvider(Context context, ITileMapImageryProvider tileMapImageryProvider)
        {
            _context = context;
            _tileMapImageryProvider = tileMapImageryProvider;
        }

        public Tile GetTile(int x, int y, int zoom)
        {
            if (Disabled)
            {
                return GetBlankTile();
            }

            // GetTile is synchronous, so the async fetch is blocked on here and the calling thread
            // waits until the bytes arrive.
            byte[] tileImage = _tileMapImageryProvider.GetTileAsync(x, y, zoom, ImageryDate).GetAwaiter().GetResult();
            if (tileImage == null || tileImage.Length == 0)
            {
                return TileProvider.NoTile;
            }
            return new Tile(256, 256, tileImage);
        }
        
        //  Looks better than the transparent or noimage tiles Google provides. 
        private Tile GetBlankTile()
        {
            if (_blankTile != null)
            {
                return _blankTile;
            }

            using (var blankImage = BitmapFactory.DecodeResource(_context.Resources, R.Drawable.BlankTile))
            {
                using (var stream = new MemoryStream())
                {
                    // PNG is lossless, so the quality argument of 0 is ignored.
                    blankImage.Compress(Bitmap.CompressFormat.Png, 0, stream);
                    _blankTile = new Tile(256, 256, stream.ToArray());
                }
            }

            return _blankTile;
        }
    }
}
