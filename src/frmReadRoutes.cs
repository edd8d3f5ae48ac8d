/*
 * Lists meter-reading routes from a SQL Server Compact database in a grid and opens account entry
 * for the chosen route. On load, BuildDataSet creates the route, meter, code and search-result
 * tables. PopulateRouteTable and PopulateCodeTable then fill two of them through
 * GlobalVars.dbi.SelectReturnReader, and ConfigureGrid binds the route table to the grid. Reading
 * a route, by button or by key 1, first checks the probe setup when the route has probe reads. It
 * then loads that route's meters into dtMeter and hands dtMeter, dtMeterSearchResults, dtCode and
 * the probe dictionary to a modal frmAccountEntry. When that dialog closes, the route table is
 * re-read so the grid shows fresh counts.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Collections.Generic;


namespace PriteTra
{
	public partial class frmReadRoutes : System.Windows.Forms.Form
	{
		/// <summary>
		/// The same dictionary object is handed to every frmAccountEntry opened from this form.
		/// BuildDataSet swaps in a new empty one on load, and nothing here clears it between route
		/// reads.
		/// </summary>
		private Dictionary<int,int> dict_Probe_PadID=new Dictionary<int,int>();

		public frmReadRoutes()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
		    this.Close();
		}
		/// <summary>
		/// Runs one read for the selected route: probe check, meter load, modal account entry, then
		/// a route reload. The account-entry form only ever sees one route's meters, because
		/// PopulateMeterTable clears dtMeter before filling it.
		/// </summary>
		private void Handle_ReadRoute()
		{
		    // With no routes listed there is no current row to read; key 1 gets here even though
		    // the button stays disabled.
		    if (this.dtRoute.Rows.Count == 0)
			return;
		    frmAccountEntry frmAccountEntry1 = new frmAccountEntry();
		    // Cells are read by display position. Given the order in which ConfigureGrid adds its
		    // column styles, position 0 is Route No and position 5 is Probe.
		    String s_RouteNo = this.dataGridRoutes[this.dataGridRoutes.CurrentRowIndex,0].ToString();
		    String s_Probe_Count = this.dataGridRoutes[this.dataGridRoutes.CurrentRowIndex,5].ToString();
		    // Convert.ToInt32 throws FormatException when the cell text is not a whole number, for
		    // example an empty string.
		    int i_Probe_Count = Convert.ToInt32(s_Probe_Count);
		    // We will check if there are any probe readings and then verify if the physical probe is clicking
		    // We don't need to do that if there are no probe readings!!!!
		    if(i_Probe_Count>0)
		    {
			// There are three port cases. An empty port stops with a message, "Not Used" skips the
			// prompt and goes straight to loading meters, and any other value asks the reader to
			// confirm the probe.
			if(GlobalVars.s_Probe_Com_Port.Length==0)
			{
				frmMessage frmMessage1 = new frmMessage();
				frmMessage1.s_Message1="Probe port not set.";
				frmMessage1.s_Message2="Configure in Settings.";
				frmMessage1.s_Button_Message1 = "OK";
				frmMessage1.s_Button_Message2 = "";
				frmMessage1.s_Button_Message3 = "";
				frmMessage1.ShowDialog();
				frmMessage1.Dispose();
				return;
			}
			else
			{
			    if(GlobalVars.s_Probe_Com_Port!="Not Used")
			    {
				frmMessage frmMessage1 = new frmMessage();
				frmMessage1.s_Message1="Route " + s_RouteNo + " contains " + s_Probe_Count + " probe read(s). Start probe clicking by holding down on button and release on CONNECT message.";
				frmMessage1.s_Message2="Port: " + GlobalVars.s_Probe_Com_Port + " Is the probe clicking?";
				frmMessage1.s_Button_Message1 = "Yes";
				frmMessage1.s_Button_Message2 = "No";
				frmMessage1.s_Button_Message3 = "";
				frmMessage1.ShowDialog();
				frmMessage1.Dispose();
				// Only a selection of 0, where the first button is labelled Yes, continues. Any
				// other choice returns before meters are loaded.
				if(frmMessage1.i_Button_Selected!=0)
					return;
			    }
			}
		    }
		    // Trim strips surrounding blanks from the grid text before it goes into the WHERE
		    // clause. The trimmed value is also what each meter row stores in s_RouteNo.
		    PopulateMeterTable(s_RouteNo.Trim());
		    // The dialog receives these same table objects, not copies, so whatever it changes in
		    // them is still in them here after it closes.
		    frmAccountEntry1.dtMeter = dtMeter;
		    frmAccountEntry1.dtMeterSearchResults = dtMeterSearchResults;
		    frmAccountEntry1.dict_Probe_PadID = dict_Probe_PadID;
		    frmAccountEntry1.dtCode = dtCode;
		    frmAccountEntry1.i_Probe_Count = i_Probe_Count;
		    frmAccountEntry1.ShowDialog();
		    frmAccountEntry1.Dispose();
		    // Re-reading the routes picks up counts that may have changed while the dialog was
		    // open. The grid stays bound to the same dtRoute object, whose rows are cleared and
		    // refilled.
		    PopulateRouteTable();
		    this.dataGridRoutes.Refresh();

		}
		private void btnReadRoute_Click(object sender, System.EventArgs e)
		{
		    Handle_ReadRoute();
		}

		private bool LoadGridCells()
		{
			bool b_ReturnCode = true;
			
			return b_ReturnCode;
		}

		/// <summary>
		/// Binds dtRoute to the grid and applies a table style whose MappingName matches
		/// dtRoute.TableName "Route". A DataGrid only uses a style whose name matches the bound
		/// table, so renaming either one makes the grid fall back to showing every column with
		/// default widths.
		/// </summary>
		private bool ConfigureGrid()
		{
			bool b_ReturnCode = true;
            		dataGridRoutes.DataSource = dtRoute;

		        DataGridTableStyle ts = new DataGridTableStyle();
		        ts.MappingName = "Route";

		        DataGridTextBoxColumn col = new DataGridTextBoxColumn();
		        col.MappingName = "s_RouteNo";
		        col.HeaderText = "Route No";
		        // Widths are set only for screen widths of 240 and 480; any other width leaves the
		        // default. At 240 the seven columns total 60+60+50+50+40+40+40 = 340 pixels, wider
		        // than the screen, so the grid scrolls sideways. At 480 every width doubles,
		        // giving 680.
		        switch(GlobalVars.i_Screen_Width)
		        {
			        case 240:col.Width=60;
			        break;
			        case 480:col.Width=120;
			        break;
		        }
		        // The order of these Add calls fixes the column positions that Handle_ReadRoute
		        // indexes by number, so inserting or moving a style shifts what it reads.
		        ts.GridColumnStyles.Add(col);

		        col = new DataGridTextBoxColumn();
		        col.MappingName = "d_Created";
		        col.HeaderText = "Created";
		        switch(GlobalVars.i_Screen_Width)
		        {
			        case 240:col.Width=60;
			        break;
			        case 480:col.Width=120;
			        break;
		        }
		        ts.GridColumnStyles.Add(col);

		        col = new DataGridTextBoxColumn();
		        col.MappingName = "i_Meter_Count";
		        col.HeaderText = "Meters";
		        switch(GlobalVars.i_Screen_Width)
		        {
			        case 240:col.Width=50;
			        break;
			        case 480:col.Width=100;
			        break;
		        }
		        ts.GridColumnStyles.Add(col);

		        col = new DataGridTextBoxColumn();
		        col.MappingName = "i_Missed_Count";
		        col.HeaderText = "Missed";
		        switch(GlobalVars.i_Screen_Width)
		        {
			        case 240:col.Width=50;
			        break;
			        case 480:col.Width=100;
			        break;
		        }
		        ts.GridColumnStyles.Add(col);

		        col = new DataGridTextBoxColumn();
		        col.MappingName = "i_Keyed_Read_Count";
		        col.HeaderText = "Keyed";
		        switch(GlobalVars.i_Screen_Width)
		        {
			        case 240:col.Width=40;
			        break;
			        case 480:col.Width=80;
			        break;
		        }
		        ts.GridColumnStyles.Add(col);

		        col = new DataGridTextBoxColumn();
		        col.MappingName = "i_Probe_Read_Count";
		        col.HeaderText = "Probe";
		        switch(GlobalVars.i_Screen_Width)
		        {
			        case 240:col.Width=40;
			        break;
			        case 480:col.Width=80;
			        break;
		        }
		        ts.GridColumnStyles.Add(col);

		        col = new DataGridTextBoxColumn();
		        col.MappingName = "i_RF_Read_Count";
		        col.HeaderText = "RF";
		        switch(GlobalVars.i_Screen_Width)
		        {
			        case 240:col.Width=40;
			        break;
			        case 480:col.Width=80;
			        break;
		        }
		        ts.GridColumnStyles.Add(col);

                dataGridRoutes.TableStyles.Add(ts);
				dataGridRoutes.RowHeadersVisible=false;
		        // Row height follows the same two-width rule as the columns: 20 at 240, 40 at 480,
		        // and the default otherwise.
		        switch(GlobalVars.i_Screen_Width)
		        {
			        case 240:dataGridRoutes.PreferredRowHeight=20;
			        break;
			        case 480:dataGridRoutes.PreferredRowHeight=40;
			        break;
		        }
		
			return b_ReturnCode;			
		}

		/// <summary>
		/// Creates the empty schemas that every other method here fills or binds, so it must run
		/// before the three populate methods and ConfigureGrid. The route, code and search-result
		/// tables are added to dsRouteMeter, while dtMeter is built on its own.
		/// </summary>
		private bool BuildDataSet()
		{
			bool b_ReturnCode=true;
			dsRouteMeter=new DataSet();

			dtRoute=new DataTable();
			dtRoute.TableName="Route";
			DataColumn c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_RouteNo";
			// ReadOnly on a DataColumn only blocks changes once a row belongs to the table.
			// PopulateRouteTable can therefore still set s_RouteNo on each new detached row before
			// adding it.
			c1.ReadOnly=true;
			c1.Unique=false;
			dtRoute.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="d_Created";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtRoute.Columns.Add(c1);
			c1=new DataColumn();
			// The count columns are Int32. The populate methods assign reader values as strings
			// and the column converts them, so "12" is stored as 12.
			c1.DataType=System.Type.GetType("System.Int32");
			c1.ColumnName="i_Meter_Count";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtRoute.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.Int32");
			c1.ColumnName="i_Missed_Count";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtRoute.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.Int32");
			c1.ColumnName="i_Keyed_Read_Count";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtRoute.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.Int32");
			c1.ColumnName="i_Probe_Read_Count";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtRoute.Columns.Add(c1);
			dsRouteMeter.Tables.Add(dtRoute);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.Int32");
			c1.ColumnName="i_RF_Read_Count";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtRoute.Columns.Add(c1);
			c1=new DataColumn();

			// A fresh empty dictionary each time the schema is built, before any account-entry
			// form has used it.
			dict_Probe_PadID = new Dictionary<int,int>();

			dtMeter=new DataTable();
			dtMeter.TableName="Meter";
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_RouteNo";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_AccountID";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Service_No";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Name";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Address1";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Address2";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Customer_Information";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Meter_Status";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Meter_Type";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.Int32");
			c1.ColumnName="i_Meter_Read_Sequence";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Meter_Category";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Read_Direction";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.Int32");
			c1.ColumnName="i_Number_Of_Dials";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Read_Method";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			// i_Previous_Reading should be a Integer since it is compared to the
			// new reading to check digit counts and calculate readings
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.Int32");
			c1.ColumnName="i_Previous_Reading";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.Int32");
			c1.ColumnName="i_High_Reading";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.Int32");
			c1.ColumnName="i_Low_Reading";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_ERT_ID";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Tag_ID";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Reader_Note";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_MeterID";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Read_Status";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.Int32");
			c1.ColumnName="i_Reading";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			// because not all date strings are in an acceptable string format, length can vary
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="d_ReadingDateTime";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_ReaderID";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Skip_Code";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Trouble_Code01";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Trouble_Code02";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Trouble_Code03";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Trouble_Code04";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Trouble_Code05";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Trouble_Code06";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeter.Columns.Add(c1);

			// The composite key makes Rows.Add reject, with a ConstraintException, a second row
			// with the same route, account and service number. Because one load holds a single
			// route, a repeated account and service pair in the query result stops
			// PopulateMeterTable.
			DataColumn[] pk2={dtMeter.Columns["s_RouteNo"],dtMeter.Columns["s_AccountID"],dtMeter.Columns["s_Service_No"]};
			dtMeter.PrimaryKey=pk2;

            // dtCode has no primary key, so a code returned twice is kept as two rows.
            dtCode = new DataTable();
			dtCode.TableName="Code";
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Code";
			c1.ReadOnly=true;
			c1.Unique=false;
			dtCode.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Descr";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtCode.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="s_Code_Type";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtCode.Columns.Add(c1);

            dsRouteMeter.Tables.Add(dtCode);

			// Built empty here and only handed to frmAccountEntry. Its key of AccountID plus
			// Service_No rejects a repeated pair.
			dtMeterSearchResults=new DataTable();
			dtMeterSearchResults.TableName="MeterSearchResults";
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="AccountID";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeterSearchResults.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="Service_No";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeterSearchResults.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="Name";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeterSearchResults.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="Address1";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeterSearchResults.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="Meter_Type";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeterSearchResults.Columns.Add(c1);
			c1=new DataColumn();
			c1.DataType=System.Type.GetType("System.String");
			c1.ColumnName="MeterID";
			c1.ReadOnly=false;
			c1.Unique=false;
			dtMeterSearchResults.Columns.Add(c1);

			DataColumn[] pk3={dtMeterSearchResults.Columns["AccountID"],dtMeterSearchResults.Columns["Service_No"]};
			dtMeterSearchResults.PrimaryKey=pk3;

			dsRouteMeter.Tables.Add(dtMeterSearchResults);

			return b_ReturnCode;
		}

		/// <summary>
		/// Replaces dtMeter's rows with one route's meters in i_Meter_Read_Sequence order and
		/// returns SelectReturnReader's result. When that result is false the cleared table stays
		/// empty, and the error text and code it fills are not used here.
		/// </summary>
		private bool PopulateMeterTable(string s_RouteNo)
		{
			bool b_ReturnCode=true;

			string s_TableName="Meter";
			// Single quotes are doubled so the route number stays inside the SQL literal: a value
			// like AB'1 becomes " s_RouteNo = 'AB''1'".
			string s_WhereClause=" s_RouteNo = '" + s_RouteNo.Replace("'", "''") + "'";
			// Every column read by name below must appear in this list, or the reader lookup
			// throws. s_RouteNo is not selected, because each row takes it from the parameter.
			string s_ColumnNameList="s_AccountID,s_Service_No,s_Name,s_Address1,s_Address2,s_Customer_Information,s_Meter_Status,s_Meter_Type,i_Meter_Read_Sequence,s_Meter_Category,s_Read_Direction,i_Number_Of_Dials,s_Read_Method,i_Previous_Reading,i_High_Reading,i_Low_Reading, s_ERT_ID,s_Tag_ID,s_Reader_Note,s_MeterID,s_Read_Status,i_Reading,d_ReadingDateTime,s_ReaderID,s_Skip_Code,s_Trouble_Code01,s_Trouble_Code02,s_Trouble_Code03,s_Trouble_Code04,s_Trouble_Code05,s_Trouble_Code06";
			string s_OrderByClause="i_Meter_Read_Sequence";
			string s_Err_Message="";
			int i_Err_Code=0;
			
			SqlCeDataReader reader=null;

			DataRow row;

			// The wait cursor is reset, and the reader closed, at the end, even after an exception.
			Cursor.Current=Cursors.WaitCursor;

			// Clear the table first!!!!!
			dtMeter.Rows.Clear();
	
			try
			{
				b_ReturnCode=GlobalVars.dbi.SelectReturnReader(s_TableName,s_WhereClause,s_ColumnNameList,s_OrderByClause,ref reader, ref s_Err_Message, ref i_Err_Code);

				if(b_ReturnCode==true)
				{
					while(reader.Read())
					{
						row=dtMeter.NewRow();

						row["s_RouteNo"]=s_RouteNo;
						row["s_AccountID"]=reader["s_AccountID"].ToString();
						row["s_Service_No"]=reader["s_Service_No"].ToString();
						row["s_Name"]=reader["s_Name"].ToString();
						row["s_Address1"]=reader["s_Address1"].ToString();
						row["s_Address2"]=reader["s_Address2"].ToString();
						row["s_Customer_Information"]=reader["s_Customer_Information"].ToString();
						row["s_Meter_Status"]=reader["s_Meter_Status"].ToString();
						row["s_Meter_Type"]=reader["s_Meter_Type"].ToString();
						// ToString turns a database null into an empty string. An Int32 column
						// cannot store that, so a null count or reading makes the assignment throw
						// and ends the load.
						row["i_Meter_Read_Sequence"]=reader["i_Meter_Read_Sequence"].ToString();
						row["s_Meter_Category"]=reader["s_Meter_Category"].ToString();
						row["s_Read_Direction"]=reader["s_Read_Direction"].ToString();
						row["i_Number_Of_Dials"]=reader["i_Number_Of_Dials"].ToString();
						row["s_Read_Method"]=reader["s_Read_Method"].ToString();
						row["i_Previous_Reading"]=reader["i_Previous_Reading"].ToString();
						row["i_High_Reading"]=reader["i_High_Reading"].ToString();
						row["i_Low_Reading"]=reader["i_Low_Reading"].ToString();
						row["s_ERT_ID"]=reader["s_ERT_ID"].ToString();
						row["s_Tag_ID"]=reader["s_Tag_ID"].ToString();
						row["s_Reader_Note"]=reader["s_Reader_Note"].ToString();
						row["s_MeterID"]=reader["s_MeterID"].ToString();
						row["s_Read_Status"]=reader["s_Read_Status"].ToString();
						row["i_Reading"]=reader["i_Reading"].ToString();
						row["d_ReadingDateTime"]=reader["d_ReadingDateTime"].ToString();
						row["s_ReaderID"]=reader["s_ReaderID"].ToString();
						row["s_Skip_Code"]=reader["s_Skip_Code"].ToString();
						row["s_Trouble_Code01"]=reader["s_Trouble_Code01"].ToString();
						row["s_Trouble_Code02"]=reader["s_Trouble_Code02"].ToString();
						row["s_Trouble_Code03"]=reader["s_Trouble_Code03"].ToString();
						row["s_Trouble_Code04"]=reader["s_Trouble_Code04"].ToString();
						row["s_Trouble_Code05"]=reader["s_Trouble_Code05"].ToString();
						row["s_Trouble_Code06"]=reader["s_Trouble_Code06"].ToString();

						// Rows.Add is where the three-column primary key is checked.
						dtMeter.Rows.Add(row);
					}
				}
			}
			finally
			{
				if(reader!=null)
				{
					reader.Close();
					reader.Dispose();
				}
				Cursor.Current=Cursors.Default;
			}
        
        return b_ReturnCode;
		}

	    /// <summary>
	    /// Refills dtRoute with the routes whose d_Returned_From_Collector compares below a fixed
	    /// literal. The ORDER BY argument is empty, so rows keep the order the query returns them
	    /// in.
	    /// </summary>
	    private bool PopulateRouteTable()
	    {
		bool b_ReturnCode=true;

		string s_TableName="Route";
		string s_WhereClause="d_Returned_From_Collector < '2002-01-01'";
		// i_Processed_Count and i_Skipped_Count are fetched but have no column in dtRoute and are
		// not copied.
		string s_ColumnNameList="s_RouteNo,d_Created, i_Meter_Count, i_Processed_Count,i_Skipped_Count,i_Missed_Count, i_Keyed_Read_Count, i_Probe_Read_Count, i_RF_Read_Count";
		string s_OrderByClause="";
		string s_Err_Message="";
		int i_Err_Code=0;
		String s;
		
		SqlCeDataReader reader=null;

		DataRow row;

		Cursor.Current=Cursors.WaitCursor;

		// Clear the table first!!!!!
		dtRoute.Rows.Clear();

		try
		{
			b_ReturnCode=GlobalVars.dbi.SelectReturnReader(s_TableName,s_WhereClause,s_ColumnNameList,s_OrderByClause,ref reader, ref s_Err_Message, ref i_Err_Code);

			if(b_ReturnCode==true)
			{
				while(reader.Read())
				{
					row=dtRoute.NewRow();

					row["s_RouteNo"]=reader["s_RouteNo"].ToString();
					s=reader["d_Created"].ToString();
					// DateTime.Parse uses the device's current culture and throws on text it cannot
					// parse, which stops the whole load; the reader is still closed below.
					DateTime d=DateTime.Parse(s);
					// Month and day are padded to two digits. The format "00" only sets a minimum
					// width, so the year keeps all its digits: month 3 and day 7 give "03/07/"
					// followed by the four-digit year.
					row["d_Created"]=String.Format("{0:00}/{1:00}/{2:00}",d.Month,d.Day,d.Year);  
					row["i_Meter_Count"]=reader["i_Meter_Count"].ToString();
					row["i_Missed_Count"]=reader["i_Missed_Count"].ToString();
					row["i_Keyed_Read_Count"]=reader["i_Keyed_Read_Count"].ToString();
					row["i_Probe_Read_Count"]=reader["i_Probe_Read_Count"].ToString();
					row["i_RF_Read_Count"]=reader["i_RF_Read_Count"].ToString();
				
					dtRoute.Rows.Add(row);
				}
			}
		}
		finally
		{
			if(reader!=null)
			{
				reader.Close();
				reader.Dispose();
			}
			Cursor.Current=Cursors.Default;
		}
        return b_ReturnCode;
	    }
		/// <summary>
		/// Loads the codes whose s_Code_Type is S or T into dtCode for frmAccountEntry. On a false
		/// result no reader is read and the table stays empty.
		/// </summary>
		private bool PopulateCodeTable()
	    {
		bool b_ReturnCode=true;

            string s_TableName = "Code";
		string s_WhereClause="s_Code_Type in ('S','T')";
		string s_ColumnNameList="s_Code, s_Descr, s_Code_Type";
		string s_OrderByClause="";
		string s_Err_Message="";
		int i_Err_Code=0;
		
		SqlCeDataReader reader=null;
		DataRow row;

		Cursor.Current=Cursors.WaitCursor;

		// Clear the table first!!!!!
		dtCode.Rows.Clear();

		b_ReturnCode=GlobalVars.dbi.SelectReturnReader(s_TableName,s_WhereClause,s_ColumnNameList,s_OrderByClause,ref reader, ref s_Err_Message, ref i_Err_Code);

		if(b_ReturnCode==true)
		{
			while(reader.Read())
			{
				row=dtCode.NewRow();

				row["s_Code"]=reader["s_Code"].ToString();
				row["s_Descr"]=reader["s_Descr"].ToString();
				row["s_Code_Type"]=reader["s_Code_Type"].ToString();

				dtCode.Rows.Add(row);
			}

			reader.Close();
			reader.Dispose();
		}

		Cursor.Current=Cursors.Default;
        return b_ReturnCode;
	    }

		/// <summary>
		/// The order matters: BuildDataSet creates the tables, PopulateRouteTable fills dtRoute,
		/// and ConfigureGrid then binds it. The button stays disabled unless at least one route was
		/// loaded, and dtCode is filled last.
		/// </summary>
		private void frmReadRoutes_Load(object sender, System.EventArgs e)
		{
			btnReadRoute.Enabled = false;
			// Load data
			BuildDataSet();
			PopulateRouteTable();
			ConfigureGrid();

			// If there is data select first row
			if(this.dtRoute.Rows.Count>0)
			{
			dataGridRoutes.Select(0);
			btnReadRoute.Enabled = true;
			btnReadRoute.Focus();
			}	

			PopulateCodeTable();
		}

		/// <summary>
		/// Selecting the whole current row after any cell move keeps the highlighted row the same
		/// one Handle_ReadRoute reads through CurrentRowIndex.
		/// </summary>
		private void dataGridRoutes_CurrentCellChanged(object sender, System.EventArgs e)
		{
		dataGridRoutes.Select(dataGridRoutes.CurrentRowIndex);	
		    btnReadRoute.Enabled = true;

		}

		/// <summary>
		/// KeyPreview, set in the designer, lets the form see these keys before the focused
		/// control. The keys 0 and 1 match the numbers in the button captions.
		/// </summary>
		private void frmReadRoutes_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.D0:
					this.Close();
					break;
				case System.Windows.Forms.Keys.D1:
					Handle_ReadRoute();
					break;
			}

		}
	}
}
