/*
 * Holds plain data records for codes, routes and meters, each with public fields and an Init
 * method that resets every field to an empty string, zero or DateTime.MinValue. Each constructor
 * just calls Init, so a new object and one reset by Init are in the same state. A caller can reuse
 * one object across records by calling Init between them.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace PriteTra
{
    /// <summary>
    /// Pairs a code with its description and a code type; all three start as empty strings.
    /// </summary>
    internal class CodeItemClass
    {
        public String s_Code;
        public String s_Descr;
        public String s_Code_Type;

        public CodeItemClass()
        {
            Init();
        }

        public void Init()
        {
            s_Code = "";
            s_Descr = "";
            s_Code_Type = "";
        }
    }

    internal class RouteItemClass
    {
        public String s_RouteNo;
        /// <summary>
        /// Each of the three route dates is reset to DateTime.MinValue, so a date still equal to
        /// MinValue holds the reset value rather than a time the code assigned.
        /// </summary>
        public DateTime d_Created;
        public DateTime d_Sent_To_Collector;
        public DateTime d_Returned_From_Collector;
        /// <summary>
        /// The counts all start at zero; nothing in this class keeps them consistent with one
        /// another, for example the read counts summing to i_Meter_Count.
        /// </summary>
        public int i_Meter_Count;
        public int i_Keyed_Read_Count;
        public int i_Probe_Read_Count;
        public int i_RF_Read_Count;
        public int i_Processed_Count;
        public int i_Skipped_Count;
        public int i_Missed_Count;

        public RouteItemClass()
        {
            Init();
        }

        public void Init()
        {
            s_RouteNo = "";
            d_Created = DateTime.MinValue;
            d_Sent_To_Collector = DateTime.MinValue;
            d_Returned_From_Collector = DateTime.MinValue;            
            i_Meter_Count = 0;
            i_Keyed_Read_Count = 0;
            i_Probe_Read_Count = 0;
            i_RF_Read_Count = 0; 
            i_Processed_Count = 0;
            i_Skipped_Count = 0;
            i_Missed_Count = 0;
        }
    }

    public class MeterItemClass
    {
        /// <summary>
        /// One meter on a route: the fields down to s_MeterID describe the meter and its account,
        /// and the fields after the readings comment hold the result of reading it.
        /// </summary>
        public String s_RouteNo;
        public String s_AccountID;
        public String s_Service_No;
        public String s_Name;
        public String s_Address1;
        public String s_Address2;
        public String s_Customer_Information;
        public String s_Meter_Status;
        public String s_Meter_Type;
        public int i_Meter_Read_Sequence;
        public String s_Meter_Category;
        public String s_Text_Prompt;
        public String s_Read_Direction;
        public int i_Number_Of_Dials;
        public int i_Number_Of_Decimals;
        public String s_Read_Method;
        public int i_Previous_Reading;
        public int i_High_Consumption;
        public int i_Low_Consumption;
        public int i_High_Reading;
        public int i_Low_Reading;
        public String s_Read_Type;
        public String s_ERT_ID;
        public String s_Tag_ID;
        public String s_Reader_Note;
        public String s_Location;
        public String s_MeterID;
        

        // readings
        public String s_Read_Status;
        /// <summary>
        /// The raw and final readings are kept as separate ints; Init sets both to 0 and
        /// d_ReadingDateTime to DateTime.MinValue.
        /// </summary>
        public int i_Raw_Reading;
        public int i_Reading;
        public DateTime d_ReadingDateTime;
        public String s_ReaderID;
        public String s_Skip_Code;
        public String s_Audit_Code;
        public String s_Audit_Image;
        /// <summary>
        /// Six fixed trouble-code slots, each reset to an empty string; there is no count field, so
        /// an empty string is the only mark of an unused slot.
        /// </summary>
        public String s_Trouble_Code01;
        public String s_Trouble_Code02;
        public String s_Trouble_Code03;
        public String s_Trouble_Code04;
        public String s_Trouble_Code05;
        public String s_Trouble_Code06;

        
        public MeterItemClass()
        {
            Init();
        }

        /// <summary>
        /// Resets every field, the reading fields included, so after Init the object carries
        /// nothing from the meter it held before.
        /// </summary>
        public void Init()
        {
            s_RouteNo = "";
            s_AccountID = "";
            s_Service_No = "";
            s_Name = "";
            s_Address1 = "";
            s_Address2 = "";
            s_Customer_Information = "";
            s_Meter_Status = "";
            s_Meter_Type = "";
            i_Meter_Read_Sequence = 0;
            s_Meter_Category = "";
            s_Text_Prompt = "";
            s_Read_Direction = "";
            i_Number_Of_Dials = 0;
            i_Number_Of_Decimals = 0;
            s_Read_Method = "";
            i_Previous_Reading = 0;
            i_High_Consumption = 0;
            i_Low_Consumption = 0;
            i_High_Reading = 0;
            i_Low_Reading = 0;
            s_Read_Type = "";
            s_ERT_ID = "";
            s_Tag_ID = "";
            s_Reader_Note = "";
            s_Location = "";
            s_MeterID = "";

            // readings
            s_Read_Status = "";
            i_Raw_Reading = 0;
            i_Reading = 0;
            d_ReadingDateTime = DateTime.MinValue;
            s_ReaderID = "";
            s_Skip_Code = "";
            s_Audit_Code = "";
            s_Audit_Image = "";
            s_Trouble_Code01 = "";
            s_Trouble_Code02 = "";
            s_Trouble_Code03 = "";
            s_Trouble_Code04 = "";
            s_Trouble_Code05 = "";
            s_Trouble_Code06 = "";
        }
    }
}
