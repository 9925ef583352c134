// Stand-in for the device's display (the host's part): prints the visible windows as an indented tree of views.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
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

namespace AndroidHost
{
    /// <summary>
    /// Renders the front activity as text. The output has a header with the activity's type and
    /// title, then its visible menu items. Next comes the indented tree of visible views, with each
    /// dialog's tree one level deeper. Last come the toast and the target opened in another app,
    /// which is cleared once it is printed. While the browser is in front, its URL and page replace
    /// the views. Each view line gives the type, the id name and state such as text, checked,
    /// progress, tint, disabled, selected or focused.
    /// </summary>
    internal static class ScreenPrinter
    {
        internal static string Print()
        {
            var text = new StringBuilder();
            var top = AppRuntime.Top;
            if (top == null)
            {
                text.AppendLine("(app closed)");
                return text.ToString();
            }
            text.Append("== ").Append(top.GetType().Name);
            var title = (top as AppCompatActivity)?.SupportActionBar?.Title ?? top.Title;
            if (!string.IsNullOrEmpty(title)) text.Append(" \"").Append(title).Append('"');
            text.AppendLine(" ==");
            if (AppRuntime.BrowserInFront)
            {
                text.AppendLine("[browser] " + Browser.Url + (Browser.Page != null ? "  " + Browser.Page : string.Empty));
                text.AppendLine("(back closes the browser)");
                AppendToast(text);
                return text.ToString();
            }
            var menu = top.OptionsMenu;
            if (menu != null && menu.Items.Any(i => i.IsVisible))
            {
                text.AppendLine("menu: " + string.Join("  ", menu.Items.Where(i => i.IsVisible).Select(i =>
                    IdName(i.ItemId) + (string.IsNullOrEmpty(i.Title) ? string.Empty : " \"" + i.Title + "\"") + (i.IsEnabled ? string.Empty : " (disabled)"))));
            }
            Tree(text, top.Window.DecorView, 0);
            foreach (var window in top.Dialogs)
            {
                var dialog = window.Owner as Dialog;
                text.Append("-- ").Append(dialog?.GetType().Name ?? "Dialog");
                if (dialog is AlertDialog alert && !string.IsNullOrEmpty(alert.Title)) text.Append(" \"").Append(alert.Title).Append('"');
                text.AppendLine(" --");
                Tree(text, window.DecorView, 1);
            }
            AppendToast(text);
            return text.ToString();
        }

        private static void AppendToast(StringBuilder text)
        {
            var toast = AppRuntime.TakeToast();
            if (toast != null) text.AppendLine("toast: \"" + toast + "\"");
            if (AppRuntime.External != null)
            {
                text.AppendLine("opened in another app: " + AppRuntime.External);
                AppRuntime.External = null;
            }
        }

        /// <summary>One line per visible view; the window's own frames are skipped.</summary>
        private static void Tree(StringBuilder text, View view, int depth)
        {
            if (view.Visibility != ViewStates.Visible) return;
            var skip = view is DecorView || view is ActionMenuView || (view.Id == Android.Resource.Id.Content && view.ParentGroup is DecorView);
            if (!skip)
            {
                text.Append(new string(' ', depth * 2)).AppendLine(Line(view));
                depth++;
            }
            if (view is ViewGroup group && !(view is ActionMenuItemView))
            {
                for (var i = 0; i < group.ChildCount; i++) Tree(text, group.GetChildAt(i), depth);
            }
        }

        /// <summary>
        /// An id with no registered name prints as a decimal number. A name whose id has 0x01 as
        /// its top byte is lower-cased, and any other name prints as registered.
        /// </summary>
        internal static string IdName(int id)
        {
            if (!ResourceIdManager.TryGetName(id, out _, out var name)) return id.ToString(CultureInfo.InvariantCulture);
            return (id >> 24) == 0x01 ? name.ToLowerInvariant() : name;
        }

        private static string Quote(string s) => "\"" + (s ?? string.Empty).Replace("\n", "\\n") + "\"";

        private static string Line(View view)
        {
            var line = new StringBuilder(view.GetType().Name);
            if (view.Id != View.NoId && view.Id != 0 && ResourceIdManager.TryGetName(view.Id, out _, out _)) line.Append(" #").Append(IdName(view.Id));
            switch (view)
            {
                case ActionMenuItemView item:
                    line.Append(' ').Append(Quote(item.Text)).Append(" (menu item)");
                    break;
                case EditText edit:
                    line.Append(' ').Append(Quote(edit.Text));
                    if (string.IsNullOrEmpty(edit.Text) && !string.IsNullOrEmpty(edit.Hint)) line.Append(" hint=").Append(Quote(edit.Hint));
                    if (edit.Error != null) line.Append(" error=").Append(Quote(edit.Error));
                    break;
                case CompoundButton check:
                    line.Append(check.Checked ? " [x]" : " [ ]");
                    if (!string.IsNullOrEmpty(check.Text)) line.Append(' ').Append(Quote(check.Text));
                    break;
                case TextView label:
                    if (!string.IsNullOrEmpty(label.Text)) line.Append(' ').Append(Quote(label.Text));
                    break;
                case SeekBar seek:
                    line.Append(" value=").Append(seek.Progress).Append('/').Append(seek.Max);
                    break;
                case ProgressBar progress:
                    line.Append(progress.Indeterminate ? " (busy)" : " " + progress.Progress + "/" + progress.Max);
                    break;
                case ImageView image:
                    if (image.Drawable != null) line.Append(" src=").Append(image.Drawable);
                    if (image.ColorFilter != null) line.Append(" tint=#").Append(((uint)image.ColorFilter.Value).ToString("X8"));
                    break;
                case Toolbar toolbar:
                    if (toolbar.ShowsNavigation) line.Append(" [up]");
                    if (toolbar.ShowsTitle && !string.IsNullOrEmpty(toolbar.Title)) line.Append(" title=").Append(Quote(toolbar.Title));
                    if (!string.IsNullOrEmpty(toolbar.Subtitle)) line.Append(" subtitle=").Append(Quote(toolbar.Subtitle));
                    break;
                case SearchView search:
                    line.Append(" query=").Append(Quote(search.Query));
                    break;
                case RecyclerView list:
                    var adapter = list.GetAdapter();
                    if (adapter == null) line.Append(" (no adapter)");
                    else if (list.GetLayoutManager() == null) line.Append(" (no layout manager)");
                    else line.Append(" items=").Append(adapter.ItemCount).Append(" shown=").Append(list.ChildCount);
                    break;
                case ViewPager2 pager:
                    var count = pager.Adapter?.ItemCount ?? 0;
                    line.Append(count == 0 ? " (no pages)" : " page=" + pager.CurrentItem + "/" + count);
                    break;
                case SwipeRefreshLayout swipe:
                    if (swipe.Refreshing) line.Append(" (refreshing)");
                    break;
            }
            if (!(view is ImageView) && view.BackgroundTintList != null) line.Append(" tint=#").Append(((uint)view.BackgroundTintList.DefaultColor).ToString("X8"));
            if (!view.Enabled) line.Append(" (disabled)");
            if (view.Selected) line.Append(" (selected)");
            if (view.IsFocused) line.Append(" (focused)");
            return line.ToString();
        }

        internal static string Describe(Exception e)
        {
            var inner = e is ActivityException && e.InnerException != null ? e.InnerException : e;
            while (inner is System.Reflection.TargetInvocationException && inner.InnerException != null) inner = inner.InnerException;
            var where = inner.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0);
            return (e is ActivityException ? e.Message : inner.GetType().Name + ": " + inner.Message) + (where != null ? " (" + where + ")" : string.Empty);
        }
    }
}
