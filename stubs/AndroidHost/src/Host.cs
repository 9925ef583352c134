// Stand-in for the Android device (the host's part): starts an app on the Mono.Android stand-in and performs the user's input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Runtime;
using Android.StandIn;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Navigation;
using Google.Android.Material.Tabs;

namespace AndroidHost
{
    /// <summary>
    /// One running app. Every input runs on the app's main thread, then the host waits until the
    /// app is idle (nothing queued, no async work pending) before it returns. Ids are resource id
    /// names ("buttonLogin") or numbers; n counts from 0.
    /// </summary>
    public sealed class Host
    {
        private static Host current;
        private int errorsShown;

        private Host(Assembly app)
        {
            App = app;
        }

        /// <summary>The app assembly (TelvaLin.Coach.Droid, TelvaLin.PlayerApp.Droid).</summary>
        public Assembly App { get; }

        /// <summary>How long an input may keep the app busy before the host stops waiting.</summary>
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>False when the last wait ran into the timeout (async work still pending).</summary>
        public bool LastWaitCompleted { get; private set; } = true;

        public static Host Current => current;

        #region Start

        /// <summary>Loads the app assembly by name, creates its [Application] and starts its MainLauncher activity.</summary>
        public static Host Start(string appAssemblyName) => Start(Assembly.Load(new AssemblyName(appAssemblyName)));

        public static Host Start(Assembly app)
        {
            if (current != null) throw new InvalidOperationException("An app is already running in this process.");
            var host = new Host(app);
            current = host;
            MainThread.EnsureStarted();
            MainThread.Invoke(() => AppRuntime.Launch(app));
            host.WaitIdle();
            return host;
        }

        /// <summary>Waits until the app is idle; false after the timeout.</summary>
        public bool WaitIdle()
        {
            LastWaitCompleted = MainThread.WaitIdle(Timeout);
            return LastWaitCompleted;
        }

        /// <summary>Waits until a condition (checked on the main thread) holds, for work the idle wait cannot see; false after the timeout.</summary>
        public bool WaitUntil(Func<bool> condition, TimeSpan? timeout = null)
        {
            var deadline = DateTime.UtcNow + (timeout ?? Timeout);
            while (DateTime.UtcNow < deadline)
            {
                if (Run(condition)) return true;
                System.Threading.Thread.Sleep(20);
            }
            return Run(condition);
        }

        /// <summary>Runs code on the app's main thread and waits for its result (not for the app to be idle).</summary>
        public T Run<T>(Func<T> func) => MainThread.Invoke(func);

        public void Run(Action action) => MainThread.Invoke(action);

        private void Input(Action action)
        {
            try
            {
                MainThread.Invoke(action);
            }
            catch (HostException)
            {
                throw;
            }
            catch (Exception e)
            {
                // The app's own code threw while handling the input: as a crash on a device, it is reported.
                MainThread.Report(e);
            }
            WaitIdle();
        }

        #endregion

        #region State

        /// <summary>The activity in front, or null when the app has closed.</summary>
        public Activity CurrentActivity => Run(() => AppRuntime.Top);

        /// <summary>The activities of the task, bottom first.</summary>
        public IReadOnlyList<Activity> Activities => Run(() => AppRuntime.Stack.ToList());

        /// <summary>The action bar's title (the support toolbar's, or the activity's).</summary>
        public string Title => Run(() =>
        {
            var top = AppRuntime.Top;
            if (top == null) return null;
            return (top as AppCompatActivity)?.SupportActionBar?.Title ?? top.Title;
        });

        /// <summary>Exceptions the app's code threw on its main thread (lifecycle, handlers, async void).</summary>
        public IReadOnlyList<Exception> Errors
        {
            get
            {
                lock (MainThread.Errors) return MainThread.Errors.ToList();
            }
        }

        /// <summary>The last toast shown (kept until the next screen print).</summary>
        public string LastToast => Run(() => AppRuntime.LastToast);

        /// <summary>The URL the browser shows while it is in front of the app.</summary>
        public string BrowserUrl => Run(() => AppRuntime.BrowserInFront ? Browser.Url : null);

        /// <summary>Dialogs and bottom sheets over the current activity, bottom first.</summary>
        public IReadOnlyList<Dialog> Dialogs => Run(() => AppRuntime.Top?.Dialogs.Select(w => w.Owner).OfType<Dialog>().ToList() ?? new List<Dialog>());

        #endregion

        #region Finding views

        /// <summary>The id number of a name ("buttonLogin", "android:id/button1", "button1") or a number.</summary>
        public static int IdOf(string id)
        {
            if (int.TryParse(id, out var number)) return number;
            var name = id;
            if (name.StartsWith("@+id/")) name = name.Substring(5);
            if (name.StartsWith("@id/")) name = name.Substring(4);
            if (name.StartsWith("android:id/")) name = name.Substring(11);
            var value = ResourceIdManager.GetId("id", name);
            if (value != 0) return value;
            var framework = ResourceIdManager.GetFrameworkId("id", name);
            if (framework != 0) return framework;
            var match = ResourceIdManager.Names("id").Where(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).ToList();
            if (match.Count == 1) return match[0].Value;
            throw new HostException("No id named '" + id + "'.");
        }

        /// <summary>The windows in front, topmost first: dialogs, then the activity.</summary>
        internal static List<View> Roots()
        {
            var top = AppRuntime.Top;
            var roots = new List<View>();
            if (top == null) return roots;
            roots.AddRange(top.Dialogs.Select(w => (View)w.DecorView).Reverse());
            roots.Add(top.Window.DecorView);
            return roots;
        }

        private static IEnumerable<View> Walk(View view, bool shownOnly)
        {
            if (shownOnly && view.Visibility != ViewStates.Visible) yield break;
            yield return view;
            if (view is ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    foreach (var child in Walk(group.GetChildAt(i), shownOnly)) yield return child;
                }
            }
        }

        /// <summary>The n-th view with the id, in any window, shown or not; null when absent.</summary>
        public View Find(string id, int n = 0) => Run(() =>
        {
            var number = IdOf(id);
            return Roots().SelectMany(r => Walk(r, false)).Where(v => v.Id == number).Skip(n).FirstOrDefault();
        });

        public T Find<T>(string id, int n = 0) where T : View => (T)Find(id, n);

        /// <summary>True when a view with the id is on screen (itself and its parents visible).</summary>
        public bool IsShown(string id, int n = 0) => Run(() => Find(id, n)?.IsShown ?? false);

        /// <summary>The text of a TextView with the id.</summary>
        public string Text(string id, int n = 0) => Run(() => (Find(id, n) as TextView)?.Text);

        /// <summary>The number of items of a list's adapter.</summary>
        public int ItemCount(string id) => Run(() => (Find(id) as RecyclerView)?.GetAdapter()?.ItemCount ?? 0);

        /// <summary>The n-th shown view with the id in the front window (a dialog on top takes all input).</summary>
        private static View Target(string id, int n)
        {
            var number = IdOf(id);
            var roots = Roots();
            if (roots.Count == 0) throw new HostException("The app has no activity on screen.");
            if (AppRuntime.BrowserInFront) throw new HostException("The browser is in front (back closes it).");
            var front = roots[0];
            var found = Walk(front, true).Where(v => v.Id == number).Skip(n).FirstOrDefault();
            if (found != null) return found;
            var elsewhere = roots.Skip(1).SelectMany(r => Walk(r, true)).Any(v => v.Id == number);
            throw new HostException(elsewhere
                ? "'" + id + "' is behind a dialog."
                : "'" + id + "'" + (n > 0 ? " #" + n : string.Empty) + " is not on screen.");
        }

        /// <summary>
        /// The n-th child of the shown view group with the id (e.g. an area of a body diagram), when there is no n-th
        /// view with that id or nothing reacts to a tap on it; null otherwise.
        /// </summary>
        private static View ChildTarget(string id, int n)
        {
            var number = IdOf(id);
            var roots = Roots();
            if (roots.Count == 0) return null;
            var shown = Walk(roots[0], true).Where(v => v.Id == number).ToList();
            if (shown.Count > n && Reacts(shown[n])) return null;
            return shown.Count > 0 && shown[0] is ViewGroup group && n < group.ChildCount ? group.GetChildAt(n) : null;
        }

        private static bool Reacts(View view)
        {
            for (var v = view; v != null; v = v.ParentGroup)
            {
                if (v.Clickable || v.HasOnClickListeners) return true;
            }
            return false;
        }

        #endregion

        #region Input

        /// <summary>Taps a view; with n, the n-th item of a list (or the n-th view with that id, or else the n-th child of a view group with that id).</summary>
        public string Tap(string id, int? n = null)
        {
            Input(() =>
            {
                View view;
                if (n != null && Target(id, 0) is RecyclerView list)
                {
                    var holder = list.FindViewHolderForAdapterPosition(n.Value)
                        ?? throw new HostException("Item " + n + " of '" + id + "' is not in view (" + list.ChildCount + " shown; scroll first).");
                    view = holder.ItemView;
                    // The touch lands on the clickable view covering the row (e.g. a card inside it).
                    if (!(view.Clickable || view.HasOnClickListeners))
                    {
                        view = Walk(view, true).FirstOrDefault(v => v.Clickable || v.HasOnClickListeners) ?? view;
                    }
                }
                else if (n != null && ChildTarget(id, n.Value) is View child)
                {
                    view = child;
                }
                else
                {
                    view = Target(id, n ?? 0);
                }
                TapView(view);
            });
            return Screen();
        }

        /// <summary>A touch on a view goes to the innermost clickable view under it.</summary>
        internal static void TapView(View view)
        {
            var target = view;
            while (target != null && !(target.Clickable || target.HasOnClickListeners)) target = target.ParentGroup;
            if (target == null) throw new HostException("Nothing reacts to a tap on " + Describe(view) + ".");
            if (!target.Enabled) return;
            if (target is EditText) target.RequestFocus();
            target.PerformClick();
        }

        /// <summary>Types text into an edit field (or a search view's field), replacing what it holds.</summary>
        public string Type(string id, string text)
        {
            Input(() =>
            {
                var view = Target(id, 0);
                var field = view as EditText ?? (view as SearchView)?.FindViewById<EditText>(ResourceIdManager.GetId("id", "search_src_text"))
                    ?? throw new HostException(Describe(view) + " is not a text field.");
                if (!field.Enabled) throw new HostException(Describe(field) + " is disabled.");
                field.RequestFocus();
                field.Type(text ?? string.Empty);
            });
            return Screen();
        }

        /// <summary>Types a query into a search view and presses the search key.</summary>
        public string Submit(string id, string text)
        {
            Input(() =>
            {
                var view = Target(id, 0);
                var search = view as SearchView ?? FindAncestor<SearchView>(view);
                if (search != null)
                {
                    var field = search.FindViewById<EditText>(ResourceIdManager.GetId("id", "search_src_text"));
                    field.RequestFocus();
                    field.Text = text ?? string.Empty;
                    search.Submit();
                    return;
                }
                if (view is EditText edit)
                {
                    edit.RequestFocus();
                    edit.Text = text ?? string.Empty;
                    edit.RaiseEditorAction(Android.Views.InputMethods.ImeAction.Search);
                    return;
                }
                throw new HostException(Describe(view) + " is not a search view.");
            });
            return Screen();
        }

        /// <summary>Drags a seek bar (or the seek bar inside a widget) to a value.</summary>
        public string Slide(string id, int value)
        {
            Input(() =>
            {
                var view = Target(id, 0);
                var bar = view as SeekBar ?? Walk(view, true).OfType<SeekBar>().FirstOrDefault()
                    ?? throw new HostException(Describe(view) + " has no seek bar.");
                if (!bar.Enabled) throw new HostException(Describe(bar) + " is disabled.");
                bar.Slide(value);
            });
            return Screen();
        }

        /// <summary>Selects tab n of a tab layout or bottom bar, or swipes a pager to page n.</summary>
        public string Tab(string id, int n)
        {
            Input(() =>
            {
                var view = Target(id, 0);
                switch (view)
                {
                    case TabLayout tabs:
                        var tab = tabs.GetTabAt(n) ?? throw new HostException("'" + id + "' has " + tabs.TabCount + " tabs.");
                        TapView(tab.View);
                        break;
                    case NavigationBarView bar:
                        var items = bar.Items.Where(i => i.IsVisible).ToList();
                        if (n < 0 || n >= items.Count) throw new HostException("'" + id + "' has " + items.Count + " items.");
                        TapView(bar.FindViewById(items[n].ItemId));
                        break;
                    case ViewPager2 pager:
                        if (!pager.UserInputEnabled) throw new HostException("'" + id + "' does not take swipes.");
                        pager.SetCurrentItem(n, true);
                        break;
                    default:
                        throw new HostException(Describe(view) + " has no tabs.");
                }
            });
            return Screen();
        }

        /// <summary>Selects an options menu item ("home" or "up" is the toolbar's navigation button).</summary>
        public string Menu(string id)
        {
            Input(() =>
            {
                var top = AppRuntime.Top ?? throw new HostException("The app has no activity on screen.");
                if (top.Dialogs.Count > 0) throw new HostException("A dialog is on top.");
                if (id == "home" || id == "up")
                {
                    var toolbar = (top as AppCompatActivity)?.SupportToolbar;
                    if (toolbar != null)
                    {
                        if (!toolbar.PerformNavigationClick()) throw new HostException("The toolbar has no navigation button.");
                        return;
                    }
                    var home = new MenuBuilder(top).Add(0, Android.Resource.Id.Home, 0, string.Empty);
                    top.OnMenuItemSelected(0, home);
                    return;
                }
                var number = IdOf(id);
                var item = top.OptionsMenu?.FindItem(number) as Android.Views.MenuItem;
                if (item == null)
                {
                    var view = Target(id, 0);
                    TapView(view);
                    return;
                }
                if (!item.IsVisible || !item.IsEnabled) throw new HostException("Menu item '" + id + "' is not available.");
                if (item.ActionView != null) TapView(item.ActionView);
                else top.OnMenuItemSelected(0, item);
            });
            return Screen();
        }

        /// <summary>Scrolls a list (ten more rows come into view), a pager to its next page, or the lists inside a view.</summary>
        public string Scroll(string id)
        {
            Input(() =>
            {
                var view = Target(id, 0);
                switch (view)
                {
                    case RecyclerView list:
                        list.ScrollByPage();
                        break;
                    case ViewPager2 pager:
                        pager.SetCurrentItem(pager.CurrentItem + 1, true);
                        break;
                    default:
                        var lists = Walk(view, true).OfType<RecyclerView>().ToList();
                        if (lists.Count == 0) throw new HostException(Describe(view) + " has nothing to scroll.");
                        foreach (var l in lists) l.ScrollByPage();
                        break;
                }
            });
            return Screen();
        }

        /// <summary>Pulls a swipe-refresh layout (or the one around the view) down.</summary>
        public string Refresh(string id)
        {
            Input(() =>
            {
                var view = Target(id, 0);
                var layout = view as SwipeRefreshLayout ?? FindAncestor<SwipeRefreshLayout>(view)
                    ?? throw new HostException(Describe(view) + " is not in a swipe-refresh layout.");
                layout.Pull();
            });
            return Screen();
        }

        /// <summary>The back key.</summary>
        public string Back()
        {
            Input(AppRuntime.Back);
            return Screen();
        }

        private static T FindAncestor<T>(View view) where T : View
        {
            for (var v = view?.ParentGroup; v != null; v = v.ParentGroup)
            {
                if (v is T found) return found;
            }
            return null;
        }

        #endregion

        #region Screen

        /// <summary>The screen as text: the activity, its view tree, dialogs on top, the toast and new errors.</summary>
        public string Screen()
        {
            var text = Run(() => ScreenPrinter.Print());
            var errors = Errors;
            if (errors.Count > errorsShown)
            {
                var lines = errors.Skip(errorsShown).Select(e => "!! " + ScreenPrinter.Describe(e));
                text += string.Join(Environment.NewLine, lines) + Environment.NewLine;
                errorsShown = errors.Count;
            }
            if (!LastWaitCompleted) text += "(still busy after " + Timeout.TotalSeconds + " s)" + Environment.NewLine;
            return text;
        }

        internal static string Describe(View view) => view == null ? "(none)" : view.GetType().Name + (view.Id != View.NoId ? " #" + ScreenPrinter.IdName(view.Id) : string.Empty);

        #endregion
    }

    /// <summary>An input the host cannot perform (unknown id, view not on screen...).</summary>
    public sealed class HostException : Exception
    {
        public HostException(string message) : base(message) { }
    }
}
