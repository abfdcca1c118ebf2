using System;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FreshMvvm;
using SolneNex.Models;
using SolneNex.Models.MapImagery;
using SolneNex.Services.MapImagery;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SolneNex.Geography
{
    public interface IMapImageScaleFinder
    {
        /// <summary>
        /// Metres per pixel of a map screenshot, or null when no scale line is found in it.
        /// </summary>
        Task<double?> GetScaleAsync(byte[] image);
    }

    public class MoveToCoordinateEventArgs : EventArgs
    {
        public Coordinate NewCoordinate { get; set; }
        public float Zoom { get; set; }
        public bool SetMarker { get; set; }
    }

    /// <summary>
    /// The map on which the user frames a roof and captures it: the platform renderer fills in
    /// the captured image, its corners, zoom and scale.
    /// </summary>
    public class ImageCaptureMap : View
    {
        public const float MinZoomLevel = 18;
        private Task<bool> _saveDialog;

        public event EventHandler<MoveToCoordinateEventArgs> MoveToCoordinate;
        public event EventHandler<MapImagerySelectedEventArgs> MapImagerySelected;
        public event EventHandler Snapshot;
        public event EventHandler SnapshotCancelled;

        public Coordinate AddressCoordinate { get; set; }
        public Coordinate CenterCoordinate { get; set; }
        public Coordinate TopLeftCoordinate { get; set; }
        public Coordinate TopRightCoordinate { get; set; }
        public float ZoomLevel { get; set; }
        public byte[] MapImage { get; set; }
        public double? MetersPerPixel { get; set; }

        public void MoveTo(Coordinate coordinate, float zoom, bool setMarker)
        {
            MoveToCoordinate?.Invoke(this, new MoveToCoordinateEventArgs { NewCoordinate = coordinate, Zoom = zoom, SetMarker = setMarker });
        }

        public void TakeSnapshot()
        {
            Snapshot?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Asks whether to keep the image being captured; the answer is read once it is ready.
        /// </summary>
        public void ShowSaveMapDialog()
        {
            _saveDialog = UserDialogs.Instance.ConfirmAsync("Save this map image?", "Map image", "Save", "Cancel");
        }

        /// <summary>
        /// A declined image is dropped and the user goes on framing.
        /// </summary>
        public async void SnapShotReady()
        {
            if (_saveDialog != null && await _saveDialog)
                return;
            MapImage = null;
            MetersPerPixel = null;
            SnapshotCancelled?.Invoke(this, EventArgs.Empty);
        }

        public void Cancel()
        {
            Navigation.PopAsync();
        }

        /// <summary>
        /// Takes an image of the map made elsewhere, with the scale read from its scale line. With
        /// no image given, the user picks one; a cancelled pick does nothing.
        /// </summary>
        public async void ImportImage(byte[] image = null)
        {
            if (image == null)
            {
                var photo = await MediaPicker.PickPhotoAsync();
                if (photo == null)
                    return;
                image = File.ReadAllBytes(photo.FullPath);
            }

            var scale = await FreshIOC.Container.Resolve<IMapImageScaleFinder>().GetScaleAsync(image);
            if (scale == null)
            {
                await UserDialogs.Instance.AlertAsync("No scale line was found in the image.");
                return;
            }

            MapImage = image;
            MetersPerPixel = scale;
        }

        /// <summary>
        /// Selects the Nearmap imagery for the area in view.
        /// </summary>
        public void SelectMapImagery()
        {
            MapImagerySelected?.Invoke(this, new MapImagerySelectedEventArgs
            {
                SelectedMapImageryModel = new NearmapImageryModel
                {
                    TileMapImageryProvider = FreshIOC.Container.Resolve<NearmapTileMapImageryProvider>(),
                    Date = DateTime.UtcNow.Date,
                    DisabledLoadingAdditionalTiles = false,
                    MinZoom = MinZoomLevel,
                    MaxZoom = 21
                }
            });
        }

        public Task<bool> ShowSnappingConfirmation()
        {
            return UserDialogs.Instance.ConfirmAsync(
                "The imagery will be fixed at the centre of the map. Continue?", "Select imagery", "Continue", "Cancel");
        }
    }
}
