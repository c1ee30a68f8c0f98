/*
 * Keeps process-wide state for the message screens and connects the UI to the message data layer
 * and the background services. Messages come from the MessageDataLayer singleton through
 * AllMessages. SelectedAccessBook narrows them to SelectedMessages, and a non-empty
 * FilteredMessages list set by callers takes precedence over it when a position is looked up or a
 * message is replaced. Navigation keeps a stack of visited fragments hosted by MainFragment, and
 * read or delete actions are written to the transfer queue before a transfer timer is started.
 * Every method, and the SelectedMessages and MessagePosition getters, catches exceptions, reports
 * them through ExceptionLayer and returns a default value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Newtonsoft.Json;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.Layer.Comm;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.UI.Fragments.Message;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Books;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileData.DataObjects.Workflow;
using SELDANOR.MobileData.Enums;

namespace SELDANOR.MobileApps.Data.ViewModel.Comm
{
    /// <summary>
    /// Every member is static, so this state is shared by all screens of the process and by the
    /// thread-pool work queued from SetMessageReadStateToTransferQueue.
    /// </summary>
    public static class MessagesViewModel
    {
        #region variables
        /// <summary>
        /// Created on first read by MessageAttachNameLayer; stays null until then.
        /// </summary>
        private static BaseLayer<MessageAttachName> messageAttachNameLayer = null;
        /// <summary>
        /// Created on first read by MessageRcptLayer; stays null until then.
        /// </summary>
        private static BaseLayer<MessageRcpt> messageRcptLayer = null;
        /// <summary>
        /// The message currently open. It is read by MessagePosition, by
        /// ReplaceMessageInSelectedOrFilteredMessages and, at execution time, by the queued
        /// read-state work.
        /// </summary>
        private static Message selectedMessage = null;
        /// <summary>
        /// Backing list that the SelectedMessages getter replaces with a freshly built list on
        /// every read.
        /// </summary>
        private static List<Message> selectedMessages = new List<Message>();
        /// <summary>
        /// Set from outside after search or filtering. An empty list means no filter is active, and
        /// the SelectedMessages list is used instead.
        /// </summary>
        private static List<Message> filteredMessages = new List<Message>();
        /// <summary>
        /// Filled lazily from the user configuration by the AccessBooks getter.
        /// </summary>
        private static List<IAccessBook> accessBooks = new List<IAccessBook>();
        /// <summary>
        /// Book whose messages make up SelectedMessages. Its ID is also written into every
        /// transfer-queue entry created here.
        /// </summary>
        private static IAccessBook selectedAccessBook = null;

        /// <summary>
        /// Rebuilt on every read of PropertiesToSearch, so any value held here between reads is
        /// discarded.
        /// </summary>
        private static List<string> propertiesToSearch = new List<string>();

        // This the "container" Fragment ("MessageFragment")
        private static Android.App.Fragment mainFragment = null;

        /// <summary>
        /// Stack of fragments visited inside the message area. The last entry is the one currently
        /// shown.
        /// </summary>
        private static List<Android.App.Fragment> visitedFragments = new List<Android.App.Fragment>();

        /// <summary>
        /// Starts true and is only read or written through FirstTimeCheck.
        /// </summary>
        private static bool firstTimeCheck = true;

        /// <summary>
        /// Plain flag exposed through IsUnreadJournal.
        /// </summary>
        private static bool isUnreadJournal = false;

        // Store last position in the grid view (in Journal or Book list) - used when doing QuickView as an intermediate activity
        private static int gridViewFirstVisiblePosition = 0;

        /// <summary>
        /// Starts at None and is only changed through the SearchMode setter.
        /// </summary>
        private static ClientEnums.SearchMode_MessageJornal searchMode = ClientEnums.SearchMode_MessageJornal.None;

        /// <summary>
        /// Initialised eagerly, so the lazy check in MessagesSessionLockObject only matters if the
        /// field were ever cleared.
        /// </summary>
        private static object messagesSessionLockObject = new object();

        #region NEW_JORNAL_VIEW
        /// <summary>
        /// Plain flag exposed through IsNewJournalView.
        /// </summary>
        private static bool isNewJournalView = false;
        #endregion
        #endregion

        #region properties
        /// <summary>
        /// Lazily creates one layer instance per process. Two threads reading it for the first time
        /// at once could each create an instance, because no lock is taken.
        /// </summary>
        public static BaseLayer<MessageAttachName> MessageAttachNameLayer
        {
            get
            {
                if (messageAttachNameLayer == null)
                {
                    messageAttachNameLayer = new BaseLayer<MessageAttachName>();
                }
                return messageAttachNameLayer;
            }
        }

        /// <summary>
        /// Lazily creates one layer instance per process, with no lock around the first creation.
        /// </summary>
        public static BaseLayer<MessageRcpt> MessageRcptLayer
        {
            get
            {
                if (messageRcptLayer == null)
                {
                    messageRcptLayer = new BaseLayer<MessageRcpt>();
                }
                return messageRcptLayer;
            }
        }

        /// <summary>
        /// List of all existing messages
        /// </summary>
        public static List<Message> AllMessages
        {
            get
            {
                // No caching happens here. Each read asks the data layer again and returns null if
                // that call threw.
                return GetAllMessagesFromBackroundService();
            }
        }

        public static List<IAccessBook> AccessBooks
        {
            get
            {
                // An empty list counts as not loaded. If the configuration has no message books,
                // the reload is tried again on every read.
                if (accessBooks == null || accessBooks.Count == 0)
                {
                    accessBooks = new List<IAccessBook>();
                    // This copies the configured books into a new list, so adding to or removing
                    // from this list does not change UserConfig.MsgBooks.
                    accessBooks.AddRange(UserConfigViewModel.UserConfig.MsgBooks);
                }
                return accessBooks;
            }
        }

        /// <summary>
        /// List of messages for selected access book (Access books overview view) - used for fragment updates
        /// </summary>
        public static List<Message> SelectedMessages
        {
            get
            {
                // The lock covers the whole rebuild, so two threads reading at once do not fill
                // the same list at the same time.
                lock (MessagesSessionLockObject)
                {
                	try
                    {
                        // The list is rebuilt on every read. A caller that holds an earlier result
                        // keeps its own list, and that list is not updated.
                        selectedMessages = new List<Message>();

                        List<Message> allMessages = AllMessages;

                        if (allMessages != null && allMessages.Count > 0)
                        {
                            // ToList copies the list, so the loop below walks a snapshot even if
                            // the data layer's list changes meanwhile.
                            List<Message> _allMessages = allMessages.ToList();
                            // With no selected book the result stays empty, even when messages
                            // exist.
                            if (_allMessages != null && _allMessages.Count > 0 && SelectedAccessBook != null)
                            {
                                Guid bookId = SelectedAccessBook.ID();
                                // A message is kept when any entry in its Books equals the
                                // selected book. For example, with book X and messages M1 in books
                                // [X, Y], M2 in [Y] and M3 with null Books, the result is [M1].
                                foreach (Message message in _allMessages)
                                {
                                    if (message.Books != null && message.Books.Count > 0)
                                    {
                                        foreach (Guid accessBookId in message.Books)
                                        {
                                            if (accessBookId == bookId)
                                            {
                                                selectedMessages.Add(message);
                                                // The break stops at the first match, so a message
                                                // that lists the same book twice is still added only
                                                // once.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        string ErrorStr = "Error in " + typeof(MessagesViewModel) + ".SelectedMessages: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
                    }
                }
                // If an exception was reported, this returns whatever was collected before the
                // failure, possibly an empty list.
                return selectedMessages;
            }
        }

        /// <summary>
        /// List of messages after search and filtering
        /// </summary>
        public static List<Message> FilteredMessages
        {
            get
            {
                return filteredMessages;
            }
            set
            {
                filteredMessages = value;
            }
        }

        public static IAccessBook SelectedAccessBook
        {
            get
            {
                return selectedAccessBook;
            }
            set
            {
                selectedAccessBook = value;
            }
        }

        public static Message SelectedMessage
        {
            get
            {
                return selectedMessage;
            }
            set
            {
                selectedMessage = value;
            }
        }

        /// <summary>
        /// Position in the list of full list/filtered list based on selected message (cover the possiblity that the order of the list is changed after filtering/sorting)
        /// </summary>
        public static int MessagePosition
        {
            get
            {
                // Stays 0 when no list has entries, when the selected message is not found, or
                // after an exception. So 0 also stands for "not found".
                int position = 0;
                try
                {
                    List<Message> messages_ = new List<Message>();

                    // A non-empty filtered list takes precedence, because its order can differ
                    // from the unfiltered list after filtering or sorting.
                    if (FilteredMessages != null && FilteredMessages.Count > 0)
                    {
                        messages_ = FilteredMessages;
                    }
                    else
                    if (SelectedMessages != null && SelectedMessages.Count > 0)
                    {
                        // Reading SelectedMessages rebuilds it from AllMessages, so this branch
                        // always reflects the current data for the selected book.
                        messages_ = SelectedMessages;
                    }

                    if (messages_ != null && messages_.Count > 0)
                    {
                        // Matching is by ID, not by reference. If SelectedMessage is null this
                        // throws, the exception is reported below, and 0 is returned.
                        Message message = messages_.Find((Message i) => (i.ID == SelectedMessage.ID));
                        if (message != null)
                        {
                            // For example, with filtered list [A, B, C] and B selected, the result
                            // is 1.
                            position = messages_.IndexOf(message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    string ErrorStr = "Error in " + typeof(MessagesViewModel) + ".MessagePosition: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
                }
                return position;
            }
        }

        public static List<string> PropertiesToSearch
        {
            get
            {
                // Rebuilding on each read lets a change to the SearchInText device setting take
                // effect on the next search without a restart.
                propertiesToSearch = new List<string>();
                propertiesToSearch.Add("ReferencenNo");

                propertiesToSearch.Add("Sender");
                propertiesToSearch.Add("Rcpt");
                propertiesToSearch.Add("Subject");
                if (BaseSystemData.DeviceData.SearchInText)
                {
                    // Searching in Text is added only when the device setting allows it, so the
                    // default search covers four property names.
                    propertiesToSearch.Add("Text");
                }
                return propertiesToSearch;
            }
        }

        public static Android.App.Fragment MainFragment
        {
            get
            {
                // Holds the container fragment. The navigation methods use its FragmentManager and
                // Activity, and UpdateFragment uses it only when its exact type is
                // MessageFragment.
                return mainFragment;
            }
            set
            {
                mainFragment = value;
            }
        }

        public static List<Android.App.Fragment> VisitedFragments
        {
            get
            {
                // Both null and empty are replaced with a new list. Setting null, as
                // ResetVisitedFragments does, therefore leads to a fresh empty stack on the next
                // read.
                if (visitedFragments == null || visitedFragments.Count == 0)
                {
                    visitedFragments = new List<Android.App.Fragment>();
                }
                return visitedFragments;
            }
            set
            {
                visitedFragments = value;
            }
        }

        public static bool FirstTimeCheck
        {
            get
            {
                return firstTimeCheck;
            }
            set
            {
                firstTimeCheck = value;
            }
        }

        /// <summary>
        /// Lock object for threads when CRUD operations on SelectedMessages
        /// </summary>
        public static object MessagesSessionLockObject
        {
            get
            {
                // Recreating the object here would hand later callers a different lock than
                // earlier ones, so this branch is a guard that normally never runs.
                if (messagesSessionLockObject == null)
                {
                    messagesSessionLockObject = new object();
                }
                return messagesSessionLockObject;
            }
        }

        public static bool IsUnreadJournal
        {
            get
            {
                return isUnreadJournal;
            }
            set
            {
                isUnreadJournal = value;
            }
        }

        /// <summary>
        /// When we use QuickView intend as an intermediate activity (go from grid view -> intermediate activity (QuickView) -> preview activity -> back, then reload of the grid view remember the last position
        /// NOTE: A Bundle is used as we cannot force the grid view in Android to show an exact position, so restoring the state does not work (the screen displays the first x items (where x = GridViewFirstVisiblePosition)
        /// </summary>
        public static int GridViewFirstVisiblePosition
        {
            get
            {
                return gridViewFirstVisiblePosition;
            }
            set
            {
                gridViewFirstVisiblePosition = value;
            }
        }

        /// <summary>
        /// Search mode for current session when entering Journal
        /// </summary>
        public static ClientEnums.SearchMode_MessageJornal SearchMode
        {
            get
            {
                return searchMode;
            }
            set
            {
                searchMode = value;
            }
        }

        #region NEW_JORNAL_VIEW
        public static bool IsNewJournalView
        {
            get
            {
                return isNewJournalView;
            }
            set
            {
                isNewJournalView = value;
            }
        }
        #endregion
        #endregion

        #region methods

        #region background service methods (called from UI to background service)
        /// <summary>Get all message from background service</summary>
        /// <returns>List of all messages</returns>
        public static List<Message> GetAllMessagesFromBackroundService()
        {
            // Stays null when the data layer throws, and callers such as SelectedMessages check
            // for null before use.
            List<Message> messages = null;
            try
            {
                messages = MessageDataLayer.getInstance().AllMessages;
            }
            catch (Exception ex)
            {
                string ErrorStr = "Error in " + typeof(MessagesViewModel) + ".CallbackFromBackroundService: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
            }
            return messages;
        }

        public static DocInfo GetMessageInfo(Guid messageID)
        {
            // Returns null when there is no device configuration or the data layer call fails.
            DocInfo messageInfo = null;
            try
            {
                DeviceConfig deviceConfig = BaseSystemData.DeviceData;
                if (deviceConfig != null)
                {
                    // The device ID from the current configuration goes with every request to the
                    // data layer.
                    messageInfo = MessageDataLayer.getInstance().GetMessageInfo(deviceConfig.DeviceID, messageID);
                }
            }
            catch (Exception ex)
            {
                string ErrorStr = "Error in " + typeof(MessagesViewModel) + "." + ((System.Reflection.MemberInfo)System.Reflection.MethodInfo.GetCurrentMethod()).Name + ": " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
            }
            return messageInfo;
        }

        /// <summary>
        /// Passes actionType and newValue through unchanged to the data layer; how actionType is
        /// read is decided there.
        /// </summary>
        public static string GetSetMessageComment(int actionType, Guid messageID, string newValue)
        {
            // Returns an empty string when there is no device configuration or the call fails.
            string retStr = string.Empty;
            try
            {
                DeviceConfig deviceConfig = BaseSystemData.DeviceData;
                if (deviceConfig != null)
                {
                    retStr = MessageDataLayer.getInstance().GetSetMessageComment(deviceConfig.DeviceID, actionType, messageID, newValue);
                }
            }
            catch (Exception ex)
            {
                string ErrorStr = "Error in " + typeof(MessagesViewModel) + "." + ((System.Reflection.MemberInfo)System.Reflection.MethodInfo.GetCurrentMethod()).Name + ": " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
            }
            return retStr;
        }

        public static void SetMessageReadStateToTransferQueue()
        {
            try
            {
                // The work runs on a thread-pool thread, so the method returns at once.
                // SelectedMessage is read when the work item runs, not when this method is called.
                ThreadPool.QueueUserWorkItem((MessagesSessionData_SetMessageReadStateToTransferQueue) =>
                {
                    // Exceptions must be caught inside the work item. The outer catch only covers
                    // queueing the work, and an unhandled exception on a pool thread would end the
                    // process.
                    try
                    {
                        Message message = MessagesViewModel.SelectedMessage;
                        // The work is skipped for messages already read, so repeated calls for the
                        // same message queue at most one read entry. It is also skipped when the
                        // background services object is missing.
                        if (message != null && !message.Read && BaseSystemData.System5MobileBackroundServices != null)
                        {
                            message.Read = true;
                            // The read flag is stored locally before the transfer-queue step. A
                            // device marked ReadOnlyOnDevice therefore still shows the message as
                            // read, but no read entry is queued.
                            MessagesViewModel.ReplaceMessage(message, true);

                            // ReadOnlyOnDevice not allowed to read (write to TQ)
                            DeviceConfig deviceConfig = BaseSystemData.DeviceData;
                            if (!deviceConfig.ReadOnlyOnDevice)
                            {
                                SELDANOR.MobileData.Enums.Action action = SELDANOR.MobileData.Enums.Action.DocumentRead;
                                string description = GlobalConstants.DescriptionForTQLogs_ReadingMessageInformation;
                                // The queue description is the fixed read text followed by the
                                // message reference number.
                                description += message.ReferencenNo.ToString();
                                // SelectedAccessBook is dereferenced here without a null check. If
                                // it is null, the resulting exception is caught and reported by
                                // the inner catch.
                                bool tqRet = BaseSystemData.System5MobileBackroundServices.TransqDataLayer.SetTransferQueue(action, SELDANOR.MobileData.Enums.Rec_Type.Message, message.ID, Guid.Empty, MessagesViewModel.SelectedAccessBook.ID(), description);
                                // A transfer is triggered only when the entry was actually written
                                // to the queue.
                                if (tqRet)
                                {
                                    DeviceConfig deviceConfig_ = BaseSystemData.DeviceData;
                                    if (deviceConfig_ != null)
                                    {
                                        // With multithreaded transfer, the dedicated queue timer
                                        // is started. Otherwise the work goes through the main
                                        // timer, as below.
                                        if (deviceConfig_.MultithreadingDatatransfer)
                                        {
                                            BaseSystemData.System5MobileBackroundServices.StartTransferQueueTimer();
                                        }
                                        else
                                        {
                                            // Data transfer will be run (if not ReadOnlyOnDevice) - first check will be perform respecting settings in TransferPreferences
                                            BaseSystemData.System5MobileBackroundServices.LastTransferQueueTimerRun = DateTime.MinValue;

                                            // The last-run time is reset to the earliest DateTime
                                            // before the main timer starts, so the timer sees the
                                            // transfer queue as not run since that time.
                                            BaseSystemData.System5MobileBackroundServices.StartMainTimer();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        string ErrorStr = "Error in " + typeof(MessagesViewModel) + ".SetMessageReadStateToTransferQueue (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
                    }
                });
            }
            catch (Exception ex)
            {
                string ErrorStr = "Error in " + typeof(MessagesViewModel) + "." + ((System.Reflection.MemberInfo)System.Reflection.MethodInfo.GetCurrentMethod()).Name + ": " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
            }
        }

        /// <summary>
        /// Writes one transfer-queue entry for modifiedMessage and starts a transfer when the write
        /// succeeds. Returns false for a null message, a failed write or an exception.
        /// </summary>
        public static bool SetMessageToTransferQueue(Message modifiedMessage, SELDANOR.MobileData.Enums.Action action)
        {
            bool retBool = false;
            try
            {
                if (modifiedMessage != null)
                {
                    string description = string.Empty;
                    // Only DocumentDelete gets a description text; every other action is queued
                    // with an empty description.
                    if (action == SELDANOR.MobileData.Enums.Action.DocumentDelete)
                    {
                        description = GlobalConstants.DescriptionForTQLogs_DeletedMessage;
                    }
                    // The reference number is appended only to a non-empty description, so other
                    // actions do not get a bare number as their description.
                    if (!string.IsNullOrEmpty(description))
                    {
                        description += modifiedMessage.ReferencenNo.ToString();
                    }
                    // BaseSystemData.System5MobileBackroundServices and SelectedAccessBook are
                    // used here without null checks. If either is null, the exception is reported
                    // below and false is returned.
                    retBool = BaseSystemData.System5MobileBackroundServices.TransqDataLayer.SetTransferQueue(action, SELDANOR.MobileData.Enums.Rec_Type.Message, modifiedMessage.ID, Guid.Empty, MessagesViewModel.SelectedAccessBook.ID(), description);
                    if (retBool)
                    {
                        DeviceConfig deviceConfig = BaseSystemData.DeviceData;
                        if (deviceConfig != null)
                        {
                            // The same timer choice as in SetMessageReadStateToTransferQueue: the
                            // queue timer for multithreaded transfer, otherwise a reset last-run
                            // time and then the main timer.
                            if (deviceConfig.MultithreadingDatatransfer)
                            {
                                BaseSystemData.System5MobileBackroundServices.StartTransferQueueTimer();
                            }
                            else
                            {
                                // Data transfer will be run (if not ReadOnlyOnDevice) - first check will be perform respecting settings in TransferPreferences
                                BaseSystemData.System5MobileBackroundServices.LastTransferQueueTimerRun = DateTime.MinValue;

                                BaseSystemData.System5MobileBackroundServices.StartMainTimer();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string ErrorStr = "Error in " + typeof(MessagesViewModel) + "." + ((System.Reflection.MemberInfo)System.Reflection.MethodInfo.GetCurrentMethod()).Name + ": " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
            }
            return retBool;
        }

        /// <summary>
        /// Delegates to the data layer's insert-or-replace. replaceOnStorage is passed through
        /// unchanged, and false is returned if the call throws.
        /// </summary>
        public static bool ReplaceMessage(Message newMessage, bool replaceOnStorage)
        {
            bool retBool = false;
            try
            {
                retBool = MessageDataLayer.getInstance().InsertOrReplaceMessage(newMessage, replaceOnStorage);
            }
            catch (Exception ex)
            {
                string ErrorStr = "Error in " + typeof(MessagesViewModel) + "." + ((System.Reflection.MemberInfo)System.Reflection.MethodInfo.GetCurrentMethod()).Name + ": " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
            }
            return retBool;
        }
        #endregion

        /// <summary>
        /// Clears the navigation stack. The VisitedFragments getter turns the null into a new empty
        /// list on its next read.
        /// </summary>
        public static void ResetVisitedFragments()
        {
            try
            {
                VisitedFragments = null;
            }
            catch (Exception ex)
            {
                string ErrorStr = "Error in " + typeof(MessagesViewModel) + "." + ((System.Reflection.MemberInfo)System.Reflection.MethodInfo.GetCurrentMethod()).Name + ": " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
            }
        }

        /// <summary>
        /// Adds a fragment unless its type name matches the fragment on top of the stack, so
        /// returning to the same screen does not stack duplicates. For example, [A, B] plus another
        /// B stays [A, B], while adding A gives [A, B, A].
        /// </summary>
        public static void ValidateAndAddToListOfVisitedFragments(Android.App.Fragment newFragment)
        {
            try
            {
                if (VisitedFragments.Count > 0)
                {
                    // A null fragment is ignored when the stack already has entries. Comparing by
                    // type name means a new instance of the same screen is not added either.
                    if (newFragment != null && newFragment.GetType().Name != VisitedFragments.Last().GetType().Name)
                    {
                        VisitedFragments.Add(newFragment);
                    }
                }
                else
                {
                    // On an empty stack the fragment is added with no null check.
                    // NavigateToNextFragment handles a null single entry by falling back to the
                    // main view.
                    VisitedFragments.Add(newFragment);
                }
            }
            catch (Exception ex)
            {
                string ErrorStr = "Error in " + typeof(MessagesViewModel) + "." + ((System.Reflection.MemberInfo)System.Reflection.MethodInfo.GetCurrentMethod()).Name + ": " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
            }
        }

        /// <summary>
        /// Goes back one step: the top entry, which is the current screen, is removed, and the new
        /// top is shown. With [A, B, C] this removes C and shows B, leaving [A, B].
        /// </summary>
        public static void NavigateToNextFragment()
        {
            try
            {
                Android.App.Fragment fragmentInstance = null;
                List<Android.App.Fragment> visited = VisitedFragments;
                // At least two entries are needed to remove one and still have a target to show.
                if (visited != null && visited.Count > 1)
                {
                    visited.Remove(visited.Last());
                    Android.App.Fragment next = visited.Last();
                    if (next != null && mainFragment != null)
                    {
                        try
                        {
                            // Looks for an instance already held by the FragmentManager under the
                            // type-name tag. A failed lookup is ignored and the stored instance is
                            // used instead.
                            fragmentInstance = mainFragment.FragmentManager.FindFragmentByTag(next.GetType().Name);
                        }
                        catch
                        {
                        }
                        if (fragmentInstance == null)
                        {
                            fragmentInstance = next;
                        }
                        string fragmentTag = fragmentInstance.GetType().Name;
                        // The fragment is shown under its type name as tag, so the
                        // FindFragmentByTag lookup above can find it on a later back step.
                        NavFragment.NavigateToFragment(mainFragment.Activity, mainFragment, fragmentInstance, fragmentTag);
                    }
                    else
                    {
                        // Also reached when mainFragment is null. GoToMessageMainView then does
                        // nothing, so no navigation happens at all.
                        GoToMessageMainView();
                    }
                }
                else if (visited != null && visited.Count == 1)
                {
                    // With one entry, that fragment is shown again without being removed, so the
                    // stack never becomes empty through this method.
                    Android.App.Fragment actualFragment = visited.FirstOrDefault();
                    if (actualFragment != null)
                    {
                        // This path uses mainFragment without a null check. If it is null, the
                        // exception is reported below.
                        NavFragment.NavigateToFragment(mainFragment.Activity, mainFragment, actualFragment, "actualFragment_");
                    }
                    else
                    {
                        GoToMessageMainView();
                    }
                }
                else
                {
                    // An empty stack falls back to the main message view.
                    GoToMessageMainView();
                }
            }
            catch (Exception ex)
            {
                string ErrorStr = "Error in " + typeof(MessagesViewModel) + "." + ((System.Reflection.MemberInfo)System.Reflection.MethodInfo.GetCurrentMethod()).Name + ": " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
            }
        }

        /// <summary>
        /// Shows the main message view, reusing a fragment held under the "MessageFragment" tag
        /// when there is one and creating a new MessageFragment otherwise. Does nothing while
        /// mainFragment is null.
        /// </summary>
        public static void GoToMessageMainView()
        {
            try
            {
                if (mainFragment != null)
                {
                    Android.App.Fragment fragment = null;
                    try
                    {
                        fragment = mainFragment.FragmentManager.FindFragmentByTag("MessageFragment");
                    }
                    catch
                    {
                    }
                    if (fragment == null)
                    {
                        fragment = new MessageFragment();
                    }
                    NavFragment.NavigateToFragment(mainFragment.Activity, mainFragment, fragment, "mainMessageFragment_");
                }
            }
            catch (Exception ex)
            {
                string ErrorStr = "Error in " + typeof(MessagesViewModel) + "." + ((System.Reflection.MemberInfo)System.Reflection.MethodInfo.GetCurrentMethod()).Name + ": " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
            }
        }

        /// <summary>
        /// Update UI from external (broadcast receiver/inter process call)
        /// </summary>
        public static void UpdateFragment(BroadcastReceiverObject broadcastReceiverObject)
        {
            try
            {
                if (broadcastReceiverObject != null)
                {
                    Android.Util.Log.Info("System5 UI - " + typeof(SELDANOR.MobileApps.Services.Hybrid.InterfaceService) + ".SendDataToUI: Data transfer event (Message ViewModel)", DateTime.Now.ToString());
                    if (broadcastReceiverObject.Action == (int)SELDANOR.MobileData.Enums.Action.DocumentCreate || broadcastReceiverObject.Action == (int)SELDANOR.MobileData.Enums.Action.DocumentChange)
                    {
                        // The GetType comparison matches only MessageFragment itself, not a
                        // subclass. Updates that arrive while another screen is the container are
                        // dropped.
                        if (mainFragment != null && mainFragment.GetType() == typeof(MessageFragment))
                        {
                            MessageFragment fragment = (MessageFragment)mainFragment;
                            // Updates that arrive while the fragment is not visible are dropped
                            // and not queued. The fragment picks up the data when it reloads.
                            if (fragment != null && fragment.IsVisible)
                            {
                                // SerializedData is expected to be a JSON array of message GUIDs.
                                // Null or empty input means nothing is updated.
                                List<Guid> messageIDs = JsonConvert.DeserializeObject<List<Guid>>(broadcastReceiverObject.SerializedData);
                                if (messageIDs != null && messageIDs.Count > 0)
                                {
                                    List<Message> messages = new List<Message>();
                                    // The background service's own message list is used here, not
                                    // AllMessages, and ToList takes a snapshot of it for the
                                    // lookups.
                                    List<Message> _allMessages = BaseSystemData.System5MobileBackroundServices.MsgDataLayer.AllMessages.ToList();
                                    if (_allMessages != null && _allMessages.Count > 0)
                                    {
                                        foreach (Guid messageID_ in messageIDs)
                                        {
                                            // IDs that are not present locally are skipped, so the
                                            // fragment may receive fewer messages than IDs were
                                            // sent, or an empty list.
                                            Message message = _allMessages.Find((Message i) => (i.ID == messageID_));
                                            if (message != null)
                                            {
                                                messages.Add(message);
                                            }
                                        }

                                        // The toast flag from the broadcast is passed through, so
                                        // the fragment decides whether to notify the user.
                                        fragment.UpdateViewFromExternal(messages, broadcastReceiverObject.ReceiveToastNotificationToUI);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Dataservice execute resource do not return any messages
                        if (broadcastReceiverObject.ReceiveToastNotificationToUI)
                        {
                            InterfaceService.ShowNotificationOnUI(GlobalConstants.Info_SynchronisationComplete);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string ErrorStr = "Error in " + typeof(MessagesViewModel) + "." + ((System.Reflection.MemberInfo)System.Reflection.MethodInfo.GetCurrentMethod()).Name + ": " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
            }
        }

        /// <summary>
        /// Update fragment (in ViewModel context) from external (ex. broadcast receiver, interprocess call)
        /// </summary> 
        public static void UpdateFragment(int serviceAction, List<Message> messages)
        {
            try
            {
                if (serviceAction == (int)SELDANOR.MobileData.Enums.Action.DocumentCreate || serviceAction == (int)SELDANOR.MobileData.Enums.Action.DocumentChange)
                {
                    if (mainFragment != null && mainFragment.GetType() == typeof(MessageFragment))
                    {
                        MessageFragment fragment = (MessageFragment)mainFragment;
                        if (fragment != null && fragment.IsVisible)
                        {
                            fragment.UpdateViewFromExternal(messages, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string ErrorStr = "Error in " + typeof(MessagesViewModel) + "." + ((System.Reflection.MemberInfo)System.Reflection.MethodInfo.GetCurrentMethod()).Name + ": " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
            }
        }

        /// <summary>
        /// Scans all messages for those linked to accessBookID, keeping only unread ones when
        /// unread is true. Returns an empty list, not null, when no messages are loaded.
        /// </summary>
        public static List<Message> GetAllMessagesByBookId(Guid accessBookID, bool unread)
        {
            List<Message> result = new List<Message>();
            try
            {
                List<Message> messages = AllMessages;
                if (messages != null && messages.Count > 0)
                {
                    foreach (Message message in messages)
                    {
                        if (message.Books != null)
                        {
                            // There is no break after a match, so a message whose Books lists the
                            // same book twice is added twice. SelectedMessages adds it only once.
                            foreach (Guid bookId in message.Books)
                            {
                                if (bookId == accessBookID)
                                {
                                    // For example, with unread true and messages M1 (read) and M2
                                    // (unread) both in the book, only M2 is returned.
                                    if (unread)
                                    {
                                        if (!message.Read)
                                        {
                                            result.Add(message);
                                        }
                                    }
                                    else
                                    {
                                        result.Add(message);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string ErrorStr = "Error in " + typeof(MessagesViewModel) + "." + ((System.Reflection.MemberInfo)System.Reflection.MethodInfo.GetCurrentMethod()).Name + ": " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
            }
            // After an exception, the messages matched before the failure are still returned.
            return result;
        }



        /// <summary>
        /// Replace message in selected list (SelectedMessages) or filtered list (FilteredMessages) with the same entity so all added properties from second entity (childs) are readlly available in the UI
        /// </summary>
        /// <param name="newMessage"></param>
        public static void ReplaceMessageInSelectedOrFilteredMessages(Message newMessage)
        {
            try
            {
                List<Message> messages_ = new List<Message>();

                // The same list choice as MessagePosition: the filtered list when it has entries,
                // otherwise the list built for the selected book.
                if (FilteredMessages != null && FilteredMessages.Count > 0)
                {
                    messages_ = FilteredMessages;
                }
                else
                if (SelectedMessages != null && SelectedMessages.Count > 0)
                {
                    // SelectedMessages returns a newly built list on every read. A replacement
                    // made in it is not kept by the field, because the next read builds a new
                    // list.
                    messages_ = SelectedMessages;
                }

                if (messages_ != null && messages_.Count > 0)
                {
                    // newMessage is not used for matching; the slot is chosen by SelectedMessage's
                    // ID. A null SelectedMessage makes this throw, and the error is reported
                    // below.
                    Message message = messages_.Find((Message i) => (i.ID == SelectedMessage.ID));
                    if (message != null)
                    {
                        int selectedIndex = messages_.IndexOf(message);
                        if (selectedIndex >= 0)
                        {
                            // The replacement keeps the same index, so positions returned by
                            // MessagePosition stay valid.
                            messages_[selectedIndex] = newMessage;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string ErrorStr = "Error in " + typeof(MessagesViewModel) + "." + ((System.Reflection.MemberInfo)System.Reflection.MethodInfo.GetCurrentMethod()).Name + ": " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrorStr, true);
            }
        }
        #endregion
    }
}
