// Stands in for Mono.Android's Android.Views menus and LayoutInflater: menus keep their items
// (read from the app's Resources/menu/*.xml by MenuInflater); LayoutInflater builds the app's
// layouts through Android.Host.Inflater.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Runtime;

namespace Android.Views
{
    public static class Menu
    {
        public const int None = 0;
        public const int First = 1;
    }

    public interface IMenu : IJavaObject
    {
        int Size();

        IMenuItem GetItem(int index);

        IMenuItem FindItem(int id);

        IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title);

        IMenuItem Add(int groupId, int itemId, int order, int titleRes);

        IMenuItem Add(Java.Lang.ICharSequence title);

        IMenuItem Add(int titleRes);

        ISubMenu AddSubMenu(int groupId, int itemId, int order, Java.Lang.ICharSequence title);

        void RemoveItem(int id);

        void Clear();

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

        string Title { get; }

        Java.Lang.ICharSequence TitleFormatted { get; }

        bool IsVisible { get; }

        bool IsEnabled { get; }

        bool IsChecked { get; }

        bool IsCheckable { get; }

        Drawable Icon { get; }

        View ActionView { get; }

        ISubMenu SubMenu { get; }

        bool HasSubMenu { get; }

        IMenuItem SetVisible(bool visible);

        IMenuItem SetEnabled(bool enabled);

        IMenuItem SetChecked(bool @checked);

        IMenuItem SetCheckable(bool checkable);

        IMenuItem SetIcon(int iconRes);

        IMenuItem SetIcon(Drawable icon);

        IMenuItem SetTitle(int title);

        IMenuItem SetTitle(Java.Lang.ICharSequence title);

        IMenuItem SetActionView(View view);

        IMenuItem SetActionView(int resId);

        void SetShowAsAction(ShowAsAction actionEnum);

        IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum);

        IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener);

        IMenuItem SetOnActionExpandListener(IMenuItemOnActionExpandListener listener);

        bool ExpandActionView();

        bool CollapseActionView();
    }

    public interface IMenuItemOnMenuItemClickListener : IJavaObject
    {
        bool OnMenuItemClick(IMenuItem item);
    }

    public interface IMenuItemOnActionExpandListener : IJavaObject
    {
        bool OnMenuItemActionCollapse(IMenuItem item);

        bool OnMenuItemActionExpand(IMenuItem item);
    }

    public static class IMenuExtensions
    {
        public static IMenuItem Add(this IMenu menu, string title)
        {
            return menu.Add(new Java.Lang.String(title));
        }

        public static IMenuItem Add(this IMenu menu, int groupId, int itemId, int order, string title)
        {
            return menu.Add(groupId, itemId, order, new Java.Lang.String(title));
        }

        public static ISubMenu AddSubMenu(this IMenu menu, int groupId, int itemId, int order, string title)
        {
            return menu.AddSubMenu(groupId, itemId, order, new Java.Lang.String(title));
        }
    }

    public static class IMenuItemExtensions
    {
        public static IMenuItem SetTitle(this IMenuItem item, string title)
        {
            return item.SetTitle(new Java.Lang.String(title));
        }
    }

    public class MenuInflater : Java.Lang.Object
    {
        private readonly Context context;

        public MenuInflater(Context context)
        {
            this.context = context;
        }

        /// <summary>Adds the items of Resources/menu/NAME.xml (id, title, visible, enabled, checkable, groups, sub-menus).</summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            // A menu id with no file leaves the menu as it was, where Android throws
            // Resources.NotFoundException.
            var document = AppResources.Menu(menuRes);
            if (document?.Root == null)
            {
                return;
            }
            HostMenu.Fill(context, menu, document.Root, 0);
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        private readonly Context context;

        protected LayoutInflater(Context context)
        {
            this.context = context;
        }

        public Context Context => context;

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public static LayoutInflater FromContext(Context context)
        {
            return From(context);
        }

        public virtual LayoutInflater CloneInContext(Context newContext)
        {
            return From(newContext);
        }

        public View Inflate(int resource, ViewGroup viewGroup)
        {
            return Inflate(resource, viewGroup, viewGroup != null);
        }

        /// <summary>Builds Resources/layout/NAME.xml; attaches it to root when asked and returns root then, else the new view.</summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            return Inflater.Inflate(context, resource, root, attachToRoot);
        }

        public View Inflate(System.Xml.XmlReader parser, ViewGroup root)
        {
            // Always throws, where Android builds the view tree from the parser.
            throw new InflateException("Inflating from a parser is not supported");
        }
    }
}

namespace Android.Host
{
    using Android.Views;

    /// <summary>The menu the host hands to OnCreateOptionsMenu and navigation views.</summary>
    public class HostMenu : Java.Lang.Object, ISubMenu
    {
        private readonly List<HostMenuItem> items = new List<HostMenuItem>();

        public HostMenu()
        {
        }

        internal HostMenu(HostMenuItem owner)
        {
            Item = owner;
        }

        public IMenuItem Item { get; }

        public IReadOnlyList<HostMenuItem> Items => items;

        public bool HasVisibleItems => items.Any(i => i.IsVisible);

        /// <summary>Every item here and in sub-menus.</summary>
        public IEnumerable<HostMenuItem> AllItems()
        {
            foreach (var item in items)
            {
                yield return item;
                if (item.SubMenu is HostMenu sub)
                {
                    foreach (var inner in sub.AllItems())
                    {
                        yield return inner;
                    }
                }
            }
        }

        public int Size() => items.Count;

        public IMenuItem GetItem(int index) => items[index];

        public IMenuItem FindItem(int id) => AllItems().FirstOrDefault(i => i.ItemId == id);

        private HostMenuItem AddItem(int groupId, int itemId, int order, string title)
        {
            var item = new HostMenuItem(groupId, itemId, order, title);
            // Items stay in the order added and the order argument is ignored; Android sorts a
            // menu's items by their order.
            items.Add(item);
            return item;
        }

        public IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title) => AddItem(groupId, itemId, order, title?.ToString());

        public IMenuItem Add(int groupId, int itemId, int order, int titleRes) => AddItem(groupId, itemId, order, AppResources.String(titleRes));

        public IMenuItem Add(Java.Lang.ICharSequence title) => AddItem(0, 0, 0, title?.ToString());

        public IMenuItem Add(int titleRes) => AddItem(0, 0, 0, AppResources.String(titleRes));

        public ISubMenu AddSubMenu(int groupId, int itemId, int order, Java.Lang.ICharSequence title)
        {
            var item = AddItem(groupId, itemId, order, title?.ToString());
            var sub = new HostMenu(item);
            item.SetSubMenu(sub);
            return sub;
        }

        /// <summary>
        /// Removes every item with this id, where Android removes only the first one it finds.
        /// </summary>
        public void RemoveItem(int id) => items.RemoveAll(i => i.ItemId == id);

        public void Clear() => items.Clear();

        public void SetGroupVisible(int group, bool visible)
        {
            foreach (var item in items.Where(i => i.GroupId == group))
            {
                item.SetVisible(visible);
            }
        }

        internal static void Fill(Android.Content.Context context, IMenu menu, System.Xml.Linq.XElement element, int groupId)
        {
            foreach (var child in element.Elements())
            {
                var attrs = new AttributeSet(child);
                switch (child.Name.LocalName)
                {
                    case "group":
                        var group = AppResources.Resolve(attrs.GetAttributeValue("id"));
                        Fill(context, menu, child, group);
                        if (attrs.GetAttributeValue("visible") == "false")
                        {
                            menu.SetGroupVisible(group, false);
                        }
                        break;
                    case "item":
                        var id = AppResources.Resolve(attrs.GetAttributeValue("id"));
                        var title = AppResources.Text(attrs.GetAttributeValue("title"));
                        var sub = child.Element("menu");
                        IMenuItem item;
                        if (sub != null)
                        {
                            // Items read from XML always get order 0, since orderInCategory is not
                            // read.
                            var subMenu = menu.AddSubMenu(groupId, id, 0, new Java.Lang.String(title));
                            Fill(context, subMenu, sub, 0);
                            item = subMenu.Item;
                        }
                        else
                        {
                            item = menu.Add(groupId, id, 0, new Java.Lang.String(title));
                        }
                        if (attrs.GetAttributeValue("visible") == "false")
                        {
                            item.SetVisible(false);
                        }
                        if (attrs.GetAttributeValue("enabled") == "false")
                        {
                            item.SetEnabled(false);
                        }
                        if (attrs.GetAttributeValue("checkable") == "true")
                        {
                            item.SetCheckable(true);
                        }
                        if (attrs.GetAttributeValue("checked") == "true")
                        {
                            item.SetChecked(true);
                        }
                        var showAsAction = attrs.GetAttributeValue("showAsAction");
                        if (showAsAction != null)
                        {
                            var flags = ShowAsAction.Never;
                            flags |= showAsAction.Contains("always") ? ShowAsAction.Always : 0;
                            flags |= showAsAction.Contains("ifRoom") ? ShowAsAction.IfRoom : 0;
                            flags |= showAsAction.Contains("withText") ? ShowAsAction.WithText : 0;
                            flags |= showAsAction.Contains("collapseActionView") ? ShowAsAction.CollapseActionView : 0;
                            item.SetShowAsAction(flags);
                        }
                        var actionLayout = attrs.GetAttributeValue("actionLayout");
                        var actionViewClass = attrs.GetAttributeValue("actionViewClass");
                        if (actionLayout != null && context != null)
                        {
                            item.SetActionView(LayoutInflater.From(context).Inflate(AppResources.Resolve(actionLayout), null, false));
                        }
                        else if (actionViewClass != null && context != null)
                        {
                            var type = Inflater.FindViewType(actionViewClass);
                            if (type != null)
                            {
                                item.SetActionView((View)Activator.CreateInstance(type, context));
                            }
                        }
                        break;
                }
            }
        }
    }

    public class HostMenuItem : Java.Lang.Object, IMenuItem
    {
        private IMenuItemOnMenuItemClickListener clickListener;
        private IMenuItemOnActionExpandListener expandListener;

        public HostMenuItem(int groupId, int itemId, int order, string title)
        {
            GroupId = groupId;
            ItemId = itemId;
            Order = order;
            Title = title;
        }

        public int ItemId { get; }

        public int GroupId { get; }

        public int Order { get; }

        public string Title { get; private set; }

        public Java.Lang.ICharSequence TitleFormatted => Title == null ? null : new Java.Lang.String(Title);

        public bool IsVisible { get; private set; } = true;

        public bool IsEnabled { get; private set; } = true;

        public bool IsChecked { get; private set; }

        public bool IsCheckable { get; private set; }

        public Drawable Icon { get; private set; }

        public View ActionView { get; private set; }

        public ISubMenu SubMenu { get; private set; }

        public bool HasSubMenu => SubMenu != null;

        public ShowAsAction ShowAsAction { get; private set; }

        public bool IsActionViewExpanded { get; private set; }

        internal void SetSubMenu(ISubMenu subMenu) => SubMenu = subMenu;

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }

        public IMenuItem SetEnabled(bool enabled)
        {
            IsEnabled = enabled;
            return this;
        }

        public IMenuItem SetChecked(bool @checked)
        {
            IsChecked = @checked;
            return this;
        }

        public IMenuItem SetCheckable(bool checkable)
        {
            IsCheckable = checkable;
            return this;
        }

        public IMenuItem SetIcon(int iconRes)
        {
            Icon = iconRes == 0 ? null : Android.Content.Res.Resources.System.GetDrawable(iconRes);
            return this;
        }

        public IMenuItem SetIcon(Drawable icon)
        {
            Icon = icon;
            return this;
        }

        public IMenuItem SetTitle(int title)
        {
            Title = AppResources.String(title);
            return this;
        }

        public IMenuItem SetTitle(Java.Lang.ICharSequence title)
        {
            Title = title?.ToString();
            return this;
        }

        public IMenuItem SetActionView(View view)
        {
            ActionView = view;
            return this;
        }

        public IMenuItem SetActionView(int resId)
        {
            ActionView = Inflater.Inflate(Device.CurrentActivity, resId, null, false);
            return this;
        }

        public void SetShowAsAction(ShowAsAction actionEnum)
        {
            ShowAsAction = actionEnum;
        }

        public IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum)
        {
            ShowAsAction = actionEnum;
            return this;
        }

        public IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener)
        {
            clickListener = menuItemClickListener;
            return this;
        }

        public IMenuItem SetOnActionExpandListener(IMenuItemOnActionExpandListener listener)
        {
            expandListener = listener;
            return this;
        }

        /// <summary>Runs the item's own click listener; true when it handled the tap.</summary>
        public bool InvokeClickListener()
        {
            return clickListener != null && clickListener.OnMenuItemClick(this);
        }

        public bool ExpandActionView()
        {
            // Expands even without an action view, where Android returns false unless the item has
            // a collapsible action view.
            if (expandListener == null || expandListener.OnMenuItemActionExpand(this))
            {
                IsActionViewExpanded = true;
            }
            return IsActionViewExpanded;
        }

        public bool CollapseActionView()
        {
            if (expandListener == null || expandListener.OnMenuItemActionCollapse(this))
            {
                IsActionViewExpanded = false;
            }
            return !IsActionViewExpanded;
        }

        public override string ToString() => Title ?? string.Empty;
    }
}
