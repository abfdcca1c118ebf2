// Plain stand-in for Android's views and widgets: a view tree with ids, tags, visibility, click
// and touch listeners, layouts inflated from the app's Resources/layout XML, windows and toasts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Cancel = 3
    }

    [Flags]
    public enum SystemUiFlags
    {
        Fullscreen = 4
    }

    [Flags]
    public enum StatusBarVisibility
    {
    }

    [Flags]
    public enum WindowManagerFlags
    {
        DrawsSystemBarBackgrounds = int.MinValue
    }

    public enum MeasureSpecMode
    {
        Exactly = 0x40000000
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action)
        {
            Action = action;
        }

        public MotionEventActions Action { get; }
    }

    public class View : Java.Lang.Object
    {
        private IOnTouchListener _touchListener;
        private bool _pressed;

        public View(Context context)
        {
            Context = context;
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3fffffff) | (int)mode;
        }

        public event EventHandler Click;

        public Context Context { get; }
        public Resources Resources => Context.Resources;
        public int Id { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public ViewStates Visibility { get; set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public StatusBarVisibility SystemUiVisibility { get; set; }

        public bool CallOnClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public void SetOnTouchListener(IOnTouchListener listener)
        {
            _touchListener = listener;
        }

        /// <summary>
        /// A touch goes to the touch listener first; what it does not take goes to the view, for
        /// which a press it saw go down and come up is a click.
        /// </summary>
        public bool DispatchTouchEvent(MotionEvent e)
        {
            // Every view here takes every touch and acts as clickable; Android's View declines
            // touches when it is neither clickable nor long-clickable.
            if (_touchListener != null && _touchListener.OnTouch(this, e))
                return true;
            if (e.Action == MotionEventActions.Down)
                _pressed = true;
            if (e.Action == MotionEventActions.Up && _pressed)
                CallOnClick();
            if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
                _pressed = false;
            return true;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)Find(id);
        }

        internal virtual View Find(int id) => Id == id ? this : null;

        /// <summary>
        /// This is empty in this stub: no OnMeasure runs and no measured size is kept, unlike
        /// Android; only Layout sets Width and Height.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }

        public void Layout(int l, int t, int r, int b)
        {
            Width = r - l;
            Height = b - t;
            OnLayout(true, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }

        protected virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

    }

    /// <summary>
    /// Touches sent to a group stay with it here; Android's ViewGroup passes them to the child
    /// under the touch point.
    /// </summary>
    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public IReadOnlyList<View> Children => _children;

        public virtual void AddView(View child)
        {
            _children.Add(child);
        }

        internal override View Find(int id) => base.Find(id) ?? _children.Select(child => child.Find(id)).FirstOrDefault(found => found != null);

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; } = WindowManagerFlags.DrawsSystemBarBackgrounds;
        public View DecorView { get; } = new ViewGroup(null);

        public void ClearFlags(WindowManagerFlags flags)
        {
            Flags &= ~flags;
        }
    }

    /// <summary>
    /// Builds views from the app's Resources/layout XML: ids, text, tags and visibility.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private readonly Context _context;

        public LayoutInflater(Context context)
        {
            _context = context;
        }

        /// <summary>
        /// This stub returns the inflated view even when attachToRoot is true, where Android
        /// returns root.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Create(XElement.Load(Resources.GetPath("Layout", resource)));
            if (attachToRoot)
                root.AddView(view);
            return view;
        }

        private View Create(XElement element)
        {
            View view;
            switch (element.Name.LocalName.Split('.').Last())
            {
                case "Button": view = new Android.Widget.Button(_context); break;
                case "ImageButton": view = new Android.Widget.ImageButton(_context); break;
                case "TextView": view = new Android.Widget.TextView(_context); break;
                case "FloatingActionButton": view = new Android.Support.Design.Widget.FloatingActionButton(_context); break;
                case "View": view = new View(_context); break;
                // Any other element name becomes a plain ViewGroup here, where Android
                // instantiates the named class or throws.
                default: view = new ViewGroup(_context); break;
            }

            var id = (string)element.Attribute(AndroidNs + "id");
            if (id != null)
                view.Id = Resources.GetId("Id", id.Substring(id.IndexOf('/') + 1));
            var tag = (string)element.Attribute(AndroidNs + "tag");
            if (tag != null)
                view.Tag = tag;
            if (view is Android.Widget.TextView text)
                text.Text = (string)element.Attribute(AndroidNs + "text");
            var visibility = (string)element.Attribute(AndroidNs + "visibility");
            if (visibility != null)
                view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), visibility, true);

            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Create(child));
            return view;
        }
    }
}

namespace Android.Text
{
    public class TextPaint : Android.Graphics.Paint
    {
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class TextView : Android.Views.View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }
        public float TextSize { get => Paint.TextSize; set => Paint.TextSize = value; }
        public Android.Text.TextPaint Paint { get; } = new Android.Text.TextPaint();

        public int Length() => Text?.Length ?? 0;
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class ImageView : Android.Views.View
    {
        public ImageView(Context context) : base(context)
        {
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// Every toast shown is kept, newest last.
    /// </summary>
    public class Toast : Java.Lang.Object
    {
        private Toast(string text)
        {
            Text = text;
        }

        public static List<string> Shown { get; } = new List<string>();

        public string Text { get; }

        /// <summary>
        /// Context and duration are ignored; Show records the text in Shown instead of displaying
        /// it.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show()
        {
            lock (Shown)
                Shown.Add(Text);
        }
    }
}
