/*
 * Tests the spatial context controls on a real, shown 640×480 form. The controls are a coordinate
 * system picker, a list view whose columns hide, expand on hover, pin on a header click and draw
 * colour swatches, and a tree grid that lays nodes out as indented list rows. Raise finds a
 * protected handler by name and argument type through reflection and invokes it, feeding mouse,
 * key and drawing events in directly without real input. MouseAt aims 2 pixels inside a subitem's
 * left edge, at mid-height. Each test adds its control to the shared form, which Dispose releases.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.MapGuide.Studio.SpatialContextUI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The part 004 controls hosted on a shown form, as the example hosts them; the mouse and key
    /// handlers are called as Windows Forms calls them.
    /// </summary>
    public class SpatialContextUITests : IDisposable
    {
        readonly Form form = new Form { ClientSize = new Size(640, 480) };

        public void Dispose()
        {
            form.Dispose();
        }

        static void Raise(Control control, string handler, EventArgs e)
        {
            // Matches a non-public instance method whose parameter is exactly the argument's
            // runtime type; with no match, method is null and Invoke throws.
            MethodInfo method = control.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { e.GetType() }, null);
            method.Invoke(control, new object[] { e });
        }

        static MouseEventArgs MouseAt(ListView view, ListViewItem item, int subItem, MouseButtons button = MouseButtons.None)
        {
            Rectangle bounds = item.SubItems[subItem].Bounds;
            // Two pixels in from the cell's left edge and halfway down, so the point falls inside
            // that subitem.
            return new MouseEventArgs(button, 1, bounds.Left + 2, bounds.Top + bounds.Height / 2, 0);
        }

        /// <summary>
        /// Columns are a trigger flagged HasAutoHideColumn, a hidden Style column of the given
        /// width, and a colour column; the row's tag carries red for the swatch.
        /// </summary>
        WMSListView ShowLayers(int hiddenWidth)
        {
            WMSListView layers = new WMSListView { View = View.Details, Bounds = new Rectangle(0, 0, 600, 200) };
            layers.Columns.Add(new ColumnHeaderEx { Text = "Layer", Width = 150, HasAutoHideColumn = true });
            layers.Columns.Add(new ColumnHeaderEx { Text = "Style", Width = hiddenWidth, Status = (int)ColumnHeaderEx.ColumnStatus.Hide });
            layers.Columns.Add(new ColumnHeaderEx { Text = "Colour", Width = 150, IsColorColumn = true });
            ListViewItem item = new ListViewItem(new string[] { "Roads", "default", "Red" });
            item.Tag = new WMSLayerItem { ItemColor = Color.Red };
            layers.Items.Add(item);
            form.Controls.Add(layers);
            form.Show();
            layers.SetColumnImage();
            return layers;
        }

        [Fact]
        public void CSPickerRoundTripsValueAndToolTipAndPassesTheClickOn()
        {
            // The picker exposes its button, so clicks are counted on it directly. Value and
            // ToolTip read back what was set, and the caption is three dots.
            CSPicker picker = new CSPicker();
            form.Controls.Add(picker);
            form.Show();
            int clicks = 0;
            picker.Button.Click += delegate { clicks++; };

            picker.Value = "LL84";
            picker.ToolTip = "Pick one";
            picker.Button.PerformClick();

            Assert.Equal("LL84", picker.Value);
            Assert.Equal("Pick one", picker.ToolTip);
            Assert.Equal(1, clicks);
            Assert.Equal("...", picker.Button.Text);
        }

        [Fact]
        public void HoverExpandsTheHiddenColumnAndAnotherColumnShrinksItToExactlyZero()
        {
            // Style starts at width 3. Hovering the trigger adds 120 (3 + 120 = 123) and marks it
            // UnHide; hovering another column brings it back to exactly 0 and Hide.
            WMSListView layers = ShowLayers(3);
            ListViewItem row = layers.Items[0];
            ColumnHeaderEx hidden = (ColumnHeaderEx)layers.Columns[1];

            Raise(layers, "OnMouseMove", MouseAt(layers, row, 0));
            Assert.Equal(123, hidden.Width);
            Assert.Equal((int)ColumnHeaderEx.ColumnStatus.UnHide, hidden.Status);

            Raise(layers, "OnMouseMove", MouseAt(layers, row, 2));
            Assert.Equal(0, hidden.Width);
            Assert.Equal((int)ColumnHeaderEx.ColumnStatus.Hide, hidden.Status);

            // Straight from one expanded column onto another trigger: only the new one stays open.
            layers.Columns.Add(new ColumnHeaderEx { Text = "Source", Width = 100, HasAutoHideColumn = true });
            ColumnHeaderEx format = new ColumnHeaderEx { Text = "Format", Width = 0, Status = (int)ColumnHeaderEx.ColumnStatus.Hide };
            layers.Columns.Add(format);
            row.SubItems.Add("wms");
            row.SubItems.Add("png");
            // Source, the new trigger, sits at index 3 and Format at index 4. Hovering column 0
            // opens Style first, so moving to 3 has to close it.
            Raise(layers, "OnMouseMove", MouseAt(layers, row, 0));
            Raise(layers, "OnMouseMove", MouseAt(layers, row, 3));
            Assert.Equal(0, hidden.Width);
            Assert.Equal((int)ColumnHeaderEx.ColumnStatus.Hide, hidden.Status);
            Assert.Equal((int)ColumnHeaderEx.ColumnStatus.UnHide, format.Status);
        }

        [Fact]
        public void ClickingTheExpandedHeaderPinsItThenHidesIt()
        {
            // Width 0 here, so the expanded and pinned width is exactly 120.
            WMSListView layers = ShowLayers(0);
            ColumnHeaderEx hidden = (ColumnHeaderEx)layers.Columns[1];
            Raise(layers, "OnMouseMove", MouseAt(layers, layers.Items[0], 0));

            // A click on the expanded header pins it at its width and paints its cell white; a
            // second click returns it to Hide at width 0.
            Raise(layers, "OnColumnClick", new ColumnClickEventArgs(1));
            Assert.Equal((int)ColumnHeaderEx.ColumnStatus.Pinned, hidden.Status);
            Assert.Equal(120, hidden.Width);
            Assert.Equal(Color.White, layers.Items[0].SubItems[1].BackColor);

            Raise(layers, "OnColumnClick", new ColumnClickEventArgs(1));
            Assert.Equal((int)ColumnHeaderEx.ColumnStatus.Hide, hidden.Status);
            Assert.Equal(0, hidden.Width);

            // Only the hover-expanded column answers a click.
            Raise(layers, "OnColumnClick", new ColumnClickEventArgs(1));
            Assert.Equal((int)ColumnHeaderEx.ColumnStatus.Hide, hidden.Status);
        }

        [Fact]
        public void ColourColumnDrawsTheSwatchAndHiddenCellsTurnGray()
        {
            WMSListView layers = ShowLayers(0);
            ListViewItem row = layers.Items[0];
            using (Bitmap bitmap = new Bitmap(200, 40))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                Rectangle cell = new Rectangle(0, 0, 150, 20);
                // The colour cell is painted from the row tag's ItemColor, so a pixel near the
                // top-left of the 150×20 cell reads red.
                Raise(layers, "OnDrawSubItem", new DrawListViewSubItemEventArgs(graphics, cell, row, row.SubItems[2], 0, 2, layers.Columns[2], 0));
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(10, 10).ToArgb());

                // Drawing a cell of a hidden column sets its back colour to light gray.
                Raise(layers, "OnDrawSubItem", new DrawListViewSubItemEventArgs(graphics, cell, row, row.SubItems[1], 0, 1, layers.Columns[1], 0));
                Assert.Equal(Color.LightGray, row.SubItems[1].BackColor);
            }
        }

        TreeGrid ShowTree(TreeGridNode root)
        {
            TreeGrid tree = new TreeGrid { View = View.Details, Bounds = new Rectangle(0, 0, 600, 300), CheckBoxImageList = new ImageList() };
            tree.CheckBoxImageList.Images.Add(new Bitmap(16, 16));
            tree.Columns.Add(new ColumnHeaderEx { Text = "Node", Width = 300 });
            ListViewGroup group = new ListViewGroup("Layers");
            tree.Groups.Add(group);
            // Every node down to the grandchildren is put in the one group before AddRoot; a later
            // assertion compares the group's items with the list.
            foreach (TreeGridNode node in new[] { root }.Concat(root.Children).Concat(root.Children.SelectMany(c => c.Children)))
                node.Group = group;
            tree.AddRoot(root);
            form.Controls.Add(tree);
            form.Show();
            return tree;
        }

        static TreeGridNode TwoLevelTree()
        {
            TreeGridNode root = new TreeGridNode { Text = "root" };
            for (int i = 1; i <= 2; i++)
            {
                TreeGridNode child = new TreeGridNode { Text = "c" + i, Level = 1 };
                child.Children.Add(new TreeGridNode { Text = "c" + i + ".1", Level = 2 });
                root.Children.Add(child);
            }
            return root;
        }

        static string Rows(TreeGrid tree)
        {
            // Each row becomes Text:IndentCount, comma-joined, so order and depth show in one
            // string.
            return string.Join(",", tree.Items.Cast<ListViewItem>().Select(i => i.Text + ":" + i.IndentCount));
        }

        [Fact]
        public void TreeGridAddsIndentedRowsAndCollapsesAndExpandsInTreeOrder()
        {
            TreeGridNode root = TwoLevelTree();
            TreeGrid tree = ShowTree(root);
            // Rows follow depth-first tree order, with indent equal to Level.
            Assert.Equal("root:0,c1:1,c1.1:2,c2:1,c2.1:2", Rows(tree));

            root.Children[0].Selected = true;
            // Left on the selected c1 collapses it, removing its child's row and setting the
            // Collapsed state image.
            Raise(tree, "OnKeyDown", new KeyEventArgs(Keys.Left));
            Assert.Equal("root:0,c1:1,c2:1,c2.1:2", Rows(tree));
            Assert.Equal((int)TreeGridNode.NodeStatus.Collapsed, root.Children[0].StateImageIndex);

            // Collapsing the root hides all descendants; expanding it restores only the nodes that
            // were open, so c1 stays collapsed.
            root.Collapse();
            Assert.Equal("root:0", Rows(tree));
            root.Expand();
            Assert.Equal("root:0,c1:1,c2:1,c2.1:2", Rows(tree));
            // After the rebuild, the group's items match the list in the same order.
            Assert.Equal(tree.Items.Cast<ListViewItem>().Select(i => i.Text), tree.Groups[0].Items.Cast<ListViewItem>().Select(i => i.Text));

            root.Children[0].Selected = true;
            // Right on the selected c1 expands it again, restoring c1.1 just under it.
            Raise(tree, "OnKeyDown", new KeyEventArgs(Keys.Right));
            Assert.Equal("root:0,c1:1,c1.1:2,c2:1,c2.1:2", Rows(tree));
        }

        [Fact]
        public void ChecksToggleAndRaiseTheEventButADisabledNodeIgnoresThem()
        {
            TreeGridNode root = TwoLevelTree();
            root.Children[1].IsCheckBoxDisabled = true;
            TreeGrid tree = ShowTree(root);
            int raised = 0;
            tree.OnCheckedStatusChanged += delegate { raised++; };

            // A left double-click on a row toggles its check and sets the Checked image.
            Raise(tree, "OnMouseDoubleClick", MouseAt(tree, root.Children[0], 0, MouseButtons.Left));
            Assert.True(root.Children[0].IsChecked);
            Assert.Equal((int)TreeGridNode.CheckStatus.Checked, root.Children[0].ImageIndex);

            root.Selected = true;
            Raise(tree, "OnKeyDown", new KeyEventArgs(Keys.Space));
            // Space toggles the selected root; CheckedNodes lists checked nodes in tree order.
            Assert.Equal(new[] { "root", "c1" }, tree.CheckedNodes.Select(n => n.Text));

            Rectangle checkBox = root.Children[0].GetBounds(ItemBoundsPortion.Icon);
            // A press on the icon area of c1 unticks it, leaving only root.
            Raise(tree, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, checkBox.X + checkBox.Width / 2, checkBox.Y + checkBox.Height / 2, 0));
            Assert.Equal(new[] { "root" }, tree.CheckedNodes.Select(n => n.Text));

            // The disabled node ignores the double-click and keeps the Disabled image. The count
            // stays at 3 (double-click, Space, icon press), so it raised nothing.
            Raise(tree, "OnMouseDoubleClick", MouseAt(tree, root.Children[1], 0, MouseButtons.Left));
            Assert.False(root.Children[1].IsChecked);
            Assert.Equal((int)TreeGridNode.CheckStatus.Disabled, root.Children[1].ImageIndex);
            Assert.Equal(3, raised);

            // A double-click near the bottom of the 300-pixel-high grid hits no row, so no event
            // is raised.
            Raise(tree, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 10, 290, 0));
            Assert.Equal(3, raised);

            // ClearRoot leaves a Root with no children rather than a null Root.
            tree.ClearRoot();
            Assert.Empty(tree.Root.Children);
        }
    }
}
