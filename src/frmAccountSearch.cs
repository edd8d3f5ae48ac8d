/*
 * Lets the user find meter rows by a case-insensitive substring of the name, first address line or
 * meter ID, then pick one row and return its account and service numbers to the caller. The caller
 * must set dtMeter and dtMeterSearchResults before the form loads, since Load and every search use
 * both. dtMeter's columns carry the same s_ names as MeterItemClass fields, while the results
 * table uses the unprefixed names. Each search clears dtMeterSearchResults and refills it through
 * AddRowToSearchResults, and the grid shows that table directly. After the form closes, the caller
 * reads b_Goto_Chosen, s_AccountID and s_Service_No.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;

namespace PriteTra
{
    public partial class frmAccountSearch : System.Windows.Forms.Form
    {
        /// <summary>
        /// Window message ids and scroll-bar codes for SendMessage; vertical and horizontal codes
        /// share values (SB_LINEUP and SB_LINELEFT are both 0) because the message, WM_VSCROLL or
        /// WM_HSCROLL, decides the direction.
        /// </summary>
        private const int WM_HSCROLL = 0x114;
        private const int WM_VSCROLL = 0x115;

        private const int SB_LINEUP = 0;
        private const int SB_LINELEFT = 0;
        private const int SB_LINEDOWN = 1;
        private const int SB_LINERIGHT = 1;
        private const int SB_PAGEUP = 2;
        private const int SB_PAGELEFT = 2;
        private const int SB_PAGEDOWN = 3;
        private const int SB_PAGERIGHT = 3;
        private const int SB_TOP = 6;
        private const int SB_LEFT = 6;
        private const int SB_BOTTOM = 7;
        private const int SB_RIGHT = 7;
        private const int SB_ENDSCROLL = 8;

        /// <summary>
        /// P/Invoke into the Windows CE core library, used to send WM_VSCROLL straight to the
        /// grid's window so the Up and Down buttons can page it.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);

        public DataTable dtMeter;               // meter table
        public DataTable dtMeterSearchResults;   // search results display
        public String s_AccountID;
        public String s_Service_No;
        /// <summary>
        /// Set to true only by buttonGoto_Click, just before Close; closing any other way leaves it
        /// unchanged.
        /// </summary>
        public bool b_Goto_Chosen;

        public frmAccountSearch()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears rows left from an earlier search so the grid opens empty, and keeps Goto disabled
        /// until dataGridSearchResults_CurrentCellChanged reports a current row.
        /// </summary>
        private void frmAccountSearch_Load(object sender, EventArgs e)
        {
            dtMeterSearchResults.Rows.Clear();
            dataGridSearchResults.Refresh();

            if (dataGridSearchResults.CurrentRowIndex > 0)
                dataGridSearchResults.UnSelect(dataGridSearchResults.CurrentRowIndex);
            buttonGoto.Enabled = false;
            textSearch.Text = "";
            textSearch.Focus();
            // ConfigureGrid runs last; it rebinds the grid to dtMeterSearchResults and clears any
            // table style added by an earlier load before adding its own.
            ConfigureGrid();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {          
        }

        private void btnClose_Click(object sender, EventArgs e)
        {            
        }

        private void textSearch_TextChanged(object sender, EventArgs e)
        {          
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonGoto_Click(object sender, EventArgs e)
        {
            DataRow r;
            // CurrentRowIndex is -1 when the grid has no current row, and Goto then returns
            // without closing.
            var i = dataGridSearchResults.CurrentRowIndex;
            if (i < 0)
                return;

            // The grid is bound to dtMeterSearchResults, so the grid's row index is used as the
            // table's row index to find the chosen match.
            r = dtMeterSearchResults.Rows[i];
            s_AccountID = r["AccountID"].ToString();
            s_Service_No = r["Service_No"].ToString();
            b_Goto_Chosen = true;
            Close();
        }

        private void dataGridRoutes_CurrentCellChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Binds the grid to the results table and shows only its Name column. The style takes
        /// effect only while the table's TableName is MeterSearchResults, because DataGrid matches
        /// table styles to tables by MappingName. Always returns true.
        /// </summary>
        private bool ConfigureGrid()
        {
            bool b_Success = true;

            dataGridSearchResults.DataSource = dtMeterSearchResults;

            var tableStyle = new DataGridTableStyle();
            tableStyle.MappingName = "MeterSearchResults";

            var nameStyle = new DataGridTextBoxColumn();
            nameStyle.MappingName = "Name";
            nameStyle.HeaderText = "Name";
            // Column width and row height follow the screen width: 240 gives 90 and 20, and 480
            // doubles both to 180 and 40; any other width keeps the grid's defaults.
            switch(GlobalVars.i_Screen_Width)
            {
                case 240:
                    nameStyle.Width = 90;
                    break;
                case 480:
                    nameStyle.Width = 180;
                    break;
            }
            tableStyle.GridColumnStyles.Add(nameStyle);

            dataGridSearchResults.TableStyles.Clear();
            dataGridSearchResults.TableStyles.Add(tableStyle);
            dataGridSearchResults.RowHeadersVisible = false;

            switch(GlobalVars.i_Screen_Width)
            {
                case 240:
                    dataGridSearchResults.PreferredRowHeight = 20;
                    break;
                case 480:
                    dataGridSearchResults.PreferredRowHeight = 40;
                    break;
            }

            return b_Success;
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            // Scrolls the grid up by one page, as if the page area of its vertical scroll bar were
            // tapped.
            SendMessage(dataGridSearchResults.Handle, WM_VSCROLL, (IntPtr)SB_PAGEUP, IntPtr.Zero);
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            // Same as buttonUp_Click, but one page down.
            SendMessage(dataGridSearchResults.Handle, WM_VSCROLL, (IntPtr)SB_PAGEDOWN, IntPtr.Zero);
        }

        private void dataGridSearchResults_KeyDown(object sender, KeyEventArgs e)
        {
            return;
        }

        private void dataGridSearchResults_MouseDown(object sender, MouseEventArgs e)
        {
            return;
        }

        // add row to meter search results table
        private void AddRowToSearchResults(DataRow r)
        {
            var new_row = dtMeterSearchResults.NewRow();
            new_row["AccountID"] = r["s_AccountID"];
            new_row["Service_No"] = r["s_Service_No"];
            new_row["Name"] = r["s_Name"];
            new_row["Address1"] = r["s_Address1"];
            new_row["Meter_Type"] = r["s_Meter_Type"];
            new_row["MeterID"] = r["s_MeterID"];
            dtMeterSearchResults.Rows.Add(new_row);
        }

        private void buttonSearchName_Click(object sender, EventArgs e)
        {
            // Results are cleared before the empty-text check, so searching with an empty box
            // empties the list instead of keeping the old matches.
            dtMeterSearchResults.Rows.Clear();

            if (textSearch.Text.Length == 0)
                return;

            Cursor.Current = Cursors.WaitCursor;

            // search the account list for matches
            string s_Name;
            for (var i = 0; i < dtMeter.Rows.Count; i++)
            {
                s_Name = dtMeter.Rows[i]["s_Name"].ToString();
                s_Name = s_Name.ToUpper();
                // Both sides are upper-cased, so the match ignores case, and an IndexOf above -1
                // accepts the text anywhere in the name, not just at its start.
                if (s_Name.IndexOf(textSearch.Text.ToUpper()) > -1)
                {
                    AddRowToSearchResults(dtMeter.Rows[i]);
                }

            }

            dataGridSearchResults.Refresh();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Empties both the search text and the results and puts focus back in the text box for the
        /// next search.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            textSearch.Text = "";
            dtMeterSearchResults.Rows.Clear();
            textSearch.Focus();
        }

        private void buttonAddress_Click(object sender, EventArgs e)
        {
            // As with the name search, the list is emptied even when the box is empty.
            dtMeterSearchResults.Rows.Clear();

            if (textSearch.Text.Length == 0)
                return;

            Cursor.Current = Cursors.WaitCursor;

            // search the account list for matches
            string s_Address1;
            for (var i = 0; i < dtMeter.Rows.Count; i++)
            {
                s_Address1 = dtMeter.Rows[i]["s_Address1"].ToString();
                s_Address1 = s_Address1.ToUpper();
                // Same case-insensitive substring rule as the name search: typing main st matches
                // both 12 MAIN ST and 400 W MAIN STREET.
                if (s_Address1.IndexOf(textSearch.Text.ToUpper()) > -1)
                {
                    AddRowToSearchResults(dtMeter.Rows[i]);
                }
            }

            dataGridSearchResults.Refresh();
            Cursor.Current = Cursors.Default;
        }

        private void buttonSearchMeterSN_Click(object sender, EventArgs e)
        {
            dtMeterSearchResults.Rows.Clear();

            if (textSearch.Text.Length == 0)
                return;

            Cursor.Current = Cursors.WaitCursor;

            // search the account list for matches
            string s_MeterID;
            for (var i = 0; i < dtMeter.Rows.Count; i++)
            {
                s_MeterID = dtMeter.Rows[i]["s_MeterID"].ToString();
                s_MeterID = s_MeterID.ToUpper();
                // Same rule for meter IDs: a fragment of an ID, such as its last digits, finds
                // every meter whose ID contains it.
                if (s_MeterID.IndexOf(textSearch.Text.ToUpper()) > -1)
                {
                    AddRowToSearchResults(dtMeter.Rows[i]);
                }

            }

            dataGridSearchResults.Refresh();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Highlighting the current row and enabling Goto keeps the button's state in step with
        /// whether buttonGoto_Click will find a row to return.
        /// </summary>
        private void dataGridSearchResults_CurrentCellChanged(object sender, EventArgs e)
        {
            if (dataGridSearchResults.CurrentRowIndex < 0)
            {
                buttonGoto.Enabled = false;
            }
            else
            {
                dataGridSearchResults.Select(dataGridSearchResults.CurrentRowIndex);
                buttonGoto.Enabled = true;
            }
        }
    }
}
