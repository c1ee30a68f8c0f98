// Stands in for Xamarin.Android's Mono.Android (namespace Android.Views): IMenu and IMenuItem, with a plain list
// of items behind them.
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Views
{
    public interface IMenu : IJavaObject
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem GetItem(int index);
        int Size();
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
    }

    // The menu of a PopupMenu: items sorted by their order, as Android keeps them.
    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        readonly List<MenuItem> items = new List<MenuItem>();

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            MenuItem item = new MenuItem(groupId, itemId, order, title);
            int index = items.FindLastIndex(other => other.Order <= order);
            items.Insert(index + 1, item);
            return item;
        }

        public IMenuItem GetItem(int index)
        {
            // An index out of range throws System.IndexOutOfRangeException in this stub, unlike
            // Android, whose menu throws Java's IndexOutOfBoundsException.
            if (index < 0 || index >= items.Count)
                throw new System.IndexOutOfRangeException("Menu item " + index + " of " + items.Count);
            return items[index];
        }

        public int Size()
        {
            return items.Count;
        }
    }

    internal sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        readonly string title;

        public MenuItem(int groupId, int itemId, int order, string title)
        {
            GroupId = groupId;
            ItemId = itemId;
            Order = order;
            // A null title is stored as an empty string, so TitleFormatted gives an empty string,
            // while Android keeps the null and gives null.
            this.title = title ?? string.Empty;
        }

        public int ItemId { get; }
        public int GroupId { get; }
        public int Order { get; }
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;

        public Java.Lang.ICharSequence TitleFormatted
        {
            get { return new Java.Lang.String(title); }
        }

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

        public override string ToString()
        {
            return title;
        }
    }
}
