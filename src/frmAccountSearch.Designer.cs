#pragma warning disable 1591

namespace PriteTra
{
    partial class frmAccountSearch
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
            this.textSearch = new System.Windows.Forms.TextBox();
            this.labelSearch = new System.Windows.Forms.Label();
            this.buttonSearchName = new System.Windows.Forms.Button();
            this.buttonAddress = new System.Windows.Forms.Button();
            this.buttonSearchMeterSN = new System.Windows.Forms.Button();
            this.buttonGoto = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.dataGridSearchResults = new System.Windows.Forms.DataGrid();
            this.SuspendLayout();
            // 
            // textSearch
            // 
            this.textSearch.Location = new System.Drawing.Point(43, 2);
            this.textSearch.Name = "textSearch";
            this.textSearch.Size = new System.Drawing.Size(133, 21);
            this.textSearch.TabIndex = 0;
            this.textSearch.TextChanged += new System.EventHandler(this.textSearch_TextChanged);
            // 
            // labelSearch
            // 
            this.labelSearch.Location = new System.Drawing.Point(4, 3);
            this.labelSearch.Name = "labelSearch";
            this.labelSearch.Size = new System.Drawing.Size(33, 20);
            this.labelSearch.Text = "Text:";
            // 
            // buttonSearchName
            // 
            this.buttonSearchName.Location = new System.Drawing.Point(4, 27);
            this.buttonSearchName.Name = "buttonSearchName";
            this.buttonSearchName.Size = new System.Drawing.Size(72, 20);
            this.buttonSearchName.TabIndex = 2;
            this.buttonSearchName.Text = "Name";
            this.buttonSearchName.Click += new System.EventHandler(this.buttonSearchName_Click);
            // 
            // buttonAddress
            // 
            this.buttonAddress.Location = new System.Drawing.Point(82, 27);
            this.buttonAddress.Name = "buttonAddress";
            this.buttonAddress.Size = new System.Drawing.Size(72, 20);
            this.buttonAddress.TabIndex = 3;
            this.buttonAddress.Text = "Address";
            this.buttonAddress.Click += new System.EventHandler(this.buttonAddress_Click);
            // 
            // buttonSearchMeterSN
            // 
            this.buttonSearchMeterSN.Location = new System.Drawing.Point(160, 27);
            this.buttonSearchMeterSN.Name = "buttonSearchMeterSN";
            this.buttonSearchMeterSN.Size = new System.Drawing.Size(80, 20);
            this.buttonSearchMeterSN.TabIndex = 4;
            this.buttonSearchMeterSN.Text = "MeterSN";
            this.buttonSearchMeterSN.Click += new System.EventHandler(this.buttonSearchMeterSN_Click);
            // 
            // buttonGoto
            // 
            this.buttonGoto.Location = new System.Drawing.Point(3, 240);
            this.buttonGoto.Name = "buttonGoto";
            this.buttonGoto.Size = new System.Drawing.Size(69, 25);
            this.buttonGoto.TabIndex = 10;
            this.buttonGoto.Text = "Goto";
            this.buttonGoto.Click += new System.EventHandler(this.buttonGoto_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(182, 240);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(58, 25);
            this.buttonClose.TabIndex = 9;
            this.buttonClose.Text = "Close";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonUp
            // 
            this.buttonUp.Location = new System.Drawing.Point(78, 240);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(41, 25);
            this.buttonUp.TabIndex = 11;
            this.buttonUp.Text = "7. Up";
            this.buttonUp.Visible = false;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // buttonDown
            // 
            this.buttonDown.Location = new System.Drawing.Point(124, 240);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new System.Drawing.Size(52, 25);
            this.buttonDown.TabIndex = 12;
            this.buttonDown.Text = "8. Dwn";
            this.buttonDown.Visible = false;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // buttonReset
            // 
            this.buttonReset.Location = new System.Drawing.Point(182, 2);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(58, 21);
            this.buttonReset.TabIndex = 13;
            this.buttonReset.Text = "Reset";
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // dataGridSearchResults
            // 
            this.dataGridSearchResults.BackgroundColor = System.Drawing.Color.FromArgb(128, 128, 128);
            this.dataGridSearchResults.Location = new System.Drawing.Point(4, 53);
            this.dataGridSearchResults.Name = "dataGridSearchResults";
            this.dataGridSearchResults.Size = new System.Drawing.Size(233, 181);
            this.dataGridSearchResults.TabIndex = 15;
            this.dataGridSearchResults.CurrentCellChanged += new System.EventHandler(this.dataGridSearchResults_CurrentCellChanged);
            this.dataGridSearchResults.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridSearchResults_MouseDown);
            this.dataGridSearchResults.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridSearchResults_KeyDown);
            // 
            // frmAccountSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.dataGridSearchResults);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.buttonGoto);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonSearchMeterSN);
            this.Controls.Add(this.buttonAddress);
            this.Controls.Add(this.buttonSearchName);
            this.Controls.Add(this.labelSearch);
            this.Controls.Add(this.textSearch);
            this.Name = "frmAccountSearch";
            this.Text = "Locate Account";
            this.Load += new System.EventHandler(this.frmAccountSearch_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox textSearch;
        private System.Windows.Forms.Label labelSearch;
        private System.Windows.Forms.Button buttonSearchName;
        private System.Windows.Forms.Button buttonAddress;
        private System.Windows.Forms.Button buttonSearchMeterSN;
        private System.Windows.Forms.Button buttonGoto;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.DataGrid dataGridSearchResults;
    }
}
