namespace PriteTra
{
    partial class frmSettings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label labelDatabaseOperation;
        private System.Windows.Forms.Button btnDBCreate;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Label labelSyncServer;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label labelIPAddress;
        private System.Windows.Forms.TextBox txtIPAddress;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Label labelProbePort;
        private System.Windows.Forms.ComboBox cmbProbePort;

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
            this.labelDatabaseOperation = new System.Windows.Forms.Label();
            this.btnDBCreate = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.labelSyncServer = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.labelIPAddress = new System.Windows.Forms.Label();
            this.txtIPAddress = new System.Windows.Forms.TextBox();
            this.labelPort = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.labelProbePort = new System.Windows.Forms.Label();
            this.cmbProbePort = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(133, 233);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(69, 25);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // labelDatabaseOperation
            // 
            this.labelDatabaseOperation.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelDatabaseOperation.Location = new System.Drawing.Point(3, 9);
            this.labelDatabaseOperation.Name = "labelDatabaseOperation";
            this.labelDatabaseOperation.Size = new System.Drawing.Size(183, 20);
            this.labelDatabaseOperation.Text = "Database Operations";
            // 
            // btnDBCreate
            // 
            this.btnDBCreate.Location = new System.Drawing.Point(37, 32);
            this.btnDBCreate.Name = "btnDBCreate";
            this.btnDBCreate.Size = new System.Drawing.Size(69, 25);
            this.btnDBCreate.TabIndex = 4;
            this.btnDBCreate.Text = "Create";
            this.btnDBCreate.Click += new System.EventHandler(this.btnDBCreate_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(133, 32);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(69, 25);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click_1);
            // 
            // labelSyncServer
            // 
            this.labelSyncServer.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelSyncServer.Location = new System.Drawing.Point(3, 60);
            this.labelSyncServer.Name = "labelSyncServer";
            this.labelSyncServer.Size = new System.Drawing.Size(183, 20);
            this.labelSyncServer.Text = "Sync Server";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(37, 233);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(69, 25);
            this.btnSave.TabIndex = 8;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // labelIPAddress
            // 
            this.labelIPAddress.Location = new System.Drawing.Point(10, 93);
            this.labelIPAddress.Name = "labelIPAddress";
            this.labelIPAddress.Size = new System.Drawing.Size(68, 20);
            this.labelIPAddress.Text = "IP Address:";
            // 
            // txtIPAddress
            // 
            this.txtIPAddress.Location = new System.Drawing.Point(84, 92);
            this.txtIPAddress.Name = "txtIPAddress";
            this.txtIPAddress.Size = new System.Drawing.Size(143, 21);
            this.txtIPAddress.TabIndex = 10;
            // 
            // labelPort
            // 
            this.labelPort.Location = new System.Drawing.Point(10, 119);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(68, 20);
            this.labelPort.Text = "Port:";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(84, 119);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(53, 21);
            this.txtPort.TabIndex = 13;
            // 
            // labelProbePort
            // 
            this.labelProbePort.Location = new System.Drawing.Point(10, 160);
            this.labelProbePort.Name = "labelProbePort";
            this.labelProbePort.Size = new System.Drawing.Size(68, 20);
            this.labelProbePort.Text = "Probe Port:";
            // 
            // cmbProbePort
            // 
            this.cmbProbePort.Location = new System.Drawing.Point(85, 160);
            this.cmbProbePort.Name = "cmbProbePort";
            this.cmbProbePort.Size = new System.Drawing.Size(76, 22);
            this.cmbProbePort.TabIndex = 20;
            // 
            // frmSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.cmbProbePort);
            this.Controls.Add(this.labelProbePort);
            this.Controls.Add(this.txtPort);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.txtIPAddress);
            this.Controls.Add(this.labelIPAddress);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.labelSyncServer);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnDBCreate);
            this.Controls.Add(this.labelDatabaseOperation);
            this.Controls.Add(this.btnClose);
            this.KeyPreview = true;
            this.Name = "frmSettings";
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.frmSettings_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSettings_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
