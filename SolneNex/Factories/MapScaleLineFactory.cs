using System;
using SolneNex.Factories.Interfaces;
using SolneNex.Helpers;
using SolneNex.Models;

namespace SolneNex.Factories.Interfaces
{
    public interface IMapScaleLineFactory
    {
        MapScaleLine Create(int density, int widthPixels);
        MapScaleLine Create(int density, int widthPixels, Coordinate topLeft, Coordinate topRight);
    }
}

namespace SolneNex.Factories
{
    /// <summary>
    /// The line always stands for the same length, starts at the same place near the top left of
    /// the map and has one colour, so it can be found again in a screenshot; only its length in
    /// pixels follows the map's scale.
    /// </summary>
    public class MapScaleLineFactory : IMapScaleLineFactory
    {
        public const double LineLengthInFeet = 100;
        private const string LineColor = "#FFD600";
        private const double FeetPerMeter = 3.28084;

        /// <summary>
        /// Where the line starts, its colour and length, for a screen of this density and width.
        /// </summary>
        public MapScaleLine Create(int density, int widthPixels)
        {
            int Pixels(double dp) => (int)Math.Round(dp * density / 160.0);
            return new MapScaleLine
            {
                LineStartX = Pixels(16),
                LineStartY = Pixels(96),
                LineEndX = Pixels(16),
                LineEndY = Pixels(96),
                LineHeight = Pixels(4),
                Color = LineColor,
                LineLengthInFeet = LineLengthInFeet,
                LabelText = $"{LineLengthInFeet:0} ft"
            };
        }

        /// <summary>
        /// The line spans the pixels that the length covers at the scale of the visible top edge,
        /// with its label centred above it.
        /// </summary>
        public MapScaleLine Create(int density, int widthPixels, Coordinate topLeft, Coordinate topRight)
        {
            var line = Create(density, widthPixels);
            var metersPerPixel = MapScale.GetMetersPerPixel(widthPixels, topLeft, topRight);
            line.LineEndX = line.LineStartX + (int)Math.Round(LineLengthInFeet / FeetPerMeter / metersPerPixel);
            line.LabelX = (line.LineStartX + line.LineEndX) / 2;
            line.LabelY = line.LineStartY - (int)Math.Round(6.0 * density / 160);
            line.ShowLabel = true;
            return line;
        }
    }
}
