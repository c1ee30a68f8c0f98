/*
 * Shows the entries of the folder picked in a folder tree as a grid and lets the user open an
 * entry, load the next page or reload the folder. Most state lives in the FolderViewModel
 * singleton, not in this fragment: the entry list, the picked entry, the last message and the
 * saved scroll position. OnCreateView wires the buttons and the grid, and OnResume registers this
 * fragment with the view model and calls SetGridView. SetGridView binds the entry list through a
 * reusable adapter, restores the scroll position on a later UI-thread turn and writes the entry
 * count to the task bar. Entry clicks, paging and refresh each show the activity's progress
 * dialog, fetch data on a thread-pool thread and return to the UI thread to dismiss the dialog and
 * update the view.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Comm;
using SELDANOR.MobileApps.UI.Controls;
using Java.Lang;
using System.Threading;
using SELDANOR.MobileApps.Data.ViewModel.Filing;
using SELDANOR.MobileApps.UI.Adapter;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileApps.Utils;


namespace SELDANOR.MobileApps.UI.Fragments.Filing
{
    /// <summary>
    /// This class is used for the entries display of the folder. 
    /// </summary>
    public class FolderEntriesFragment : Fragment
    {
        # region Private Members

        /// <summary>
        /// Exposed and replaceable through FolderEntriesFragmentLockObject.
        /// </summary>
        private object folderEntriesFragmentLockObject = new object();

        #region TreeNode

        /// <summary>
        /// Backing field that caches the tree node once SelectedNode has found one.
        /// </summary>
        private TreeNode selectedNode;

        /// <summary>
        /// Lazily reads the selected tree node the first time it is needed and then keeps returning
        /// the cached node. Later changes to the tree selection are not picked up through this
        /// property. Button_LoadNext_FolderEntriesView_Click reads the tree directly on each click
        /// instead.
        /// </summary>
        public TreeNode SelectedNode
        {
            get
            {
                try
                {
                    if (selectedNode == null)
                    {
                        
                        // If GetSelectedObject returns null, the field stays null and the next
                        // access asks the tree again. If FolderTreeNode itself is null, the
                        // dereference throws, the catch below reports it, and null is returned.
                        selectedNode = FolderViewModel.getInstance().FolderTreeNode.GetSelectedObject();
                    }
                }
                catch (System.Exception ex)
                {
                    // Each entry point in this class uses the same pattern: catch every exception,
                    // build a message from the method name, the exception text and the stack
                    // trace, and pass it to ExceptionLayer with true. Nothing escapes to the
                    // caller or to the Android event loop.
                    string message = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderEntriesFragment.SelectedNode: " + ex.Message + Environment.NewLine + ex.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                }

                return selectedNode;
            }
        }

        #endregion

        #region Dialog

        /// <summary>
        /// Contains a object which a lock object
        /// </summary>
        public object FolderEntriesFragmentLockObject
        {
            get
            {
                return folderEntriesFragmentLockObject;
            }
            set
            {
                folderEntriesFragmentLockObject = value;
            }
        }

        #endregion

        #region SwipeRefreshLayoutInUse

        /// <summary>
        /// Flag to detect, if swipe refresh layout is in use
        /// </summary>
        private bool swipeRefreshLayoutInUse = false;

        /// <summary>
        /// Contains a boolean which indicates if swiperefreshlayout is in use
        ///
        /// True... Swipe Refresh Layout is in use
        /// False... Swipe Refresh Layout is not in use
        /// </summary>
        public bool SwipeRefreshLayoutInUse
        {
            get
            {
                return swipeRefreshLayoutInUse;
            }
            set
            {
                swipeRefreshLayoutInUse = value;
            }
        }

        #endregion

        #region FolderEntrAdapter

        /// <summary>
        /// Created the first time SetGridView has entries to show, then reused on later binds by
        /// swapping its Entries and SelectedEntrie.
        /// </summary>
        private FolderEntriesGridAdapter folderEntrAdapter;
        public FolderEntriesGridAdapter FolderEntrAdapter
        {
            get
            {
                return folderEntrAdapter;
            }
            set
            {
                folderEntrAdapter = value;
            }
        }

        #endregion

        #endregion

        #region Override

        #region Methods

        #region OnCreateView

        /// <summary>
        /// Method is called everytime a instance of this class is created
        /// </summary>
        /// <param name="inflater">View inflater</param>
        /// <param name="container">View group</param>
        /// <param name="savedInstanceState">System.OS.Bundle</param>
        /// <returns>Returns the sytem view.</returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is ignored; the view returned to Android is the one inflated below.
            base.OnCreateView(inflater, container, savedInstanceState);

            // Inflates with a null root, so the layout is not attached here and its root layout
            // parameters are not resolved against the container. If the wiring below fails, this
            // view is still returned but has no handlers.
            View contactsFragmentView = inflater.Inflate(Resource.Layout.folder_entries_fragment, null);


            try
            {
                // initilize RS_ActionBar
                Activity.ActionBar.Show();
                // Passes the currently selected action-bar tab and this fragment to RS_ActionBar
                // after the bar is made visible.
                RS_ActionBar.ReplaceActionTab(Activity.ActionBar.SelectedTab, this);



                // link 'Button_LoadNext_FolderEntriesView' button to event
                Button Button_LoadNext_FolderEntriesView = contactsFragmentView.FindViewById<Button>(Resource.Id.Button_LoadNext_FolderEntriesView);
                // Paging handler; it fetches more entries for the selected node after the view
                // model's LastMessage.
                Button_LoadNext_FolderEntriesView.Click += Button_LoadNext_FolderEntriesView_Click;

                // link 'GridView' to event
                GridView gridView = contactsFragmentView.FindViewById<GridView>(Resource.Id.FolderView_GridView);
                // The grid's click handler opens the tapped entry's message.
                gridView.ItemClick += GridView_ItemClick;

                // link 'Button_Refresh_FolderEntriesView' button to event
                Button Button_Refresh_FolderEntriesView = contactsFragmentView.FindViewById<Button>(Resource.Id.Button_Refresh_FolderEntriesView);
                // Reload handler; it replaces the whole entry list with a fresh first fetch.
                Button_Refresh_FolderEntriesView.Click += Button_Refresh_FolderEntriesView_Click;
            }
            catch (System.Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderEntriesFragment.OnCreateView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return contactsFragmentView;
        }

        #endregion

        #region OnStart

        /// <summary>
        /// Method is called after 'OnCreate'
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();

        }

        #endregion

        #region OnResume

        /// <summary>
        /// Method is called after 'OnStart'
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            try
            {
                //bind to service filed
                if (BaseSystemData.ConnectToAndroidService() && BaseSystemData.System5MobileBackroundServices != null)
                {
                    // Sets the background service's foreground area to Default, but only when the
                    // service connection succeeds and the service object exists. Otherwise the
                    // step is skipped and the grid is still bound below.
                    BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = ClientEnums.UI_Area.Default;
                }


                // set the current opened FolderEntriesFragment
                FolderViewModel.getInstance().MainFragment = this;
                // Registers this instance as the view model's main fragment and in its
                // visited-fragments list before the grid is bound.
                FolderViewModel.getInstance().ValidateAndAddToListOfVisitedFragments(this);

                // Binding happens on every resume, so entries changed while the fragment was
                // hidden, for example by a refresh, show up when it returns.
                SetGridView();


            }
            catch (System.Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderEntriesFragment.OnResume: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        #endregion

        #region OnPause

        /// <summary>
        /// Method is called after 'OnResume'
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

        }

        #endregion

        #region OnStop

        /// <summary>
        /// Method is called if the Fragment is no longer visible (when a new Fragment is active or the old one is removed from stack)
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();

            try
            {
                // save first visible position in view model
                GridView gridView = this.View.FindViewById<GridView>(Resource.Id.FolderView_GridView);
                // Stores the scroll position only when the grid holds items, so an empty grid does
                // not overwrite a saved position with 0. this.View is used without a check. If it
                // is null, the resulting exception is caught and reported below.
                if (gridView.Count > 0)
                {
                    // SetSelectedRecord reads this value on the next bind to restore the scroll.
                    FolderViewModel.getInstance().GridViewFirstVisiblePosition = gridView.FirstVisiblePosition;
                }
            }
            catch (System.Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Fragments.Message.MessageDetailsFragment.OnStop: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        #endregion

        #endregion

        #endregion

        #region Methods

        #region SetGridView

        /// <summary>
        /// Method is called to set the GridView
        /// </summary>
        private void SetGridView()
        {
            try
            {
                // Always reads the current entry list from the view model, so refresh and paging
                // only need to update the view model and then call this method.
                GridView gridView = this.View.FindViewById<GridView>(Resource.Id.FolderView_GridView);
                List<FolderAndStorageEntries> selectedFolderEntries = FolderViewModel.getInstance().SelectedFolderEntries;

                // Saves the current scroll position before the adapter data is replaced, so a
                // rebind after a refresh can scroll back to where the user was.
                if (gridView.Count > 0)
                {
                    FolderViewModel.getInstance().GridViewFirstVisiblePosition = gridView.FirstVisiblePosition;
                }

                // A null or empty list skips adapter work and detaches the adapter in the else
                // branch.
                if (selectedFolderEntries != null && selectedFolderEntries.Count > 0)
                {
                    FolderAndStorageEntries selectedFolderEntrie = FolderViewModel.getInstance().SelectedFolderEntrie;

                    // Reuses the existing adapter: it receives the new list and selected entry,
                    // and NotifyDataSetChanged tells the grid to redraw.
                    if (FolderEntrAdapter != null)
                    {
                        FolderEntrAdapter.Entries = selectedFolderEntries;
                        FolderEntrAdapter.SelectedEntrie = selectedFolderEntrie;
                        FolderEntrAdapter.NotifyDataSetChanged();
                    }
                    else
                    {
                        // First bind: the adapter is built with this fragment, the entry list and
                        // the currently selected entry.
                        FolderEntrAdapter = new FolderEntriesGridAdapter(this, selectedFolderEntries, selectedFolderEntrie);
                    }

                    // Attaches the adapter only when the grid has none or shows no items. A grid
                    // that already displays this adapter is refreshed through NotifyDataSetChanged
                    // above.
                    if (gridView.Adapter == null || gridView.Count == 0)
                    {
                        gridView.Adapter = FolderEntrAdapter;
                    }

                    // Hops to a pool thread only to post SetSelectedRecord back to the UI thread.
                    // The selection is therefore applied on a later UI-thread turn, not inside the
                    // current binding pass. The entry list is captured by the delegate.
                    ThreadPool.QueueUserWorkItem(delegate(object test)
                    {
                        try
                        {
                            // The fragment may have been detached before the pool thread runs.
                            // Activity is then null and the scroll restore is skipped.
                            if (Activity != null)
                            {
                                Activity.RunOnUiThread(delegate()
                                {
                                    try
                                    {
                                        // set selection in gridview  
                                        this.SetSelectedRecord(selectedFolderEntries);
                                    }
                                    catch (System.Exception ex)
                                    {
                                        string message = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderEntriesFragment.SetGridView (RunOnUiThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                                    }
                                });
                            }
                        }
                        catch (System.Exception ex)
                        {
                            string message = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderEntriesFragment.SetGridView (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                        }
                    });
                }
                else
                {
                    // With no entries, the grid is emptied by removing its adapter. The
                    // FolderEntrAdapter field is kept for reuse.
                    gridView.Adapter = null;
                }

                // set information text in actionbar
                this.SetInformationArea();
            }
            catch (System.Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderEntriesFragment.SetGridView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        #endregion

        #region SetSelectedRecord

        /// <summary>
        /// Method is called to set the selected item in gridview
        /// </summary>
        private void SetSelectedRecord(List<FolderAndStorageEntries> entries)
        {
            try
            {
                // select the right item in gridview  
                GridView gridView = this.View.FindViewById<GridView>(Resource.Id.FolderView_GridView);
                // A saved first-visible position above 0 takes priority. A saved value of 0 counts
                // as no saved position and falls through to EntriePosition. Example: a saved value
                // of 12 scrolls the grid so item 12 is first.
                if (FolderViewModel.getInstance().GridViewFirstVisiblePosition > 0)
                {
                    gridView.SetSelection(FolderViewModel.getInstance().GridViewFirstVisiblePosition);
                }
                else
                {
                    // EntriePosition is the fallback anchor. Example: 10 entries with position 7
                    // call SetSelection(3), scrolling to 4 items before the entry. With 3 entries,
                    // any non-negative position calls SetSelection(0).
                    int position = FolderViewModel.getInstance().EntriePosition;
                    // Nothing is selected when the list is null or empty, or when EntriePosition
                    // is negative.
                    if (entries != null && entries.Count > 0 && position >= 0)
                    {
                        if (entries.Count >= 4)
                        {
                            gridView.SetSelection(position - 4);
                        }
                        else
                        {
                            gridView.SetSelection(0);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderEntriesFragment.SetSelectedRecord: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        #endregion

        #region GridView_ItemClick

        /// <summary>
        /// Method is called if GridView Item was clicked
        /// </summary>
        /// <param name="sender">GridView</param>
        /// <param name="e">AdapterView.ItemClickEventArgs</param>
        void GridView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // The grid's items come back as Java.Lang.Object wrappers. The entry is pulled out
                // through reflection on a public property named Instance.
                GridView gridView = (GridView)sender;
                Java.Lang.Object item = gridView.GetItemAtPosition(e.Position);
                // If the runtime type has no Instance property, the click does nothing: no dialog
                // and no navigation.
                PropertyInfo property = item.GetType().GetProperty("Instance");

                // The value is cast with as, so a non-FolderAndStorageEntries value stores null as
                // the selected entry. The MessageID dereference on the pool thread then throws,
                // and the catch there closes the dialog.
                if (property != null)
                {

                    // set selected message
                    FolderViewModel.getInstance().SelectedFolderEntrie = property.GetValue(item, null) as FolderAndStorageEntries;
                    ((MainActivity)Activity).ProgressDialog.Show();

                    // If GetMessage throws, the catch block below posts a UI callback that closes
                    // the progress dialog shown above.
                    ThreadPool.QueueUserWorkItem(delegate(object FilingThread_GetMessage)
                           {
                               try
                               {
                                   // Loads the message by the selected entry's MessageID,
                                   // honouring the device's HTML-text setting. It runs on a pool
                                   // thread, so the progress dialog stays responsive. The result
                                   // is stored in the view model for the details fragment to read.
                                   FolderViewModel.getInstance().SelectedMessage = FolderViewModel.getInstance().GetMessage(FolderViewModel.getInstance().SelectedFolderEntrie.MessageID, BaseSystemData.DeviceData.IsHtmlTextEnabled);

                                   if (Activity != null)
                                   {
                                       Activity.RunOnUiThread(delegate()
                                       {
                                           try
                                           {
                                               ((MainActivity)Activity).ProgressDialog.Dismiss();

                                               // Navigates only when a message came back. A null
                                               // result just closes the dialog and leaves the user
                                               // on the grid.
                                               if (FolderViewModel.getInstance().SelectedMessage != null)
                                               {
                                                   NavFragment.NavigateToFragment(Activity, new FolderEntrieDetailsFragment());
                                               }
                                           }
                                           catch (System.Exception ex)
                                           {
                                               string message = "Error in SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment.GridView_ItemClick (RunOnUiThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                               BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                                           }
                                       });
                                   }
                               }
                               catch (System.Exception ex)
                               {
                                   string message = "Error in SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment.GridView_ItemClick (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                   BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);

                                   // Copies Activity once, so the null check and the posted lambda
                                   // use the same reference even if the fragment detaches
                                   // meanwhile.
                                   Activity activity = Activity;
                                   if (activity != null)
                                   {
                                       DataUtil.RunActionOnUiThread(activity, () => ((MainActivity)activity).ProgressDialog.Dismiss());
                                   }
                               }                       
                           });
                }
            }
            catch (System.Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderEntriesFragment.GridView_ItemClick: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        #endregion

        #region SetInformationArea

        /// <summary>
        /// Method is called to set information on right side
        /// </summary>
        private void SetInformationArea()
        {
            try
            {
                // Skips the update entirely when the fragment is no longer attached to an
                // activity.
                Activity activity = Activity;

                if (activity != null)
                {
                    // initialize objects
                    MainActivity mainActivity = (MainActivity)activity;

                    if (mainActivity != null)
                    {
                        List<FolderAndStorageEntries> selectedFolderEntries = FolderViewModel.getInstance().SelectedFolderEntries;
                        string text = string.Empty;

                        // The text stays empty unless both the folder tree and a selected node
                        // exist. An empty string is still sent to the task bar, and the task bar
                        // is still made visible.
                        if (FolderViewModel.getInstance().FolderTreeNode != null && SelectedNode != null)
                        {
                            // Example: 25 entries in a node named Archive give "25 messages in
                            // Folder 'Archive'". A null or empty list takes the else branch and
                            // reports 0.
                            if (selectedFolderEntries != null && selectedFolderEntries.Count > 0)
                            {
                                text = text + selectedFolderEntries.Count.ToString() + " messages in Folder '" + SelectedNode.Name + "'";
                            }
                            else
                            {
                                text = text + "0 messages in Folder '" + SelectedNode.Name + "'";
                            }
                        }

                        // The task bar is shown first, then its text is set. The four nulls leave
                        // its action arguments unset.
                        mainActivity.SetVisibilityOnTaskBar(true);
                        mainActivity.UpdateTaskBarAndSetAction(text, null, null, null, null);
                    }
                }
            }
            catch (System.Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderEntriesFragment.SetInformationArea: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        #endregion

        #region Thread callbacks

        #region Button_LoadNext_FolderEntriesView_Click

        /// <summary>
        /// Callback
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_LoadNext_FolderEntriesView_Click(object sender, EventArgs e)
        {
            // The node is read on the UI thread at click time and captured by the worker delegate,
            // so the fetch uses this node even if the tree selection changes while it runs.
            TreeNode selectedNode_;
            try
            {
                // This reads the tree directly, unlike the cached SelectedNode property. A null
                // FolderTreeNode throws here and is reported by the outer catch before the dialog
                // is shown.
                selectedNode_ = FolderViewModel.getInstance().FolderTreeNode.GetSelectedObject();
                if (selectedNode_ != null)
                {
                    ((MainActivity)Activity).ProgressDialog.Show();

                    ThreadPool.QueueUserWorkItem(delegate(object StorageFragment_SetGridView)
                        {
                    // Declared inside the delegate but outside the try, so the finally block's UI
                    // callback can see them. If the fetch throws, the list stays empty and the
                    // user gets the "No more records!" notice.
                    List<FolderAndStorageEntries> childreenFolderList_ = new List<FolderAndStorageEntries>();
                    FolderAndStorageEntries lastMessage_ = null;

                            try
                            {

                                // Paging anchor: when LastMessage exists, the fetch passes byte 1
                                // and that message's ID. Otherwise it passes byte 0 and null, the
                                // same arguments the refresh handler uses for a full load.
                                lastMessage_ = FolderViewModel.getInstance().LastMessage;
                                if (lastMessage_ != null)
                                {
                                    childreenFolderList_ = FolderViewModel.getInstance().GetMessageObjects(Convert.ToByte(1), selectedNode_.Id, lastMessage_.ID);
                                }
                                else
                                {
                                    childreenFolderList_ = FolderViewModel.getInstance().GetMessageObjects(Convert.ToByte(0), selectedNode_.Id, null);
                                }

                                // Hands the fetched entries to the view model. The UI step below
                                // expects SelectedFolderEntries to contain lastMessage_ afterwards
                                // so it can compute the scroll target.
                                FolderViewModel.getInstance().InsertOrReplaceFolderMessages(childreenFolderList_);
                            }
                            catch (System.Exception ex)
                            {
                                string message = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderEntriesFragment.Button_LoadNext_FolderEntriesView_Click (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                            }
                            finally
                            {
                                // Runs on success and on failure, so the dialog is dismissed in
                                // both cases as long as the fragment is still attached.
                                if (Activity != null)
                                {
                                    Activity.RunOnUiThread(delegate()
                                    {
                                        try
                                        {
                                            ((MainActivity)Activity).ProgressDialog.Dismiss();

                                            // Scrolls only when new entries arrived and there was
                                            // an anchor message. Example: lastMessage_ at index 19
                                            // gives SetSelection(20), the position just after it.
                                            // If lastMessage_ is not found, IndexOf returns -1 and
                                            // the grid scrolls to 0.
                                            if (childreenFolderList_ != null && childreenFolderList_.Count > 0 && lastMessage_ != null)
                                            {
                                                int lastMessagePosition = FolderViewModel.getInstance().SelectedFolderEntries.IndexOf(lastMessage_) + 1;
                                                GridView gridView = this.View.FindViewById<GridView>(Resource.Id.FolderView_GridView);
                                                gridView.SetSelection(lastMessagePosition);
                                            }
                                            else
                                            {
                                                // Shown when the fetch returned nothing, threw, or
                                                // ran without a LastMessage anchor, even if that
                                                // anchorless fetch did return entries.
                                                RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Information, "No more records!");
                                            }

                                            // Only the task-bar count is refreshed here. This
                                            // handler does not call SetGridView, so the adapter is
                                            // not given a new list.
                                            this.SetInformationArea();
                                        }
                                        catch (System.Exception ex)
                                        {
                                            string message = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderEntriesFragment.Button_LoadNext_FolderEntriesView_Click (RunOnUiThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                                        }
                                    });
                                }
                            }
                        });
                }
            }
            catch (System.Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderEntriesFragment.Button_LoadNext_FolderEntriesView_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        #endregion

        #region Button_Refresh_FolderEntriesView_Click

        /// <summary>
        /// Method is called to refresh messages
        /// </summary>
        /// <param name="sender">System.Object</param>
        /// <param name="e">System.EventArgs</param>
        private void Button_Refresh_FolderEntriesView_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the cached SelectedNode. The pool thread reads the same property again,
                // which returns that cached node.
                if (SelectedNode != null)
                {
                    ((MainActivity)Activity).ProgressDialog.Show();

                    ThreadPool.QueueUserWorkItem(delegate(object FilingThread_Refresh)
                        {
                            try
                            {
                                // refresh stored entries
                                List<FolderAndStorageEntries> innerEntries;
                                // Reloads the first page with byte 0 and no anchor, then replaces
                                // the view model's whole list. If the fetch throws, the previous
                                // list stays in place and is bound again below.
                                innerEntries = FolderViewModel.getInstance().GetMessageObjects(Convert.ToByte(0), SelectedNode.Id, null);
                                FolderViewModel.getInstance().SelectedFolderEntries = innerEntries;
                           }
                            catch (System.Exception ex)
                            {
                                string message = "Error in SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment.Button_Refresh_FolderEntriesView_Click (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                            }
                            finally
                            {
                                // The finally block dismisses the dialog and rebinds the grid
                                // whether or not the fetch succeeded, provided the fragment is
                                // still attached.
                                if (Activity != null)
                                {
                                    Activity.RunOnUiThread(delegate()
                                    {
                                        try
                                        {
                                            // close during progress dialog
                                            ((MainActivity)Activity).ProgressDialog.Dismiss();

                                            // refresh GridView
                                            this.SetGridView();
                                        }
                                        catch (System.Exception ex)
                                        {
                                            string message = "Error in SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment.Button_Refresh_FolderEntriesView_Click (RunOnUiThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                                        }
                                    });
                                }
                            }
                        });
                }
            }
            catch (System.Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderEntriesFragment.Button_Refresh_FolderEntriesView_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        #endregion
        
        #endregion
        #endregion
    }
}
