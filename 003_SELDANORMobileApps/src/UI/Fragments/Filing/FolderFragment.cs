/*
 * Shows a folder hierarchy as nested Android LinearLayouts built from a TreeNode tree that lives
 * on the FolderViewModel singleton. On resume the fragment registers itself with the view model
 * and either redraws the cached tree or, when the tree is missing or has no children, fetches the
 * root folders on a thread-pool thread and draws them back on the UI thread. Tapping a toggle
 * image toggles that node, loads its children in the background and redraws the whole tree;
 * tapping a row marks that node selected and redraws. The menu, the refresh button and the swipe
 * gesture create a subfolder under the selected node or reload its children. The select button
 * loads the selected folder's entries and then navigates to the entries fragment.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Filing;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileData.DataObjects.Filing;
using Orientation = Android.Widget.Orientation;
using Application = Android.App.Application;

namespace SELDANOR.MobileApps.UI.Fragments.Filing
{
    /// <summary>
    /// Android fragment holding the folder tree view; the tree data is kept on the view model,
    /// while this class keeps only the drawn views and per-instance flags.
    /// </summary>
    public class FolderFragment : Fragment
    {
        /// <summary>
        /// Monitor target entered and exited by the swipe-refresh handler around its reload; the
        /// handler reads it through the FolderLockObject property.
        /// </summary>
        private object folderLockObject = new object();

        private LinearLayout treeView;
        /// <summary>
        /// Cache of the root folders, filled on first read of RootFolder and set back to null in
        /// OnStop and UpdateTreeNode so that the next read fetches them again.
        /// </summary>
        private List<Folder> rootFolder;
        /// <summary>
        /// Created lazily by the ProgressDialog property.
        /// </summary>
        private ProgressDialog progressDialog;
        private bool isOnStartFragmentIsRunning;
        /// <summary>
        /// Guard flag for the swipe-refresh handler: set while a refresh runs so that a second
        /// Refresh event arriving in the meantime returns at once.
        /// </summary>
        private bool swipeRefreshLayoutInUse;

        #region Setter- und Getter-Methoden

        /// <summary>
        /// Reads and writes go straight to the view-model singleton, so the tree outlives this
        /// fragment instance, and the next instance of the fragment gets the same nodes, expansion
        /// state and selection.
        /// </summary>
        public TreeNode TreeNode
        {
            get => FolderViewModel.getInstance().FolderTreeNode;
            set => FolderViewModel.getInstance().FolderTreeNode = value;
        }

        public LinearLayout TreeView
        {
            get => treeView;
            set => treeView = value;
        }

        /// <summary>
        /// Lazy getter: the first read while the cache is null calls the service synchronously on
        /// the caller's thread, so it must not be first read on the UI thread; a null result leaves
        /// the cache null, so the next read calls the service again.
        /// </summary>
        public List<Folder> RootFolder
        {
            get
            {
                if (rootFolder == null)
                    rootFolder = FolderViewModel.getInstance().GetRootFolderFromWcf();
                return rootFolder;
            }
            set => rootFolder = value;
        }

        /// <summary>
        /// Builds a spinner dialog on first access that the user cannot cancel; the Activity must
        /// already be attached at that point because it is passed to the constructor.
        /// </summary>
        public ProgressDialog ProgressDialog
        {
            get
            {
                if (progressDialog == null)
                {
                    progressDialog = new ProgressDialog(Activity) {Indeterminate = true};
                    progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                    progressDialog.SetMessage("Loading... Please wait...");
                    progressDialog.SetCancelable(false);
                }
                return progressDialog;
            }
        }

        public bool IsOnStartFragmentIsRunning
        {
            get => isOnStartFragmentIsRunning;
            set => isOnStartFragmentIsRunning = value;
        }

        public bool SwipeRefreshLayoutInUse
        {
            get => swipeRefreshLayoutInUse;
            set => swipeRefreshLayoutInUse = value;
        }

        public object FolderLockObject
        {
            get => folderLockObject;
            set => folderLockObject = value;
        }

        #endregion

        /// <summary>
        /// Inflates the layout and wires the menu, refresh and select buttons and the swipe-refresh
        /// gesture to their handlers; the tree itself is drawn later, from OnResume through
        /// OnStartFragment.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var rootView = inflater.Inflate(Resource.Layout.folder_fragment, null);

            // Wiring sits inside the try so that a failure such as a missing view ID is reported
            // and the inflated view is still returned.
            try
            {
                Activity.ActionBar.Show();
                RS_ActionBar.ReplaceActionTab(Activity.ActionBar.SelectedTab, this);

                var buttonMenu_View = rootView.FindViewById<Button>(Resource.Id.buttonMenu_FolderView);
                buttonMenu_View.Click += Button_Menu_FolderView_Click;

                var buttonRefresh_View = rootView.FindViewById<Button>(Resource.Id.buttonRefresh_FolderView);
                buttonRefresh_View.Click += Button_Refresh_FolderView_Click;

                var buttonSelect_View = rootView.FindViewById<Button>(Resource.Id.buttonSelect_FolderView);
                buttonSelect_View.Click += Button_Select_FolderView_Click;

                var swipeRefreshLayout_Folders = rootView.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout_Folders_FolderView);
                swipeRefreshLayout_Folders.Refresh += SwipeRefreshLayout_Folders_FolderView_Refresh;
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.OnCreateView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return rootView;
        }

        /// <summary>
        /// Runs after OnCreateView, so View is available for OnStartFragment, which looks up the
        /// tree container on it.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            try
            {
                // The background service is told that this fragment is in the foreground only if
                // the service connection succeeds and the service object is present.
                if (BaseSystemData.ConnectToAndroidService())
                {
                    if (BaseSystemData.System5MobileBackroundServices != null)
                        BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = ClientEnums.UI_Area.FolderFragment;
                }

                // The reset runs before this fragment is validated and added, and the fragment is
                // then stored as MainFragment on the view model.
                FolderViewModel.getInstance().ResetVisitedFragments();
                FolderViewModel.getInstance().ValidateAndAddToListOfVisitedFragments(this);
                FolderViewModel.getInstance().MainFragment = this;

                OnStartFragment();
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.OnResume: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Drops only the cached root folders; the tree stays on the view model, so the next
        /// OnStartFragment redraws the old tree from memory and refetches only if that tree has no
        /// child nodes.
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
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.OnStop: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Single entry point for a redraw, called from OnResume, UpdateTreeNode, the row click and
        /// the new-folder callback. It touches views and must run on the UI thread. A tree with at
        /// least one child is drawn synchronously; otherwise the data is loaded on a pool thread
        /// and drawn when the load completes.
        /// </summary>
        public void OnStartFragment()
        {
            try
            {
                // The container is looked up again on each call; if View is null, the resulting
                // exception is reported by the outer catch and nothing is drawn.
                TreeView = View.FindViewById<LinearLayout>(Resource.Id.treeView);

                if (TreeNode != null && TreeNode.Nodes.Count > 0)
                {
                    DrawRootTreeView();
                }
                else
                {

                    // Shows the loading label in the task bar before the background load starts.
                    RS_TaskBar.SetInformationArea(Activity, GlobalConstants.Label_Load);

                    // CreateOrUpdateTreeNode reads RootFolder, which calls the service, so it runs
                    // on a pool thread to keep the UI thread free.
                    ThreadPool.QueueUserWorkItem(treeViewThread =>
                    {
                        try
                        {
                            CreateOrUpdateTreeNode();

                            // Activity is read when the load finishes; if the fragment has been
                            // detached by then, the resulting exception lands in the pool thread's
                            // catch and the tree is not drawn.
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (TreeNode != null)
                                    {
                                        DrawRootTreeView();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.OnStartFragment (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.OnStartFragment (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                        }
                    });
                }

                // Runs right after the load is queued, not after it finishes, so the task bar is
                // updated before the tree appears.
                SetInformationArea();
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.OnStartFragment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Builds the tree only when it is missing or empty: a new synthetic root with an empty
        /// name and Guid.Empty as its Id gets one child per root folder, marked with IsSortNode
        /// false. A tree that already has children is left as it is here; reloading children goes
        /// through UpdateTreeNode instead.
        /// </summary>
        private void CreateOrUpdateTreeNode()
        {
            try
            {
                if (TreeNode == null || TreeNode.Nodes.Count == 0)
                {
                    // The second constructor argument is true for this synthetic root and false
                    // for the folder nodes made in SetTreeNodeData.
                    TreeNode = new TreeNode(string.Empty, true)
                    {
                        Id = Guid.Empty
                    };

                    // Reading RootFolder here triggers the service call when the cache is null; a
                    // null or empty result leaves the new root without children, so the next
                    // OnStartFragment loads again.
                    if (RootFolder != null && RootFolder.Count > 0)
                    {
                        foreach (var folder in RootFolder)
                        {
                            // The root was just replaced, so this lookup finds only nodes added
                            // earlier in this loop; for example, root folders [A, B, A] add A and
                            // B, and the second A goes to UpdateTreeNodeData.
                            var existNodeData = TreeNode.FindNodeById(folder.ID);

                            if (existNodeData == null)
                            {
                                var childNode = SetTreeNodeData(folder);

                                if (childNode != null)
                                {
                                    childNode.IsSortNode = false;
                                    TreeNode.AddNode(childNode);
                                }
                            }
                            else
                            {
                                UpdateTreeNodeData(existNodeData, folder);
                            }
                        }

                        // Removal runs only when the tree holds more root nodes than there are
                        // root folders; a node is removed when no folder in the list has its Id.
                        if (RootFolder.Count < TreeNode.Nodes.Count)
                        {
                            // Shrink the TreeNode-List by removing all deleted Folders
                            foreach (var checkNodeObject_ in TreeNode.Nodes)
                            {
                                if (RootFolder.Exists(i => i.ID == checkNodeObject_.Id) == false)
                                    checkNodeObject_.Remove();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.CreateTreeNode: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Loads the children of one node from the service, but only while that node has no
        /// children yet, so expanding a node that was loaded before does not refetch.
        /// UpdateTreeNode empties the Nodes list first to force a reload. Children are marked with
        /// IsSortNode true, unlike root folders.
        /// </summary>
        private void CreateChildreenNodes(TreeNode parentNode)
        {
            try
            {
                if (parentNode.Nodes == null || parentNode.Nodes.Count == 0)
                {
                    // Null here means either that the service returned nothing or that
                    // GetChildreen caught and reported an exception; both leave the node without
                    // children.
                    var childPersons = GetChildreen(parentNode.Id);

                    if (childPersons != null && childPersons.Count > 0)
                    {
                        // Nodes can be null on a node that was never loaded, so a list is created
                        // before children are added.
                        if (parentNode.Nodes == null)
                        {
                            parentNode.Nodes = new List<TreeNode>();
                        }

                        foreach (var childPerson in childPersons)
                        {
                            // The lookup searches the whole tree from the root, not only this
                            // parent, so a folder whose ID already appears anywhere in the tree is
                            // not added again under this node.
                            var existNodeData = TreeNode.FindNodeById(childPerson.ID);

                            if (existNodeData == null)
                            {
                                var childNode = SetTreeNodeData(childPerson);

                                if (childNode != null)
                                {
                                    childNode.IsSortNode = true;
                                    parentNode.AddNode(childNode);
                                }
                            }
                            else
                            {
                                UpdateTreeNodeData(existNodeData, childPerson);
                            }
                        }

                        // Same pruning rule as for root folders: it runs only when the node has
                        // more children than the service returned, and removes each child whose Id
                        // is not in the returned list.
                        if (childPersons.Count < parentNode.Nodes.Count)
                        {
                            // Shrink the TreeNode-List by removing all deleted Folders
                            foreach (var checkNodeObject_ in parentNode.Nodes)
                            {
                                if (childPersons.Exists(i => i.ID == checkNodeObject_.Id) == false)
                                    checkNodeObject_.Remove();
                            }
                        }
                    }

                    // HasChildreen is recomputed from the children actually loaded and overrides
                    // the HasChildren flag the folder brought in SetTreeNodeData; a folder marked
                    // as having children whose fetch returns an empty list ends up false.
                    if (parentNode != null && parentNode.Nodes != null && parentNode.Nodes.Count > 0)
                        parentNode.HasChildreen = true;
                    else
                        parentNode.HasChildreen = false;
                }
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.CreateChildreenNodes: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Wraps the child-folder service call; on an exception it reports the error and returns
        /// null, so callers treat a failed call the same as a folder with no children.
        /// </summary>
        private List<Folder> GetChildreen(Guid parentFolderId)
        {
            List<Folder> childreenFolders = null;

            try
            {
                childreenFolders = FolderViewModel.getInstance().GetChildreenFolderFromWcf(parentFolderId);
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.GetChildreen: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return childreenFolders;
        }

        /// <summary>
        /// Maps a Folder onto a new, non-root TreeNode: the name is used for both the label and the
        /// Tag, and the Id and the children flag are copied. If construction throws, for example on
        /// a null folder, it reports the error and returns null, which callers check before adding
        /// the node.
        /// </summary>
        private TreeNode SetTreeNodeData(Folder folder)
        {
            TreeNode treeNode = null;

            try
            {
                treeNode = new TreeNode(folder.Name, false)
                {
                    Id = folder.ID,
                    Tag = folder.Name,
                    HasChildreen = folder.HasChildren
                };
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.SetTreeNodeData: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return treeNode;
        }

        private void UpdateTreeNodeData(TreeNode treeNode, Folder folder)
        {
            try
            {
                if (treeNode.Id == folder.ID)
                {
                    var newPropertyTreeNode = new TreeNode(folder.Name)
                    {
                        Name = folder.Name,
                        Tag = folder.Name,
                        HasChildreen = folder.HasChildren
                    };
                }
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.UpdateTreeNodeData: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Reloads the children of the selected node synchronously on the calling thread, which is
        /// the UI thread for all three refresh paths here, and then redraws. With nothing selected
        /// it only shows a warning.
        /// </summary>
        private void UpdateTreeNode()
        {
            try
            {
                var selectedTreeNode = TreeNode.GetSelectedObject();
                if (selectedTreeNode != null)
                {
                    // Clearing the cache makes the next RootFolder read fetch the root folders
                    // again.
                    RootFolder = null;
                    // Without this empty list, CreateChildreenNodes would see existing children
                    // and skip the reload.
                    selectedTreeNode.Nodes = new List<TreeNode>();

                    // Create all childreen nodes by the selected node
                    CreateChildreenNodes(selectedTreeNode);

                    // The root still has children at this point, so OnStartFragment takes the
                    // synchronous redraw branch.
                    OnStartFragment();
                }
                else
                {
                    // Warning
                    RS_Notification.CreateAlertNotification(
                        Activity,
                        ClientEnums.Notification_State.Warning,
                        "First select the folder," +
                        System.Environment.NewLine +
                        "that you want to refresh please");
                }
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.UpdateTreeNode: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Rebuilds every visible row from scratch for each child of the root, then recurses into
        /// children that are expanded. Each row is a 33 dp square toggle image followed by a gray
        /// border layout around a colored element that holds the title. Any expand, select or
        /// refresh redraws the whole tree this way.
        /// </summary>
        private void DrawRootTreeView()
        {
            try
            {
                TreeView.Orientation = Orientation.Vertical;
                // Clearing first is needed because each call appends all rows again; without it
                // every redraw would duplicate the tree.
                TreeView.RemoveAllViews();

                foreach (var parentNode_ in TreeNode.Nodes)
                {
                    var parentTreeViewNode = new LinearLayout(Application.Context);
                    parentTreeViewNode.SetPadding(0, 0, 0, DataUtil.ConvertDpToPx(5));
                    parentTreeViewNode.SetGravity(GravityFlags.CenterVertical);

                    var toggleStatusImgVertical = new ImageView(Application.Context);
                    toggleStatusImgVertical.SetPadding(0, 0, DataUtil.ConvertDpToPx(6), 0);
                    var ivWidth = DataUtil.ConvertDpToPx(33);
                    toggleStatusImgVertical.LayoutParameters = new LinearLayout.LayoutParams(ivWidth, ivWidth);
                    toggleStatusImgVertical.SetImageResource(parentNode_.ToggleStatusImgByState());

                    // Since C# 5 each foreach iteration has its own loop variable, so every toggle
                    // handler expands the node of its own row.
                    toggleStatusImgVertical.Click += (object sender, EventArgs e) =>
                    {
                        ExpandNode(parentNode_);
                    };

                    parentTreeViewNode.AddView(toggleStatusImgVertical);

                    // Border
                    var borderHorizontal = new LinearLayout(Application.Context);
                    // The gray background shows through the 0.33 dp padding around the child
                    // element and forms a thin outline around each row.
                    var borderWidth = DataUtil.ConvertDpToPx(0.33);
                    borderHorizontal.SetPadding(borderWidth, borderWidth, borderWidth, borderWidth);
                    borderHorizontal.SetGravity(GravityFlags.CenterVertical);
                    borderHorizontal.SetBackgroundColor(Color.Gray);
                    var llParamsHorizontal = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                    borderHorizontal.LayoutParameters = llParamsHorizontal;

                    var elementHorizontal = new LinearLayout(Application.Context);
                    elementHorizontal.SetGravity(GravityFlags.CenterVertical);
                    // The node Id is stored as a string Tag so that the row's click handler can
                    // parse it back into a Guid and find the node in the tree.
                    elementHorizontal.Tag = parentNode_.Id.ToString();
                    elementHorizontal.SetBackgroundColor(parentNode_.NodeColor);
                    elementHorizontal.Click += SelectebleRecordViewComponent_Click;
                    var elementLlParamsHorizontal = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                    elementHorizontal.LayoutParameters = elementLlParamsHorizontal;

                    borderHorizontal.AddView(elementHorizontal);
                    parentTreeViewNode.AddView(borderHorizontal);

                    var titleTextHorizontal = new TextView(Application.Context)
                    {
                        Text = parentNode_.Name
                    };
                    var paddingPixel = DataUtil.ConvertDpToPx(3.33);
                    titleTextHorizontal.SetPadding(paddingPixel, 0, paddingPixel, 0);
                    titleTextHorizontal.SetTextSize(ComplexUnitType.Dip, 18);
                    titleTextHorizontal.SetTextColor(Color.Black);
                    titleTextHorizontal.SetSingleLine(true);
                    titleTextHorizontal.Gravity = GravityFlags.Left;
                    titleTextHorizontal.Tag = parentNode_.Id.ToString();

                    elementHorizontal.AddView(titleTextHorizontal);

                    TreeView.AddView(parentTreeViewNode);

                    // Children are drawn only for a node that is expanded and has loaded children;
                    // their container is added to the tree view as the next sibling after the
                    // parent's row, not inside it.
                    if (parentNode_.Nodes != null && parentNode_.Nodes.Count > 0 && parentNode_.Expanded)
                    {
                        // Create childs
                        LinearLayout childs = DrawChildreenTreeView(parentNode_.Nodes);
                        TreeView.AddView(childs);
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.DrawRootTreeView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Builds one vertical container of rows for a list of sibling nodes, using the same row
        /// layout as the root level, and recurses for expanded children. Each level adds 33.33 dp
        /// of left padding, so a node three levels below the root's children is indented by about
        /// 100 dp. If an exception stops the loop, the container is still returned with the rows
        /// built so far.
        /// </summary>
        private LinearLayout DrawChildreenTreeView(List<TreeNode> childreenNodes)
        {
            var childrens = new LinearLayout(Application.Context);

            try
            {
                childrens.SetPadding(DataUtil.ConvertDpToPx(33.33), 0, 0, 0);
                childrens.SetGravity(GravityFlags.CenterVertical);
                childrens.Orientation = Orientation.Vertical;

                foreach (var childNode_ in childreenNodes)
                {
                    var childTreeViewNode = new LinearLayout(Application.Context);
                    childTreeViewNode.SetPadding(0, 0, 0, DataUtil.ConvertDpToPx(5));
                    childTreeViewNode.SetGravity(GravityFlags.CenterVertical);

                    var toggleStatusImgVertical = new ImageView(Application.Context);
                    toggleStatusImgVertical.SetPadding(0, 0, DataUtil.ConvertDpToPx(6.67), 0);
                    toggleStatusImgVertical.SetImageResource(childNode_.ToggleStatusImgByState());
                    var ivWidth = DataUtil.ConvertDpToPx(33);
                    toggleStatusImgVertical.LayoutParameters = new LinearLayout.LayoutParams(ivWidth, ivWidth);

                    // Each child row's toggle image also goes through ExpandNode, so nested
                    // folders load their own children on demand.
                    toggleStatusImgVertical.Click += (object sender, EventArgs e) =>
                    {
                        ExpandNode(childNode_);
                    };

                    childTreeViewNode.AddView(toggleStatusImgVertical);

                    // Border
                    var borderHorizontal = new LinearLayout(Application.Context);
                    var borderWidth = DataUtil.ConvertDpToPx(0.33);
                    borderHorizontal.SetPadding(borderWidth, borderWidth, borderWidth, borderWidth);
                    borderHorizontal.SetGravity(GravityFlags.CenterVertical);
                    borderHorizontal.SetBackgroundColor(Color.Gray);
                    var llParamsHorizontal = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                    borderHorizontal.LayoutParameters = llParamsHorizontal;

                    var elementHorizontal = new LinearLayout(Application.Context);
                    elementHorizontal.SetGravity(GravityFlags.CenterVertical);
                    elementHorizontal.Tag = childNode_.Id.ToString();
                    elementHorizontal.SetBackgroundColor(childNode_.NodeColor);
                    elementHorizontal.Click += SelectebleRecordViewComponent_Click;
                    var elementLlParamsHorizontal = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                    elementHorizontal.LayoutParameters = elementLlParamsHorizontal;

                    borderHorizontal.AddView(elementHorizontal);
                    childTreeViewNode.AddView(borderHorizontal);

                    var titleTextHorizontal = new TextView(Application.Context)
                    {
                        Text = childNode_.Name
                    };
                    var paddingPixel = DataUtil.ConvertDpToPx(3.33);
                    titleTextHorizontal.SetPadding(paddingPixel, 0, paddingPixel, 0);
                    titleTextHorizontal.SetTextSize(ComplexUnitType.Dip, 18);
                    titleTextHorizontal.SetTextColor(Color.Black);
                    titleTextHorizontal.SetSingleLine(true);
                    titleTextHorizontal.Gravity = GravityFlags.Left;
                    titleTextHorizontal.Tag = childNode_.Id.ToString();

                    elementHorizontal.AddView(titleTextHorizontal);

                    childrens.AddView(childTreeViewNode);

                    // Nesting is recursive: every expanded descendant with loaded children gets
                    // its own indented container inside this one.
                    if (childNode_.Nodes != null && childNode_.Nodes.Count > 0 && childNode_.Expanded)
                    {
                        var childs = DrawChildreenTreeView(childNode_.Nodes);
                        childrens.AddView(childs);
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.DrawChildreen: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return childrens;
        }

        /// <summary>
        /// Toggles the node on the UI thread, then loads its children on a pool thread and redraws
        /// the whole tree. Collapsing takes the same path, but CreateChildreenNodes returns without
        /// a service call when the node already has children.
        /// </summary>
        private void ExpandNode(TreeNode treeNode)
        {
            try
            {
                treeNode.Toggle();
                treeNode.ToggleStatusImgByState();

                // Activity is captured before queueing the work, so the pool thread uses that
                // reference; the null-conditional skips the redraw when there was no activity.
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
                        var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.ExpandNode (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                    }
                });
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.ExpandNode: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Shows the task bar of the hosting MainActivity and calls UpdateTaskBarAndSetAction with
        /// null for all five arguments. The cast throws if the host is a different activity type,
        /// and that exception is reported by the catch.
        /// </summary>
        private void SetInformationArea()
        {
            try
            {
                var activity = Activity;

                if (activity != null)
                {
                    var mainActivity = (MainActivity)activity;

                    if (mainActivity != null)
                    {
                        mainActivity.SetVisibilityOnTaskBar(true);
                        mainActivity.UpdateTaskBarAndSetAction(null, null, null, null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.SetInformationArea: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        #region Event-Methoden

        #region Button-Klick

        /// <summary>
        /// Builds the popup menu from the MainMenu_Folders enum type through RS_PopupMenu; the
        /// click handler casts each item ID back to that enum.
        /// </summary>
        private void Button_Menu_FolderView_Click(object sender, EventArgs e)
        {
            try
            {
                var button = (Button)sender;
                Type mainMenuUseCase = typeof(ClientEnums.MainMenu_Folders);
                var popupMenu_Main = RS_PopupMenu.CreatePopupMenu(new PopupMenu(Activity, button), mainMenuUseCase, true);
                popupMenu_Main.MenuItemClick += ActionFolderMainPopupMenu_MenuItemClick;
                popupMenu_Main.Show();
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.Button_Menu_FolderView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        #endregion

        #region ActionFolderMainPopupMenu

        /// <summary>
        /// Dispatches a popup item: New_Folder opens a name dialog and creates a subfolder under
        /// the selected node, and Refresh_Selected_Folder reloads the selected node. Other values
        /// do nothing but close the menu.
        /// </summary>
        private void ActionFolderMainPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                var popupMenu = (PopupMenu)sender;

                ClientEnums.MainMenu_Folders? selectedMainPopupMenu = null;
                var itemId = menuItemClickEventArgs.Item.ItemId;
                // A negative ID leaves the value empty, so the method returns before reaching
                // Dismiss; any non-negative ID is cast, even one that matches no named enum value,
                // and then fails both comparisons below.
                if (itemId >= 0)
                    selectedMainPopupMenu = (ClientEnums.MainMenu_Folders)itemId;

                if (!selectedMainPopupMenu.HasValue)
                    return;

                if (selectedMainPopupMenu == ClientEnums.MainMenu_Folders.New_Folder)
                {
                    // The selected ID is captured before the dialog opens, so the folder is
                    // created under the node selected at this moment even if the selection changes
                    // while the dialog is open. Guid.Empty is treated as "nothing selected".
                    var selectedNodeID_ = TreeNode.GetSelectedObjectId();
                    if (selectedNodeID_ == Guid.Empty)
                    {
                        RS_Notification.CreateAlertNotification(
                            Activity,
                            ClientEnums.Notification_State.Warning,
                            "First select the folder please!");
                        return;
                    }

                    var inputView = RS_Input.CreateInputView(Activity);

                    var titleText = inputView.FindViewById<TextView>(Resource.Id.title_InputView);
                    titleText.Text = "New Folder";
                    var hintText = inputView.FindViewById<TextView>(Resource.Id.hint_InputView);
                    hintText.Text = "Name";
                    var inputField = inputView.FindViewById<EditText>(Resource.Id.inputField_InputView);
                    inputField.Hint = "Name...";
                    inputField.InputType = Android.Text.InputTypes.ClassText;

                    var okButton = inputView.FindViewById<Button>(Resource.Id.button_ok_InputView);
                    var cancelButton = inputView.FindViewById<Button>(Resource.Id.button_cancel_InputView);

                    var inputDialog = RS_Dialog.CreateMainDialog(Activity, inputView);

                    // The OK handler flashes the field red on empty input and keeps the dialog
                    // open; otherwise it queues the creation, then hides the keyboard and closes
                    // the dialog at once without waiting for the server.
                    okButton.Click += (cancelButtonSender, cancelButtonEventArgs) =>
                    {
                        string inputText = inputField.Text;
                        if (!String.IsNullOrEmpty(inputText))
                        {
                            ThreadPool.QueueUserWorkItem(MessageMainThread_OnStartFragment =>
                            {
                                try
                                {
                                    // Creates the folder on the server from a pool thread; a null
                                    // result ends the work without a redraw.
                                    var folder = FolderViewModel.getInstance().CreateFolder(selectedNodeID_, inputText);

                                    if (folder != null)
                                    {
                                        var selectedNode = TreeNode.FindNodeById(selectedNodeID_);
                                        if (selectedNode != null)
                                        {
                                            var folderNode = SetTreeNodeData(folder);

                                            if (folderNode != null)
                                            {
                                                // Loads the parent's children first if none are
                                                // loaded yet. For example, a parent with no loaded
                                                // children whose server list now reads [X, New] gets
                                                // both from this call, the lookup below finds New,
                                                // and the separately built node is dropped. A parent
                                                // whose children were already loaded keeps its list,
                                                // so the new node is appended below.
                                                CreateChildreenNodes(selectedNode);
                                                if (TreeNode.FindNodeById(folder.ID) == null)
                                                {
                                                    selectedNode.AddNode(folderNode);
                                                }

                                                // The redraw must run on the UI thread;
                                                // OnStartFragment finds a non-empty tree and redraws
                                                // synchronously.
                                                Activity.RunOnUiThread(() =>
                                                {
                                                    try
                                                    {
                                                        OnStartFragment();
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.ActionFolderMainPopupMenu_MenuItemClick (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                                                    }
                                                });
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.ActionFolderMainPopupMenu_MenuItemClick (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                                }
                            });

                            RS_KeyBoard.HideKeyboard(Activity, inputField);
                            inputDialog.Dismiss();
                        }
                        else
                        {
                            VisualUtil.SetEditViewBackroundFlashAnimation(Activity, inputField, Color.Red, Color.Transparent);
                        }
                    };

                    cancelButton.Click += (cancelButtonSender, cancelButtonEventArgs) =>
                    {
                        RS_KeyBoard.HideKeyboard(Activity, inputField);
                        inputDialog.Dismiss();
                    };

                    inputDialog.Show();
                    RS_KeyBoard.ShowKeyboard(Activity, inputField);
                }

                // Sets the spinner, reloads synchronously, and clears the spinner again, all on
                // the UI thread within this handler.
                if (selectedMainPopupMenu == ClientEnums.MainMenu_Folders.Refresh_Selected_Folder)
                {
                    var swipeRefreshLayout_Folders = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout_Folders_FolderView);
                    swipeRefreshLayout_Folders.Refreshing = true;
                    UpdateTreeNode();
                    swipeRefreshLayout_Folders.Refreshing = false;
                }

                // Reached after both branches; for New_Folder the input dialog is already showing
                // when the menu is closed.
                popupMenu.Dismiss();
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.ActionFolderMainPopupMenu_MenuItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        #endregion

        #region Button-Klick

        /// <summary>
        /// Same reload as the Refresh_Selected_Folder menu item: spinner on, synchronous reload of
        /// the selected node, spinner off.
        /// </summary>
        private void Button_Refresh_FolderView_Click(object sender, EventArgs e)
        {
            try
            {
                var swipeRefreshLayout_Folders = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout_Folders_FolderView);
                swipeRefreshLayout_Folders.Refreshing = true;
                UpdateTreeNode();
                swipeRefreshLayout_Folders.Refreshing = false;
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.Button_Refresh_FolderView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        #endregion

        #region Button-Klick

        /// <summary>
        /// Loads the entries of the selected folder and then opens the entries fragment. It uses
        /// the hosting MainActivity's progress dialog, not this fragment's ProgressDialog property,
        /// and shows a warning when no folder is selected.
        /// </summary>
        private void Button_Select_FolderView_Click(object sender, EventArgs e)
        {
            try
            {
                var selectedNode_ = TreeNode.GetSelectedObject();

                if (selectedNode_ != null)
                {
                    ((MainActivity)Activity).ProgressDialog.Show();

                    ThreadPool.QueueUserWorkItem(FilingThread_GetFolderEntries =>
                    {
                        try
                        {
                            // Fetches the entries on a pool thread, passing 0 as the first
                            // argument, stores them on the view model and clears the single
                            // selected entry.
                            var folderEntries = FolderViewModel.getInstance().GetMessageObjects(0, selectedNode_.Id);
                            FolderViewModel.getInstance().SelectedFolderEntries = folderEntries;
                            FolderViewModel.getInstance().SelectedFolderEntrie = null;
                        }
                        catch (Exception ex)
                        {
                            var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.Button_Select_FolderView_Click (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                        }
                        finally
                        {
                            // The finally block runs after a success and after a reported failure,
                            // so the dialog closes and navigation happens either way; after a
                            // failure SelectedFolderEntries keeps its previous value.
                            if (Activity != null)
                            {
                                Activity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        ((MainActivity)Activity).ProgressDialog.Dismiss();
                                        NavFragment.NavigateToFragment(Activity, new FolderEntriesFragment());
                                    }
                                    catch (Exception ex)
                                    {
                                        var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.Button_Select_FolderView_Click (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                                    }
                                });
                            }
                        }
                    });
                }
                else
                {
                    RS_Notification.CreateAlertNotification(
                        Activity,
                        ClientEnums.Notification_State.Warning,
                        "First select the folder, please!");
                }
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.Button_Select_FolderView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        #endregion

        #region Klick an einem selectebleRecordAddressViewComponent

        /// <summary>
        /// Handles a tap on a row: the view's Tag holds the node Id as a string, and when it parses
        /// as a Guid that node is marked Selected and the tree is redrawn through OnStartFragment.
        /// A Tag that does not parse does nothing.
        /// </summary>
        private void SelectebleRecordViewComponent_Click(object sender, EventArgs e)
        {
            try
            {
                var view = (View)sender;
                if (view != null)
                {
                    var guid = Guid.Empty;

                    if (DataUtil.GetGuidFromJavaLangObject(view.Tag, out guid))
                    {
                        var treeNode = TreeNode.FindNodeById(guid);

                        treeNode.Selected = true;

                        OnStartFragment();
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.SelectebleRecordViewComponent_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        #endregion

        #region SwipeRefreshLayouts

        /// <summary>
        /// Handles the pull-to-refresh gesture. The in-use flag drops a second refresh that arrives
        /// while one is running, and the monitor on FolderLockObject surrounds the reload. The
        /// spinner is stopped before the synchronous UpdateTreeNode call and checked again in
        /// finally.
        /// </summary>
        private void SwipeRefreshLayout_Folders_FolderView_Refresh(object sender, EventArgs tabEventArgs)
        {
            try
            {
                // The first caller sets the flag and continues; any caller that finds it already
                // set returns without touching the lock or the spinner.
                if (!SwipeRefreshLayoutInUse)
                    SwipeRefreshLayoutInUse = true;
                else
                    return;
            }
            catch (Exception exception)
            {
                // A failure in the flag check is only written to the Android log, not to the
                // exception layer, and the refresh continues.
                Android.Util.Log.Error("SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.SwipeRefreshLayout_Folders_FolderView_Refresh (SwipeRefreshLayoutInUse)",
                    exception.Message + System.Environment.NewLine + exception.StackTrace);
            }

            SwipeRefreshLayout swipeRefreshLayout_Folders = null;

            try
            {
                // Monitor locks can be re-entered on the same thread, so this does not block a
                // second entry from the UI thread.
                System.Threading.Monitor.Enter(FolderLockObject);

                swipeRefreshLayout_Folders = (SwipeRefreshLayout)sender;

                if (swipeRefreshLayout_Folders != null)
                    swipeRefreshLayout_Folders.Refreshing = false;

                UpdateTreeNode();
            }
            catch (Exception ex)
            {
                var exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Filing.FolderFragment.SwipeRefreshLayout_Folders_FolderView_Refresh: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            finally
            {
                // Clears the spinner again if it was turned back on during the reload or left on
                // after an exception.
                if (swipeRefreshLayout_Folders != null && swipeRefreshLayout_Folders.Refreshing)
                    swipeRefreshLayout_Folders.Refreshing = false;

                System.Threading.Monitor.Exit(FolderLockObject);
                // The flag is reset last, after the lock is released, so the next swipe can start
                // a new refresh.
                SwipeRefreshLayoutInUse = false;
            }
        }
        #endregion

        #endregion
    }
}
