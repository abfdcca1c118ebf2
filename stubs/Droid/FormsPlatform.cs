// Plain stand-in for Xamarin.Forms' Android platform: Forms.Init setting Device.PlatformServices
// and registering the ExportRenderer attributes, the activity that loads the application and
// forwards its lifecycle, and renderers made for the registered elements of the page tree.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static bool IsInitialized { get; private set; }
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices();
            // The idiom is always Phone in this stub, unlike Xamarin.Forms on Android, which picks
            // Tablet on devices with a wide enough screen.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            // Only ExportRenderer attributes are registered here; Xamarin.Forms on Android also
            // registers its cell and image source handler attributes.
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }

        private class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>
        /// The stand-in has no separate UI thread: work posted to it runs at once.
        /// </summary>
        private class AndroidPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// Always Light in this stub, unlike Xamarin.Forms on Android, which follows the
            /// device's night mode setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => new TimerTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size == NamedSize.Large ? 22 : size == NamedSize.Small ? 12 : 14;
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
            /// <summary>
            /// Throws in this stub, unlike Xamarin.Forms on Android, which returns the app's
            /// isolated storage.
            /// </summary>
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => Context.StartActivity(new Intent(Intent.ActionView).SetDataAndType(Android.Net.Uri.Parse(uri.ToString()), null));
            public void QuitApplication() => (Context as Android.App.Activity)?.Finish();
            /// <summary>
            /// An empty size in this stub, unlike Xamarin.Forms on Android, which measures the
            /// native view within the constraints.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => { if (!callback()) timer.Dispose(); }, null, interval, interval);
            }
        }

        private class TimerTicker : Ticker
        {
            private Timer _timer;

            protected override void EnableTimer() => _timer = new Timer(_ => SendSignals(), null, 16, 16);
            protected override void DisableTimer() => _timer?.Dispose();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    /// <summary>
    /// Makes a renderer, with the activity as its context, for each element of the page tree whose
    /// type has one registered, and disposes it when the element leaves the tree.
    /// </summary>
    public static class Platform
    {
        private static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> Renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        public static IVisualElementRenderer GetRenderer(VisualElement element) => Renderers.TryGetValue(element, out var renderer) ? renderer : null;

        internal static void Render(Context context, Element element)
        {
            if (element is VisualElement visual && GetRenderer(visual) == null)
            {
                var type = Registrar.Registered.GetHandlerType(visual.GetType());
                if (type != null)
                {
                    var renderer = (IVisualElementRenderer)Activator.CreateInstance(type, context);
                    Renderers.Add(visual, renderer);
                    renderer.SetElement(visual);
                }
            }

            foreach (var child in ((IElementController)element).LogicalChildren.ToArray())
                Render(context, child);
        }

        internal static void Remove(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren.ToArray())
                Remove(child);
            if (element is VisualElement visual && GetRenderer(visual) is Java.Lang.Object renderer)
            {
                Renderers.Remove(visual);
                renderer.Dispose();
            }
        }
    }

    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>
        /// A fixed height in this stub, unlike Xamarin.Forms on Android, which reads the system's
        /// status bar height resource.
        /// </summary>
        private int _statusBarHeight = 72;
        private Application _application;
        private bool _paused;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        internal int StatusBarHeight => _statusBarHeight;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (ToolbarResource != 0)
                LayoutInflater.Inflate(ToolbarResource, null, false);
            if (TabLayoutResource != 0)
                LayoutInflater.Inflate(TabLayoutResource, null, false);
        }

        protected void LoadApplication(Application application)
        {
            _application = application;
            application.PropertyChanging += (sender, e) => { if (e.PropertyName == nameof(Application.MainPage) && application.MainPage != null) Platform.Remove(application.MainPage); };
            application.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(Application.MainPage)) Platform.Render(this, application.MainPage); };
            application.DescendantAdded += (sender, e) => Platform.Render(this, e.Element);
            application.DescendantRemoved += (sender, e) => Platform.Remove(e.Element);
            Platform.Render(this, application);
            application.SendStart();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_paused)
                _application?.SendResume();
            _paused = false;
        }

        protected override void OnPause()
        {
            _application?.SendSleep();
            _paused = true;
            base.OnPause();
        }

        /// <summary>
        /// The page gets the back button first; when it does not handle it, the activity finishes.
        /// </summary>
        public override void OnBackPressed()
        {
            if (_application?.MainPage?.SendBackButtonPressed() == true)
                return;
            base.OnBackPressed();
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.ViewGroup, IVisualElementRenderer, IRegisterable
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TView Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }
    }

    public class ViewRenderer : ViewRenderer<View, global::Android.Views.View>
    {
        public ViewRenderer(Context context) : base(context)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    /// <summary>
    /// Lays out a master and a detail container, each padded below the status bar.
    /// </summary>
    public class MasterDetailPageRenderer : global::Android.Views.ViewGroup, IVisualElementRenderer, IRegisterable
    {
        public MasterDetailPageRenderer(Context context) : base(context)
        {
        }

        public VisualElement Element { get; private set; }

        public void SetElement(VisualElement element)
        {
            Element = element;
            var topPadding = (Context as FormsAppCompatActivity)?.StatusBarHeight ?? 0;
            AddView(new MasterDetailContainer(Context) { TopPadding = topPadding });
            AddView(new MasterDetailContainer(Context) { TopPadding = topPadding });
        }
    }

    public class MasterDetailContainer : global::Android.Views.ViewGroup
    {
        public MasterDetailContainer(Context context) : base(context)
        {
        }

        public int TopPadding { get; set; }
    }
}
