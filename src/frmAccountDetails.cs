/*
 * Shows one meter item's current, previous, high and low readings in a read-only dialog with a
 * close button. The caller must assign mi before the form is shown, because the Load handler reads
 * its fields to fill the value labels. When the read status marks the account skipped or not read,
 * the current reading is replaced by a word. KeyPreview lets the form see key presses before the
 * focused control does, so the 0 key closes the form just like the button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;



namespace PriteTra
{
    public class frmAccountDetails : Form
    {
        private System.ComponentModel.IContainer components = null;
        private MainMenu mainMenu1;
        private Label labelLowRead;
        private Label labelHighRead;
        private Label labelPrevRead;
        private Label labelValLowRead;
        private Label label2;
        private Label labelValHighRead;
        private Label labelValPrevRead;
        private Button btnClose;
        private Label labelCurrRead;
        private Label labelValCurrRead;
        /// <summary>
        /// This must be set before the form loads. If it is null, the Load handler throws.
        /// </summary>
        public MeterItemClass mi;
        public bool b_Audit_Success;

        #region Windows Form Designer generated code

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new MainMenu();
            this.labelLowRead = new System.Windows.Forms.Label();
            this.labelHighRead = new System.Windows.Forms.Label();
            this.labelPrevRead = new System.Windows.Forms.Label();
            this.labelValLowRead = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelValHighRead = new System.Windows.Forms.Label();
            this.labelValPrevRead = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.labelCurrRead = new System.Windows.Forms.Label();
            this.labelValCurrRead = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelLowRead
            // 
            this.labelLowRead.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelLowRead.Location = new System.Drawing.Point(13, 118);
            this.labelLowRead.Name = "labelLowRead";
            this.labelLowRead.Size = new System.Drawing.Size(103, 18);
            this.labelLowRead.Text = "Low Read:";
            // 
            // labelHighRead
            // 
            this.labelHighRead.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelHighRead.Location = new System.Drawing.Point(13, 83);
            this.labelHighRead.Name = "labelHighRead";
            this.labelHighRead.Size = new System.Drawing.Size(103, 18);
            this.labelHighRead.Text = "High Read:";
            // 
            // labelPrevRead
            // 
            this.labelPrevRead.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelPrevRead.Location = new System.Drawing.Point(13, 48);
            this.labelPrevRead.Name = "labelPrevRead";
            this.labelPrevRead.Size = new System.Drawing.Size(103, 18);
            this.labelPrevRead.Text = "Prev Read:";
            // 
            // labelValLowRead
            // 
            this.labelValLowRead.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelValLowRead.Location = new System.Drawing.Point(122, 118);
            this.labelValLowRead.Name = "labelValLowRead";
            this.labelValLowRead.Size = new System.Drawing.Size(92, 18);
            this.labelValLowRead.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(122, 118);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(92, 18);
            // 
            // labelValHighRead
            // 
            this.labelValHighRead.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelValHighRead.Location = new System.Drawing.Point(122, 83);
            this.labelValHighRead.Name = "labelValHighRead";
            this.labelValHighRead.Size = new System.Drawing.Size(92, 18);
            this.labelValHighRead.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelValPrevRead
            // 
            this.labelValPrevRead.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelValPrevRead.Location = new System.Drawing.Point(122, 48);
            this.labelValPrevRead.Name = "labelValPrevRead";
            this.labelValPrevRead.Size = new System.Drawing.Size(92, 18);
            this.labelValPrevRead.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(89, 253);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(69, 25);
            this.btnClose.TabIndex = 19;
            this.btnClose.Text = "0. Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // labelCurrRead
            // 
            this.labelCurrRead.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelCurrRead.Location = new System.Drawing.Point(13, 13);
            this.labelCurrRead.Name = "labelCurrRead";
            this.labelCurrRead.Size = new System.Drawing.Size(103, 18);
            this.labelCurrRead.Text = "Curr Read:";
            // 
            // labelValCurrRead
            // 
            this.labelValCurrRead.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelValCurrRead.Location = new System.Drawing.Point(122, 13);
            this.labelValCurrRead.Name = "labelValCurrRead";
            this.labelValCurrRead.Size = new System.Drawing.Size(92, 18);
            this.labelValCurrRead.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmAccountDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.labelValCurrRead);
            this.Controls.Add(this.labelCurrRead);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.labelValLowRead);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelValHighRead);
            this.Controls.Add(this.labelValPrevRead);
            this.Controls.Add(this.labelLowRead);
            this.Controls.Add(this.labelHighRead);
            this.Controls.Add(this.labelPrevRead);
            this.KeyPreview = true;
            this.Name = "frmAccountDetails";
            this.Text = "Account Details";
            this.Load += new System.EventHandler(this.frmAccountDetails_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmAccountDetails_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion
        public frmAccountDetails()
        {
            InitializeComponent();
            b_Audit_Success = false;
        }
        private void btnClose_Click(object sender, EventArgs e)
        {

            this.Close();
        }
        private void frmAccountDetails_Load(object sender, EventArgs e)
        {
            this.labelValHighRead.Text = mi.i_High_Reading.ToString();
            this.labelValLowRead.Text = mi.i_Low_Reading.ToString();
            this.labelValPrevRead.Text = mi.i_Previous_Reading.ToString();
            // A status other than R, S or N matches no case, so the current-reading label keeps
            // its empty designer text.
            switch (mi.s_Read_Status)
            {
                case "R":    // R = Read (normal reading)
                    this.labelValCurrRead.Text = mi.i_Reading.ToString();
                    break;
                case "S":    // S = Skipped  (Account skipped by the meter reader)
                    this.labelValCurrRead.Text = "SKIPPED";
                    break;
                case "N":    // N = Not Read
                    this.labelValCurrRead.Text = "MISSED";
                    break;
            }

        }

        private void frmAccountDetails_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // This matches the "0. Close" button caption. Setting Handled stops the key from
                // also reaching the focused control.
                case Keys.D0:       // ZERO KEY
                    this.Close();
                    e.Handled = true;
                    break;
            }

        }

    }
}
