// Stand-in for the Xamarin binding of Google's flexbox-layout (namespace Android.Flexbox).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Android.Flexbox
{
    public static class FlexDirection
    {
        public const int Row = 0;
    }

    public static class FlexWrap
    {
        public const int Wrap = 1;
    }

    public static class JustifyContent
    {
        public const int FlexStart = 0;
        public const int FlexEnd = 1;
        public const int Center = 2;
    }

    public static class AlignItems
    {
        public const int FlexStart = 0;
        public const int FlexEnd = 1;
        public const int Center = 2;
        public const int Stretch = 4;
    }

    /// <summary>Lays list items out in wrapping rows; the stand-in lists them in order.</summary>
    public class FlexboxLayoutManager : RecyclerView.LayoutManager
    {
        public FlexboxLayoutManager(Context context) : this(context, Android.Flexbox.FlexDirection.Row, Android.Flexbox.FlexWrap.Wrap) { }

        public FlexboxLayoutManager(Context context, int flexDirection) : this(context, flexDirection, Android.Flexbox.FlexWrap.Wrap) { }

        public FlexboxLayoutManager(Context context, int flexDirection, int flexWrap)
        {
            FlexDirection = flexDirection;
            FlexWrap = flexWrap;
        }

        public int FlexDirection { get; set; }

        public int FlexWrap { get; set; }

        public int JustifyContent { get; set; }

        public int AlignItems { get; set; } = Android.Flexbox.AlignItems.Stretch;
    }

    public class FlexboxLayout : ViewGroup
    {
        public FlexboxLayout(Context context) : base(context) { }
        /// <summary>
        /// The attributes are only passed on to the base class here. The library's FlexboxLayout
        /// reads app:flexDirection, app:flexWrap, app:justifyContent and app:alignItems from XML,
        /// and its setters request a new layout. In this stub these properties only store the
        /// value.
        /// </summary>
        public FlexboxLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected FlexboxLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int FlexDirection { get; set; }

        public int FlexWrap { get; set; }

        public int JustifyContent { get; set; }

        public int AlignItems { get; set; }
    }
}
