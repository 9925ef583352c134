// Stand-in for Android.Views.View of Mono.Android: a node of the view tree that keeps its state and raises its events.
using System;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.StandIn;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum LayoutDirection
    {
        Ltr = 0,
        Rtl = 1,
        Inherit = 2,
        Locale = 3,
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Top = 48,
        Bottom = 80,
        Left = 3,
        Right = 5,
        Start = 8388611,
        End = 8388613,
        CenterVertical = 16,
        CenterHorizontal = 1,
        Center = 17,
        FillHorizontal = 7,
        FillVertical = 112,
        Fill = 119,
    }

    public interface IViewParent : IJavaObject
    {
        IViewParent Parent { get; }
        void RequestLayout();
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message) { }
    }

    /// <summary>A view: id, state, events, and its place in the tree.</summary>
    public partial class View : Java.Lang.Object
    {
        public const int NoId = -1;

        private static int nextGeneratedId = 1;

        private readonly Context context;
        private ViewStates visibility = ViewStates.Visible;
        private bool enabled = true;
        private ViewGroup.LayoutParams layoutParameters;
        private EventHandler click;
        internal bool LayoutRequested = true;

        #region Constructors

        public View(Context context) : this(context, null, 0, 0) { }

        public View(Context context, IAttributeSet attrs) : this(context, attrs, 0, 0) { }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
        {
            this.context = context;
            Id = NoId;
            // The defStyleAttr and defStyleRes arguments and the theme are not applied; only the
            // attributes read below are taken from the XML.
            if (attrs != null) ApplyAttributes(attrs);
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        private void ApplyAttributes(IAttributeSet attrs)
        {
            var id = attrs.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "id");
            if (id != null) Id = XmlAttributeSet.ResolveId(id);
            var vis = attrs.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "visibility");
            if (vis != null) visibility = vis == "gone" ? ViewStates.Gone : vis == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            var en = attrs.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "enabled");
            if (en != null) enabled = en != "false";
            var cl = attrs.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "clickable");
            if (cl != null) Clickable = cl == "true";
            var tag = attrs.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "tag");
            if (tag != null) Tag = ResourceStore.Text(tag);
            var description = attrs.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "contentDescription");
            if (description != null) ContentDescription = ResourceStore.Text(description);
            var padding = XmlAttributeSet.Dimension(attrs, "padding");
            if (padding != null) PaddingLeft = PaddingTop = PaddingRight = PaddingBottom = padding.Value;
            var horizontal = XmlAttributeSet.Dimension(attrs, "paddingHorizontal");
            if (horizontal != null) PaddingLeft = PaddingRight = horizontal.Value;
            var vertical = XmlAttributeSet.Dimension(attrs, "paddingVertical");
            if (vertical != null) PaddingTop = PaddingBottom = vertical.Value;
            // These edge attributes, applied last, override padding, paddingHorizontal and
            // paddingVertical set above, where Android's padding attribute takes precedence over
            // the edge values.
            PaddingLeft = XmlAttributeSet.Dimension(attrs, "paddingStart") ?? XmlAttributeSet.Dimension(attrs, "paddingLeft") ?? PaddingLeft;
            PaddingRight = XmlAttributeSet.Dimension(attrs, "paddingEnd") ?? XmlAttributeSet.Dimension(attrs, "paddingRight") ?? PaddingRight;
            PaddingTop = XmlAttributeSet.Dimension(attrs, "paddingTop") ?? PaddingTop;
            PaddingBottom = XmlAttributeSet.Dimension(attrs, "paddingBottom") ?? PaddingBottom;
            var background = attrs.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "background");
            if (background != null) Background = XmlAttributeSet.Drawable(context, background);
            var alpha = attrs.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "alpha");
            if (alpha != null && float.TryParse(alpha, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var a)) Alpha = a;
        }

        #endregion

        #region Tree

        public virtual int Id { get; set; }

        public Context Context => context;

        public Resources Resources => context?.Resources ?? Resources.System;

        internal ViewGroup ParentGroup { get; set; }

        public IViewParent Parent => ParentGroup;

        public View RootView
        {
            get
            {
                var view = this;
                while (view.ParentGroup != null) view = view.ParentGroup;
                return view;
            }
        }

        /// <summary>The window this view is attached to, when its root is a window's decor view.</summary>
        internal Window AttachedWindow => (RootView as DecorView)?.Window;

        public bool IsAttachedToWindow => AttachedWindow != null;

        /// <summary>
        /// The first id given is 0x00100001 and the counter never wraps, where Android starts at 1
        /// and wraps before 0x01000000.
        /// </summary>
        public static int GenerateViewId() => 0x00100000 + nextGeneratedId++;

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public View FindViewById(int id)
        {
            return id == NoId ? null : FindViewTraversal(id);
        }

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public T FindViewWithTag<T>(Java.Lang.Object tag) where T : View => (T)FindViewWithTag(tag);

        public View FindViewWithTag(Java.Lang.Object tag) => FindViewWithTagTraversal(tag);

        internal virtual View FindViewWithTagTraversal(Java.Lang.Object tag) => tag != null && tag.Equals(Tag) ? this : null;

        public virtual void RequestLayout()
        {
            LayoutRequested = true;
            ParentGroup?.RequestLayout();
            MainThread.RequestFrame();
        }

        /// <summary>
        /// Does nothing here; Android schedules a redraw.
        /// </summary>
        public virtual void Invalidate() { }

        /// <summary>Run by the frame traversal for every shown view; lists bind their items here.</summary>
        internal virtual void OnFrame()
        {
            LayoutRequested = false;
        }

        protected virtual void OnFinishInflate() { }

        internal void FinishInflate() => OnFinishInflate();

        protected virtual void OnAttachedToWindow() { }

        protected virtual void OnDetachedFromWindow() { }

        internal void DispatchAttached(bool attached)
        {
            if (attached) OnAttachedToWindow(); else OnDetachedFromWindow();
            if (this is ViewGroup group)
            {
                foreach (var child in group.Children.ToArray()) child.DispatchAttached(attached);
            }
        }

        /// <summary>
        /// The action is queued at once even when the view is detached, where Android holds it
        /// until the view is attached; both post methods always return true.
        /// </summary>
        public bool Post(Action action)
        {
            MainThread.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            MainThread.PostDelayed(action, delayMillis);
            return true;
        }

        #endregion

        #region State

        public virtual ViewStates Visibility
        {
            get => visibility;
            set
            {
                if (visibility == value) return;
                visibility = value;
                RequestLayout();
            }
        }

        /// <summary>True when this view and all its ancestors are visible and it is in a window.</summary>
        public bool IsShown
        {
            get
            {
                View view = this;
                while (view != null)
                {
                    if (view.visibility != ViewStates.Visible) return false;
                    if (view.ParentGroup == null) return view is DecorView;
                    view = view.ParentGroup;
                }
                return false;
            }
        }

        public virtual bool Enabled
        {
            get => enabled;
            set
            {
                if (enabled == value) return;
                enabled = value;
                Invalidate();
            }
        }

        public virtual bool Clickable { get; set; }

        public virtual bool Focusable { get; set; }

        public virtual bool FocusableInTouchMode { get; set; }

        public virtual bool Selected { get; set; }

        public virtual float Alpha { get; set; } = 1f;

        public virtual float Elevation { get; set; }

        public virtual bool NestedScrollingEnabled { get; set; } = true;

        public virtual string ContentDescription { get; set; }

        public virtual Java.Lang.Object Tag { get; set; }

        public virtual ViewGroup.LayoutParams LayoutParameters
        {
            get => layoutParameters;
            set
            {
                layoutParameters = value ?? throw new ArgumentNullException(nameof(value), "Layout parameters cannot be null");
                RequestLayout();
            }
        }

        internal void SetLayoutParametersQuietly(ViewGroup.LayoutParams value) => layoutParameters = value;

        public virtual Drawable Background { get; set; }

        public virtual ColorStateList BackgroundTintList { get; set; }

        public virtual void SetBackgroundResource(int resid) => Background = resid == 0 ? null : Resources.GetDrawable(resid, null);

        public virtual void SetBackgroundDrawable(Drawable background) => Background = background;

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        /// <summary>
        /// The new padding is only stored; Android requests a layout when it changes.
        /// </summary>
        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>Width in pixels: the layout size when fixed, the parent's for match_parent, else 0.</summary>
        public int Width => MeasureAxis(true);

        public int Height => MeasureAxis(false);

        /// <summary>
        /// A view with match_parent inside a parent whose layout width is 300 gets 300, and
        /// wrap_content gets 0 at any content size; padding is never taken off, unlike Android's
        /// measured size after layout.
        /// </summary>
        private int MeasureAxis(bool horizontal)
        {
            var size = horizontal ? layoutParameters?.Width : layoutParameters?.Height;
            if (size >= 0) return size.Value;
            if (size == ViewGroup.LayoutParams.MatchParent || this is DecorView)
            {
                return ParentGroup != null ? (horizontal ? ParentGroup.Width : ParentGroup.Height) : (horizontal ? ResourceStore.ScreenWidth : ResourceStore.ScreenHeight);
            }
            return 0;
        }

        public virtual LayoutDirection LayoutDirection { get; set; } = LayoutDirection.Ltr;

        #endregion

        #region Focus

        public bool IsFocused => AttachedWindow?.FocusedView == this;

        public virtual bool HasFocus => IsFocused;

        public bool RequestFocus()
        {
            var window = AttachedWindow;
            // Only attachment and IsShown are checked, so a view that is not Focusable or not
            // Enabled still takes focus, where Android refuses it.
            if (window == null || !IsShown) return false;
            window.SetFocus(this);
            return true;
        }

        public virtual void ClearFocus()
        {
            var window = AttachedWindow;
            if (window?.FocusedView == this) window.SetFocus(null);
        }

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        internal void RaiseFocusChange(bool hasFocus)
        {
            OnFocusChanged(hasFocus, 0, null);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus));
        }

        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect) { }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }

        #endregion

        #region Click

        /// <summary>Raised when the view is tapped. Subscribing makes the view clickable, as the Java listener does.</summary>
        public event EventHandler Click
        {
            add
            {
                click += value;
                Clickable = true;
            }
            remove
            {
                click -= value;
            }
        }

        public bool HasOnClickListeners => click != null;

        public virtual bool PerformClick()
        {
            var handled = false;
            if (click != null)
            {
                click(this, EventArgs.Empty);
                handled = true;
            }
            return handled;
        }

        #endregion

        public override string ToString()
        {
            var name = Id != NoId ? ResourceIdManager.GetName(Id) : null;
            return GetType().Name + (name != null ? "#" + name : string.Empty);
        }
    }

    public enum FocusSearchDirection
    {
        Backward = 1,
        Down = 130,
        Forward = 2,
        Left = 17,
        Right = 66,
        Up = 33,
    }
}
