namespace PriteTra
{
	partial class frmLoadRoutes
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnMakeConnect;
		private System.Windows.Forms.Label labelLog;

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

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnMakeConnect = new System.Windows.Forms.Button();
			this.labelLog = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(150, 240);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(72, 25);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "0. Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnMakeConnect
			// 
			this.btnMakeConnect.Location = new System.Drawing.Point(18, 240);
			this.btnMakeConnect.Name = "btnMakeConnect";
			this.btnMakeConnect.Size = new System.Drawing.Size(114, 25);
			this.btnMakeConnect.TabIndex = 3;
			this.btnMakeConnect.Text = "1. Make Connect";
			this.btnMakeConnect.Click += new System.EventHandler(this.btnMakeConnect_Click);
			// 
			// labelLog
			// 
			this.labelLog.Location = new System.Drawing.Point(0, 0);
			this.labelLog.Name = "labelLog";
			this.labelLog.Size = new System.Drawing.Size(240, 237);
			// 
			// frmLoadRoutes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.labelLog);
			this.Controls.Add(this.btnMakeConnect);
			this.Controls.Add(this.btnClose);
			this.KeyPreview = true;
			this.Name = "frmLoadRoutes";
			this.Text = "Load Routes";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmLoadRoutes_KeyDown);
			this.ResumeLayout(false);
		}
	}
}
