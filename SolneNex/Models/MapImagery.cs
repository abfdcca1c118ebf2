using System;
using SolneNex.Services.MapImagery.Interfaces;

namespace SolneNex.Models.MapImagery
{
    /// <summary>
    /// Imagery the user can frame the roof on, and the zoom range it is served at.
    /// </summary>
    public class MapImageryModel
    {
        public ITileMapImageryProvider TileMapImageryProvider { get; set; }
        public DateTime? Date { get; set; }
        public bool DisabledLoadingAdditionalTiles { get; set; }
        public float MinZoom { get; set; }
        public float MaxZoom { get; set; }
    }

    public class NearmapImageryModel : MapImageryModel
    {
    }

    public class MapImagerySelectedEventArgs : EventArgs
    {
        public MapImageryModel SelectedMapImageryModel { get; set; }
    }
}
