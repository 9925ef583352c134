// Stand-in for Android.Views.ViewGroup (and its LayoutParams) of Mono.Android.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.StandIn;
using Android.Util;

namespace Android.Views
{
    /// <summary>A view holding child views.</summary>
    public abstract partial class ViewGroup : View, IViewParent
    {
        internal readonly List<View> Children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        IViewParent IViewParent.Parent => Parent;

        public int ChildCount => Children.Count;

        public View GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;

        public int IndexOfChild(View child) => Children.IndexOf(child);

        public virtual void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, int index)
        {
            var lp = child.LayoutParameters ?? GenerateDefaultLayoutParams();
            AddView(child, index, lp);
        }

        public virtual void AddView(View child, int width, int height)
        {
            var lp = GenerateDefaultLayoutParams();
            lp.Width = width;
            lp.Height = height;
            AddView(child, -1, lp);
        }

        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child == null) throw new ArgumentNullException(nameof(child));
            if (child.ParentGroup != null)
            {
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            child.SetLayoutParametersQuietly(CheckLayoutParams(@params) ? @params : GenerateLayoutParams(@params));
            child.ParentGroup = this;
            // An index past the end appends here, while Android throws IndexOutOfBoundsException;
            // a negative index appends in both.
            if (index < 0 || index > Children.Count) Children.Add(child); else Children.Insert(index, child);
            OnViewAdded(child);
            if (IsAttachedToWindow) child.DispatchAttached(true);
            RequestLayout();
        }

        public virtual void RemoveView(View view)
        {
            var index = Children.IndexOf(view);
            if (index >= 0) RemoveViewAt(index);
        }

        public virtual void RemoveViewAt(int index)
        {
            var child = Children[index];
            var attached = IsAttachedToWindow;
            if (child.IsFocused) child.ClearFocus();
            Children.RemoveAt(index);
            child.ParentGroup = null;
            OnViewRemoved(child);
            if (attached) child.DispatchAttached(false);
            RequestLayout();
        }

        public virtual void RemoveAllViews()
        {
            while (Children.Count > 0) RemoveViewAt(Children.Count - 1);
        }

        public virtual void OnViewAdded(View child) { }

        public virtual void OnViewRemoved(View child) { }

        protected virtual bool CheckLayoutParams(LayoutParams p) => p != null;

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        /// <summary>
        /// This returns a new copy, while Android's ViewGroup returns p itself. AddView reaches it
        /// only when CheckLayoutParams rejects the params, so a null p gives WrapContent by
        /// WrapContent here.
        /// </summary>
        protected virtual LayoutParams GenerateLayoutParams(LayoutParams p) => new LayoutParams(p);

        internal LayoutParams GenerateLayoutParamsFor(IAttributeSet attrs) => GenerateLayoutParams(attrs);

        internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var child in Children)
            {
                var found = child.FindViewTraversal(id);
                if (found != null) return found;
            }
            return null;
        }

        internal override View FindViewWithTagTraversal(Java.Lang.Object tag)
        {
            var self = base.FindViewWithTagTraversal(tag);
            if (self != null) return self;
            foreach (var child in Children)
            {
                var found = child.FindViewWithTagTraversal(tag);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// This defaults to 0, which is none of the enum's members, while Android's ViewGroup
        /// starts at BeforeDescendants.
        /// </summary>
        public virtual DescendantFocusability DescendantFocusability { get; set; }

        #region LayoutParams

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source)
            {
                Width = source?.Width ?? WrapContent;
                Height = source?.Height ?? WrapContent;
            }

            public LayoutParams(Context c, IAttributeSet attrs)
            {
                // A missing layout_width or layout_height falls back to WrapContent here; Android
                // throws when either attribute is absent.
                Width = (int)(XmlAttributeSet.LayoutDimension(attrs, "layout_width") ?? WrapContent);
                Height = (int)(XmlAttributeSet.LayoutDimension(attrs, "layout_height") ?? WrapContent);
            }

            public virtual int Width { get; set; }

            public virtual int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams m)
                {
                    LeftMargin = m.LeftMargin;
                    TopMargin = m.TopMargin;
                    RightMargin = m.RightMargin;
                    BottomMargin = m.BottomMargin;
                }
            }

            public MarginLayoutParams(MarginLayoutParams source) : this((LayoutParams)source) { }

            public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                if (attrs == null) return;
                var all = XmlAttributeSet.Dimension(attrs, "layout_margin");
                if (all != null) LeftMargin = TopMargin = RightMargin = BottomMargin = all.Value;
                var horizontal = XmlAttributeSet.Dimension(attrs, "layout_marginHorizontal");
                if (horizontal != null) LeftMargin = RightMargin = horizontal.Value;
                var vertical = XmlAttributeSet.Dimension(attrs, "layout_marginVertical");
                if (vertical != null) TopMargin = BottomMargin = vertical.Value;
                LeftMargin = XmlAttributeSet.Dimension(attrs, "layout_marginStart") ?? XmlAttributeSet.Dimension(attrs, "layout_marginLeft") ?? LeftMargin;
                RightMargin = XmlAttributeSet.Dimension(attrs, "layout_marginEnd") ?? XmlAttributeSet.Dimension(attrs, "layout_marginRight") ?? RightMargin;
                TopMargin = XmlAttributeSet.Dimension(attrs, "layout_marginTop") ?? TopMargin;
                BottomMargin = XmlAttributeSet.Dimension(attrs, "layout_marginBottom") ?? BottomMargin;
            }

            public virtual int LeftMargin { get; set; }

            public virtual int TopMargin { get; set; }

            public virtual int RightMargin { get; set; }

            public virtual int BottomMargin { get; set; }

            /// <summary>
            /// Start and end are plain aliases of left and right here, so layout direction never
            /// matters. Android keeps separate start and end margins and resolves them against the
            /// layout direction.
            /// </summary>
            public virtual int MarginStart
            {
                get => LeftMargin;
                set => LeftMargin = value;
            }

            public virtual int MarginEnd
            {
                get => RightMargin;
                set => RightMargin = value;
            }
        }

        #endregion
    }

    public enum DescendantFocusability
    {
        BeforeDescendants = 131072,
        AfterDescendants = 262144,
        BlockDescendants = 393216,
    }
}
