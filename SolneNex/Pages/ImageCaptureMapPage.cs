using System.Globalization;
using SolneNex.Geography;
using SolneNex.Models;
using Xamarin.Forms;

namespace SolneNex.Pages
{
    /// <summary>
    /// Frames a roof on the map; its init data is the address as "latitude,longitude".
    /// </summary>
    public class ImageCaptureMapPage : ContentPage
    {
        public ImageCaptureMapPage(string initData)
        {
            Title = "Capture roof";
            var parts = initData?.Split(',');
            Map = new ImageCaptureMap
            {
                AddressCoordinate = parts?.Length == 2
                    ? new Coordinate(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture))
                    : null
            };
            Content = Map;
        }

        public ImageCaptureMap Map { get; }
    }
}
