// Stand-in for the smaller AndroidX libraries: ConstraintLayout, SwipeRefreshLayout, NestedScrollView, Core (ContextCompat), Browser (Custom Tabs).
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.ConstraintLayout.Widget
{
    public class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context context) : base(context) { }
        public ConstraintLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ConstraintLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ConstraintLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
        }
    }

}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    /// <summary>Pull to refresh: the user's pull sets Refreshing and raises Refresh.</summary>
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context) { }
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected SwipeRefreshLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual bool Refreshing { get; set; }

        public event EventHandler Refresh;

        /// <summary>The user pulls the list down.</summary>
        internal bool Pull()
        {
            if (!Enabled || Refreshing) return false;
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}



namespace AndroidX.Core.Widget
{
    public class NestedScrollView : FrameLayout
    {
        public NestedScrollView(Context context) : base(context) { }
        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public NestedScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected NestedScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ScrollY { get; private set; }
        public void ScrollTo(int x, int y) => ScrollY = y;
        /// <summary>
        /// Sets y at once, where the library animates the scroll; like ScrollTo, y is not clamped
        /// to the content's height as NestedScrollView clamps it.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollY = y;
        /// <summary>
        /// Always true and scrolls nothing, while the library scrolls to the top or bottom and
        /// reports whether it moved.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction) => true;
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id, context.Theme);

        public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id, context.Theme);

        public static ColorStateList GetColorStateList(Context context, int id) => context.Resources.GetColorStateList(id, context.Theme);

        /// <summary>
        /// The options bundle is dropped, where the library's ContextCompat passes it on to
        /// StartActivity.
        /// </summary>
        public static void StartActivity(Context context, Intent intent, Bundle options) => context.StartActivity(intent);
    }
}

namespace AndroidX.Core.App
{
    /// <summary>No member is called; the apps' <c>using AndroidX.Core.App;</c> needs a type in the namespace.</summary>
    public static class ActivityCompat
    {
    }
}

namespace AndroidX.Browser.CustomTabs
{
    public class CustomTabsSession : Java.Lang.Object
    {
        internal CustomTabsSession() { }

        /// <summary>
        /// Always true and warms nothing up, where the library's session can return false.
        /// </summary>
        public bool MayLaunchUrl(Android.Net.Uri url, Bundle extras, System.Collections.Generic.IList<Bundle> otherLikelyBundles) => true;
    }

    /// <summary>Xamarin's helper that binds the Custom Tabs service for an activity.</summary>
    public class CustomTabsActivityManager : Java.Lang.Object
    {
        public CustomTabsActivityManager(global::Android.App.Activity parentActivity)
        {
            ParentActivity = parentActivity;
        }

        public global::Android.App.Activity ParentActivity { get; }

        public CustomTabsSession Session { get; } = new CustomTabsSession();

        public bool MayLaunchUrl(string url, Bundle extras, System.Collections.Generic.IList<string> otherLikelyUrls) => true;
    }

    /// <summary>A VIEW intent for the browser's Custom Tab.</summary>
    public class CustomTabsIntent : Java.Lang.Object
    {
        private CustomTabsIntent(Intent intent) { Intent = intent; }

        public Intent Intent { get; }

        /// <summary>Opens the URL in the browser, which fetches it and follows its redirects.</summary>
        public void LaunchUrl(Context context, Android.Net.Uri url)
        {
            Intent.SetData(url);
            global::Android.StandIn.Browser.Open(url.ToString());
        }

        public class Builder : Java.Lang.Object
        {
            public Builder() { }

            public Builder(CustomTabsSession session) { }

            /// <summary>
            /// This setter and the two below ignore their arguments, unlike the library's builder,
            /// which stores them as extras in the intent.
            /// </summary>
            public Builder SetToolbarColor(int color) => this;

            public Builder SetShowTitle(bool showTitle) => this;

            public Builder EnableUrlBarHiding() => this;

            /// <summary>
            /// Builds a bare VIEW intent without the session extra that the library's builder
            /// always adds.
            /// </summary>
            public CustomTabsIntent Build() => new CustomTabsIntent(new Intent(Intent.ActionView));
        }
    }
}
