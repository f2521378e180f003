// Stand-in for Android.Views (View, ViewGroup and its LayoutParams, Window, LayoutInflater, InputMethodManager)
// (Mono.Android): a tree of view objects with ids, visibility, focus and click, inflated from the app's layout XML, that
// the device program walks and prints. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Widget;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; private set; }
        public int Id { get; set; } = -1;
        public ViewGroup Parent { get; internal set; }
        internal Window Window { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        /// <summary>
        /// Every view starts focusable here. On Android a plain View is not focusable unless made
        /// so, so RequestFocus succeeds here on views that Android would refuse.
        /// </summary>
        public bool Focusable { get; set; } = true;
        public object Tag { get; set; }
        public string ContentDescription { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Drawable Background { get; set; }
        public ColorStateList BackgroundTintList { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        /// <summary>The topmost view of the tree this view is in.</summary>
        public View RootView
        {
            get
            {
                View v = this;
                while (v.Parent != null) v = v.Parent;
                return v;
            }
        }

        internal Window AttachedWindow => RootView.Window;

        /// <summary>The window's token while the view is attached to a window, else null.</summary>
        public IBinder WindowToken => AttachedWindow?.Token;

        /// <summary>
        /// True here only for the focused view itself. On Android, HasFocus is also true for a
        /// ViewGroup whose descendant holds focus, and only IsFocused is limited to the view
        /// itself.
        /// </summary>
        public bool HasFocus => AttachedWindow != null && AttachedWindow.FocusedView == this;
        public bool IsFocused => HasFocus;

        public bool RequestFocus()
        {
            var w = AttachedWindow;
            // A disabled view is not refused here, while Android's requestFocus also refuses a
            // view that is not enabled.
            if (w == null || !Focusable || Visibility != ViewStates.Visible) return false;
            w.FocusedView = this;
            return true;
        }

        public virtual void ClearFocus()
        {
            var w = AttachedWindow;
            if (w != null && (w.FocusedView == this || (this is ViewGroup g && w.FocusedView != null && g.Contains(w.FocusedView))))
                w.FocusedView = null;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom;
        }

        public void SetBackground(Drawable background) => Background = background;
        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public void SetBackgroundResource(int resid) => Background = resid == 0 ? null : new Drawable(resid);

        public event EventHandler Click;

        /// <summary>A tap: raises Click; false when the view has no click handler or is disabled.</summary>
        public bool PerformClick()
        {
            var h = Click;
            // A disabled view refuses the click here, while Android's performClick runs the
            // listener whether or not the view is enabled.
            if (h == null || !Enabled) return false;
            h(this, EventArgs.Empty);
            return true;
        }

        public bool HasOnClickListeners => Click != null;

        public event EventHandler<LongClickEventArgs> LongClick;

        /// <summary>A long press: raises LongClick; false when the view has no long click handler, is disabled or the
        /// handler left it unhandled (then the press ends as a click).</summary>
        public bool PerformLongClick()
        {
            var h = LongClick;
            if (h == null || !Enabled) return false;
            var e = new LongClickEventArgs(true);
            h(this, e);
            return e.Handled;
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }

        public View FindViewById(int id) => FindViewTraversal(id);
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

        internal virtual View FindViewTraversal(int id) => id == Id && id != -1 ? this : null;

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }

        /// <summary>Lays the view out at the given pixel box (runs OnLayout).</summary>
        public void Layout(int l, int t, int r, int b) => OnLayout(true, l, t, r, b);
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
        public void AddView(View child) => AddView(child, -1);
        public void AddView(View child, LayoutParams @params) { child.LayoutParameters = @params; AddView(child, -1); }
        public void AddView(View child, int index)
        {
            if (child == null) throw new ArgumentNullException(nameof(child));
            if (child.Parent != null) throw new Java.Lang.IllegalStateException("The specified child already has a parent.");
            child.Parent = this;
            // An index past the end appends the child here, while Android throws
            // IndexOutOfBoundsException for it.
            if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child);
        }
        public void RemoveView(View view) { if (children.Remove(view)) view.Parent = null; }
        public void RemoveAllViews() { foreach (var c in children) c.Parent = null; children.Clear(); }

        internal bool Contains(View v)
        {
            for (var p = v?.Parent; p != null; p = p.Parent) if (p == this) return true;
            return false;
        }

        internal override View FindViewTraversal(int id)
        {
            if (id == Id && id != -1) return this;
            foreach (var c in children)
            {
                var v = c.FindViewTraversal(id);
                if (v != null) return v;
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) { Width = source.Width; Height = source.Height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source ?? new LayoutParams(WrapContent, WrapContent))
            {
                if (source is MarginLayoutParams m) SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
            }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }

    /// <summary>An activity's window: its decor view (a frame holding the content view) and the focused view.</summary>
    public class Window : Java.Lang.Object
    {
        internal Window(Context context)
        {
            Context = context;
            DecorView = new FrameLayout(context) { Window = this };
        }

        public Context Context { get; }
        public View DecorView { get; }
        internal View FocusedView { get; set; }
        internal IBinder Token { get; } = new Binder();
        public View CurrentFocus => FocusedView;

        public void SetContentView(View view)
        {
            var decor = (ViewGroup)DecorView;
            decor.RemoveAllViews();
            FocusedView = null;
            // The content view goes straight into the decor frame here. On Android it sits in a
            // frame with id android.R.id.content further inside the decor.
            if (view != null) decor.AddView(view);
        }
    }

    /// <summary>Makes views from the app's layout XML (Resources/layout/NAME.xml).</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;
        LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root)
        {
            var name = AppResources.NameOf(resource, out var type);
            if (name == null || type != "layout")
                throw new Resources.NotFoundException("Resource ID #0x" + resource.ToString("x") + " is not a layout");
            var xml = AppResources.LayoutXml(name) ?? throw new Resources.NotFoundException("Layout file for layout/" + name + " not found");
            var view = Build(XDocument.Parse(xml).Root);
            // With a root given, the inflated view is still returned here, while Android's
            // inflate(resource, root) attaches it and returns the root instead.
            root?.AddView(view);
            return view;
        }

        static readonly XNamespace A = "http://schemas.android.com/apk/res/android";

        View Build(XElement e)
        {
            var tag = e.Name.LocalName;
            // Here a merge or include becomes a FrameLayout built from its own children. Android
            // adds a merge's children straight to the root and replaces an include with the layout
            // it names.
            if (tag == "merge" || tag == "include") tag = "FrameLayout";
            View v = tag switch
            {
                "TextView" => new TextView(context),
                "EditText" => new EditText(context),
                "AutoCompleteTextView" => new AutoCompleteTextView(context),
                "Button" => new Button(context),
                "ImageButton" => new ImageButton(context),
                "ImageView" => new ImageView(context),
                "Switch" => new Switch(context),
                "LinearLayout" => new LinearLayout(context),
                "FrameLayout" or "RelativeLayout" or "ScrollView" => new FrameLayout(context),
                _ => e.HasElements ? new FrameLayout(context) : new View(context),
            };
            var id = (string)e.Attribute(A + "id");
            if (id != null)
            {
                var slash = id.IndexOf('/');
                v.Id = AppResources.IdForLayout(slash >= 0 ? id.Substring(slash + 1) : id);
            }
            switch ((string)e.Attribute(A + "visibility"))
            {
                case "gone": v.Visibility = ViewStates.Gone; break;
                case "invisible": v.Visibility = ViewStates.Invisible; break;
            }
            var desc = (string)e.Attribute(A + "contentDescription");
            if (desc != null) v.ContentDescription = desc;
            if (v is TextView tv)
            {
                var text = (string)e.Attribute(A + "text");
                if (text != null) tv.Text = text;
                var hint = (string)e.Attribute(A + "hint");
                if (hint != null) tv.Hint = hint;
            }
            if (v is ViewGroup g)
                foreach (var child in e.Elements()) g.AddView(Build(child));
            return v;
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2,
    }

    [Flags]
    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2,
    }

    /// <summary>The soft keyboard: shown for a focused view, hidden by window token.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager() { }

        /// <summary>The view the keyboard is shown for, or null when hidden.</summary>
        public View ServedView { get; private set; }
        public bool IsAcceptingText => ServedView != null;

        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            if (view == null || view.WindowToken == null) return false;
            ServedView = view;
            return true;
        }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            if (windowToken == null || ServedView == null || ServedView.WindowToken != windowToken) return false;
            ServedView = null;
            return true;
        }
    }
}
