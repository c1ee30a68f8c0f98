/*
 * Shows the messages of one selected message book in a grid, newest reference number first, and
 * lets the user pick a book, switch to unread messages, search, jump to a document number or date,
 * and open a message. Lifecycle methods wire the controls, choose the book and draw the grid.
 * Menu, search and swipe handlers change state kept in MessagesViewModel, then redraw through
 * OnCreateGridView_SearchAndFilterConditions, which builds the list and passes it to SetGridView.
 * UpdateViewFromExternal merges pushed messages into the existing adapter on the UI thread. Each
 * handler catches its own exceptions and reports them through BaseSystemData.ExceptionLayer.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Support.V4.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.ViewModel.Comm;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.UI.Adapter;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Books;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace SELDANOR.MobileApps.UI.Fragments.Message
{
    using Message = SELDANOR.MobileData.DataObjects.Comm.Message;

    /// <summary>
    /// The message journal of the selected message book: the Messages tab.
    /// </summary>
    public class MessageFragment : Android.App.Fragment
    {
        /// <summary>
        /// Adapter kept across redraws: SetGridView creates it once and afterwards only replaces
        /// its list, and UpdateViewFromExternal merges into it.
        /// </summary>
        private MessageGridAdapter messageAdapter;
        /// <summary>
        /// Set while a swipe refresh runs, so a second Refresh event that arrives before the first
        /// finishes returns at once.
        /// </summary>
        private bool swipeRefreshLayoutInUse;
        /// <summary>
        /// Monitor lock held by OnCreateGridView_SearchAndFilterConditions, so only one thread at a
        /// time builds and assigns the grid list.
        /// </summary>
        private object messageFragmentLockObject = new object();
        /// <summary>
        /// True from OnCreate until the end of OnResume. While it is set, the search box's
        /// TextChanged handler does nothing, so text changes during setup start no search; OnResume
        /// draws the grid itself.
        /// </summary>
        private bool preventMultipleGridViewCreation = false;
        /// <summary>
        /// True while a search delay worker is queued. Further keystrokes then only raise
        /// eventCount and do not queue a second worker.
        /// </summary>
        private bool isEventTimerStarted = false;
        /// <summary>
        /// Keystrokes counted by the TextChanged handler and drained by the search worker at 500 ms
        /// per count.
        /// </summary>
        private int eventCount;

        /// <summary>
        /// Null until SetGridView first runs; GoToMessage, SetInformationArea and
        /// UpdateViewFromExternal check for that before using it.
        /// </summary>
        public MessageGridAdapter MessageAdapter
        {
            get { return messageAdapter; }
            set { messageAdapter = value; }
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Blocks search-box TextChanged handling until OnResume has finished its first drawing
            // of the grid.
            preventMultipleGridViewCreation = true;
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.Fragment_Message, container, false);

            try
            {
                Activity.ActionBar.Show();
                RS_ActionBar.ReplaceActionTab(Activity.ActionBar.SelectedTab, this);

                // Handlers are attached each time a view is created. The fragment keeps no
                // references to its controls and finds them again by id whenever it needs them.
                view.FindViewById<Button>(Resource.Id.button_menu_MessageMainView).Click += Button_Menu_MessageMainView_Click;
                view.FindViewById<Button>(Resource.Id.button_magnifyingGlass_MessageMainView).Click += Button_MagnifyingGlass_MessageMainView_Click;
                view.FindViewById<Button>(Resource.Id.button_selectBook_MessageMainView).Click += Button_SelectBook_MessageMainView_Click;
                view.FindViewById<Button>(Resource.Id.button_backSearchBar_ComponentDialogSearch).Click += Button_BackSearchBar_MessageMainView_Click;
                view.FindViewById<EditText>(Resource.Id.editText_searchConditions_ComponentDialogSearch).TextChanged += EditText_SearchMessages_MessageMainView_TextChanged;
                view.FindViewById<ImageView>(Resource.Id.imageView_deleteSearchConditions_ComponentDialogSearch).Click += Button_DeleteSearchMessages_MessageMainView_Click;
                view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout_updateMessages_MessageMainView).Refresh += SwipeRefreshLayout_UpdateMessages_MessageMainView_Refresh;
                view.FindViewById<GridView>(Resource.Id.gridView_showMessages_MessageMainView).ItemClick += GridView_ShowMessages_ItemClick;
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }

            return view;
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        public override void OnResume()
        {
            base.OnResume();

            try
            {
                // This fragment becomes the only entry in the visited-fragment list and the main
                // fragment of MessagesViewModel before the grid is drawn.
                MessagesViewModel.ResetVisitedFragments();
                MessagesViewModel.ValidateAndAddToListOfVisitedFragments(this);
                MessagesViewModel.MainFragment = this;
                // Must be set before OnCreateGridView_SelectedBook runs. SetGridView restores the
                // scroll position saved by OnStop only while this is true and then clears it, so
                // later redraws of the same view do not jump back.
                MessagesViewModel.IsNewJournalView = true;
                OnCreateGridView_SelectedBook();

                // Background service state is changed only when the service connection succeeds
                // and the service object exists.
                if (BaseSystemData.ConnectToAndroidService() && BaseSystemData.System5MobileBackroundServices != null)
                {
                    BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = ClientEnums.UI_Area.MessageFragment;
                    // The user has the messages in front of them: the notification counts from here on.
                    BaseSystemData.System5MobileBackroundServices.MsgDataLayer.AllNewMessagesFromWCFCount = 0;
                }
                // From here on, typing in the search box starts searches.
                preventMultipleGridViewCreation = false;
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        public override void OnStop()
        {
            base.OnStop();

            try
            {
                RS_KeyBoard.HideKeyboard(Activity, View.FindViewById<EditText>(Resource.Id.editText_searchConditions_ComponentDialogSearch));
                GridView gridViewShowMessages = View.FindViewById<GridView>(Resource.Id.gridView_showMessages_MessageMainView);

                // The position is kept only when the grid has items, so leaving an empty grid does
                // not overwrite a position saved earlier.
                if (gridViewShowMessages.Count > 0)
                {
                    MessagesViewModel.GridViewFirstVisiblePosition = gridViewShowMessages.FirstVisiblePosition;
                }
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        /// <summary>
        /// Called by MessagesViewModel.UpdateFragment with the messages the background service
        /// has received or changed: those of the selected book are merged into the grid.
        /// </summary>
        public void UpdateViewFromExternal(List<Message> messages, bool showToastNotification)
        {
            // The body is posted to the UI thread, because the grid and toasts may only be touched
            // there and the messages come from the background service.
            Action runMethodeOnMainThreadAction = () =>
            {
                try
                {
                    // While any search mode is active the pushed messages are not merged, so the
                    // search result on screen stays unchanged. Only the toast may still appear.
                    if (MessagesViewModel.SearchMode == ClientEnums.SearchMode_MessageJornal.None)
                    {
                        if (MessageAdapter != null && MessagesViewModel.SelectedAccessBook != null)
                        {
                            Guid bookId = MessagesViewModel.SelectedAccessBook.ID();
                            // Keeps only messages assigned to the selected book, and in the unread
                            // journal only unread ones. With IsUnreadJournal true, a read message
                            // of the book is dropped. A message whose Books is null is always
                            // dropped.
                            List<Message> messagesOfBook = messages.FindAll(i => i.Books != null && i.Books.Contains(bookId) && (!MessagesViewModel.IsUnreadJournal || !i.Read));
                            MessageAdapter.InsertOrUpdate(messagesOfBook);
                            GridView gridViewShowMessages = View.FindViewById<GridView>(Resource.Id.gridView_showMessages_MessageMainView);

                            // SetGridView detaches the adapter when the list is empty, so the
                            // first merged messages must attach it again.
                            if (gridViewShowMessages.Adapter == null && MessageAdapter.Count > 0)
                            {
                                gridViewShowMessages.Adapter = MessageAdapter;
                            }
                            SetInformationArea();
                        }
                        else
                        {
                            // Without an adapter or a selected book, the grid is built from
                            // scratch. That path also picks a book when none is selected.
                            OnCreateGridView_SelectedBook();
                        }
                    }

                    if (showToastNotification)
                    {
                        Toast.MakeText(Activity, GlobalConstants.Info_SynchronisationComplete, ToastLength.Long).Show();
                    }
                }
                catch (Exception e)
                {
                    string exceptionMessage = "Error in " + typeof(MessageFragment).FullName + "." + nameof(UpdateViewFromExternal) + " (Action): " + e.Message + System.Environment.NewLine + e.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
                }
            };

            DataUtil.RunActionOnUiThread(Activity, runMethodeOnMainThreadAction);
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        private void Button_Menu_MessageMainView_Click(object sender, EventArgs e)
        {
            try
            {
                // The menu items are built from the MainMenu_MessageJornal enum, which lets the
                // click handler cast each item id back to that enum.
                PopupMenu actionMessageMainPopupMenu = RS_PopupMenu.CreatePopupMenu(new PopupMenu(Activity, (Button)sender), typeof(ClientEnums.MainMenu_MessageJornal), true);
                actionMessageMainPopupMenu.MenuItemClick += ActionMessageMainPopupMenu_MenuItemClick;
                actionMessageMainPopupMenu.Show();
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        private void ActionMessageMainPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                PopupMenu popupMenu = (PopupMenu)sender;
                ClientEnums.MainMenu_MessageJornal messageMainMenu = (ClientEnums.MainMenu_MessageJornal)menuItemClickEventArgs.Item.ItemId;
                popupMenu.Dismiss();

                if (messageMainMenu == ClientEnums.MainMenu_MessageJornal.New_Message)
                {
                    InterfaceService.CreateNewMail(this);
                }
                else if (messageMainMenu == ClientEnums.MainMenu_MessageJornal.Goto_Latest_Message)
                {
                    View.FindViewById<GridView>(Resource.Id.gridView_showMessages_MessageMainView).SetSelection(0);
                }
                else if (messageMainMenu == ClientEnums.MainMenu_MessageJornal.Goto_DocNo_Message)
                {
                    // The number-only input dialog passes the typed text to the delegate, which
                    // jumps to the message with that reference number.
                    RS_Input.CreateShowInputDialogAndDoAction(Activity, "Go to Document", "Document-No.", string.Empty, InputTypes.ClassNumber, delegate (string documentNumber)
                    {
                        int referencenNo;
                        // TryParse leaves 0 on empty or non-numeric input, so the search then
                        // looks for reference number 0.
                        int.TryParse(documentNumber, out referencenNo);
                        GoToMessage(i => i.ReferencenNo == referencenNo);
                    }, null, true);
                }
                else if (messageMainMenu == ClientEnums.MainMenu_MessageJornal.Goto_Date_Message)
                {
                    RS_DatePickerFragment.PresetDateTime = DateTime.Now;
                    // Example: picking 5 March gives the bound 6 March 00:00. A message at 5 March
                    // 23:59 matches, and one at 6 March 00:00 does not.
                    RS_DatePickerFragment.NewInstance(delegate (DateTime dateFromDatePicker)
                    {
                        // The journal runs from the latest message down, so the first message on
                        // or before the end of the chosen day is the one to show.
                        GoToMessage(i => i.Date < dateFromDatePicker.Date.AddDays(1));
                    }).Show(FragmentManager, RS_DatePickerFragment.FragmentTAG);
                }
                else if (messageMainMenu == ClientEnums.MainMenu_MessageJornal.Show_All_Messages || messageMainMenu == ClientEnums.MainMenu_MessageJornal.Show_Unread_Messages)
                {
                    // One flag serves both items: Show_Unread_Messages sets it true and
                    // Show_All_Messages sets it false. The redraw then reloads the book with that
                    // flag and scrolls to the top.
                    MessagesViewModel.IsUnreadJournal = messageMainMenu == ClientEnums.MainMenu_MessageJornal.Show_Unread_Messages;
                    OnCreateGridView_SearchAndFilterConditions(ClientEnums.SelectedPosition_GridView.First_Record);
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        private void GoToMessage(Predicate<Message> match)
        {
            // Find returns the first match in adapter order, which is descending reference number,
            // so with several matches the newest one is shown.
            Message message = MessageAdapter == null ? null : MessageAdapter.Messages.Find(match);

            if (message == null)
            {
                Toast.MakeText(Activity, "Message not found!", ToastLength.Long).Show();
                return;
            }
            // The selection is stored in the view model and in the adapter. NotifyDataSetChanged
            // redraws the rows so the highlight moves, and then the grid scrolls to the message's
            // index.
            MessagesViewModel.SelectedMessage = message;
            MessageAdapter.SelectedMessage = message;
            MessageAdapter.NotifyDataSetChanged();
            View.FindViewById<GridView>(Resource.Id.gridView_showMessages_MessageMainView).SetSelection(MessageAdapter.Messages.IndexOf(message));
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        private void Button_MagnifyingGlass_MessageMainView_Click(object sender, EventArgs e)
        {
            try
            {
                // Swaps the menu bar for the search bar. The grid is not redrawn here; setting
                // SearchMode makes later redraws read the search box.
                View.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_menu_MessageMainView).Visibility = ViewStates.Gone;
                View.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_searchBar_MessageMainView).Visibility = ViewStates.Visible;
                RS_KeyBoard.ShowKeyboard(Activity, View.FindViewById<EditText>(Resource.Id.editText_searchConditions_ComponentDialogSearch));
                MessagesViewModel.SearchMode = ClientEnums.SearchMode_MessageJornal.SearchMode;
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        private void Button_SelectBook_MessageMainView_Click(object sender, EventArgs e)
        {
            try
            {
                bool hasItems;
                // The menu is shown only when CreateAccessBookPopupMenuForMessages reports items,
                // so with no access books a tap does nothing.
                PopupMenu accessBooksPopupMenu = RS_PopupMenu.CreateAccessBookPopupMenuForMessages(new PopupMenu(Activity, (Button)sender), MessagesViewModel.AccessBooks, true, out hasItems);

                if (hasItems)
                {
                    accessBooksPopupMenu.MenuItemClick += BooksPopupMenu_MenuItemClick;
                    accessBooksPopupMenu.Show();
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        private void BooksPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs eventArgs)
        {
            try
            {
                PopupMenu popupMenu = (PopupMenu)sender;
                // Menu item ids are matched against each book's UUID(). The ID() guid is what gets
                // stored on the device and used to load messages.
                IAccessBook accessBook_ = MessagesViewModel.AccessBooks.Find(i => i.UUID() == eventArgs.Item.ItemId);

                if (accessBook_ != null)
                {
                    MessagesViewModel.SelectedAccessBook = accessBook_;
                    View.FindViewById<Button>(Resource.Id.button_selectBook_MessageMainView).Text = accessBook_.Name();
                    // The previous book's search result is discarded before the new book is drawn
                    // from its first record.
                    MessagesViewModel.FilteredMessages = new List<Message>();
                    OnCreateGridView_SearchAndFilterConditions(ClientEnums.SelectedPosition_GridView.First_Record);
                    // Stored so that OnCreateGridView_SelectedBook can choose this book again
                    // whenever MessagesViewModel has no selected book.
                    BaseSystemData.DeviceData.SelectedMessageBook = accessBook_.ID();
                }
                popupMenu.Dismiss();
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        private void Button_BackSearchBar_MessageMainView_Click(object sender, EventArgs e)
        {
            try
            {
                // Clicking the delete icon runs Button_DeleteSearchMessages_MessageMainView_Click,
                // which clears the text and redraws. The grid is then redrawn once more after the
                // mode is set to None, and that redraw fills FilteredMessages according to the
                // unread flag.
                View.FindViewById<ImageView>(Resource.Id.imageView_deleteSearchConditions_ComponentDialogSearch).PerformClick();
                View.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_searchBar_MessageMainView).Visibility = ViewStates.Gone;
                View.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_menu_MessageMainView).Visibility = ViewStates.Visible;
                RS_KeyBoard.HideKeyboard(Activity, View.FindViewById<EditText>(Resource.Id.editText_searchConditions_ComponentDialogSearch));
                MessagesViewModel.SearchMode = ClientEnums.SearchMode_MessageJornal.None;
                OnCreateGridView_SearchAndFilterConditions(ClientEnums.SelectedPosition_GridView.First_Record);
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        private void Button_DeleteSearchMessages_MessageMainView_Click(object sender, EventArgs e)
        {
            try
            {
                // The mode is set before the text is cleared, so the TextChanged handler does not
                // redraw the grid a second time.
                MessagesViewModel.SearchMode = ClientEnums.SearchMode_MessageJornal.SearchModeAndForceToSelectNoFilterData;
                EditText inputSearchMessage = View.FindViewById<EditText>(Resource.Id.editText_searchConditions_ComponentDialogSearch);
                inputSearchMessage.Text = string.Empty;
                MessagesViewModel.FilteredMessages = new List<Message>();
                // Back to plain SearchMode so later keystrokes search again. The redraw finds the
                // box empty, skips filtering and stores the whole book list in FilteredMessages.
                MessagesViewModel.SearchMode = ClientEnums.SearchMode_MessageJornal.SearchMode;
                OnCreateGridView_SearchAndFilterConditions(ClientEnums.SelectedPosition_GridView.First_Record);
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        private void EditText_SearchMessages_MessageMainView_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Ignored during setup, and while the delete handler clears the text, so neither
                // case queues a delayed search.
                if (preventMultipleGridViewCreation || MessagesViewModel.SearchMode == ClientEnums.SearchMode_MessageJornal.SearchModeAndForceToSelectNoFilterData)
                {
                    return;
                }
                int length = 0;

                // As in the address journal: a search starts from 3 characters, one second after
                // the last keystroke.
                if (DataUtil.ValidateLenghtFromString(e.Text.ToString(), 3, null, out length))
                {
                    // Timing example: the worker waits 1000 ms, then 500 ms for each count still
                    // pending. Three keystrokes within the first second give 1000 + 3 × 500 = 2500
                    // ms, and each keystroke during the loop adds another 500 ms.
                    eventCount++;

                    if (!isEventTimerStarted)
                    {
                        isEventTimerStarted = true;

                        // The waiting runs on a thread pool thread so the UI thread keeps taking
                        // input.
                        ThreadPool.QueueUserWorkItem(state =>
                        {
                            Thread.Sleep(1000);

                            while (eventCount > 0)
                            {
                                Thread.Sleep(500);
                                eventCount--;
                            }

                            // The redraw is posted back to the UI thread. It reads the box text as
                            // it is then, not the text of the keystroke that started the wait, and
                            // turns SearchModeAndSearchTextIsChenged back into SearchMode.
                            Activity.RunOnUiThread(() =>
                            {
                                MessagesViewModel.SearchMode = ClientEnums.SearchMode_MessageJornal.SearchModeAndSearchTextIsChenged;
                                OnCreateGridView_SearchAndFilterConditions(ClientEnums.SelectedPosition_GridView.First_Record);
                            });
                            // Cleared after the redraw is posted, so a keystroke arriving after
                            // this point queues a new worker.
                            isEventTimerStarted = false;
                        });
                    }
                }
                else if (length == 0)
                {
                    // An emptied box shows the whole book at once, with no delay. If the check
                    // fails and the length is not zero, the grid keeps its current list.
                    MessagesViewModel.FilteredMessages = new List<Message>();
                    OnCreateGridView_SearchAndFilterConditions(ClientEnums.SelectedPosition_GridView.First_Record);
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        private void GridView_ShowMessages_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // The position indexes the list the adapter holds, which is the list the grid
                // shows. The details fragment is created without arguments; the chosen message is
                // left in MessagesViewModel.SelectedMessage.
                MessagesViewModel.SelectedMessage = MessageAdapter[e.Position];
                NavFragment.NavigateToFragment(Activity, this, new MessageDetailsFragment(), "messageDetailsFragment_");
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        private void SwipeRefreshLayout_UpdateMessages_MessageMainView_Refresh(object sender, EventArgs eventArgs)
        {
            // Guards against a second refresh while one is still starting.
            if (swipeRefreshLayoutInUse)
            {
                return;
            }
            swipeRefreshLayoutInUse = true;

            try
            {
                DeviceConfig deviceConfig = BaseSystemData.DeviceData;

                if (deviceConfig != null)
                {
                    // The device setting chooses how a transfer starts. With multithreaded data
                    // transfer, the message timer is started. Otherwise, the last message run is
                    // set to DateTime.MinValue, UI notification is requested from the message data
                    // layer and the main timer is started.
                    if (deviceConfig.MultithreadingDatatransfer)
                    {
                        BaseSystemData.System5MobileBackroundServices.StartMessageTimer(true);
                    }
                    else
                    {
                        BaseSystemData.System5MobileBackroundServices.LastMessageTimerRun = DateTime.MinValue;
                        BaseSystemData.System5MobileBackroundServices.MsgDataLayer.RegisterNotificationForUI = true;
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
                ((SwipeRefreshLayout)sender).Refreshing = false;
                // The spinner is stopped as soon as the timers have been started, not when the
                // transfer ends. The flag is cleared even after an exception.
                swipeRefreshLayoutInUse = false;
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        private void SetInformationArea()
        {
            MainActivity mainActivity = Activity as MainActivity;

            if (mainActivity != null)
            {
                // Counts come from the list the adapter holds, so during a search they count the
                // search result. Example: 25 messages with 3 unread show "All: 25     Unread: 3".
                int allCount = MessageAdapter == null ? 0 : MessageAdapter.Count;
                int unreadCount = MessageAdapter == null ? 0 : MessageAdapter.Messages.Count(i => !i.Read);
                mainActivity.SetVisibilityOnTaskBar(true);
                mainActivity.UpdateTaskBarAndSetAction("All: " + allCount + "     Unread: " + unreadCount);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        public void OnCreateGridView_SelectedBook()
        {
            try
            {
                List<IAccessBook> accessBooks = MessagesViewModel.AccessBooks;

                // A book is chosen only when none is selected yet and books exist. With no books,
                // nothing is drawn and the grid keeps what it showed.
                if (MessagesViewModel.SelectedAccessBook == null && accessBooks != null && accessBooks.Count > 0)
                {
                    DeviceConfig deviceConfig = BaseSystemData.DeviceData;
                    IAccessBook accessBook_ = null;

                    // The book stored on the device is taken when it is still in the list;
                    // otherwise the first book.
                    if (deviceConfig != null && deviceConfig.SelectedMessageBook != Guid.Empty)
                    {
                        accessBook_ = accessBooks.Find(i => i.ID().Equals(deviceConfig.SelectedMessageBook));
                    }
                    MessagesViewModel.SelectedAccessBook = accessBook_ ?? accessBooks.FirstOrDefault();
                }

                if (MessagesViewModel.SelectedAccessBook != null)
                {
                    View.FindViewById<Button>(Resource.Id.button_selectBook_MessageMainView).Text = MessagesViewModel.SelectedAccessBook.Name();
                    // GridView_Position lets SetGridView return to the saved scroll place while
                    // IsNewJournalView is set, instead of jumping to the top.
                    OnCreateGridView_SearchAndFilterConditions(ClientEnums.SelectedPosition_GridView.GridView_Position);
                }
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        private void OnCreateGridView_SearchAndFilterConditions(ClientEnums.SelectedPosition_GridView gridViewPosition)
        {
            // The finally block releases the lock even when building the list throws. Monitor is
            // reentrant, so a nested call from the same thread would not block.
            System.Threading.Monitor.Enter(messageFragmentLockObject);

            try
            {
                List<Message> messages = new List<Message>();

                if (MessagesViewModel.SelectedAccessBook != null)
                {
                    // Sorting by ReferencenNo descending puts the latest message at index 0, which
                    // First_Record, Goto_Latest_Message and the find order in GoToMessage rely on.
                    messages = MessagesViewModel.GetAllMessagesByBookId(MessagesViewModel.SelectedAccessBook.ID(), MessagesViewModel.IsUnreadJournal).OrderByDescending(i => i.ReferencenNo).ToList();
                }

                if (MessagesViewModel.SearchMode != ClientEnums.SearchMode_MessageJornal.None)
                {
                    // In any search mode, the box text is read again here rather than passed in,
                    // so every redraw filters by what the box holds now.
                    string value = View.FindViewById<EditText>(Resource.Id.editText_searchConditions_ComponentDialogSearch).Text;
                    int length = 0;

                    if (DataUtil.ValidateLenghtFromString(value, 3, null, out length))
                    {
                        // The text is lowered here, and SearchMessages lowers each property value,
                        // so matching ignores case.
                        messages = SearchMessages(messages, value.ToLower());
                    }
                    // Whatever search mode led here, it leaves as plain SearchMode.
                    // FilteredMessages then holds the search result, or the whole book when the
                    // text failed the length check.
                    MessagesViewModel.SearchMode = ClientEnums.SearchMode_MessageJornal.SearchMode;
                    MessagesViewModel.FilteredMessages = messages;
                }
                else
                {
                    // Next/Previous of the details walk the list shown: only the unread ones while those are shown.
                    MessagesViewModel.FilteredMessages = MessagesViewModel.IsUnreadJournal ? messages : new List<Message>();
                }
                // If building the list throws earlier, this step is skipped and the grid keeps its
                // old list.
                SetGridView(messages, gridViewPosition);
            }
            catch (Exception exception)
            {
                string exceptionMessage = "Error in " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage);
            }
            finally
            {
                System.Threading.Monitor.Exit(messageFragmentLockObject);
            }
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        private List<Message> SearchMessages(List<Message> messages, string value)
        {
            List<Message> filteredMessages = new List<Message>();
            // Property names come from MessagesViewModel and are read by reflection, so the
            // searchable fields are chosen there.
            List<string> properties = MessagesViewModel.PropertiesToSearch;

            foreach (Message message in messages)
            {
                foreach (string property in properties)
                {
                    object data = message.GetType().GetProperty(property).GetValue(message, null);

                    // The recipients are a list: each of them is searched by its name and address.
                    if (data is List<SELDANOR.MobileData.DataObjects.Comm.MessageRcpt>)
                    {
                        data = string.Join(" ", ((List<SELDANOR.MobileData.DataObjects.Comm.MessageRcpt>)data).Select(i => i.Name + " " + i.Address));
                    }

                    // Substring match: the value "inv" matches a property value "Invoice". The
                    // break adds each message once, and input order is kept, so the result stays
                    // newest first.
                    if (data != null && data.ToString().ToLower().Contains(value))
                    {
                        filteredMessages.Add(message);
                        break;
                    }
                }
            }
            return filteredMessages;
        }

        // SELDANOR.MobileApps.UI.Fragments.Message.MessageFragment
        private void SetGridView(List<Message> messagesToShow, ClientEnums.SelectedPosition_GridView gridViewPosition)
        {
            GridView gridViewShowMessages = View.FindViewById<GridView>(Resource.Id.gridView_showMessages_MessageMainView);

            if (MessageAdapter != null)
            {
                // The same adapter object is kept and only its list is replaced, so
                // UpdateViewFromExternal later merges into the list on screen.
                MessageAdapter.Messages = messagesToShow;
                MessageAdapter.SelectedMessage = MessagesViewModel.SelectedMessage;
                MessageAdapter.NotifyDataSetChanged();
            }
            else
            {
                MessageAdapter = new MessageGridAdapter(this, messagesToShow, MessagesViewModel.SelectedMessage);
            }
            // An empty list leaves the grid without an adapter. UpdateViewFromExternal attaches it
            // again when messages arrive.
            gridViewShowMessages.Adapter = messagesToShow.Count > 0 ? MessageAdapter : null;

            if (messagesToShow.Count > 0)
            {
                if (gridViewPosition == ClientEnums.SelectedPosition_GridView.First_Record)
                {
                    gridViewShowMessages.SetSelection(0);
                }
                else if (gridViewPosition == ClientEnums.SelectedPosition_GridView.GridView_Position && MessagesViewModel.IsNewJournalView)
                {
                    // Clamped to the last index. A saved position of 40 with 25 messages selects
                    // index 24.
                    gridViewShowMessages.SetSelection(Math.Min(MessagesViewModel.GridViewFirstVisiblePosition, messagesToShow.Count - 1));
                }
            }
            // Cleared on every redraw, so the saved position is restored at most once after each
            // OnResume.
            MessagesViewModel.IsNewJournalView = false;
            SetInformationArea();
        }
    }
}
