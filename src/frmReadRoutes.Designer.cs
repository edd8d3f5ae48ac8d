namespace PriteTra
{
    partial class frmReadRoutes
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnReadRoute;
        private System.Windows.Forms.DataGrid dataGridRoutes;
        private System.Data.DataSet dsRouteMeter;
        private System.Data.DataTable dtRoute;
        private System.Data.DataTable dtMeter;
        private System.Data.DataTable dtMeterSearchResults;
        private System.Data.DataTable dtCode;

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
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnReadRoute = new System.Windows.Forms.Button();
            this.dataGridRoutes = new System.Windows.Forms.DataGrid();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(145, 240);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(72, 25);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "0. Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnReadRoute
            // 
            this.btnReadRoute.Location = new System.Drawing.Point(20, 240);
            this.btnReadRoute.Name = "btnReadRoute";
            this.btnReadRoute.Size = new System.Drawing.Size(100, 25);
            this.btnReadRoute.TabIndex = 2;
            this.btnReadRoute.Text = "1. Read Route";
            this.btnReadRoute.Click += new System.EventHandler(this.btnReadRoute_Click);
            // 
            // dataGridRoutes
            // 
            this.dataGridRoutes.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.dataGridRoutes.Location = new System.Drawing.Point(0, 4);
            this.dataGridRoutes.Name = "dataGridRoutes";
            this.dataGridRoutes.Size = new System.Drawing.Size(237, 203);
            this.dataGridRoutes.TabIndex = 3;
            this.dataGridRoutes.CurrentCellChanged += new System.EventHandler(this.dataGridRoutes_CurrentCellChanged);
            // 
            // frmReadRoutes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.dataGridRoutes);
            this.Controls.Add(this.btnReadRoute);
            this.Controls.Add(this.btnClose);
            this.KeyPreview = true;
            this.Name = "frmReadRoutes";
            this.Text = "Read Routes";
            this.Load += new System.EventHandler(this.frmReadRoutes_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmReadRoutes_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
