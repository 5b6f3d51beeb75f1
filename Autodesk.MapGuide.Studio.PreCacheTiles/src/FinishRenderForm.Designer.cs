using System.Drawing;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.MapGuide.Studio.PreCacheTiles
{
	public partial class FinishRenderForm : Form
	{
		#region Fields

		private IContainer components = null;
		private Label lbl_SuccessMessage;
		private PictureBox picture_Right;
		private Button btn_Close;
		private Label lbl_FinishTime;
		private Panel panel_pathInfo;
		private Label lbl_PathInfo;
		private Label lbl_BaseLayerGroupInfo;
		private Label lbl_MapName;
		private Label lbl_Path;
		private Label lbl_Map;
		private Label lbl_FailcountTitle;
		private Label lbl_FailCount;

		#endregion Fields

		#region Methods

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinishRenderForm));
			this.lbl_SuccessMessage = new System.Windows.Forms.Label();
			this.picture_Right = new System.Windows.Forms.PictureBox();
			this.btn_Close = new System.Windows.Forms.Button();
			this.lbl_FinishTime = new System.Windows.Forms.Label();
			this.panel_pathInfo = new System.Windows.Forms.Panel();
			this.lbl_PathInfo = new System.Windows.Forms.Label();
			this.lbl_BaseLayerGroupInfo = new System.Windows.Forms.Label();
			this.lbl_MapName = new System.Windows.Forms.Label();
			this.lbl_Path = new System.Windows.Forms.Label();
			this.lbl_Map = new System.Windows.Forms.Label();
			this.lbl_FailcountTitle = new System.Windows.Forms.Label();
			this.lbl_FailCount = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.picture_Right)).BeginInit();
			this.panel_pathInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// lbl_SuccessMessage
			// 
			resources.ApplyResources(this.lbl_SuccessMessage, "lbl_SuccessMessage");
			this.lbl_SuccessMessage.ForeColor = System.Drawing.Color.DimGray;
			this.lbl_SuccessMessage.Name = "lbl_SuccessMessage";
			// 
			// picture_Right
			// 
			resources.ApplyResources(this.picture_Right, "picture_Right");
			this.picture_Right.Name = "picture_Right";
			this.picture_Right.TabStop = false;
			// 
			// btn_Close
			// 
			resources.ApplyResources(this.btn_Close, "btn_Close");
			this.btn_Close.Name = "btn_Close";
			this.btn_Close.UseVisualStyleBackColor = true;
			this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
			// 
			// lbl_FinishTime
			// 
			resources.ApplyResources(this.lbl_FinishTime, "lbl_FinishTime");
			this.lbl_FinishTime.Name = "lbl_FinishTime";
			// 
			// panel_pathInfo
			// 
			this.panel_pathInfo.Controls.Add(this.lbl_PathInfo);
			resources.ApplyResources(this.panel_pathInfo, "panel_pathInfo");
			this.panel_pathInfo.Name = "panel_pathInfo";
			// 
			// lbl_PathInfo
			// 
			resources.ApplyResources(this.lbl_PathInfo, "lbl_PathInfo");
			this.lbl_PathInfo.Name = "lbl_PathInfo";
			// 
			// lbl_BaseLayerGroupInfo
			// 
			resources.ApplyResources(this.lbl_BaseLayerGroupInfo, "lbl_BaseLayerGroupInfo");
			this.lbl_BaseLayerGroupInfo.Name = "lbl_BaseLayerGroupInfo";
			// 
			// lbl_MapName
			// 
			resources.ApplyResources(this.lbl_MapName, "lbl_MapName");
			this.lbl_MapName.Name = "lbl_MapName";
			// 
			// lbl_Path
			// 
			resources.ApplyResources(this.lbl_Path, "lbl_Path");
			this.lbl_Path.Name = "lbl_Path";
			// 
			// lbl_Map
			// 
			resources.ApplyResources(this.lbl_Map, "lbl_Map");
			this.lbl_Map.Name = "lbl_Map";
			// 
			// lbl_FailcountTitle
			// 
			resources.ApplyResources(this.lbl_FailcountTitle, "lbl_FailcountTitle");
			this.lbl_FailcountTitle.Name = "lbl_FailcountTitle";
			// 
			// lbl_FailCount
			// 
			resources.ApplyResources(this.lbl_FailCount, "lbl_FailCount");
			this.lbl_FailCount.Name = "lbl_FailCount";
			// 
			// FinishRenderForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel_pathInfo);
			this.Controls.Add(this.lbl_BaseLayerGroupInfo);
			this.Controls.Add(this.lbl_MapName);
			this.Controls.Add(this.lbl_Path);
			this.Controls.Add(this.lbl_Map);
			this.Controls.Add(this.lbl_FailcountTitle);
			this.Controls.Add(this.lbl_FailCount);
			this.Controls.Add(this.lbl_FinishTime);
			this.Controls.Add(this.btn_Close);
			this.Controls.Add(this.picture_Right);
			this.Controls.Add(this.lbl_SuccessMessage);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FinishRenderForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FinishRenderForm_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.picture_Right)).EndInit();
			this.panel_pathInfo.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Methods
	}
}
