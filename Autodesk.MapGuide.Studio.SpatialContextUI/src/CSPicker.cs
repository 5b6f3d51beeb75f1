/*
 * Builds a picker from a read-only text box that fills the control and a 30-pixel "..." button
 * docked to its right. Value reads and writes the text box, and ToolTip applies to the button
 * only. The button itself is exposed because the control handles no clicks on it.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.MapGuide.Studio.SpatialContextUI
{
    public class CSPicker : Control
    {
        public CSPicker()
        {
            // This stays false until both children are added, and if any step throws, the finally
            // block releases the half-built control. It calls base.Dispose rather than Dispose
            // because the override would touch _tip, which may still be null.
            bool created = false;
            try
            {
                _txt = new TextBox();
                _txt.ReadOnly = true;
                _txt.Dock = DockStyle.Fill;
                this.Width = _txt.Width + 30;
                this.Height = _txt.Height;

                _btn = new Button();
                _btn.Text = "...";
                _btn.Width = 30;
                _btn.Dock = DockStyle.Right;

                _tip = new ToolTip();

                // The fill text box is added first, so the right-docked button is laid out before
                // it and the text box takes the remaining width.
                this.Controls.Add(_txt);
                this.Controls.Add(_btn);
                created = true;
            }
            finally
            {
                if (!created)
                    base.Dispose(true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The tooltip is a component, not a child control, so it is disposed here.
            if (disposing)
                _tip.Dispose();
            base.Dispose(disposing);
        }

        public string ToolTip
        {
            get
            {
                return _tip.GetToolTip(_btn);
            }
            set
            {
                _tip.SetToolTip(_btn, value);
            }
        }

        public string Value
        {
            get
            {
                return _txt.Text;
            }
            set
            {
                _txt.Text = value;
            }
        }

        public Button Button
        {
            get
            {
                return _btn;
            }
        }

        TextBox _txt;
        Button _btn;
        ToolTip _tip;
    }
}
