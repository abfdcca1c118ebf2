using System;
using System.Threading;
using System.Threading.Tasks;
using FreshMvvm;
using SignInStandIn;
using SolneNex.Models;
using SolneNex.Pages;
using SolneNex.Platform;

namespace SolneNex
{
    /// <summary>
    /// The way in for UI tests: they sign in, travel to pages, import images and set flags through
    /// it, and read whether the app is still navigating.
    /// </summary>
    public interface ISneakyBackdoor
    {
        bool IsNavigating { get; }
        string FastTravelInitData { get; set; }
        AppVersionStatus AppVersionStatus { get; set; }
        bool UseAppVersionStatus { get; set; }
        bool StartUpCheckDone { get; set; }
        void FastTravelTo(string page);
        void PushNavigationAction();
        void PopNavigationAction();
        Task AuthenticateAsync(string credentials);
        void ImportImage(byte[] image);
        void SetEstimatingFeatureEnabled(bool enabled);
    }

    public class SneakyBackdoor : ISneakyBackdoor
    {
        private int _navigationActions;

        public bool IsNavigating => Volatile.Read(ref _navigationActions) > 0;
        public string FastTravelInitData { get; set; }
        public AppVersionStatus AppVersionStatus { get; set; }
        public bool UseAppVersionStatus { get; set; }
        public bool StartUpCheckDone { get; set; }

        public void PushNavigationAction() => Interlocked.Increment(ref _navigationActions);
        public void PopNavigationAction() => Interlocked.Decrement(ref _navigationActions);

        /// <summary>
        /// An unknown page name throws before anything moves; a blocked build goes nowhere.
        /// </summary>
        public void FastTravelTo(string page)
        {
            if (App.Instance.IsExpired)
                return;
            if (page == "MainPage")
            {
                App.Instance.LoadMainPage();
                return;
            }

            var target = App.Instance.CreatePage(page, FastTravelInitData);
            PushNavigationAction();
            App.Instance.Navigation.PushAsync(target).ContinueWith(_ => PopNavigationAction());
        }

        /// <summary>
        /// Credentials are "username:password"; a refused sign-in throws and nothing is kept.
        /// </summary>
        public async Task AuthenticateAsync(string credentials)
        {
            var separator = credentials?.IndexOf(':') ?? -1;
            var username = separator < 0 ? credentials : credentials.Substring(0, separator);
            var password = separator < 0 ? null : credentials.Substring(separator + 1);
            if (!await SignInService.SignInAsync(username, password))
                throw new UnauthorizedAccessException("Sign-in refused");
            FreshIOC.Container.Resolve<IAccountStore>().SaveCredentials(username, password);
        }

        /// <summary>
        /// Goes to the map capture screen when it is not showing, and imports the image there.
        /// </summary>
        public void ImportImage(byte[] image)
        {
            if (App.Instance.IsExpired)
                return;
            if (!(App.Instance.CurrentPage is ImageCaptureMapPage mapPage))
            {
                FastTravelTo(nameof(ImageCaptureMapPage));
                mapPage = (ImageCaptureMapPage)App.Instance.CurrentPage;
            }
            mapPage.Map.ImportImage(image);
        }

        public void SetEstimatingFeatureEnabled(bool enabled)
        {
            FeatureFlags.EstimatingEnabled = enabled;
        }
    }
}
