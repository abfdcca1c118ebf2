// Plain stand-in for the Android support libraries: fragments and their manager, the file
// provider that maps files under the app's declared paths to content URIs, and the floating
// action button.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Android.Content;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        public bool IsAdded { get; internal set; }
        public string Tag { get; internal set; }

        protected internal virtual void OnAttached()
        {
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal List<Fragment> Fragments { get; } = new List<Fragment>();

        public Fragment FindFragmentByTag(string tag) => Fragments.LastOrDefault(f => f.Tag == tag);

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager _manager;
        private readonly List<Fragment> _added = new List<Fragment>();
        private readonly List<Fragment> _removed = new List<Fragment>();

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// This stub ignores containerViewId; the support library puts the fragment's view into
        /// that container.
        /// </summary>
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            fragment.Tag = tag;
            _added.Add(fragment);
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            _removed.Add(fragment);
            return this;
        }

        /// <summary>
        /// Here the transaction is applied at once, removals first, and the call returns the
        /// fragment count; the support library only schedules a commit and returns a back stack id
        /// or a negative number.
        /// </summary>
        public int Commit()
        {
            foreach (var fragment in _removed)
            {
                _manager.Fragments.Remove(fragment);
                fragment.IsAdded = false;
            }
            foreach (var fragment in _added)
            {
                _manager.Fragments.Add(fragment);
                fragment.IsAdded = true;
                fragment.OnAttached();
            }
            return _manager.Fragments.Count;
        }
    }

    public static class ActivityFragmentExtensions
    {
        private static readonly ConditionalWeakTable<Android.App.Activity, FragmentManager> Managers = new ConditionalWeakTable<Android.App.Activity, FragmentManager>();

        /// <summary>
        /// The support fragment manager of the activity.
        /// </summary>
        public static FragmentManager GetFragmentManager(this Android.App.Activity activity) => Managers.GetOrCreateValue(activity);
    }
}

namespace Android.Support.V4.Content
{
    public static class FileProvider
    {
        /// <summary>
        /// Throws unless the authority is one that the app's manifest declares and the file lies
        /// under a root of its paths resource; the URI is the most specific root's name and the
        /// path below it.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            var paths = AndroidManifest.ProviderPaths(authority)
                ?? throw new ArgumentException("Couldn't find meta-data for provider with authority " + authority);
            // Only these three root kinds are read; FileProvider's other kinds, such as
            // external-files-path, are skipped here, so files under them throw.
            var folders = new Dictionary<string, string>
            {
                ["files-path"] = Storage.Root,
                ["cache-path"] = context.CacheDir.Path,
                ["external-path"] = Storage.External
            };
            var match = XElement.Load(paths).Elements()
                .Where(root => folders.ContainsKey(root.Name.LocalName))
                .Select(root => (name: (string)root.Attribute("name"),
                    relative: Path.GetRelativePath(Path.GetFullPath(Path.Combine(folders[root.Name.LocalName], (string)root.Attribute("path"))), file.AbsolutePath)))
                .Where(root => root.relative != ".." && !root.relative.StartsWith(".." + Path.DirectorySeparatorChar) && !Path.IsPathRooted(root.relative))
                .OrderBy(root => root.relative.Length)
                .FirstOrDefault();
            if (match.name == null)
                throw new ArgumentException("Failed to find configured root that contains " + file.AbsolutePath);
            return Android.Net.Uri.Parse($"content://{authority}/{match.name}/{string.Join("/", match.relative.Split(Path.DirectorySeparatorChar).Select(Uri.EscapeDataString))}");
        }
    }
}

namespace Android.Support.Design.Widget
{
    public class FloatingActionButton : Android.Widget.ImageButton
    {
        public FloatingActionButton(Context context) : base(context)
        {
        }
    }
}
