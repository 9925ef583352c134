// Stand-in for AndroidX.AppCompat (App, Widget, Content.Res): AppCompatActivity, ActionBar, AlertDialog, Toolbar, SearchView and the AppCompat widgets.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;

namespace AndroidX.AppCompat.App
{
    /// <summary>An activity with the support action bar (the window's, or a toolbar set with SetSupportActionBar).</summary>
    public class AppCompatActivity : FragmentActivity
    {
        private ActionBar actionBar;
        private Toolbar supportToolbar;

        public AppCompatActivity() { }

        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>The action bar: the toolbar's when one was set, the window's when the theme has one, else null.</summary>
        public ActionBar SupportActionBar
        {
            get
            {
                if (actionBar != null) return actionBar;
                if (!Themes.HasWindowActionBar(Themes.ThemeOf(this))) return null;
                var bar = new Toolbar(this) { Title = Title };
                Window.Decor.AddView(bar, 0);
                supportToolbar = bar;
                actionBar = new ActionBar(this, bar);
                if (MenuView != null) AppRuntime.CreateOptionsMenu(this);
                return actionBar;
            }
        }

        public virtual void SetSupportActionBar(Toolbar toolbar)
        {
            if (toolbar != null && toolbar != supportToolbar && Themes.HasWindowActionBar(Themes.ThemeOf(this)))
            {
                throw new Java.Lang.IllegalStateException("This Activity already has an action bar supplied by the window decor. Do not request Window.FEATURE_SUPPORT_ACTION_BAR and set windowActionBar to false in your theme to use a Toolbar instead.");
            }
            if (toolbar == null)
            {
                actionBar = null;
                supportToolbar = null;
                return;
            }
            supportToolbar = toolbar;
            if (string.IsNullOrEmpty(toolbar.Title)) toolbar.Title = Title;
            actionBar = new ActionBar(this, toolbar);
            if (MenuView != null) AppRuntime.CreateOptionsMenu(this);
        }

        internal Toolbar SupportToolbar => supportToolbar;

        /// <summary>As AppCompat's sub-decor: a theme with an action bar shows it above the content.</summary>
        public override void SetContentView(int layoutResID)
        {
            _ = SupportActionBar;
            base.SetContentView(layoutResID);
        }

        public override void SetContentView(View view)
        {
            _ = SupportActionBar;
            base.SetContentView(view);
        }

        internal override ViewGroup MenuContainer => supportToolbar ?? base.MenuContainer;

        public virtual bool OnSupportNavigateUp()
        {
            OnBackPressed();
            return true;
        }

        public override string Title
        {
            get => base.Title;
            set
            {
                base.Title = value;
                if (actionBar != null) actionBar.Title = value;
            }
        }

        public override bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            if (base.OnMenuItemSelected(featureId, item)) return true;
            if (item.ItemId == Android.Resource.Id.Home && actionBar != null && actionBar.HomeAsUp)
            {
                return OnSupportNavigateUp();
            }
            return false;
        }
    }

    /// <summary>The support action bar; writes through to its toolbar.</summary>
    public class ActionBar : Java.Lang.Object
    {
        private readonly AppCompatActivity activity;
        private readonly Toolbar toolbar;

        internal ActionBar(AppCompatActivity activity, Toolbar toolbar)
        {
            this.activity = activity;
            this.toolbar = toolbar;
            toolbar.OwnerBar = this;
        }

        internal AppCompatActivity Activity => activity;

        internal bool HomeAsUp { get; private set; }

        public virtual string Title
        {
            get => toolbar.Title;
            set => toolbar.Title = value;
        }

        public virtual string Subtitle
        {
            get => toolbar.Subtitle;
            set => toolbar.Subtitle = value;
        }

        public virtual void SetTitle(int resId) => Title = activity.GetString(resId);

        public virtual void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
            HomeAsUp = showHomeAsUp;
            toolbar.ShowsNavigation = showHomeAsUp || toolbar.NavigationIcon != null;
        }

        /// <summary>
        /// SetDisplayShowHomeEnabled and SetHomeButtonEnabled change nothing in this stub, unlike
        /// AppCompat, where they change the bar's display options and whether home is enabled.
        /// </summary>
        public virtual void SetDisplayShowHomeEnabled(bool showHome) { }

        public virtual void SetHomeButtonEnabled(bool enabled) { }

        public virtual void SetDisplayShowTitleEnabled(bool showTitle) => toolbar.ShowsTitle = showTitle;

        public virtual void SetHomeAsUpIndicator(int resId) => toolbar.SetNavigationIcon(resId);

        public virtual void SetHomeAsUpIndicator(Drawable indicator) => toolbar.SetNavigationIcon(indicator);

        public virtual void SetCustomView(View view) => toolbar.AddView(view);

        public virtual void SetCustomView(int resId) => LayoutInflater.From(activity).Inflate(resId, toolbar, true);

        public virtual void SetBackgroundDrawable(Drawable d) => toolbar.Background = d;

        /// <summary>
        /// Elevation is only stored in this stub and never reaches the toolbar, unlike AppCompat,
        /// where setting it changes the bar's elevation.
        /// </summary>
        public virtual float Elevation { get; set; }

        public virtual bool IsShowing => toolbar.Visibility == ViewStates.Visible;

        public virtual void Show() => toolbar.Visibility = ViewStates.Visible;

        public virtual void Hide() => toolbar.Visibility = ViewStates.Gone;

        public virtual int Height => toolbar.Height;
    }

    public class AppCompatDialog : Dialog
    {
        public AppCompatDialog(Context context) : base(context) { }
        public AppCompatDialog(Context context, int theme) : base(context, theme) { }
        protected AppCompatDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class AppCompatDialogFragment : DialogFragment
    {
        public AppCompatDialogFragment() { }
        protected AppCompatDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override Dialog OnCreateDialog(Bundle savedInstanceState) => new AppCompatDialog(RequireContext(), Theme);
    }

    /// <summary>A dialog with a title, a message or a custom view, and up to three buttons (android:id/button1..3).</summary>
    public class AlertDialog : AppCompatDialog
    {
        private readonly Dictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
        private string message;
        private View customView;
        private int customLayout;

        protected AlertDialog(Context context) : base(context) { }

        protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { }

        internal string Message => message;

        public void SetMessage(string message)
        {
            this.message = message;
            if (Window.Decor.FindViewById(Android.Resource.Id.Message) is TextView text) text.Text = message ?? string.Empty;
        }

        public override void SetTitle(string title)
        {
            base.SetTitle(title);
            if (Window.Decor.FindViewById(Android.Resource.Id.Title) is TextView text) text.Text = title ?? string.Empty;
        }

        public void SetView(View view) => customView = view;

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => buttons[whichButton] = (text, handler);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            if (!string.IsNullOrEmpty(Title)) root.AddView(new TextView(Context) { Id = Android.Resource.Id.Title, Text = Title });
            if (message != null) root.AddView(new TextView(Context) { Id = Android.Resource.Id.Message, Text = message });
            if (customLayout != 0) customView = LayoutInflater.From(Context).Inflate(customLayout, root, false);
            if (customView != null) root.AddView(customView);
            var bar = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            foreach (var which in new[] { DialogButtonType.Neutral, DialogButtonType.Negative, DialogButtonType.Positive })
            {
                if (!buttons.TryGetValue((int)which, out var button)) continue;
                var id = which == DialogButtonType.Positive ? Android.Resource.Id.Button1 : which == DialogButtonType.Negative ? Android.Resource.Id.Button2 : Android.Resource.Id.Button3;
                var view = new Button(Context) { Id = id, Text = button.Text ?? string.Empty };
                var handler = button.Handler;
                view.Click += (s, e) =>
                {
                    handler?.Invoke(this, new DialogClickEventArgs(which));
                    Dismiss();
                };
                bar.AddView(view);
            }
            if (bar.ChildCount > 0) root.AddView(bar);
            SetContentView(root);
        }

        internal void SetViewLayout(int layoutResId) => customLayout = layoutResId;

        public class Builder : Java.Lang.Object
        {
            private readonly Context context;
            private readonly int theme;
            private string title;
            private string message;
            private View view;
            private int viewLayout;
            private bool cancelable = true;
            private readonly Dictionary<int, (string, EventHandler<DialogClickEventArgs>)> buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
            private EventHandler dismiss;
            private EventHandler cancel;

            public Builder(Context context) : this(context, 0) { }

            public Builder(Context context, int themeResId)
            {
                this.context = context;
                theme = themeResId;
            }

            public Context Context => context;

            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetTitle(int titleId) { title = context.GetString(titleId); return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetMessage(int messageId) { message = context.GetString(messageId); return this; }
            public Builder SetView(View view) { this.view = view; return this; }
            public Builder SetView(int layoutResId) { viewLayout = layoutResId; return this; }
            public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
            /// <summary>
            /// The icon is ignored in this stub and the dialog shows none, unlike AppCompat, which
            /// shows it beside the title.
            /// </summary>
            public Builder SetIcon(int iconId) => this;
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons[(int)DialogButtonType.Positive] = (text, handler); return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(context.GetString(textId), handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons[(int)DialogButtonType.Negative] = (text, handler); return this; }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(context.GetString(textId), handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons[(int)DialogButtonType.Neutral] = (text, handler); return this; }
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNeutralButton(context.GetString(textId), handler);
            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener) { dismiss += (s, e) => listener.OnDismiss((IDialogInterface)s); return this; }
            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) { cancel += (s, e) => listener.OnCancel((IDialogInterface)s); return this; }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context, theme);
                if (title != null) dialog.SetTitle(title);
                if (message != null) dialog.SetMessage(message);
                if (view != null) dialog.SetView(view);
                if (viewLayout != 0) dialog.SetViewLayout(viewLayout);
                foreach (var pair in buttons) dialog.SetButton(pair.Key, pair.Value.Item1, pair.Value.Item2);
                dialog.SetCancelable(cancelable);
                if (dismiss != null) dialog.DismissEvent += dismiss;
                if (cancel != null) dialog.CancelEvent += cancel;
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}

namespace AndroidX.AppCompat.Content.Res
{
    public static class AppCompatResources
    {
        public static ColorStateList GetColorStateList(Context context, int resId) => context.Resources.GetColorStateList(resId, context.Theme);

        public static Drawable GetDrawable(Context context, int resId) => context.Resources.GetDrawable(resId, context.Theme);
    }
}

namespace AndroidX.AppCompat.Widget
{
    /// <summary>The app bar: title, navigation button, and (as support action bar) the options menu.</summary>
    public class Toolbar : ViewGroup
    {
        private string title;

        public Toolbar(Context context) : this(context, null) { }
        public Toolbar(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            title = ResourceStore.Text(XmlAttributeSet.App(attrs, "title") ?? XmlAttributeSet.Android(attrs, "title"));
            Subtitle = ResourceStore.Text(XmlAttributeSet.App(attrs, "subtitle"));
            var icon = XmlAttributeSet.App(attrs, "navigationIcon");
            if (icon != null)
            {
                NavigationIcon = XmlAttributeSet.Drawable(context, icon);
                ShowsNavigation = true;
            }
            var menu = XmlAttributeSet.App(attrs, "menu");
            if (menu != null && ResourceStore.TryParseReference(menu, out _, out var name)) InflateMenu(ResourceIdManager.GetId("menu", name));
        }
        protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal global::AndroidX.AppCompat.App.ActionBar OwnerBar { get; set; }

        internal bool ShowsNavigation { get; set; }

        internal bool ShowsTitle { get; set; } = true;

        public virtual string Title
        {
            get => title;
            set => title = value;
        }

        public virtual Java.Lang.ICharSequence TitleFormatted
        {
            get => title == null ? null : new Java.Lang.String(title);
            set => title = value?.ToString();
        }

        public virtual void SetTitle(int resId) => Title = Context.GetString(resId);

        public virtual string Subtitle { get; set; }

        public virtual Drawable NavigationIcon { get; set; }

        public virtual void SetNavigationIcon(int resId)
        {
            NavigationIcon = resId == 0 ? null : Context.Resources.GetDrawable(resId, null);
            ShowsNavigation = NavigationIcon != null;
        }

        public virtual void SetNavigationIcon(Drawable icon)
        {
            NavigationIcon = icon;
            ShowsNavigation = icon != null;
        }

        public event EventHandler<NavigationClickEventArgs> NavigationClick;

        /// <summary>The navigation button was tapped: its listeners, or "up" for the support action bar.</summary>
        internal bool PerformNavigationClick()
        {
            if (NavigationClick != null)
            {
                NavigationClick?.Invoke(this, new NavigationClickEventArgs(this));
                return true;
            }
            if (OwnerBar != null)
            {
                var home = new MenuBuilder(Context).Add(0, Android.Resource.Id.Home, 0, string.Empty);
                return OwnerBar.Activity.OnMenuItemSelected(0, home);
            }
            return false;
        }

        private MenuBuilder menu;

        public IMenu Menu => menu ?? (menu = new MenuBuilder(Context));

        public void InflateMenu(int resId)
        {
            new MenuInflater(Context).Inflate(resId, Menu);
            RebuildMenu();
        }

        private ActionMenuView ownMenuView;

        private void RebuildMenu()
        {
            if (ownMenuView == null)
            {
                ownMenuView = new ActionMenuView(Context, item => RaiseMenuItemClick(item));
                AddView(ownMenuView);
                menu.Changed = () => ownMenuView.Rebuild(menu);
            }
            ownMenuView.Rebuild(menu);
        }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        internal bool RaiseMenuItemClick(IMenuItem item)
        {
            if (MenuItemClick == null) return false;
            var args = new MenuItemClickEventArgs(true, item);
            MenuItemClick(this, args);
            return args.Handled;
        }

        public class NavigationClickEventArgs : EventArgs
        {
            public NavigationClickEventArgs(View v) { View = v; }
            public View View { get; }
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
    }

    public class LinearLayoutCompat : LinearLayout
    {
        public LinearLayoutCompat(Context context) : base(context) { }
        public LinearLayoutCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayoutCompat(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected LinearLayoutCompat(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    /// <summary>A search field: its query text (search_src_text) raises QueryTextChange; submitting raises QueryTextSubmit.</summary>
    public class SearchView : LinearLayoutCompat
    {
        private readonly SearchAutoComplete queryText;

        public SearchView(Context context) : this(context, null) { }
        public SearchView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public SearchView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            var queryHint = ResourceStore.Text(XmlAttributeSet.App(attrs, "queryHint") ?? XmlAttributeSet.Android(attrs, "queryHint"));
            AddView(new ImageView(context) { Id = ResourceIdManager.EnsureId("id", "search_button") });
            var plate = new LinearLayout(context) { Id = ResourceIdManager.EnsureId("id", "search_plate") };
            queryText = new SearchAutoComplete(context) { Id = ResourceIdManager.EnsureId("id", "search_src_text"), Hint = queryHint };
            plate.AddView(queryText);
            var closeButton = new ImageView(context) { Id = ResourceIdManager.EnsureId("id", "search_close_button") };
            plate.AddView(closeButton);
            AddView(plate);
            queryText.TextChanged += (s, e) => OnQueryTextChanged(queryText.Text);
            // As AppCompat: the close button clears the query (which reports the empty text).
            closeButton.Click += (s, e) => queryText.Text = string.Empty;
        }
        protected SearchView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual string Query => queryText.Text;

        /// <summary>The user presses the search key.</summary>
        internal void Submit()
        {
            var text = queryText.Text;
            // Handled is never read afterwards in this stub, unlike AppCompat, which launches the
            // search itself and hides the keyboard when no listener handles the query.
            if (QueryTextSubmit != null)
            {
                var args = new QueryTextSubmitEventArgs(false, text);
                QueryTextSubmit(this, args);
            }
        }

        private void OnQueryTextChanged(string text)
        {
            QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(false, text));
        }

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;


        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText)
            {
                Handled = handled;
                NewText = newText;
            }

            public bool Handled { get; set; }
            public string NewText { get; }
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query)
            {
                Handled = handled;
                Query = query;
            }

            public bool Handled { get; set; }
            public string Query { get; }
        }

        public class SearchAutoComplete : AppCompatAutoCompleteTextView
        {
            public SearchAutoComplete(Context context) : base(context) { }
            public SearchAutoComplete(Context context, IAttributeSet attrs) : base(context, attrs) { }
            protected SearchAutoComplete(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        }
    }

    public class AppCompatAutoCompleteTextView : AutoCompleteTextView
    {
        public AppCompatAutoCompleteTextView(Context context) : base(context) { }
        public AppCompatAutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AppCompatAutoCompleteTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context) : base(context) { }
        public AppCompatEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class AppCompatCheckBox : CheckBox
    {
        public AppCompatCheckBox(Context context) : base(context) { }
        public AppCompatCheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatCheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatCheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class AppCompatSeekBar : SeekBar
    {
        public AppCompatSeekBar(Context context) : base(context) { }
        public AppCompatSeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatSeekBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatSeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
