/*
 * Shows a folder tree so the selected message can be placed in a folder. Folders come from the
 * server through the FolderViewModel singleton and are drawn as nested LinearLayouts. OnResume
 * calls OnStartFragment, which redraws the shared TreeNode at once if it has nodes. Otherwise it
 * builds the top level on a pool thread and draws it on the UI thread behind a progress dialog.
 * Expanding a row loads that node's children on a pool thread and redraws the whole tree. Refresh,
 * new-folder creation and row selection each change the shared tree and then run OnStartFragment
 * again, while Select places the item and navigates on.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileApps.Data.ViewModel.Comm;
using SELDANOR.MobileApps.Data.ViewModel.Filing;

using SELDANOR.MobileData.DataObjects.Filing;

namespace SELDANOR.MobileApps.UI.Fragments.Message
{
    /// <summary>
    /// Keeps no tree of its own: it reads and writes the tree held by FolderViewModel, and caches
    /// only the top-level folder list, the container view and the dialog and refresh flags.
    /// </summary>
    public class MessageFolderFragment : Android.App.Fragment
    {
        /// <summary>
        /// Container that DrawRootTreeView clears and refills; OnStartFragment looks it up again
        /// from the fragment's view on every run.
        /// </summary>
        private Android.Widget.LinearLayout treeView;
        /// <summary>
        /// Cached top-level folders; null means the next read of RootFolder goes back to the
        /// server.
        /// </summary>
        private List<Folder> rootFolder;
        /// <summary>
        /// Created lazily by the ProgressDialog property and reused, since StopProgressDialog hides
        /// it instead of dismissing it.
        /// </summary>
        private Android.App.ProgressDialog progressDialog;
        /// <summary>
        /// Used only by StartProgressDialog and StopProgressDialog to record whether the dialog is
        /// showing, so a second start or stop does nothing.
        /// </summary>
        private bool isOnStartFragmentIsRunning;
        /// <summary>
        /// Set while a swipe refresh is being handled so that overlapping Refresh events are
        /// dropped.
        /// </summary>
        private bool swipeRefreshLayoutInUse;

        #region Attributs
        public Android.Widget.LinearLayout TreeView
        {
            get { return treeView; }
            set { treeView = value; }
        }

        /// <summary>
        /// Lazy load: a null field triggers a synchronous server fetch on whichever thread reads
        /// the property. CreateOrUpdateTreeNode reads it on a pool thread. If the server returns
        /// null, every later read tries the fetch again.
        /// </summary>
        public List<Folder> RootFolder
        {
            get
            {
                if (rootFolder == null)
                {
                    // The result is cached until OnStop or UpdateTreeNode sets RootFolder back to
                    // null.
                    rootFolder = FolderViewModel.getInstance().GetRootFolderFromWcf();
                }

                return rootFolder;
            }
            set { rootFolder = value; }
        }

        /// <summary>
        /// Builds one non-cancelable spinner dialog on first use. If construction throws, the error
        /// is reported and the field is returned as it stands.
        /// </summary>
        public Android.App.ProgressDialog ProgressDialog
        {
            get
            {
                try
                {

                    if (progressDialog == null)
                    {
                        // Bound to this.Activity, so the first read must happen while the fragment
                        // is attached.
                        progressDialog = new Android.App.ProgressDialog(this.Activity);
                        progressDialog.Indeterminate = true;
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetMessage("Loading... Please wait...");
                        progressDialog.SetCancelable(false);
                    }
                }
                catch (Exception ex)
                {
                    string errorMessage = "Error in " + this.GetType() + ".ProgressDialog: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
                }
                return progressDialog;
            }
        }

        public bool IsOnStartFragmentIsRunning
        {
            get { return isOnStartFragmentIsRunning; }
            set { isOnStartFragmentIsRunning = value; }
        }

        public bool SwipeRefreshLayoutInUse
        {
            get { return swipeRefreshLayoutInUse; }
            set { swipeRefreshLayoutInUse = value; }
        }

        //Locking ressources for Filing/Message Fragments
        public object MessageFolderlockObject
        {
            get { return messageFolderlockObject; }
            set { messageFolderlockObject = value; }
        }
        /// <summary>
        /// Each fragment instance starts with its own lock object; in the code shown only the swipe
        /// refresh handler enters it with Monitor.
        /// </summary>
        private object messageFolderlockObject = new object();

        /// <summary>
        /// FolderViewModel is Singleton, 
        /// in this way we can use the same object in all viewmodels!!
        /// </summary>
        public SELDANOR.MobileApps.UI.Controls.TreeNode TreeNode
        {
            // Every read and write goes straight to the singleton, so assigning here replaces the
            // tree that every other user of FolderViewModel sees, and the tree outlives this
            // fragment.
            get { return FolderViewModel.getInstance().FolderTreeNodeEntries; }
            set { FolderViewModel.getInstance().FolderTreeNodeEntries = value; }
        }

        #endregion Attributs

        #region Fragment Lifecycle

        /// <summary>
        /// Inflates without attaching to the container and wires the button and swipe handlers.
        /// Handlers are added to the freshly inflated views, so a recreated view does not stack
        /// subscriptions on old buttons.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View resultView = inflater.Inflate(Resource.Layout.MessageFolderView_Layout, null);
            try
            {
                this.Activity.ActionBar.Show();
                RS_ActionBar.ReplaceActionTab(this.Activity.ActionBar.SelectedTab, this);

                /*******************VIEWCOMPONENT*****************/
                #region View_Component

                resultView.FindViewById<Button>(Resource.Id.Button_Menu_MessageFolderView).Click += new EventHandler(Button_Menu_MessageFolderView_Click);
                // Refresh and the menu item Refresh_Selected_Folder both end in UpdateTreeNode.
                resultView.FindViewById<Button>(Resource.Id.Button_Refresh_MessageFolderView).Click += new EventHandler(Button_Refresh_MessageFolderView_Click);
                resultView.FindViewById<Button>(Resource.Id.Button_Select_MessageFolderView).Click += new EventHandler(Button_Select_MessageFolderView_Click);


                /**Swipe Refresh**/
                SwipeRefreshLayout swipeRefreshLayout = resultView.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout_Folders_MessageFolderView);
                // The swipe gesture takes the same refresh path, guarded by
                // SwipeRefreshLayoutInUse and the lock object.
                swipeRefreshLayout.Refresh += new System.EventHandler(SwipeRefreshLayout_Folders_MessageFolderView_Refresh);


                #endregion View_Component
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".OnCreateView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return resultView;
        }


        /// <summary>
        /// Runs on every resume, so coming back to the screen redraws the tree. The fragment is
        /// registered with MessagesViewModel before OnStartFragment so that the view model refers
        /// to this instance while the tree is built.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            try
            {
                //SetForegroundUIArea
                if (BaseSystemData.ConnectToAndroidService())
                {
                    if (BaseSystemData.System5MobileBackroundServices != null)
                    {
                        BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = ClientEnums.UI_Area.Default;
                    }
                }

                MessagesViewModel.MainFragment = this;

                MessagesViewModel.ValidateAndAddToListOfVisitedFragments(this);

                OnStartFragment();
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".OnResume: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        /// <summary>
        /// Clearing RootFolder forces a fresh top-level fetch the next time the tree has to be
        /// built. The shared TreeNode is left alone, so a later start with a non-empty tree redraws
        /// it without any server call.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();

            try
            {
                RootFolder = null;
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".OnStop: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        #endregion Fragment Lifecycle

        #region OnStartFragment

        /// <summary>
        /// Entry point for every redraw: called from OnResume, UpdateTreeNode, the new-folder
        /// callback and row selection. It reads View, so the fragment's view must already exist.
        /// SetInformationArea runs straight after the worker is queued, without waiting for the
        /// tree to load.
        /// </summary>
        public void OnStartFragment()
        {
            try
            {
                TreeView = View.FindViewById<LinearLayout>(Resource.Id.treeView);

                // A TreeNode with nodes means the shared tree is already built, so it is redrawn at
                // once without a server round trip. Because the tree lives in the FolderViewModel
                // singleton, it survives this fragment being recreated.
                if (TreeNode != null && TreeNode.Nodes.Count > 0)
                {
                    DrawRootTreeView();
                }
                else
                {
                    // Shown before the worker is queued and hidden by the UI-thread callback
                    // below; the flag in StartProgressDialog keeps repeated calls from showing it
                    // twice.
                    StartProgressDialog();

                    // Network work stays off the UI thread here: CreateOrUpdateTreeNode may read
                    // RootFolder, which fetches from the server.
                    ThreadPool.QueueUserWorkItem(treeViewThread =>
                    {
                        try
                        {
                            CreateOrUpdateTreeNode();

                            // If the fragment was detached while loading, Activity is null and
                            // nothing is posted back to the UI.
                            if (Activity != null)
                            {
                                Activity.RunOnUiThread(() =>
                                    {
                                        try
                                        {
                                            // TreeNode is normally non-null once
                                            // CreateOrUpdateTreeNode has run; the check skips
                                            // drawing if building it failed before the assignment.
                                            if (TreeNode != null)
                                            {
                                                DrawRootTreeView();
                                            }

                                            StopProgressDialog();
                                        }
                                        catch (Exception ex)
                                        {
                                            string errorMessage = "Error in " + this.GetType() + ".OnStartFragment (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
                                        }
                                    }
                                );
                            }
                        }
                        catch (Exception ex)
                        {
                            string errorMessage = "Error in " + this.GetType() + ".OnStartFragment (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
                        }
                    }
                    );
                }

                SetInformationArea();
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".OnStartFragment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        /// <summary>
        /// Builds the top level only when the shared tree is missing or empty; a populated tree is
        /// left untouched. A new root with an empty name and Guid.Empty as Id is created, and each
        /// top-level folder becomes an unsorted child. Example: RootFolder holds A, B and C and the
        /// tree is new, so FindNodeById finds nothing and three nodes are added. If the same folder
        /// ID appeared twice in the list, the second entry would only update the first node's name
        /// and HasChildreen.
        /// </summary>
        private void CreateOrUpdateTreeNode()
        {
            try
            {
                if (TreeNode == null || TreeNode.Nodes.Count == 0)
                {
                    this.TreeNode = new TreeNode(string.Empty, true);
                    this.TreeNode.Id = Guid.Empty;

                    // Reading RootFolder here performs the server fetch when the cache is null;
                    // this runs on the pool thread queued by OnStartFragment.
                    if (RootFolder != null && RootFolder.Count > 0)
                    {
                        foreach (Folder folder in RootFolder)
                        {
                            TreeNode findTreeNode = TreeNode.FindNodeById(folder.ID);
                            if (findTreeNode == null)
                            {
                                TreeNode treeNode = SetTreeNodeData(folder);
                                if (treeNode != null)
                                {

                                    // Top-level nodes are marked IsSortNode false, while children
                                    // added in CreateChildreenNodes get true.
                                    treeNode.IsSortNode = false;
                                    TreeNode.AddNode(treeNode);
                                }
                            }
                            else
                            {
                                UpdateTreeNodeData(findTreeNode, folder);
                            }
                        }

                        // Prunes nodes whose Id is no longer in the folder list, but only when
                        // there are fewer folders than nodes. Example: 2 folders and 3 nodes means
                        // the node without a matching folder ID is removed.
                        if (RootFolder.Count < TreeNode.Nodes.Count)
                        {
                            foreach (TreeNode checkNodeObject_ in TreeNode.Nodes)
                            {
                                bool result_ = RootFolder.Exists(i => i.ID == checkNodeObject_.Id);

                                if (result_ == false)
                                {
                                    checkNodeObject_.Remove();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".CreateOrUpdateTreeNode: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        /// <summary>
        /// Loads a node's children only when it has none yet, so expanding an already-loaded node
        /// again causes no fetch; UpdateTreeNode empties the list first to force a reload.
        /// FindNodeById searches from the shared root, so a folder already present elsewhere in the
        /// tree is updated in place rather than added again under this parent.
        /// </summary>
        private void CreateChildreenNodes(TreeNode parentNode)
        {
            try
            {
                if (parentNode.Nodes == null || parentNode.Nodes.Count == 0)
                {
                    // This is a synchronous server call. UpdateTreeNode reaches it on the UI
                    // thread; ExpandNode calls it from a pool thread.
                    List<Folder> resultFolderList_ = GetChildreen(parentNode.Id);

                    // A null or empty result adds nothing and leads to HasChildreen = false below.
                    if (resultFolderList_ != null && resultFolderList_.Count > 0)
                    {
                        if (parentNode.Nodes == null)
                        {
                            // Needed when the node had a null list, since AddNode and the pruning
                            // below work on Nodes.
                            parentNode.Nodes = new List<TreeNode>();
                        }

                        foreach (Folder folder in resultFolderList_)
                        {
                            TreeNode findTreeNode = TreeNode.FindNodeById(folder.ID);
                            if (findTreeNode == null)
                            {
                                TreeNode treeNode = SetTreeNodeData(folder);
                                if (treeNode != null)
                                {
                                    // Child nodes are flagged for sorting, unlike the top-level
                                    // ones.
                                    treeNode.IsSortNode = true;
                                    parentNode.AddNode(treeNode);
                                }
                            }
                            else
                            {
                                UpdateTreeNodeData(findTreeNode, folder);
                            }
                        }

                        // Same pruning rule as the top level. Example: the server returns 1 child
                        // where the node held 2, so the child whose Id is missing from the result
                        // is removed.
                        if (resultFolderList_.Count < parentNode.Nodes.Count)
                        {
                            foreach (TreeNode checkNodeObject_ in parentNode.Nodes)
                            {
                                bool result_ = resultFolderList_.Exists(i => i.ID == checkNodeObject_.Id);

                                if (result_ == false)
                                {
                                    checkNodeObject_.Remove();
                                }
                            }
                        }
                    }

                    // HasChildreen ends up reflecting what was actually loaded and overrides the
                    // Folder.HasChildren value copied in SetTreeNodeData. Example: a folder
                    // flagged as having children whose fetch returns nothing becomes a leaf.
                    if (parentNode != null && parentNode.Nodes != null && parentNode.Nodes.Count > 0)
                    {
                        parentNode.HasChildreen = true;
                    }
                    else
                    {
                        parentNode.HasChildreen = false;
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".CreateChildreenNodes: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        /// <summary>
        /// Returns null after reporting any server error, which the caller treats like an empty
        /// folder.
        /// </summary>
        private List<Folder> GetChildreen(Guid parentFolderId)
        {
            List<Folder> returnValue = null;

            try
            {
                returnValue = FolderViewModel.getInstance().GetChildreenFolderFromWcf(parentFolderId);
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".GetChildreen: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Maps one Folder to a new node, with Id set to the folder ID and Tag to the name. It
        /// returns null if mapping throws, for example on a null folder, and both callers skip a
        /// null result.
        /// </summary>
        private TreeNode SetTreeNodeData(Folder folder)
        {
            TreeNode resultTreeNode = null;
            try
            {
                resultTreeNode = new TreeNode(folder.Name, false);
                resultTreeNode.Id = folder.ID;
                resultTreeNode.Tag = folder.Name;
                resultTreeNode.HasChildreen = folder.HasChildren;
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".SetTreeNodeData: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return resultTreeNode;
        }

        /// <summary>
        /// Copies only the name, Tag and HasChildreen, and only when the IDs match. Child list,
        /// Expanded and Selected are kept, so a refreshed node keeps its place and state in the
        /// drawn tree.
        /// </summary>
        private void UpdateTreeNodeData(TreeNode treeNode, Folder folder)
        {
            TreeNode resultTreeNode = treeNode;
            try
            {
                if (treeNode.Id == folder.ID)
                {
                    resultTreeNode.Name = folder.Name;
                    resultTreeNode.Tag = folder.Name;
                    resultTreeNode.HasChildreen = folder.HasChildren;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".UpdateTreeNodeData: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }


        /// <summary>
        /// Refreshes only the selected folder and shows a warning when nothing is selected.
        /// Children are fetched synchronously on the calling thread, which is the UI thread for
        /// every caller shown. RootFolder is cleared, but because the tree still has nodes,
        /// OnStartFragment takes the redraw branch. The top-level list is therefore reread only the
        /// next time the tree has to be built.
        /// </summary>
        private void UpdateTreeNode()
        {
            try
            {
                //get selectednodeid here, it meight be changed!
                Guid selectedNodeID = TreeNode.GetSelectedObjectId();

                if (selectedNodeID != Guid.Empty)
                {
                    TreeNode selectedNode = TreeNode.FindNodeById(selectedNodeID);

                    if (selectedNode != null)
                    {
                        //Get all data from server => set RootFolder = null!
                        RootFolder = null;
                        // Replacing the list with an empty one gets past the no-children check in
                        // CreateChildreenNodes, so the children are refetched. Example: 4 loaded
                        // children are discarded, and if the server now reports 5, the node ends
                        // with 5.
                        selectedNode.Nodes = new List<TreeNode>();
                        CreateChildreenNodes(selectedNode);

                        OnStartFragment();
                    }
                }
                else
                {
                    RS_Notification.CreateAlertNotification(this.Activity, ClientEnums.Notification_State.Warning, "First select the folder," + System.Environment.NewLine + "that you want to refresh please");
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".UpdateTreeNode: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        /// <summary>
        /// Rebuilds the whole tree view from scratch on every call and must run on the UI thread;
        /// worker threads reach it through RunOnUiThread. Each row is a 100x100 toggle image
        /// followed by a gray box with 1 px padding that frames a colored box holding the name.
        /// Children of expanded nodes are drawn beneath their row by DrawChildreenTreeView.
        /// </summary>
        private void DrawRootTreeView()
        {
            try
            {
                TreeView.Orientation = Android.Widget.Orientation.Vertical;

                TreeView.RemoveAllViews();

                foreach (TreeNode parentNode_ in TreeNode.Nodes)
                {
                    LinearLayout linearLayout_ = new LinearLayout(Android.App.Application.Context);
                    linearLayout_.SetPadding(0, 0, 0, 15);
                    linearLayout_.SetGravity(GravityFlags.CenterVertical);

                    ImageView toggelStatusImageView_;
                    toggelStatusImageView_ = new ImageView(Android.App.Application.Context);
                    toggelStatusImageView_.SetPadding(0, 0, 20, 0);

                    LinearLayout.LayoutParams toggelStatusImageViewParams_ = new LinearLayout.LayoutParams(100, 100);
                    toggelStatusImageView_.LayoutParameters = toggelStatusImageViewParams_;
                    toggelStatusImageView_.SetImageResource(parentNode_.ToggleStatusImgByState());
                    // C# gives each foreach iteration its own parentNode_, so every toggle image
                    // expands its own node and not the last one in the loop.
                    toggelStatusImageView_.Click += (sender, e) =>
                    {
                        ExpandNode(parentNode_);
                    };

                    linearLayout_.AddView(toggelStatusImageView_);

                    LinearLayout idColor_Border = new LinearLayout(Android.App.Application.Context);
                    idColor_Border.SetPadding(1, 1, 1, 1);
                    idColor_Border.SetGravity(GravityFlags.CenterVertical);
                    idColor_Border.SetBackgroundColor(Color.Gray);
                    LinearLayout.LayoutParams idColor_BorderParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                    idColor_Border.LayoutParameters = idColor_BorderParams;

                    LinearLayout idColor = new LinearLayout(Android.App.Application.Context);
                    idColor.SetGravity(GravityFlags.CenterVertical);
                    // The node Id as a string in Tag is what SelectebleRecordViewComponent_Click
                    // parses to find the clicked node.
                    idColor.Tag = parentNode_.Id.ToString();
                    idColor.SetBackgroundColor(parentNode_.NodeColor);
                    idColor.Click += new System.EventHandler(SelectebleRecordViewComponent_Click);
                    LinearLayout.LayoutParams idColorParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                    idColor.LayoutParameters = idColorParams;

                    idColor_Border.AddView(idColor);

                    linearLayout_.AddView(idColor_Border);

                    TextView nameTextView_ = new TextView(Android.App.Application.Context);
                    nameTextView_.Text = parentNode_.Name;
                    nameTextView_.SetPadding(10, 0, 10, 0);
                    nameTextView_.SetTextSize(Android.Util.ComplexUnitType.Dip, 18);
                    nameTextView_.SetTextColor(Color.Black);
                    nameTextView_.SetSingleLine(true);
                    nameTextView_.Gravity = GravityFlags.Left;
                    nameTextView_.Tag = parentNode_.Id.ToString();
                    idColor.AddView(nameTextView_);

                    TreeView.AddView(linearLayout_);

                    // Children are drawn only if they are loaded, non-empty and the node is
                    // expanded; collapsed children stay in memory and reappear without a fetch.
                    if (parentNode_.Nodes != null && parentNode_.Nodes.Count > 0 && parentNode_.Expanded == true)
                    {
                        LinearLayout childreenLinearLayout_ = DrawChildreenTreeView(parentNode_.Nodes);
                        TreeView.AddView(childreenLinearLayout_);
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".DrawRootTreeView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        /// <summary>
        /// Draws one level of children and recurses into expanded ones. Each level's container adds
        /// 100 px of left padding inside its parent level, so a child sits 100 px in and a
        /// grandchild 200 px. If an exception occurs mid-loop, the container is returned with the
        /// rows built so far.
        /// </summary>
        private LinearLayout DrawChildreenTreeView(List<TreeNode> childreenNodes)
        {
            LinearLayout resultLinearLayout_ = new LinearLayout(Android.App.Application.Context);

            try
            {
                resultLinearLayout_.SetPadding(100, 0, 0, 0);
                resultLinearLayout_.SetGravity(GravityFlags.CenterVertical);
                resultLinearLayout_.Orientation = Android.Widget.Orientation.Vertical;


                // Row layout matches DrawRootTreeView, so both must be changed together to keep
                // rows looking alike.
                foreach (TreeNode childNode_ in childreenNodes)
                {
                    LinearLayout mainLinearLayout_ = new LinearLayout(Android.App.Application.Context);
                    mainLinearLayout_.SetPadding(0, 0, 0, 15);
                    mainLinearLayout_.SetGravity(GravityFlags.CenterVertical);

                    ImageView toggelStatusImageView_;
                    toggelStatusImageView_ = new ImageView(Android.App.Application.Context);
                    toggelStatusImageView_.SetPadding(0, 0, 20, 0);
                    toggelStatusImageView_.SetImageResource(childNode_.ToggleStatusImgByState());

                    LinearLayout.LayoutParams toggelStatusImageViewParams_ = new LinearLayout.LayoutParams(100, 100);
                    toggelStatusImageView_.LayoutParameters = toggelStatusImageViewParams_;
                    toggelStatusImageView_.Click += (sender, e) =>
                    {
                        ExpandNode(childNode_);
                    };

                    mainLinearLayout_.AddView(toggelStatusImageView_);

                    LinearLayout idColor_Border = new LinearLayout(Android.App.Application.Context);
                    idColor_Border.SetPadding(1, 1, 1, 1);
                    idColor_Border.SetGravity(GravityFlags.CenterVertical);
                    idColor_Border.SetBackgroundColor(Color.Gray);
                    LinearLayout.LayoutParams idColor_BorderParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                    idColor_Border.LayoutParameters = idColor_BorderParams;

                    LinearLayout idColor = new LinearLayout(Android.App.Application.Context);
                    idColor.SetGravity(GravityFlags.CenterVertical);
                    idColor.Tag = childNode_.Id.ToString();
                    idColor.SetBackgroundColor(childNode_.NodeColor);
                    idColor.Click += new System.EventHandler(SelectebleRecordViewComponent_Click);
                    LinearLayout.LayoutParams idColorParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                    idColor.LayoutParameters = idColorParams;

                    idColor_Border.AddView(idColor);

                    mainLinearLayout_.AddView(idColor_Border);

                    TextView nameTextView_ = new TextView(Android.App.Application.Context);
                    nameTextView_.Text = childNode_.Name;
                    nameTextView_.SetPadding(10, 0, 10, 0);
                    nameTextView_.SetTextSize(Android.Util.ComplexUnitType.Dip, 18);
                    nameTextView_.SetTextColor(Color.Black);
                    nameTextView_.SetSingleLine(true);
                    nameTextView_.Gravity = GravityFlags.Left;
                    nameTextView_.Tag = childNode_.Id.ToString();
                    idColor.AddView(nameTextView_);

                    resultLinearLayout_.AddView(mainLinearLayout_);

                    if (childNode_.Nodes != null && childNode_.Nodes.Count > 0 && childNode_.Expanded == true)
                    {
                        LinearLayout childreenLinearLayout_ = DrawChildreenTreeView(childNode_.Nodes);
                        resultLinearLayout_.AddView(childreenLinearLayout_);
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".DrawChildreenTreeView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return resultLinearLayout_;
        }

        /// <summary>
        /// Flips the node's expanded state on the calling thread first, then loads children on a
        /// pool thread and redraws. Collapsing also queues CreateChildreenNodes, but that only
        /// fetches when the node has no children yet.
        /// </summary>
        private void ExpandNode(TreeNode treeNode)
        {
            try
            {
                treeNode.Toggle();
                treeNode.ToggleStatusImgByState();
                //create childreen and refresh gui
                var activity = Activity;

                ThreadPool.QueueUserWorkItem(expandNodeThread =>
                {
                    try
                    {
                        CreateChildreenNodes(treeNode);
                        activity?.RunOnUiThread(DrawRootTreeView);
                    }
                    catch (Exception ex)
                    {
                        string errorMessage = "Error in " + this.GetType() + ".ExpandNode (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
                    }
                });
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".ExpandNode: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        #region ProgessDialog
        /// <summary>
        /// Start and Stop form a pair around the flag: Start shows only when not already shown, and
        /// Stop hides only when shown.
        /// </summary>
        private void StartProgressDialog()
        {
            try
            {
                if (IsOnStartFragmentIsRunning == false)
                {
                    ProgressDialog.Show();
                    IsOnStartFragmentIsRunning = true;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".StartProgressDialog: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        private void StopProgressDialog()
        {
            try
            {
                if (IsOnStartFragmentIsRunning == true)
                {
                    ProgressDialog.Hide();
                    IsOnStartFragmentIsRunning = false;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".StopProgressDialog: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }
        #endregion ProgessDialog


        /// <summary>
        /// Shows the selected message's reference number on MainActivity's task bar, or an empty
        /// text when no message is selected. Example: ReferencenNo 1042 gives "Document-No. 1042".
        /// The cast throws if the host is another activity type, and that exception is reported by
        /// the catch below.
        /// </summary>
        private void SetInformationArea()
        {
            try
            {
                Android.App.Activity act_ = this.Activity;
                if (act_ != null)
                {
                    MainActivity mainActivity_ = (MainActivity)act_;
                    if (mainActivity_ != null)
                    {
                        SELDANOR.MobileData.DataObjects.Comm.Message selectedMessage_ = MessagesViewModel.SelectedMessage;

                        string upperText_ = string.Empty;
                        if (selectedMessage_ != null)
                        {
                            upperText_ = upperText_ + "Document-No. " + selectedMessage_.ReferencenNo.ToString();
                        }

                        mainActivity_.SetVisibilityOnTaskBar(true);
                        mainActivity_.UpdateTaskBarAndSetAction(upperText_, null, null, null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".SetInformationArea: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }
        #endregion OnStartFragment

        #region Events
        /// <summary>
        /// The popup is built from the MainMenu_Folders enum; the click handler maps an item back
        /// to its value by comparing the title with each value's description.
        /// </summary>
        private void Button_Menu_MessageFolderView_Click(object sender, EventArgs e)
        {
            try
            {
                Button button_ = (Button)sender;
                Type enumType_ = typeof(ClientEnums.MainMenu_Folders);

                PopupMenu popupMenu_ = RS_PopupMenu.CreatePopupMenu(new PopupMenu(this.Activity, button_), enumType_, true);
                popupMenu_.MenuItemClick += new System.EventHandler<PopupMenu.MenuItemClickEventArgs>(ActionFolderMainPopupMenu_MenuItemClick);
                popupMenu_.Show();
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".Button_Menu_MessageFolderView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }
        /// <summary>
        /// Sets the refresh indicator around a synchronous UpdateTreeNode call on the UI thread.
        /// </summary>
        private void Button_Refresh_MessageFolderView_Click(object sender, EventArgs e)
        {
            try
            {
                SwipeRefreshLayout swipeRefreshLayout = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout_Folders_MessageFolderView);
                swipeRefreshLayout.Refreshing = true;

                UpdateTreeNode();

                swipeRefreshLayout.Refreshing = false;
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".Button_Refresh_MessageFolderView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }
        /// <summary>
        /// Requires a selected node. A failed PlaceInFolder shows an alert with the node's full
        /// name, but FilingContents is still reset and navigation still proceeds.
        /// </summary>
        private void Button_Select_MessageFolderView_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode selectedNode_ = TreeNode.GetSelectedObject();

                if (selectedNode_ != null)
                {
                    if (FolderViewModel.getInstance().PlaceInFolder(selectedNode_.Id) == false)
                    {
                        RS_Notification.CreateAlertNotification(this.Activity, ClientEnums.Notification_State.Exception, "Object is not placed in Folder!" + System.Environment.NewLine + selectedNode_.GetFullName());
                    }

                    FolderViewModel.getInstance().FilingContents = null;

                    MessagesViewModel.NavigateToNextFragment();
                }
                else
                {
                    RS_Notification.CreateAlertNotification(this.Activity, ClientEnums.Notification_State.Warning, "First select the folder," + System.Environment.NewLine + "that you want to refresh please!");
                }

            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".Button_Select_MessageFolderView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        /// <summary>
        /// Matches the clicked title against the enum descriptions; a title that matches neither
        /// value returns before the popup's Dismiss call is reached.
        /// </summary>
        private void ActionFolderMainPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                PopupMenu popupMenu_ = (PopupMenu)sender;
                string stringValue_ = menuItemClickEventArgs.Item.TitleFormatted.ToString();
                ClientEnums.MainMenu_Folders? mainMenu_Folders_ = new ClientEnums.MainMenu_Folders?();

                if (!string.IsNullOrWhiteSpace(stringValue_))
                {
                    if (stringValue_ == DataUtil.GetDescriptionFromEnum(ClientEnums.MainMenu_Folders.New_Folder))
                    {
                        mainMenu_Folders_ = ClientEnums.MainMenu_Folders.New_Folder;
                    }
                    else if (stringValue_ == DataUtil.GetDescriptionFromEnum(ClientEnums.MainMenu_Folders.Refresh_Selected_Folder))
                    {
                        mainMenu_Folders_ = ClientEnums.MainMenu_Folders.Refresh_Selected_Folder;
                    }
                }

                if (!mainMenu_Folders_.HasValue)
                {
                    return;
                }

                if (mainMenu_Folders_ == ClientEnums.MainMenu_Folders.New_Folder)
                {
                    // Captured here and used later inside the OK handler's worker as the parent of
                    // the new folder.
                    Guid selectedNodeID_ = TreeNode.GetSelectedObjectId();
                    if (selectedNodeID_ == Guid.Empty)
                    {
                        RS_Notification.CreateAlertNotification(this.Activity, ClientEnums.Notification_State.Warning, "First select the folder please!");
                    }
                    /**Input Layout**/
                    View inputView_ = RS_Input.CreateInputView(this.Activity);

                    TextView inputHeader_ = inputView_.FindViewById<TextView>(Resource.Id.InputHeader_ScaleShared);
                    inputHeader_.Text = "New Folder";

                    TextView inputLabel_ = inputView_.FindViewById<TextView>(Resource.Id.InputLabel_ScaleShared);
                    inputLabel_.Text = "Name";

                    EditText editText_ = inputView_.FindViewById<EditText>(Resource.Id.InputView_ScaleShared);
                    editText_.Hint = "Name...";
                    editText_.InputType = InputTypes.ClassText;

                    Button okButton_ = inputView_.FindViewById<Button>(Resource.Id.inputViewOKButton_ScaleShared);
                    Button cancelButton_ = inputView_.FindViewById<Button>(Resource.Id.inputViewCloseButton_ScaleShared);

                    /**AlertDialog**/
                    Dialog inputDialog_ = RS_Dialog.CreateMainDialog(this.Activity, inputView_);

                    // With text entered, the folder is created on a pool thread while the keyboard
                    // is hidden and the dialog dismissed at once, without waiting for the server.
                    // With empty text, the field flashes red and the dialog stays open.
                    okButton_.Click += delegate
                    {
                        string inputText_ = editText_.Text;
                        if (!string.IsNullOrEmpty(inputText_))
                        {
                            ThreadPool.QueueUserWorkItem(MessageMainThread_OnStartFragment =>
                                {
                                    try
                                    {
                                        // Server call with the parent ID and name; a null result
                                        // leaves the tree unchanged and shows no success message.
                                        Folder createdFolder_ = FolderViewModel.getInstance().CreateFolder(selectedNodeID_, inputText_);

                                        if (createdFolder_ != null)
                                        {
                                            TreeNode selectedNode = TreeNode.FindNodeById(selectedNodeID_);
                                            if (selectedNode != null)
                                            {
                                                TreeNode treeNode = SetTreeNodeData(createdFolder_);
                                                if (treeNode != null)
                                                {
                                                    // Fetches children only if the parent had none
                                                    // loaded. In that case the server list should
                                                    // already contain the new folder, and the
                                                    // FindNodeById check stops a duplicate. If children
                                                    // were already loaded, nothing is fetched and the
                                                    // new node is added directly.
                                                    CreateChildreenNodes(selectedNode);
                                                    if (TreeNode.FindNodeById(createdFolder_.ID) == null)
                                                    {
                                                        selectedNode.AddNode(treeNode);
                                                    }

                                                    // Tree changes happen on the worker; the redraw and
                                                    // the success message are posted back to the UI
                                                    // thread.
                                                    Activity.RunOnUiThread(() =>
                                                        {
                                                            try
                                                            {
                                                                OnStartFragment();
                                                                RS_Notification.CreateAlertNotification(this.Activity, ClientEnums.Notification_State.Information, "New Folder is created!");
                                                            }
                                                            catch (Exception erp)
                                                            {
                                                                string errorMessage = "Error in " + this.GetType() + ".ActionFolderMainPopupMenu_MenuItemClick (RunOnUiThread): " + erp.Message + System.Environment.NewLine + erp.StackTrace;
                                                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
                                                            }
                                                        }
                                                    );
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        string errorMessage = "Error in " + this.GetType() + ".ActionFolderMainPopupMenu_MenuItemClick (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
                                    }
                                }
                            );

                            RS_KeyBoard.HideKeyboard(this.Activity, editText_);
                            inputDialog_.Dismiss();
                        }
                        else
                        {
                            VisualUtil.SetEditViewBackroundFlashAnimation(this.Activity, editText_, Color.Red, Color.Transparent);
                        }
                    };

                    cancelButton_.Click += delegate
                    {
                        RS_KeyBoard.HideKeyboard(this.Activity, editText_);
                        inputDialog_.Dismiss();
                    };

                    //Show Dialog
                    inputDialog_.Show();
                    RS_KeyBoard.ShowKeyboard(this.Activity, editText_);
                }

                // Same reload path as the Refresh button.
                if (mainMenu_Folders_ == ClientEnums.MainMenu_Folders.Refresh_Selected_Folder)
                {
                    SwipeRefreshLayout swipeRefreshLayout = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout_Folders_MessageFolderView);
                    swipeRefreshLayout.Refreshing = true;

                    UpdateTreeNode();

                    swipeRefreshLayout.Refreshing = false;
                }

                popupMenu_.Dismiss();
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".ActionFolderMainPopupMenu_MenuItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        /// <summary>
        /// Parses the Guid stored in the clicked view's Tag, marks that node Selected, then redraws
        /// through OnStartFragment so the row's look follows the new state. A Tag that does not
        /// parse leaves everything unchanged.
        /// </summary>
        private void SelectebleRecordViewComponent_Click(object sender, EventArgs e)
        {
            try
            {
                View senderObj = (View)sender;
                if (senderObj != null)
                {
                    Guid senderObjId = Guid.Empty;

                    if (DataUtil.GetGuidFromJavaLangObject(senderObj.Tag, out senderObjId))
                    {
                        TreeNode.FindNodeById(senderObjId).Selected = true;
                        OnStartFragment();
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".SelectebleRecordViewComponent_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        /// <summary>
        /// A second Refresh event that arrives while one is being handled returns at once. The lock
        /// object serializes the reload, the indicator is turned off before UpdateTreeNode runs,
        /// and the finally block clears the flag so that the next swipe works even after an error.
        /// </summary>
        private void SwipeRefreshLayout_Folders_MessageFolderView_Refresh(object sender, EventArgs tabEventArgs)
        {
            try
            {
                if (SwipeRefreshLayoutInUse == false)
                {
                    SwipeRefreshLayoutInUse = true;
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // A failure around the flag is only written to the Android log; handling still
                // goes on to the reload below.
                Android.Util.Log.Error("Error in " + this.GetType() + ".SwipeRefreshLayout_Folders_MessageFolderView_Refresh (SwipeRefreshLayoutInUse)", ex.Message + System.Environment.NewLine + ex.StackTrace);
            }

            SwipeRefreshLayout swipeRefreshLayout = null;

            try
            {
                System.Threading.Monitor.Enter(MessageFolderlockObject);
                swipeRefreshLayout = (SwipeRefreshLayout)sender;

                if (swipeRefreshLayout != null)
                {
                    swipeRefreshLayout.Refreshing = false;
                }

                UpdateTreeNode();

            }
            catch (System.Exception ex)
            {
                string errorMessage = "Error in " + this.GetType() + ".SwipeRefreshLayout_Folders_MessageFolderView_Refresh: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            finally
            {
                if (swipeRefreshLayout != null)
                {
                    if (swipeRefreshLayout.Refreshing == true)
                    {
                        swipeRefreshLayout.Refreshing = false;
                    }
                }
                // Releases the monitor entered at the start of the try block; the flag is cleared
                // after it.
                System.Threading.Monitor.Exit(MessageFolderlockObject);
                SwipeRefreshLayoutInUse = false;
            }
        }
        #endregion Events

    }

}
