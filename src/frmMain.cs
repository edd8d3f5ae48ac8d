/*
 * Main menu form that gates startup and then launches the app's other screens. The constructor
 * first checks that the clock's year is plausible, then builds the shared database object in
 * GlobalVars. If the database exists, it connects and copies five stored settings into GlobalVars.
 * Load records the screen width and fills GlobalVars.al_CommPort with the serial port names. After
 * that, buttons and the digit keys 0 to 5 either open child forms modelessly or close this form,
 * and all state they share passes through GlobalVars.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO.Ports;

namespace PriteTra
{
	/// <summary>
	/// Summary description for frmMain.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Button btnLoadRoutes;
		private System.Windows.Forms.Button btnReadRoutes;
		private System.Windows.Forms.Button btnUnloadRoutes;
		private System.Windows.Forms.Button btnSettings;
		private System.Windows.Forms.Button btnProbeTest;
		private System.Windows.Forms.Button btnUnarchiveRoutes;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label labelRouteReading;
		private System.Windows.Forms.Label labelSetupAndArchiving;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Label labelCopyright;
		private System.Windows.Forms.Label labelVersion;
		/// <summary>
		/// sMessage, sCaption and buttons are only written by CheckDatabaseExists, which uses them
		/// to build its Yes/No prompt.
		/// </summary>
		private string sMessage;
		private string sCaption;
		private System.Windows.Forms.MessageBoxButtons buttons;
		/// <summary>
		/// Holds the clock's year as a number, or -1 when the catch below runs, which also fails
		/// the check that follows.
		/// </summary>
		private int iYear;
		private System.Windows.Forms.PictureBox pictureBosonBee;

		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			string			s_Err = "";
			int				i_Err_Code = 0;

			InitializeComponent();

			// Make sure the clock on the device has been properly set.
			try
			{
				// Formats the year as four digits with "yyyy" and parses that text back into an
				// int for the comparison below.
				iYear = Convert.ToInt32(DateTime.Now.ToString("yyyy"));
			}
			catch (System.NullReferenceException)
			{
				iYear = -1;
			}

			// Any year below the threshold is treated as a clock that was never set.
			if (iYear < 2022)
			{
				MessageBox.Show("System clock is not set properly.  Please fix in Settings, Clocks & Alarms, Time");
				// Returning here skips all database setup, so GlobalVars.dbi is not assigned by
				// this constructor. The form has no window yet, so Close disposes it and Program
				// does not run it.
				this.Close();
				return;
			}
			
			// Must run before CheckDatabaseExists, because that method dereferences
			// GlobalVars.dbi.
			CreateDBReference();
			// A failed ConnectDB only shows a message; RetrieveGlobalSettings still runs
			// afterwards.
			if (CheckDatabaseExists())
			{
				// Open the database, build the tables, and load reference data.
				if (!GlobalVars.dbi.ConnectDB(ref s_Err, ref i_Err_Code))
				{
					MessageBox.Show("Could not not open database");
				}

				if (!RetrieveGlobalSettings())
				{
					MessageBox.Show("Failed to retrieve settings");
				}
                
			}
		}


		/// <summary>
		/// Replaces GlobalVars.dbi with a db built from the folder and name in Definitions, and
		/// every database call in this class goes through that shared instance.
		/// </summary>
		void CreateDBReference()
		{
			GlobalVars.dbi = new db(Definitions.defDatabaseFolder, Definitions.defDatabaseName);
		}

		/// <summary>
		/// Returns true only when the database already exists. When it is missing, Yes opens the
		/// settings form modally and No closes this form. Both paths return false, so the caller
		/// skips connecting and loading settings.
		/// </summary>
		bool CheckDatabaseExists()
		{
			if (!GlobalVars.dbi.DoesDatabaseExist())
			{
				// Stored in the form's fields rather than locals; nothing else in this class reads
				// them.
				sMessage = "A does not exist and needs to be created.\nCreate Now?";
				sCaption = "Database Need to be created";
				buttons = MessageBoxButtons.YesNo;

				DialogResult result;

				result = MessageBox.Show(sMessage, sCaption, buttons,
					MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);


           
				// Only Yes leads to the settings form; any other result takes the else branch.
				if (result == System.Windows.Forms.DialogResult.Yes)
				{
					// show the settings form.
					frmSettings				f_Settings = new frmSettings();

					// ShowDialog blocks until settings closes, so the existence check below sees
					// whatever that form did.
					f_Settings.ShowDialog();

					// Create asks for a restart, but its Application.Exit cannot end a message
					// loop that has not started yet, so the form closes here.
					if (GlobalVars.dbi.DoesDatabaseExist())
					{
						this.Close();
					}
				}
				else
				{
					// Application.Exit would have no loop to end yet; Close disposes the form
					// and Program does not run it.
					this.Close();
				}
            
				// Returns false even when settings has just created the database, so connecting
				// waits until the next start.
				return false;
			}

			return true;
		}

		/// <summary>
		/// Reads five rows of the Setting table, each located by i_SettingID from db.eSettingID,
		/// and takes the s_Code column. A failed lookup falls back to "" for IP and port, "Not
		/// Used" for the probe port and false for both flags. b_Function_Result is never changed,
		/// so as written it returns true in every case.
		/// </summary>
		bool RetrieveGlobalSettings()
		{
			bool				b_Function_Result = true;
			string				s_Table = "Setting";
			// Reused for every query; each failure branch assigns its own default, so a value left
			// over from the previous lookup is never stored.
			string				s_Value = "";
			string				s_Column = "s_Code";
			string				s_Err = "";
			int					i_Err_Code = 0;
			string				s_Where;

			
			// Sync IP Address
			s_Where = "i_SettingID = " + (int)db.eSettingID.e_Setting_IPAddress;
			if (GlobalVars.dbi.SelectReturnStringCol(s_Table, s_Where, s_Column,
				ref s_Value, ref s_Err, ref i_Err_Code))
			{
				GlobalVars.s_Sync_IP_Address = s_Value;
			}
			else
			{
				GlobalVars.s_Sync_IP_Address = "";
			}

			// Sync Port #
			s_Where = "i_SettingID = " + (int)db.eSettingID.e_Setting_Port;
			if (GlobalVars.dbi.SelectReturnStringCol(s_Table, s_Where, s_Column,
				ref s_Value, ref s_Err, ref i_Err_Code))
			{
				GlobalVars.s_Sync_Port = s_Value;
			}
			else
			{
				GlobalVars.s_Sync_Port = "";
			}

			// Probe Com Port name
			s_Where = "i_SettingID = " + (int)db.eSettingID.e_Setting_ProbeComPort;
			if (GlobalVars.dbi.SelectReturnStringCol(s_Table, s_Where, s_Column,
				ref s_Value, ref s_Err, ref i_Err_Code))
			{
				GlobalVars.s_Probe_Com_Port = s_Value;
			}
			else
			{
				GlobalVars.s_Probe_Com_Port = "Not Used";
			}

			// Auto Fill Zero Readings
			s_Where = "i_SettingID = " + (int)db.eSettingID.e_Setting_AutoZeroFillRead;
			if (GlobalVars.dbi.SelectReturnStringCol(s_Table, s_Where, s_Column,
				ref s_Value, ref s_Err, ref i_Err_Code))
			{
				// Exact, case-sensitive match: "True" or "1" both leave the flag false.
				if (s_Value == "true")
				{
					GlobalVars.b_AutoFillZeroReading = true;
				}
				else
				{
					GlobalVars.b_AutoFillZeroReading = false;
				}
			}
			else
			{
				GlobalVars.b_AutoFillZeroReading = false;
			}

			// Prompt For Partial Uploads
			s_Where = "i_SettingID = " + (int)db.eSettingID.e_Setting_PromptForPartialUploads;
			if (GlobalVars.dbi.SelectReturnStringCol(s_Table, s_Where, s_Column,
				ref s_Value, ref s_Err, ref i_Err_Code))
			{
				if (s_Value == "true")
				{
					GlobalVars.b_PromptForPartialUploads = true;
				}
				else
				{
					GlobalVars.b_PromptForPartialUploads = false;
				}
			}
			else
			{
				GlobalVars.b_PromptForPartialUploads = false;
			}

			return b_Function_Result;
		}


		/// <summary>
		/// Each click creates a new form and shows it modelessly, so repeated clicks open several
		/// instances at once; the other button handlers below work the same way.
		/// </summary>
		private void btnReadRoutes_Click(object sender, System.EventArgs e)
		{
			frmReadRoutes				f_Read = new frmReadRoutes();

			f_Read.Show();
		}

		private void btnLoadRoutes_Click(object sender, System.EventArgs e)
		{
			frmLoadRoutes				f_Load = new frmLoadRoutes();

			f_Load.Show();
		}

		private void btnUnloadRoutes_Click(object sender, System.EventArgs e)
		{
			frmUnloadRoutes				f_Unload = new frmUnloadRoutes();

			f_Unload.Show();
		}

		private void btnSettings_Click(object sender, System.EventArgs e)
		{
			frmSettings				f_Settings = new frmSettings();

			f_Settings.Show();
		}

		private void btnProbeTest_Click(object sender, System.EventArgs e)
		{
			frmProbeTest				f_Test = new frmProbeTest();

			f_Test.Show();
		}

		/// <summary>
		/// The designer sets this button's Visible to false and no key maps to it, so the handler
		/// only runs if that changes.
		/// </summary>
		private void btnUnarchiveRoutes_Click(object sender, System.EventArgs e)
		{
			frmUnarchiveRoutes					f_Unarchive = new frmUnarchiveRoutes();

			f_Unarchive.Show();
		}

		/// <summary>
		/// Runs once, before the form is first shown.
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e)
		{
			labelCopyright.Text = "(c)2019-23, Quavirex, Inc.";
			labelVersion.Text = "Ver. " + "1.5.2";

			// Store the width of the screen
			GlobalVars.i_Screen_Width = Screen.PrimaryScreen.Bounds.Width;

			// Ignores the returned bool.
			LoadCommPortList();
		}
		/// <summary>
		/// Replaces GlobalVars.al_CommPort with a fresh list on each call, leaving it empty when no
		/// ports exist; always returns true.
		/// </summary>
		private bool LoadCommPortList()
		{
			bool          b_Function_Result = true;
			GlobalVars.al_CommPort = new ArrayList();
			
			String[] portList = SerialPort.GetPortNames();
			foreach (String s in portList)
			{
				GlobalVars.al_CommPort.Add(s);
			}

			return b_Function_Result;
		}			

		
		private void btnExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// KeyPreview is set in the designer, so the form receives these keys even when a button
		/// has focus. The digits match the numbers in the button captions; 6 has no mapping.
		/// </summary>
		private void frmMain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.D1)
			{
				frmLoadRoutes				f_Load = new frmLoadRoutes();

				f_Load.Show();
			}
			if (e.KeyCode == System.Windows.Forms.Keys.D2)
			{
				frmReadRoutes				f_Read = new frmReadRoutes();

				f_Read.Show();
			}
			if (e.KeyCode == System.Windows.Forms.Keys.D3)
			{
				frmUnloadRoutes				f_Unload = new frmUnloadRoutes();

				f_Unload.Show();
			}
			if (e.KeyCode == System.Windows.Forms.Keys.D4)
			{
				frmSettings					f_Settings = new frmSettings();

				f_Settings.Show();
			}
			if (e.KeyCode == System.Windows.Forms.Keys.D5)
			{
				frmProbeTest					f_Test = new frmProbeTest();

				f_Test.Show();
			}
			// Same effect as the Exit button.
			if (e.KeyCode == System.Windows.Forms.Keys.D0)
			{
				this.Close();
			}
		
		}

		private void frmMain_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			
		}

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.btnLoadRoutes = new System.Windows.Forms.Button();
			this.btnReadRoutes = new System.Windows.Forms.Button();
			this.btnUnloadRoutes = new System.Windows.Forms.Button();
			this.btnSettings = new System.Windows.Forms.Button();
			this.btnProbeTest = new System.Windows.Forms.Button();
			this.btnUnarchiveRoutes = new System.Windows.Forms.Button();
			this.labelRouteReading = new System.Windows.Forms.Label();
			this.labelSetupAndArchiving = new System.Windows.Forms.Label();
			this.btnExit = new System.Windows.Forms.Button();
			this.labelCopyright = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.pictureBosonBee = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// btnLoadRoutes
			// 
			this.btnLoadRoutes.Location = new System.Drawing.Point(77, 23);
			this.btnLoadRoutes.Name = "btnLoadRoutes";
			this.btnLoadRoutes.Size = new System.Drawing.Size(149, 27);
			this.btnLoadRoutes.TabIndex = 0;
			this.btnLoadRoutes.Text = "1. Load Routes";
			this.btnLoadRoutes.Click += new System.EventHandler(this.btnLoadRoutes_Click);
			// 
			// btnReadRoutes
			// 
			this.btnReadRoutes.Location = new System.Drawing.Point(77, 56);
			this.btnReadRoutes.Name = "btnReadRoutes";
			this.btnReadRoutes.Size = new System.Drawing.Size(149, 27);
			this.btnReadRoutes.TabIndex = 1;
			this.btnReadRoutes.Text = "2. Read Routes";
			this.btnReadRoutes.Click += new System.EventHandler(this.btnReadRoutes_Click);
			// 
			// btnUnloadRoutes
			// 
			this.btnUnloadRoutes.Location = new System.Drawing.Point(77, 89);
			this.btnUnloadRoutes.Name = "btnUnloadRoutes";
			this.btnUnloadRoutes.Size = new System.Drawing.Size(149, 27);
			this.btnUnloadRoutes.TabIndex = 2;
			this.btnUnloadRoutes.Text = "3. Unload Routes";
			this.btnUnloadRoutes.Click += new System.EventHandler(this.btnUnloadRoutes_Click);
			// 
			// btnSettings
			// 
			this.btnSettings.Location = new System.Drawing.Point(77, 142);
			this.btnSettings.Name = "btnSettings";
			this.btnSettings.Size = new System.Drawing.Size(149, 27);
			this.btnSettings.TabIndex = 3;
			this.btnSettings.Text = "4. Settings";
			this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
			// 
			// btnProbeTest
			// 
			this.btnProbeTest.Location = new System.Drawing.Point(77, 175);
			this.btnProbeTest.Name = "btnProbeTest";
			this.btnProbeTest.Size = new System.Drawing.Size(149, 27);
			this.btnProbeTest.TabIndex = 4;
			this.btnProbeTest.Text = "5. Probe Test";
			this.btnProbeTest.Click += new System.EventHandler(this.btnProbeTest_Click);
			// 
			// btnUnarchiveRoutes
			// 
			this.btnUnarchiveRoutes.Location = new System.Drawing.Point(77, 208);
			this.btnUnarchiveRoutes.Name = "btnUnarchiveRoutes";
			this.btnUnarchiveRoutes.Size = new System.Drawing.Size(149, 27);
			this.btnUnarchiveRoutes.TabIndex = 5;
			this.btnUnarchiveRoutes.Text = "6. Unarchive Routes";
			this.btnUnarchiveRoutes.Visible = false;
			this.btnUnarchiveRoutes.Click += new System.EventHandler(this.btnUnarchiveRoutes_Click);
			// 
			// labelRouteReading
			// 
			this.labelRouteReading.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.labelRouteReading.Location = new System.Drawing.Point(12, 0);
			this.labelRouteReading.Name = "labelRouteReading";
			this.labelRouteReading.Size = new System.Drawing.Size(144, 20);
			this.labelRouteReading.Text = "Route Reading";
			// 
			// labelSetupAndArchiving
			// 
			this.labelSetupAndArchiving.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.labelSetupAndArchiving.Location = new System.Drawing.Point(12, 119);
			this.labelSetupAndArchiving.Name = "labelSetupAndArchiving";
			this.labelSetupAndArchiving.Size = new System.Drawing.Size(214, 20);
			this.labelSetupAndArchiving.Text = "Setup and Maintenance";
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(12, 238);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(65, 27);
			this.btnExit.TabIndex = 6;
			this.btnExit.Text = "0. Exit";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// labelCopyright
			// 
			this.labelCopyright.Location = new System.Drawing.Point(83, 244);
			this.labelCopyright.Name = "labelCopyright";
			this.labelCopyright.Size = new System.Drawing.Size(149, 21);
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(149, 0);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(88, 20);
			this.labelVersion.ParentChanged += new System.EventHandler(this.labelVersion_ParentChanged);
			// 
			// pictureBosonBee
			// 
			this.pictureBosonBee.Image = ((System.Drawing.Image)(resources.GetObject("pictureBosonBee.Image")));
			this.pictureBosonBee.Location = new System.Drawing.Point(7, 33);
			this.pictureBosonBee.Name = "pictureBosonBee";
			this.pictureBosonBee.Size = new System.Drawing.Size(64, 64);
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.pictureBosonBee);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelCopyright);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.labelSetupAndArchiving);
			this.Controls.Add(this.labelRouteReading);
			this.Controls.Add(this.btnUnarchiveRoutes);
			this.Controls.Add(this.btnProbeTest);
			this.Controls.Add(this.btnSettings);
			this.Controls.Add(this.btnUnloadRoutes);
			this.Controls.Add(this.btnReadRoutes);
			this.Controls.Add(this.btnLoadRoutes);
			this.KeyPreview = true;
			this.Name = "frmMain";
			this.Text = "Main";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmMain_KeyPress);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
			this.ResumeLayout(false);
		}
		#endregion

		private void labelVersion_ParentChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
