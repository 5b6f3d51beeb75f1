namespace Autodesk.MapGuide.Studio.PreCacheTiles
{
	partial class StatusForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusForm));
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.progressBar_TileCount = new System.Windows.Forms.ProgressBar();
            this.lbl_TileCounter = new System.Windows.Forms.Label();
            this.lbl_EstimationTimeInfo = new System.Windows.Forms.Label();
            this.lbl_FailCount = new System.Windows.Forms.Label();
            this.lbl_FailcountTitle = new System.Windows.Forms.Label();
            this.lbl_EstimationTimeTitle = new System.Windows.Forms.Label();
            this.lbl_Map = new System.Windows.Forms.Label();
            this.lbl_Path = new System.Windows.Forms.Label();
            this.lbl_PathInfo = new System.Windows.Forms.Label();
            this.lbl_MapName = new System.Windows.Forms.Label();
            this.lbl_BaseLayerGroupInfo = new System.Windows.Forms.Label();
            this.panel_pathInfo = new System.Windows.Forms.Panel();
            this.panel_pathInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_Cancel
            // 
            resources.ApplyResources(this.btn_Cancel, "btn_Cancel");
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // progressBar_TileCount
            // 
            resources.ApplyResources(this.progressBar_TileCount, "progressBar_TileCount");
            this.progressBar_TileCount.Maximum = 10000;
            this.progressBar_TileCount.Name = "progressBar_TileCount";
            // 
            // lbl_TileCounter
            // 
            resources.ApplyResources(this.lbl_TileCounter, "lbl_TileCounter");
            this.lbl_TileCounter.Name = "lbl_TileCounter";
            // 
            // lbl_EstimationTimeInfo
            // 
            resources.ApplyResources(this.lbl_EstimationTimeInfo, "lbl_EstimationTimeInfo");
            this.lbl_EstimationTimeInfo.Name = "lbl_EstimationTimeInfo";
            // 
            // lbl_FailCount
            // 
            resources.ApplyResources(this.lbl_FailCount, "lbl_FailCount");
            this.lbl_FailCount.Name = "lbl_FailCount";
            // 
            // lbl_FailcountTitle
            // 
            resources.ApplyResources(this.lbl_FailcountTitle, "lbl_FailcountTitle");
            this.lbl_FailcountTitle.Name = "lbl_FailcountTitle";
            // 
            // lbl_EstimationTimeTitle
            // 
            resources.ApplyResources(this.lbl_EstimationTimeTitle, "lbl_EstimationTimeTitle");
            this.lbl_EstimationTimeTitle.Name = "lbl_EstimationTimeTitle";
            // 
            // lbl_Map
            // 
            resources.ApplyResources(this.lbl_Map, "lbl_Map");
            this.lbl_Map.Name = "lbl_Map";
            // 
            // lbl_Path
            // 
            resources.ApplyResources(this.lbl_Path, "lbl_Path");
            this.lbl_Path.Name = "lbl_Path";
            // 
            // lbl_PathInfo
            // 
            resources.ApplyResources(this.lbl_PathInfo, "lbl_PathInfo");
            this.lbl_PathInfo.Name = "lbl_PathInfo";
            // 
            // lbl_MapName
            // 
            resources.ApplyResources(this.lbl_MapName, "lbl_MapName");
            this.lbl_MapName.Name = "lbl_MapName";
            // 
            // lbl_BaseLayerGroupInfo
            // 
            resources.ApplyResources(this.lbl_BaseLayerGroupInfo, "lbl_BaseLayerGroupInfo");
            this.lbl_BaseLayerGroupInfo.Name = "lbl_BaseLayerGroupInfo";
            // 
            // panel_pathInfo
            // 
            this.panel_pathInfo.Controls.Add(this.lbl_PathInfo);
            resources.ApplyResources(this.panel_pathInfo, "panel_pathInfo");
            this.panel_pathInfo.Name = "panel_pathInfo";
            // 
            // StatusForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel_pathInfo);
            this.Controls.Add(this.lbl_BaseLayerGroupInfo);
            this.Controls.Add(this.lbl_MapName);
            this.Controls.Add(this.lbl_Path);
            this.Controls.Add(this.lbl_Map);
            this.Controls.Add(this.lbl_EstimationTimeTitle);
            this.Controls.Add(this.lbl_FailcountTitle);
            this.Controls.Add(this.lbl_FailCount);
            this.Controls.Add(this.lbl_EstimationTimeInfo);
            this.Controls.Add(this.lbl_TileCounter);
            this.Controls.Add(this.progressBar_TileCount);
            this.Controls.Add(this.btn_Cancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StatusForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.StatusForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StatusForm_FormClosing);
            this.panel_pathInfo.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.ProgressBar progressBar_TileCount;
        private System.Windows.Forms.Label lbl_TileCounter;
        private System.Windows.Forms.Label lbl_EstimationTimeInfo;
        private System.Windows.Forms.Label lbl_FailCount;
        private System.Windows.Forms.Label lbl_FailcountTitle;
        private System.Windows.Forms.Label lbl_EstimationTimeTitle;
        private System.Windows.Forms.Label lbl_Map;
        private System.Windows.Forms.Label lbl_Path;
        private System.Windows.Forms.Label lbl_PathInfo;
        private System.Windows.Forms.Label lbl_MapName;
        private System.Windows.Forms.Label lbl_BaseLayerGroupInfo;
        private System.Windows.Forms.Panel panel_pathInfo;
	}
}
