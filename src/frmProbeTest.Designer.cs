namespace PriteTra {
    partial class frmProbeTest {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnEnd;
        private System.Windows.Forms.TextBox textLog;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Label lblProtocol;
        private System.Windows.Forms.Label lblPadID;
        private System.Windows.Forms.Label lblReading;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.CheckBox chkDisplayLogging;
        private System.Windows.Forms.Label lblProtocolText;
        private System.Windows.Forms.Label lblPadIDText;
        private System.Windows.Forms.Label lblReadingText;
        private System.Windows.Forms.Label lblErrorText;
        private System.Windows.Forms.Label lblMsgSeq;
        private System.Windows.Forms.Label labMsgSeqText;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.btnStart = new System.Windows.Forms.Button();
            this.btnEnd = new System.Windows.Forms.Button();
            this.textLog = new System.Windows.Forms.TextBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.lblProtocol = new System.Windows.Forms.Label();
            this.lblPadID = new System.Windows.Forms.Label();
            this.lblReading = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.chkDisplayLogging = new System.Windows.Forms.CheckBox();
            this.lblProtocolText = new System.Windows.Forms.Label();
            this.lblPadIDText = new System.Windows.Forms.Label();
            this.lblReadingText = new System.Windows.Forms.Label();
            this.lblErrorText = new System.Windows.Forms.Label();
            this.lblMsgSeq = new System.Windows.Forms.Label();
            this.labMsgSeqText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // btnClose
            //
            this.btnClose.Location = new System.Drawing.Point(165, 238);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(72, 25);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "0. Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            //
            // btnStart
            //
            this.btnStart.Location = new System.Drawing.Point(3, 238);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(72, 25);
            this.btnStart.TabIndex = 3;
            this.btnStart.Text = "1. Start";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            //
            // btnEnd
            //
            this.btnEnd.Location = new System.Drawing.Point(81, 238);
            this.btnEnd.Name = "btnEnd";
            this.btnEnd.Size = new System.Drawing.Size(72, 25);
            this.btnEnd.TabIndex = 4;
            this.btnEnd.Text = "2. End";
            this.btnEnd.Visible = false;
            this.btnEnd.Click += new System.EventHandler(this.btnEnd_Click);
            //
            // textLog
            //
            this.textLog.Location = new System.Drawing.Point(3, 26);
            this.textLog.Multiline = true;
            this.textLog.Name = "textLog";
            this.textLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textLog.Size = new System.Drawing.Size(234, 114);
            this.textLog.TabIndex = 5;
            //
            // btnClear
            //
            this.btnClear.Location = new System.Drawing.Point(150, 3);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(60, 20);
            this.btnClear.TabIndex = 6;
            this.btnClear.Text = "C. Clear";
            this.btnClear.Visible = false;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            //
            // lblProtocol
            //
            this.lblProtocol.Location = new System.Drawing.Point(3, 151);
            this.lblProtocol.Name = "lblProtocol";
            this.lblProtocol.Size = new System.Drawing.Size(55, 15);
            this.lblProtocol.Text = "Protocol:";
            //
            // lblPadID
            //
            this.lblPadID.Location = new System.Drawing.Point(3, 174);
            this.lblPadID.Name = "lblPadID";
            this.lblPadID.Size = new System.Drawing.Size(55, 15);
            this.lblPadID.Text = "Pad ID:";
            //
            // lblReading
            //
            this.lblReading.Location = new System.Drawing.Point(3, 197);
            this.lblReading.Name = "lblReading";
            this.lblReading.Size = new System.Drawing.Size(55, 15);
            this.lblReading.Text = "Reading:";
            //
            // lblError
            //
            this.lblError.Location = new System.Drawing.Point(3, 220);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(55, 15);
            this.lblError.Text = "Error:";
            //
            // chkDisplayLogging
            //
            this.chkDisplayLogging.Location = new System.Drawing.Point(4, 3);
            this.chkDisplayLogging.Name = "chkDisplayLogging";
            this.chkDisplayLogging.Size = new System.Drawing.Size(128, 20);
            this.chkDisplayLogging.TabIndex = 14;
            this.chkDisplayLogging.Text = "Display Logging";
            //
            // lblProtocolText
            //
            this.lblProtocolText.Location = new System.Drawing.Point(64, 151);
            this.lblProtocolText.Name = "lblProtocolText";
            this.lblProtocolText.Size = new System.Drawing.Size(56, 15);
            //
            // lblPadIDText
            //
            this.lblPadIDText.Location = new System.Drawing.Point(64, 174);
            this.lblPadIDText.Name = "lblPadIDText";
            this.lblPadIDText.Size = new System.Drawing.Size(158, 15);
            //
            // lblReadingText
            //
            this.lblReadingText.Location = new System.Drawing.Point(64, 194);
            this.lblReadingText.Name = "lblReadingText";
            this.lblReadingText.Size = new System.Drawing.Size(158, 15);
            //
            // lblErrorText
            //
            this.lblErrorText.Location = new System.Drawing.Point(64, 220);
            this.lblErrorText.Name = "lblErrorText";
            this.lblErrorText.Size = new System.Drawing.Size(158, 15);
            //
            // lblMsgSeq
            //
            this.lblMsgSeq.Location = new System.Drawing.Point(126, 151);
            this.lblMsgSeq.Name = "lblMsgSeq";
            this.lblMsgSeq.Size = new System.Drawing.Size(55, 15);
            this.lblMsgSeq.Text = "Msg Seq:";
            this.lblMsgSeq.ParentChanged += new System.EventHandler(this.lblMsgSeq_ParentChanged);
            //
            // labMsgSeqText
            //
            this.labMsgSeqText.Location = new System.Drawing.Point(184, 151);
            this.labMsgSeqText.Name = "labMsgSeqText";
            this.labMsgSeqText.Size = new System.Drawing.Size(53, 15);
            //
            // frmProbeTest
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.labMsgSeqText);
            this.Controls.Add(this.lblMsgSeq);
            this.Controls.Add(this.lblErrorText);
            this.Controls.Add(this.lblReadingText);
            this.Controls.Add(this.lblPadIDText);
            this.Controls.Add(this.lblProtocolText);
            this.Controls.Add(this.chkDisplayLogging);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.lblReading);
            this.Controls.Add(this.lblPadID);
            this.Controls.Add(this.lblProtocol);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.textLog);
            this.Controls.Add(this.btnEnd);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnClose);
            this.KeyPreview = true;
            this.Name = "frmProbeTest";
            this.Text = "Probe Test";
            this.Load += new System.EventHandler(this.frmProbeTest_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmProbeTest_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
