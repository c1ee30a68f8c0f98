/*
 * Builds and shows a collapsible tree of addresses, rooted at the top-level address whose ID
 * matches the selected main address's RootID. On resume, a thread-pool work item posts back to the
 * UI thread. There, CreateTreeNode turns the flat address list into TreeNode objects by following
 * ParentID links, and DrawTreeView renders them as nested LinearLayouts. Tapping a row's icons
 * toggles that node and redraws the whole tree from the root. Tapping a name finds the address by
 * the Guid stored in the TextView's Tag, stores it in the view model and swaps the main frame to
 * the address details fragment. Most methods catch their own exceptions and report them through
 * the exception layer instead of rethrowing.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.ViewModel.Client;
using SELDANOR.MobileApps.UI.Controls;
using Android.Graphics;
using SELDANOR.MobileApps.Data.Base;
using System.Threading;
using SELDANOR.MobileApps.Utils;
using Java.Util;
using SELDANOR.MobileData.DataObjects.Client;

namespace SELDANOR.MobileApps.UI.Fragments.Address
{
    public class AddressTreeViewFragment : Fragment
    {
        #region ===[ PRIVATE ]===

        /// <summary>
        /// Root of the built tree. OnResume replaces it on every resume, and the drawing and click
        /// code read it through both the field and the TreeNode property.
        /// </summary>
        TreeNode treeNode;
        LinearLayout treeView;
        /// <summary>
        /// Lazily filled from AdressesViewModel.AllAdressess on the first read of Addresses. Once
        /// it is non-null it is never reloaded, so later changes to the view model's list object
        /// are not picked up.
        /// </summary>
        List<MobileData.DataObjects.Client.Address> addresses;
        /// <summary>
        /// Cached root address. While it stays null, GetRootAddresses searches again on every
        /// access.
        /// </summary>
        MobileData.DataObjects.Client.Address rootAddresses;

        #endregion

        #region ===[ PUBLIC ]====

        public TreeNode TreeNode
        {
            get { return treeNode; }
            set { treeNode = value; }
        }

        public LinearLayout TreeView
        {
            get { return treeView; }
            set { treeView = value; }
        }

        /// <summary>
        /// Loads the list on first access. If the view model still returns null, the next access
        /// tries again.
        /// </summary>
        public List<MobileData.DataObjects.Client.Address> Addresses
        {
            get
            {
                if (addresses == null)
                {
                    addresses = AdressesViewModel.AllAdressess;
                }
                return addresses;
            }
        }

        /// <summary>
        /// Root lookup in two steps. Candidates are addresses with no parent (ParentID is
        /// Guid.Empty) whose RootID equals their own ID. Among them, the one whose ID equals the
        /// selected main address's RootID is chosen. For example, if the selected address has
        /// RootID R, the result is the parentless address with ID R. If none matches, the result is
        /// null, and both CreateTreeNode and DrawTreeView then do nothing.
        /// </summary>
        public MobileData.DataObjects.Client.Address GetRootAddresses
        {
            get
            {
                // Reading Addresses here triggers its lazy load. An empty or null list skips the
                // search and leaves the cache null.
                if (rootAddresses == null && Addresses != null && Addresses.Count > 0)
                {
                    var roots = Addresses.FindAll(
                            i =>
                                i.ParentID == Guid.Empty && i.RootID == i.ID);
                    var selectedAddressRootIDGuid = AdressesViewModel.SelectedMainAdress.RootID;
                    rootAddresses = roots.Find(
                            i =>
                                i.ID == selectedAddressRootIDGuid);
                }
                return rootAddresses;
            }
        }

        #endregion

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.OneColumnList, null);
            try
            {
                this.Activity.ActionBar.Show();
                // TreeView has to be set here before OnResume draws, because DrawTreeView clears
                // this container and adds every row to it.
                TreeView = view.FindViewById<LinearLayout>(Resource.Id.contentOneColumnList);

                RS_ActionBar.ReplaceActionTab(this.Activity.ActionBar.SelectedTab, this);
            }
            catch (Exception ex)
            {
                string exceptionMessage = $"Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressTreeViewFragment.OnCreateView: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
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
                ((MainActivity)Activity).ProgressDialog.Show();

                // The foreground UI area is switched to Default only when the service connection
                // succeeds and the service object exists.
                if (BaseSystemData.ConnectToAndroidService() && BaseSystemData.System5MobileBackroundServices != null)
                {
                    BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = ClientEnums.UI_Area.Default;
                }

                // Registers this fragment in the view model before the tree is built.
                AdressesViewModel.MainFragment = this;

                AdressesViewModel.ValidateAndAddToListOfVisitedFragments(this);

                // The work item does nothing but post back to the UI thread. Tree building and
                // drawing therefore still run on the UI thread, but only after OnResume has
                // returned and the progress dialog's Show call has been made.
                ThreadPool.QueueUserWorkItem(treeViewThread =>
                {
                    try
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Builds a fresh set of TreeNode objects on each resume. Any
                                // Expanded state set on the previous tree's nodes is not carried
                                // over.
                                TreeNode = CreateTreeNode();
                                if (TreeNode != null)
                                {
                                    // A null tree, meaning no matching root, skips drawing, but
                                    // the dialog is still dismissed on the next line.
                                    DrawTreeView();
                                }
                                ((MainActivity)Activity).ProgressDialog.Dismiss();
                            }
                            catch (Exception exception2Level)
                            {
                                string exceptionMessage = $"Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressTreeViewFragment.OnResume (RunOnUiThread): {exception2Level.Message}{Environment.NewLine}{exception2Level.StackTrace}";
                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                            }
                        });
                    }
                    catch (Exception exception1Level)
                    {
                        string exceptionMessage = $"Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressTreeViewFragment.OnResume (ThreadPool): {exception1Level.Message}{Environment.NewLine}{exception1Level.StackTrace}";
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                    }
                });
            }
            catch (Exception ex)
            {
                string exceptionMessage = $"Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressTreeViewFragment.OnResume: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        public override void OnStop()
        {
            base.OnStop();
        }

        /// <summary>
        /// Makes the activity's task bar visible and then passes null for every argument of
        /// UpdateTaskBarAndSetAction.
        /// </summary>
        private void SetInformationArea()
        {
            try
            {
                Activity activity = Activity;
                if (activity != null)
                {
                    MainActivity mainActivity = (MainActivity)activity;
                    if (mainActivity != null)
                    {
                        mainActivity.SetVisibilityOnTaskBar(true);
                        mainActivity.UpdateTaskBarAndSetAction(null, null, null, null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = $"Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressTreeViewFragment.SetInformationArea: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Replaces whatever is in the main frame layout with the given fragment, using a fade
        /// transition. A null fragment is ignored.
        /// </summary>
        private void GoToNewFragment(Fragment newFragment)
        {
            try
            {
                if (newFragment != null)
                {
                    var transaction = FragmentManager.BeginTransaction();
                    transaction.Replace(Resource.Id.mainFrameLayout, newFragment);
                    transaction.SetTransition(FragmentTransit.FragmentFade);
                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = $"Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressTreeViewFragment.GoToNewFragment: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Clears TreeView and redraws the entire tree from the root. It runs once per resume and
        /// again after every expand or collapse, so each toggle rebuilds every visible row rather
        /// than updating a single one.
        /// </summary>
        private void DrawTreeView()
        {
            try
            {
                // With no root found, TreeView is not cleared, so any rows drawn earlier stay on
                // screen.
                if (GetRootAddresses != null)
                {
                    TreeView.Orientation = Orientation.Vertical;
                    TreeView.RemoveAllViews();

                    var layoutTreeNode = new LinearLayout(Application.Context);
                    // Root row: 3dp left padding and 8dp bottom padding, before the children
                    // block.
                    layoutTreeNode.SetPadding(DataUtil.ConvertDpToPx(3), 0, 0, DataUtil.ConvertDpToPx(8));

                    var treeNodeInfo = new LinearLayout(Application.Context);
                    treeNodeInfo.SetPadding(0, 0, DataUtil.ConvertDpToPx(3), 0);

                    var imgState = new ImageView(Application.Context);
                    imgState.SetPadding(0, 0, DataUtil.ConvertDpToPx(6), 0);
                    imgState.LayoutParameters = new LinearLayout.LayoutParams(DataUtil.ConvertDpToPx(23), DataUtil.ConvertDpToPx(23));
                    // ToggleStatusImgByNodes supplies the drawable resource ID for the
                    // expand-state icon, which is sized to 23dp square.
                    imgState.SetImageResource(TreeNode.ToggleStatusImgByNodes());
                    treeNodeInfo.AddView(imgState);

                    var imgNode = new ImageView(Application.Context);
                    imgNode.SetPadding(0, 0, DataUtil.ConvertDpToPx(3), 0);
                    imgNode.SetImageResource(TreeNode.ActualImageOfNode);
                    imgNode.LayoutParameters = new LinearLayout.LayoutParams(100, 100);
                    treeNodeInfo.AddView(imgNode);

                    // Tapping the icon area toggles the root. The lambda reads the treeNode field
                    // when the tap happens, so it always acts on the current tree.
                    treeNodeInfo.Click += (sender, e) =>
                    {
                        ExpandNode(treeNode);
                    };

                    layoutTreeNode.AddView(treeNodeInfo);

                    var txtName = new TextView(Application.Context);
                    txtName.Text = TreeNode.Name;
                    txtName.SetPadding(0, 0, DataUtil.ConvertDpToPx(3), 0);
                    txtName.SetTextSize(Android.Util.ComplexUnitType.Dip, 18);
                    txtName.SetTypeface(null, TypefaceStyle.Bold);
                    txtName.SetTextColor(Color.Black);
                    txtName.SetSingleLine(true);
                    // The Tag carries the node's Guid as a string. Record_Click parses it back to
                    // find the matching address.
                    txtName.Tag = treeNode.Id.ToString();
                    txtName.Click += Record_Click;
                    layoutTreeNode.AddView(txtName);
                    TreeView.AddView(layoutTreeNode);

                    // Child rows are drawn only when the root has children and is expanded.
                    // DrawChildreen applies the same rule at every deeper level.
                    if (TreeNode.Nodes != null && TreeNode.Nodes.Count > 0 && TreeNode.Expanded)
                    {
                        LinearLayout treeViewChildren = DrawChildreen(treeNode.Nodes);
                        TreeView.AddView(treeViewChildren);
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = $"Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressTreeViewFragment.DrawTreeView: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Renders one level of sibling nodes as a vertical LinearLayout with 23dp of left padding,
        /// and recurses into each expanded child. Because each level is nested inside the previous
        /// one, indentation adds up. A grandchild row starts at 23 + 23 + 3 = 49dp from the tree's
        /// left edge: two levels of padding plus the row's own 3dp.
        /// </summary>
        private LinearLayout DrawChildreen(List<TreeNode> childreenNodes)
        {
            var treeViewChildren = new LinearLayout(Application.Context);

            try
            {
                treeViewChildren.SetPadding(DataUtil.ConvertDpToPx(23), 0, 0, DataUtil.ConvertDpToPx(8));
                treeViewChildren.Orientation = Orientation.Vertical;

                foreach (TreeNode childNode_ in childreenNodes)
                {
                    LinearLayout layoutChildTreeNode = new LinearLayout(Application.Context);
                    layoutChildTreeNode.SetPadding(DataUtil.ConvertDpToPx(3), 0, 0, 0);
                    // This row-level Tag is set, but click handling reads only the Tag on the name
                    // TextView.
                    layoutChildTreeNode.Tag = childNode_.Id.ToString();

                    var treeChildNodeInfo = new LinearLayout(Application.Context);
                    treeChildNodeInfo.SetPadding(0, 0, DataUtil.ConvertDpToPx(5), 0);

                    var imgState = new ImageView(Application.Context);
                    imgState.SetPadding(0, 0, DataUtil.ConvertDpToPx(6), 0);
                    imgState.SetImageResource(childNode_.ToggleStatusImgByNodes());
                    imgState.LayoutParameters = new LinearLayout.LayoutParams(DataUtil.ConvertDpToPx(23), DataUtil.ConvertDpToPx(23));
                    treeChildNodeInfo.AddView(imgState);

                    var imgNode = new ImageView(Application.Context);
                    imgNode.SetPadding(0, 0, DataUtil.ConvertDpToPx(3), 0);
                    imgNode.SetImageResource(childNode_.ActualImageOfNode);
                    imgNode.LayoutParameters = new LinearLayout.LayoutParams(DataUtil.ConvertDpToPx(26), DataUtil.ConvertDpToPx(26));
                    treeChildNodeInfo.AddView(imgNode);


                    // Since C# 5, each foreach iteration gets its own variable, so every row's
                    // handler toggles its own child node rather than the last one in the loop.
                    treeChildNodeInfo.Click += (sender, e) =>
                    {
                        ExpandNode(childNode_);
                    };

                    layoutChildTreeNode.AddView(treeChildNodeInfo);

                    var txtName = new TextView(Application.Context);
                    txtName.Text = childNode_.Name;
                    txtName.SetPadding(0, 0, DataUtil.ConvertDpToPx(3), 0);
                    txtName.SetTextSize(Android.Util.ComplexUnitType.Dip, 18);
                    txtName.SetTypeface(null, TypefaceStyle.Bold);
                    txtName.SetTextColor(Color.Black);
                    txtName.SetSingleLine(true);
                    txtName.Tag = childNode_.Id.ToString();
                    // The same handler as the root row. Selection works identically at every
                    // depth.
                    txtName.Click += Record_Click;

                    layoutChildTreeNode.AddView(txtName);
                    treeViewChildren.AddView(layoutChildTreeNode);
                    // Recurses only into expanded children that have nodes. The nested block is
                    // appended directly after its parent row, which keeps the display order
                    // depth-first.
                    if (childNode_.Nodes != null && childNode_.Nodes.Count > 0 && childNode_.Expanded)
                    {
                        LinearLayout treeViewChild = DrawChildreen(childNode_.Nodes);
                        treeViewChildren.AddView(treeViewChild);
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = $"Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressTreeViewFragment.DrawChildreen: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);

            }
            // If an exception occurs part-way through the loop, the partly filled layout is still
            // returned, and the caller adds it to the tree.
            return treeViewChildren;
        }

        /// <summary>
        /// The parameter hides the field of the same name, so the node toggled is the one passed
        /// in. The redraw that follows always starts from the root.
        /// </summary>
        private void ExpandNode(TreeNode treeNode)
        {
            try
            {
                treeNode.Toggle();
                treeNode.ToggleStatusImgByNodes();
                DrawTreeView();
            }
            catch (Exception ex)
            {
                string exceptionMessage = $"Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressTreeViewFragment.ExpandNode: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Opens the details view for a tapped name. The Guid string is read from the TextView's
        /// Tag and parsed. A malformed string makes the Guid constructor throw a FormatException,
        /// which the catch below reports. An empty or whitespace tag does nothing.
        /// </summary>
        private void Record_Click(object sender, EventArgs e)
        {
            try
            {

                TextView txtName = (TextView)sender;
                if (txtName != null && txtName.Tag != null)
                {
                    var addressIDString = Convert.ToString(txtName.Tag);
                    if (!string.IsNullOrWhiteSpace(addressIDString))
                    {
                        Guid id_ = new Guid(addressIDString);
                        // Looks up the address in the full cached list, not just the drawn nodes,
                        // by exact ID.
                        var address = Addresses.Find(i => i.ID == id_);
                        if (address != null)
                        {
                            // The chosen address is stored in the view model before navigating, so
                            // the details fragment can read it from there.
                            AdressesViewModel.SelectedCompanyStructureAddress = address;

                            // An existing details fragment found under its type name is reused;
                            // otherwise a new one is created. In both cases it is switched into
                            // company-structure mode before the replace.
                            var fragment = FragmentManager.FindFragmentByTag<Fragment>(nameof(AddressDetailsFragment));
                            if (fragment == null)
                            {
                                fragment = new AddressDetailsFragment();
                            }
                            ((AddressDetailsFragment)fragment).IsCompanyStructureMode = true;
                            GoToNewFragment(fragment);

                        }
                        else
                        {
                            // Reached when the tag parses to a Guid but no address in the list has
                            // that ID.
                            Toast.MakeText(Application.Context, "No such record!", ToastLength.Long).Show();
                        }

                    }
                }
            }
            catch (Exception foerEx)
            {
                string exceptionMessage = $"Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressTreeViewFragment.Record_Click: {foerEx.Message}{Environment.NewLine}{foerEx.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Builds the whole tree eagerly: the root first, then every descendant, regardless of
        /// expand state. It returns null when no root address is found or when building the root
        /// throws.
        /// </summary>
        private TreeNode CreateTreeNode()
        {
            TreeNode rootNode = null;

            try
            {
                if (GetRootAddresses != null)
                {
                    rootNode = SetTreeNodeData(GetRootAddresses);

                    CreateChildreenNodes(rootNode);

                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = $"Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressTreeViewFragment.CreateTreeNode: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return rootNode;
        }

        /// <summary>
        /// Depth-first construction. Each child's entire subtree is built before that child is
        /// attached to its parent. For example, with a root R, an address A whose parent is R, and
        /// an address B whose parent is A, R gets child A, and A gets child B before it is added to
        /// R. The ParentID links must form a tree, because a chain that loops back on itself would
        /// recurse without end. If an exception occurs, the remaining siblings at that level are
        /// skipped, and the exception is reported here.
        /// </summary>
        private void CreateChildreenNodes(TreeNode parentNode)
        {
            try
            {
                var childreenNodes = GetChildreen(parentNode.Id);

                if (childreenNodes != null && childreenNodes.Count > 0)
                {

                    foreach (var child_ in childreenNodes)
                    {
                        TreeNode childNode = SetTreeNodeData(child_);
                        CreateChildreenNodes(childNode);
                        parentNode.AddNode(childNode);
                    }
                }

            }
            catch (Exception ex)
            {
                string exceptionMessage = $"Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressTreeViewFragment.CreateChildreenNodes: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Finds direct children only, by matching ParentID against the given node ID. FindAll
        /// returns an empty list when nothing matches. The result is null only if the lookup itself
        /// throws.
        /// </summary>
        private List<MobileData.DataObjects.Client.Address> GetChildreen(Guid parentId)
        {
            List<MobileData.DataObjects.Client.Address> childreenNodes = null;

            try
            {
                childreenNodes = Addresses.FindAll(i => i.ParentID == parentId);
            }
            catch (Exception ex)
            {
                string exceptionMessage = $"Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressTreeViewFragment.GetChildreen: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return childreenNodes;
        }

        /// <summary>
        /// Maps one address to a TreeNode. It copies the ID and a tag, marks the node for sorting,
        /// and picks a display name and icon by AddrType. Types 0 and 1 use Name; types 2 and 3 use
        /// LastName; type 4 uses the form "LastName, FirstName", with the icon chosen by Gender.
        /// Any other AddrType value gets no name or icon assigned here.
        /// </summary>
        private TreeNode SetTreeNodeData(MobileData.DataObjects.Client.Address address)
        {
            TreeNode treeNode_ = null;

            try
            {
                treeNode_ = new TreeNode(string.Empty);
                treeNode_.Id = address.ID;
                treeNode_.Tag = DataUtil.GetTagForTreeView(address);
                treeNode_.IsSortNode = true;

                if (address.AddrType == 0)
                {//Address.SingleAddress
                    treeNode_.Name = address.Name;
                    treeNode_.SelectedImageOfNode = Resource.Drawable.Home;
                }
                else if (address.AddrType == 1)
                {//Address.Organizational
                    treeNode_.Name = address.Name;
                    treeNode_.SelectedImageOfNode = Resource.Drawable.BranchIcon;
                }
                else if (address.AddrType == 2)
                {//Address.Job
                    treeNode_.Name = address.LastName;
                    treeNode_.SelectedImageOfNode = Resource.Drawable.ProjectIcon;
                }
                else if (address.AddrType == 3)
                {//Address.Position
                    treeNode_.SelectedImageOfNode = Resource.Drawable.PositionIcon;
                    treeNode_.Name = address.LastName;
                }
                else if (address.AddrType == 4)
                {//Address.Client
                    // A Gender value other than 0, 1 or 2 leaves SelectedImageOfNode unset, but
                    // the name is still assigned below.
                    switch (address.Gender)
                    {
                        case 0: //male
                            {
                                treeNode_.SelectedImageOfNode = Resource.Drawable.PersonMaleIcon;
                                break;
                            }
                        case 1: //female
                            {
                                treeNode_.SelectedImageOfNode = Resource.Drawable.PersonFemaleIcon;
                                break;
                            }
                        case 2: //neutral
                            {
                                treeNode_.SelectedImageOfNode = Resource.Drawable.PersonNeutralIcon;
                                break;
                            }
                    }
                    treeNode_.Name = address.LastName + ", " + address.FirstName;
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = $"Error in SELDANOR.MobileApps.UI.Fragments.Address.AddressTreeViewFragment.SetTreeNodeData: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            // If an exception occurs after construction, the partly filled node is returned. The
            // caller still builds its children and adds it to the tree.
            return treeNode_;
        }
    }
}
