/*
 * Keeps one shared, in-memory state for the storage screens and passes data requests on to
 * FolderAndStorageDataLayer. The entry list, selected entry, selected message, main fragment and
 * visited-fragment history all live on the single instance returned by getInstance, so every
 * caller reads and changes the same values. Each data method reads BaseSystemData.DeviceData,
 * hands its device ID to the data layer, and returns an empty list, null or false when no device
 * data exists or the call throws. Navigation treats VisitedFragments as a back stack:
 * ValidateAndAddToListOfVisitedFragments pushes, NavigateToNextFragment pops and shows the new
 * top, and GoToStorageMainView is the fallback. MainFragment must be set before navigation can
 * show anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;

using SELDANOR.MobileApps.Data.Layer.FilingAndStorage;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;

using SELDANOR.MobileApps.UI.Fragments.Storage;

using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileData.DataObjects.Workflow;

namespace SELDANOR.MobileApps.Data.ViewModel.Storage
{
    public class StorageViewModel
    {
        /// <summary>
        /// The shared instance, created on the first getInstance call; this class never resets it.
        /// </summary>
        private static StorageViewModel uniqueInstance;

        /// <summary>
        /// Page size passed to the data layer by GetMessageObjects; it starts at
        /// GlobalConstants.MaxRecords and can be changed through MaxRecords before a fetch.
        /// </summary>
        private int maxRecords = GlobalConstants.MaxRecords;

        /// <summary>
        /// Cached entries for the storage screens; InsertOrReplaceFolderMessages merges fetched
        /// pages into it, and the position and LastMessage properties read from it.
        /// </summary>
        private List<FolderAndStorageEntries> storageEntries = new List<FolderAndStorageEntries>();

        private FolderAndStorageDataLayer folderAndStorageDL;
        public FolderAndStorageDataLayer FolderAndStorageDL
        {
            get
            {
                // The data layer is created on first access and then reused for every call.
                if (folderAndStorageDL == null)
                {
                    folderAndStorageDL = new FolderAndStorageDataLayer();
                }
                return folderAndStorageDL;
            }
        }

        public int MaxRecords
        {
            get { return maxRecords; }
            set { maxRecords = value; }
        }

        /// <summary>
        /// The entry the user picked. The position properties find it in StorageEntries with
        /// IndexOf, so it is found only if it is an object from that list or is equal to one by its
        /// Equals.
        /// </summary>
        FolderAndStorageEntries selectedStorageEntrie = null;
        public FolderAndStorageEntries SelectedStorageEntrie
        {
            get { return selectedStorageEntrie; }
            set { selectedStorageEntrie = value; }
        }

        public List<FolderAndStorageEntries> StorageEntries
        {
            get { return storageEntries; }
            set { storageEntries = value; }
        }

        Message selectedMessage = null;
        public Message SelectedMessage
        {
            get { return selectedMessage; }
            set { selectedMessage = value; }
        }

        public int MessageStoragePosition
        {
            get
            {
                int messageFolderPosition_ = 0;
                try
                {
                    // Returns 0 when the list is empty or nothing is selected, and -1 when the
                    // selected entry is not in the list, so 0 alone does not prove a match.
                    if (StorageEntries != null && StorageEntries.Count > 0 && SelectedStorageEntrie != null)
                    {
                        messageFolderPosition_ = StorageEntries.IndexOf(SelectedStorageEntrie);
                    }
                }
                catch (Exception exp)
                {
                    // The error is reported through the shared exception layer and the property
                    // falls back to 0 instead of throwing to the screen.
                    string completeErrorMessage = "Error in  SELDANOR.MobileApps.Data.SessionManager.Storage.StorageSessionData.MessageFolderPosition: " + exp.Message + System.Environment.NewLine + exp.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(completeErrorMessage, true);
                }
                return messageFolderPosition_;
            }
        }

        public FolderAndStorageEntries LastMessage
        {
            get
            {
                FolderAndStorageEntries messageFolder_ = null;
                try
                {
                    // Yields the last cached entry, or null when the list is null or empty; a
                    // failure is reported and also yields null.
                    if (StorageEntries != null && StorageEntries.Count > 0)
                    {
                        messageFolder_ = StorageEntries.Last();
                    }
                }
                catch (Exception exp)
                {
                    string completeErrorMessage = "Error in  SELDANOR.MobileApps.Data.SessionManager.Storage.StorageSessionData.LastMessage: " + exp.Message + System.Environment.NewLine + exp.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(completeErrorMessage, true);
                }
                return messageFolder_;
            }
        }

        protected Fragment mainFragment = null;
        public Fragment MainFragment
        {
            get { return mainFragment; }
            set
            {
                // Null assignments are ignored, so once set the main fragment stays until another
                // fragment replaces it; the navigation methods take its Activity and
                // FragmentManager.
                if (value != null)
                {
                    mainFragment = value;
                }
            }
        }

        List<Fragment> visitedFragments = new List<Fragment>();
        public List<Fragment> VisitedFragments
        {
            get
            {
                // A null or empty list is replaced with a fresh one on read, so setting null, as
                // ResetVisitedFragments does, empties the history and readers never get null.
                if (visitedFragments == null || visitedFragments.Count == 0)
                {
                    visitedFragments = new List<Fragment>();
                }
                return visitedFragments;
            }
            set { visitedFragments = value; }
        }

        public int MessagePosition
        {
            get
            {
                int messagePosition_ = 0;
                try
                {
                    // Unlike MessageStoragePosition there is no check for a selection: with an
                    // empty list the result is 0, otherwise it is the index IndexOf finds, or -1
                    // when the selected entry, or null if nothing is selected, is not in the list.
                    if (StorageEntries != null && StorageEntries.Count > 0)
                    {
                        messagePosition_ = StorageEntries.IndexOf(SelectedStorageEntrie);
                    }
                }
                catch (Exception exp)
                {
                    string completeErrorMessage = "Error in SELDANOR.MobileApps.Data.SessionStorage.Storage.MessagesSessionData.MessagePosition: " + exp.Message + System.Environment.NewLine + exp.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(completeErrorMessage, true);
                }
                return messagePosition_;
            }
        }

        /// <summary>
        /// Stored here only; this class neither reads nor updates it or
        /// ForceToRefreshStorageFragment.
        /// </summary>
        int gridViewFirstVisiblePosition = 0;
        public int GridViewFirstVisiblePosition
        {
            get { return gridViewFirstVisiblePosition; }
            set { gridViewFirstVisiblePosition = value; }
        }

        bool forceToRefreshStorageFragment = false;
        public bool ForceToRefreshStorageFragment
        {
            get { return forceToRefreshStorageFragment; }
            set { forceToRefreshStorageFragment = value; }
        }

        #region Constructors

        public static StorageViewModel getInstance()
        {
            // Every caller gets the same object, and with it the same lists, selections and
            // navigation history.
            if (uniqueInstance == null)
            {
                uniqueInstance = new StorageViewModel();
            }
            return uniqueInstance;
        }

        #endregion

        /// <summary>
        /// Fetches a page of entries for the current device, passing the caller's operation, source
        /// and current record IDs along with a fixed 1 and MaxRecords as the page size. The result
        /// is not cached here; a caller must pass it to InsertOrReplaceFolderMessages for the
        /// screens to see it.
        /// </summary>
        public List<FolderAndStorageEntries> GetMessageObjects(int operation, Guid? sourceID, Guid? currentRecordID)
        {
            List<FolderAndStorageEntries> result = new List<FolderAndStorageEntries>();
            try
            {
                DeviceConfig deviceCofigTemp = BaseSystemData.DeviceData;
                if (deviceCofigTemp != null)
                {
                    result = FolderAndStorageDL.GetMessageObjects(deviceCofigTemp.DeviceID, 1, operation, sourceID, currentRecordID, MaxRecords);
                }
            }
            catch (Exception exp)
            {
                string completeErrorMessage = "Error in  SELDANOR.MobileApps.Data.DataLayer.Filing.GetMessageObjects: " + exp.Message + System.Environment.NewLine + exp.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(completeErrorMessage, true);
            }
            return result;
        }

        /// <summary>
        /// Loads one message for the current device, with includingHtml passed straight through;
        /// returns null without device data or on failure, so callers must check for null.
        /// </summary>
        public Message GetMessage(Guid messageID, bool includingHtml)
        {
            Message result = null;
            try
            {
                DeviceConfig deviceCofigTemp = BaseSystemData.DeviceData;
                if (deviceCofigTemp != null)
                {
                    result = FolderAndStorageDL.GetMessage(deviceCofigTemp.DeviceID, messageID, includingHtml);
                }
            }
            catch (Exception exp)
            {
                string completeErrorMessage = "Error in  SELDANOR.MobileApps.Data.DataLayer.Filing.GetMessage: " + exp.Message + System.Environment.NewLine + exp.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(completeErrorMessage, true);
            }
            return result;
        }

        /// <summary>
        /// Returns the data layer's DocInfo for the message on the current device, or null when no
        /// device data exists or the call throws.
        /// </summary>
        public DocInfo GetMessageInfo(Guid messageID)
        {
            DocInfo result = null;
            try
            {
                DeviceConfig deviceCofigTemp = BaseSystemData.DeviceData;
                if (deviceCofigTemp != null)
                {
                    result = FolderAndStorageDL.GetMessageInfo(deviceCofigTemp.DeviceID, messageID);
                }
            }
            catch (Exception exp)
            {
                string completeErrorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Storage.StorageViewModel.GetMessageInfo: " + exp.Message + System.Environment.NewLine + exp.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(completeErrorMessage, true);
            }
            return result;
        }

        public bool CopyIntoStorage(Guid objectID, int objectType)
        {
            // False is returned both without device data and when the data layer throws, so false
            // alone does not tell which; StorageEntries is not updated here.
            bool result = false;
            try
            {
                DeviceConfig deviceCofigTemp = BaseSystemData.DeviceData;
                if (deviceCofigTemp != null)
                {
                    result = FolderAndStorageDL.CopyIntoStorage(deviceCofigTemp.DeviceID, objectID, objectType);
                }
            }
            catch (Exception exp)
            {
                string completeErrorMessage = "Error in SELDANOR.MobileApps.Data.SessionStorage.Workflow.StorageSessionData.CopyIntoStorage: " + exp.Message + System.Environment.NewLine + exp.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(completeErrorMessage, true);
            }
            return result;
        }

        /// <summary>
        /// Deletes through the data layer only; StorageEntries and SelectedStorageEntrie are left
        /// as they are, so a caller must refresh or remove the entry itself to keep the screens in
        /// step.
        /// </summary>
        public bool DeleteStorageEntry(Guid storageEntry)
        {
            bool result = false;
            try
            {
                DeviceConfig deviceCofigTemp = BaseSystemData.DeviceData;
                if (deviceCofigTemp != null)
                {
                    result = FolderAndStorageDL.DeleteStorageEntry(deviceCofigTemp.DeviceID, storageEntry);
                }
            }
            catch (Exception exp)
            {
                string completeErrorMessage = "Error in SELDANOR.MobileApps.Data.SessionStorage.Workflow.StorageSessionData.DeleteStorageEntry: " + exp.Message + System.Environment.NewLine + exp.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(completeErrorMessage, true);
            }
            return result;
        }

        public void ResetVisitedFragments()
        {
            try
            {
                // Clearing through the property setter works because the getter turns null into a
                // new empty list on the next read.
                VisitedFragments = null;
            }
            catch (Exception exp)
            {
                string completeErrorMessage = "Error in  SELDANOR.MobileApps.Data.SessionManager.Storage.StorageSessionData.ResetVisitedFragments: " + exp.Message + System.Environment.NewLine + exp.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(completeErrorMessage, true);
            }
        }

        /// <summary>
        /// Pushes a fragment onto the history unless the top entry has the same type name, so
        /// repeated visits to one screen are recorded once. Example: StorageFragment, then a detail
        /// fragment, then that detail fragment again leaves two entries; going back to
        /// StorageFragment adds a third.
        /// </summary>
        public void ValidateAndAddToListOfVisitedFragments(Android.App.Fragment newFragment)
        {
            try
            {
                if (VisitedFragments.Count > 0)
                {
                    if (newFragment != null)
                    {
                        // Comparison is by type name only, so two different instances of one
                        // fragment type in a row count as one visit.
                        if (newFragment.GetType().Name != VisitedFragments.Last().GetType().Name)
                        {
                            VisitedFragments.Add(newFragment);
                        }
                    }
                }
                else
                {
                    // On an empty history the fragment is added as given, without the type-name
                    // check.
                    VisitedFragments.Add(newFragment);
                }
            }
            catch (Exception exp)
            {
                string completeErrorMessage = "Error in  SELDANOR.MobileApps.Data.SessionManager.Storage.StorageSessionData.ValidateAndAddToListOfVisitedFragments: " + exp.Message + System.Environment.NewLine + exp.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(completeErrorMessage, true);
            }
        }

        /// <summary>
        /// Acts as a back step: drops the current top of the history and shows the fragment that is
        /// then on top. Example: [StorageFragment, DetailFragment] becomes [StorageFragment] and
        /// StorageFragment is shown. With one entry or none it shows the storage main view instead.
        /// </summary>
        public void NavigateToNextFragment()
        {
            try
            {
                Fragment incomingFragment = null;
                List<Fragment> visitedFragments_ = VisitedFragments;
                if (visitedFragments_ != null && visitedFragments_.Count > 1)
                {
                    // The top entry is the fragment being left, so it is removed before the new
                    // top is read.
                    visitedFragments_.Remove(visitedFragments_.Last());
                    Fragment actualFragment = visitedFragments_.Last();
                    if (actualFragment != null && MainFragment != null)
                    {
                        try
                        {
                            // Prefers an instance the FragmentManager already holds under the
                            // type-name tag, so an existing fragment is reused; a failed lookup is
                            // ignored and the stored instance is used instead.
                            incomingFragment = MainFragment.FragmentManager.FindFragmentByTag<Fragment>(actualFragment.GetType().Name);
                        }
                        catch 
                        { 
                        }
                        if (incomingFragment == null)
                        {
                            incomingFragment = actualFragment;
                        }
                        // The type name is passed to NavigateToFragment as the tag, the same
                        // string used for the lookup above.
                        string fragTag = incomingFragment.GetType().Name;
                        SELDANOR.MobileApps.Utils.NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, incomingFragment, fragTag);
                    }
                    else if (visitedFragments_ != null && visitedFragments_.Count == 1)
                    {
                        // Reached when the new top or MainFragment is null and exactly one entry
                        // remains: that entry is shown under a fixed tag, or the main view if the
                        // entry is null.
                        Android.App.Fragment fragment = visitedFragments_.FirstOrDefault();
                        if (fragment != null)
                        {
                            SELDANOR.MobileApps.Utils.NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, fragment, "actualFragment_");
                        }
                        else
                        {
                            GoToStorageMainView();
                        }
                    }
                    else
                    {
                        // Entries remain but the new top or MainFragment is null, so the main view
                        // is used as the fallback.
                        GoToStorageMainView();
                    }
                }
                else
                {
                    // Fewer than two entries means there is nothing to go back to, so the storage
                    // main screen is shown.
                    GoToStorageMainView();
                }
            }
            catch (Exception exp)
            {
                string completeErrorMessage = "Error in  SELDANOR.MobileApps.Data.SessionManager.Storage.StorageSessionData.NavigateToNextFragment: " + exp.Message + System.Environment.NewLine + exp.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(completeErrorMessage, true);
            }
        }

        /// <summary>
        /// Shows the storage main screen, reusing a fragment found in the FragmentManager under the
        /// tag StorageFragment or creating a new StorageFragment. Nothing happens while
        /// MainFragment is unset, since it supplies the Activity and FragmentManager.
        /// </summary>
        public void GoToStorageMainView()
        {
            try
            {
                if (MainFragment != null)
                {
                    Fragment incomingFragment = null;
                    try
                    {
                        incomingFragment = MainFragment.FragmentManager.FindFragmentByTag<Fragment>("StorageFragment");
                    }
                    catch 
                    { 
                    }
                    if (incomingFragment == null)
                    {
                        incomingFragment = new StorageFragment();
                    }
                    SELDANOR.MobileApps.Utils.NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, incomingFragment, "mainStorageFragment_");
                }
            }
            catch (Exception exp)
            {
                string completeErrorMessage = "Error in  SELDANOR.MobileApps.Data.SessionManager.Storage.StorageSessionData.GoToStorageMainView: " + exp.Message + System.Environment.NewLine + exp.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(completeErrorMessage, true);
            }
        }

        /// <summary>
        /// Merges a fetched page into StorageEntries by ID: a matching ID replaces the cached entry
        /// at its position, and new IDs are appended. Example: cached [A, B] plus [B2, C], where B2
        /// has B's ID, gives [A, B2, C]. Null or empty input leaves the cache unchanged.
        /// </summary>
        public void InsertOrReplaceFolderMessages(List<FolderAndStorageEntries> newFolderMessages)
        {
            try
            {
                if (newFolderMessages != null && newFolderMessages.Count > 0)
                {
                    if (StorageEntries == null)
                    {
                        StorageEntries = new List<FolderAndStorageEntries>();
                    }

                    //Insert or override the message's list:
                    if (StorageEntries.Count > 0)
                    {
                        foreach (var newMessage_ in newFolderMessages)
                        {
                            // Appended items are searched too, so a repeated ID later in the same
                            // page replaces the copy added earlier.
                            int pos = StorageEntries.FindIndex(i => i.ID == newMessage_.ID);
                            if (pos >= 0)
                            {
                                StorageEntries[pos] = newMessage_;
                            }
                            else
                            {
                                StorageEntries.Add(newMessage_);
                            }
                        }
                    }
                    else
                    {
                        // With an empty cache, the caller's list object itself becomes the cache,
                        // so later changes to that list show up in StorageEntries and any
                        // duplicate IDs in it are kept.
                        StorageEntries = newFolderMessages;
                    }
                }
            }
            catch (Exception exp)
            {
                string completeErrorMessage = "Error in  SELDANOR.MobileApps.Data.SessionManager.Storage.StorageSessionData.InsertOrReplaceFolderMessages: " + exp.Message + System.Environment.NewLine + exp.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(completeErrorMessage, true);
            }
        }
    }
}
