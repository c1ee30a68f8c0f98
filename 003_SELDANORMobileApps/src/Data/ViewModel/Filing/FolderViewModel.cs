/*
 * Holds filing session state for the folder screens and forwards folder and message requests to a
 * lazily created FolderAndStorageDataLayer, tagging each request with the current device ID.
 * getInstance hands out one shared instance, so this state is common to every caller that uses it.
 * Each call to the data layer first reads BaseSystemData.DeviceData. With no device, or on an
 * exception, the call returns an empty list, null or false and reports the error through
 * BaseSystemData.ExceptionLayer instead of throwing. Loaded entries are merged by ID into
 * SelectedFolderEntries, and the selected entry's position is derived from that list. Filing takes
 * two steps (CreateNewFilingContent, then PlaceInFolder(folderID)), and a history of visited
 * fragments together with MainFragment drives back navigation, which falls back to the main folder
 * view.
 */
using Android.App;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.Layer.FilingAndStorage;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.UI.Fragments.Filing;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileData.DataObjects.Filing;
using SELDANOR.MobileData.DataObjects.Workflow;
using SELDANOR.MobileData.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SELDANOR.MobileApps.Data.ViewModel.Filing
{
    public class FolderViewModel
    {
        #region Singletone Instance

        /// <summary>
        /// Creates the instance on the first call and returns that same object afterwards, so
        /// selected entries, visited fragments and filing contents set through it are seen by every
        /// caller that goes through getInstance.
        /// </summary>
        public static FolderViewModel getInstance()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new FolderViewModel();
            }
            return uniqueInstance;
        }

        #endregion

        #region Constructor
        public FolderViewModel()
        {

        }
        #endregion

        #region Properties

        /// <summary>
        /// Backing field for getInstance; it stays null until the first getInstance call.
        /// </summary>
        private static FolderViewModel uniqueInstance;

        /// <summary>
        /// Object waiting to be filed. CreateNewFilingContent sets it and PlaceInFolder(Guid) reads
        /// it; it is null until the first CreateNewFilingContent call.
        /// </summary>
        private Contents filingContents;

        public Contents FilingContents
        {
            get { return filingContents; }
            set { filingContents = value; }
        }

        private FolderAndStorageDataLayer folderAndStorageDL;

        /// <summary>
        /// Created on first access, so every data call in this class goes through one
        /// FolderAndStorageDataLayer instance; there is no setter, so it cannot be swapped out.
        /// </summary>
        public FolderAndStorageDataLayer FolderAndStorageDL
        {
            get
            {
                if (folderAndStorageDL == null)
                {
                    folderAndStorageDL = new FolderAndStorageDataLayer();
                }
                return folderAndStorageDL;
            }
        }

        private TreeNode folderTreeNode;

        public TreeNode FolderTreeNode
        {
            get { return folderTreeNode; }
            set { folderTreeNode = value; }
        }

        private TreeNode folderTreeNodeEntries;

        public TreeNode FolderTreeNodeEntries
        {
            get { return folderTreeNodeEntries; }
            set { folderTreeNodeEntries = value; }
        }

        /// <summary>
        /// Starts at GlobalConstants.MaxRecords and is passed unchanged as the last argument of the
        /// data layer's GetMessageObjects call made below.
        /// </summary>
        private int maxRecords = GlobalConstants.MaxRecords;

        public int MaxRecords
        {
            get { return maxRecords; }
            set { maxRecords = value; }
        }

        /// <summary>
        /// Currently chosen entry. MessageFolderPosition and EntriePosition locate it in
        /// SelectedFolderEntries with IndexOf.
        /// </summary>
        private FolderAndStorageEntries selectedFolderEntrie;

        public FolderAndStorageEntries SelectedFolderEntrie
        {
            get { return selectedFolderEntrie; }
            set { selectedFolderEntrie = value; }
        }

        /// <summary>
        /// Filled by InsertOrReplaceFolderMessages and starts empty. The setter accepts null, which
        /// is why every reader below checks for null before using it.
        /// </summary>
        private List<FolderAndStorageEntries> selectedFolderEntries = new List<FolderAndStorageEntries>();

        public List<FolderAndStorageEntries> SelectedFolderEntries
        {
            get { return selectedFolderEntries; }
            set { selectedFolderEntries = value; }
        }

        private Message selectedMessage;

        public Message SelectedMessage
        {
            get { return selectedMessage; }
            set { selectedMessage = value; }
        }

        /// <summary>
        /// Index of SelectedFolderEntrie within SelectedFolderEntries. It is 0 when the list is
        /// null or empty or nothing is selected, and -1 from IndexOf when the selected entry is not
        /// in the list; e.g. entries [a, b, c] with b selected gives 1. On an exception the error
        /// is reported and 0 is returned.
        /// </summary>
        public int MessageFolderPosition
        {
            get
            {
                int recordPosition = 0;
                try
                {
                    if (SelectedFolderEntries != null && SelectedFolderEntries.Count > 0 && SelectedFolderEntrie != null)
                    {
                        recordPosition = SelectedFolderEntries.IndexOf(SelectedFolderEntrie);
                    }
                }
                catch (Exception ex)
                {
                    string msg = "Error in  SELDANOR.MobileApps.Data.SessionManager.Filing.FolderSessionData.MessageFolderPosition: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
                }

                return recordPosition;
            }
        }

        /// <summary>
        /// Last item of SelectedFolderEntries, or null when the list is null or empty; errors are
        /// reported and also yield null.
        /// </summary>
        public FolderAndStorageEntries LastMessage
        {
            get
            {
                FolderAndStorageEntries lastMessage = null;
                try
                {
                    if (SelectedFolderEntries != null && SelectedFolderEntries.Count > 0)
                    {
                        lastMessage = SelectedFolderEntries.Last();
                    }
                }
                catch (Exception ex)
                {
                    string msg = "Error in  SELDANOR.MobileApps.Data.SessionManager.Filing.FolderSessionData.LastMessage: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
                }

                return lastMessage;
            }
        }

        private Fragment mainFragment;

        public Fragment MainFragment
        {
            get
            {
                return mainFragment;
            }
            // Null is ignored, so once set the reference can only be replaced by another fragment,
            // never cleared. The navigation methods rely on it to reach FragmentManager and
            // Activity.
            set
            {
                if (value != null)
                {
                    mainFragment = value;
                }
            }
        }

        private List<Fragment> visitedFragments = new List<Fragment>();

        public List<Fragment> VisitedFragments
        {
            // A null or empty list is replaced by a new one on each read, so callers always
            // receive a non-null list, even after ResetVisitedFragments has set it to null.
            get
            {
                if (visitedFragments == null || visitedFragments.Count == 0)
                {
                    visitedFragments = new List<Fragment>();
                }

                return visitedFragments;
            }
            set
            {
                visitedFragments = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Records which object is to be filed and replaces any earlier FilingContents. Call this
        /// before PlaceInFolder(Guid), which returns false while FilingContents is null. Returns
        /// true once the values are set and false only if building them throws.
        /// </summary>
        public bool CreateNewFilingContent(Guid objectID, BusinessObjectTypes objectType)
        {
            bool operationStatus = false;

            try
            {
                FilingContents = new Contents();
                FilingContents.ObjectType = objectType;
                FilingContents.ObjectID = objectID;
                operationStatus = true;
            }
            catch (Exception ex)
            {
                string msg = "Error in  SELDANOR.MobileApps.Data.SessionManager.Filing.FolderSessionData.CreateNewFilingContent: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }

            return operationStatus;
        }

        /// <summary>
        /// Asks the data layer for this device's top-level folders. It returns an empty list when
        /// BaseSystemData.DeviceData is null or the call throws, so an empty result does not tell
        /// the caller whether folders are missing or the request failed.
        /// </summary>
        public List<Folder> GetRootFolderFromWcf()
        {
            List<Folder> rootFolder = new List<Folder>();

            try
            {
                DeviceConfig device = BaseSystemData.DeviceData;

                if (device != null)
                {
                    rootFolder = FolderAndStorageDL.GetRootFolderFromWebserver(device.DeviceID);
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in  SELDANOR.MobileApps.Data.SessionManager.Filing.FolderSessionData.GetRootFolderFromWcf: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }

            return rootFolder;
        }

        /// <summary>
        /// Same contract as GetRootFolderFromWcf, for the folders below parentFolderID.
        /// </summary>
        public List<Folder> GetChildreenFolderFromWcf(Guid parentFolderID)
        {
            List<Folder> childreenFolder = new List<Folder>();

            try
            {
                DeviceConfig device = BaseSystemData.DeviceData;

                if (device != null)
                {
                    childreenFolder = FolderAndStorageDL.GetChildreenFolderFromWebserver(device.DeviceID, parentFolderID);
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in  SELDANOR.MobileApps.Data.SessionManager.Filing.FolderSessionData.GetChildreenFolderFromWcf: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }

            return childreenFolder;
        }

        /// <summary>
        /// Fetches entries for sourceID, passing the device ID, the operation code, currentRecordID
        /// (null by default) and MaxRecords through unchanged; the second argument is always 0. The
        /// result is not merged into SelectedFolderEntries here; merging happens only through
        /// InsertOrReplaceFolderMessages.
        /// </summary>
        public List<FolderAndStorageEntries> GetMessageObjects(int operation, Guid sourceID, Guid? currentRecordID = null)
        {
            List<FolderAndStorageEntries> entries = new List<FolderAndStorageEntries>();

            try
            {
                DeviceConfig device = BaseSystemData.DeviceData;

                if (device != null)
                {
                    entries = FolderAndStorageDL.GetMessageObjects(device.DeviceID, 0, operation, sourceID, currentRecordID, MaxRecords);
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in  SELDANOR.MobileApps.Data.DataLayer.Filing.GetMessageObjects: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }

            return entries;
        }

        /// <summary>
        /// Returns null when there is no device, when the data layer returns null, or on an
        /// exception; includingHtml is passed through as given.
        /// </summary>
        public Message GetMessage(Guid messageID, bool includingHtml)
        {
            Message message = null;

            try
            {
                DeviceConfig device = BaseSystemData.DeviceData;

                if (device != null)
                {
                    message = FolderAndStorageDL.GetMessage(device.DeviceID, messageID, includingHtml);
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in  SELDANOR.MobileApps.Data.DataLayer.Filing.GetMessage: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }

            return message;
        }

        /// <summary>
        /// Same null-on-failure contract as GetMessage, without the HTML flag.
        /// </summary>
        public DocInfo GetMessageInfo(Guid messageID)
        {
            DocInfo messageInfo = null;

            try
            {
                DeviceConfig device = BaseSystemData.DeviceData;

                if (device != null)
                {
                    messageInfo = FolderAndStorageDL.GetMessageInfo(device.DeviceID, messageID);
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in SELDANOR.MobileApps.Data.ViewModel.Filing.FolderViewModel.GetMessageInfo: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }

            return messageInfo;
        }

        /// <summary>
        /// newFolderName is passed to the data layer as given, with no checks here. The result is
        /// null when there is no device or the call throws.
        /// </summary>
        public Folder CreateFolder(Guid parentFolderID, string newFolderName)
        {
            Folder newFolder = null;

            try
            {
                DeviceConfig device = BaseSystemData.DeviceData;

                if (device != null)
                {
                    newFolder = FolderAndStorageDL.CreateFolder(device.DeviceID, parentFolderID, newFolderName);
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in  SELDANOR.MobileApps.Data.SessionManager.Filing.FolderSessionData.CreateFolder: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }

            return newFolder;
        }

        /// <summary>
        /// Files any record by an explicit type code and ID. It returns false when there is no
        /// device or on error; otherwise it returns the data layer's result.
        /// </summary>
        public bool PlaceInFolder(Guid folderID, int objectType, Guid recID)
        {
            bool operationStatus = false;

            try
            {
                DeviceConfig device = BaseSystemData.DeviceData;

                if (device != null)
                {
                    operationStatus = FolderAndStorageDL.PlaceInFolder(device.DeviceID, folderID, objectType, recID);
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in  SELDANOR.MobileApps.Data.SessionManager.Filing.FolderSessionData.PlaceInFolder: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }

            return operationStatus;
        }

        /// <summary>
        /// Overload that files the object recorded by CreateNewFilingContent. The enum ObjectType
        /// is cast to int to fit the data layer's signature. When FilingContents is null it returns
        /// false without making any call.
        /// </summary>
        public bool PlaceInFolder(Guid folderID)
        {
            bool operationStatus = false;

            try
            {
                if (FilingContents != null)
                {
                    DeviceConfig device = BaseSystemData.DeviceData;

                    if (device != null)
                    {
                        operationStatus = FolderAndStorageDL.PlaceInFolder(device.DeviceID, folderID, (int)FilingContents.ObjectType, FilingContents.ObjectID);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in  SELDANOR.MobileApps.Data.SessionManager.Filing.FolderSessionData.PlaceInFolder: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }

            return operationStatus;
        }

        /// <summary>
        /// Setting null is enough, because the VisitedFragments getter replaces null with a fresh
        /// empty list on its next read.
        /// </summary>
        public void ResetVisitedFragments()
        {
            try
            {
                VisitedFragments = null;
            }
            catch (Exception ex)
            {
                string msg = "Error in  SELDANOR.MobileApps.Data.SessionManager.Filing.FolderSessionData.ResetVisitedFragments: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }
        }

        /// <summary>
        /// Adds newFragment unless its class name equals that of the last recorded fragment, so
        /// repeated visits to the same screen type do not stack; e.g. history [X] plus another X
        /// instance stays [X], while a Y makes it [X, Y]. A null fragment is skipped when the
        /// history is non-empty but is added without any check when the history is empty.
        /// </summary>
        public void ValidateAndAddToListOfVisitedFragments(Fragment newFragment)
        {
            try
            {
                if (VisitedFragments.Count > 0)
                {
                    if (newFragment != null && (newFragment.GetType()).Name != VisitedFragments.Last().GetType().Name)
                    {
                        VisitedFragments.Add(newFragment);
                    }
                }
                else
                {
                    VisitedFragments.Add(newFragment);
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in  SELDANOR.MobileApps.Data.SessionManager.Filing.FolderSessionData.ValidateAndAddToListOfVisitedFragments: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }
        }

        /// <summary>
        /// Steps back through the history. With two or more entries it removes the last one and
        /// shows the new last one; e.g. [A, B, C] becomes [A, B] and B is shown, preferring an
        /// instance already registered in FragmentManager under B's class name. With exactly one
        /// entry it shows that entry without removing it, and with none it calls
        /// GoToFilingMainView.
        /// </summary>
        public void NavigateToNextFragment()
        {
            try
            {
                Fragment newFragment = null;
                List<Fragment> VisitedFragments_ = VisitedFragments;

                if (VisitedFragments_ != null && VisitedFragments_.Count > 1)
                {
                    // The shown fragment stays as the last history entry, so the next call removes
                    // it and steps back one further.
                    VisitedFragments_.Remove(VisitedFragments_.Last());
                    Fragment backFragment = VisitedFragments_.Last();

                    if (backFragment != null && MainFragment != null)
                    {
                        try
                        {
                            // Any lookup error is swallowed; a null result falls back to the
                            // stored fragment just below.
                            newFragment = MainFragment.FragmentManager.FindFragmentByTag<Fragment>((backFragment.GetType()).Name);
                        }
                        catch
                        {
                        }

                        if (newFragment == null)
                        {
                            newFragment = backFragment;
                        }

                        // The tag is the class name, the same key the lookup above uses.
                        string fragmentTag = (newFragment.GetType()).Name;
                        NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, newFragment, fragmentTag);
                    }
                    else
                    {
                        // GoToFilingMainView itself does nothing when MainFragment is null, so in
                        // that case this call has no effect.
                        GoToFilingMainView();
                    }
                }
                else if (VisitedFragments_ != null && VisitedFragments_.Count == 1)
                {
                    Fragment backFragment = VisitedFragments_.FirstOrDefault();
                    if (backFragment != null)
                    {
                        // This branch passes the fixed tag "actualFragment_" rather than the class
                        // name, and it leaves the history unchanged.
                        NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, backFragment, "actualFragment_");
                    }
                    else
                    {
                        GoToFilingMainView();
                    }
                }
                else
                {
                    GoToFilingMainView();
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in  SELDANOR.MobileApps.Data.SessionManager.Filing.FolderSessionData.NavigateToNextFragment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }
        }

        /// <summary>
        /// Shows the folder screen, reusing a FolderFragment found under its class name as tag or
        /// creating a new one. It does nothing when MainFragment is null, and it does not change
        /// VisitedFragments.
        /// </summary>
        public void GoToFilingMainView()
        {
            try
            {
                if (MainFragment != null)
                {
                    Fragment filingView = null;
                    try
                    {
                        filingView = MainFragment.FragmentManager.FindFragmentByTag<Fragment>(typeof(FolderFragment).Name);
                    }
                    catch
                    {
                    }

                    if (filingView == null)
                    {
                        filingView = new FolderFragment();
                    }

                    NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, filingView, "mainFilingFragment_");
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in  SELDANOR.MobileApps.Data.SessionManager.Filing.FolderSessionData.GoToFilingMainView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }
        }

        private int gridViewFirstVisiblePosition;
        public int GridViewFirstVisiblePosition
        {
            get { return gridViewFirstVisiblePosition; }
            set { gridViewFirstVisiblePosition = value; }
        }

        /// <summary>
        /// Merges by ID. An incoming entry whose ID is already stored replaces the old one at the
        /// same index; any other entry is appended in input order. For example, stored [1, 2]
        /// merged with [2', 3] gives [1, 2', 3]. When the stored list is empty, the passed list
        /// object itself becomes SelectedFolderEntries, so later changes to it show up here. Null
        /// or empty input leaves the state untouched.
        /// </summary>
        public void InsertOrReplaceFolderMessages(List<FolderAndStorageEntries> newFolderMessages)
        {
            try
            {
                if (newFolderMessages != null && newFolderMessages.Count > 0)
                {
                    if (SelectedFolderEntries == null)
                    {
                        SelectedFolderEntries = new List<FolderAndStorageEntries>();
                    }

                    if (SelectedFolderEntries.Count > 0)
                    {
                        foreach (FolderAndStorageEntries newMessage_ in newFolderMessages)
                        {
                            // Each incoming entry is a linear search over the stored list.
                            // Duplicate IDs within one input also collapse: the first is appended
                            // and the second then replaces it.
                            int index = SelectedFolderEntries.FindIndex(i => i.ID == newMessage_.ID);

                            if (index >= 0)
                            {
                                SelectedFolderEntries[index] = newMessage_;
                            }
                            else
                            {
                                SelectedFolderEntries.Add(newMessage_);
                            }
                        }
                    }
                    else
                    {
                        SelectedFolderEntries = newFolderMessages;
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in  SELDANOR.MobileApps.Data.SessionManager.Filing.FolderSessionData.InsertOrReplaceFolderMessages: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }
        }

        /// <summary>
        /// Works like MessageFolderPosition but without the null check on SelectedFolderEntrie, so
        /// a null selection yields IndexOf(null). The result is 0 for a null or empty list.
        /// </summary>
        public int EntriePosition
        {
            get
            {
                int recordPosition = 0;
                try
                {
                    if (SelectedFolderEntries != null && SelectedFolderEntries.Count > 0)
                    {
                        recordPosition = SelectedFolderEntries.IndexOf(SelectedFolderEntrie);
                    }
                }
                catch (Exception ex)
                {
                    string msg = "Error in  SELDANOR.MobileApps.Data.SessionManager.Filing.FolderSessionData.EntriePosition: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
                }

                return recordPosition;
            }
        }

        #endregion
    }
}
