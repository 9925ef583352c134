// Stand-in for Android.Views.Window of Mono.Android: the decor view an activity or dialog shows, with its focus.
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.StandIn;
using Android.Widget;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000),
        Fullscreen = 0x400,
        KeepScreenOn = 0x80,
        LayoutNoLimits = 0x200,
        Secure = 0x2000,
        TranslucentStatus = 0x4000000,
        TranslucentNavigation = 0x8000000,
    }

    /// <summary>A top-level window: its decor view holds the content frame (android:id/content).</summary>
    public class Window : Java.Lang.Object
    {
        internal Window(Context context, object owner)
        {
            Context = context;
            Owner = owner;
            Decor = new DecorView(context, this);
            ContentParent = new FrameLayout(context) { Id = Android.Resource.Id.Content };
            Decor.AddView(ContentParent, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public Context Context { get; }

        /// <summary>The activity or dialog this window belongs to.</summary>
        internal object Owner { get; }

        internal DecorView Decor { get; }

        internal FrameLayout ContentParent { get; }

        internal View FocusedView { get; private set; }

        public View DecorView => Decor;

        public View CurrentFocus => FocusedView;

        internal void SetFocus(View view)
        {
            if (FocusedView == view) return;
            var old = FocusedView;
            FocusedView = view;
            old?.RaiseFocusChange(false);
            view?.RaiseFocusChange(true);
        }

        public virtual void SetContentView(View view)
        {
            ContentParent.RemoveAllViews();
            ContentParent.AddView(view, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public virtual void SetContentView(int layoutResID)
        {
            ContentParent.RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, ContentParent, true);
        }

        public T FindViewById<T>(int id) where T : View => Decor.FindViewById<T>(id);

        public WindowManagerFlags Flags { get; private set; }

        public virtual void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public virtual void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);

        public virtual void SetBackgroundDrawable(Drawable drawable) => Decor.Background = drawable;

        /// <summary>
        /// This does nothing here; Android's Window stores the width and height in its layout
        /// attributes and resizes the window.
        /// </summary>
        public virtual void SetLayout(int width, int height) { }

        /// <summary>
        /// This is ignored here, while Android sets the gravity in the window's layout attributes.
        /// </summary>
        public virtual void SetGravity(GravityFlags gravity) { }
    }

    /// <summary>The root view of a window.</summary>
    internal sealed class DecorView : FrameLayout
    {
        internal DecorView(Context context, Window window) : base(context) { Window = window; }

        internal Window Window { get; }
    }
}
