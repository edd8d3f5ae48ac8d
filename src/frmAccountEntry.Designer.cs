namespace PriteTra
{
    partial class frmAccountEntry
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label labelPosition;
        private System.Windows.Forms.Label labelAccount;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelAddress1;
        private System.Windows.Forms.Label labelAddress2;
        private System.Windows.Forms.Label labelMeterID;
        private System.Windows.Forms.Label labelNote;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Label labelReading;
        private System.Windows.Forms.TextBox textReading;
        private System.Windows.Forms.Button btnEnter;
        private System.Windows.Forms.Button btnPrevious;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnFind;
        private System.Windows.Forms.Button btnDetails;
        private System.Windows.Forms.Button btnMenu;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnClose;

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
            this.labelPosition = new System.Windows.Forms.Label();
            this.labelAccount = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.labelAddress1 = new System.Windows.Forms.Label();
            this.labelAddress2 = new System.Windows.Forms.Label();
            this.labelMeterID = new System.Windows.Forms.Label();
            this.labelNote = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelReading = new System.Windows.Forms.Label();
            this.textReading = new System.Windows.Forms.TextBox();
            this.btnEnter = new System.Windows.Forms.Button();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnFind = new System.Windows.Forms.Button();
            this.btnDetails = new System.Windows.Forms.Button();
            this.btnMenu = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelPosition
            // 
            this.labelPosition.Location = new System.Drawing.Point(3, 2);
            this.labelPosition.Name = "labelPosition";
            this.labelPosition.Size = new System.Drawing.Size(234, 18);
            // 
            // labelAccount
            // 
            this.labelAccount.Location = new System.Drawing.Point(3, 20);
            this.labelAccount.Name = "labelAccount";
            this.labelAccount.Size = new System.Drawing.Size(234, 18);
            // 
            // labelName
            // 
            this.labelName.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelName.Location = new System.Drawing.Point(3, 38);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(234, 18);
            // 
            // labelAddress1
            // 
            this.labelAddress1.Location = new System.Drawing.Point(3, 56);
            this.labelAddress1.Name = "labelAddress1";
            this.labelAddress1.Size = new System.Drawing.Size(234, 18);
            // 
            // labelAddress2
            // 
            this.labelAddress2.Location = new System.Drawing.Point(3, 74);
            this.labelAddress2.Name = "labelAddress2";
            this.labelAddress2.Size = new System.Drawing.Size(234, 18);
            // 
            // labelMeterID
            // 
            this.labelMeterID.Location = new System.Drawing.Point(3, 92);
            this.labelMeterID.Name = "labelMeterID";
            this.labelMeterID.Size = new System.Drawing.Size(234, 18);
            // 
            // labelNote
            // 
            this.labelNote.Location = new System.Drawing.Point(3, 110);
            this.labelNote.Name = "labelNote";
            this.labelNote.Size = new System.Drawing.Size(234, 18);
            // 
            // labelStatus
            // 
            this.labelStatus.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelStatus.Location = new System.Drawing.Point(3, 130);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(234, 20);
            // 
            // labelReading
            // 
            this.labelReading.Location = new System.Drawing.Point(3, 158);
            this.labelReading.Name = "labelReading";
            this.labelReading.Size = new System.Drawing.Size(60, 20);
            this.labelReading.Text = "Reading:";
            // 
            // textReading
            // 
            this.textReading.Location = new System.Drawing.Point(66, 156);
            this.textReading.Name = "textReading";
            this.textReading.Size = new System.Drawing.Size(100, 21);
            this.textReading.TabIndex = 0;
            // 
            // btnEnter
            // 
            this.btnEnter.Location = new System.Drawing.Point(172, 155);
            this.btnEnter.Name = "btnEnter";
            this.btnEnter.Size = new System.Drawing.Size(62, 24);
            this.btnEnter.TabIndex = 1;
            this.btnEnter.Text = "Enter";
            this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
            // 
            // btnPrevious
            // 
            this.btnPrevious.Location = new System.Drawing.Point(3, 188);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new System.Drawing.Size(56, 24);
            this.btnPrevious.TabIndex = 2;
            this.btnPrevious.Text = "< Prev";
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(62, 188);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(56, 24);
            this.btnNext.TabIndex = 3;
            this.btnNext.Text = "Next >";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnFind
            // 
            this.btnFind.Location = new System.Drawing.Point(121, 188);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(56, 24);
            this.btnFind.TabIndex = 4;
            this.btnFind.Text = "Find";
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // btnDetails
            // 
            this.btnDetails.Location = new System.Drawing.Point(180, 188);
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.Size = new System.Drawing.Size(56, 24);
            this.btnDetails.TabIndex = 5;
            this.btnDetails.Text = "Details";
            this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
            // 
            // btnMenu
            // 
            this.btnMenu.Location = new System.Drawing.Point(3, 218);
            this.btnMenu.Name = "btnMenu";
            this.btnMenu.Size = new System.Drawing.Size(72, 25);
            this.btnMenu.TabIndex = 6;
            this.btnMenu.Text = "Menu";
            this.btnMenu.Click += new System.EventHandler(this.btnMenu_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(81, 218);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(72, 25);
            this.btnClear.TabIndex = 7;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(159, 218);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(72, 25);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmAccountEntry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnMenu);
            this.Controls.Add(this.btnDetails);
            this.Controls.Add(this.btnFind);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnPrevious);
            this.Controls.Add(this.btnEnter);
            this.Controls.Add(this.textReading);
            this.Controls.Add(this.labelReading);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelNote);
            this.Controls.Add(this.labelMeterID);
            this.Controls.Add(this.labelAddress2);
            this.Controls.Add(this.labelAddress1);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelAccount);
            this.Controls.Add(this.labelPosition);
            this.KeyPreview = true;
            this.Name = "frmAccountEntry";
            this.Text = "Account Entry";
            this.Load += new System.EventHandler(this.frmAccountEntry_Load);
            this.Closed += new System.EventHandler(this.frmAccountEntry_Closed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmAccountEntry_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
