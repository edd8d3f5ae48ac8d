/*
 * A reusable prompt with up to two message labels and three choice buttons, all hidden at first.
 * The caller assigns the public s_ fields after construction and before the form loads. Load then
 * shows only the labels and buttons whose text is non-empty. Clicking a button stores a code in
 * i_Button_Selected and closes the form, so the caller reads the code afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PriteTra
{
	/// <summary>
	/// Summary description for frmMessage.
	/// </summary>
	public class frmMessage : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label labMessage1;
		private System.Windows.Forms.Label labMessage2;
		private System.Windows.Forms.Button btnChoice1;
		private System.Windows.Forms.Button btnChoice2;
		private System.Windows.Forms.Button btnChoice3;

		/// <summary>
		/// Assign before the form loads; Load reads these once, so later changes are not shown.
		/// </summary>
		public string s_Message1;
		public string s_Message2;

		public string s_Button_Message1;
		public string s_Button_Message2;
		public string s_Button_Message3;

		/// <summary>
		/// Stays -1 if the form closes without a choice button being clicked.
		/// </summary>
		public int i_Button_Selected;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.labMessage1 = new System.Windows.Forms.Label();
			this.labMessage2 = new System.Windows.Forms.Label();
			this.btnChoice1 = new System.Windows.Forms.Button();
			this.btnChoice2 = new System.Windows.Forms.Button();
			this.btnChoice3 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labMessage1
			// 
			this.labMessage1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.labMessage1.Location = new System.Drawing.Point(3, 9);
			this.labMessage1.Name = "labMessage1";
			this.labMessage1.Size = new System.Drawing.Size(234, 110);
			this.labMessage1.Visible = false;
			// 
			// labMessage2
			// 
			this.labMessage2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.labMessage2.Location = new System.Drawing.Point(3, 119);
			this.labMessage2.Name = "labMessage2";
			this.labMessage2.Size = new System.Drawing.Size(234, 110);
			this.labMessage2.Visible = false;
			// 
			// btnChoice1
			// 
			this.btnChoice1.Location = new System.Drawing.Point(4, 232);
			this.btnChoice1.Name = "btnChoice1";
			this.btnChoice1.Size = new System.Drawing.Size(72, 32);
			this.btnChoice1.TabIndex = 3;
			this.btnChoice1.Visible = false;
			this.btnChoice1.Click += new System.EventHandler(this.btnChoice1_Click);
			// 
			// btnChoice2
			// 
			this.btnChoice2.Location = new System.Drawing.Point(82, 232);
			this.btnChoice2.Name = "btnChoice2";
			this.btnChoice2.Size = new System.Drawing.Size(72, 32);
			this.btnChoice2.TabIndex = 4;
			this.btnChoice2.Visible = false;
			this.btnChoice2.Click += new System.EventHandler(this.btnChoice2_Click);
			// 
			// btnChoice3
			// 
			this.btnChoice3.Location = new System.Drawing.Point(160, 232);
			this.btnChoice3.Name = "btnChoice3";
			this.btnChoice3.Size = new System.Drawing.Size(72, 32);
			this.btnChoice3.TabIndex = 5;
			this.btnChoice3.Visible = false;
			this.btnChoice3.Click += new System.EventHandler(this.btnChoice3_Click);
			// 
			// frmMessage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.btnChoice3);
			this.Controls.Add(this.btnChoice2);
			this.Controls.Add(this.btnChoice1);
			this.Controls.Add(this.labMessage2);
			this.Controls.Add(this.labMessage1);
			this.Name = "frmMessage";
			this.Load += new System.EventHandler(this.frmMessage_Load);
			this.ResumeLayout(false);
		}
		#endregion

		
		public frmMessage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			i_Button_Selected = -1;
			// Empty strings instead of null let the Length checks in Load run without a null
			// guard.
			s_Message1 = s_Message2 = s_Button_Message1 = s_Button_Message2 = s_Button_Message3 = "";
		}

		private void frmMessage_Load(object sender, System.EventArgs e)
		{
			// Setup the buttons if necessary
			if (s_Button_Message1.Length > 0)
			{
				btnChoice1.Visible = true;
				btnChoice1.Text = s_Button_Message1;
			}
			if (s_Button_Message2.Length > 0)
			{
				btnChoice2.Visible = true;
				btnChoice2.Text = s_Button_Message2;
			}
			if (s_Button_Message3.Length > 0)
			{
				btnChoice3.Visible = true;
				btnChoice3.Text = s_Button_Message3;
			}

			// Display Messages
			if (s_Message1.Length > 0)
			{
				labMessage1.Text = s_Message1;
				labMessage1.Visible = true;
			}
			if (s_Message2.Length > 0)
			{
				labMessage2.Text = s_Message2;
				labMessage2.Visible = true;
			}
		
		}

		/// <summary>
		/// Sets the code before Close, so it is already in place when the caller resumes after the
		/// form closes.
		/// </summary>
		private void btnChoice1_Click(object sender, System.EventArgs e)
		{
			i_Button_Selected = 0;
			this.Close();
		}

		private void btnChoice2_Click(object sender, System.EventArgs e)
		{
			i_Button_Selected = 2;
			this.Close();
		}

		private void btnChoice3_Click(object sender, System.EventArgs e)
		{
			i_Button_Selected = 3;
			this.Close();
		}


	}
}
