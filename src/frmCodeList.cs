/*
 * Shows a pick list of codes from the caller's dtCode, filtered by e_clt, and hands the choice
 * back through public fields. The caller sets e_clt and dtCode before the form loads, then reads
 * b_Marked and the s_SelectedCode fields after it closes. In skip mode one list item is chosen and
 * its first two characters are returned. In trouble mode each pick fills the next empty one of six
 * labels, and the action copies all six labels out. The keys 0, 1 and 2 mirror the Close, action
 * and CLR buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;

namespace PriteTra
{
	public class frmCodeList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ListBox listCodes;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnAction;
		private System.Windows.Forms.Label labelCode01;
		private System.Windows.Forms.Label labelCode02;
		private System.Windows.Forms.Label labelCode03;
		private System.Windows.Forms.Label labelCode04;
		private System.Windows.Forms.Label labelCode05;
		private System.Windows.Forms.Label labelCode06;
		private System.Windows.Forms.Button btnCLR;

		/// <summary>
		/// Read by Load, the action handler and the selection handler, so it must be assigned
		/// before the form is shown.
		/// </summary>
		public e_Code_List_Type e_clt;
		/// <summary>
		/// Rows need s_Code_Type, s_Code and s_Descr columns. Load walks it only in skip and
		/// trouble modes.
		/// </summary>
		public System.Data.DataTable dtCode;
		/// <summary>
		/// In skip mode only field 1 is filled. In trouble mode fields 1 to 6 take the six label
		/// texts, empty where no code was picked.
		/// </summary>
		public string s_SelectedCode1;
		public string s_SelectedCode2;
		public string s_SelectedCode3;
		public string s_SelectedCode4;
		public string s_SelectedCode5;
		public string s_SelectedCode6;
		/// <summary>
		/// Becomes true only when the action succeeds, so closing by button or key 0 leaves it
		/// false.
		/// </summary>
		public bool b_Marked;

		protected override void Dispose(bool disposing)
		{
			if(disposing && null != components)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.listCodes = new System.Windows.Forms.ListBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnAction = new System.Windows.Forms.Button();
            this.labelCode01 = new System.Windows.Forms.Label();
            this.labelCode02 = new System.Windows.Forms.Label();
            this.labelCode03 = new System.Windows.Forms.Label();
            this.labelCode04 = new System.Windows.Forms.Label();
            this.labelCode05 = new System.Windows.Forms.Label();
            this.labelCode06 = new System.Windows.Forms.Label();
            this.btnCLR = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listCodes
            // 
            this.listCodes.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.listCodes.Location = new System.Drawing.Point(4, 4);
            this.listCodes.Name = "listCodes";
            this.listCodes.Size = new System.Drawing.Size(233, 192);
            this.listCodes.TabIndex = 0;
            this.listCodes.SelectedValueChanged += new System.EventHandler(this.listCodes_SelectedValueChange);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(151, 240);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(72, 25);
            this.btnClose.TabIndex = 20;
            this.btnClose.Text = "0. Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Clicked);
            // 
            // btnAction
            // 
            this.btnAction.Location = new System.Drawing.Point(20, 240);
            this.btnAction.Name = "btnAction";
            this.btnAction.Size = new System.Drawing.Size(111, 25);
            this.btnAction.TabIndex = 21;
            this.btnAction.Text = "1.";
            this.btnAction.Click += new System.EventHandler(this.btnAction_Click);
            // 
            // labelCode01
            // 
            this.labelCode01.Location = new System.Drawing.Point(4, 214);
            this.labelCode01.Name = "labelCode01";
            this.labelCode01.Size = new System.Drawing.Size(23, 20);
            // 
            // labelCode02
            // 
            this.labelCode02.Location = new System.Drawing.Point(33, 214);
            this.labelCode02.Name = "labelCode02";
            this.labelCode02.Size = new System.Drawing.Size(23, 20);
            // 
            // labelCode03
            // 
            this.labelCode03.Location = new System.Drawing.Point(62, 214);
            this.labelCode03.Name = "labelCode03";
            this.labelCode03.Size = new System.Drawing.Size(23, 20);
            // 
            // labelCode04
            // 
            this.labelCode04.Location = new System.Drawing.Point(108, 214);
            this.labelCode04.Name = "labelCode04";
            this.labelCode04.Size = new System.Drawing.Size(23, 20);
            // 
            // labelCode05
            // 
            this.labelCode05.Location = new System.Drawing.Point(137, 214);
            this.labelCode05.Name = "labelCode05";
            this.labelCode05.Size = new System.Drawing.Size(23, 20);
            // 
            // labelCode06
            // 
            this.labelCode06.Location = new System.Drawing.Point(178, 214);
            this.labelCode06.Name = "labelCode06";
            this.labelCode06.Size = new System.Drawing.Size(23, 20);
            this.labelCode06.Visible = false;
            // 
            // btnCLR
            // 
            this.btnCLR.Location = new System.Drawing.Point(187, 209);
            this.btnCLR.Name = "btnCLR";
            this.btnCLR.Size = new System.Drawing.Size(50, 25);
            this.btnCLR.TabIndex = 22;
            this.btnCLR.Text = "2. CLR";
            this.btnCLR.Click += new System.EventHandler(this.btnCLR_Click);
            // 
            // frmCodeList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.btnCLR);
            this.Controls.Add(this.labelCode06);
            this.Controls.Add(this.labelCode05);
            this.Controls.Add(this.labelCode04);
            this.Controls.Add(this.labelCode03);
            this.Controls.Add(this.labelCode02);
            this.Controls.Add(this.labelCode01);
            this.Controls.Add(this.btnAction);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.listCodes);
            this.KeyPreview = true;
            this.Name = "frmCodeList";
            this.Load += new System.EventHandler(this.frmCodeList_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmCodeList_KeyDown);
            this.ResumeLayout(false);
		}

		#endregion


		public frmCodeList()
		{
			InitializeComponent();
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// The first switch sets the title, button text and visibility. The second fills the list,
		/// and it has no default case, so any other mode shows an empty list.
		/// </summary>
		private void frmCodeList_Load(object sender, System.EventArgs e)
		{
			this.b_Marked = false;
			this.s_SelectedCode1 = "";
													
			switch(this.e_clt)
			{
				case e_Code_List_Type.clt_Skip:
					this.Text = "Skip Codes";
					this.btnAction.Text = "1. Mark Skip";
					this.btnCLR.Visible = false;

					break;

				case e_Code_List_Type.clt_Trouble:
					this.Text = "Trouble Codes";
					this.btnAction.Text = "1. Mark Trouble";

					this.labelCode01.Visible = true;
					this.labelCode02.Visible = true;
					this.labelCode03.Visible = true;
					this.labelCode04.Visible = true;
					this.labelCode05.Visible = true;
					this.labelCode06.Visible = true;

					this.s_SelectedCode1 = "";
					this.s_SelectedCode2 = "";
					this.s_SelectedCode3 = "";
					this.s_SelectedCode4 = "";
					this.s_SelectedCode5 = "";
					this.s_SelectedCode6 = "";

					break;

				default:
					this.Text = "Code List";
					break;
			}

			switch(this.e_clt)
			{
				case e_Code_List_Type.clt_Skip:
					foreach(DataRow dr in dtCode.Rows)
					{
						// Items are stored as code-description, for example "AB" and "Foo" give
						// "AB-Foo". Later handlers recover "AB" by taking the first two
						// characters.
						if(dr["s_Code_Type"].ToString() == "S")
							this.listCodes.Items.Add(dr["s_Code"].ToString() + "-" + dr["s_Descr"].ToString());   
					}
					break;

				case e_Code_List_Type.clt_Trouble:
					foreach(DataRow dr in dtCode.Rows)
					{
						if(dr["s_Code_Type"].ToString() == "T")
							this.listCodes.Items.Add(dr["s_Code"].ToString() + "-" + dr["s_Descr"].ToString());   
					}
					break;
			}
		}

		private void btnClose_Clicked(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void AddSelectedTroubleCode()
		{
		}

		private void Handle_ButtonActionClick()
		{
			switch(e_clt)
			{
			
				case e_Code_List_Type.clt_Skip:
					if(listCodes.SelectedIndex == -1)
						MessageBox.Show("Select choice from list.");
					else
					{
						string sSelected = listCodes.SelectedItem.ToString();
						// Assumes every code is two characters long, matching the Substring in the
						// selection handler.
						s_SelectedCode1 = sSelected.Substring(0, 2);
						this.b_Marked = true;
						this.Close();
					}
					break;

				case e_Code_List_Type.clt_Trouble:
					// The action is refused until at least one of the six labels holds a code.
					if(this.labelCode01.Text.Length == 0 && this.labelCode02.Text.Length == 0 && this.labelCode03.Text.Length == 0
					   && this.labelCode04.Text.Length == 0 && this.labelCode05.Text.Length == 0 && this.labelCode06.Text.Length == 0)
						MessageBox.Show("Please select at least 1 code.");
					else
					{
						this.s_SelectedCode1 = this.labelCode01.Text;
						this.s_SelectedCode2 = this.labelCode02.Text;
						this.s_SelectedCode3 = this.labelCode03.Text;
						this.s_SelectedCode4 = this.labelCode04.Text;
						this.s_SelectedCode5 = this.labelCode05.Text;
						this.s_SelectedCode6 = this.labelCode06.Text;
						this.b_Marked = true;
						this.Close();
					}
					break;
			}						


		}

		private void btnAction_Click(object sender, System.EventArgs e)
		{
			this.Handle_ButtonActionClick();
		}

		/// <summary>
		/// KeyPreview is set, so the form sees these keys before the focused control. The digits
		/// match the numeric prefixes on the button captions.
		/// </summary>
		private void frmCodeList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == System.Windows.Forms.Keys.D0)
			{
				this.Close();
			}

			if(e.KeyCode == System.Windows.Forms.Keys.D1)
			{
				this.Handle_ButtonActionClick();
			}

			if(e.KeyCode == System.Windows.Forms.Keys.D2)
			{
				this.Handle_CLRButton();
			}
		}

		private void listCodes_SelectedValueChange(object sender, System.EventArgs e)
		{
			if(this.listCodes.SelectedIndex == -1)
				return;

			// Overwritten in every mode, but a trouble-mode action later replaces it with
			// labelCode01's text.
			string s = this.listCodes.SelectedItem.ToString().Substring(0, 2);
			this.s_SelectedCode1 = s;	
		
			bool bFound = false;

			switch(this.e_clt)
			{
				case e_Code_List_Type.clt_Skip:
				break;

				case e_Code_List_Type.clt_Trouble:
					// A code already in any label is ignored, so each code appears at most once.
					if(this.labelCode01.Text == s || this.labelCode02.Text == s || this.labelCode03.Text == s || this.labelCode04.Text == s || this.labelCode05.Text == s ||this.labelCode06.Text == s)
						return;
					else
					{
						// bFound stops the checks after the first empty label is filled. If all
						// six are full, the pick is dropped without notice.
						if(this.labelCode01.Text.Length == 0 && !bFound)
						{
							this.labelCode01.Text = s;
							bFound = true;
						}

						if(this.labelCode02.Text.Length == 0 && !bFound)
						{
							this.labelCode02.Text = s;
							bFound = true;
						}

						if(this.labelCode03.Text.Length == 0 && !bFound)
						{
							this.labelCode03.Text = s;
							bFound = true;
						}

						if(this.labelCode04.Text.Length == 0 && !bFound)
						{
							this.labelCode04.Text = s;
							bFound = true;
						}

						if(this.labelCode05.Text.Length == 0 && !bFound)
						{
							this.labelCode05.Text = s;
							bFound = true;
						}
					
						if(this.labelCode06.Text.Length == 0 && !bFound)
						{
							this.labelCode06.Text = s;
							bFound = true;
						}
					}
				break;
			}
		}

		private void Handle_CLRButton()
		{
			this.labelCode01.Text = "";
			this.labelCode02.Text = "";
			this.labelCode03.Text = "";
			this.labelCode04.Text = "";
			this.labelCode05.Text = "";
			this.labelCode06.Text = "";

			// Clearing the selection lets the same item be picked again and raise a change event.
			// The change event raised here returns early at the -1 check.
			this.listCodes.SelectedIndex = -1;
		}

		private void buttonCLR_Click(object sender, System.EventArgs e)
		{
		}

		private void btnCLR_Click(object sender, System.EventArgs e)
		{
			this.Handle_CLRButton();
		}
	}
}
