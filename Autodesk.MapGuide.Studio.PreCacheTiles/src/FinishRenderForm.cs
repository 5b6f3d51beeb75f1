using System;
using System.Windows.Forms;

namespace Autodesk.MapGuide.Studio.PreCacheTiles {
    public partial class FinishRenderForm : Form {
        public FinishRenderForm() {
            InitializeComponent();
        }

        public FinishRenderForm(string baseLayerGroupInfo, string failCount, string mapName, string pathInfo)
            : this() {
            // "M" is the month-day pattern and "t" is short time, both in the current culture.
            // They fill {0} and {1} of RenderFinishTime.
            var date = DateTime.Now.ToString("M");
            var time = DateTime.Now.ToString("t");

            lbl_FinishTime.Text = string.Format(Strings.FinishRenderForm.RenderFinishTime, date, time);
            lbl_BaseLayerGroupInfo.Text = baseLayerGroupInfo;
            lbl_FailCount.Text = failCount;
            lbl_MapName.Text = mapName;
            lbl_PathInfo.Text = pathInfo;
        }

        private void btn_Close_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Closing this window by any means exits the whole application. Application.Exit would
        /// reach StatusForm's Environment.Exit while it holds the open forms, which under Mono
        /// deadlocks with the finalizer, so the process ends here.
        /// </summary>
        private void FinishRenderForm_FormClosing(object sender, FormClosingEventArgs e) {
            Environment.Exit(0);
        }
    }
}
