/*
 * Shows the stored message entries in a grid backed by the shared StorageViewModel singleton, and
 * opens a details screen for a tapped entry. OnCreateView inflates the layout and wires the grid
 * click and the load-next and refresh buttons. OnResume registers this fragment with the view
 * model and loads the first page when there is no cached list or a reload is forced, then binds it
 * through SetGridView. Each data fetch runs on a ThreadPool thread and hands its result back
 * through RunOnUiThread, since only the UI thread may touch views. The grid's scroll position is
 * kept in the view model so it can be restored when the fragment comes back. Every failure is
 * turned into an error text and passed to ExceptionLayer rather than thrown.
 */
namespace SELDANOR.MobileApps.UI.Fragments.Storage
{
    using System;
    using Environment = System.Environment;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Threading;

    using Android.App;
    using Android.OS;
    using Android.Views;
    using Android.Widget;

    using SELDANOR.MobileApps.Data.Base;
    using SELDANOR.MobileApps.Data.ViewModel.Storage;
    using SELDANOR.MobileApps.UI.Adapter;
    using SELDANOR.MobileApps.UI.Controls;
    using SELDANOR.MobileApps.Utils;
    using SELDANOR.MobileData.DataObjects.Comm;

    /// <summary>
    /// The Storage Fragment
    /// </summary>
    public class StorageFragment : Fragment
    {
        #region Fields
        private bool swipeRefreshLayoutInUse;

        /// <summary>
        /// Created by SetGridView the first time a non-empty list is bound and reused after that,
        /// with its list and selection swapped in place.
        /// </summary>
        private StorageEntriesGridAdapter storageEntrAdapter;

        /// <summary>
        /// Lock for just one message can modified
        /// </summary>
        private object storageFragmentLockObject = new object();

        #endregion Fields

        #region Properties
        /// <summary>
        /// The setter swaps the monitor object, so code that locks before a swap and code that
        /// locks after it would hold different locks.
        /// </summary>
        public object StorageFragmentLockObject
        {
            get
            {
                return this.storageFragmentLockObject;
            }

            set
            {
                this.storageFragmentLockObject = value;
            }
        }

        public bool SwipeRefreshLayoutInUse
        {
            get
            {
                return this.swipeRefreshLayoutInUse;
            }

            set
            {
                this.swipeRefreshLayoutInUse = value;
            }
        }

        /// <summary>
        /// SetGridView pushes data into whatever adapter is held here, so an adapter set from
        /// outside is reused rather than replaced.
        /// </summary>
        public StorageEntriesGridAdapter StorageEntrAdapter
        {
            get
            {
                return this.storageEntrAdapter;
            }

            set
            {
                this.storageEntrAdapter = value;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Inflate your layout for this fragment
        /// Inflates the actual GUI at Runtime and returns the Resulting View object
        /// </summary>
        /// <param name="inflater">The Inflater to use when inflating the View</param>
        /// <param name="container">The container to use when inflating the View</param>
        /// <param name="savedInstanceState">The Saved Instance State to us in the View</param>
        /// <returns>The inflated View</returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is ignored because this method returns its own inflated view.
            base.OnCreateView(inflater, container, savedInstanceState);

            // Inflates the View using the Layout file
            View newView = inflater.Inflate(Resource.Layout.storage_entries_list, null);

            // A failure while wiring handlers is reported but the view is still returned, so the
            // screen can appear without working buttons.
            try
            {
                this.Activity.ActionBar.Show();
                // Gives the current action bar tab this fragment as its content.
                RS_ActionBar.ReplaceActionTab(this.Activity.ActionBar.SelectedTab, this);

                // Initialize controls
                newView.FindViewById<Button>(Resource.Id.btn_loadNext_storageEntries).Click += this.Button_LoadNext_StorageEntriesView_Click;
                // The grid click starts loading the full message for the tapped entry.
                newView.FindViewById<GridView>(Resource.Id.grid_view_storageEntries).ItemClick += this.GridView_ItemClick;
                newView.FindViewById<Button>(Resource.Id.btn_refresh_storageEntries).Click += this.Button_Refresh_StorageEntriesView_Click;
            }
            catch (Exception ex)
            {
                // The method name is read through reflection, so this text reads like "Error in
                // SELDANOR.MobileApps.UI.Fragments.Storage.StorageFragment.OnCreateView: "
                // followed by the message and stack trace.
                string errorText = "Error in " + this.GetType().Namespace + "." + this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
            }
            // Returned in every case, even after an exception above.
            return newView;
        }

        /// <summary>
        /// The on start.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// The on resume.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            try
            {
                // The && short-circuits, so the service connection is tried first and the
                // foreground area is set only when it succeeds and the service object exists.
                if (BaseSystemData.ConnectToAndroidService() && BaseSystemData.System5MobileBackroundServices != null)
                {
                    BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = ClientEnums.UI_Area.StorageFragment;
                }

                // Clearing and then adding this fragment leaves it as the only entry in the
                // visited list each time it resumes.
                StorageViewModel.getInstance().ResetVisitedFragments();
                StorageViewModel.getInstance().ValidateAndAddToListOfVisitedFragments(this);
                // Replaced on every resume, so it always refers to the latest instance.
                StorageViewModel.getInstance().MainFragment = this;

                // Shows the loading label until SetGridView replaces it with the entry count
                // through SetInformationArea.
                RS_TaskBar.SetInformationArea(this.Activity, GlobalConstants.Label_Load);

                // The data fetch runs off the UI thread; only the grid binding is posted back.
                System.Threading.ThreadPool.QueueUserWorkItem(
                    StorageFragment_OnResume =>
                    {
                        try
                        {
                            // The cached list is reused unless it is missing, empty or a refresh
                            // is forced. For example, with 20 cached entries and the flag false,
                            // no fetch happens and the cached list is bound again.
                            if (StorageViewModel.getInstance().StorageEntries == null ||
                                StorageViewModel.getInstance().StorageEntries.Count == 0 ||
                                StorageViewModel.getInstance().ForceToRefreshStorageFragment)
                            {
                                List<FolderAndStorageEntries> refreshedMessages = new List<FolderAndStorageEntries>();
                                // The (0, null, null) form is the same first-page call used by the
                                // refresh button and by load-next when there is no last entry.
                                refreshedMessages = StorageViewModel.getInstance().GetMessageObjects(0, null, null);
                                StorageViewModel.getInstance().StorageEntries = refreshedMessages;
                                // Cleared so the adapter gets no selection left over from before
                                // the reload.
                                StorageViewModel.getInstance().SelectedStorageEntrie = null;
                                // Reset here so the next resume reuses the list just loaded.
                                StorageViewModel.getInstance().ForceToRefreshStorageFragment = false;
                            }

                            // Grid changes must run on the UI thread, so the binding is posted
                            // back there.
                            this.Activity.RunOnUiThread(
                                () =>
                                {
                                    try
                                    {
                                        // Set and Refresh the Message List
                                        this.SetGridView();
                                    }
                                    catch (Exception ex)
                                    {
                                        string errorText = "Error in SELDANOR.MobileApps.UI.Fragments.Storage.StorageFragment.OnResume (RunOnUiThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
                                    }
                                });
                        }
                        catch (Exception ex)
                        {
                            // Exceptions are caught inside the pool callback because an unhandled
                            // exception on a ThreadPool thread ends the process.
                            string errorText = "Error in SELDANOR.MobileApps.UI.Fragments.Storage.StorageFragment.OnResume (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
                        }
                    });
            }
            catch (Exception ex)
            {
                string errorText = "Error in " + this.GetType().Namespace + "." + this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
            }
        }

        /// <summary>
        /// The on pause.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// The on stop.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();

            try
            {
                // Saving the first visible row lets SetSelectedRecord scroll back to it when the
                // fragment is shown again.
                GridView gridViewEntries = this.View.FindViewById<GridView>(Resource.Id.grid_view_storageEntries);
                // An empty grid has no meaningful position, so the stored value is left alone.
                if (gridViewEntries.Count > 0)
                {
                    StorageViewModel.getInstance().GridViewFirstVisiblePosition = gridViewEntries.FirstVisiblePosition;
                }
            }
            catch (Exception ex)
            {
                string errorText = "Error in SELDANOR.MobileApps.UI.Fragments.Message.MessageDetailsFragment.OnStop: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
            }
        }

        #region List Methods

        /// <summary>
        /// The load message details.
        /// </summary>
        private void SetGridView()
        {
            // Kept as a local so the posted selection step below works on the list read here, even
            // if StorageEntries is replaced in the meantime.
            List<FolderAndStorageEntries> selectedStorageEntries_;

            try
            {
                GridView gridViewEntries = View.FindViewById<GridView>(Resource.Id.grid_view_storageEntries);
                selectedStorageEntries_ = StorageViewModel.getInstance().StorageEntries;

                // The current scroll is recorded before rebinding, so a refresh keeps the user
                // near the same row.
                if (gridViewEntries.Count > 0)
                {
                    StorageViewModel.getInstance().GridViewFirstVisiblePosition = gridViewEntries.FirstVisiblePosition;
                }

                // With a null or empty list the adapter is removed instead, which clears the grid,
                // and the task bar then shows 0.
                if (selectedStorageEntries_ != null && selectedStorageEntries_.Count > 0)
                {
                    FolderAndStorageEntries selectedStorageEntrie_ = StorageViewModel.getInstance().SelectedStorageEntrie;
                    if (this.StorageEntrAdapter != null)
                    {
                        // The existing adapter gets the new list and selection, and
                        // NotifyDataSetChanged makes the grid redraw from them.
                        this.StorageEntrAdapter.StorageEntries = selectedStorageEntries_;
                        this.StorageEntrAdapter.SelectedStorageEntrie = selectedStorageEntrie_;
                        this.StorageEntrAdapter.NotifyDataSetChanged();
                    }
                    else
                    {
                        // First bind: the adapter is built with this fragment, the list and the
                        // current selection.
                        this.StorageEntrAdapter =
                            new StorageEntriesGridAdapter(this, selectedStorageEntries_, selectedStorageEntrie_);
                    }

                    // Assigned only when the grid has no adapter or no items; otherwise the
                    // adapter already attached was notified above.
                    if (gridViewEntries.Adapter == null || gridViewEntries.Count == 0)
                    {
                        gridViewEntries.Adapter = this.StorageEntrAdapter;
                    }

                    // Going through the pool and back onto the UI thread queues the selection as a
                    // later UI message, so it runs after this method returns and the grid has
                    // taken the new data.
                    System.Threading.ThreadPool.QueueUserWorkItem(
                        StorageFragment_SetGridView =>
                        {
                            try
                            {
                                this.Activity.RunOnUiThread(
                                    () =>
                                    {
                                        try
                                        {
                                            // Set the Current Message
                                            this.SetSelectedRecord(selectedStorageEntries_);
                                        }
                                        catch (Exception ex)
                                        {
                                            string errorText = "Error in SELDANOR.MobileApps.UI.Fragments.Storage.StorageFragment.SetGridView (RunOnUiThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
                                        }
                                    });
                            }
                            catch (Exception ex)
                            {
                                string errorText = "Error in SELDANOR.MobileApps.UI.Fragments.Storage.StorageFragment.SetGridView (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
                            }
                        });
                }
                else
                {
                    // A null adapter empties the grid.
                    gridViewEntries.Adapter = null;
                }

                // Reached on both the empty and the non-empty path, so the task bar count always
                // matches the list.
                SetInformationArea();
            }
            catch (Exception ex)
            {
                string errorText = "Error in " + this.GetType().Namespace + "." + this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
            }
        }

        /// <summary>
        /// Sets the selection on the grid view
        /// </summary>
        /// <param name="messages"></param>
        private void SetSelectedRecord(List<FolderAndStorageEntries> messages)
        {
            try
            {
                GridView gridViewEntries = View.FindViewById<GridView>(Resource.Id.grid_view_storageEntries);

                // A saved scroll position wins; a value of 0 counts as unset and falls through to
                // the message position.
                int gridViewFirstVisiblePosition = StorageViewModel.getInstance().GridViewFirstVisiblePosition;
                if (gridViewFirstVisiblePosition > 0)
                {
                    gridViewEntries.SetSelection(gridViewFirstVisiblePosition);
                }
                else
                {
                    int position_ = StorageViewModel.getInstance().MessagePosition;
                    // A negative position, or no messages, leaves the grid where it is.
                    if (messages != null && messages.Count > 0 && position_ >= 0)
                    {
                        // Keeps four rows above the target so it is not pinned to the top. For
                        // example, position 10 in a list of 12 selects row 6, while position 3
                        // selects row 0.
                        if (messages.Count >= 4 && position_ >= 4)
                        {
                            gridViewEntries.SetSelection(position_ - 4);
                        }
                        else
                        {
                            gridViewEntries.SetSelection(0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string errorText = "Error in SELDANOR.MobileApps.UI.Fragments.Storage.StorageFragment.SetGridView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
            }
        }

        /// <summary>
        /// The message list_ item click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void GridView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                GridView gridView = (GridView)sender;
                // The adapter returns a Java.Lang.Object wrapper, not the entry itself.
                Java.Lang.Object objectItem = gridView.GetItemAtPosition(e.Position);

                // Get the Instance Property
                PropertyInfo instaceProperty = objectItem.GetType().GetProperty("Instance");
                if (instaceProperty != null)
                {
                    // The `as` cast yields null for any other type, in which case reading
                    // MessageID on the pool thread throws, the catch reports it and the finally
                    // still dismisses the dialog.
                    StorageViewModel.getInstance().SelectedStorageEntrie = instaceProperty.GetValue(objectItem, null) as FolderAndStorageEntries;

                    // Show the Progress Bar
                    ((MainActivity)this.Activity).ProgressDialog.Show();

                    // Start a ThreadPool with a search query result
                    ThreadPool.QueueUserWorkItem(
                        FilingThread_GetMessage =>
                        {
                            try
                            {
                                // Cleared first so a failed GetMessage leaves null rather than the
                                // previous message, and the null check before navigation then
                                // skips opening the details.
                                StorageViewModel.getInstance().SelectedMessage = null;
                                // The full message is fetched by the entry's MessageID, and the
                                // device's HTML-text setting is passed along with it.
                                StorageViewModel.getInstance().SelectedMessage =
                                    StorageViewModel.getInstance()
                                        .GetMessage(StorageViewModel.getInstance().SelectedStorageEntrie.MessageID, BaseSystemData.DeviceData.IsHtmlTextEnabled);
                            }
                            catch (Exception ex)
                            {
                                string errorText = "Error in SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment.Button_Refresh_StorageEntriesView_Click (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
                            }
                            finally
                            {
                                // Dismiss the Progress Bar
                                if (this.Activity != null)
                                {
                                    // When the fragment is already detached, Activity is null and
                                    // the UI step is skipped, including dismissing the dialog.
                                    this.Activity.RunOnUiThread(
                                        () =>
                                            {
                                                try
                                                {
                                                    ((MainActivity)this.Activity).ProgressDialog.Dismiss();

                                                    // Navigation happens only after a successful load.
                                                    // The details fragment is built without arguments,
                                                    // so the only data handed to it is what
                                                    // StorageViewModel holds.
                                                    if (StorageViewModel.getInstance().SelectedMessage != null)
                                                    {
                                                        NavFragment.NavigateToFragment(
                                                            this.Activity, new StorageEntrieDetailsFragment());
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    string errorText = "Error in SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment.Button_Refresh_StorageEntriesView_Click (RunOnUiThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
                                                }
                                            });
                                }
                            }
                        });
                }
            }
            catch (Exception ex)
            {
                string errorText = "Error in " + this.GetType().Namespace + "." + this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
            }
        }

        /// <summary>
        /// Shows the number of stored messages on the task bar
        /// </summary>
        private void SetInformationArea()
        {
            try
            {
                Activity thisActivity = this.Activity;
                // A detached fragment has no Activity, and the task bar is then left unchanged.
                if (thisActivity != null)
                {
                    // A host that is not MainActivity makes this cast throw, and the catch below
                    // reports it.
                    MainActivity mainActivity = (MainActivity)thisActivity;
                    if (mainActivity != null)
                    {
                        List<FolderAndStorageEntries> storageEntries = StorageViewModel.getInstance().StorageEntries;
                        string InformationText = string.Empty;
                        // For example, 25 entries give "25 messages in Storage"; a null or empty
                        // list gives "0 messages in Storage".
                        if (storageEntries != null && storageEntries.Count > 0)
                        {
                            InformationText += storageEntries.Count.ToString() + " messages in Storage";
                        }
                        else
                        {
                            InformationText += "0 messages in Storage";
                        }

                        // The task bar is made visible before its text is set; the four nulls fill
                        // the remaining arguments.
                        mainActivity.SetVisibilityOnTaskBar(true);
                        mainActivity.UpdateTaskBarAndSetAction(InformationText, null, null, null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                string errorText = "Error in " + this.GetType().Namespace + "." + this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
            }
        }

        /// <summary>
        /// The button_ load more message view_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Button_LoadNext_StorageEntriesView_Click(object sender, EventArgs e)
        {
            try
            {
                // Show the Progress Bar
                ((MainActivity)this.Activity).ProgressDialog.Show();

                // Fetching the next page runs off the UI thread; the scroll and the notice are
                // posted back in the finally block.
                System.Threading.ThreadPool.QueueUserWorkItem(
                    StorageFragment_SetGridView =>
                    {
                        // Both are declared outside the try so the finally lambda can read them.
                        // Their initial values, an empty list and null, send a failed fetch to the
                        // "No more records!" branch.
                        List<FolderAndStorageEntries> childreenFolderList_ = new List<FolderAndStorageEntries>();
                        FolderAndStorageEntries lastMessage_ = null;
                        try
                        {
                            // The view model's last entry anchors the page: with it, the call
                            // passes 1 and that entry's ID; without it, the same first-page call
                            // as a refresh is made.
                            lastMessage_ = StorageViewModel.getInstance().LastMessage;
                            if (lastMessage_ != null)
                            {
                                childreenFolderList_ = StorageViewModel.getInstance().GetMessageObjects(1, null, lastMessage_.ID);
                            }
                            else
                            {
                                childreenFolderList_ = StorageViewModel.getInstance().GetMessageObjects(0, null, null);
                            }

                            // The fetched entries are merged into the view model's data rather
                            // than replacing the whole list.
                            StorageViewModel.getInstance().InsertOrReplaceFolderMessages(childreenFolderList_);
                        }
                        catch (Exception ex)
                        {
                            string errorText = "Error in SELDANOR.MobileApps.UI.Fragments.Storage.StorageFragment.Button_LoadNext_StorageEntriesView_Click (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
                        }
                        finally
                        {
                            if (this.Activity != null)
                            {
                                this.Activity.RunOnUiThread(
                                    () =>
                                    {
                                        try
                                        {
                                            // Dismiss the Progress Bar
                                            ((MainActivity)this.Activity).ProgressDialog.Dismiss();

                                            // The notice is shown when nothing came back, when
                                            // there was no last entry (even if a first page
                                            // loaded), or after a failure.
                                            if (childreenFolderList_ != null && childreenFolderList_.Count > 0 && lastMessage_ != null)
                                            {
                                                // Scrolls to the first newly loaded row. For
                                                // example, if the old last entry sits at index 19,
                                                // the selection is 20; if it is no longer in the
                                                // list, IndexOf gives -1 and the grid scrolls to 0.
                                                int lastPosition = StorageViewModel.getInstance().StorageEntries.IndexOf(lastMessage_) + 1;
                                                GridView gridViewEntries = View.FindViewById<GridView>(Resource.Id.grid_view_storageEntries);
                                                gridViewEntries.SetSelection(lastPosition);
                                            }
                                            else
                                            {
                                                RS_Notification.CreateAlertNotification(this.Activity, ClientEnums.Notification_State.Information, "No more records!");
                                            }

                                            // The count is refreshed in every outcome, including
                                            // the notice branch.
                                            this.SetInformationArea();
                                        }
                                        catch (Exception ex)
                                        {
                                            string errorText = "Error in SELDANOR.MobileApps.UI.Fragments.Storage.StorageFragment.Button_LoadNext_StorageEntriesView_Click (RunOnUiThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
                                        }
                                    });
                            }
                        }
                    });
            }
            catch (Exception ex)
            {
                string errorText = "Error in " + this.GetType().Namespace + "." + this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
            }
        }

        /// <summary>
        /// The button_ refresh message view_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Button_Refresh_StorageEntriesView_Click(object sender, EventArgs e)
        {
            // The try covers showing the dialog and queuing the work; a host that is not
            // MainActivity fails here and is reported.
            try
            {
                // Show the Progress Bar
                ((MainActivity)this.Activity).ProgressDialog.Show();

                // Start a ThreadPool with a search query result
                ThreadPool.QueueUserWorkItem(
                    FilingThread_Refresh =>
                    {
                        try
                        {
                            // The cached list is replaced with a fresh first page. Unlike
                            // OnResume, this does not clear the selected entry or the force flag.
                            List<FolderAndStorageEntries> refreshedMessages = new List<FolderAndStorageEntries>();
                            refreshedMessages = StorageViewModel.getInstance().GetMessageObjects(0, null, null);
                            StorageViewModel.getInstance().StorageEntries = refreshedMessages;
                        }
                        catch (Exception ex)
                        {
                            string errorText = "Error in SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment.Button_Refresh_StorageEntriesView_Click (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
                        }
                        finally
                        {
                            if (this.Activity != null)
                            {
                                // Dismiss the Progress Bar
                                this.Activity.RunOnUiThread(
                                    () =>
                                        {
                                            try
                                            {
                                                ((MainActivity)this.Activity).ProgressDialog.Dismiss();
                                                // The grid is rebound after the dialog closes;
                                                // SetGridView records the current scroll first, so
                                                // the view stays near the same row.
                                                this.SetGridView();
                                            }
                                            catch (Exception ex)
                                            {
                                                string errorText = "Error in SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment.Button_Refresh_StorageEntriesView_Click (RunOnUiThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
                                            }
                                        });
                            }
                        }
                    });
            }
            catch (Exception ex)
            {
                // Reached when the dialog cannot be shown or the work cannot be queued; in that
                // case no fetch takes place.
                string errorText = "Error in SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment.Button_Refresh_StorageEntriesView_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorText, true);
            }
        }
        #endregion
        #endregion Methods
    }
}
