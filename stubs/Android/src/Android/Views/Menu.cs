// Stand-in for the Android.Views menu types of Mono.Android (IMenu, IMenuItem, MenuInflater, ShowAsAction, KeyEvent).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.StandIn;

namespace Android.Views
{
    [Flags]
    public enum ShowAsAction
    {
        Never = 0,
        IfRoom = 1,
        Always = 2,
        WithText = 4,
        CollapseActionView = 8,
    }

    public interface IMenu : IJavaObject
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem Add(int groupId, int itemId, int order, int titleRes);
        IMenuItem Add(string title);
        IMenuItem Add(int titleRes);
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        int Size();
        void Clear();
        void RemoveItem(int id);
        bool HasVisibleItems { get; }
        void SetGroupVisible(int group, bool visible);
    }

    public interface ISubMenu : IMenu
    {
        IMenuItem Item { get; }
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetTitle(int title);
        bool IsVisible { get; }
        IMenuItem SetVisible(bool visible);
        bool IsEnabled { get; }
        IMenuItem SetEnabled(bool enabled);
        bool IsCheckable { get; }
        IMenuItem SetCheckable(bool checkable);
        bool IsChecked { get; }
        IMenuItem SetChecked(bool @checked);
        Drawable Icon { get; }
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetIcon(Drawable icon);
        View ActionView { get; }
        IMenuItem SetActionView(int resId);
        IMenuItem SetActionView(View view);
        void SetShowAsAction(ShowAsAction actionEnum);
        IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum);
        bool HasSubMenu { get; }
        ISubMenu SubMenu { get; }
    }

    /// <summary>Inflates res/menu/&lt;name&gt; into a menu.</summary>
    public class MenuInflater : Java.Lang.Object
    {
        private readonly Context context;

        public MenuInflater(Context context) { this.context = context; }

        public virtual void Inflate(int menuRes, IMenu menu)
        {
            if (!Android.Runtime.ResourceIdManager.TryGetName(menuRes, out var type, out var name) || type != "menu")
            {
                throw new Android.Content.Res.Resources.NotFoundException("Menu resource ID #0x" + menuRes.ToString("x"));
            }
            var document = ResourceStore.Document("menu", name)
                ?? throw new Android.Content.Res.Resources.NotFoundException("Menu resource res/menu/" + name + ".xml is not embedded");
            // Only this stub's MenuBuilder menus can be filled; any other IMenu fails the cast,
            // where Android inflates into any Menu.
            Fill((MenuBuilder)menu, document.Root, 0, true);
        }

        private void Fill(MenuBuilder menu, XElement element, int groupId, bool groupVisible)
        {
            XNamespace android = XmlAttributeSet.AndroidNamespace;
            XNamespace app = XmlAttributeSet.AppNamespace;
            foreach (var child in element.Elements())
            {
                if (child.Name.LocalName == "group")
                {
                    var gid = (string)child.Attribute(android + "id");
                    // Only a group's id and visible are read; its enabled, checkableBehavior and
                    // orderInCategory, which Android applies to the group's items, are ignored.
                    Fill(menu, child, gid == null ? 0 : XmlAttributeSet.ResolveId(gid), groupVisible && (string)child.Attribute(android + "visible") != "false");
                    continue;
                }
                if (child.Name.LocalName != "item") continue;
                var id = (string)child.Attribute(android + "id");
                var orderText = (string)child.Attribute(android + "orderInCategory");
                var item = (MenuItem)menu.Add(groupId, id == null ? 0 : XmlAttributeSet.ResolveId(id), orderText == null ? 0 : int.Parse(orderText), ResourceStore.Text((string)child.Attribute(android + "title")) ?? string.Empty);
                var icon = (string)child.Attribute(android + "icon");
                if (icon != null) item.SetIcon(XmlAttributeSet.Drawable(context, icon));
                item.SetVisible(groupVisible && (string)child.Attribute(android + "visible") != "false");
                item.SetEnabled((string)child.Attribute(android + "enabled") != "false");
                item.SetCheckable((string)child.Attribute(android + "checkable") == "true");
                item.SetChecked((string)child.Attribute(android + "checked") == "true");
                var show = (string)(child.Attribute(app + "showAsAction") ?? child.Attribute(android + "showAsAction"));
                if (show != null)
                {
                    var flags = ShowAsAction.Never;
                    foreach (var part in show.Split('|'))
                    {
                        switch (part.Trim())
                        {
                            case "always": flags |= ShowAsAction.Always; break;
                            case "ifRoom": flags |= ShowAsAction.IfRoom; break;
                            case "withText": flags |= ShowAsAction.WithText; break;
                            case "collapseActionView": flags |= ShowAsAction.CollapseActionView; break;
                        }
                    }
                    item.SetShowAsAction(flags);
                }
                var actionLayout = (string)(child.Attribute(app + "actionLayout") ?? child.Attribute(android + "actionLayout"));
                if (actionLayout != null && ResourceStore.TryParseReference(actionLayout, out _, out var layoutName))
                {
                    item.SetActionView(Android.Runtime.ResourceIdManager.GetId("layout", layoutName));
                }
                var sub = child.Element("menu");
                if (sub != null) Fill((MenuBuilder)item.EnsureSubMenu(), sub, 0, true);
            }
        }
    }

    /// <summary>The menu the host gives to OnCreateOptionsMenu and the bottom navigation view.</summary>
    internal class MenuBuilder : Java.Lang.Object, IMenu
    {
        private readonly List<MenuItem> items = new List<MenuItem>();

        internal MenuBuilder(Context context) { Context = context; }

        internal Context Context { get; }

        internal Action Changed;

        /// <summary>Checking an item unchecks the others (navigation bar menus).</summary>
        internal bool ExclusiveCheck { get; set; }

        internal IReadOnlyList<MenuItem> Items => items.OrderBy(i => i.Order).ToList();

        internal void OnChanged() => Changed?.Invoke();

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(this, groupId, itemId, order, title);
            items.Add(item);
            OnChanged();
            return item;
        }

        public IMenuItem Add(int groupId, int itemId, int order, int titleRes) => Add(groupId, itemId, order, Context.GetString(titleRes));

        public IMenuItem Add(string title) => Add(0, 0, 0, title);

        public IMenuItem Add(int titleRes) => Add(0, 0, 0, Context.GetString(titleRes));

        public IMenuItem FindItem(int id)
        {
            foreach (var item in items)
            {
                if (item.ItemId == id) return item;
                if (item.HasSubMenu && item.SubMenu.FindItem(id) is IMenuItem found) return found;
            }
            return null;
        }

        public IMenuItem GetItem(int index) => Items[index];

        public int Size() => items.Count;

        public void Clear()
        {
            items.Clear();
            OnChanged();
        }

        public void RemoveItem(int id)
        {
            // Every item with the id is removed, where Android removes only the first.
            items.RemoveAll(i => i.ItemId == id);
            OnChanged();
        }

        public bool HasVisibleItems => items.Any(i => i.IsVisible);

        public void SetGroupVisible(int group, bool visible)
        {
            foreach (var item in items.Where(i => i.GroupId == group)) item.SetVisible(visible);
        }
    }

    internal sealed class SubMenuBuilder : MenuBuilder, ISubMenu
    {
        internal SubMenuBuilder(Context context, IMenuItem item) : base(context) { Item = item; }

        public IMenuItem Item { get; }
    }

    internal sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        private readonly MenuBuilder menu;
        private SubMenuBuilder subMenu;

        internal MenuItem(MenuBuilder menu, int groupId, int itemId, int order, string title)
        {
            this.menu = menu;
            GroupId = groupId;
            ItemId = itemId;
            Order = order;
            Title = title;
        }

        public int ItemId { get; }
        public int GroupId { get; }
        public int Order { get; }
        internal string Title { get; private set; }
        public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.String(Title ?? string.Empty);
        public IMenuItem SetTitle(string title) { Title = title; menu.OnChanged(); return this; }
        public IMenuItem SetTitle(int title) => SetTitle(menu.Context.GetString(title));
        public bool IsVisible { get; private set; } = true;
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; menu.OnChanged(); return this; }
        public bool IsEnabled { get; private set; } = true;
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; menu.OnChanged(); return this; }
        public bool IsCheckable { get; private set; }
        public IMenuItem SetCheckable(bool checkable) { IsCheckable = checkable; return this; }
        public bool IsChecked { get; private set; }
        public IMenuItem SetChecked(bool @checked)
        {
            if (@checked && menu.ExclusiveCheck)
            {
                // Every other item of this menu is unchecked, whatever its group or checkability,
                // where Android's exclusive checking covers only the exclusive items of the same
                // group.
                foreach (var other in menu.Items) if (other != this) other.IsChecked = false;
            }
            IsChecked = @checked;
            menu.OnChanged();
            return this;
        }
        public Drawable Icon { get; private set; }
        public IMenuItem SetIcon(int iconRes) { Icon = iconRes == 0 ? null : menu.Context.Resources.GetDrawable(iconRes, null); return this; }
        public IMenuItem SetIcon(Drawable icon) { Icon = icon; return this; }
        public View ActionView { get; private set; }
        internal ShowAsAction ShowAsAction { get; private set; }

        /// <summary>Inflates the layout as the item's action view, as the action bar does.</summary>
        public IMenuItem SetActionView(int resId)
        {
            // A menu resource (the Player's Home passes its action-view menus): its item's app:actionLayout is inflated.
            if (Android.Runtime.ResourceIdManager.TryGetName(resId, out var type, out var name) && type == "menu"
                && ResourceStore.Document("menu", name)?.Descendants("item").Select(i => (string)i.Attribute(ResourceStore.AppNs + "actionLayout")).FirstOrDefault(a => a != null) is string actionLayout
                && ResourceStore.TryParseReference(actionLayout, out _, out var layoutName))
            {
                resId = Android.Runtime.ResourceIdManager.GetId("layout", layoutName);
            }
            // Inflated with no root, so the layout's own layout_ attributes make no layout params;
            // Android inflates it against a new LinearLayout instead.
            ActionView = LayoutInflater.From(menu.Context).Inflate(resId, null, false);
            menu.OnChanged();
            return this;
        }

        public IMenuItem SetActionView(View view)
        {
            ActionView = view;
            menu.OnChanged();
            return this;
        }

        /// <summary>
        /// Always combined with IfRoom is stored as given, where Android throws an
        /// IllegalArgumentException for it.
        /// </summary>
        public void SetShowAsAction(ShowAsAction actionEnum) { ShowAsAction = actionEnum; menu.OnChanged(); }
        public IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum) { SetShowAsAction(actionEnum); return this; }
        public bool HasSubMenu => subMenu != null;
        public ISubMenu SubMenu => subMenu;
        internal ISubMenu EnsureSubMenu() => subMenu ?? (subMenu = new SubMenuBuilder(menu.Context, this));

        public override string ToString() => Title;
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    public enum Keycode
    {
        Back = 4,
        Enter = 66,
        Search = 84,
    }
}
