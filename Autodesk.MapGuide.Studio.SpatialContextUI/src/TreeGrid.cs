using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;


namespace Autodesk.MapGuide.Studio.SpatialContextUI
{
    /// <summary>
    /// The implement of the tree grid.
    /// </summary>
    public class TreeGrid : WMSListView
    {
        /// <summary>
        /// Root is replaced by ClearRoot, but AddRoot does not read it; the rows come only from the
        /// node passed to AddRoot.
        /// </summary>
        public TreeGridNode Root;

        public delegate void CheckedStatusChanged(object sender, TreeGridNode e);
        public event CheckedStatusChanged OnCheckedStatusChanged;

        private int _colorColumnIndex;

        /// <summary>
        /// Construction
        /// </summary>
        public TreeGrid()
            : base()
        {
            Root = new TreeGridNode();
            _colorColumnIndex = -1;
            this.OwnerDraw = true;
            this.DoubleBuffered = true;
            
        }

        public ImageList TreeImageList
        {
            get
            {
                return StateImageList;
            }
            set
            {
                StateImageList = value;
            }
        }

        public ImageList CheckBoxImageList
        {
            get
            {
                return SmallImageList;
            }
            set
            {
                SmallImageList = value;
            }
        }

        public int ColorColumnIndex
        {
            get
            {
                return _colorColumnIndex;
            }
            set
            {
                _colorColumnIndex = value;
            }
        }

        /// <summary>
        /// Adds the node and all its descendants as rows in depth-first order and marks parents as
        /// expanded. It does not clear IsCollapsed, so the flag must already be false for Collapse
        /// to work.
        /// </summary>
        public void AddRoot(TreeGridNode root)
        {
            if (root != null)
            {
                if (root.IsCheckBoxDisabled)
                    root.ImageIndex = (int)TreeGridNode.CheckStatus.Disabled;
                else
                    root.ImageIndex = (int)TreeGridNode.CheckStatus.UnChecked;

                if (root.Children.Count > 0)
                    root.StateImageIndex = (int)TreeGridNode.NodeStatus.Expanded;

                root.IndentCount = root.Level;
                this.Items.Add(root);

                foreach (TreeGridNode node in root.Children)
                {
                    AddRoot(node);
                }
            }
        }

        public void ClearRoot()
        {
            Root = new TreeGridNode();
            // Removes every row, so no node stays shown or checked in the control.
            Items.Clear();
        }

        /// <summary>
        /// Builds a new list on each call. Every item must be a TreeGridNode, and only rows that
        /// are currently in the list are included, so collapsed children are skipped.
        /// </summary>
        public List<TreeGridNode> CheckedNodes
        {
            get
            {
                IEnumerator selectNodes = null;
                TreeGridNode selectNode = null;
                List<TreeGridNode> checkNodes = null;

                checkNodes = new List<TreeGridNode>();

                selectNodes = this.Items.GetEnumerator();
                while (selectNodes.MoveNext())
                {
                    selectNode = (TreeGridNode)selectNodes.Current;

                    if (selectNode.IsChecked)
                        checkNodes.Add(selectNode);

                }

                return checkNodes;
            }
        }

        /// <summary>
        /// Sort the items of the specific group by ListViewItem's Index property.
        /// </summary>
        /// <param name="group"></param>
        public static void SortGroupItemsByIndex(ListViewGroup group)
        {
            ListViewItem[] groupItems;
            ListViewItem groupListViewItem = null;


            // Copy the items in the group to an array.
            groupItems = new ListViewItem[group.Items.Count];
            // The items are copied first, because removing them from the group below would change
            // the collection while it is being read.
            for (int i = 0; i < group.Items.Count; i++)
            {
                groupItems[i] = group.Items[i];
            }

            // Sort the array using the IComparer implementation ListViewItemIndexComparer.
            Array.Sort(groupItems, new ListViewItemIndexComparer());

            // Remove the items in the group, so they can be readded in the correct order.
            while (group.Items.Count > 0)
            {
                groupListViewItem = group.Items[0];
                // Setting Group to null already removes the item from the group. The RemoveAt call
                // only runs if the item is still there, which keeps the loop from removing a
                // second item.
                groupListViewItem.Group = null;
                if (group.Items.Count > 0)
                {
                    group.Items.RemoveAt(0);
                }
            }

            // Copy the items, in order, back to the group.
            foreach (ListViewItem groupItem in groupItems)
            {
                group.Items.Add(groupItem);
            }
        }

        /// <summary>
        /// Overide the mousedown event. Capture the mouse down event to handle the tree node event.
        /// Such as "Click the checkbox", "Expand the node.". For the checkbox click event, we will call
        /// the OnCheckedStatusChanged event if attached to this control.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            ListViewHitTestInfo hitTest = null;

            TreeGridNode treeNode = null;


            hitTest = this.HitTest(e.X, e.Y);
            if (hitTest.Item == null)
            {
                return;
            }

            treeNode = (TreeGridNode)hitTest.Item;

                // Clicks only act on the first column, where the state and check box images are
                // drawn. Other columns do not reach base.OnMouseDown.
                if (hitTest.Item.SubItems[0] == hitTest.SubItem)
                {
                    if (hitTest.Location == ListViewHitTestLocations.StateImage)
                    {
                        if (treeNode.IsCollapsed)
                            treeNode.Expand();
                        else
                            treeNode.Collapse();

                        hitTest.Item.Focused = true;
                    }
                    else if (hitTest.Location == ListViewHitTestLocations.Image)
                    {
                        if (!treeNode.IsCheckBoxDisabled)
                        {
                            // The event fires only when the check state actually changes.
                            treeNode.CheckNode(!treeNode.IsChecked);

                            if (OnCheckedStatusChanged != null)
                                OnCheckedStatusChanged(this, treeNode);
                        }
                    }
                    base.OnMouseDown(e);
                }
        }

        /// <summary>
        /// Capture the Space key & Left & Right key to perform its default tree node operation.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            IEnumerator selectNodes = null;
            TreeGridNode selectNode = null;
            TreeGridNode focusedNode = null;

            base.OnKeyDown(e);
            if (this.SelectedItems.Count > 0)
            {
                // Left and Right act on the last selected item, not on all of them.
                focusedNode = (TreeGridNode)SelectedItems[SelectedItems.Count - 1];

                switch (e.KeyValue)
                {
                    // Space key.
                    case (int)Keys.Space:
                        selectNodes = this.SelectedItems.GetEnumerator();

                        while (selectNodes.MoveNext())
                        {
                            selectNode = (TreeGridNode)selectNodes.Current;

                            // Space toggles every selected node. For disabled nodes CheckNode does
                            // nothing, but the event is still raised.
                            selectNode.CheckNode(!selectNode.IsChecked);

                            if (OnCheckedStatusChanged != null)
                                OnCheckedStatusChanged(this, selectNode);

                        }
                        break;

                    // Left Key
                    case (int)Keys.Left:
                        focusedNode.Collapse();
                        break;

                    // Right Key
                    case (int)Keys.Right:
                        focusedNode.Expand();
                        break;
                }
            }
        }

        /// <summary>
        /// Capture the double click event. If the mouse is checkbox then
        /// check the node. Call the OnCheckedStatusChanged event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            TreeGridNode treeNode = null;
            ListViewHitTestInfo hitTest = null;
            hitTest = this.HitTest(e.X, e.Y);

            // A double click on the expand glyph is ignored, so it does not also toggle the check
            // box.
            if (hitTest.Location == ListViewHitTestLocations.StateImage)
            {
                return;
            }

            // An empty area gives no item and nothing to check.
            if (hitTest.Item == null)
            {
                return;
            }

            treeNode = (TreeGridNode)hitTest.Item;

            if (MouseButtons.Left == e.Button)
            {
                if (!treeNode.IsCheckBoxDisabled)
                {
                    treeNode.CheckNode(!treeNode.IsChecked);

                    if (OnCheckedStatusChanged != null)
                        OnCheckedStatusChanged(this, treeNode);
                }
            }
            base.OnMouseDoubleClick(e);
        }
    }
}
