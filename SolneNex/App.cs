/*
 * Sets up the Xamarin.Forms app. It registers services in the FreshMvvm container, shows a sign-in
 * placeholder and, on start, checks this build's version status before the main pages may load.
 * One HttpClient, made on first use, backs every HAL client the factory creates. An expired or
 * unreadable status replaces the main page with a notice and sets IsExpired, which LoadMainPage
 * checks so that the notice stays. CreatePage builds a page from its class name, as FastTravelTo
 * does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FreshMvvm;
using Hali.Pcl;
using PrivoFen.Api.Client;
using PrivoFen.Api.Client.ApiClients;
using PrivoFen.Api.Client.Builders;
using SolneNex.Factories;
using SolneNex.Factories.Interfaces;
using SolneNex.Models;
using SolneNex.Pages;
using SolneNex.Platform;
using SolneNex.Wrappers;
using SolneNex.Wrappers.Interfaces;
using Xamarin.Forms;

namespace SolneNex
{
    public class App : Application
    {
        /// <summary>
        /// The API's address is the PRIVOFEN_API_URL setting.
        /// </summary>
        private static readonly Lazy<HttpClient> Http = new Lazy<HttpClient>(() =>
            new HttpClient { BaseAddress = new Uri((Environment.GetEnvironmentVariable("PRIVOFEN_API_URL") ?? "http://127.0.0.1:5080").TrimEnd('/') + "/") });

        /// <summary>
        /// Instance is set before anything else, so the static App.Instance used by SneakyBackdoor
        /// points at this app.
        /// </summary>
        public App()
        {
            Instance = this;
            FreshIOC.Container.Register<ISneakyBackdoor, SneakyBackdoor>();
            FreshIOC.Container.Register<IMapScaleLineFactory, MapScaleLineFactory>();
            FreshIOC.Container.Register<ICrossPermissionsWrapper, CrossPermissionsWrapper>();
            // A placeholder until LoadMainPage swaps in the menu layout or the status check swaps
            // in a blocking notice.
            MainPage = new NavigationPage(new ContentPage { Title = "Sign in" });
        }

        public static App Instance { get; private set; }
        public static HttpClient HttpClient => Http.Value;
        /// <summary>
        /// Every client it creates shares the single HttpClient and logs failed requests as
        /// warnings that carry the request address.
        /// </summary>
        public static IHalClientFactory HalClientFactory { get; } = new AppHalClientFactory();

        /// <summary>
        /// Once a check finds this build expired, or can't read its status, it stays blocked.
        /// </summary>
        public bool IsExpired { get; private set; }

        /// <summary>
        /// In the menu layout, pushes go to the detail page's stack; any other MainPage uses its
        /// own stack.
        /// </summary>
        public INavigation Navigation => (MainPage as MasterDetailPage)?.Detail.Navigation ?? MainPage.Navigation;
        /// <summary>
        /// The top of that stack, or null when the stack is empty.
        /// </summary>
        public Page CurrentPage => Navigation.NavigationStack.LastOrDefault();

        protected override void OnStart()
        {
            // Not awaited, so OnStart returns at once, and StartUpCheckDone shows when the check
            // has finished.
            _ = AppVersionStatusCheckAsync();
        }

        public void LoadMainPage()
        {
            // A blocked build keeps its notice page instead of the menu layout.
            if (IsExpired)
                return;
            MainPage = new MasterDetailPage
            {
                Master = new ContentPage { Title = "Menu" },
                Detail = new NavigationPage(new ContentPage { Title = "Projects" })
            };
        }

        public Page CreatePage(string name, string initData)
        {
            // Looks only at types in the namespace of ImageCaptureMapPage, matched by exact class
            // name. The type needs a constructor that takes one string, and initData is passed to
            // it.
            var type = typeof(App).Assembly.GetTypes().FirstOrDefault(t => t.Namespace == typeof(ImageCaptureMapPage).Namespace && t.Name == name);
            if (type == null)
                throw new ArgumentException("No page named " + name, nameof(name));
            return (Page)Activator.CreateInstance(type, initData);
        }

        /// <summary>
        /// Tells the user to update a deprecated build, blocks an expired one or one whose status
        /// can't be read, and marks the start-up check done.
        /// </summary>
        public async Task AppVersionStatusCheckAsync()
        {
            var backdoor = FreshIOC.Container.Resolve<ISneakyBackdoor>();
            var appVersion = FreshIOC.Container.Resolve<IAppVersion>();
            // When the test hook's UseAppVersionStatus is set, its AppVersionStatus is used and
            // the API is not asked.
            var status = backdoor.UseAppVersionStatus ? backdoor.AppVersionStatus : await GetAppVersionStatusAsync(appVersion);

            // Deprecated only warns, and the app carries on.
            if (status == AppVersionStatus.Deprecated)
                await UserDialogs.Instance.AlertAsync($"This version is out of date. Please update from {appVersion.AppStoreName}.", "Update available");

            // Unknown is treated like Expired, so a failed lookup blocks the build too.
            if (status == AppVersionStatus.Expired || status == AppVersionStatus.Unknown)
            {
                IsExpired = true;
                MainPage = new ContentPage
                {
                    Title = "Update required",
                    Content = new Label
                    {
                        Text = status == AppVersionStatus.Expired
                            ? $"This version has expired. Please update from {appVersion.AppStoreName}."
                            : $"This version could not be checked. Please check your connection or update from {appVersion.AppStoreName}."
                    }
                };
            }

            // Set whatever the status was, but not reached if the lookup or the alert throws.
            backdoor.StartUpCheckDone = true;
        }

        private static async Task<AppVersionStatus> GetAppVersionStatusAsync(IAppVersion appVersion)
        {
            var response = await new AppVersionStatusClient(HalClientFactory, new QueryStringBuilderFactory()).GetAsync(appVersion.Platform, appVersion.GetVersion());
            var resource = response?.HalResource;
            if (resource == null)
                return AppVersionStatus.Unknown;
            // Expired is checked before Depreciated, and with neither set the build is Current.
            return resource.Expired ? AppVersionStatus.Expired : resource.Depreciated ? AppVersionStatus.Deprecated : AppVersionStatus.Current;
        }

        private class AppHalClientFactory : IHalClientFactory
        {
            /// <summary>
            /// Makes a new HalClient on each call, and each logs its failures through the device
            /// log resolved at that moment.
            /// </summary>
            public IHalClient Create() => new Hali.Pcl.HalClient(HttpClient, new Dictionary<string, Type>(),
                (exception, uri) => FreshIOC.Container.Resolve<IDeviceLog>().LogWarn($"{uri}: {exception.Message}"));
        }
    }
}
