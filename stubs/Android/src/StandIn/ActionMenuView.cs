// Stand-in for the action bar's menu view (the host's part): shows the options menu's items and action views.
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.StandIn
{
    /// <summary>
    /// Holds a view per visible menu item: its action view, or a text item that selects it.
    /// It sits in the support toolbar, or at the top of the window when there is none.
    /// </summary>
    internal sealed class ActionMenuView : LinearLayout
    {
        private readonly System.Action<Android.Views.MenuItem> select;

        /// <summary>A menu view whose plain items go to the activity's OnMenuItemSelected.</summary>
        internal ActionMenuView(Activity activity) : this(activity, item => activity.OnMenuItemSelected(0, item))
        {
        }

        internal ActionMenuView(Context context, System.Action<Android.Views.MenuItem> select) : base(context)
        {
            this.select = select;
        }

        internal void Rebuild(MenuBuilder menu)
        {
            foreach (var child in Children.ToArray())
            {
                RemoveView(child);
            }
            foreach (var item in menu.Items.Where(i => i.IsVisible))
            {
                var view = item.ActionView;
                if (view != null)
                {
                    (view.ParentGroup)?.RemoveView(view);
                }
                else
                {
                    view = new ActionMenuItemView(Context, item, select);
                }
                AddView(view);
            }
        }
    }

    /// <summary>A menu item without an action view; tapping it selects the item.</summary>
    internal sealed class ActionMenuItemView : TextView
    {
        internal ActionMenuItemView(Context context, Android.Views.MenuItem item, System.Action<Android.Views.MenuItem> select) : base(context)
        {
            Item = item;
            Id = item.ItemId;
            Text = item.Title ?? string.Empty;
            Enabled = item.IsEnabled;
            Click += (s, e) => select(item);
        }

        internal Android.Views.MenuItem Item { get; }

        internal bool Overflow => (Item.ShowAsAction & (ShowAsAction.Always | ShowAsAction.IfRoom)) == 0;
    }
}
