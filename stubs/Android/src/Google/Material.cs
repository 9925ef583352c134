// Stand-in for Google.Android.Material (tabs, bottom navigation, bottom sheets, text fields, chips, app bar).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;

namespace Google.Android.Material.Tabs
{
    /// <summary>A row of tabs; each tab is a TabView child, showing its text or its custom view.</summary>
    public class TabLayout : HorizontalScrollView
    {
        private readonly List<Tab> tabs = new List<Tab>();
        private readonly LinearLayout strip;
        private readonly List<IOnTabSelectedListener> listeners = new List<IOnTabSelectedListener>();
        private Tab selected;

        public TabLayout(Context context) : this(context, null) { }
        public TabLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public TabLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            strip = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            AddView(strip);
        }
        protected TabLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int TabCount => tabs.Count;

        public Tab NewTab() => new Tab(this);

        public Tab GetTabAt(int index) => index >= 0 && index < tabs.Count ? tabs[index] : null;

        public void AddTab(Tab tab) => AddTab(tab, tabs.Count == 0);

        public void AddTab(Tab tab, bool setSelected) => AddTab(tab, tabs.Count, setSelected);

        public void AddTab(Tab tab, int position) => AddTab(tab, position, tabs.Count == 0);

        public void AddTab(Tab tab, int position, bool setSelected)
        {
            // Throws System.ArgumentException here, unlike the library, which raises Java's
            // IllegalArgumentException when a tab was created by another TabLayout.
            if (tab.Parent != this) throw new ArgumentException("Tab belongs to a different TabLayout.");
            tabs.Insert(position, tab);
            strip.AddView(tab.View, position);
            if (setSelected) tab.Select();
        }

        public void RemoveAllTabs()
        {
            tabs.Clear();
            strip.RemoveAllViews();
            selected = null;
        }

        public void SelectTab(Tab tab)
        {
            var previous = selected;
            if (previous == tab)
            {
                if (tab != null)
                {
                    foreach (var l in listeners.ToList()) l.OnTabReselected(tab);
                    TabReselected?.Invoke(this, new TabReselectedEventArgs(tab));
                }
                return;
            }
            selected = tab;
            if (previous != null)
            {
                foreach (var l in listeners.ToList()) l.OnTabUnselected(previous);
                TabUnselected?.Invoke(this, new TabUnselectedEventArgs(previous));
            }
            if (tab != null)
            {
                foreach (var l in listeners.ToList()) l.OnTabSelected(tab);
                TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
            }
            foreach (var t in tabs) t.View.Selected = t == tab;
        }

        public void AddOnTabSelectedListener(IOnTabSelectedListener listener) => listeners.Add(listener);

        public void RemoveOnTabSelectedListener(IOnTabSelectedListener listener) => listeners.Remove(listener);

        public event EventHandler<TabSelectedEventArgs> TabSelected;

        public event EventHandler<TabUnselectedEventArgs> TabUnselected;

        public event EventHandler<TabReselectedEventArgs> TabReselected;

        internal IList<Tab> Tabs => tabs;

        public interface IOnTabSelectedListener : IJavaObject
        {
            void OnTabReselected(Tab tab);
            void OnTabSelected(Tab tab);
            void OnTabUnselected(Tab tab);
        }

        public class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab) { Tab = tab; }
            public Tab Tab { get; }
        }

        public class TabUnselectedEventArgs : EventArgs
        {
            public TabUnselectedEventArgs(Tab tab) { Tab = tab; }
            public Tab Tab { get; }
        }

        public class TabReselectedEventArgs : EventArgs
        {
            public TabReselectedEventArgs(Tab tab) { Tab = tab; }
            public Tab Tab { get; }
        }

        public class Tab : Java.Lang.Object
        {
            private string text;
            private View customView;
            private readonly TextView textView;

            internal Tab(TabLayout parent)
            {
                Parent = parent;
                View = new TabView(parent.Context, this);
                textView = new TextView(parent.Context);
                View.AddView(textView);
            }

            internal TabLayout Parent { get; }

            public TabView View { get; }

            public int Position => Parent.tabs.IndexOf(this);

            public bool IsSelected => Parent.selected == this;

            public string Text
            {
                get => text;
                set => SetText(value);
            }

            public Java.Lang.ICharSequence TextFormatted
            {
                get => text == null ? null : new Java.Lang.String(text);
                set => SetText(value?.ToString());
            }

            public Tab SetText(string value)
            {
                text = value;
                textView.Text = value ?? string.Empty;
                return this;
            }

            public Tab SetText(int resId) => SetText(Parent.Context.GetString(resId));

            public View CustomView => customView;

            /// <summary>Inflates the layout with the tab's TabView as parent and shows it instead of the text.</summary>
            public Tab SetCustomView(int resId)
            {
                var view = LayoutInflater.From(Parent.Context).Inflate(resId, View, false);
                return SetCustomView(view);
            }

            public Tab SetCustomView(View view)
            {
                if (customView != null) View.RemoveView(customView);
                customView = view;
                textView.Visibility = view == null ? ViewStates.Visible : ViewStates.Gone;
                if (view != null)
                {
                    view.ParentGroup?.RemoveView(view);
                    View.AddView(view);
                }
                return this;
            }

            /// <summary>
            /// The icon is only stored. The library's tab also draws it in its TabView, which this
            /// stub never does.
            /// </summary>
            public Drawable Icon { get; private set; }

            public Tab SetIcon(int resId)
            {
                Icon = Parent.Context.Resources.GetDrawable(resId, null);
                return this;
            }

            public Tab SetIcon(Drawable icon)
            {
                Icon = icon;
                return this;
            }

            /// <summary>
            /// Only stored here, while the library applies the description to the tab's view for
            /// accessibility.
            /// </summary>
            public string ContentDescription { get; set; }

            public void Select() => Parent.SelectTab(this);
        }

        public sealed class TabView : LinearLayout
        {
            internal TabView(Context context, Tab tab) : base(context)
            {
                Tab = tab;
                Orientation = Orientation.Vertical;
                Clickable = true;
                Click += (s, e) => tab.Select();
            }

            public Tab Tab { get; }
        }
    }

    /// <summary>Keeps a TabLayout's tabs in step with a ViewPager2's pages.</summary>
    public sealed class TabLayoutMediator : Java.Lang.Object
    {
        private readonly TabLayout tabLayout;
        private readonly ViewPager2 viewPager;
        private readonly bool autoRefresh;
        private readonly bool smoothScroll;
        private readonly ITabConfigurationStrategy strategy;
        private RecyclerView.Adapter adapter;
        private PageCallback pageCallback;
        private TabListener tabListener;
        private DataObserver dataObserver;
        private bool attached;

        public TabLayoutMediator(TabLayout tabLayout, ViewPager2 viewPager, ITabConfigurationStrategy tabConfigurationStrategy)
            : this(tabLayout, viewPager, true, tabConfigurationStrategy) { }

        public TabLayoutMediator(TabLayout tabLayout, ViewPager2 viewPager, bool autoRefresh, ITabConfigurationStrategy tabConfigurationStrategy)
            : this(tabLayout, viewPager, autoRefresh, true, tabConfigurationStrategy) { }

        public TabLayoutMediator(TabLayout tabLayout, ViewPager2 viewPager, bool autoRefresh, bool smoothScroll, ITabConfigurationStrategy tabConfigurationStrategy)
        {
            this.tabLayout = tabLayout;
            this.viewPager = viewPager;
            this.autoRefresh = autoRefresh;
            this.smoothScroll = smoothScroll;
            strategy = tabConfigurationStrategy;
        }

        public void Attach()
        {
            if (attached) throw new Java.Lang.IllegalStateException("TabLayoutMediator is already attached");
            adapter = viewPager.Adapter ?? throw new Java.Lang.IllegalStateException("TabLayoutMediator attached before ViewPager2 has an adapter");
            attached = true;
            pageCallback = new PageCallback(tabLayout);
            viewPager.RegisterOnPageChangeCallback(pageCallback);
            tabListener = new TabListener(viewPager, smoothScroll);
            tabLayout.AddOnTabSelectedListener(tabListener);
            if (autoRefresh)
            {
                dataObserver = new DataObserver(this);
                adapter.RegisterAdapterDataObserver(dataObserver);
            }
            Populate();
        }

        public void Detach()
        {
            if (autoRefresh && adapter != null && dataObserver != null) adapter.UnregisterAdapterDataObserver(dataObserver);
            if (tabListener != null) tabLayout.RemoveOnTabSelectedListener(tabListener);
            if (pageCallback != null) viewPager.UnregisterOnPageChangeCallback(pageCallback);
            adapter = null;
            attached = false;
        }

        internal void Populate()
        {
            tabLayout.RemoveAllTabs();
            if (adapter == null) return;
            var count = adapter.ItemCount;
            for (var i = 0; i < count; i++)
            {
                var tab = tabLayout.NewTab();
                strategy.OnConfigureTab(tab, i);
                tabLayout.AddTab(tab, false);
            }
            if (count > 0)
            {
                var current = Math.Min(viewPager.CurrentItem, count - 1);
                tabLayout.SelectTab(tabLayout.GetTabAt(current));
            }
        }

        public interface ITabConfigurationStrategy : IJavaObject
        {
            void OnConfigureTab(TabLayout.Tab tab, int position);
        }

        private sealed class PageCallback : ViewPager2.OnPageChangeCallback
        {
            private readonly TabLayout tabs;
            internal PageCallback(TabLayout tabs) { this.tabs = tabs; }
            public override void OnPageSelected(int position)
            {
                var tab = tabs.GetTabAt(position);
                if (tab != null && !tab.IsSelected) tabs.SelectTab(tab);
            }
        }

        private sealed class TabListener : Java.Lang.Object, TabLayout.IOnTabSelectedListener
        {
            private readonly ViewPager2 pager;
            private readonly bool smooth;
            internal TabListener(ViewPager2 pager, bool smooth) { this.pager = pager; this.smooth = smooth; }
            public void OnTabSelected(TabLayout.Tab tab) => pager.SetCurrentItem(tab.Position, smooth);
            public void OnTabReselected(TabLayout.Tab tab) { }
            public void OnTabUnselected(TabLayout.Tab tab) { }
        }

        private sealed class DataObserver : RecyclerView.AdapterDataObserver
        {
            private readonly TabLayoutMediator mediator;
            internal DataObserver(TabLayoutMediator mediator) { this.mediator = mediator; }
            public override void OnChanged() => mediator.Populate();
            public override void OnItemRangeChanged(int positionStart, int itemCount) => mediator.Populate();
            public override void OnItemRangeInserted(int positionStart, int itemCount) => mediator.Populate();
            public override void OnItemRangeRemoved(int positionStart, int itemCount) => mediator.Populate();
            public override void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount) => mediator.Populate();
        }
    }
}

namespace Google.Android.Material.Navigation
{
    /// <summary>A bar of menu items (app:menu); tapping one raises ItemSelected and checks it when handled.</summary>
    public abstract class NavigationBarView : FrameLayout
    {
        private readonly MenuBuilder menu;
        private readonly LinearLayout itemsView;

        protected NavigationBarView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        protected NavigationBarView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            menu = new MenuBuilder(context) { ExclusiveCheck = true };
            itemsView = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            AddView(itemsView);
            menu.Changed = RebuildItems;
            var menuAttr = XmlAttributeSet.App(attrs, "menu");
            if (menuAttr != null && ResourceStore.TryParseReference(menuAttr, out _, out var name))
            {
                InflateMenu(ResourceIdManager.GetId("menu", name));
            }
        }
        protected NavigationBarView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IMenu Menu => menu;

        public void InflateMenu(int resId)
        {
            new MenuInflater(Context).Inflate(resId, menu);
            var items = menu.Items;
            if (items.Count > 0 && !items.Any(i => i.IsChecked)) items[0].SetChecked(true);
            RebuildItems();
        }

        internal IReadOnlyList<global::Android.Views.MenuItem> Items => menu.Items;

        private void RebuildItems()
        {
            itemsView.RemoveAllViews();
            foreach (var item in menu.Items.Where(i => i.IsVisible))
            {
                var view = new NavigationItemView(Context, this, item);
                itemsView.AddView(view);
            }
        }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public event EventHandler<ItemReselectedEventArgs> ItemReselected;

        internal virtual bool HasReselectedHandlers => ItemReselected != null;

        internal virtual bool RaiseSelected(IMenuItem item)
        {
            var handled = true;
            var any = false;
            if (ItemSelected != null)
            {
                any = true;
                var args = new ItemSelectedEventArgs(true, item);
                ItemSelected(this, args);
                handled = args.Handled;
            }
            return !any || handled;
        }

        internal virtual void RaiseReselected(IMenuItem item)
        {
            ItemReselected?.Invoke(this, new ItemReselectedEventArgs(item));
        }

        /// <summary>As the menu presenter does: a reselect goes to the reselected listener, else to the selected one; a handled select checks the item.</summary>
        internal void PerformSelect(global::Android.Views.MenuItem item)
        {
            if (item.IsChecked && HasReselectedHandlers)
            {
                RaiseReselected(item);
                return;
            }
            if (RaiseSelected(item) && item.IsEnabled)
            {
                foreach (var other in menu.Items) other.SetChecked(other == item);
            }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }

        public class ItemReselectedEventArgs : EventArgs
        {
            public ItemReselectedEventArgs(IMenuItem item) { Item = item; }
            public IMenuItem Item { get; }
        }

        /// <summary>The view of one item: its id is the item's, so the host can tap it by name.</summary>
        internal sealed class NavigationItemView : TextView
        {
            /// <summary>
            /// Shows only the item's title as text, while the library's item view also draws the
            /// item's icon.
            /// </summary>
            internal NavigationItemView(Context context, NavigationBarView bar, global::Android.Views.MenuItem item) : base(context)
            {
                Item = item;
                Id = item.ItemId;
                Text = item.Title ?? string.Empty;
                Enabled = item.IsEnabled;
                Selected = item.IsChecked;
                Click += (s, e) => bar.PerformSelect(item);
            }

            internal global::Android.Views.MenuItem Item { get; }
        }
    }

}

namespace Google.Android.Material.BottomNavigation
{
    public class BottomNavigationView : Google.Android.Material.Navigation.NavigationBarView
    {
        public BottomNavigationView(Context context) : this(context, null) { }
        public BottomNavigationView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public BottomNavigationView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected BottomNavigationView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        [Obsolete]
        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        [Obsolete]
        public event EventHandler<NavigationItemReselectedEventArgs> NavigationItemReselected;

        internal override bool HasReselectedHandlers => base.HasReselectedHandlers || NavigationItemReselected != null;

        internal override bool RaiseSelected(IMenuItem item)
        {
            var handled = base.RaiseSelected(item);
            if (NavigationItemSelected != null)
            {
                var args = new NavigationItemSelectedEventArgs(true, item);
                NavigationItemSelected(this, args);
                handled = args.Handled && handled;
            }
            return handled;
        }

        internal override void RaiseReselected(IMenuItem item)
        {
            base.RaiseReselected(item);
            NavigationItemReselected?.Invoke(this, new NavigationItemReselectedEventArgs(item));
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }

        public class NavigationItemReselectedEventArgs : EventArgs
        {
            public NavigationItemReselectedEventArgs(IMenuItem item) { Item = item; }
            public IMenuItem Item { get; }
        }
    }
}

namespace Google.Android.Material.BottomSheet
{
    /// <summary>
    /// A plain dialog in this stub. The library's BottomSheetDialog puts its content in a sheet at
    /// the bottom of the screen that the user can drag or swipe away, and none of that happens
    /// here.
    /// </summary>
    public class BottomSheetDialog : AppCompatDialog
    {
        public BottomSheetDialog(Context context) : base(context) { }
        public BottomSheetDialog(Context context, int theme) : base(context, theme) { }
        protected BottomSheetDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class BottomSheetDialogFragment : AppCompatDialogFragment
    {
        public BottomSheetDialogFragment() { }
        protected BottomSheetDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override Dialog OnCreateDialog(Bundle savedInstanceState) => new BottomSheetDialog(RequireContext(), Theme);
    }
}

namespace Google.Android.Material.TextField
{
    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : this(context, null) { }
        public TextInputLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public TextInputLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Orientation = Orientation.Vertical;
            Hint = ResourceStore.Text(XmlAttributeSet.Android(attrs, "hint"));
        }
        protected TextInputLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public EditText EditText => Children.OfType<FrameLayout>().SelectMany(f => f.Children).OfType<EditText>().FirstOrDefault() ?? Children.OfType<EditText>().FirstOrDefault();

        /// <summary>
        /// Comes only from android:hint. When the layout has no hint, the library takes the hint of
        /// the child EditText and clears it on that EditText, which this stub does not do.
        /// </summary>
        public string Hint { get; set; }

        /// <summary>
        /// Only stored here. In the library a non-null error turns on and shows the error text
        /// below the field, and null hides it again.
        /// </summary>
        public string Error { get; set; }
    }

    public class TextInputEditText : AndroidX.AppCompat.Widget.AppCompatEditText
    {
        public TextInputEditText(Context context) : base(context) { }
        public TextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextInputEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected TextInputEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace Google.Android.Material.Chip
{
    public class Chip : AndroidX.AppCompat.Widget.AppCompatCheckBox
    {
        public Chip(Context context) : base(context) { }
        public Chip(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Checkable is read only from android:checkable, and only in this constructor, so it
            // is false otherwise. The library also takes it from the chip's style, so filter and
            // choice chips are checkable without the attribute.
            Checkable = XmlAttributeSet.Android(attrs, "checkable") == "true";
        }
        public Chip(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected Chip(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public bool Checkable { get; set; }

        /// <summary>
        /// Only Toggle honours Checkable here. In the library, setting the checked state of a chip
        /// that is not checkable is ignored, but this stub's inherited Checked setter still changes
        /// it.
        /// </summary>
        public override void Toggle()
        {
            if (Checkable) base.Toggle();
        }
    }

}




namespace Google.Android.Material.AppBar
{
    public class AppBarLayout : LinearLayout
    {
        public AppBarLayout(Context context) : this(context, null) { }
        public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
        }
        protected AppBarLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Empty bodies in this stub. The library expands or collapses the app bar, animated unless
        /// animate is false, but here nothing moves.
        /// </summary>
        public void SetExpanded(bool expanded) { }

        public void SetExpanded(bool expanded, bool animate) { }
    }

}
