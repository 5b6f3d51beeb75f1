/*
 * Builds a single window that stacks a coordinate system picker, a details-view layer list and a
 * two-level tree, then runs it as the application's main form. The constructor sets up each
 * control in turn. It fills the layer list through AddLayer and gives the tree image lists made by
 * BlankImages. All three controls are added to the form last. Two handlers update values later: a
 * picker button click and a tree checked-status change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.MapGuide.Studio.SpatialContextUI;

namespace SpatialContextUIExample
{
    /// <summary>
    /// One window with a CSPicker, a WMSListView with an auto-hide column and a colour column, and
    /// a TreeGrid with a two-level tree.
    /// </summary>
    public class ExampleForm : Form
    {
        public CSPicker Picker = new CSPicker();
        public WMSListView Layers = new WMSListView();
        public TreeGrid Tree = new TreeGrid();
        public TreeGridNode TreeRoot = new TreeGridNode();

        public ExampleForm()
        {
            Text = "SpatialContextUI example";
            ClientSize = new Size(640, 480);

            Picker.SetBounds(10, 10, 300, 24);
            Picker.Value = "LL84";
            Picker.ToolTip = "Choose a coordinate system";
            // The handler assigns a fixed value, so every click leaves the picker at the same
            // second system instead of toggling back to the first.
            Picker.Button.Click += delegate { Picker.Value = "WGS84.PseudoMercator"; };

            Layers.SetBounds(10, 45, 620, 190);
            Layers.View = View.Details;
            Layers.FullRowSelect = true;
            Layers.Columns.Add(new ColumnHeaderEx { Text = "Layer", Width = 150, HasAutoHideColumn = true });
            // Zero width and the Hide status start this column hidden, yet each item still carries
            // its style text as the second sub-item.
            Layers.Columns.Add(new ColumnHeaderEx { Text = "Style", Width = 0, Status = (int)ColumnHeaderEx.ColumnStatus.Hide });
            Layers.Columns.Add(new ColumnHeaderEx { Text = "Colour", Width = 150, IsColorColumn = true });
            AddLayer("Roads", "default", "Red", Color.Red);
            AddLayer("Rivers", "thin", "Blue", Color.Blue);
            Layers.SetColumnImage();

            Tree.SetBounds(10, 245, 620, 225);
            Tree.View = View.Details;
            Tree.Columns.Add(new ColumnHeaderEx { Text = "Node", Width = 300 });
            // Two blank 16×16 images for the tree and three for the check boxes, all made by
            // BlankImages.
            Tree.TreeImageList = BlankImages(2);
            Tree.CheckBoxImageList = BlankImages(3);
            ListViewGroup group = new ListViewGroup("Layers");
            Tree.Groups.Add(group);
            TreeRoot.Text = "Base map";
            TreeRoot.Group = group;
            // Level is set by hand on every node below the root: 1 for each child and 2 for each
            // child's style node. All nodes share one group, so i = 2 yields "Layer 2" with a
            // single child "Layer 2 style".
            for (int i = 1; i <= 2; i++)
            {
                TreeGridNode child = new TreeGridNode { Text = "Layer " + i, Level = 1, Group = group };
                child.Children.Add(new TreeGridNode { Text = "Layer " + i + " style", Level = 2, Group = group });
                TreeRoot.Children.Add(child);
            }
            Tree.AddRoot(TreeRoot);
            Tree.OnCheckedStatusChanged += delegate(object sender, TreeGridNode node)
            {
                // Text is the form's title, because the anonymous method captures the form; with
                // two nodes checked it reads "2 checked".
                Text = Tree.CheckedNodes.Count + " checked";
            };

            Controls.AddRange(new Control[] { Picker, Layers, Tree });
        }

        void AddLayer(string name, string style, string colourName, Color colour)
        {
            // The sub-item texts follow the column order added above (Layer, Style, Colour), so
            // they must be reordered if the columns are.
            ListViewItem item = new ListViewItem(new string[] { name, style, colourName });
            // The Tag carries the actual Color next to its display name in the Colour column.
            item.Tag = new WMSLayerItem { Name = name, ItemColor = colour };
            Layers.Items.Add(item);
        }

        static ImageList BlankImages(int count)
        {
            ImageList images = new ImageList();
            for (int i = 0; i < count; i++)
                images.Images.Add(new Bitmap(16, 16));
            return images;
        }

        /// <summary>
        /// Windows Forms needs the UI thread in a single-threaded apartment for COM-based features
        /// such as the clipboard and common dialogs.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new ExampleForm());
        }
    }
}
