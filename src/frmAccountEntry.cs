/*
 * Shows one route meter at a time from the caller's dtMeter table and saves readings, skips,
 * trouble codes and clears through GlobalVars.dbi. Each save calls the database first and updates
 * the DataRow only on success, so the table stays in step with what was stored. Readings come from
 * the keypad or from a serial probe. Probe data arrives on another thread, is marshalled to the
 * form, stored by pad ID and put in the reading box. It is not saved until Enter or Return runs
 * Handle_Reading. After a reading or skip the form moves one meter in the direction held in e_rd,
 * which the entry menu can change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PriteTra
{
    /// <summary>
    /// Walks one route's meters: a keyed or probe reading, a skip or trouble codes from the entry
    /// menu, find, details and clear. Every change goes to the database through GlobalVars.dbi and
    /// into the caller's dtMeter row, so the route grid shows the new counts when this closes.
    /// </summary>
    public partial class frmAccountEntry : Form
    {
        /// <summary>
        /// Set by frmReadRoutes before the form is shown: the route's meters in read-sequence
        /// order, the search results table, the probe readings by pad ID, the skip and trouble
        /// codes, and the number of probe reads on the route.
        /// </summary>
        public DataTable dtMeter;
        public DataTable dtMeterSearchResults;
        public Dictionary<int, int> dict_Probe_PadID;
        public DataTable dtCode;
        public int i_Probe_Count;

        /// <summary>
        /// Row index into dtMeter of the meter on screen; every handler reads and writes this same
        /// row.
        /// </summary>
        private int i_Current;
        /// <summary>
        /// Direction of the automatic move after a saved reading or skip; it starts forward and
        /// only the entry menu changes it.
        /// </summary>
        private e_Read_Direction e_rd;
        /// <summary>
        /// Stays null when the route has no probe reads or no probe port is set, so the Closed
        /// handler checks it.
        /// </summary>
        private ProbeComm pc;
        /// <summary>
        /// -1 means no "P" record has arrived yet, so an "R" record before it is ignored.
        /// </summary>
        private int i_Probe_PadID = -1;

        public frmAccountEntry()
        {
            InitializeComponent();
        }

        private void frmAccountEntry_Load(object sender, EventArgs e)
        {
            e_rd = e_Read_Direction.rd_Forward;

            // With no rows, every action control is disabled and ShowMeter is never called,
            // because it would index row 0 of an empty table.
            if (dtMeter.Rows.Count == 0)
            {
                labelName.Text = "This route has no meters.";
                btnEnter.Enabled = btnPrevious.Enabled = btnNext.Enabled = false;
                btnFind.Enabled = btnDetails.Enabled = btnMenu.Enabled = btnClear.Enabled = false;
                textReading.Enabled = false;
                return;
            }

            // Start at the first meter not yet read or skipped.
            i_Current = 0;
            // Scanning from the end down leaves the lowest "N" index. For statuses R, S, N, R, N
            // it sets 4, then 2, and starts at meter 3; with no "N" it stays at 0.
            for (int ix = dtMeter.Rows.Count - 1; ix >= 0; ix--)
            {
                if (dtMeter.Rows[ix]["s_Read_Status"].ToString() == "N")
                {
                    i_Current = ix;
                }
            }

            if (i_Probe_Count > 0 && GlobalVars.s_Probe_Com_Port.Length > 0 && GlobalVars.s_Probe_Com_Port != "Not Used")
            {
                string s_Error = "";
                pc = new ProbeComm(GlobalVars.s_Probe_Com_Port, true, 115200);
                // A failed open only shows a message; the form stays usable for keyed readings.
                if (!pc.OpenPort(ref s_Error, Callback_Message, Callback_ReadData, ProbeComm.e_Debug_Level.dl_NoDebug))
                {
                    ShowMessage("Failed to open Probe Comm Port " + GlobalVars.s_Probe_Com_Port + ".", s_Error + " Key the readings.", "OK", "");
                }
            }

            ShowMeter();
        }

        private void frmAccountEntry_Closed(object sender, EventArgs e)
        {
            string s_Error = "";

            if (pc != null)
            {
                pc.ClosePort(ref s_Error);
            }
        }

        private int ShowMessage(string s_Message1, string s_Message2, string s_Button1, string s_Button2)
        {
            frmMessage frmMessage1 = new frmMessage();
            frmMessage1.s_Message1 = s_Message1;
            frmMessage1.s_Message2 = s_Message2;
            frmMessage1.s_Button_Message1 = s_Button1;
            frmMessage1.s_Button_Message2 = s_Button2;
            frmMessage1.ShowDialog();
            frmMessage1.Dispose();
            // Callers read the result as the chosen button's index; Handle_Reading goes ahead only
            // on 0, its first button.
            return frmMessage1.i_Button_Selected;
        }

        private void ShowMeter()
        {
            DataRow r = dtMeter.Rows[i_Current];
            int i_PadID;

            labelPosition.Text = "Meter " + (i_Current + 1) + " of " + dtMeter.Rows.Count;
            labelAccount.Text = "Account: " + r["s_AccountID"] + "-" + r["s_Service_No"];
            labelName.Text = r["s_Name"].ToString();
            labelAddress1.Text = r["s_Address1"].ToString();
            labelAddress2.Text = r["s_Address2"].ToString();
            labelMeterID.Text = "Meter ID: " + r["s_MeterID"];
            labelNote.Text = r["s_Reader_Note"].ToString();

            // Any status other than "R" or "S", including "N", shows as MISSED.
            switch (r["s_Read_Status"].ToString())
            {
                case "R":
                    labelStatus.Text = "READ: " + r["i_Reading"];
                    break;
                case "S":
                    labelStatus.Text = "SKIPPED: " + r["s_Skip_Code"];
                    break;
                default:
                    labelStatus.Text = "MISSED";
                    break;
            }

            // A probe reading already taken for this meter's pad waits in the box to be applied.
            textReading.Text = "";
            // A tag that is not a number, or a pad with no probe reading, leaves the box empty, so
            // nothing from the previous meter is carried over.
            if (int.TryParse(r["s_Tag_ID"].ToString(), out i_PadID) && dict_Probe_PadID.ContainsKey(i_PadID))
            {
                textReading.Text = dict_Probe_PadID[i_PadID].ToString();
            }
            // Focus lets the digit keys go straight into the box; with KeyPreview the form still
            // sees Return, Up and Down first.
            textReading.Focus();
        }

        /// <summary>
        /// The meter shown, as the database routines and the details form take it.
        /// </summary>
        private MeterItemClass MeterFromRow(DataRow r)
        {
            // Only route, account, service, reading limits, status and reading are copied. Skip
            // and trouble codes are set by the caller where they are needed.
            MeterItemClass mi = new MeterItemClass();

            mi.s_RouteNo = r["s_RouteNo"].ToString();
            mi.s_AccountID = r["s_AccountID"].ToString();
            mi.s_Service_No = r["s_Service_No"].ToString();
            mi.i_Previous_Reading = Convert.ToInt32(r["i_Previous_Reading"]);
            mi.i_High_Reading = Convert.ToInt32(r["i_High_Reading"]);
            mi.i_Low_Reading = Convert.ToInt32(r["i_Low_Reading"]);
            mi.s_Read_Status = r["s_Read_Status"].ToString();
            mi.i_Reading = Convert.ToInt32(r["i_Reading"]);
            return mi;
        }

        /// <summary>
        /// Moves one meter; at either end of the route it stays and says so.
        /// </summary>
        private void Handle_Move(e_Read_Direction e_Direction)
        {
            // Example: on a 10-meter route at index 9, forward gives 10, so "End of route." shows
            // and the index stays 9.
            int ix = (e_Direction == e_Read_Direction.rd_Forward) ? i_Current + 1 : i_Current - 1;

            if (ix < 0 || ix >= dtMeter.Rows.Count)
            {
                ShowMessage(ix < 0 ? "Beginning of route." : "End of route.", "", "OK", "");
                return;
            }
            i_Current = ix;
            ShowMeter();
        }

        /// <summary>
        /// A meter already read or skipped is cleared first, so its route counts are undone
        /// before the new reading or skip counts it again.
        /// </summary>
        private bool ClearIfTaken(DataRow r, MeterItemClass mi)
        {
            string s_Err = "";
            int i_Err_Code = 0;
            string s_Status = r["s_Read_Status"].ToString();

            // An unread meter needs no database call and counts as cleared.
            if (s_Status != "R" && s_Status != "S")
            {
                return true;
            }
            // The flag tells the database whether a skip or a reading is being undone.
            if (!GlobalVars.dbi.ClearReading(mi, s_Status == "S", ref s_Err, ref i_Err_Code))
            {
                ShowMessage("Could not clear the meter.", s_Err, "OK", "");
                return false;
            }
            // The row is reset only after the database clear succeeds. On failure it is left as it
            // was and the caller stops.
            r["s_Read_Status"] = "N";
            r["i_Reading"] = 0;
            r["d_ReadingDateTime"] = "1901-01-01";
            r["s_ReaderID"] = "";
            r["s_Skip_Code"] = "";
            for (int ix = 1; ix <= 6; ix++)
            {
                r["s_Trouble_Code0" + ix] = "";
            }
            return true;
        }

        private void Handle_Reading()
        {
            DataRow r = dtMeter.Rows[i_Current];
            string s_Keyed = textReading.Text.Trim();
            string s_Filled = s_Keyed;
            int i_Dials = Convert.ToInt32(r["i_Number_Of_Dials"]);
            int i_High = Convert.ToInt32(r["i_High_Reading"]);
            int i_Low = Convert.ToInt32(r["i_Low_Reading"]);
            int i_Raw, i_Reading;
            string s_Err = "";
            int i_Err_Code = 0;

            // An empty entry starts false; any character outside 0 to 9 turns it false.
            bool b_Digits = s_Keyed.Length > 0;
            foreach (char c in s_Keyed)
            {
                b_Digits = b_Digits && c >= '0' && c <= '9';
            }
            if (!b_Digits)
            {
                ShowMessage("The reading must be digits only.", "Key the reading again.", "OK", "");
                return;
            }
            // A dial count of 0 turns off both this length check and the zero fill below.
            if (i_Dials > 0 && s_Keyed.Length > i_Dials)
            {
                ShowMessage("The reading has more digits than the meter's " + i_Dials + " dials.", "Key the reading again.", "OK", "");
                return;
            }
            if (GlobalVars.b_AutoFillZeroReading && s_Keyed.Length < i_Dials)
            {
                // Example: 5 dials, "123" keyed, fill on: the saved reading is 12300 and the raw
                // reading 123. With fill off both are 123.
                s_Filled = s_Keyed.PadRight(i_Dials, '0');
            }
            // TryParse fails past int.MaxValue, for instance on ten digits such as "9999999999".
            // The raw value and the filled value must both fit.
            if (!int.TryParse(s_Keyed, out i_Raw) || !int.TryParse(s_Filled, out i_Reading))
            {
                ShowMessage("The reading is too large.", "Key the reading again.", "OK", "");
                return;
            }
            // A high limit of 0 means no upper bound; the low limit is always checked. Example:
            // low 1000, reading 950 gives "below the low 1000".
            if ((i_High > 0 && i_Reading > i_High) || i_Reading < i_Low)
            {
                if (ShowMessage("Reading " + i_Reading + " is " + (i_Reading < i_Low ? "below the low " + i_Low : "above the high " + i_High) + ".",
                                "Accept it or key it again?", "Accept", "Re-key") != 0)
                {
                    return;
                }
            }

            MeterItemClass mi = MeterFromRow(r);
            mi.i_Raw_Reading = i_Raw;
            mi.i_Reading = i_Reading;
            mi.d_ReadingDateTime = DateTime.Now;
            // Clearing comes before ApplyReading, so a meter already read or skipped is counted
            // once. If the save then fails, the row keeps its cleared values.
            if (!ClearIfTaken(r, mi))
            {
                return;
            }
            if (!GlobalVars.dbi.ApplyReading(mi, ref s_Err, ref i_Err_Code))
            {
                ShowMessage("Could not save the reading.", s_Err, "OK", "");
                return;
            }
            r["s_Read_Status"] = "R";
            r["i_Reading"] = i_Reading;
            // The time is stored as DateTime.ToString() text in the current culture.
            r["d_ReadingDateTime"] = mi.d_ReadingDateTime.ToString();
            // The meter is redrawn with its new status before moving. At either end of the route,
            // Handle_Move shows its message and this meter stays on screen.
            ShowMeter();
            Handle_Move(e_rd);
        }

        private void Handle_Menu()
        {
            DataRow r = dtMeter.Rows[i_Current];
            MeterItemClass mi = MeterFromRow(r);
            string s_Err = "";
            int i_Err_Code = 0;

            frmEntryMenu frmEntryMenu1 = new frmEntryMenu();
            // The direction goes in and is read back, so a change made in the menu decides later
            // automatic moves.
            frmEntryMenu1.e_rd = e_rd;
            frmEntryMenu1.dtCode = dtCode;
            frmEntryMenu1.ShowDialog();
            frmEntryMenu1.Dispose();
            e_rd = frmEntryMenu1.e_rd;

            // Any other action, such as leaving the menu without a choice, changes nothing.
            switch (frmEntryMenu1.entry_action)
            {
                case e_Account_Entry_Action.aea_Skip:
                    mi.s_Skip_Code = frmEntryMenu1.s_Action_Code1;
                    // ClearIfTaken reads the old status from the row, not from mi, so setting "S"
                    // here does not stop a clear.
                    mi.s_Read_Status = "S";
                    if (!ClearIfTaken(r, mi))
                    {
                        return;
                    }
                    if (!GlobalVars.dbi.ApplySkipCode(mi, ref s_Err, ref i_Err_Code))
                    {
                        ShowMessage("Could not save the skip code.", s_Err, "OK", "");
                        return;
                    }
                    r["s_Read_Status"] = "S";
                    r["s_Skip_Code"] = mi.s_Skip_Code;
                    ShowMeter();
                    Handle_Move(e_rd);
                    break;

                case e_Account_Entry_Action.aea_Trouble:
                    // Trouble codes are added without clearing the meter. They do not change its
                    // read status and do not move to another meter.
                    mi.s_Trouble_Code01 = frmEntryMenu1.s_Action_Code1;
                    mi.s_Trouble_Code02 = frmEntryMenu1.s_Action_Code2;
                    mi.s_Trouble_Code03 = frmEntryMenu1.s_Action_Code3;
                    mi.s_Trouble_Code04 = frmEntryMenu1.s_Action_Code4;
                    mi.s_Trouble_Code05 = frmEntryMenu1.s_Action_Code5;
                    mi.s_Trouble_Code06 = frmEntryMenu1.s_Action_Code6;
                    if (!GlobalVars.dbi.ApplyTroubleCodes(mi, ref s_Err, ref i_Err_Code))
                    {
                        ShowMessage("Could not save the trouble codes.", s_Err, "OK", "");
                        return;
                    }
                    r["s_Trouble_Code01"] = mi.s_Trouble_Code01;
                    r["s_Trouble_Code02"] = mi.s_Trouble_Code02;
                    r["s_Trouble_Code03"] = mi.s_Trouble_Code03;
                    r["s_Trouble_Code04"] = mi.s_Trouble_Code04;
                    r["s_Trouble_Code05"] = mi.s_Trouble_Code05;
                    r["s_Trouble_Code06"] = mi.s_Trouble_Code06;
                    ShowMeter();
                    break;
            }
        }

        private void Handle_Find()
        {
            frmAccountSearch frmAccountSearch1 = new frmAccountSearch();
            frmAccountSearch1.dtMeter = dtMeter;
            frmAccountSearch1.dtMeterSearchResults = dtMeterSearchResults;
            frmAccountSearch1.ShowDialog();
            frmAccountSearch1.Dispose();

            if (!frmAccountSearch1.b_Goto_Chosen)
            {
                return;
            }
            // The first row matching both account and service number becomes current. With no
            // match, the meter shown stays the same.
            for (int ix = 0; ix < dtMeter.Rows.Count; ix++)
            {
                if (dtMeter.Rows[ix]["s_AccountID"].ToString() == frmAccountSearch1.s_AccountID
                    && dtMeter.Rows[ix]["s_Service_No"].ToString() == frmAccountSearch1.s_Service_No)
                {
                    i_Current = ix;
                    ShowMeter();
                    return;
                }
            }
        }

        private void Handle_Details()
        {
            frmAccountDetails frmAccountDetails1 = new frmAccountDetails();
            // The details form gets only the fields MeterFromRow copies.
            frmAccountDetails1.mi = MeterFromRow(dtMeter.Rows[i_Current]);
            frmAccountDetails1.ShowDialog();
            frmAccountDetails1.Dispose();
        }

        private void Handle_Clear()
        {
            DataRow r = dtMeter.Rows[i_Current];

            // ShowMeter runs only if the clear worked; an unread meter also redraws.
            if (ClearIfTaken(r, MeterFromRow(r)))
            {
                ShowMeter();
            }
        }

        /// <summary>
        /// The probe's log messages are not shown on this screen.
        /// </summary>
        private void Callback_Message(string s_Message)
        {
        }

        /// <summary>
        /// Runs on the serial thread, so the data is handed to the form's thread.
        /// </summary>
        private void Callback_ReadData(string s_Message)
        {
            if (InvokeRequired)
            {
                // Invoke blocks the serial thread until the form's thread has handled the record,
                // so records are handled in arrival order.
                Invoke(new Action<string>(Handle_ProbeData), s_Message);
            }
            else
            {
                Handle_ProbeData(s_Message);
            }
        }

        /// <summary>
        /// "P" gives the pad ID of the record; the "R" that follows is its reading, kept by pad ID.
        /// The meter with that pad as its tag is shown with the reading in the box.
        /// </summary>
        private void Handle_ProbeData(string s_Message)
        {
            int i_Value;

            // The first character is the record type and the rest must parse as an integer;
            // shorter or non-numeric records are dropped.
            if (s_Message.Length < 2 || !int.TryParse(s_Message.Substring(1), out i_Value))
            {
                return;
            }
            switch (s_Message[0])
            {
                case 'P':
                    // The pad ID is kept, so a later "R" without a new "P" overwrites that same
                    // pad's reading.
                    i_Probe_PadID = i_Value;
                    break;
                case 'R':
                    if (i_Probe_PadID < 0)
                    {
                        return;
                    }
                    // Example: "P17" then "R4520" stores 4520 under pad 17. It shows the meter
                    // whose tag parses as 17, and ShowMeter places 4520 in the box. If no meter
                    // has that tag, the reading is kept but the screen does not change.
                    dict_Probe_PadID[i_Probe_PadID] = i_Value;
                    for (int ix = 0; ix < dtMeter.Rows.Count; ix++)
                    {
                        int i_Tag;
                        if (int.TryParse(dtMeter.Rows[ix]["s_Tag_ID"].ToString(), out i_Tag) && i_Tag == i_Probe_PadID)
                        {
                            i_Current = ix;
                            ShowMeter();
                            return;
                        }
                    }
                    break;
            }
        }

        private void btnEnter_Click(object sender, EventArgs e)
        {
            Handle_Reading();
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            Handle_Move(e_Read_Direction.rd_Reverse);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            Handle_Move(e_Read_Direction.rd_Forward);
        }

        private void btnMenu_Click(object sender, EventArgs e)
        {
            Handle_Menu();
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            Handle_Find();
        }

        private void btnDetails_Click(object sender, EventArgs e)
        {
            Handle_Details();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            Handle_Clear();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// KeyPreview is on. The digit keys go to the reading box, so only Return, Up and Down act
        /// here, and only while the route has meters.
        /// </summary>
        private void frmAccountEntry_KeyDown(object sender, KeyEventArgs e)
        {
            // Same guard as Load: the handlers below all index a current row.
            if (dtMeter.Rows.Count == 0)
            {
                return;
            }
            switch (e.KeyCode)
            {
                case Keys.Return:
                    Handle_Reading();
                    // Marking the key handled keeps Return and the arrows from also acting in the
                    // reading box.
                    e.Handled = true;
                    break;
                case Keys.Up:
                    Handle_Move(e_Read_Direction.rd_Reverse);
                    e.Handled = true;
                    break;
                case Keys.Down:
                    Handle_Move(e_Read_Direction.rd_Forward);
                    e.Handled = true;
                    break;
            }
        }
    }
}
