/*
 * Adds auto-hide columns to a list view. Hovering a cell in a column marked HasAutoHideColumn
 * widens the hidden column after it to at least 120 pixels, and moving onto another column shrinks
 * it back to zero. Clicking the header of the expanded column pins it so it stays open, and
 * clicking it again hides it. _CurrentUnhideColumnIndex holds the one expanded column and
 * ColumnHeaderEx.Status holds each column's state; the mouse, click and drawing handlers all share
 * both. Every column must be a ColumnHeaderEx, and colour columns draw a swatch from the row's
 * WMSLayerItem tag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

namespace Autodesk.MapGuide.Studio.SpatialContextUI
{
    /// <summary>
    /// The implements of the WMS list view
    /// </summary>
    public partial class WMSListView : ListViewEx
    {
        /// <summary>
        /// Index of the column expanded by hover or pinned, or -1 when there is none.
        /// </summary>
        private int _CurrentUnhideColumnIndex;
        private ImageList imageListHideColumn;

        /// <summary>
        /// Construction
        /// </summary>
        public WMSListView()
            : base()
        {
            this.OwnerDraw = true;
            this.DoubleBuffered = true;

            _CurrentUnhideColumnIndex = -1;
            imageListHideColumn = new ImageList();
        }

        /// <summary>
        /// Set the image of the column head, indecates the status of the column (Hide or UnHide or Pinned )
        /// </summary>
        public void SetColumnImage()
        {
            foreach (ColumnHeaderEx column in Columns)
            {
                if (column.HasAutoHideColumn)
                {
                    // The image goes on the column after each auto-hide column. Image 1 is the one
                    // OnColumnClick uses for unpinned columns, and 0 is used for pinned ones.
                    setColumnImage(column.Index + 1, 1);
                }
            }
        }

        /// <summary>
        /// Exapand the hide column if the mouse moves to the subitem of that column
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            ListViewHitTestInfo hSubItem;
            int subItemIndex;
            Rectangle bounds;

            ColumnHeaderEx column=null;
            ColumnHeaderEx nextColumn=null;
            ColumnHeaderEx preColumn=null;

            hSubItem = this.HitTest(e.X, e.Y);
            if (hSubItem.Item == null)
            {
                return;
            }
            subItemIndex = -1;

            // Find the subitem being hovered over
            bounds = Rectangle.Empty;
            // Every sub item is tested and a later match overwrites an earlier one, so the last
            // containing cell wins. If none matches, the index stays -1 and nothing changes.
            for (int i = 0; i < hSubItem.Item.SubItems.Count; i++)
            {
                bounds = this.GetSubItemBounds(hSubItem.Item, i);
                if (bounds.Contains(e.X, e.Y))
                {
                    subItemIndex = i;
                }

            }
            if (subItemIndex != -1)
            {
                // Sub items beyond the column count have no header to act on.
                if (subItemIndex < this.Columns.Count)
                {

                    column = (ColumnHeaderEx)this.Columns[subItemIndex];

                    if (column.HasAutoHideColumn == true || column.Index == _CurrentUnhideColumnIndex)
                    {
                        // Hovering the column that is already expanded changes nothing.
                        if (column.Index == _CurrentUnhideColumnIndex)
                        {

                        }
                        else
                        {
                            // The column after an auto-hide column is the one it reveals, so an
                            // auto-hide column needs a column after it.
                            nextColumn = (ColumnHeaderEx)this.Columns[subItemIndex + 1];
                            if (nextColumn.Status == (int)ColumnHeaderEx.ColumnStatus.Hide)
                            {
                                // A column still expanded by hover is hidden first, so only one
                                // column is expanded at a time.
                                if (_CurrentUnhideColumnIndex != -1)
                                {
                                    preColumn = (ColumnHeaderEx)this.Columns[_CurrentUnhideColumnIndex];
                                    if (preColumn.Status == (int)ColumnHeaderEx.ColumnStatus.UnHide)
                                    {
                                        preColumn.Width = 0;
                                        preColumn.Status = (int)ColumnHeaderEx.ColumnStatus.Hide;
                                    }
                                }

                                // Grows in steps of 5 until the width is at least 120: from 0 it
                                // takes 24 steps to reach 120, and from 3 it ends at 123. A width
                                // already at 120 or more stays unchanged.
                                while (nextColumn.Width < 120)
                                {
                                    nextColumn.Width += 5;
                                }

                                nextColumn.Status = (int)ColumnHeaderEx.ColumnStatus.UnHide;
                                _CurrentUnhideColumnIndex = nextColumn.Index;

                            }

                        }
                    }
                    else if (_CurrentUnhideColumnIndex != -1)
                    {
                        preColumn = (ColumnHeaderEx)this.Columns[_CurrentUnhideColumnIndex];

                        // A pinned column keeps its width and stays the current index when the
                        // mouse moves elsewhere.
                        if (preColumn.Status == (int)ColumnHeaderEx.ColumnStatus.UnHide)
                        {
                            // Shrinks by 5, with the last step taking just the remainder: 12
                            // becomes 7, then 2, then 0.
                            while (preColumn.Width > 0)
                            {
                                if (preColumn.Width - 5 < 0)
                                {
                                    preColumn.Width -= preColumn.Width;
                                }
                                else
                                {
                                    preColumn.Width -= 5;
                                }
                            }

                            preColumn.Status = (int)ColumnHeaderEx.ColumnStatus.Hide;
                            _CurrentUnhideColumnIndex = -1;
                        }

                    }

                }

            }
            // base.OnMouseMove runs only when the hit test found an item.
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Call back function when the mouse click the column.
        /// It will expand or shrink the column that just clicked.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            ColumnHeaderEx column = null;

            // Only the header of the currently expanded column reacts; clicks on other headers do
            // nothing.
            if (_CurrentUnhideColumnIndex == e.Column)
            {
                column = (ColumnHeaderEx)this.Columns[e.Column];

                if (column.Status != (int)ColumnHeaderEx.ColumnStatus.Pinned)
                {
                    // Pinning turns the column's cells white at once rather than waiting for the
                    // next paint.
                    column.Status = (int)ColumnHeaderEx.ColumnStatus.Pinned;
                    setColumnImage(e.Column, 0);

                    foreach (ListViewItem item in Items)
                    {
                        item.SubItems[e.Column].BackColor = Color.White;
                    }

                }
                else
                {
                    // A second click on a pinned column unpins and hides it, shrinking it to zero
                    // in steps of 5 and clearing the current index.
                    setColumnImage(e.Column, 1);
                    if (column.Status != (int)ColumnHeaderEx.ColumnStatus.Hide)
                    {
                        while (column.Width > 0)
                        {
                            if (column.Width - 5 < 0)
                            {
                                column.Width -= column.Width;
                            }
                            else
                            {
                                column.Width -= 5;
                            }
                        }

                        column.Status = (int)ColumnHeaderEx.ColumnStatus.Hide;
                        _CurrentUnhideColumnIndex = -1;
                    }
                }
            }

        }

        /// <summary>
        /// Call back function if need to draw the column head of the list view by ourself.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            // Headers are drawn by the system, including their column images.
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        /// <summary>
        /// Call back function if need to draw the subitem of the list view by ourself
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {

            ColumnHeaderEx chCurrent = null;
            Graphics graphics = null;
            Rectangle drawRect;


            // A colour column with an empty cell also falls back to default drawing; only
            // non-empty colour cells get a swatch.
            if (!(((ColumnHeaderEx)Columns[e.ColumnIndex]).IsColorColumn) || e.SubItem.Text == string.Empty)
            {
                e.DrawDefault = true;
            }
            else
            {
                e.DrawBackground();

                if ((e.ItemState & ListViewItemStates.Selected) != 0)
                {   // if the item was selected draw color highlighted
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                }
                graphics = e.Graphics;

                // The row's Tag must be a WMSLayerItem here, or the cast throws.
                Color color = ((WMSLayerItem)(e.Item.Tag)).ItemColor;
                drawRect = e.Bounds;

                // The swatch sits 2 pixels in from the cell's corner, 20 wide and 4 shorter than
                // the cell, with the text 25 pixels right of its left edge. For example, bounds
                // (100, 10, 80, 17) give a swatch at (102, 12, 20, 13) and text at x 127.
                drawRect.Offset(2, 2);
                drawRect.Width = 20;
                drawRect.Height -= 4;

                graphics.DrawRectangle(Pens.Black, drawRect);
                using (SolidBrush swatch = new SolidBrush(color))
                graphics.FillRectangle(
                   swatch, drawRect
                );
                using (SolidBrush text = new SolidBrush(ForeColor))
                graphics.DrawString(
                     e.SubItem.Text, Font, text,
                     drawRect.Left + 25f, e.Bounds.Top
                );

            }
            chCurrent = (ColumnHeaderEx)this.Columns[e.ColumnIndex];


            // Non-empty cells in hidden or hover-expanded columns are shaded light gray, and
            // pinned columns go back to white. Setting a sub item's colour repaints the list, so
            // it is set only when it changes; otherwise the list repaints without end.
            if (chCurrent.Status == (int)ColumnHeaderEx.ColumnStatus.Hide || chCurrent.Status == (int)ColumnHeaderEx.ColumnStatus.UnHide)
            {
                if (e.SubItem.Text != string.Empty)
                {
                    Color backColor = Color.LightGray;

                    if (e.SubItem.BackColor != backColor)
                        e.SubItem.BackColor = backColor;
                }
            }

            if (chCurrent.Status == (int)ColumnHeaderEx.ColumnStatus.Pinned)
            {
                Color backColor = Color.White;
                if (e.SubItem.BackColor != backColor)
                    e.SubItem.BackColor = backColor;
            }
            base.OnDrawSubItem(e);
        }
    }

    /// <summary>
    /// Orders list items by their current Index for TreeGrid.SortGroupItemsByIndex; Array.Sort
    /// calls only Compare.
    /// </summary>
    internal class ListViewItemIndexComparer : IComparer
    {
        public virtual int Compare(Object x, Object y)
        {
            // A negative result puts x first: indexes 3 and 7 give -4.
            return ((ListViewItem)x).Index - ((ListViewItem)y).Index;
        }

        /// <summary>
        /// These overloads take ListViewItem and are not part of IComparer.
        /// </summary>
        public virtual bool Equals(ListViewItem x, ListViewItem y)
        {
            return x.Equals(y);
        }

        public virtual int GetHashCode(ListViewItem obj)
        {
            return obj.GetHashCode();
        }
    }


}
