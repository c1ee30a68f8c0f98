/*
 * Shows the stored draft messages in a grid, opens a tapped draft in a details fragment, starts a
 * new draft in the editor, and shows the draft count in the host activity's task bar. Each
 * OnResume registers this fragment with DraftViewModel, reloads the drafts and clears the
 * selection, then calls SetGridView. SetGridView reuses or creates the adapter and later restores
 * the scroll position on the UI thread. The scroll position lives in
 * DraftViewModel.GridViewFirstVisiblePosition: it is written in OnStop and SetGridView and read in
 * SetSelectedRecord. Every method that does more than call its base catches its own exceptions and
 * sends the message and stack trace to the exception layer.
 */
using Android.App;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Threading;

using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileApps.Data.ViewModel;
using SELDANOR.MobileApps.Data.ViewModel.Draft;
using SELDANOR.MobileApps.UI.Adapter;
using Android.Content;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Utils;
using System.Reflection;
using Android.Graphics;

namespace SELDANOR.MobileApps.UI.Fragments.Draft
{
    public class DraftFragment : Fragment
    {
        object draftFragmentLockObject = new object();

        public object DraftFragmentLockObject
        {
            get { return draftFragmentLockObject; }
            set { draftFragmentLockObject = value; }
        }

        private bool swipeRefreshLayoutInUse;

        public bool SwipeRefreshLayoutInUse
        {
            get { return swipeRefreshLayoutInUse; }
            set { swipeRefreshLayoutInUse = value; }
        }

        /// <summary>
        /// Kept across resumes so that SetGridView can refill and notify the same adapter instead
        /// of building a new one each time.
        /// </summary>
        private DraftsGridAdapter draftEntriesGridAdapter;

        public DraftsGridAdapter DraftEntriesGridAdapter
        {
            get { return draftEntriesGridAdapter; }
            set { draftEntriesGridAdapter = value; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // The layout is inflated with no parent, so layout parameters from the container are
            // not applied; the returned view becomes View, which every later method searches for
            // the grid.
            View view = inflater.Inflate(Resource.Layout.StorageLayout, null);

            try
            {
                Activity.ActionBar.Show();

                Controls.RS_ActionBar.ReplaceActionTab(Activity.ActionBar.SelectedTab, this);

                //New Draft Button
                Button newDraftButton = view.FindViewById<Button>(Resource.Id.Button_NewDraft_DraftEntriesView);
                // Handlers are attached to the freshly inflated controls, so each new view gets
                // exactly one subscription per control.
                newDraftButton.Click += Button_NewDraft_DraftEntriesView_Click;

                //Draft Entries GridView
                GridView gridViewDraftEntries = view.FindViewById<GridView>(Resource.Id.GridView_DraftEntriesView);
                gridViewDraftEntries.ItemClick += GridView_ItemClick;

            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.DraftFragment.OnCreateView: " +
                    ex.Message + Environment.NewLine + ex.StackTrace;

                // If a lookup or subscription fails, the rest of the wiring is skipped but the
                // view is still returned, so the screen shows without some click handling.
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return view;
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        public override void OnResume()
        {
            base.OnResume();

            try
            {
                // The foreground area is set only when the service connects and the service object
                // exists; the rest of the resume work runs either way.
                if (BaseSystemData.ConnectToAndroidService())
                    if (BaseSystemData.System5MobileBackroundServices != null)
                    {
                        BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = Data.Base.ClientEnums.UI_Area.DraftFragment;
                    }

                // Resetting before adding means the visited list starts over with this fragment on
                // every resume.
                DraftViewModel.ResetVisitedFragments();

                DraftViewModel.ValidateAndAddToListOfVisitedFragments(this);

                DraftViewModel.MainFragment = this;

                // Drafts are reloaded on every resume and the selection is cleared, so SetGridView
                // passes a null selected entry to the adapter.
                DraftViewModel.DraftMessages = DraftViewModel.GetDraftMessages();

                DraftViewModel.SelectedDraftMessage = null;

                SetGridView();
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.DraftFragment.OnResume: " +
                    ex.Message + Environment.NewLine + ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnStop()
        {
            base.OnStop();

            try
            {
                // The position is saved only when the grid has items, so stopping with an empty
                // grid keeps the previously saved value.
                GridView gridViewDraftEntries = View.FindViewById<GridView>(Resource.Id.GridView_DraftEntriesView);

                if (gridViewDraftEntries.Count > 0)
                    DraftViewModel.GridViewFirstVisiblePosition = gridViewDraftEntries.FirstVisiblePosition;
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.DraftFragment.OnStop: " +
                    ex.Message + Environment.NewLine + ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Binds DraftViewModel.DraftMessages to the grid, or clears the grid when there are none,
        /// then refreshes the task bar text; it must run after OnCreateView because it reads View.
        /// </summary>
        private void SetGridView()
        {
            List<DraftMessage> draftMessages_;

            DraftMessage selectedDraftMessage_;

            try
            {
                GridView gridViewDraftEntries = View.FindViewById<GridView>(Resource.Id.GridView_DraftEntriesView);

                draftMessages_ = DraftViewModel.DraftMessages;

                // Captures the current scroll position before rebinding, so a refresh keeps the
                // user's place; on a new view with no adapter the count is 0 and the value saved
                // in OnStop is left as it is.
                if (gridViewDraftEntries.Count > 0)
                    DraftViewModel.GridViewFirstVisiblePosition = gridViewDraftEntries.FirstVisiblePosition;

                if (draftMessages_ != null && draftMessages_.Count > 0)
                {
                    selectedDraftMessage_ = DraftViewModel.SelectedDraftMessage;

                    // An existing adapter gets the new list and selection and is notified;
                    // otherwise one is created once with the activity as context.
                    if (DraftEntriesGridAdapter != null)
                    {
                        DraftEntriesGridAdapter.DraftEntries = draftMessages_;

                        DraftEntriesGridAdapter.SelectedDraftEntrie = selectedDraftMessage_;

                        DraftEntriesGridAdapter.NotifyDataSetChanged();
                    }
                    else
                    {
                        DraftEntriesGridAdapter = new DraftsGridAdapter(Activity, draftMessages_, selectedDraftMessage_);
                    }

                    // The adapter is attached only when the grid has none or shows nothing, so a
                    // grid that is already populated is not rebound.
                    if (gridViewDraftEntries.Adapter == null || gridViewDraftEntries.Count == 0)
                        gridViewDraftEntries.Adapter = DraftEntriesGridAdapter;

                    //run a thread to set the last position saved
                    //otherwise it will not work
                    ThreadPool.QueueUserWorkItem(StorageFragment_SetGridView =>
                    {
                        try
                        {
                            // By the time the work item runs, the fragment may have lost its
                            // activity; then the scroll restore is skipped.
                            if (this.Activity != null)
                                Activity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        SetSelectedRecord(draftMessages_, selectedDraftMessage_);
                                    }
                                    catch (Exception ex)
                                    {
                                        string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.DraftFragment.SetGridView (RunOnUiThread): " +
                                            ex.Message + Environment.NewLine + ex.StackTrace;

                                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                                    }
                                });

                            return;
                        }
                        catch (Exception ex)
                        {
                            string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.DraftFragment.SetGridView (ThreadPool): " +
                                ex.Message + Environment.NewLine + ex.StackTrace;

                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                        }

                    });
                }
                else
                {
                    // With no drafts the grid is emptied, but the cached adapter field is kept for
                    // the next call to refill.
                    gridViewDraftEntries.Adapter = null;
                }

                // Runs in both branches, so the count text also updates to zero drafts.
                SetInformationArea();
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.DraftFragment.SetGridView: " +
                    ex.Message + Environment.NewLine + ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// A saved first visible position above zero wins. Otherwise the grid scrolls so that the
        /// selected draft sits four positions below the top. Example: SelectedDraftPosition 10 with
        /// 12 drafts gives SetSelection(6); position 2, or fewer than 4 drafts, gives
        /// SetSelection(0). A negative position or an empty list leaves the scroll unchanged. A
        /// saved position of exactly 0 falls through to the selection rule.
        /// </summary>
        private void SetSelectedRecord(List<DraftMessage> draftMessages, DraftMessage selectedDraftMessage)
        {
            try
            {
                GridView gridViewDraftEntries = View.FindViewById<GridView>(Resource.Id.GridView_DraftEntriesView);

                if (DraftViewModel.GridViewFirstVisiblePosition > 0)
                {
                    gridViewDraftEntries.SetSelection(DraftViewModel.GridViewFirstVisiblePosition);
                }
                else
                {
                    int selectedPosition_ = DraftViewModel.SelectedDraftPosition;

                    if (draftMessages != null && draftMessages.Count > 0 && selectedPosition_ >= 0)
                    {
                        if (draftMessages.Count >= 4 && selectedPosition_ >= 4)
                        {
                            gridViewDraftEntries.SetSelection(selectedPosition_ - 4);
                        }
                        else
                        {
                            gridViewDraftEntries.SetSelection(0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.DraftFragment.SetGridView: " +
                    ex.Message + Environment.NewLine + ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        private void GridView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            //here it is possible to have different items in the GridView
            //for that reason, we always refer to a class to cover all class possibilities

            try
            {
                GridView gridView = (GridView)sender;

                var clickedItem = gridView.GetItemAtPosition(e.Position);

                // The item is read through a property named Instance found by reflection, so any
                // item type that exposes it can be handled. Items without that property are
                // ignored.
                PropertyInfo propertyInfoInstance = clickedItem.GetType().GetProperty("Instance");

                if (propertyInfoInstance != null)
                {
                    // The as-cast stores null when Instance holds something other than a
                    // DraftMessage, which clears the selection and opens nothing.
                    DraftViewModel.SelectedDraftMessage = propertyInfoInstance.GetValue(clickedItem, null) as DraftMessage;

                    if (DraftViewModel.SelectedDraftMessage != null)
                    {
                        DraftDetailsFragment draftDetailsFragment_ = new DraftDetailsFragment();

                        NavFragment.NavigateToFragment(Activity, draftDetailsFragment_);
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.DraftFragment.GridView_ItemClick: " +
                    ex.Message + Environment.NewLine + ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        private void SetInformationArea()
        {
            try
            {
                // The task bar belongs to the host activity, so nothing is updated while the
                // fragment is detached.
                var activity_ = this.Activity;

                if (activity_ != null)
                {
                    // A host that is not a MainActivity makes this cast throw, and the catch below
                    // reports it.
                    MainActivity mainActivity_ = (MainActivity)activity_;

                    if (mainActivity_ != null)
                    {
                        List<DraftMessage> draftMessages_ = DraftViewModel.DraftMessages;

                        string informationAreaMessage_ = string.Empty;

                        // Example: three drafts give "3 drafts"; a null or empty list gives "0
                        // drafts".
                        if (draftMessages_ != null && draftMessages_.Count > 0)
                        {
                            informationAreaMessage_ = informationAreaMessage_ + draftMessages_.Count.ToString() + " drafts";
                        }
                        else
                        {
                            informationAreaMessage_ = informationAreaMessage_ + "0 drafts";
                        }

                        // The task bar is made visible before its text is set.
                        mainActivity_.SetVisibilityOnTaskBar(true);

                        mainActivity_.UpdateTaskBarAndSetAction(informationAreaMessage_);
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.DraftFragment.SetInformationArea: " +
                    ex.Message + Environment.NewLine + ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        private void Button_NewDraft_DraftEntriesView_Click(object sender, EventArgs e)
        {
            try
            {
                // A fresh, empty DraftMessage is stored as the copied draft before the editor
                // fragment is created and navigated to.
                DraftViewModel.CopiedDraftMessage = new DraftMessage();

                NavFragment.NavigateToFragment(Activity, new DraftEditorFragment());
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.DraftFragment.Button_NewDraft_DraftEntriesView_Click: " +
                    ex.Message + Environment.NewLine + ex.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }
    }
}
