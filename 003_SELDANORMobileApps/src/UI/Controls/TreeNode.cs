/*
 * Models one node of an in-memory tree with a parent link, an ordered child list, and display
 * state (image numbers, colour, expand flag, selection) used to draw it. Selection is kept single
 * per tree: setting Selected to true climbs to the root, clears every node, and then marks this
 * one. The search methods walk the subtree depth-first in pre-order and return the first match.
 * ExpandAll, CollapseAll and UnselectAll touch every node below the starting one. GetFullName
 * builds a slash-separated path by recursing upward through named ancestors. Most methods catch
 * their own exceptions and report them through the shared exception layer instead of throwing.
 */
using Android.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using SELDANOR.MobileApps.Data.Base;

namespace SELDANOR.MobileApps.UI.Controls
{
    public class TreeNode
    {
        private string name = String.Empty;
        private string fullName = String.Empty;
        private string tag = String.Empty;
        private Guid id = Guid.Empty;
        /// <summary>
        /// Set by AddNode. Remove does not clear it, so a removed node still points at its former
        /// parent.
        /// </summary>
        private TreeNode parent;
        /// <summary>
        /// Children in display order. SortNode assigns a new sorted list rather than reordering
        /// this one, so references to the old list keep the old order.
        /// </summary>
        private List<TreeNode> nodes = new List<TreeNode>();
        /// <summary>
        /// Set by callers independently of Nodes; only ToggleStatusImgByState reads it.
        /// </summary>
        private bool hasChildreen;
        /// <summary>
        /// Zero means unset for the three image fields; the getters below fill in fallbacks.
        /// </summary>
        private int actualImageOfNode;
        private int selectedImageOfNode;
        private int unSelectedImageOfNode;
        private bool selected;
        /// <summary>
        /// Default values returned by the two toggle-status methods for a parent node in the
        /// expanded and collapsed state. Callers may override them through the properties.
        /// </summary>
        private int toggleExpandetImageOfNode = 2131165486;
        private int toggleNotExpandetImageOfNode = 2131165524;
        private Color nodeColor = Color.White;
        /// <summary>
        /// New nodes start expanded unless the two-argument constructor passes false.
        /// </summary>
        private bool expanded = true;
        /// <summary>
        /// When true, AddNode re-sorts the children by Tag after every insertion.
        /// </summary>
        private bool isSortNode = false;

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public string FullName
        {
            get { return this.fullName; }
            set { this.fullName = value; }
        }

        public Guid Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public TreeNode Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }

        public List<TreeNode> Nodes
        {
            get { return this.nodes; }
            set { this.nodes = value; }
        }

        public bool HasChildreen
        {
            get { return this.hasChildreen; }
            set { this.hasChildreen = value; }
        }

        public int ActualImageOfNode
        {
            // Falls back along the chain actual, then unselected, then selected, and writes the
            // fallback into the field. Example: SelectedImageOfNode is 5 and the other two are 0;
            // reading this returns 5 and stores 5 in both fields. A later change of
            // SelectedImageOfNode to 7 then leaves the unselected and actual values at 5.
            get
            {
                if (this.actualImageOfNode == 0)
                    this.actualImageOfNode = this.UnSelectedImageOfNode;
                return this.actualImageOfNode;
            }
            set
            {
                this.actualImageOfNode = value;
            }
        }

        public int SelectedImageOfNode
        {
            get { return this.selectedImageOfNode; }
            set
            {
                this.selectedImageOfNode = value;                
            }
        }

        public int UnSelectedImageOfNode
        {
            get
            {
                // Caches the selected value on first read, so this stays fixed even if
                // SelectedImageOfNode changes afterwards.
                if (this.unSelectedImageOfNode == 0)
                    this.unSelectedImageOfNode = this.SelectedImageOfNode;
                return this.unSelectedImageOfNode;
            }
            set
            {
                this.unSelectedImageOfNode = value;
            }
        }

        public bool Selected
        {
            get { return this.selected; }
            // Selecting clears every node in the whole tree, this one included, through
            // UnselectAll, which resets each node's image and colour. Only after that does this
            // node get the selected image and highlight colour. Deselecting touches only this
            // node.
            set
            {
                try
                {
                    if (value == true)
                    {
                        TreeNode rootNode = this;
                        while (rootNode.Parent != null)
                            rootNode = rootNode.Parent;
                        rootNode.UnselectAll();
                        this.ActualImageOfNode = this.SelectedImageOfNode;
                        this.NodeColor = Color.LightGray;
                    }
                    else
                    {
                        this.ActualImageOfNode = this.UnSelectedImageOfNode;
                        this.NodeColor = Color.White;
                    }
                }
                catch (Exception exc)
                {
                    string error = "Error in SELDANOR.MobileApps.UI.Controls.TreeNode.FolderFragment.TreeNode: "
                      + exc.Message + Environment.NewLine + exc.StackTrace;
                   BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
                }

                // This assignment must come after UnselectAll, which set this node's flag to
                // false. It also runs if the try block failed.
                this.selected = value;
            }
        }

        public int ToggleExpandetImageOfNode
        {
            get { return this.toggleExpandetImageOfNode; }
            set { this.toggleExpandetImageOfNode = value; }
        }

        public int ToggleNotExpandetImageOfNode
        {
            get { return this.toggleNotExpandetImageOfNode; }
            set { this.toggleNotExpandetImageOfNode = value; }
        }

        public Color NodeColor
        {
            get { return this.nodeColor; }
            set
            {
                this.nodeColor = value;
            }
        }

        public bool Expanded
        {
            get { return this.expanded; }
            set
            {
                this.expanded = value;            }
        }

        public string Tag
        {
            get { return this.tag; }
            set { this.tag = value; }
        }

        public bool IsSortNode
        {
            get { return this.isSortNode; }
            set { this.isSortNode = value; }
        }

        public TreeNode(string name)
        {
            this.Name = name;
        }

        public TreeNode(string name, bool expanded)
        {
            this.Name = name;
            this.Expanded = expanded;
        }

        /// <summary>
        /// Returns the path from the top named ancestor down to this node, prefixed with a double
        /// slash. Example: for root A with child B and grandchild C, calling this on C gives B/C,
        /// then A/B/C, and A has no parent, so the result is //A/B/C. On a root alone the result is
        /// //A.
        /// </summary>
        public string GetFullName()
        {
            string name = this.Name;

            try
            {
                if (Parent != null && !String.IsNullOrEmpty(Parent.Name))
                {
                    name = Parent.Name + "/" + name;
                    // The overload continues upward, carrying the path built so far.
                    name = Parent.GetFullName(name);
                }
                else
                {
                    // Reached when there is no parent or the parent's name is empty.
                    name = "//" + name;
                }
            }
            catch (Exception exc)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.TreeNode.FolderFragment.TreeNode.GetFullName: "
                 + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }

            return name;
        }

        /// <summary>
        /// Recursive step in which name is the partial path below this node. It prepends the
        /// parent's name and hands off to the parent. It stops at the first ancestor whose name is
        /// empty, so names above that ancestor never appear in the path.
        /// </summary>
        public string GetFullName(string name)
        {
            try
            {
                if (Parent != null && !String.IsNullOrEmpty(Parent.Name))
                {
                    name = Parent.Name + "/" + name;
                    name = Parent.GetFullName(name);
                }
                else
                {
                    name = "//" + name;
                }
            }
            catch (Exception exc)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.TreeNode.FolderFragment.TreeNode.GetFullName: "
                 + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }

            return name;
        }

        public void Toggle()
        {
            this.Expanded = !this.Expanded;
        }
        
        /// <summary>
        /// Links the child to this node and appends it, then re-sorts if IsSortNode is set. The
        /// child is not removed from any earlier parent's list. A null argument throws inside the
        /// try and is reported.
        /// </summary>
        public void AddNode(TreeNode newNode)
        {
            try
            {
                newNode.Parent = this;
                this.Nodes.Add(newNode);
                if (this.isSortNode)
                    this.SortNode();
            }
            catch (Exception exc)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.TreeNode.FolderFragment.TreeNode.AddNode: "
                 + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        /// <summary>
        /// Only detaches this node from its parent's list, matching it by reference. A root node is
        /// left as is.
        /// </summary>
        public void Remove()
        {
            try
            {
                if (this.parent != null)
                    this.Parent.Nodes.Remove(this);
            }
            catch (Exception exc)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.TreeNode.FolderFragment.TreeNode.Remove: "
                 + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        /// <summary>
        /// Sets the flag on this node and then recursively on every descendant.
        /// </summary>
        public void ExpandAll()
        {
            try
            {
                this.Expanded = true;
                foreach (TreeNode treeNode in this.Nodes)
                {
                    treeNode.ExpandAll();
                }
            }
            catch (Exception exc)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.TreeNode.FolderFragment.TreeNode.ExpandAll: "
                 + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        public void CollapseAll()
        {
            try
            {
                this.Expanded = false;
                foreach (TreeNode treeNode in this.Nodes)
                {
                    treeNode.CollapseAll();
                }
            }
            catch (Exception exc)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.TreeNode.FolderFragment.TreeNode.CollapseAll: "
                 + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        /// <summary>
        /// Goes through the Selected setter, so each node's image and colour are reset along with
        /// the flag.
        /// </summary>
        public void UnselectAll()
        {
            try
            {
                this.Selected = false;
                foreach (TreeNode treeNode in this.Nodes)
                {
                    treeNode.UnselectAll();
                }
            }
            catch (Exception exc)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.TreeNode.FolderFragment.TreeNode.UnselectAll: "
                 + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        /// <summary>
        /// Searches this node first and then each child subtree in list order, returning the first
        /// selected node's Id. Guid.Empty means nothing is selected. A selected node whose Id is
        /// Guid.Empty also looks like no match to the caller's loop, so the search moves on to
        /// later siblings.
        /// </summary>
        public Guid GetSelectedObjectId()
        {
            Guid selectedObjectId = Guid.Empty;
            try
            {
                if (this.Selected == true)
                {
                    selectedObjectId = this.Id;
                }
                else
                {
                    foreach (TreeNode node in this.Nodes)
                    {
                        Guid id = node.GetSelectedObjectId();

                        if (id != Guid.Empty)
                        {
                            selectedObjectId = id;
                            break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.TreeNode.FolderFragment.TreeNode.GetSelectedObjectId: "
                + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }

            return selectedObjectId;
        }

        /// <summary>
        /// Same pre-order search as GetSelectedObjectId, but returns the node itself, or null when
        /// nothing is selected.
        /// </summary>
        public TreeNode GetSelectedObject()
        {
            TreeNode selectedNode = null;

            try
            {
                if (this.Selected == true)
                {
                    selectedNode = this;
                }
                else
                {
                    foreach (TreeNode node in this.Nodes)
                    {
                        TreeNode foundNode = node.GetSelectedObject();

                        if (foundNode != null)
                        {
                            selectedNode = foundNode;
                            break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.TreeNode.FolderFragment.TreeNode.GetSelectedObject: "
                 + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }

            return selectedNode;
        }

        /// <summary>
        /// Returns the first node in pre-order whose Id equals id, or null. Because Id defaults to
        /// Guid.Empty, searching for Guid.Empty returns the first node whose Id was never set,
        /// often the node this is called on.
        /// </summary>
        public TreeNode FindNodeById(Guid id)
        {
            TreeNode findNode = null;
            try
            {
                if (this.Id == id)
                {
                    findNode = this;
                }
                else
                {
                    foreach (TreeNode node in this.Nodes)
                    {
                        TreeNode foundNode = node.FindNodeById(id);

                        if (foundNode != null)
                        {
                            findNode = foundNode;
                            break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.TreeNode.FolderFragment.TreeNode.FindNodeById: "
                 + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }

            return findNode;
        }

        /// <summary>
        /// Chooses the expanded or collapsed value from the actual child count. A node with no
        /// children gets the fixed default below, whatever its Expanded flag.
        /// </summary>
        public int ToggleStatusImgByNodes()
        {
            int imageId = 2131165507;

            try
            {
                if (this.Nodes.Count > 0)
                {
                    if (this.Expanded == true)
                        imageId = this.ToggleExpandetImageOfNode;
                    else
                        imageId = this.ToggleNotExpandetImageOfNode;
                }
            }
            catch (Exception exc)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.TreeNode.FolderFragment.TreeNode.ToggleStatusImgByNodes: "
                 + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }

            return imageId;
        }

        /// <summary>
        /// Same choice as ToggleStatusImgByNodes, but driven by the HasChildreen flag instead of
        /// Nodes.Count. The two methods can disagree when the flag and the list do not match.
        /// </summary>
        public int ToggleStatusImgByState()
        {
            int imageId = 2131165507;

            try
            {
                if (this.HasChildreen == true)
                {
                    if (this.Expanded == true)
                        imageId = this.ToggleExpandetImageOfNode;
                    else
                        imageId = this.ToggleNotExpandetImageOfNode;
                }
            }
            catch (Exception exc)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.TreeNode.FolderFragment.TreeNode.ToggleStatusImgByState: "
                 + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }

            return imageId;
        }

        /// <summary>
        /// Sorts only the direct children, by Tag, with the default string comparer. OrderBy is
        /// stable, so children with equal Tags keep their insertion order. Grandchildren are not
        /// re-sorted.
        /// </summary>
        public void SortNode()
        {
            try
            {
                if (this.Nodes.Count > 0)
                    this.Nodes = this.Nodes.OrderBy(node => node.Tag).ToList<TreeNode>();
            }
            catch (Exception exc)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.TreeNode.FolderFragment.TreeNode.SortNode: "
                 + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }
    }
}
