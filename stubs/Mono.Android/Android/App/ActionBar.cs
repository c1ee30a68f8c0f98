// Stands in for Xamarin.Android's Mono.Android (namespace Android.App): ActionBar in tab mode. Selecting a tab runs
// TabUnselected of the old tab and TabSelected of the new one (TabReselected when it is the same) with one
// FragmentTransaction, committed after the handlers when they put anything into it, as Android does. The first
// tab added is selected. Outside tab mode a selection is only remembered until tab mode is set.
// Changing the tabs from a thread other than the UI thread throws, as Android's tab views do.
using System;
using System.Collections.Generic;

namespace Android.App
{
    public class ActionBar : Java.Lang.Object
    {
        readonly Activity activity;
        readonly List<Tab> tabs = new List<Tab>();
        Tab selectedTab;
        int savedTabPosition = -1;
        ActionBarNavigationMode navigationMode = ActionBarNavigationMode.Standard;

        internal ActionBar(Activity activity)
        {
            this.activity = activity;
            IsShowing = true;
        }

        /// <summary>True unless hidden with Hide.</summary>
        public bool IsShowing { get; private set; }

        public Tab SelectedTab
        {
            get { return navigationMode == ActionBarNavigationMode.Tabs ? selectedTab : null; }
        }

        public int SelectedNavigationIndex
        {
            get { return navigationMode == ActionBarNavigationMode.Tabs && selectedTab != null ? selectedTab.Position : -1; }
        }

        public int TabCount { get { return tabs.Count; } }

        /// <summary>Stand-in: the tabs in order.</summary>
        public IList<Tab> Tabs { get { return tabs.ToArray(); } }

        public ActionBarNavigationMode NavigationMode
        {
            get { return navigationMode; }
            set
            {
                if (navigationMode == value)
                    return;
                if (navigationMode == ActionBarNavigationMode.Tabs)
                {
                    savedTabPosition = SelectedNavigationIndex;
                    SelectTab(null);
                }
                navigationMode = value;
                if (value == ActionBarNavigationMode.Tabs && savedTabPosition >= 0 && savedTabPosition < tabs.Count)
                {
                    int position = savedTabPosition;
                    savedTabPosition = -1;
                    SelectTab(tabs[position]);
                }
            }
        }

        /// <summary>
        /// Show and Hide only set IsShowing here; Android also shows or hides the bar's view.
        /// </summary>
        public void Show()
        {
            IsShowing = true;
        }

        public void Hide()
        {
            IsShowing = false;
        }

        public Tab NewTab()
        {
            return new Tab(this);
        }

        public void AddTab(Tab tab)
        {
            AddTab(tab, tabs.Count == 0);
        }

        public void AddTab(Tab tab, bool setSelected)
        {
            Android.OS.Looper.CheckUiThread();
            if (tab == null)
                throw new ArgumentNullException(nameof(tab));
            if (!tab.HasCallback)
                throw new Java.Lang.IllegalStateException("Action Bar Tab must have a Callback");
            tabs.Add(tab);
            if (setSelected)
                SelectTab(tab);
        }

        public Tab GetTabAt(int index)
        {
            return tabs[index];
        }

        public void RemoveTab(Tab tab)
        {
            Android.OS.Looper.CheckUiThread();
            int position = tabs.IndexOf(tab);
            if (position < 0)
                return;
            bool wasSelected = selectedTab == tab;
            tabs.RemoveAt(position);
            if (wasSelected)
                SelectTab(tabs.Count == 0 ? null : tabs[Math.Max(0, position - 1)]);
        }

        public void RemoveAllTabs()
        {
            Android.OS.Looper.CheckUiThread();
            if (selectedTab != null)
                SelectTab(null);
            tabs.Clear();
            savedTabPosition = -1;
        }

        public void SelectTab(Tab tab)
        {
            Android.OS.Looper.CheckUiThread();
            if (navigationMode != ActionBarNavigationMode.Tabs)
            {
                savedTabPosition = tab != null ? tab.Position : -1;
                return;
            }
            FragmentTransaction transaction = activity.FragmentManager.BeginTransaction();
            if (selectedTab == tab)
            {
                if (selectedTab != null)
                    selectedTab.RaiseReselected(transaction);
            }
            else
            {
                Tab old = selectedTab;
                if (old != null)
                    old.RaiseUnselected(transaction);
                selectedTab = tab;
                if (tab != null)
                    tab.RaiseSelected(transaction);
            }
            if (!transaction.IsEmpty)
                transaction.Commit();
        }

        public class Tab : Java.Lang.Object
        {
            readonly ActionBar bar;

            internal Tab(ActionBar bar)
            {
                this.bar = bar;
            }

            public string Text { get; private set; }

            public Java.Lang.Object Tag { get; private set; }

            public int Position { get { return bar.tabs.IndexOf(this); } }

            public event EventHandler<TabEventArgs> TabSelected;

            public event EventHandler<TabEventArgs> TabUnselected;

            public event EventHandler<TabEventArgs> TabReselected;

            internal bool HasCallback
            {
                get { return TabSelected != null || TabUnselected != null || TabReselected != null; }
            }

            public Tab SetText(string text)
            {
                Text = text;
                return this;
            }

            public Tab SetTag(Java.Lang.Object tag)
            {
                Tag = tag;
                return this;
            }

            public void Select()
            {
                bar.SelectTab(this);
            }

            internal void RaiseSelected(FragmentTransaction ft)
            {
                TabSelected?.Invoke(this, new TabEventArgs(ft));
            }

            internal void RaiseUnselected(FragmentTransaction ft)
            {
                TabUnselected?.Invoke(this, new TabEventArgs(ft));
            }

            internal void RaiseReselected(FragmentTransaction ft)
            {
                TabReselected?.Invoke(this, new TabEventArgs(ft));
            }
        }

        public class TabEventArgs : EventArgs
        {
            public TabEventArgs(FragmentTransaction ft)
            {
                FragmentTransaction = ft;
            }

            public FragmentTransaction FragmentTransaction { get; private set; }
        }
    }
}
