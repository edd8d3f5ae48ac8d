using System.Collections;

namespace PriteTra
{
    /// <summary>
    /// Values shared by every form: the database, the settings frmMain loads from the Setting
    /// table, the screen width and the serial ports found on the device.
    /// </summary>
    internal static class GlobalVars
    {
        public static db dbi;
        public static string s_Sync_IP_Address = "";
        public static string s_Sync_Port = "";
        public static string s_Probe_Com_Port = "";
        public static bool b_AutoFillZeroReading;
        public static bool b_PromptForPartialUploads;
        public static int i_Screen_Width;
        public static ArrayList al_CommPort = new ArrayList();
    }
}
