/*
 * Manages one SQL Server Compact database file for a meter-reading route program. It checks
 * whether the file exists, creates it, opens and closes one shared connection, and copies the file
 * to a timestamped backup. ConnectDB has to succeed before any query method is called, because
 * each of them builds its command from that connection. The generic helpers SelectReturnStringCol,
 * SelectReturnReader and ExecuteNonQuery carry all database traffic. The Route, Meter, Code and
 * reading routines build literal SQL text, escape string values through SqlText, and report
 * results as a bool plus ref error message and code arguments.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.IO;


using System.Xml.Serialization;

namespace PriteTra
{
    /// <summary>
    /// One instance tracks one database file path and at most one connection object at a time; the
    /// query methods all use the connection stored in cesqlConn.
    /// </summary>
    class db
    {
        #region Enumerations

        /// <summary>
        /// Each member has an explicit number, so adding or reordering members leaves the existing
        /// values unchanged.
        /// </summary>
        public enum eSettingID
        {
            e_Setting_IPAddress = 1021,
            e_Setting_Port = 1022,
            e_Setting_ProbeComPort = 1023,
            e_Setting_AutoZeroFillRead = 1024,
            e_Setting_PromptForPartialUploads = 1025
        }

        #endregion

        #region  Variables

        /// <summary>
        /// Folder and file name are joined by plain concatenation wherever a path is built, so the
        /// folder string has to end with its own separator.
        /// </summary>
        private string sDBFolder;
        private string sDBName;
        /// <summary>
        /// The single connection used by every query method; it is null before ConnectDB runs and
        /// again after DisconnectDB.
        /// </summary>
        private SqlCeConnection cesqlConn;
        /// <summary>
        /// Holds the answer from the most recent DoesDatabaseExist call.
        /// </summary>
        private bool bDatabaseExists;

        #endregion

        #region Initialization

        /// <summary>
        /// Only stores the path parts. No file access or connection happens until
        /// DoesDatabaseExist, CreateDB or ConnectDB is called.
        /// </summary>
        public db(string sDatabaseFolder, string sDatabaseName)
        {
            sDBFolder = sDatabaseFolder;
            sDBName = sDatabaseName;
            cesqlConn = null;
            bDatabaseExists = false;
        }

        /// <summary>
        /// Tests for a file at folder plus name, stores the answer in bDatabaseExists and returns
        /// the same value; a missing folder also gives false.
        /// </summary>
        public bool DoesDatabaseExist()
        {
            bool bResult = true;

            //Check to see if Database file already exists 
            if (File.Exists(sDBFolder + sDBName))
            {
                bDatabaseExists = true;
                bResult = true;
            }
            else
            {
                bDatabaseExists = false;
                bResult = false;
            }

            bResult = bDatabaseExists;
            return (bResult);
        }

        /// <summary>
        /// Writes a new, empty database file at folder plus name. Only SqlCeException is caught and
        /// turned into a false result with message and code; any other exception reaches the
        /// caller. Creating over an existing file raises a SqlCeException, so DoesDatabaseExist is
        /// the check to run first.
        /// </summary>
        public bool CreateDB(ref string sErrMessage, ref int iErrCode)
        {
            bool bResult = true;

            //Create empty database 
            try
            {
                string sFileName = sDBFolder + @"" + sDBName;

                //Create Database File
                string sConStr = "Data Source = " + sFileName;
                // The using block disposes the engine once the file is written; this call does not
                // open a connection to the new file.
                using (SqlCeEngine SQLCE_Engine = new SqlCeEngine(sConStr))
                {
                    SQLCE_Engine.CreateDatabase();
                }
            }
            catch (SqlCeException e)
            {
                sErrMessage = e.ToString();
                iErrCode = e.HResult;
                bResult = false;
            }

            return (bResult);
        }

        /// <summary>
        /// Builds a new connection from the same path as DoesDatabaseExist and opens it. Message
        /// and code are written only on failure; on success they keep whatever values the caller
        /// passed in.
        /// </summary>
        public bool ConnectDB(ref string sErrMessage, ref int iErrCode)
        {
            bool bResult = true;

            //Connect to the Database
            try
            {
                cesqlConn = new SqlCeConnection("Data Source = " + sDBFolder + sDBName);
                cesqlConn.Open();
            }
            catch (SqlCeException e)
            {
                sErrMessage = e.ToString();
                iErrCode = e.HResult;
                bResult = false;
            }

            return (bResult);
        }

        /// <summary>
        /// Needs an earlier ConnectDB, because cesqlConn is used directly and only SqlCeException
        /// is caught. The field is cleared even when Close fails, so IsDBOpen reports false
        /// afterwards.
        /// </summary>
        public bool DisconnectDB(ref string sErrMessage, ref int iResult)
        {
            bool bResult = true;

            //Disconnect from the Database
            try
            {
                cesqlConn.Close();
            }
            catch (SqlCeException e)
            {
                sErrMessage = e.ToString();
                iResult = e.HResult;
                bResult = false;
            }

            cesqlConn = null;

            return (bResult);
        }
        #endregion

        #region Archive Database

        /// <summary>
        /// Closes the connection, copies the database file to a backup whose name carries a
        /// timestamp, then reconnects so the query methods work again. Message and code are reset
        /// first, so leftover values come only from this call.
        /// </summary>
        public bool ArchiveDB(ref string s_Err_Message, ref int i_Result)
        {
            bool b_Result = true;

            s_Err_Message = "";
            i_Result = 0;

            //Disconnect Database
            b_Result = DisconnectDB(ref s_Err_Message, ref i_Result);
            // If the disconnect fails, the method returns at once: no copy is attempted and no
            // reconnect is made.
            if (!b_Result) return (b_Result);

            //Create Archive File
            try
            {
                string s_Date;

                // The format uses hyphens in the time part so the stamp can sit in a file name; a
                // time of 14:05:09 appears as T14-05-09.
                s_Date = DateTime.Now.ToString("yyyy-MM-ddTHH-mm-ss");
                // File.Copy does not overwrite, so a second archive within the same second finds
                // the backup name taken, throws, and ends up in the catch below.
                System.IO.File.Copy(@"\Application Data\PriteTra Data\PriteTra.sdf",
                                    @"\Application Data\PriteTra Data\BU" + s_Date + ".sdf");
            }
            catch (Exception ex)
            {
                // A failed copy leaves its text in s_Err_Message but does not stop the reconnect.
                // The returned bool reflects only the disconnect and reconnect steps, because
                // ConnectDB does not clear the message on success. A caller has to check the
                // message to detect a failed copy.
                s_Err_Message = ex.Message;
                i_Result = 0;
            }

            //Reconnect Database
            b_Result = ConnectDB(ref s_Err_Message, ref i_Result);
            if (!b_Result) return (b_Result);

            return (b_Result);
        }

        /// <summary>
        /// Reports only whether a connection object is held; the connection's State is not
        /// inspected.
        /// </summary>
        public bool IsDBOpen()
        {
            if (cesqlConn == null)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Database Access Functions

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal; for example,
        /// O'Neil becomes O''Neil. A null passes through unchanged and then concatenates as an
        /// empty string, giving ''.
        /// </summary>
        private static string SqlText(string sValue)
        {
            if (sValue == null) return sValue;
            return sValue.Replace("'", "''");
        }

        /// <summary>
        /// Builds "select col from table where clause" and returns the named column of the first
        /// row as text. For table Route, clause s_RouteNo = '12' and column s_RouteNo, the query is
        /// select s_RouteNo from Route where s_RouteNo = '12'. A false result means either no row
        /// or a SqlCeException, and sErrMessage is non-empty only in the error case. The
        /// add-or-update routines use the bool only as an existence test.
        /// </summary>
        public bool SelectReturnStringCol(string sTable,
                                           string sWhereClause,
                                           string sColName,
                                           ref string sResult,
                                           ref string sErrMessage,
                                           ref int iErrCode)
        {
            // Only the message is reset; iErrCode keeps its incoming value unless an error occurs.
            sErrMessage = "";
            bool bResult = true;

            //Setup SQL Command
            SqlCeCommand cesqlCmd = cesqlConn.CreateCommand();
            // Starts as null so the finally block can tell whether ExecuteReader returned a reader
            // before any exception.
            SqlCeDataReader ceDataReader = null;

            try
            {
                //Query Database
                cesqlCmd.CommandText = "select "
                                     + sColName + " from "
                                     + sTable + " where "
                                     + sWhereClause;

                ceDataReader = cesqlCmd.ExecuteReader();

                // Only the first row is read; any further matching rows are ignored.
                if (ceDataReader.Read())
                {
                    // The reader is indexed by sColName, so that argument must be a single column
                    // name. A NULL value comes back as an empty string, because DBNull.ToString
                    // returns "".
                    sResult = ceDataReader[sColName].ToString();
                    bResult = true;
                }
                else
                {
                    sResult = "";
                    bResult = false;
                }
            }
            catch (SqlCeException e)
            {
                // On an error sResult keeps the caller's value, and the message holds the full
                // exception text, including the stack trace.
                sErrMessage = e.ToString();
                iErrCode = e.HResult;
                bResult = false;
            }
            finally
            {
                //Close Reader
                if (ceDataReader != null)
                {
                    // Runs on both the success and the exception path, so the reader and command
                    // are released either way.
                    ceDataReader.Close();
                    ceDataReader.Dispose();
                }
                cesqlCmd.Dispose();
            }


            //Return The Result
            return (bResult);

        }

        /// <summary>
        /// On success the open scrollable reader is handed to the caller, who must close it. When
        /// the query returns no rows the reader is closed here, the result is false and sqlRead is
        /// left as it was.
        /// sOrderByClause must not be null; pass "" for no ordering. sWhereClause is required
        /// because " where " is always added.
        /// </summary>
        public bool SelectReturnReader(string sTable,
                                         string sWhereClause,
                                         string sColumnList,
                                         string sOrderByClause,
                                         ref SqlCeDataReader sqlRead,
                                         ref string sErrMessage,
                                         ref int iErrCode)
        {
            // The command is created outside the try, so a null connection throws to the caller
            // instead of being reported through the ref arguments.
            SqlCeCommand cesqlCmd = cesqlConn.CreateCommand();
            sErrMessage = "";
            SqlCeDataReader ceDataReader;
            bool bResult = true;

            //Query Database
            try
            {
                ceDataReader = null;
                // For example, columns *, table Meter, clause s_RouteNo = '12' and order
                // i_Meter_Read_Sequence produce select * from Meter where s_RouteNo = '12' order
                // by i_Meter_Read_Sequence.
                cesqlCmd.CommandText = "select " + sColumnList + " from " + sTable + " where " + sWhereClause;

                if (sOrderByClause.Length > 0)
                {
                    cesqlCmd.CommandText = cesqlCmd.CommandText + " order by " + sOrderByClause;
                }

                // ExecuteResultSet returns a SqlCeResultSet, which derives from SqlCeDataReader.
                // The Scrollable option lets the caller move backward as well as forward through
                // the rows.
                ceDataReader = cesqlCmd.ExecuteResultSet(ResultSetOptions.Scrollable);

                // HasRows does not advance the reader, so a reader handed out is still before its
                // first row and the caller begins with Read.
                if (ceDataReader.HasRows)
                {
                    sqlRead = ceDataReader;
                    bResult = true;
                }
                else
                {
                    ceDataReader.Close();
                    bResult = false;
                }

            }
            catch (SqlCeException e)
            {
                sErrMessage = e.ToString();
                iErrCode = e.HResult;
                bResult = false;
            }

            cesqlCmd.Dispose();

            //Return Success Indicator
            return (bResult);
        }

        /// <summary>
        /// Runs one statement that returns no rows. The affected-row count is discarded, so an
        /// update that matches nothing still returns true. In the reading routines, this means the
        /// Route counter statement runs whenever the Meter update raised no error, even if no meter
        /// row matched.
        /// </summary>
        public bool ExecuteNonQuery(string sCmd,
                                      ref string sErrMessage,
                                      ref int iErrCode)
        {
            // The command is created outside the try, so a null connection throws to the caller
            // rather than being turned into a false result.
            SqlCeCommand cesqlCmd = cesqlConn.CreateCommand();
            sErrMessage = "";
            bool bResult = true;

            try
            {
                //Setup Table Definitions
                cesqlCmd.CommandText = sCmd;

                //Execute Command
                cesqlCmd.ExecuteNonQuery();


            }
            catch (SqlCeException e)
            {
                sErrMessage = e.ToString();
                iErrCode = e.HResult;
                bResult = false;
            }

            //Dispose Command
            cesqlCmd.Dispose();

            //Indicate the Results
            return (bResult);
        }
        #endregion

        #region Route and Meter Routines

        /// <summary>
        /// Matches the route on the trimmed route number. An existing route is updated under that
        /// trimmed number; otherwise a new one is inserted and the matching counter is incremented.
        /// The update leaves i_Processed_Count, i_Skipped_Count and i_Missed_Count unchanged, so
        /// progress is kept when a route is loaded again.
        /// </summary>
        public bool RouteItemAddorUpdate(RouteItemClass ri,
                                            ref string s_Err_Message,
                                            ref int i_Err_Code,
                                            ref int i_Count_Updated,
                                            ref int i_Count_Added)
        {
            bool b_Result = true;
            string s_Table = "Route";
            string s_Where;
            string s_Col = "s_RouteNo";
            string s_Data = "";

            //If found, update existing, if not, create new.

            i_Err_Code = 0;
            s_Err_Message = "";

            // The lookup uses the trimmed route number. A false result from a query error also
            // leads into the insert branch, where the insert will usually report its own error.
            s_Where = "s_RouteNo = '" + SqlText(ri.s_RouteNo.Trim()) + "'";
            if (SelectReturnStringCol(s_Table, s_Where, s_Col, ref s_Data, ref s_Err_Message, ref i_Err_Code))
            {
                //Record Exists - Update
                string s_Update;
                // The route number is rewritten in its trimmed form, and the three counter columns
                // are left out, so existing progress survives.
                s_Update = "update " + s_Table + " "
                         + "set s_RouteNo = '" + SqlText(ri.s_RouteNo.Trim()) + "', "
                         + "d_Created= '" + ri.d_Created.ToString() + "', "
                         + "d_Sent_To_Collector = '" + ri.d_Sent_To_Collector.ToString() + "', "
                         + "d_Returned_From_Collector = '" + ri.d_Returned_From_Collector.ToString() + "', "
                         + "i_Meter_Count = " + ri.i_Meter_Count
                         + ", i_Keyed_Read_Count = " + ri.i_Keyed_Read_Count
                         + ", i_Probe_Read_Count = " + ri.i_Probe_Read_Count
                         + ", i_RF_Read_Count = " + ri.i_RF_Read_Count
                         + " where s_RouteNo = '" + SqlText(ri.s_RouteNo.Trim()) + "'";

                try
                {
                    // The statement runs through GlobalVars.dbi rather than through this object.
                    // Any exception thrown by that call ends the method with false and leaves both
                    // counters unchanged.
                    b_Result = GlobalVars.dbi.ExecuteNonQuery(s_Update, ref s_Err_Message, ref i_Err_Code);
                }
                catch
                {
                    b_Result = false;
                    return (b_Result);
                }

                // Counters move only on success, so a caller looping over many routes can add up
                // the totals of all calls.
                if (b_Result) i_Count_Updated++;
            }
            else
            {
                //No record exists - Insert
                string s_Insert;

                // Processed and skipped counts start at zero, the missed count takes the incoming
                // i_Missed_Count, and the returned-from-collector date is a fixed date literal
                // rather than a value from ri.
                s_Insert = "insert into " + s_Table + "(s_RouteNo, d_Created, d_Sent_To_Collector, "
                         + "d_Returned_From_Collector, i_Meter_Count, i_Keyed_Read_Count, "
                         + "i_Probe_Read_Count, i_RF_Read_Count, i_Processed_Count, i_Skipped_Count, i_Missed_Count) "
                         + "values ('" + SqlText(ri.s_RouteNo) + "', "
                         + "'" + ri.d_Created.ToString() + "', "
                         + "'" + ri.d_Sent_To_Collector.ToString() + "', "
                         + "'" + "1901-01-01', "
                         + ri.i_Meter_Count + ", "
                         + ri.i_Keyed_Read_Count + ", "
                         + ri.i_Probe_Read_Count + ", "
                         + ri.i_RF_Read_Count + ", 0,0,"
                         + ri.i_Missed_Count
                         + " ) ";

                try
                {
                    b_Result = GlobalVars.dbi.ExecuteNonQuery(s_Insert, ref s_Err_Message, ref i_Err_Code);
                }
                catch
                {
                    b_Result = false;
                    return (b_Result);
                }

                if (b_Result) i_Count_Added++;
            }
            return b_Result;
        }

        /// <summary>
        /// Meter rows are keyed on route, account and service number together. The ref counters
        /// come in the order added then updated, the reverse of RouteItemAddorUpdate and
        /// CodeItemAddorUpdate, so positional arguments must follow each signature.
        /// </summary>
        public bool MeterItemAddorUpdate(MeterItemClass mi,
                                            ref string s_Err_Message,
                                            ref int i_Err_Code,
                                            ref int i_Count_Added,
                                            ref int i_Count_Updated)
        {
            bool b_Result = true;
            string s_Table = "Meter";
            string s_Where;
            string s_Col = "s_MeterID";
            string s_Data = "";


            //If found, update existing, if not, create new.

            i_Err_Code = 0;
            s_Err_Message = "";

            // Account and service number are trimmed for the lookup. A resulting clause looks like
            // s_RouteNo = '12' and s_AccountID = '0045' and s_Service_No = '1'.
            s_Where = "s_RouteNo = '" + SqlText(mi.s_RouteNo) + "'"
                    + " and s_AccountID = '" + SqlText(mi.s_AccountID.Trim()) + "'"
                    + " and s_Service_No = '" + SqlText(mi.s_Service_No.Trim()) + "'";
            if (SelectReturnStringCol(s_Table, s_Where, s_Col, ref s_Data, ref s_Err_Message, ref i_Err_Code))
            {
                    //Record Exists - Update
                    string s_Update;
                    // Refreshes the descriptive, sequence and limit columns. It leaves
                    // s_Meter_Type and all reading state untouched: status, raw reading, reading,
                    // reading date, reader, skip code and trouble codes. Reloading a route
                    // therefore keeps readings already taken.
                    s_Update = "update " + s_Table + " "
                             + "set s_RouteNo = '" + SqlText(mi.s_RouteNo) + "', "
                             + "s_AccountID = '" + SqlText(mi.s_AccountID) + "', "
                             + "s_Service_No = '" + SqlText(mi.s_Service_No) + "', "
                             + "s_Name = '" + SqlText(mi.s_Name) + "', "
                             + "s_Address1 = '" + SqlText(mi.s_Address1) + "', "
                             + "s_Address2 = '" + SqlText(mi.s_Address2) + "', "
                             + "s_Customer_Information = '" + SqlText(mi.s_Customer_Information) + "', "
                             + "s_Meter_Status = '" + SqlText(mi.s_Meter_Status) + "', "
                             + "i_Meter_Read_Sequence = " + mi.i_Meter_Read_Sequence.ToString() + ", "
                             + "s_Meter_Category = '" + SqlText(mi.s_Meter_Category) + "', "
                             + "s_Text_Prompt = '" + SqlText(mi.s_Text_Prompt) + "', "
                             + "s_Read_Direction = '" + SqlText(mi.s_Read_Direction) + "', "
                             + "i_Number_Of_Dials = " + mi.i_Number_Of_Dials.ToString() + ", "
                             + "i_Number_Of_Decimals = " + mi.i_Number_Of_Decimals.ToString() + ", "
                             + "s_Read_Method = '" + SqlText(mi.s_Read_Method) + "', "
                             + "i_Previous_Reading = " + mi.i_Previous_Reading.ToString() + ", "
                             + "i_High_Consumption = " + mi.i_High_Consumption.ToString() + ", "
                             + "i_Low_Consumption = " + mi.i_Low_Consumption.ToString() + ", "
                             + "i_High_Reading = " + mi.i_High_Reading.ToString() + ", "
                             + "i_Low_Reading = " + mi.i_Low_Reading.ToString() + ", "
                             + "s_Read_Type = '" + SqlText(mi.s_Read_Type) + "', "
                             + "s_ERT_ID = '" + SqlText(mi.s_ERT_ID) + "', "
                             + "s_Tag_ID = '" + SqlText(mi.s_Tag_ID) + "', "
                             + "s_Reader_Note = '" + SqlText(mi.s_Reader_Note) + "', "
                             + "s_Location = '" + SqlText(mi.s_Location) + "', "
                             + "s_MeterID = '" + SqlText(mi.s_MeterID) + "' "
                             + "where s_RouteNo = '" + SqlText(mi.s_RouteNo) + "' "
                             + "and s_AccountID = '" + SqlText(mi.s_AccountID) + "' "
                             + "and s_Service_No = '" + SqlText(mi.s_Service_No) + "'";
                             
                    try
                    {
                        // Any exception from this call returns false without touching the
                        // counters; SQL errors come back as a false result with the message filled
                        // in.
                        b_Result = GlobalVars.dbi.ExecuteNonQuery(s_Update,
                                                                    ref s_Err_Message,
                                                                    ref i_Err_Code);
                    }
                    catch
                    {
                        b_Result = false;
                        return (b_Result);
                    }

                    if (b_Result) i_Count_Updated++;
            }
            else
            {
                //No record exists - Insert
                string s_Insert;

                // A new meter starts unread, with status 'N' and a fixed date literal as its
                // reading date. Raw reading, reading, reader, skip code and trouble codes are
                // copied from the item, so the item's values decide their starting state.
                s_Insert = "insert into " + s_Table + "(s_RouteNo, s_AccountID, s_Service_No, s_Name, s_Address1, "
                         + "s_Address2, s_Customer_Information, s_Meter_Status, s_Meter_Type, i_Meter_Read_Sequence, "
                         + "s_Meter_Category, s_Text_Prompt, s_Read_Direction, i_Number_Of_Dials, i_Number_Of_Decimals, "
                         + "s_Read_Method, i_Previous_Reading, i_High_Consumption, i_Low_Consumption, i_High_Reading, "
                         + "i_Low_Reading, s_Read_Type, s_ERT_ID, s_Tag_ID, s_Reader_Note, "
                         + "s_Location, s_MeterID, s_Read_Status, i_Raw_Reading, i_Reading, d_ReadingDateTime, "
                         + "s_ReaderID, s_Skip_Code, s_Trouble_Code01, s_Trouble_Code02, s_Trouble_Code03, "
                         + "s_Trouble_Code04, s_Trouble_Code05, s_Trouble_Code06)  "

                         + "values ('" + SqlText(mi.s_RouteNo) + "',"
                         + "'" + SqlText(mi.s_AccountID) + "',"
                         + "'" + SqlText(mi.s_Service_No) + "',"
                         + "'" + SqlText(mi.s_Name) + "',"
                         + "'" + SqlText(mi.s_Address1) + "',"
                         + "'" + SqlText(mi.s_Address2) + "',"
                         + "'" + SqlText(mi.s_Customer_Information) + "',"
                         + "'" + SqlText(mi.s_Meter_Status) + "',"
                         + "'" + SqlText(mi.s_Meter_Type) + "',"
                         + mi.i_Meter_Read_Sequence.ToString() + ","
                         + "'" + SqlText(mi.s_Meter_Category) + "',"
                         + "'" + SqlText(mi.s_Text_Prompt) + "',"
                         + "'" + SqlText(mi.s_Read_Direction) + "',"
                         + mi.i_Number_Of_Dials.ToString() + ","
                         + mi.i_Number_Of_Decimals.ToString() + ","
                         + "'" + SqlText(mi.s_Read_Method) + "',"
                         + mi.i_Previous_Reading.ToString() + ","
                         + mi.i_High_Consumption.ToString() + ","
                         + mi.i_Low_Consumption.ToString() + ","
                         + mi.i_High_Reading.ToString() + ","
                         + mi.i_Low_Reading.ToString() + ","
                         + "'" + SqlText(mi.s_Read_Type) + "',"
                         + "'" + SqlText(mi.s_ERT_ID) + "',"
                         + "'" + SqlText(mi.s_Tag_ID) + "',"
                         + "'" + SqlText(mi.s_Reader_Note) + "',"
                         + "'" + SqlText(mi.s_Location) + "',"
                         + "'" + SqlText(mi.s_MeterID) + "',"
                         
                         //New Fields
                         + "'" + "N',"
                         + mi.i_Raw_Reading.ToString() + ","
                         + mi.i_Reading.ToString() + ","
                         + "'" + "1901-01-01',"
                         + "'" + SqlText(mi.s_ReaderID) + "',"
                         + "'" + SqlText(mi.s_Skip_Code) + "',"
                         + "'" + SqlText(mi.s_Trouble_Code01) + "',"
                         + "'" + SqlText(mi.s_Trouble_Code02) + "',"
                         + "'" + SqlText(mi.s_Trouble_Code03) + "',"
                         + "'" + SqlText(mi.s_Trouble_Code04) + "',"
                         + "'" + SqlText(mi.s_Trouble_Code05) + "',"
                         + "'" + SqlText(mi.s_Trouble_Code06) + "' ) ";

                try
                {
                    b_Result = GlobalVars.dbi.ExecuteNonQuery(s_Insert, ref s_Err_Message, ref i_Err_Code);
                }
                catch (Exception ex)
                {
                    b_Result = false;
                    s_Err_Message = ex.Message;
                    return (b_Result);
                }

                if (b_Result) i_Count_Added++;
            }
            return b_Result;
        }
        #endregion

        #region Code Routines

        /// <summary>
        /// Code rows are keyed on code plus code type; an existing row has only its description
        /// replaced, and a missing one is inserted with all three columns.
        /// </summary>
        public bool CodeItemAddorUpdate(CodeItemClass ci,
                                            ref string s_Err_Message,
                                            ref int i_Err_Code,
                                            ref int i_Count_Updated,
                                            ref int i_Count_Added)
        {
            bool b_Result = true;
            string s_Table = "Code";
            string s_Where;
            string s_Col = "s_Code";
            string s_Data = "";

            //If found, update existing, if not, create new.

            i_Err_Code = 0;
            s_Err_Message = "";

            // The code is trimmed for the lookup, but the code type is used as given.
            s_Where = "s_Code = '" + SqlText(ci.s_Code.Trim()) + "'"
                    + " and s_Code_Type = '" + SqlText(ci.s_Code_Type) + "'";
            if (SelectReturnStringCol(s_Table, s_Where, s_Col, ref s_Data, ref s_Err_Message, ref i_Err_Code))
            {
                //Record Exists - Update
                string s_Update;
                s_Update = "update " + s_Table + " "
                         + "set s_Descr = '" + SqlText(ci.s_Descr) + "' "
                         + "where s_Code = '" + SqlText(ci.s_Code) + "' "
                         + "and s_Code_Type = '" + SqlText(ci.s_Code_Type) + "'";

                try
                {
                    // Any exception from this call ends the method with false and leaves both
                    // counters as they were.
                    b_Result = GlobalVars.dbi.ExecuteNonQuery(s_Update,
                                                                ref s_Err_Message,
                                                                ref i_Err_Code);
                }
                catch
                {
                    b_Result = false;
                    return (b_Result);
                }

                if (b_Result) i_Count_Updated++;
            }
            else
            {
                //No record exists - Insert
                string s_Insert;

                // The insert stores the code, description and type exactly as held by the item.
                s_Insert = "insert into " + s_Table + "(s_Code, s_Descr, s_Code_Type) "
                         + "values ('" + SqlText(ci.s_Code) + "', "
                         + "'" + SqlText(ci.s_Descr) + "', "
                         + "'" + SqlText(ci.s_Code_Type) + "') ";

                try
                {
                    b_Result = GlobalVars.dbi.ExecuteNonQuery(s_Insert, ref s_Err_Message, ref i_Err_Code);
                }
                catch
                {
                    b_Result = false;
                    return (b_Result);
                }

                if (b_Result) i_Count_Added++;
            }
            return b_Result;
        }
        #endregion

        #region Reading Routines

        /// <summary>
        /// Marks one meter as read, then moves one unit on its route from the missed count to the
        /// processed count; for example, processed 10 and missed 5 become 11 and 4. The two
        /// statements are separate and not wrapped in a transaction, so if the second fails the
        /// meter stays marked read while the route counters are unchanged.
        /// </summary>
        public bool ApplyReading(MeterItemClass mi,
                                    ref string s_Err_Message,
                                    ref int i_Err_Code)
        {
            bool b_Result = true;
            string s_Table = "Meter";

            i_Err_Code = 0;
            s_Err_Message = "";

            //Record Exists - Update
            string s_Update;
            // Status 'R' marks the meter as read; ClearReading sets it back to 'N' and
            // ApplySkipCode writes the status given by the caller.
            s_Update = "update " + s_Table + " "
                     + "set s_Read_Status = 'R', "
                     + "i_Raw_Reading = '" + mi.i_Raw_Reading + "', "
                     + "i_Reading = " + mi.i_Reading + ", "
                     + "d_ReadingDateTime = '" + mi.d_ReadingDateTime.ToString() + "', "
                     + "s_ReaderID = '" + SqlText(mi.s_ReaderID) + "', "
                     + "s_Audit_Code = '" + SqlText(mi.s_Audit_Code) + "' "
                     + "where s_RouteNo = '" + SqlText(mi.s_RouteNo) + "' "
                     + "and s_AccountID = '" + SqlText(mi.s_AccountID) + "' "
                     + "and s_Service_No = '" + SqlText(mi.s_Service_No) + "'";

            try
            {
                b_Result = GlobalVars.dbi.ExecuteNonQuery(s_Update,
                                                            ref s_Err_Message,
                                                            ref i_Err_Code);
            }
            catch
            {
                b_Result = false;
                return (b_Result);
            }
            // The route counters are changed only when the meter update ran without error.
            if (!b_Result) return (b_Result);

            //Increment Route Processed Count
            s_Update = "update Route set i_Processed_Count = i_Processed_Count + 1, i_Missed_Count = i_Missed_Count - 1 "
                       + "where s_RouteNo = '" + SqlText(mi.s_RouteNo) + "'";

            try
            {
                b_Result = GlobalVars.dbi.ExecuteNonQuery(s_Update,
                                                            ref s_Err_Message,
                                                            ref i_Err_Code);
            }
            catch
            {
                b_Result = false;
                return (b_Result);
            }

            return b_Result;
        }

        /// <summary>
        /// Undoes ApplyReading or ApplySkipCode for one meter. It blanks the reading, reader, skip
        /// and trouble codes, sets status 'N', and moves one unit on the route from processed back
        /// to missed. b_Previously_Skipped must match whether ApplySkipCode counted this meter;
        /// otherwise the skipped count drifts.
        /// </summary>
        public bool ClearReading(MeterItemClass mi,
                                    bool b_Previously_Skipped,
                                    ref string s_Err_Message,
                                    ref int i_Err_Code)
        {
            bool b_Result = true;
            string s_Table = "Meter";

            i_Err_Code = 0;
            s_Err_Message = "";

            //Record Exists - Update
            string s_Update;
            s_Update = "update " + s_Table + " "
                     + "set s_Read_Status = 'N', "
                     + "i_Raw_Reading = 0, "
                     + "i_Reading = 0, "
                     + "d_ReadingDateTime = '1901-01-01', "
                     + "s_ReaderID = '',"
                     + "s_Trouble_Code01='',"
                     + "s_Trouble_Code02='',"
                     + "s_Trouble_Code03='',"
                     + "s_Trouble_Code04='',"
                     + "s_Trouble_Code05='',"
                     + "s_Trouble_Code06='', "
                     + "s_Skip_Code='' "
                     + "where s_RouteNo = '" + SqlText(mi.s_RouteNo) + "' "
                     + "and s_AccountID = '" + SqlText(mi.s_AccountID) + "' "
                     + "and s_Service_No = '" + SqlText(mi.s_Service_No) + "' ";

            try
            {
                // Any exception here ends the method before the route counters are touched.
                b_Result = GlobalVars.dbi.ExecuteNonQuery(s_Update,
                                                            ref s_Err_Message,
                                                            ref i_Err_Code);
            }
            catch
            {
                b_Result = false;
                return (b_Result);
            }
            if (!b_Result) return (b_Result);

            //Decrement Route Processed Count
            s_Update = " update Route set i_Processed_Count = i_Processed_Count - 1, i_Missed_Count = i_Missed_Count + 1 ";

            // For example, with processed 7, missed 3 and skipped 2, clearing a previously skipped
            // meter gives 6, 4 and 1; without the flag it gives 6, 4 and 2.
            if (b_Previously_Skipped)
            {
                s_Update = s_Update + ", i_Skipped_Count = i_Skipped_Count - 1 ";
            }

            s_Update = s_Update + "where s_RouteNo = '" + SqlText(mi.s_RouteNo) + "' ";

            try
            {
                b_Result = GlobalVars.dbi.ExecuteNonQuery(s_Update,
                                                            ref s_Err_Message,
                                                            ref i_Err_Code);
            }
            catch
            {
                b_Result = false;
                return (b_Result);
            }

            return b_Result;
        }

        /// <summary>
        /// Overwrites all six trouble code columns and the reader ID on one meter, so an empty code
        /// in the item clears that column. Read status and route counters are not changed.
        /// </summary>
        public bool ApplyTroubleCodes(MeterItemClass mi,
                                    ref string s_Err_Message,
                                    ref int i_Err_Code)
        {
            bool b_Result = true;
            string s_Table = "Meter";

            i_Err_Code = 0;
            s_Err_Message = "";

            //Record Exists - Update
            string s_Update;
            s_Update = "update " + s_Table + " "
                     + "set s_Trouble_Code01 = '" + SqlText(mi.s_Trouble_Code01) + "', "
                     + "s_Trouble_Code02 = '" + SqlText(mi.s_Trouble_Code02) + "', "
                     + "s_Trouble_Code03 = '" + SqlText(mi.s_Trouble_Code03) + "', "
                     + "s_Trouble_Code04 = '" + SqlText(mi.s_Trouble_Code04) + "', "
                     + "s_Trouble_Code05 = '" + SqlText(mi.s_Trouble_Code05) + "', "
                     + "s_Trouble_Code06 = '" + SqlText(mi.s_Trouble_Code06) + "', "
                     + "s_ReaderID = '" + SqlText(mi.s_ReaderID) + "' " 
                     + "where s_RouteNo = '" + SqlText(mi.s_RouteNo) + "' "
                     + "and s_AccountID = '" + SqlText(mi.s_AccountID) + "' "
                     + "and s_Service_No = '" + SqlText(mi.s_Service_No) + "' ";

            try
            {
                // Any exception from this call returns false; a SQL error comes back as a false
                // result with the message filled in.
                b_Result = GlobalVars.dbi.ExecuteNonQuery(s_Update,
                                                            ref s_Err_Message,
                                                            ref i_Err_Code);
            }
            catch
            {
                b_Result = false;
                return (b_Result);
            }

            return b_Result;
        }

        /// <summary>
        /// Stores the skip code, reader and read status, with the status value chosen by the caller
        /// through mi.s_Read_Status. It then counts the meter as processed and skipped on its
        /// route: processed 4, missed 6, skipped 0 become 5, 5 and 1. ClearReading with
        /// b_Previously_Skipped set reverses exactly these three changes.
        /// </summary>
        public bool ApplySkipCode(MeterItemClass mi,
                                    ref string s_Err_Message,
                                    ref int i_Err_Code)
        {
            bool b_Result = true;
            string s_Table = "Meter";

            i_Err_Code = 0;
            s_Err_Message = "";

            //Record Exists - Update
            string s_Update;
            s_Update = "update " + s_Table + " "
                     + "set s_Skip_Code = '" + SqlText(mi.s_Skip_Code) + "', "
                     + "s_ReaderID = '" + SqlText(mi.s_ReaderID) + "', "
                     + "s_Read_Status = '" + SqlText(mi.s_Read_Status) + "' "
                     + "where s_RouteNo = '" + SqlText(mi.s_RouteNo) + "' "
                     + "and s_AccountID = '" + SqlText(mi.s_AccountID) + "' "
                     + "and s_Service_No = '" + SqlText(mi.s_Service_No) + "' ";

            try
            {
                b_Result = GlobalVars.dbi.ExecuteNonQuery(s_Update,
                                                            ref s_Err_Message,
                                                            ref i_Err_Code);
            }
            catch
            {
                b_Result = false;
                return (b_Result);
            }
            // The route counters move only when the meter update succeeded; the two statements are
            // not wrapped in a transaction.
            if (!b_Result) return (b_Result);

            //Update Route Skip Count
            s_Update = " update Route set i_Processed_Count = i_Processed_Count + 1, i_Missed_Count = i_Missed_Count - 1, "
                       + " i_Skipped_Count = i_Skipped_Count + 1 where s_RouteNo = '" + SqlText(mi.s_RouteNo) + "' ";

            try
            {
                b_Result = GlobalVars.dbi.ExecuteNonQuery(s_Update,
                                                            ref s_Err_Message,
                                                            ref i_Err_Code);
            }
            catch
            {
                b_Result = false;
                return (b_Result);
            }

            return b_Result;
        }

        #endregion
    }
}
