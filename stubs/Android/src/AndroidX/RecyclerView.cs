// Stand-in for AndroidX.RecyclerView.Widget: RecyclerView asks its adapter for holders and binds the items in view.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.StandIn;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>
    /// A list. Each layout pass binds the first items (ten rows, more after each scroll) through the
    /// adapter's OnCreateViewHolder/OnBindViewHolder, reusing holders of the same view type, and
    /// rebinds after the adapter's Notify* calls.
    /// </summary>
    public class RecyclerView : ViewGroup
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public const int NoPosition = -1;

        internal const int PageSize = 10;

        private Adapter adapter;
        private LayoutManager layoutManager;
        private readonly List<ItemDecoration> decorations = new List<ItemDecoration>();
        private readonly List<ViewHolder> shown = new List<ViewHolder>();
        private readonly Dictionary<int, Stack<ViewHolder>> pool = new Dictionary<int, Stack<ViewHolder>>();
        private readonly Observer observer;
        private bool dataChanged = true;
        private bool dataSetChanged;
        private int rowsInView = PageSize;

        public RecyclerView(Context context) : this(context, null) { }
        public RecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            observer = new Observer(this);
            var manager = XmlAttributeSet.App(attrs, "layoutManager");
            if (manager != null)
            {
                var orientation = XmlAttributeSet.Android(attrs, "orientation") == "horizontal" ? Horizontal : Vertical;
                var reverse = XmlAttributeSet.App(attrs, "reverseLayout") == "true";
                // Only names ending in GridLayoutManager or LinearLayoutManager give a manager,
                // and any other name leaves none set, where RecyclerView would create the named
                // class.
                if (manager.EndsWith("GridLayoutManager"))
                {
                    var span = attrs.GetAttributeIntValue(XmlAttributeSet.AppNamespace, "spanCount", 1);
                    SetLayoutManager(new GridLayoutManager(context, span, orientation, reverse));
                }
                else if (manager.EndsWith("LinearLayoutManager"))
                {
                    SetLayoutManager(new LinearLayoutManager(context, orientation, reverse));
                }
            }
        }
        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>How many items are in view: the first ten rows, ten more after each scroll (a grid's row holds SpanCount items).</summary>
        internal int InView => rowsInView * ItemsPerRow;

        private int ItemsPerRow => Math.Max(1, (layoutManager as GridLayoutManager)?.SpanCount ?? 1);

        #region Adapter and layout manager

        public virtual void SetAdapter(Adapter newAdapter)
        {
            if (adapter != null)
            {
                adapter.UnregisterAdapterDataObserver(observer);
                adapter.OnDetachedFromRecyclerView(this);
            }
            RecycleAll();
            pool.Clear();
            adapter = newAdapter;
            if (adapter != null)
            {
                adapter.RegisterAdapterDataObserver(observer);
                adapter.OnAttachedToRecyclerView(this);
            }
            rowsInView = PageSize;
            MarkChanged();
        }

        public Adapter GetAdapter() => adapter;

        public virtual void SetLayoutManager(LayoutManager layout)
        {
            if (layout?.Owner != null && layout.Owner != this) throw new ArgumentException("LayoutManager " + layout + " is already attached to a RecyclerView");
            if (layoutManager != null) layoutManager.Owner = null;
            layoutManager = layout;
            if (layout != null) layout.Owner = this;
            MarkChanged();
        }

        public LayoutManager GetLayoutManager() => layoutManager;

        public void AddItemDecoration(ItemDecoration decor)
        {
            decorations.Add(decor);
            MarkChanged();
        }

        public void AddItemDecoration(ItemDecoration decor, int index)
        {
            decorations.Insert(index < 0 ? decorations.Count : index, decor);
            MarkChanged();
        }

        #endregion

        #region Positions

        public int GetChildAdapterPosition(View child) => GetChildViewHolder(child)?.AdapterPosition ?? NoPosition;

        public ViewHolder GetChildViewHolder(View child)
        {
            if (child != null && child.ParentGroup != this) throw new ArgumentException("View " + child + " is not a direct child of " + this);
            return shown.FirstOrDefault(h => h.ItemView == child);
        }

        public ViewHolder FindViewHolderForAdapterPosition(int position) => shown.FirstOrDefault(h => h.AdapterPosition == position);

        internal IList<ViewHolder> Shown => shown;

        #endregion

        #region Scrolling

        /// <summary>The user scrolls the list: ten more rows come into view.</summary>
        internal void ScrollByPage()
        {
            var before = InView;
            rowsInView += PageSize;
            // Reports a fixed dy of 500, where RecyclerView passes the pixels actually scrolled.
            OnScrolled(0, 500);
            MarkChanged();
        }

        public virtual void OnScrolled(int dx, int dy) { }

        /// <summary>
        /// True only for a downward direction while items lie past InView, and always false upward,
        /// where RecyclerView answers from its current scroll offset.
        /// </summary>
        public virtual bool CanScrollVertically(int direction) => adapter != null && direction > 0 && adapter.ItemCount > InView;

        #endregion

        #region Layout

        internal void MarkChanged()
        {
            dataChanged = true;
            RequestLayout();
        }

        internal override void OnFrame()
        {
            base.OnFrame();
            if (!dataChanged) return;
            dataChanged = false;
            LayoutItems();
        }

        private void LayoutItems()
        {
            if (adapter == null || layoutManager == null)
            {
                RecycleAll();
                return;
            }
            // As RecyclerView: after notifyDataSetChanged every holder in view is recycled, then
            // taken again from the pool for the new items.
            if (dataSetChanged)
            {
                dataSetChanged = false;
                RecycleAll();
            }
            var count = adapter.ItemCount;
            var visible = Math.Min(count, InView);
            var state = new State(count);
            var kept = new List<ViewHolder>();
            for (var position = 0; position < visible; position++)
            {
                var type = adapter.GetItemViewType(position);
                var holder = position < shown.Count && shown[position].ItemViewType == type ? shown[position] : null;
                if (holder == null)
                {
                    holder = Take(type) ?? adapter.CreateViewHolder(this, type);
                }
                kept.Add(holder);
                // Every item in view is rebound on each pass, where RecyclerView rebinds only
                // holders whose data was marked changed.
                adapter.BindViewHolder(holder, position);
            }
            foreach (var old in shown.Where(h => !kept.Contains(h)).ToList())
            {
                Recycle(old);
            }
            shown.Clear();
            shown.AddRange(kept);
            for (var index = 0; index < shown.Count; index++)
            {
                var view = shown[index].ItemView;
                if (view.ParentGroup != this)
                {
                    view.ParentGroup?.RemoveView(view);
                    AddView(view, index, view.LayoutParameters ?? GenerateDefaultLayoutParams());
                    adapter.OnViewAttachedToWindow(shown[index]);
                }
                else if (IndexOfChild(view) != index)
                {
                    Children.Remove(view);
                    Children.Insert(index, view);
                }
            }
            foreach (var holder in shown)
            {
                foreach (var decoration in decorations)
                {
                    // The offsets are asked for and then discarded, so decorations move no item,
                    // unlike RecyclerView.
                    decoration.GetItemOffsets(new Rect(), holder.ItemView, this, state);
                }
            }
        }

        private ViewHolder Take(int type)
        {
            return pool.TryGetValue(type, out var stack) && stack.Count > 0 ? stack.Pop() : null;
        }

        private void Recycle(ViewHolder holder)
        {
            if (holder.ItemView.ParentGroup == this)
            {
                RemoveView(holder.ItemView);
                adapter?.OnViewDetachedFromWindow(holder);
            }
            adapter?.OnViewRecycled(holder);
            holder.SetPosition(NoPosition);
            if (!pool.TryGetValue(holder.ItemViewType, out var stack)) pool[holder.ItemViewType] = stack = new Stack<ViewHolder>();
            // Each view type's pool grows without limit, where RecyclerView's pool keeps five
            // holders per type by default.
            stack.Push(holder);
        }

        private void RecycleAll()
        {
            foreach (var holder in shown.ToList()) Recycle(holder);
            shown.Clear();
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);

        #endregion

        #region Nested types

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
        }

        private sealed class Observer : AdapterDataObserver
        {
            private readonly RecyclerView owner;
            internal Observer(RecyclerView owner) { this.owner = owner; }
            public override void OnChanged()
            {
                owner.dataSetChanged = true;
                owner.MarkChanged();
            }
            /// <summary>
            /// Any range notification marks the whole list for a rebind rather than only the range,
            /// and no item animation runs, unlike RecyclerView.
            /// </summary>
            public override void OnItemRangeChanged(int positionStart, int itemCount) => owner.MarkChanged();
            public override void OnItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => owner.MarkChanged();
            public override void OnItemRangeInserted(int positionStart, int itemCount) => owner.MarkChanged();
            public override void OnItemRangeRemoved(int positionStart, int itemCount) => owner.MarkChanged();
            public override void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount) => owner.MarkChanged();
        }

        /// <summary>Makes and binds the holders of a list's items.</summary>
        public abstract class Adapter : Java.Lang.Object
        {
            private readonly List<AdapterDataObserver> observers = new List<AdapterDataObserver>();

            protected Adapter() { }

            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public abstract int ItemCount { get; }

            public virtual int GetItemViewType(int position) => 0;

            public virtual long GetItemId(int position) => NoPosition;

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder(holder, position);

            public virtual void OnViewRecycled(Java.Lang.Object holder) { }

            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder) { }

            public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder) { }

            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }

            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView) { }

            public ViewHolder CreateViewHolder(ViewGroup parent, int viewType)
            {
                var holder = OnCreateViewHolder(parent, viewType) ?? throw new Java.Lang.IllegalStateException("OnCreateViewHolder returned null");
                if (holder.ItemView.ParentGroup != null)
                {
                    throw new Java.Lang.IllegalStateException("ViewHolder views must not be attached when created. Ensure that you are not passing 'true' to the attachToRoot parameter of LayoutInflater.inflate(..., boolean attachToRoot)");
                }
                holder.ItemViewType = viewType;
                return holder;
            }

            public void BindViewHolder(ViewHolder holder, int position)
            {
                holder.SetPosition(position);
                // The payload list is always empty, so payloads given to NotifyItemChanged never
                // reach OnBindViewHolder, unlike RecyclerView.
                OnBindViewHolder(holder, position, new List<Java.Lang.Object>());
            }

            public void RegisterAdapterDataObserver(AdapterDataObserver observer)
            {
                if (!observers.Contains(observer)) observers.Add(observer);
            }

            public void UnregisterAdapterDataObserver(AdapterDataObserver observer) => observers.Remove(observer);

            private void Each(Action<AdapterDataObserver> action)
            {
                foreach (var observer in observers.ToList()) action(observer);
            }

            public void NotifyDataSetChanged() => Each(o => o.OnChanged());
            public void NotifyItemChanged(int position) => Each(o => o.OnItemRangeChanged(position, 1));
            public void NotifyItemChanged(int position, Java.Lang.Object payload) => Each(o => o.OnItemRangeChanged(position, 1, payload));
            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Each(o => o.OnItemRangeChanged(positionStart, itemCount));
            public void NotifyItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => Each(o => o.OnItemRangeChanged(positionStart, itemCount, payload));
            public void NotifyItemRangeInserted(int positionStart, int itemCount) => Each(o => o.OnItemRangeInserted(positionStart, itemCount));
            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Each(o => o.OnItemRangeRemoved(positionStart, itemCount));
            public void NotifyItemMoved(int fromPosition, int toPosition) => Each(o => o.OnItemRangeMoved(fromPosition, toPosition, 1));
        }

        public abstract class AdapterDataObserver : Java.Lang.Object
        {
            public virtual void OnChanged() { }
            public virtual void OnItemRangeChanged(int positionStart, int itemCount) { }
            public virtual void OnItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => OnItemRangeChanged(positionStart, itemCount);
            public virtual void OnItemRangeInserted(int positionStart, int itemCount) { }
            public virtual void OnItemRangeRemoved(int positionStart, int itemCount) { }
            public virtual void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount) { }
        }

        /// <summary>An item's view and its position in the adapter.</summary>
        public abstract class ViewHolder : Java.Lang.Object
        {
            private int position = NoPosition;

            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new ArgumentNullException(nameof(itemView), "itemView may not be null");
            }

            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public View ItemView { get; }

            internal void SetPosition(int value) => position = value;

            /// <summary>
            /// Gives the position of the last bind, or NoPosition after recycling; RecyclerView
            /// also gives NoPosition while a data set change is pending, and this does not.
            /// </summary>
            public int AdapterPosition => position;

            public int ItemViewType { get; internal set; }

            public override string ToString() => "ViewHolder{position=" + position + "}";
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView Owner { get; set; }

            public int ChildCount => Owner?.ChildCount ?? 0;

            public View GetChildAt(int index) => Owner?.GetChildAt(index);

            public int ItemCount => Owner?.GetAdapter()?.ItemCount ?? 0;

            /// <summary>
            /// True by default here, where the library's LayoutManager returns false unless a
            /// subclass overrides it.
            /// </summary>
            public virtual bool CanScrollVertically() => true;

            public virtual bool CanScrollHorizontally() => false;
        }

        public class State : Java.Lang.Object
        {
            internal State(int itemCount) { ItemCount = itemCount; }
            public int ItemCount { get; }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            protected ItemDecoration() { }
            protected ItemDecoration(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state) { }
        }

        #endregion
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        /// <summary>
        /// The XML attributes are ignored and a vertical, unreversed manager is made, where the
        /// library reads orientation and reverseLayout from them.
        /// </summary>
        public LinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }

        public virtual int Orientation { get; set; }

        public virtual bool ReverseLayout { get; set; }

        public override bool CanScrollVertically() => Orientation == Vertical;

        public override bool CanScrollHorizontally() => Orientation == Horizontal;
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : this(context, spanCount, Vertical, false) { }

        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
        {
            // Any span count is stored, where the library throws for one below 1; ItemsPerRow then
            // treats such a count as 1.
            SpanCount = spanCount;
        }

        public virtual int SpanCount { get; set; }
    }

    public class OrientationHelper : Java.Lang.Object
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
    }

    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        /// <summary>
        /// Ignores both arguments and draws no divider, unlike the library's DividerItemDecoration.
        /// </summary>
        public DividerItemDecoration(Context context, int orientation) { }
    }
}
