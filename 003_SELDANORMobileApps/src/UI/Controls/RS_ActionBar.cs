/*
 * Builds and drives the app's tab bar. UpdateActionBar clears the main activity's tabs and adds
 * one tab per available section, with each tab's text set to its ActionBar_Tabs member name. When
 * a tab is selected, that text is parsed back to the enum key and used to look up a fragment in a
 * lazily built static dictionary. The fragment is placed into a fixed container through the
 * event's fragment transaction, and the tab's position is recorded. The Exit tab opens a
 * confirmation dialog instead, and ReplaceActionTab lets callers swap the fragment stored for a
 * tab; all of this state is static and shared process-wide.
 */
using Android.App;
using Android.Util;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.UI.Fragments.Address;
using SELDANOR.MobileApps.UI.Fragments.Bot;
using SELDANOR.MobileApps.UI.Fragments.Calendar;
using SELDANOR.MobileApps.UI.Fragments.Config;
using SELDANOR.MobileApps.UI.Fragments.Draft;
using SELDANOR.MobileApps.UI.Fragments.Editor;
using SELDANOR.MobileApps.UI.Fragments.Message;
using SELDANOR.MobileApps.UI.Fragments.Pending;
using SELDANOR.MobileApps.UI.Fragments.Storage;
using SELDANOR.MobileData.DataObjects.Config;
using System;
using System.Collections.Generic;

namespace SELDANOR.MobileApps.UI.Controls
{
    public static class RS_ActionBar
    {
        /// <summary>
        /// Cache holding one fragment instance per tab key. It has no Exit entry, because
        /// TabOnTabSelected handles Exit without a fragment.
        /// </summary>
        private static Dictionary<ClientEnums.ActionBar_Tabs, Fragment> fragments;
        /// <summary>
        /// Position in the bar, not the enum value, of the last tab whose fragment was shown. The
        /// Exit dialog's cancel path reselects the tab at this position.
        /// </summary>
        private static int lastSelectedTab;

        public static Dictionary<ClientEnums.ActionBar_Tabs, Fragment> Fragments
        {
            // The cache is rebuilt on the first read after it was set to null, so assigning null
            // forces fresh fragment instances on the next access.
            get
            {
                if (fragments == null)
                {
                    fragments = new Dictionary<ClientEnums.ActionBar_Tabs, Fragment>();
                    // Keys must cover every tab that SetTab adds, except Exit, because selection
                    // indexes this dictionary with the key parsed from the tab text.
                    fragments.Add(ClientEnums.ActionBar_Tabs.Messages, new MessageFragment());
                    fragments.Add(ClientEnums.ActionBar_Tabs.Addresses, new AddressFragment());
                    fragments.Add(ClientEnums.ActionBar_Tabs.Calendar, new CalendarFragment());
                    fragments.Add(ClientEnums.ActionBar_Tabs.Editor, new EditorFragment());
                    fragments.Add(ClientEnums.ActionBar_Tabs.Filing, new SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment());
                    fragments.Add(ClientEnums.ActionBar_Tabs.Storage, new StorageFragment());
                    fragments.Add(ClientEnums.ActionBar_Tabs.Drafts, new DraftFragment());
                    fragments.Add(ClientEnums.ActionBar_Tabs.Bot, new BotFragment());
                    fragments.Add(ClientEnums.ActionBar_Tabs.Pendings, new PendingFragment());
                    fragments.Add(ClientEnums.ActionBar_Tabs.Config, new ConfigFragment());
                    fragments.Add(ClientEnums.ActionBar_Tabs.LogIn, new LoginFragment());
                }

                return fragments;
            }
            set
            {
                fragments = value;
            }
        }

        public static int LastSelectedTab
        {
            get
            {
                return lastSelectedTab;
            }
            set
            {
                lastSelectedTab = value;
            }
        }

        /// <summary>
        /// Rebuilds the bar from scratch for the given login state. When authenticated, the
        /// message, address and calendar tabs appear only if the user config holds at least one
        /// book of that kind. The Editor tab appears if there is a message or an address book, and
        /// the remaining sections appear unconditionally. Otherwise only LogIn is added. Exit is
        /// appended in both cases, so it is the last tab added. Nothing happens without a main
        /// activity and action bar, and exceptions are reported through the exception layer.
        /// </summary>
        public static void UpdateActionBar(bool isAuthenticated)
        {
            try
            {
                Log.Info("System5 UI - SELDANOR.MobileApps.UI.Controls/RS_ActionBar/UpdateActionBar", DateTime.Now.ToString());               

                MainActivity mainActivity_ = InterfaceService.MainStartActivity;
                if (mainActivity_ != null && mainActivity_.ActionBar != null)
                {
                    // Removing the old tabs first stops repeated calls from stacking duplicates.
                    // Clearing Fragments drops any instances and ReplaceActionTab substitutions
                    // made before this rebuild.
                    mainActivity_.ActionBar.RemoveAllTabs();
                    Fragments = null;

                    if (isAuthenticated == true)
                    {
                        // If UserConfig is null, the property reads below throw and the catch
                        // reports the error, leaving the bar with no tabs at all.
                        UserConfig userConfig = UserConfigViewModel.UserConfig;

                        if (userConfig.MsgBooks != null && userConfig.MsgBooks.Count > 0)
                            SetTab(mainActivity_.ActionBar, (int)ClientEnums.ActionBar_Tabs.Messages, ClientEnums.ActionBar_Tabs.Messages.ToString());

                        if (userConfig.AddrBooks != null && userConfig.AddrBooks.Count > 0)
                            SetTab(mainActivity_.ActionBar, (int)ClientEnums.ActionBar_Tabs.Addresses, ClientEnums.ActionBar_Tabs.Addresses.ToString());

                        if (userConfig.CalBooks != null && userConfig.CalBooks.Count > 0)
                            SetTab(mainActivity_.ActionBar, (int)ClientEnums.ActionBar_Tabs.Calendar, ClientEnums.ActionBar_Tabs.Calendar.ToString());

                        // Editor is offered when either message books or address books exist.
                        if ((userConfig.MsgBooks != null && userConfig.MsgBooks.Count > 0) || (userConfig.AddrBooks != null && userConfig.AddrBooks.Count > 0))
                            SetTab(mainActivity_.ActionBar, (int)ClientEnums.ActionBar_Tabs.Editor, ClientEnums.ActionBar_Tabs.Editor.ToString());
                        
                        // Android selects the first tab added to an empty bar and fires
                        // TabOnTabSelected. The Fragments getter has to rebuild the cache at that
                        // moment.
                        SetTab(mainActivity_.ActionBar, (int)ClientEnums.ActionBar_Tabs.Filing, ClientEnums.ActionBar_Tabs.Filing.ToString());

                        SetTab(mainActivity_.ActionBar, (int)ClientEnums.ActionBar_Tabs.Storage, ClientEnums.ActionBar_Tabs.Storage.ToString());

                        SetTab(mainActivity_.ActionBar, (int)ClientEnums.ActionBar_Tabs.Drafts, ClientEnums.ActionBar_Tabs.Drafts.ToString());

                        SetTab(mainActivity_.ActionBar, (int)ClientEnums.ActionBar_Tabs.Bot, ClientEnums.ActionBar_Tabs.Bot.ToString());

                        SetTab(mainActivity_.ActionBar, (int)ClientEnums.ActionBar_Tabs.Pendings, ClientEnums.ActionBar_Tabs.Pendings.ToString());

                        SetTab(mainActivity_.ActionBar, (int)ClientEnums.ActionBar_Tabs.Config, ClientEnums.ActionBar_Tabs.Config.ToString());
                    }
                    else
                    {
                        SetTab(mainActivity_.ActionBar, (int)ClientEnums.ActionBar_Tabs.LogIn, ClientEnums.ActionBar_Tabs.LogIn.ToString());
                    }

                    // Exit has no fragment. Selecting it opens the end-application question
                    // instead.
                    SetTab(mainActivity_.ActionBar, (int)ClientEnums.ActionBar_Tabs.Exit, ClientEnums.ActionBar_Tabs.Exit.ToString());
                }                
            }
            catch (Exception exc)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.RS_ActionBar.UpdateActionBar: "
                  + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        /// <summary>
        /// Makes the given fragment the one shown the next time this tab is selected; the fragment
        /// currently on screen is not touched. The key comes from parsing the tab text as an
        /// ActionBar_Tabs name. Empty text is ignored, and unknown text makes Enum.Parse throw,
        /// which is reported. The indexer adds the key if it is missing. The replacement lasts only
        /// until UpdateActionBar clears the cache.
        /// </summary>
        public static void ReplaceActionTab(ActionBar.Tab barTab, Fragment fragment)
        {
            try
            {
                if (barTab != null)
                {
                    int? key = null;
                    if (!String.IsNullOrEmpty(barTab.Text))
                        key = (int)Enum.Parse(typeof(ClientEnums.ActionBar_Tabs), barTab.Text);

                    if (key.HasValue == true)
                        Fragments[(ClientEnums.ActionBar_Tabs)key.Value] = fragment;
                }
            }
            catch (Exception exc)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.RS_ActionBar.ReplaceActionTab: "
                 + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        #region private Voids / Functions

        /// <summary>
        /// Creates one tab whose text is the enum name. The handlers identify tabs by that text
        /// rather than by the numeric tag, so the text must stay parseable as an ActionBar_Tabs
        /// member. Failures are only logged, so one failed tab is skipped and the rest of the bar
        /// is still built.
        /// </summary>
        private static void SetTab(ActionBar bar, int id, string discription)
        {
            try
            {
                ActionBar.Tab barTab = bar.NewTab();
                barTab.SetText(discription);                
                barTab.SetTag(id);

                // Every tab shares this one static handler.
                barTab.TabSelected += TabOnTabSelected;
                bar.AddTab(barTab);
            }
            catch (Exception exc)
            {
                Android.Util.Log.Error("SELDANOR.MobileApps.UI.Controls.RS_ActionBar.SetTab", exc.Message + Environment.NewLine + exc.StackTrace);
            }
        }

        /// <summary>
        /// Runs when a tab becomes selected and parses its text back to an enum key. For Exit it
        /// shows an OK/Cancel warning, where OK finishes the activity and removes its task. For
        /// other keys, the cached fragment replaces the container's content, tagged with the
        /// fragment's class name. LastSelectedTab is updated only for non-Exit tabs, so during the
        /// dialog it still points at the tab shown before Exit was tapped.
        /// </summary>
        private static void TabOnTabSelected(object sender, ActionBar.TabEventArgs tabEventArgs)
        {
            try
            {
                ActionBar.Tab barTab = (ActionBar.Tab)sender;
                
                if (barTab != null)
                {                   
                    int? key = null;
                    if (!String.IsNullOrEmpty(barTab.Text))                        
                        key = (int)Enum.Parse(typeof(ClientEnums.ActionBar_Tabs), barTab.Text);


                    if (key.HasValue == true)
                    {
                        if (key == (int)ClientEnums.ActionBar_Tabs.Exit)
                        {
                            MainActivity mainActivity_ = InterfaceService.MainStartActivity;

                            if (mainActivity_ != null)
                            {
                                RS_YesNoCancel.CreateOKCancelDialogAndDoAction(mainActivity_, ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_EndApplication,
                                    delegate { mainActivity_.FinishAndRemoveTask(); }, 
                                    delegate
                                    {
                                        // Cancel moves the selection off Exit and back to the
                                        // previous tab. That selection fires this handler again
                                        // and shows that tab's fragment.
                                        ActionBar.Tab backBarTab = mainActivity_.ActionBar.GetTabAt(RS_ActionBar.LastSelectedTab);
                                        mainActivity_.ActionBar.SelectTab(backBarTab);
                                    });
                            }
                        }
                        else
                        {
                            Fragment fragment = RS_ActionBar.Fragments[(ClientEnums.ActionBar_Tabs)key.Value];                            
                            // The transaction comes from the tab event and is committed by the
                            // framework after the handler returns, which is why no Commit call
                            // appears here.
                            tabEventArgs.FragmentTransaction.Replace(2131231288, fragment, fragment.GetType().Name);
                            // The position is stored rather than the key, because the cancel path
                            // looks the tab up with GetTabAt.
                            RS_ActionBar.LastSelectedTab = barTab.Position;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Android.Util.Log.Error("SELDANOR.MobileApps.UI.Controls.RS_ActionBar.TabOnTabSelected", exc.Message + Environment.NewLine + exc.StackTrace);
            }
        }        
        #endregion
    }
}
