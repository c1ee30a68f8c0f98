// Stands in for Xamarin.Android's Mono.Android (namespace Android.Widget): PopupMenu. Show puts it on the current
// screen (StandIn.CurrentPopup); choosing an item raises MenuItemClick and then closes the menu, as on Android.
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public class PopupMenu : Java.Lang.Object
    {
        readonly Menu menu = new Menu();

        public PopupMenu(Context context, View anchor) : this(context, anchor, GravityFlags.NoGravity)
        {
        }

        public PopupMenu(Context context, View anchor, GravityFlags gravity)
        {
            Context = context;
            Anchor = anchor;
            Gravity = gravity;
        }

        public Context Context { get; private set; }

        public View Anchor { get; private set; }

        public GravityFlags Gravity { get; private set; }

        public IMenu Menu
        {
            get { return menu; }
        }

        public bool IsShowing { get; private set; }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public event EventHandler<DismissEventArgs> DismissEvent;

        public void Show()
        {
            IsShowing = true;
            StandIn.CurrentPopup = this;
        }

        public void Dismiss()
        {
            bool wasShowing = IsShowing;
            IsShowing = false;
            if (StandIn.CurrentPopup == this)
                StandIn.CurrentPopup = null;
            if (wasShowing)
                DismissEvent?.Invoke(this, new DismissEventArgs(this));
        }

        // Device-facing: the user picks the visible, enabled item with this title (case-insensitive); false when
        // the menu is not shown or has no such item.
        public bool PerformItemClick(string title)
        {
            if (!IsShowing)
                return false;
            for (int i = 0; i < menu.Size(); i++)
            {
                IMenuItem item = menu.GetItem(i);
                // In this stub every matching item raises MenuItemClick and closes the menu, while
                // on Android an item's own click listener is called first and can consume the
                // click, and an item with a sub-menu opens it instead.
                if (item.IsVisible && item.IsEnabled && string.Equals(item.TitleFormatted.ToString(), title, StringComparison.OrdinalIgnoreCase))
                {
                    MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, item));
                    Dismiss();
                    return true;
                }
            }
            return false;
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

        public class DismissEventArgs : EventArgs
        {
            public DismissEventArgs(PopupMenu menu)
            {
                Menu = menu;
            }

            public PopupMenu Menu { get; }
        }
    }
}
