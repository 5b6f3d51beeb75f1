/*
 * Turns a list view row into a tree node for TreeGrid. Each node keeps its child nodes, and
 * expanding or collapsing inserts or removes the rows of its visible descendants directly below it
 * in the owning list. Each node's IsCollapsed flag survives when its ancestors collapse, so
 * re-expanding restores the subtree as it was. CheckStatus and NodeStatus values are used as
 * ImageIndex and StateImageIndex to pick the check box and expander pictures from the list's image
 * lists. Expand and Collapse cast ListView to TreeGrid, so the node must already be in a
 * TreeGrid's items.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.MapGuide.Studio.SpatialContextUI
{
    /// <summary>
    /// A TreeGridNode is a list view item disguised to represent a tree node
    /// The TreeGridNode register an event handler to BeforeExpand to load the sub
    /// category of the current node.
    /// </summary>
    public class TreeGridNode : ListViewItem
    {
        /// <summary>
        /// The list of the current tree node
        /// </summary>
        public List<TreeGridNode> Children;

        private int _Level;
        private bool _IsCollapsed;
        private bool _IsChecked;
        private bool _IsCheckBoxDisabled;
        Color _ColorSubItemValue;

        /// <summary>
        /// These values double as ImageIndex positions in the check box image list, so that list
        /// must hold the unchecked, checked and disabled pictures in that order.
        /// </summary>
        public enum CheckStatus
        {
            Disabled = 2,
            Checked = 1,
            UnChecked = 0
        }

        /// <summary>
        /// Used as StateImageIndex positions: index 0 for collapsed and 1 for expanded.
        /// </summary>
        public enum NodeStatus
        {
            Expanded = 1,
            Collapsed = 0
        }

        /// <summary>
        /// Initialize a TreeGridNode object.
        /// </summary>
        public TreeGridNode()
        {
            this.Children = new List<TreeGridNode>();
            // IsCollapsed stays false, so a new node counts as expanded, which matches
            // TreeGrid.AddRoot adding every descendant row.
            this.IsChecked = false;
        }

        /// <summary>
        /// Check the current node's check box or not. And set the correct image index.
        /// </summary>
        /// <param name="value">The Boolean value indecate whether to check the node or not.</param>
        public void CheckNode(Boolean value)
        {
            // A disabled node ignores the request, so its flag and image never change through this
            // method. Setting IsChecked directly changes the flag without changing the image.
            if (!IsCheckBoxDisabled)
            {
                this.IsChecked = value;
                if (value)
                {
                    this.ImageIndex = (int)TreeGridNode.CheckStatus.Checked;
                }
                else
                {
                    this.ImageIndex = (int)TreeGridNode.CheckStatus.UnChecked;
                }
            }
        }

        public void Collapse()
        {
            TreeGrid tGrid = null;

            // Children are removed after their own visible descendants. For example, if A has an
            // expanded child B holding C, then C is removed first and then B.
            if (!this.IsCollapsed)
            {
                foreach (TreeGridNode node in Children)
                {
                    tGrid = (TreeGrid)(ListView);

                    node.collapseInternal();
                    tGrid.Items.Remove(node);
                }
                this.IsCollapsed = true;
                this.setTreeNodeStatus();
            }
        }


        public void Expand()
        {
            TreeGridNode preNode;
            TreeGrid tGrid = null;

            if (this.IsCollapsed)
            {
                preNode = this;
                tGrid = (TreeGrid)(ListView);

                foreach (TreeGridNode node in Children)
                {
                    node.Group = this.Group;

                    // expandInternal returns the last row of the child's shown subtree, so the
                    // next sibling goes right after it. For example, if A has children B
                    // (expanded, with child C) and D, then B goes at A.Index + 1, C after B and D
                    // after C, giving A, B, C, D.
                    tGrid.Items.Insert(preNode.Index + 1, node);

                    preNode = node.expandInternal();
                }
                // Re-adds the group's items in list order so that the new rows sit in the group in
                // the same order. The node must belong to a group here.
                TreeGrid.SortGroupItemsByIndex(this.Group);

                this.EnsureVisible();

                this.IsCollapsed = false;
                this.setTreeNodeStatus();
            }
        }

        private void collapseInternal()
        {
            TreeGrid tGrid = null;

            if (!this.IsCollapsed)
            {
                foreach (TreeGridNode node in Children)
                {
                    tGrid = (TreeGrid)(ListView);

                    node.Group = this.Group;

                    node.collapseInternal();

                    tGrid.Items.Remove(node);
                }
            }
        }

        private TreeGridNode expandInternal()
        {
            TreeGridNode preNode;
            TreeGrid tGrid = null;

            preNode = this;

            // A collapsed child shows none of its descendants, so it returns itself as the last
            // inserted row.
            if (!this.IsCollapsed)
            {
                foreach (TreeGridNode node in Children)
                {
                    tGrid = (TreeGrid)(ListView);

                    node.Group = this.Group;

                    tGrid.Items.Insert(preNode.Index + 1, node);

                    preNode = node.expandInternal();
                }
            }

            return preNode;
        }

        private void setTreeNodeStatus()
        {
            // Leaf nodes get no expander image.
            if (Children.Count > 0)
            {
                if (this.IsCollapsed)
                    this.StateImageIndex = (int)TreeGridNode.NodeStatus.Collapsed;
                else
                    this.StateImageIndex = (int)TreeGridNode.NodeStatus.Expanded;
            }
        }


        public int Level
        {
            get
            {
                return _Level;
            }
            set
            {
                _Level = value;
            }
        }

        public Boolean IsCollapsed
        {
            get
            {
                return _IsCollapsed;
            }
            set
            {
                _IsCollapsed = value;
            }
        }

        public Boolean IsChecked
        {
            get
            {
                return _IsChecked;
            }
            set
            {
                _IsChecked = value;
            }
        }

        public Boolean IsCheckBoxDisabled
        {
            get
            {
                return _IsCheckBoxDisabled;
            }
            set
            {
                _IsCheckBoxDisabled = value;
            }
        }

        public Color ColorSubItemValue
        {
            get
            {
                return _ColorSubItemValue;
            }
            set
            {
                _ColorSubItemValue = value;
            }
        }
    }
}
