/*
 * Shows the addresses of one access book in a GridView and lets the user switch books, search the
 * list, refresh it by swiping and open one address in AddressDetailsFragment. Shared state is kept
 * on AdressesViewModel: the selected book, the full and filtered address lists, the search mode,
 * the selected address and the saved scroll position. OnResume calls OnStartFragment, which picks
 * the book and then either builds the grid at once from loaded data or waits on a worker thread
 * for the background service. Book changes, search input and external updates all lead to
 * OnCreateGridView_SearchAndFilterConditions, which goes through SearchAddress or straight to
 * SetGridView, and that ends in SetSelectedRecord and SetInformationArea. OnStartFragment, the
 * swipe handler, OnCreateGridView_SearchAndFilterConditions and SearchAddress take
 * AddressFragmentLockObject through Monitor, which lets the owning thread enter again, so their
 * nested calls on the UI thread do not block themselves.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Client;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Utils;
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.UI.Adapter;
using SELDANOR.MobileData.DataObjects.Books;
using SELDANOR.MobileData.DataObjects.Client;
using Android.Widget;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Graphics;
using A3 = Android.Support.V4.Widget;
using Android.Util;
using Java.Util;
using SELDANOR.MobileData.DataObjects;

namespace SELDANOR.MobileApps.UI.Fragments.Address
{
    public class AddressFragment : Android.App.Fragment
    {
        /// <summary>
        /// Created once by SetGridView and then reused: later rebuilds swap its Addresses and
        /// SelectedAddress and call NotifyDataSetChanged instead of making a new adapter. The Goto
        /// entries of the main menu read its current list, so they rely on a grid that has been
        /// built at least once.
        /// </summary>
        private AddressGridAdapter addressAdapter;
        /// <summary>
        /// Guards the swipe handler against re-entry: a refresh that arrives while this is true
        /// returns before touching the lock or the timers. The handler clears it again in its
        /// finally block.
        /// </summary>
        private bool swipeRefreshLayoutInUse;
        /// <summary>
        /// Lock used with Monitor by OnStartFragment, the swipe handler,
        /// OnCreateGridView_SearchAndFilterConditions and SearchAddress. These call each other on
        /// the UI thread, and Monitor lets the owning thread enter again, so that nesting does not
        /// deadlock.
        /// </summary>
        private object addressFragmentLockObject = new object();
        /// <summary>
        /// Held by the UI-thread action in UpdateViewFromExternal while it rebuilds the grid; the
        /// rebuild methods it calls then also take the address lock.
        /// </summary>
        private object threadFragmentLockObject = new object();
        /// <summary>
        /// True from OnCreate until OnResume has run OnStartFragment, so text changes raised while
        /// the view is being created or restored do not start a search.
        /// </summary>
        private bool preventMultipleGridViewCreation = false;
        /// <summary>
        /// Set while a debounce worker queued by the search TextChanged handler is waiting, so
        /// further keystrokes only add to EventCount instead of queueing more workers.
        /// </summary>
        private bool isEventTimerStarted = false;
        /// <summary>
        /// Keystrokes the debounce worker has not yet waited out. The UI thread adds one per
        /// accepted change, and the worker takes one off every 500 ms.
        /// </summary>
        private int eventCount;

        public AddressGridAdapter AddressAdapter
        {
            get { return addressAdapter; }
            set { addressAdapter = value; }
        }

        public bool SwipeRefreshLayoutInUse
        {
            get { return swipeRefreshLayoutInUse; }
            set { swipeRefreshLayoutInUse = value; }
        }

        public bool PreventMultipleGridViewCreation
        {
            get { return preventMultipleGridViewCreation; }
            set { preventMultipleGridViewCreation = value; }
        }

        public object AddressFragmentLockObject
        {
            get
            {
                // Creates a lock object when the field is null, so the Monitor.Enter calls in this
                // class never receive null.
                if (addressFragmentLockObject == null)
                {
                    addressFragmentLockObject = new Object();
                }
                return addressFragmentLockObject;
            }
        }

        /// <summary>
        /// Monitor.Exit in UpdateViewFromExternal reads this property a second time, so the object
        /// must not be replaced while that action holds it; otherwise the Exit is made on an object
        /// the thread does not own and throws a SynchronizationLockException.
        /// </summary>
        public object ThreadFragmentLockObject
        {
            get { return threadFragmentLockObject; }
            set { threadFragmentLockObject = value; }
        }

        public bool IsEventTimerStarted
        {
            get { return isEventTimerStarted; }
            set { isEventTimerStarted = value; }
        }

        public int EventCount
        {
            get { return eventCount; }
            set { eventCount = value; }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            try
            {
                // The view does not exist yet, so only the flag is set here. OnResume clears it
                // again after the first data load.
                PreventMultipleGridViewCreation = true;
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is discarded. The layout is inflated without attaching it to
            // container, because the framework adds the returned view to the container itself.
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.Fragment_Address, container, false);

            try
            {
                // Each call wires the handlers onto the newly inflated view, so a recreated view
                // gets its own subscriptions. An exception here is reported, and the view is still
                // returned, possibly with some handlers not wired.
                Activity.ActionBar.Show();
                RS_ActionBar.ReplaceActionTab(Activity.ActionBar.SelectedTab, this);

                view.FindViewById<Button>(Resource.Id.Button_Menu_AddressMainView).Click += Button_Menu_AddressMainView_Click;
                view.FindViewById<Button>(Resource.Id.Button_MagnifyingGlass_AddressMainView).Click += Button_MagnifyingGlass_AddressMainView_Click;
                view.FindViewById<Button>(Resource.Id.Button_SelectBook_AddressMainView).Click += Button_SelectBook_AddressMainView_Click;
                view.FindViewById<Button>(Resource.Id.Button_BackSearchBar_MessageMainView).Click += Button_BackSearchBar_MessageMainView_Click;
                view.FindViewById<EditText>(Resource.Id.EditText_SearchAddresses_AddressMainView).TextChanged += EditText_SearchAddress_AddressMainView_TextChanged;
                view.FindViewById<ImageView>(Resource.Id.Button_DeleteSearchAddresses_AddressMainView).Click += Button_DeleteSearchAddresses_AddressMainView_Click;
                view.FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.SwipeRefreshLayout_ShowAddresses_AddressMainView).Refresh += SwipeRefreshLayout_ShowAddresses_AddressMainView_Refresh;
                view.FindViewById<GridView>(Resource.Id.ShowAddrGridView).ItemClick += ShowAddrGridView_ItemClick;
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }

            return view;
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        public override void OnStart()
        {
            base.OnStart();
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        public override void OnResume()
        {
            base.OnResume();

            try
            {
                // The visited-fragment list is reset and this fragment is added to it, and
                // MainFragment is pointed at this instance, before the data load starts.
                AdressesViewModel.ResetVisitedFragments();
                AdressesViewModel.ValidateAndAddToListOfVisitedFragments(this);
                AdressesViewModel.MainFragment = this;
                OnStartFragment();
                // Cleared only after OnStartFragment has returned. If a step above throws, the
                // catch skips this line and the flag stays true, so the search box keeps ignoring
                // typing.
                PreventMultipleGridViewCreation = false;
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        public override void OnStop()
        {
            base.OnStop();

            try
            {
                // Hides the keyboard before the fragment leaves the screen, then saves the grid's
                // first visible row for the GridView_Position case in SetSelectedRecord.
                RS_KeyBoard.HideKeyboard(Activity, View.FindViewById<EditText>(Resource.Id.EditText_SearchAddresses_AddressMainView));
                GridView gridViewShowAddresses = View.FindViewById<GridView>(Resource.Id.ShowAddrGridView);

                // An empty grid saves nothing, so the position saved from the last filled grid is
                // kept; for example, a saved 25 survives a stop while the list is still empty.
                if (gridViewShowAddresses.Count > 0)
                {
                    AdressesViewModel.GridViewFirstVisiblePosition = gridViewShowAddresses.FirstVisiblePosition;
                }
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        public void OnStartFragment()
        {
            // Set to 0 below and captured by the worker lambda, which writes the service's value
            // into it and reads it again on the UI thread to decide whether to show the toast.
            int dataActionDefinition;

            try
            {
                // Held for the whole method on the UI thread. The worker queued below runs after
                // the lock has been released and does not take it.
                System.Threading.Monitor.Enter(AddressFragmentLockObject);

                // Makes the next SetGridView call scroll at once instead of deferring the scroll;
                // SetSelectedRecord sets this back to false.
                AdressesViewModel.IsNewJournalView = true;
                List<IAccessBook> accessBook = AdressesViewModel.AccessBooks;

                // With no books, the button label and SelectedAccessBook are left untouched.
                if (accessBook != null && accessBook.Count > 0)
                {
                    DeviceConfig deviceConfig_ = BaseSystemData.DeviceData;
                    IAccessBook accessBook_ = null;

                    if (deviceConfig_ != null)
                    {
                        // The book id that the book popup saved in DeviceData is matched by ID().
                        // A Guid.Empty or an id no longer in the list leaves SelectedAccessBook as
                        // it was.
                        if (deviceConfig_.SelectedAddressBook != Guid.Empty)
                        {
                            accessBook_ = accessBook.Find(i => i.ID().Equals(deviceConfig_.SelectedAddressBook));

                            if (accessBook_ != null)
                            {
                                AdressesViewModel.SelectedAccessBook = accessBook_;
                            }
                        }
                    }

                    Button Button_SelectBook = View.FindViewById<Button>(Resource.Id.Button_SelectBook_AddressMainView);

                    // Only the label falls back to the first book here. SelectedAccessBook is not
                    // changed; OnCreateGridView_SelectedBook picks the first book when it still
                    // finds none.
                    if (accessBook_ == null)
                    {
                        Button_SelectBook.Text = accessBook.FirstOrDefault().Name();
                    }
                    else
                    {
                        Button_SelectBook.Text = accessBook_.Name();
                    }
                }

                dataActionDefinition = 0;
                GridView gridViewShowAddresses = View.FindViewById<GridView>(Resource.Id.ShowAddrGridView);

                // An empty grid means nothing has been shown in this view yet, so it is filled
                // from data that is already loaded, or else the background service is waited on. A
                // grid that already has items is left as it is.
                if (gridViewShowAddresses.Count == 0)
                {
                    // AllAdressess holding at least one address means data is loaded, so the grid
                    // is built at once on this thread.
                    if (AdressesViewModel.AllAdressess != null && AdressesViewModel.AllAdressess.Count > 0)
                    {
                        OnCreateGridView_SelectedBook();
                    }
                    else
                    {
                        // Without a connected service, nothing is loaded or shown here.
                        if (BaseSystemData.System5MobileBackroundServicesConnection.IsConnected)
                        {

                            // The progress dialog is shown only while FirstTimeCheck is set. Later
                            // starts skip both the dialog and the polling wait.
                            if (AdressesViewModel.FirstTimeCheck)
                            {
                                ((MainActivity)Activity).ProgressDialog.Show();
                            }

                            // Copied before queueing because Fragment.Activity returns null once
                            // the fragment is detached, and the callback still needs the activity
                            // to dismiss the dialog.
                            Activity activity = Activity;

                            ThreadPool.QueueUserWorkItem(oSF =>
                            {
                                try
                                {
                                    // Takes the service from the binder if it has not been stored
                                    // yet.
                                    if (BaseSystemData.System5MobileBackroundServices == null)
                                    {
                                        BaseSystemData.System5MobileBackroundServices = BaseSystemData.System5MobileBackroundServicesConnection.ServiceBinder.ActualService;
                                    }

                                    if (AdressesViewModel.FirstTimeCheck)
                                    {
                                        // Polls up to six times, one second apart, until the
                                        // service's DataActionDefinition is 1, 2, 3 or 4. Example:
                                        // if it turns 2 after 2.5 s, passes 0 to 2 each sleep, and
                                        // pass 3 reads 2 and ends the loop, so the wait is about 3
                                        // s. If no such value appears, the loop ends after six
                                        // sleeps, about 6 s.
                                        for (int i = 0; i <= 5; i++)
                                        {
                                            if (BaseSystemData.System5MobileBackroundServices != null)
                                            {
                                                dataActionDefinition = BaseSystemData.System5MobileBackroundServices.AddrDataLayer.DataActionDefinition;
                                            }

                                            if ((dataActionDefinition == 1) ||
                                                (dataActionDefinition == 2) ||
                                                (dataActionDefinition == 4) ||
                                                (dataActionDefinition == 3))
                                            {
                                                // Setting i to 6 ends the loop after this pass, as a
                                                // break would.
                                                i = 6;
                                            }
                                            else
                                            {
                                                Thread.Sleep(1000);
                                                if (i > 10)
                                                {
                                                    i = 6;
                                                }
                                            }
                                        }
                                    }

                                    // Cleared after the first wait, so later starts neither wait
                                    // nor show the dialog.
                                    if (AdressesViewModel.FirstTimeCheck)
                                    {
                                        AdressesViewModel.FirstTimeCheck = false;
                                    }
                                }
                                catch (Exception e)
                                {
                                    string exceptionMessage = "Error in " + typeof(AddressFragment).FullName + "." + nameof(OnStartFragment) + " (ThreadPool): " + e.Message + System.Environment.NewLine + e.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
                                }
                                finally
                                {
                                    // Runs in finally, so the dialog is dismissed whether the wait
                                    // found a value, ran out or threw.
                                    activity.RunOnUiThread(() =>
                                    {
                                        try
                                        {
                                            ((MainActivity)activity).ProgressDialog.Dismiss();

                                            // A value of 4 is reported to the user as no addresses
                                            // in local storage. Any other value only closes the
                                            // dialog.
                                            if (dataActionDefinition == 4)
                                            {
                                                Toast.MakeText(Android.App.Application.Context, "No addresses on local storage!", ToastLength.Long).Show();
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            string exceptionMessage = "Error in " + typeof(AddressFragment).FullName + "." + nameof(OnStartFragment) + " (RunOnUiThread): " + e.Message + System.Environment.NewLine + e.StackTrace;
                                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
                                        }
                                    });
                                }
                            });
                        }
                    }
                }
                else
                {
                    if ((dataActionDefinition == 1) || (dataActionDefinition == 2))
                    {
                        OnCreateGridView_SelectedBook();
                    }
                }

                // Reached in every branch above, even while the worker is still polling, so the
                // service learns that this screen is in front without waiting for the data.
                if (BaseSystemData.ConnectToAndroidService())
                {
                    if (BaseSystemData.System5MobileBackroundServices != null)
                    {
                        BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = ClientEnums.UI_Area.AddressFragment;
                        // The user has the addresses in front of them: the notification counts from here on.
                        BaseSystemData.System5MobileBackroundServices.AddrDataLayer.AllNewAddrFromWCFCount = 0;
                    }
                }
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
            finally
            {
                System.Threading.Monitor.Exit(AddressFragmentLockObject);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        public void UpdateViewFromExternal(bool showToastNotification)
        {
            try
            {
                // Lets code running off the UI thread refresh the grid: the rebuild is wrapped in
                // an action and handed to DataUtil.RunActionOnUiThread, because views may only be
                // touched on the UI thread.
                Action runMethodeOnMainThreadAction = () =>
                {
                    try
                    {
                        System.Threading.Monitor.Enter(ThreadFragmentLockObject);

                        // The grid is rebuilt only when no search is active, so a filtered list
                        // the user is viewing is not replaced. With a book selected, position None
                        // keeps the current scroll; without one, OnCreateGridView_SelectedBook
                        // chooses a book first.
                        if (AdressesViewModel.SearchMode == ClientEnums.SearchMode_AddressMain.None)
                        {
                            if (AdressesViewModel.SelectedAccessBook != null)
                            {
                                OnCreateGridView_SearchAndFilterConditions(ClientEnums.SelectedPosition_GridView.None);
                            }
                            else
                            {
                                OnCreateGridView_SelectedBook();
                            }
                        }

                        // The toast is shown whether or not the grid was rebuilt.
                        if (showToastNotification)
                        {
                            Toast.MakeText(Activity, GlobalConstants.Info_SynchronisationComplete, ToastLength.Long).Show();
                        }
                    }
                    catch (Exception e)
                    {
                        string exceptionMessage = "Error in " + typeof(AddressFragment).FullName + "." + nameof(UpdateViewFromExternal) + " (Action): " + e.Message + Environment.NewLine + e.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(ThreadFragmentLockObject);
                    }
                };

                DataUtil.RunActionOnUiThread(Activity, runMethodeOnMainThreadAction);
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + " (RunActionOnUiThread): " + e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        private void Button_Menu_AddressMainView_Click(object sender, EventArgs e)
        {
            try
            {
                // The entries come from the AddressMainMenu enum. The handler below casts each
                // item id straight back to that enum, so the ids must be the enum's numeric
                // values.
                Button button_Menu_AddressMainView = (Button)sender;

                System.Type type = typeof(ClientEnums.AddressMainMenu);
                PopupMenu actionAddressMainPopupMenu = RS_PopupMenu.CreatePopupMenu(new PopupMenu(Activity, button_Menu_AddressMainView), type, true);
                actionAddressMainPopupMenu.MenuItemClick += ActionAddressMainPopupMenu_MenuItemClick;
                actionAddressMainPopupMenu.Show();
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        private void ActionAddressMainPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                PopupMenu popupMenu = (PopupMenu)sender;
                ClientEnums.AddressMainMenu? addressMainMenu = null;

                int itemId = menuItemClickEventArgs.Item.ItemId;

                // A negative id leaves the value null, and the method returns without dismissing
                // the popup. Any non-negative id is cast, even one that matches no enum member;
                // such an id matches no branch below and only dismisses the popup.
                if (itemId >= 0)
                {
                    addressMainMenu = (ClientEnums.AddressMainMenu)itemId;
                }

                if (!addressMainMenu.HasValue)
                {
                    return;
                }

                if (addressMainMenu.HasValue)
                {
                    if (addressMainMenu == ClientEnums.AddressMainMenu.New_Address)
                    {
                        // The details fragment is switched into new-address mode before it is
                        // shown.
                        AddressDetailsFragment addressDetails = new AddressDetailsFragment();
                        addressDetails.PreStartInNewRootAddressMode();
                        NavFragment.NavigateToFragment(Activity, this, addressDetails, "addressDetailsFragment_");
                    }
                    else if (addressMainMenu == ClientEnums.AddressMainMenu.Goto_First_Address)
                    {
                        // Both Goto entries reuse the adapter's current list rather than
                        // rebuilding it. First_Record scrolls to row 0, while Selected_Record
                        // scrolls to four rows above the view model's SelectedAddressPosition.
                        AdressesViewModel.SetFirstAddressAsSelected();
                        SetGridView(AddressAdapter.Addresses, ClientEnums.SelectedPosition_GridView.First_Record);
                    }
                    else if (addressMainMenu == ClientEnums.AddressMainMenu.Goto_Last_Address)
                    {
                        AdressesViewModel.SetLastAddressAsSelected();
                        SetGridView(AddressAdapter.Addresses, ClientEnums.SelectedPosition_GridView.Selected_Record);
                    }
                }

                popupMenu.Dismiss();
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        private void Button_MagnifyingGlass_AddressMainView_Click(object sender, EventArgs e)
        {
            try
            {
                View.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout_Show_Buttons).Visibility = ViewStates.Gone;
                View.FindViewById<LinearLayout>(Resource.Id.LinearLayout_Search_Buttons).Visibility = ViewStates.Visible;
                RS_KeyBoard.ShowKeyboard(Activity, View.FindViewById<EditText>(Resource.Id.EditText_SearchAddresses_AddressMainView));
                AdressesViewModel.SearchMode = ClientEnums.SearchMode_AddressMain.SearchMode;
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        private void Button_SelectBook_AddressMainView_Click(object sender, EventArgs e)
        {
            try
            {
                Button button_SelectBook_AddressMainView = (Button)sender;

                // The handler below looks up the book whose UUID() equals the item id, so the
                // popup is built with those values as item ids.
                List<IAccessBook> accessBook = AdressesViewModel.AccessBooks;
                PopupMenu accessBooksPopupMenu = RS_PopupMenu.CreateAccessBookPopupMenuForAddresses(new PopupMenu(Activity, button_SelectBook_AddressMainView), accessBook);
                accessBooksPopupMenu.MenuItemClick += BooksPopupMenu_MenuItemClick;
                accessBooksPopupMenu.Show();
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        private void BooksPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs eventArgs)
        {
            try
            {
                PopupMenu popupMenu = (PopupMenu)sender;
                List<IAccessBook> accessBook = AdressesViewModel.AccessBooks;
                int uuid_ = eventArgs.Item.ItemId;

                // An id of 0 or below selects nothing and only dismisses the popup, and so does an
                // id that no book has.
                if (uuid_ > 0)
                {
                    IAccessBook accessBook_ = accessBook.Find(i => i.UUID() == uuid_);

                    if (accessBook_ != null)
                    {
                        AdressesViewModel.SelectedAccessBook = accessBook_;
                        Button Button_SelectBook_AddressMainView = View.FindViewById<Button>(Resource.Id.Button_SelectBook_AddressMainView);
                        Button_SelectBook_AddressMainView.Text = accessBook_.Name();

                        // The earlier filter result belongs to the previous book, so it is emptied
                        // before the grid is rebuilt from the first row.
                        AdressesViewModel.FilteredAdresses = new List<SELDANOR.MobileData.DataObjects.Client.Address>();
                        OnCreateGridView_SearchAndFilterConditions(Data.Base.ClientEnums.SelectedPosition_GridView.First_Record);
                        // Saving ID() to DeviceData lets OnStartFragment and
                        // OnCreateGridView_SelectedBook select this book again on the next start.
                        BaseSystemData.DeviceData.SelectedAddressBook = accessBook_.ID();
                    }
                }

                popupMenu.Dismiss();
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        private void Button_BackSearchBar_MessageMainView_Click(object sender, EventArgs e)
        {
            try
            {
                // PerformClick runs the clear handler immediately, so the search text is emptied
                // and the whole book is shown before the bar is hidden and the mode returns to
                // None.
                View.FindViewById<ImageView>(Resource.Id.Button_DeleteSearchAddresses_AddressMainView).PerformClick();
                (View.FindViewById<LinearLayout>(Resource.Id.LinearLayout_Search_Buttons)).Visibility = ViewStates.Gone;
                View.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout_Show_Buttons).Visibility = ViewStates.Visible;
                RS_KeyBoard.HideKeyboard(Activity, View.FindViewById<EditText>(Resource.Id.EditText_SearchAddresses_AddressMainView));
                AdressesViewModel.SearchMode = ClientEnums.SearchMode_AddressMain.None;
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        private void Button_DeleteSearchAddresses_AddressMainView_Click(object sender, EventArgs e)
        {
            try
            {
                // The mode is set before the text is cleared. Clearing raises TextChanged, and
                // when that handler takes its empty-text branch it rebuilds only if the mode is
                // not already this one, so the grid is built once, below.
                AdressesViewModel.SearchMode = ClientEnums.SearchMode_AddressMain.SearchModeAndForceToSelectNoFilterData;

                EditText inputSearchMessage = View.FindViewById<EditText>(Resource.Id.EditText_SearchAddresses_AddressMainView);
                inputSearchMessage.ClearFocus();
                inputSearchMessage.Text = string.Empty;

                // In this mode OnCreateGridView_SearchAndFilterConditions takes SelectedAdresses,
                // so the whole book is shown again from the first row.
                AdressesViewModel.FilteredAdresses = new List<SELDANOR.MobileData.DataObjects.Client.Address>();
                OnCreateGridView_SearchAndFilterConditions(Data.Base.ClientEnums.SelectedPosition_GridView.First_Record);

                RS_KeyBoard.HideKeyboard(Activity, inputSearchMessage);
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        private void EditText_SearchAddress_AddressMainView_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Text changes are ignored from OnCreate until OnResume has finished its data
                // load.
                if (!PreventMultipleGridViewCreation)
                {
                    string value = e.Text.ToString();
                    int length = 0;

                    // Text that DataUtil.ValidateLenghtFromString accepts with the argument 3 is
                    // debounced. Each change counts one event, and only one worker waits at a
                    // time.
                    if (DataUtil.ValidateLenghtFromString(value, 3, null, out length))
                    {
                        EventCount++;

                        if (!IsEventTimerStarted)
                        {
                            IsEventTimerStarted = true;

                            // The worker waits 1 s, then takes one event off every 500 ms until
                            // none are left, and then runs the search on the UI thread. Example:
                            // three quick keystrokes give EventCount 3, so the search runs after
                            // about 1 + 3 × 0.5 = 2.5 s; each keystroke during the wait adds
                            // another 0.5 s.
                            ThreadPool.QueueUserWorkItem(amtEsat =>
                            {
                                try
                                {
                                    try
                                    {
                                        Thread.Sleep(1000);

                                        while (EventCount > 0)
                                        {
                                            Thread.Sleep(500);
                                            EventCount--;
                                        }
                                    }
                                    catch { }

                                    // The search reads the EditText again when it runs, so it uses
                                    // the latest text, not the text of the keystroke that started
                                    // the worker.
                                    Activity.RunOnUiThread(() =>
                                    {
                                        try
                                        {
                                            // This mode makes
                                            // OnCreateGridView_SearchAndFilterConditions filter
                                            // SelectedAdresses by the text. Selected_Record then
                                            // scrolls near the selected address.
                                            AdressesViewModel.SearchMode = ClientEnums.SearchMode_AddressMain.SearchModeAndSearchTextIsChenged;
                                            OnCreateGridView_SearchAndFilterConditions(Data.Base.ClientEnums.SelectedPosition_GridView.Selected_Record);
                                        }
                                        catch (Exception runOnUiThreadException)
                                        {
                                            string threadExceptionMessage = "Error in " + nameof(AddressFragment) + "." + nameof(EditText_SearchAddress_AddressMainView_TextChanged) + " (RunOnUiThread): " + runOnUiThreadException.Message + System.Environment.NewLine + runOnUiThreadException.StackTrace;
                                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(threadExceptionMessage);
                                        }
                                    });

                                    // Cleared once the UI work has been posted, not after it has
                                    // run, so the next accepted keystroke can start a new worker.
                                    IsEventTimerStarted = false;
                                }
                                catch (Exception eventException)
                                {
                                    string eventExceptionMessage = "Error in " + nameof(AddressFragment) + "." + nameof(EditText_SearchAddress_AddressMainView_TextChanged) + " (ThreadPool): " + eventException.Message + System.Environment.NewLine + eventException.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(eventExceptionMessage);
                                }
                            });
                        }
                    }
                    else
                    {
                        // Text the check rejects resets the grid only when length is 0 and the
                        // mode is not already forced. Rejected text that has characters leaves the
                        // grid as it is.
                        if ((length == 0) && (!AdressesViewModel.SearchMode.Equals(ClientEnums.SearchMode_AddressMain.SearchModeAndForceToSelectNoFilterData)))
                        {
                            AdressesViewModel.SearchMode = ClientEnums.SearchMode_AddressMain.SearchModeAndForceToSelectNoFilterData;
                            AdressesViewModel.FilteredAdresses = new List<SELDANOR.MobileData.DataObjects.Client.Address>();
                            OnCreateGridView_SearchAndFilterConditions(Data.Base.ClientEnums.SelectedPosition_GridView.First_Record);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        private void ShowAddrGridView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // Grid items arrive as Java.Lang.Object, so the address is read from their
                // Instance property through reflection. An item without that property does
                // nothing. A value that is not an Address sets SelectedMainAdress to null before
                // navigating.
                Java.Lang.Object itemAtPosition = ((GridView)sender).GetItemAtPosition(e.Position);
                PropertyInfo instanceProperty = itemAtPosition.GetType().GetProperty("Instance");

                if (instanceProperty != null)
                {
                    AdressesViewModel.SelectedMainAdress = instanceProperty.GetValue(itemAtPosition, null) as SELDANOR.MobileData.DataObjects.Client.Address;
                    NavFragment.NavigateToFragment(Activity, new AddressDetailsFragment());
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        private void SwipeRefreshLayout_ShowAddresses_AddressMainView_Refresh(object sender, EventArgs tabEventArgs)
        {
            SwipeRefreshLayout swipeRefreshLayoutShowJobs = null;

            try
            {
                // A refresh that arrives while one is being handled returns here, before the lock
                // and the finally block below.
                if (!SwipeRefreshLayoutInUse)
                {
                    SwipeRefreshLayoutInUse = true;
                }
                else
                {
                    return;
                }
            }
            catch (Exception exception)
            {
                Android.Util.Log.Error("Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + " (SwipeRefreshLayoutInUse)", exception.Message + System.Environment.NewLine + exception.StackTrace);
            }

            try
            {
                System.Threading.Monitor.Enter(AddressFragmentLockObject);

                swipeRefreshLayoutShowJobs = (SwipeRefreshLayout)sender;

                DeviceConfig deviceConfig = BaseSystemData.DeviceData;

                if (deviceConfig != null)
                {
                    // MultithreadingDatatransfer decides which timer is started. In the other path
                    // LastAddressTimerRun is set to the earliest DateTime and the data layer is
                    // asked to notify the UI. A null DeviceData starts nothing, but the spinner is
                    // still stopped.
                    if (deviceConfig.MultithreadingDatatransfer)
                    {
                        BaseSystemData.System5MobileBackroundServices.StartAddressTimer(true);
                    }
                    else {
                        BaseSystemData.System5MobileBackroundServices.LastAddressTimerRun = DateTime.MinValue;
                        BaseSystemData.System5MobileBackroundServices.AddrDataLayer.RegisterNotificationForUI = true;
                        BaseSystemData.System5MobileBackroundServices.StartMainTimer();
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
            finally
            {
                // The spinner is stopped as soon as the timers have been started, not when new
                // data arrives, and the flag is cleared so that the next swipe is handled.
                if ((swipeRefreshLayoutShowJobs != null) && (swipeRefreshLayoutShowJobs.Refreshing))
                {
                    swipeRefreshLayoutShowJobs.Refreshing = false;
                }

                SwipeRefreshLayoutInUse = false;
                System.Threading.Monitor.Exit(AddressFragmentLockObject);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        public void ToggleMenu()
        {
            try
            {
                // When any search mode is set, clicking the magnifying glass shows the search bar
                // and keyboard again and sets the mode back to SearchMode, so a rebuilt view
                // reopens its search.
                if (AdressesViewModel.SearchMode != ClientEnums.SearchMode_AddressMain.None)
                {
                    View.FindViewById<Button>(Resource.Id.Button_MagnifyingGlass_AddressMainView).PerformClick();
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        private void SetInformationArea()
        {
            try
            {
                // Writes the counts to the MainActivity task bar as "All: n     Filtered: m". For
                // 120 addresses in the book and 7 matches, that gives "All: 120     Filtered: 7".
                // A null or empty list counts as 0.
                Activity activity = Activity;

                if (activity != null)
                {
                    MainActivity mainActivity = (MainActivity)activity;

                    if (mainActivity != null)
                    {
                        List<SELDANOR.MobileData.DataObjects.Client.Address> filteredAdresses = AdressesViewModel.FilteredAdresses;
                        List<SELDANOR.MobileData.DataObjects.Client.Address> selectedAdresses = AdressesViewModel.SelectedAdresses;
                        string resultText = string.Empty;

                        if (selectedAdresses != null && selectedAdresses.Count > 0)
                        {
                            resultText += "All: " + selectedAdresses.Count + "     ";
                        }
                        else
                        {
                            resultText += "All: 0     ";
                        }

                        if (filteredAdresses != null && filteredAdresses.Count > 0)
                        {
                            resultText += "Filtered: " + filteredAdresses.Count;
                        }
                        else
                        {
                            resultText += "Filtered: 0";
                        }

                        mainActivity.SetVisibilityOnTaskBar(true);
                        mainActivity.UpdateTaskBarAndSetAction(resultText);
                    }
                }
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        public void OnCreateGridView_SelectedBook()
        {
            try
            {
                // Picks the book in this order: the one already in SelectedAccessBook, then the
                // one saved in DeviceData, then the first in AccessBooks. If none of these exists,
                // the grid is left as it is.
                Button Button_SelectBook = View.FindViewById<Button>(Resource.Id.Button_SelectBook_AddressMainView);

                if (AdressesViewModel.SelectedAccessBook != null)
                {
                    Button_SelectBook.Text = AdressesViewModel.SelectedAccessBook.Name();
                    // GridView_Position restores the scroll saved in OnStop. ToggleMenu then
                    // reopens the search bar if a search mode is set.
                    OnCreateGridView_SearchAndFilterConditions(Data.Base.ClientEnums.SelectedPosition_GridView.GridView_Position);
                    ToggleMenu();
                }
                else
                {
                    List<IAccessBook> accessBook = AdressesViewModel.AccessBooks;
                    DeviceConfig deviceConfig = BaseSystemData.DeviceData;

                    if (deviceConfig != null && deviceConfig.SelectedAddressBook != Guid.Empty)
                    {
                        var accessBook_ = accessBook.Find(i => i.ID().Equals(deviceConfig.SelectedAddressBook));

                        if (accessBook_ != null)
                        {
                            AdressesViewModel.SelectedAccessBook = accessBook_;
                        }
                    }

                    if (AdressesViewModel.SelectedAccessBook != null)
                    {
                        Button_SelectBook.Text = AdressesViewModel.SelectedAccessBook.Name();
                        OnCreateGridView_SearchAndFilterConditions(Data.Base.ClientEnums.SelectedPosition_GridView.GridView_Position);
                        ToggleMenu();
                    }
                    else if (accessBook != null && accessBook.Count > 0)
                    {
                        // Reached only when neither the view model nor DeviceData names a book
                        // that exists, so the first book becomes the selection.
                        var book = accessBook.FirstOrDefault();

                        if (book != null)
                        {
                            AdressesViewModel.SelectedAccessBook = book;
                            Button_SelectBook.Text = book.Name();
                            OnCreateGridView_SearchAndFilterConditions(Data.Base.ClientEnums.SelectedPosition_GridView.GridView_Position);
                            ToggleMenu();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        private void OnCreateGridView_SearchAndFilterConditions(ClientEnums.SelectedPosition_GridView gridViewPosition)
        {
            // Chooses the list from the search mode: SearchMode shows FilteredAdresses, and every
            // other mode shows SelectedAdresses.
            System.Threading.Monitor.Enter(AddressFragmentLockObject);

            try
            {
                List<SELDANOR.MobileData.DataObjects.Client.Address> allAdresses = new List<SELDANOR.MobileData.DataObjects.Client.Address>();

                if (AdressesViewModel.SearchMode.Equals(ClientEnums.SearchMode_AddressMain.SearchMode))
                {
                    allAdresses = AdressesViewModel.FilteredAdresses;
                }
                else
                {
                    allAdresses = AdressesViewModel.SelectedAdresses;
                }

                // The typed text is applied only in SearchModeAndSearchTextIsChenged. Text the
                // length check accepts is filtered by SearchAddress; other text shows the chosen
                // list unfiltered.
                if (AdressesViewModel.SearchMode == ClientEnums.SearchMode_AddressMain.SearchModeAndSearchTextIsChenged)
                {
                    string value = View.FindViewById<TextView>(Resource.Id.EditText_SearchAddresses_AddressMainView).Text;
                    int length = 0;

                    if (DataUtil.ValidateLenghtFromString(value, 3, null, out length))
                    {
                        SearchAddress(allAdresses, gridViewPosition);
                    }
                    else
                    {
                        SetGridView(allAdresses, gridViewPosition);
                    }
                }
                else
                {
                    SetGridView(allAdresses, gridViewPosition);
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
            finally
            {
                System.Threading.Monitor.Exit(AddressFragmentLockObject);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        private void SetGridView(List<SELDANOR.MobileData.DataObjects.Client.Address> addressesToShow, ClientEnums.SelectedPosition_GridView gridViewPosition)
        {
            try
            {
                // A null or empty list detaches the adapter, so the grid shows nothing. The task
                // bar is updated in both cases.
                GridView gridViewShowAddresses = View.FindViewById<GridView>(Resource.Id.ShowAddrGridView);

                if ((addressesToShow != null) && (addressesToShow.Count > 0))
                {
                    SELDANOR.MobileData.DataObjects.Client.Address selectedMainAdress = AdressesViewModel.SelectedMainAdress;

                    // The existing adapter is reused and told that its data changed, so the grid
                    // keeps the same adapter instance across rebuilds.
                    if (AddressAdapter != null)
                    {
                        AddressAdapter.Addresses = addressesToShow;
                        AddressAdapter.SelectedAddress = selectedMainAdress;
                        AddressAdapter.NotifyDataSetChanged();
                    }
                    else
                    {
                        AddressAdapter = new AddressGridAdapter(this, addressesToShow, selectedMainAdress);
                    }

                    // The adapter is attached again when the grid has none, as after SearchAddress
                    // has detached it, or when the grid holds no items.
                    if ((gridViewShowAddresses.Adapter == null) || (gridViewShowAddresses.Count == 0))
                    {
                        gridViewShowAddresses.Adapter = AddressAdapter;
                    }

                    // On the first build after OnStartFragment, the scroll is set at once. On
                    // later builds it is queued through the thread pool back onto the UI thread,
                    // so it runs as a later UI message, after the current handler has returned.
                    if (AdressesViewModel.IsNewJournalView)
                    {
                        SetSelectedRecord(addressesToShow, gridViewPosition);
                    }
                    else
                    {
                        ThreadPool.QueueUserWorkItem(test =>
                         {
                             try
                             {
                                 // Activity is checked because the fragment may have been detached
                                 // before the queued item runs.
                                 if (Activity != null)
                                 {
                                     Activity.RunOnUiThread(() =>
                                     {
                                         try
                                         {
                                             SetSelectedRecord(addressesToShow, gridViewPosition);
                                         }
                                         catch (Exception e)
                                         {
                                             string exceptionMessage = "Error in " + typeof(AddressFragment).FullName + "." + nameof(SetGridView) + " (RunOnUiThread): " + e.Message + Environment.NewLine + e.StackTrace;
                                             BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
                                         }

                                     });
                                 }
                             }
                             catch (Exception e)
                             {
                                 string exceptionMessage = "Error in " + typeof(AddressFragment).FullName + "." + nameof(SetGridView) + " (ThreadPool): " + e.Message + Environment.NewLine + e.StackTrace;
                                 BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
                             }
                         });
                    }

                    // Once addresses are shown, the service's DataActionDefinition is set to 3,
                    // one of the values that ends the startup polling in OnStartFragment.
                    if (BaseSystemData.System5MobileBackroundServices != null)
                    {
                        BaseSystemData.System5MobileBackroundServices.AddrDataLayer.DataActionDefinition = 3;
                    }
                }
                else
                {
                    gridViewShowAddresses.Adapter = null;
                }

                SetInformationArea();
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        private void SetSelectedRecord(List<SELDANOR.MobileData.DataObjects.Client.Address> addresses, ClientEnums.SelectedPosition_GridView gridViewPosition)
        {
            try
            {
                GridView gridViewShowAddresses = View.FindViewById<GridView>(Resource.Id.ShowAddrGridView);

                // None leaves the scroll alone. Selected_Record puts the selected address four
                // rows below the top: position 10 selects row 6, while a position under 4, or a
                // list of fewer than 4 items, selects row 0. A null or empty list sets nothing in
                // that case.
                if (gridViewPosition != ClientEnums.SelectedPosition_GridView.None)
                {
                    if (gridViewPosition == ClientEnums.SelectedPosition_GridView.First_Record)
                    {
                        gridViewShowAddresses.SetSelection(0);
                    }
                    else if (gridViewPosition == ClientEnums.SelectedPosition_GridView.GridView_Position)
                    {
                        gridViewShowAddresses.SetSelection(AdressesViewModel.GridViewFirstVisiblePosition);
                    }
                    else if (gridViewPosition == ClientEnums.SelectedPosition_GridView.Selected_Record)
                    {
                        int position = AdressesViewModel.SelectedAddressPosition;

                        if (addresses != null && addresses.Count > 0)
                        {
                            if (addresses.Count >= 4 && position >= 4)
                            {
                                gridViewShowAddresses.SetSelection(position - 4);
                            }
                            else
                            {
                                gridViewShowAddresses.SetSelection(0);
                            }
                        }
                    }
                }

                // Reset for every position, so later SetGridView calls defer their scroll.
                AdressesViewModel.IsNewJournalView = false;
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Address.AddressFragment
        private void SearchAddress(List<SELDANOR.MobileData.DataObjects.Client.Address> addresses_, ClientEnums.SelectedPosition_GridView gridViewPosition)
        {
            // Called from OnCreateGridView_SearchAndFilterConditions while that method already
            // holds this lock; Monitor lets the same thread enter again.
            System.Threading.Monitor.Enter(AddressFragmentLockObject);

            try
            {
                EditText EditText_SearchAddresses = View.FindViewById<EditText>(Resource.Id.EditText_SearchAddresses_AddressMainView);
                GridView gridViewShowAddresses = View.FindViewById<GridView>(Resource.Id.ShowAddrGridView);

                // Empty or whitespace text changes nothing: the grid, the mode and
                // FilteredAdresses stay as they were.
                if (!string.IsNullOrWhiteSpace(EditText_SearchAddresses.Text))
                {
                    List<SELDANOR.MobileData.DataObjects.Client.Address> filteredAddresses = new List<SELDANOR.MobileData.DataObjects.Client.Address>();
                    List<string> properties = AdressesViewModel.PropertiesToSearch;
                    // Case is ignored by lowering both sides; for example, "Ber" finds an address
                    // whose searched property holds "Berlin".
                    string value = EditText_SearchAddresses.Text.ToLower();

                    // The adapter is detached first, so SetGridView attaches it again for the
                    // filtered list. With no match the grid stays empty.
                    gridViewShowAddresses.Adapter = null;

                    foreach (SELDANOR.MobileData.DataObjects.Client.Address address in addresses_)
                    {
                        foreach (string property in properties)
                        {
                            // Each name in PropertiesToSearch is read through reflection and
                            // matched as a lower-case substring. A null value is read as an empty
                            // string. A name the Address type lacks throws here. The exception is
                            // caught below, and the search is abandoned.
                            string data = Convert.ToString(address.GetType().GetProperty(property).GetValue(address, null)).ToLower();

                            if (data.Contains(value) || data.Contains(" " + value))
                            {
                                // The break stops at the first matching property, so each address
                                // is added at most once.
                                filteredAddresses.Add(address);
                                break;
                            }
                        }
                    }

                    // Switching to SearchMode makes later calls of
                    // OnCreateGridView_SearchAndFilterConditions show FilteredAdresses instead of
                    // searching again.
                    AdressesViewModel.SearchMode = ClientEnums.SearchMode_AddressMain.SearchMode;
                    AdressesViewModel.FilteredAdresses = filteredAddresses;

                    if (filteredAddresses != null && filteredAddresses.Count > 0)
                    {
                        SetGridView(filteredAddresses, gridViewPosition);
                    }
                    else
                    {
                        // No match leaves FilteredAdresses as a new empty list. The grid stays
                        // without an adapter, so it shows nothing; the task bar shows the 0.
                        AdressesViewModel.FilteredAdresses = new List<SELDANOR.MobileData.DataObjects.Client.Address>();
                        SetInformationArea();
                    }
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
            finally
            {
                System.Threading.Monitor.Exit(AddressFragmentLockObject);
            }
        }

    }
}
