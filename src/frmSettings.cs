/*
 * Lets the user create or delete the local SQL Server Compact database file and edit three
 * settings (sync IP address, sync port, probe COM port), each kept as a row of the Setting table
 * keyed by i_SettingID. On load the form asks GlobalVars.dbi whether the database exists, enables
 * only the buttons that fit that state, and fills the fields from Setting rows. Save runs
 * Verify_Form, then Handle_Save updates or inserts each row, copies each value into its GlobalVars
 * field and closes the form. Create builds the folders, the file and five tables and then exits
 * the application. Delete disconnects the shared GlobalVars.dbi connection before removing the
 * file.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using System.Net.Sockets;
using System.IO;
using System.IO.Ports;

namespace PriteTra
{
    public partial class frmSettings : Form
    {
        /// <summary>
        /// InitializeComponent also attaches the Click, Load and KeyDown handlers below; stored
        /// values are read in frmSettings_Load, not here.
        /// </summary>
        public frmSettings()
        {
            InitializeComponent();
        }

        #region Event Handlers

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// CreateDB's result is not checked, so the restart message and Application.Exit run
        /// whether the database was created, already existed, or failed to build.
        /// </summary>
        private void btnDBCreate_Click(object sender, EventArgs e)
        {
            CreateDB();

            MessageBox.Show("Start the application again.  Exiting now.");
            Application.Exit();
        }

        #region CreateDB
        /// <summary>
        /// Returns false when the file already exists, when the engine cannot create it, or when
        /// the Route, Meter or Code table fails; returns true only after all five tables exist. The
        /// Config and Setting statements have no catch, so a SqlCeException there leaves this
        /// method and reaches btnDBCreate_Click.
        /// </summary>
        private bool CreateDB()
        {
            bool BReturnStatus = true;

            // The folders are created before the existence check, so both exist afterwards even
            // when the method returns false because a database is already there.
            if (!Directory.Exists(Definitions.defDatabaseFolder))
            {
                Directory.CreateDirectory(Definitions.defDatabaseFolder);
            }
            if (!Directory.Exists(Definitions.defImagesFolder))
            {
                Directory.CreateDirectory(Definitions.defImagesFolder);
            }

            string sMsg, sCaption;
            MessageBoxButtons buttons;

            // Check for existing database.  Disallow creation if one exists.
            if (File.Exists(Definitions.defDatabaseFolder + Definitions.defDatabaseName))
            {
                sMsg = "A database already exists.  Use Delete to delete the database first.";
                sCaption = "Database Exists";
                buttons = MessageBoxButtons.OK;
                System.Windows.Forms.MessageBox.Show(sMsg, sCaption, buttons, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

                return false;
            }

            // Set back to Default only after every table is created.
            Cursor.Current = Cursors.WaitCursor;

            // To create a database, instantiate a SqlCeEngine object, set the ConnectionString, and then call CreateDatabase.
            SqlCeEngine engine;
            try
            {
                // The engine only produces the empty file and is disposed by the using block; the
                // tables are then created over a separate SqlCeConnection.
                using (engine = new SqlCeEngine("Data Source = " + Definitions.defDatabaseFolder + Definitions.defDatabaseName))
                {
                    engine.CreateDatabase();
                }
            }
            #region Catch block 1
            catch
            {
                // Any exception from the engine constructor or CreateDatabase lands here, whatever
                // its cause, and no file is assumed to exist.
                sMsg = "Unable to create database.  Confirm SQL Compact Edition package is installed.";
                sCaption = "SQL Compact Edition failed.";
                buttons = MessageBoxButtons.OK;
                System.Windows.Forms.MessageBox.Show(sMsg, sCaption, buttons, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

                return false;
            }
            #endregion

            // Create tables needed.
            SqlCeConnection cn = new SqlCeConnection("Data Source = " + Definitions.defDatabaseFolder + Definitions.defDatabaseName);
            cn.Open();
            // This single command is reused for all five CREATE TABLE statements; only CommandText
            // changes between them.
            SqlCeCommand cmd = cn.CreateCommand();
            // UniqueID is a primary key with no IDENTITY, so any insert into Config must supply a
            // distinct value itself.
            cmd.CommandText = "CREATE TABLE Config(" +
                "UniqueID int PRIMARY KEY, " +
                "i_ConfigID int not null, " + 
                "s_Code nvarchar(20), " +
                "s_Descr nvarchar(50), " +
                "s_Text1Qual nchar(3), " +
                "s_Text1 nvarchar(50), " +
                "s_Text2Qual nchar(3), " +
                "s_Text2 nvarchar(50), " +
                "s_Text3Qual nchar(3), " +
                "s_Text3 nvarchar(50), " +
                "i_long1 int, " +
                "i_long2 int, " +
                "i_long3 int, " +
                "d_stamp_updated datetime, " +
                "i_Deleted tinyint, " +
                "i_Version int " +
                ")";
            // A failure here or at the Setting statement is not caught in this method.
            cmd.ExecuteNonQuery();

            // Create tables needed.
            cmd.CommandText = "CREATE TABLE Setting(" +
                "i_UniqueID int PRIMARY KEY IDENTITY(1,1), " +
                "i_SettingID int, " +
                "s_Code nvarchar(30)" +
                ")";
            // i_UniqueID is IDENTITY(1,1), which is why Handle_Save inserts only i_SettingID and
            // s_Code; i_SettingID has no unique constraint, yet every lookup in this form selects
            // by it.
            cmd.ExecuteNonQuery();

            // One row per route, keyed by an 8-character route number, with datetime stamps and
            // per-route counters.
            cmd.CommandText = "CREATE TABLE Route(" +
                "s_RouteNo nvarchar(8) PRIMARY KEY, " +
                "d_Created datetime, " +
                "d_Sent_To_Collector datetime, " +
                "d_Returned_From_Collector datetime, " +
                "i_Meter_Count int, " +
                "i_Keyed_Read_Count int, " +
                "i_Probe_Read_Count int, " +
                "i_RF_Read_Count int, " +
                "i_Processed_Count int, " +
                "i_Skipped_Count int, " +
                "i_Missed_Count int, " +
                "i_Deleted int" +
                ")";
            // From here each statement is guarded. A failure shows the exception text and returns
            // false, but the file and any tables already made stay on disk, so a second Create
            // stops at the "already exists" check until Delete is used.
            try
            {
                cmd.ExecuteNonQuery();
            }
            #region Catch SQL block 6
            catch (SqlCeException sqle)
            {
                MessageBox.Show("Failed to Create Route table:" + sqle.ToString());
                BReturnStatus = false;
                return BReturnStatus;
            }
            #endregion

             // Meter has no primary key, and its s_RouteNo matches Route's key type, nvarchar(8),
             // without a declared foreign key; s_Audit_Image is an image column.
             cmd.CommandText = "CREATE TABLE Meter(" +
                "s_RouteNo nvarchar(8), " + 
                "s_AccountID nvarchar(15), " +
                "s_Service_No nvarchar(5), " +
                "s_Name nvarchar(30), " +
                "s_Address1 nvarchar(30), " +
                "s_Address2 nvarchar(30), " +
                "s_Customer_Information nvarchar(15), " +
                "s_Meter_Status nchar(1), " +
                 "s_Meter_Type nchar(1), " +
                "i_Meter_Read_Sequence int, " +
                "s_Meter_Category nchar(1), " +
                "s_Text_Prompt nvarchar(4), " +
                "s_Read_Direction nchar(1), " +
                "i_Number_Of_Dials int, " +
                "i_Number_Of_Decimals int, " +
                "s_Read_Method nchar(1), " +
                "i_Previous_Reading int, " +
                "i_High_Consumption int, " +
                "i_Low_Consumption int, " +
                "i_High_Reading int, " +
                "i_Low_Reading int, " +
                "s_Read_Type nchar(2), " +
                "s_ERT_ID nvarchar(10), " +
                "s_Tag_ID nvarchar(10), " +
                "s_Reader_Note nvarchar(40), " +
                "s_Location nvarchar(12), " +
                "s_MeterID nvarchar(20), " +
                "s_Read_Status nchar(1), " +
                "i_Raw_Reading int, " +
                "i_Reading int, " +
                "d_ReadingDateTime datetime, " +
                "s_ReaderID nvarchar(5), " +
                "s_Skip_Code nchar(2), " +
                "s_Audit_Code nchar(2), " +
                "s_Audit_Image image, " +
                "s_Trouble_Code01 nchar(2), " +
                "s_Trouble_Code02 nchar(2), " +
                "s_Trouble_Code03 nchar(2), " +
                "s_Trouble_Code04 nchar(2), " +
                "s_Trouble_Code05 nchar(2), " +
                "s_Trouble_Code06 nchar(2)" +
                ")";
            try
            {
                cmd.ExecuteNonQuery();
            }
            #region Catch SQL block 6
            catch (SqlCeException sqle)
            {
                MessageBox.Show("Failed to Create Meter table:" + sqle.ToString());
                BReturnStatus = false;
                return BReturnStatus;
            }
            #endregion

             // A code is 5 characters, and its type is one character in s_Code_Type.
             cmd.CommandText = "CREATE TABLE Code(" +
                "s_Code nvarchar(5), " + 
                "s_Descr nvarchar(25), " +
                "s_Code_Type nvarchar(1)" +
                ") ";
            try
            {
                cmd.ExecuteNonQuery();
            }
            #region Catch SQL block 6
            catch (SqlCeException sqle)
            {
                MessageBox.Show("Failed to Create Code table:" + sqle.ToString());
                BReturnStatus = false;
                return BReturnStatus;
            }
            #endregion
            
            // The connection is closed only after the Code table is created.
            if (cn.State == ConnectionState.Open)
            {
                cn.Close();
            }

            Cursor.Current = Cursors.Default;

            // Reached only when all five CREATE TABLE statements succeeded.
            sMsg = "Database was created successfully. ";
            sCaption = "Create Database";
            buttons = MessageBoxButtons.OK;
            System.Windows.Forms.MessageBox.Show(sMsg, sCaption, buttons, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

            return BReturnStatus;
        }
#endregion

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteDB();  // Return value not used.
        }

        #region DeleteDB
        /// <summary>
        /// Asks for confirmation with No as the default button (Button2). Returns true only when
        /// the file was actually deleted; declining, a failed disconnect, a missing file and a
        /// delete exception each show a message and return false.
        /// </summary>
        private bool DeleteDB()
        {
            int iErrorNumber = 0;
            string sErrorDescr = "";
            bool BReturnStatus = true;

            string sMsg = "Only perform this if instructed to by support." + "\n" +
                "Are you sure you wish to delete the database? ";

            string sCaption = "Delete Database?";
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            DialogResult result;

            result = MessageBox.Show(sMsg,
                                sCaption,
                                buttons,
                               MessageBoxIcon.Question,
                              MessageBoxDefaultButton.Button2);

            if (result == DialogResult.Yes)
            {
                // Must disconnect from database or can't delete database file.
                // Disconnect from SysDB.
                if (!GlobalVars.dbi.DisconnectDB(ref sErrorDescr, ref iErrorNumber))
                {
                    // Returns before the wait cursor is set, so no cursor reset is needed on this
                    // path.
                    MessageBox.Show("Could not disconnect from DB");
                    return false;  // stop processing
                }

                Cursor.Current = Cursors.WaitCursor;

                // Checked after disconnecting; if no file is found the method reports nothing to
                // do and returns false, and the caller keeps its controls as they are.
                if (File.Exists(Definitions.defDatabaseFolder + Definitions.defDatabaseName))
                {
                    try
                    {
                        // Any exception from File.Delete is shown as a warning with its message
                        // and the method returns false.
                        File.Delete(Definitions.defDatabaseFolder + Definitions.defDatabaseName);
                    }
                    #region catch block
                    catch (Exception ex)
                    {
                        sCaption = "Exception Occurred. ";
                        sMsg = ex.Message;
                        buttons = MessageBoxButtons.OK;
                        MessageBox.Show(sMsg, sCaption, buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                        Cursor.Current = Cursors.Default;
                        return false;
                    }
                    #endregion
                }
                else
                {
                    sMsg = "A database was not found to delete.  Nothing to do.";
                    sCaption = "Delete Database";
                    buttons = MessageBoxButtons.OK;
                    System.Windows.Forms.MessageBox.Show(sMsg, sCaption, buttons, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

                    Cursor.Current = Cursors.Default;
                    return false;
                }

                // Nothing in this method reconnects GlobalVars.dbi after the file is gone.
                Cursor.Current = Cursors.Default;
                sMsg = "Database was deleted.";
                sCaption = "Delete Database";
                buttons = MessageBoxButtons.OK;
                System.Windows.Forms.MessageBox.Show(sMsg, sCaption, buttons, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
            else
            {
                sMsg = "Database was NOT deleted.";
                sCaption = "Delete Database";
                buttons = MessageBoxButtons.OK;
                System.Windows.Forms.MessageBox.Show(sMsg, sCaption, buttons, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return false;
            }

            return BReturnStatus;
        }
#endregion
        #region Handle_Save
        /// <summary>
        /// Saves three settings with one pattern: SelectReturnStringCol serves only as a test for
        /// an existing row (the value read into sData is not used), then an UPDATE or an INSERT is
        /// run. Each GlobalVars field is set before its write, so the in-memory value changes even
        /// when the write fails. The form closes at the end, after any failure messages.
        /// </summary>
        private void Handle_Save()
        {
            string sTableName = "Setting";
            string sWhere;

            string sColName = "s_Code";
            string sData = "";
            int iErrorNumber = 0;
            string sErrorDescr = "";

            // The enum value is cast to int and written as a bare number, so it needs no quoting.
            sWhere = "i_SettingID = " + (int)db.eSettingID.e_Setting_IPAddress;
            if (GlobalVars.dbi.SelectReturnStringCol(sTableName, sWhere, sColName, ref sData, ref sErrorDescr, ref iErrorNumber))
            {
                GlobalVars.s_Sync_IP_Address = txtIPAddress.Text;
                // Replace doubles each single quote so the text fits inside a SQL string literal;
                // for example a'b is sent as 'a''b'.
                string sCmd = "update Setting set s_Code = '" + txtIPAddress.Text.Replace("'", "''") + "' where i_SettingID = " +
                    (int)db.eSettingID.e_Setting_IPAddress;

                if (!GlobalVars.dbi.ExecuteNonQuery(sCmd, ref sErrorDescr, ref iErrorNumber))
                {
                    System.Windows.Forms.MessageBox.Show("Could not update Sync IP Address");
                }
            }
            else
            {
                GlobalVars.s_Sync_IP_Address = txtIPAddress.Text;
                // i_UniqueID is left out because the Setting table fills it from IDENTITY.
                string sCmd = "insert into Setting (i_SettingID, s_Code) values (" +
                    (int)db.eSettingID.e_Setting_IPAddress + ", '" + txtIPAddress.Text.Replace("'", "''") + "')";

                if (!GlobalVars.dbi.ExecuteNonQuery(sCmd, ref sErrorDescr, ref iErrorNumber))
                {
                    System.Windows.Forms.MessageBox.Show("Could not update Sync IP Address");
                }
            }

            // The port is stored as text in s_Code, nvarchar(30), not as a number; an empty box
            // passes Verify_Form and is saved as ''.
            sWhere = "i_SettingID = " + (int)db.eSettingID.e_Setting_Port;
            if (GlobalVars.dbi.SelectReturnStringCol(sTableName, sWhere, sColName, ref sData, ref sErrorDescr, ref iErrorNumber))
            {
                GlobalVars.s_Sync_Port = txtPort.Text;
                string sCmd = "update Setting set s_Code = '" + txtPort.Text.Replace("'", "''") + "' where i_SettingID = " +
                    (int)db.eSettingID.e_Setting_Port;

                if (!GlobalVars.dbi.ExecuteNonQuery(sCmd, ref sErrorDescr, ref iErrorNumber))
                {
                    System.Windows.Forms.MessageBox.Show("Could not update Sync Port");
                }
            }
            else
            {
                GlobalVars.s_Sync_Port = txtPort.Text;
                string sCmd = "insert into Setting (i_SettingID, s_Code) values (" +
                    (int)db.eSettingID.e_Setting_Port + ", '" + txtPort.Text.Replace("'", "''") + "')";
                
                if (!GlobalVars.dbi.ExecuteNonQuery(sCmd, ref sErrorDescr, ref iErrorNumber))
                {
                    System.Windows.Forms.MessageBox.Show("Could not update Sync Port");
                }
            }

            // Load always sets SelectedIndex to 0 or higher, except when the stored value matches
            // neither a port nor "Not Used". In that case SelectedIndex is -1 and, unless the user
            // picks an entry, the stored port is kept.
            string sProbeNew = cmbProbePort.SelectedIndex < 0 ? GlobalVars.s_Probe_Com_Port : cmbProbePort.Items[cmbProbePort.SelectedIndex].ToString();
            // Updated before the database write, as for the other two settings.
            GlobalVars.s_Probe_Com_Port = sProbeNew;

            sWhere = "i_SettingID = " + (int)db.eSettingID.e_Setting_ProbeComPort;
            if (GlobalVars.dbi.SelectReturnStringCol(sTableName, sWhere, sColName, ref sData, ref sErrorDescr, ref iErrorNumber))
            {
                string sCmd = "update Setting set s_Code = '" + sProbeNew.Replace("'", "''") + "' where i_SettingID = " +
                    (int)db.eSettingID.e_Setting_ProbeComPort;

                if (!GlobalVars.dbi.ExecuteNonQuery(sCmd, ref sErrorDescr, ref iErrorNumber))
                {
                    System.Windows.Forms.MessageBox.Show("Could not update Probe Com Port");
                }
            }
            else
            {
                string sCmd = "insert into Setting (i_SettingID, s_Code) values (" +
                    (int)db.eSettingID.e_Setting_ProbeComPort + ", '" + sProbeNew.Replace("'", "''") + "')";

                if (!GlobalVars.dbi.ExecuteNonQuery(sCmd, ref sErrorDescr, ref iErrorNumber))
                {
                    System.Windows.Forms.MessageBox.Show("Could not update Probe Com Port");
                }
            }

            // Closes even after a "Could not update" message.
            this.Close();
        }
#endregion
        #region Verify_Form
        /// <summary>
        /// Both checks always run, so the user can see two messages in one Save; an empty IP or
        /// port box skips its check and passes.
        /// </summary>
        private bool Verify_Form()
        {
            bool bReturnStatus = true;

            string sMsg, sCaption;
            MessageBoxButtons buttons;

            // Check IP Address for 3 dots
            if (txtIPAddress.Text.Length > 0)
            {
                int iDotCount = 0;
                string sTemp = txtIPAddress.Text;
                for (int ix = 0; ix < sTemp.Length; ix++)
                {
                    char cChar = sTemp[ix];
                    if (cChar == '.')
                    {
                        iDotCount = iDotCount + 1;
                    }
                }
                if (iDotCount != 3)
                {
                    sMsg = "IP address must be separated by 3 dots.";
                    sCaption = "IP Address Invalid";
                    buttons = MessageBoxButtons.OK;
                    System.Windows.Forms.MessageBox.Show(sMsg, sCaption, buttons, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    bReturnStatus = false;
                }
            }

            // Check Port
            if (txtPort.Text.Length > 0)
            {
                bool bRetVal = true;
                try
                {
                    // The text must parse as an Int32 in the range the message names.
                    int iPort = Convert.ToInt32(txtPort.Text);
                    // For example "8731" passes, "1023" and "70000" fail, and "abc"
                    // (FormatException) or a value beyond Int32 (OverflowException) is caught
                    // below and also fails.
                    bRetVal = (iPort >= 1024) && (iPort <= 65353);
                }
                catch
                {
                    bRetVal = false;
                }
                if (!bRetVal)
                {
                    sMsg = "Port must be 1024 thru 65353. Default = 8731";
                    sCaption = "Port # Invalid";
                    buttons = MessageBoxButtons.OK;
                    System.Windows.Forms.MessageBox.Show(sMsg, sCaption, buttons, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    bReturnStatus = false;
                }
            }
            

            return bReturnStatus;
        }
#endregion

        /// <summary>
        /// Handle_Save runs, and the form closes, only when Verify_Form returns true; otherwise the
        /// form stays open with its messages shown.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            bool bVerifyReturn = Verify_Form();
            if (bVerifyReturn)
            {
                Handle_Save();
            }
        }

        /// <summary>
        /// With no database, editing and Delete are disabled, Create stays enabled, and the method
        /// returns before the combo box is filled. With a database, Create is disabled. A missing
        /// IP row gives an empty box, and a missing port row gives 8731, the default named in
        /// Verify_Form's message.
        /// </summary>
        private void frmSettings_Load(object sender, EventArgs e)
        {
            string TABLENAME = "Setting";
            string WHERECLAUSE;
            string sColName = "s_Code";
            string sData = "";
            int iErrorNumber = 0;
            string sErrorDescr = "";

            if (!GlobalVars.dbi.DoesDatabaseExist())
            {
                btnSave.Enabled = false;
                txtIPAddress.Enabled = false;
                txtPort.Enabled = false;
                cmbProbePort.Enabled = false;
                btnDelete.Enabled = false;
                return;
            }
            else
            {
                btnDBCreate.Enabled = false;
            }

            WHERECLAUSE = "i_SettingID = " + (int)db.eSettingID.e_Setting_IPAddress;
            if (GlobalVars.dbi.SelectReturnStringCol(TABLENAME, WHERECLAUSE, sColName, ref sData, ref sErrorDescr, ref iErrorNumber))
            {
                txtIPAddress.Text = sData;
            }
            else
            {
                txtIPAddress.Text = "";
            }

            WHERECLAUSE = "i_SettingID = " + (int)db.eSettingID.e_Setting_Port;
            if (GlobalVars.dbi.SelectReturnStringCol(TABLENAME, WHERECLAUSE, sColName, ref sData, ref sErrorDescr, ref iErrorNumber))
            {
                txtPort.Text = sData;
            }
            else
            {
                txtPort.Text = "8731";
            }

            // "Not Used" takes index 0, then ports follow in al_CommPort order, so the port at
            // list position ix sits at combo index ix + 1.
            cmbProbePort.Items.Add("Not Used");
            foreach (string sPort in GlobalVars.al_CommPort)
            {
                cmbProbePort.Items.Add(sPort);
            }

            WHERECLAUSE = "i_SettingID = " + (int)db.eSettingID.e_Setting_ProbeComPort;
            if (GlobalVars.dbi.SelectReturnStringCol(TABLENAME, WHERECLAUSE, sColName, ref sData, ref sErrorDescr, ref iErrorNumber))
            {
                // The loop has no break, so if a port name appears twice the later index is
                // selected.
                for (int ix = 0; ix < GlobalVars.al_CommPort.Count; ix++)
                {
                    if ((string)GlobalVars.al_CommPort[ix] == sData)
                    {
                        cmbProbePort.SelectedIndex = ix + 1;  // because Not USed is 0
                    }
                }
                // If the stored text matches neither a port nor "Not Used", SelectedIndex stays
                // -1, the case Handle_Save handles by keeping GlobalVars.s_Probe_Com_Port.
                if (sData == "Not Used")
                {
                    cmbProbePort.SelectedIndex = 0;
                }
            }
            else
            {
                // With no stored probe row, "Not Used" is selected.
                cmbProbePort.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// This is the handler the designer attaches to btnDelete. On success the controls are set
        /// to the same state Load uses when no database exists; on false they are left unchanged.
        /// </summary>
        private void btnDelete_Click_1(object sender, EventArgs e)
        {
            bool bRetVal = DeleteDB();
            if (bRetVal)
            {
                btnSave.Enabled = false;
                txtIPAddress.Enabled = false;
                txtPort.Enabled = false;
                cmbProbePort.Enabled = false;
                btnDelete.Enabled = false;
                btnDBCreate.Enabled = true;
            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so the form sees key presses before its controls do;
        /// each listed case only breaks and e.Handled is not set, so the keys reach the focused
        /// control as usual.
        /// </summary>
        private void frmSettings_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Left:
                    break;
                case Keys.Right:
                    break;
                case Keys.Up:
                    break;
                case Keys.Down:
                    break;
                case Keys.Return:
                    break;
            }
        }

#endregion

    }
}
