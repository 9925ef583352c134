// Stand-in for AndroidX.ViewPager2 (Widget.ViewPager2, Adapter.FragmentStateAdapter): a pager that binds its current page.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.StandIn;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;

namespace AndroidX.ViewPager2.Widget
{
    using RecyclerView = global::AndroidX.RecyclerView.Widget.RecyclerView;

    /// <summary>Shows one page of its adapter at a time; the page is created and bound like a list item.</summary>
    public sealed class ViewPager2 : ViewGroup
    {
        public const int OrientationHorizontal = 0;
        public const int OrientationVertical = 1;

        private RecyclerView.Adapter adapter;
        private readonly List<OnPageChangeCallback> callbacks = new List<OnPageChangeCallback>();
        private readonly Dictionary<int, Stack<RecyclerView.ViewHolder>> pool = new Dictionary<int, Stack<RecyclerView.ViewHolder>>();
        private readonly Observer observer;
        private RecyclerView.ViewHolder page;
        private int currentItem;
        private bool dirty = true;
        private bool firstLayoutDone;

        public ViewPager2(Context context) : this(context, null) { }
        public ViewPager2(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public ViewPager2(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            observer = new Observer(this);
            Orientation = XmlAttributeSet.Android(attrs, "orientation") == "vertical" ? OrientationVertical : OrientationHorizontal;
        }

        public RecyclerView.Adapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null) adapter.UnregisterAdapterDataObserver(observer);
                if (page != null)
                {
                    RemoveView(page.ItemView);
                    page = null;
                }
                pool.Clear();
                adapter = value;
                adapter?.RegisterAdapterDataObserver(observer);
                if (adapter is AndroidX.ViewPager2.Adapter.FragmentStateAdapter fragments) fragments.Pager = this;
                currentItem = 0;
                firstLayoutDone = false;
                MarkDirty();
            }
        }

        public int CurrentItem
        {
            get => currentItem;
            set => SetCurrentItem(value, true);
        }

        /// <summary>
        /// smoothScroll is ignored and the page changes without animation, unlike ViewPager2, which
        /// animates a smooth change.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            var count = adapter?.ItemCount ?? 0;
            if (count == 0) return;
            item = Math.Max(0, Math.Min(item, count - 1));
            if (item == currentItem && firstLayoutDone) return;
            currentItem = item;
            foreach (var callback in callbacks.ToList()) callback.OnPageSelected(item);
            MarkDirty();
        }

        /// <summary>
        /// Only stored and read nowhere here, where ViewPager2 uses it to block swiping.
        /// </summary>
        public bool UserInputEnabled { get; set; } = true;

        /// <summary>
        /// Only stored; the page layout does not change with it, unlike ViewPager2.
        /// </summary>
        public int Orientation { get; set; }

        public void RegisterOnPageChangeCallback(OnPageChangeCallback callback) => callbacks.Add(callback);

        public void UnregisterOnPageChangeCallback(OnPageChangeCallback callback) => callbacks.Remove(callback);

        internal RecyclerView.ViewHolder Page => page;

        internal void MarkDirty()
        {
            dirty = true;
            RequestLayout();
        }

        internal override void OnFrame()
        {
            base.OnFrame();
            if (!dirty) return;
            dirty = false;
            var count = adapter?.ItemCount ?? 0;
            if (adapter == null || count == 0)
            {
                if (page != null)
                {
                    RemoveView(page.ItemView);
                    page = null;
                }
                return;
            }
            if (currentItem >= count) currentItem = count - 1;
            var type = adapter.GetItemViewType(currentItem);
            if (page != null && page.ItemViewType != type)
            {
                RemoveView(page.ItemView);
                Push(page);
                page = null;
            }
            if (page == null)
            {
                page = (pool.TryGetValue(type, out var stack) && stack.Count > 0 ? stack.Pop() : null) ?? adapter.CreateViewHolder(this, type);
            }
            if (page.ItemView.ParentGroup != this)
            {
                page.ItemView.ParentGroup?.RemoveView(page.ItemView);
                AddView(page.ItemView, new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));
            }
            adapter.BindViewHolder(page, currentItem);
            if (!firstLayoutDone)
            {
                // As ViewPager2 does on its first layout.
                firstLayoutDone = true;
                foreach (var callback in callbacks.ToList()) callback.OnPageSelected(currentItem);
            }
        }

        private void Push(RecyclerView.ViewHolder holder)
        {
            adapter?.OnViewRecycled(holder);
            if (!pool.TryGetValue(holder.ItemViewType, out var stack)) pool[holder.ItemViewType] = stack = new Stack<RecyclerView.ViewHolder>();
            stack.Push(holder);
        }

        private sealed class Observer : RecyclerView.AdapterDataObserver
        {
            private readonly ViewPager2 owner;
            internal Observer(ViewPager2 owner) { this.owner = owner; }
            public override void OnChanged() => owner.MarkDirty();
            public override void OnItemRangeChanged(int positionStart, int itemCount) => owner.MarkDirty();
            public override void OnItemRangeInserted(int positionStart, int itemCount) => owner.MarkDirty();
            public override void OnItemRangeRemoved(int positionStart, int itemCount) => owner.MarkDirty();
            public override void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount) => owner.MarkDirty();
        }

        /// <summary>
        /// Only OnPageSelected exists here, where the library's callback also has OnPageScrolled
        /// and OnPageScrollStateChanged.
        /// </summary>
        public abstract class OnPageChangeCallback : Java.Lang.Object
        {
            public virtual void OnPageSelected(int position) { }
        }
    }
}

namespace AndroidX.ViewPager2.Adapter
{
    using RecyclerView = global::AndroidX.RecyclerView.Widget.RecyclerView;
    using Fragment = global::AndroidX.Fragment.App.Fragment;

    /// <summary>Pages that are fragments: each page's fragment is created once and hosted in the page's frame.</summary>
    public abstract class FragmentStateAdapter : RecyclerView.Adapter
    {
        private readonly FragmentManager fragmentManager;
        private readonly Dictionary<long, Fragment> fragments = new Dictionary<long, Fragment>();

        protected FragmentStateAdapter(FragmentActivity fragmentActivity) : this(fragmentActivity.SupportFragmentManager, fragmentActivity.Lifecycle) { }

        protected FragmentStateAdapter(Fragment fragment) : this(fragment.ChildFragmentManager, fragment.Lifecycle) { }

        /// <summary>
        /// The lifecycle is ignored, where the library uses it to time its fragment transactions.
        /// </summary>
        protected FragmentStateAdapter(FragmentManager fragmentManager, AndroidX.Lifecycle.Lifecycle lifecycle)
        {
            this.fragmentManager = fragmentManager;
        }

        internal AndroidX.ViewPager2.Widget.ViewPager2 Pager { get; set; }

        public abstract Fragment CreateFragment(int position);

        public override long GetItemId(int position) => position;

        public sealed override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var frame = new FrameLayout(parent.Context) { Id = View.GenerateViewId() };
            frame.SetLayoutParametersQuietly(new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            return new FragmentViewHolder(frame);
        }

        public sealed override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var container = (FrameLayout)holder.ItemView;
            var id = GetItemId(position);
            if (!fragments.TryGetValue(id, out var fragment))
            {
                fragment = CreateFragment(position);
                // Fragments stay in this map and in the manager for good, where the library
                // removes those of pages far from the current one and saves their state.
                fragments[id] = fragment;
            }
            // The page's frame shows this fragment's view only.
            foreach (var child in container.Children.ToArray())
            {
                if (child != fragment.View) container.RemoveView(child);
            }
            if (!fragment.IsAdded)
            {
                fragmentManager.AddFragment(fragment, container.Id, "f" + id, container);
            }
            else if (fragment.View != null && fragment.View.ParentGroup != container)
            {
                fragment.View.ParentGroup?.RemoveView(fragment.View);
                container.AddView(fragment.View);
            }
        }

        public sealed class FragmentViewHolder : RecyclerView.ViewHolder
        {
            internal FragmentViewHolder(FrameLayout container) : base(container) { }
        }
    }
}
