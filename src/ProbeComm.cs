/*
 * Runs a serial-port conversation with a probe. OpenPort configures and opens the port and stores
 * two callbacks; serport_DataReceived then reads each incoming batch and dispatches on its
 * characters to the Handle_* methods. Those handlers form a state machine over pm and nm, reply
 * through SendData with short commands such as T, D, Q, N and VT, and move nm between reading,
 * transmitting, deleting, querying and idle. Fields that Parse_Data_Element extracts from a data
 * record go to the read-data callback with a one-letter prefix, while diagnostics go to the
 * message callback with a text prefix.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace PriteTra
{
        /// <summary>
        /// Keeps one port session: the port, the two callbacks, the current probe and native modes
        /// and the debug level; the handlers read and change nm and pm while serport_DataReceived
        /// holds o_Receive_Lock.
        /// </summary>
        internal class ProbeComm
        {

            /// <summary>
            /// Selects the text prefix that callback_Send_Message puts before a diagnostic; for
            /// example, cmd_Send gives SND: and cmd_ChangeMode gives MODE:.
            /// </summary>
            public enum e_Callback_Message_Direction
            {
                cmd_Send,
                cmd_Receive,
                cmd_ChangeMode,
                cmd_Log,
                cmd_Start,
            }

            /// <summary>
            /// Selects the one-letter prefix that callback_Read_Data puts before a parsed value: P,
            /// R, E, M or L.
            /// </summary>
            public enum e_Callback_ReadData
            {
                rd_Pad_ID,
                rd_Reading,
                rd_Error_Code,
                rd_Message_Sequence,
                rd_Protocol,
            }


            /// <summary>
            /// Probe mode held in pm; apart from '?', characters are dispatched only while pm is
            /// pm_BTNative.
            /// </summary>
            public enum e_Probe_Mode
            {
                pm_None,
                pm_BTNative,
                pm_BTSensus,
            }


            /// <summary>
            /// Chooses which field Parse_Data_Element extracts from a received record.
            /// </summary>
            public enum e_Probe_Data_Element
            {
                pde_MessageSequenceNo,
                pde_Reading,
                pde_PadID,
                pde_Protocol,
                pde_Error_Code,
            }


            /// <summary>
            /// Native mode held in nm; it decides how Handle_B, Handle_C and Handle_E react, and
            /// the handlers move it through Reading, Transmitting, Deleting, Querying and back to
            /// Idle.
            /// </summary>
            public enum e_Native_Probe_Mode
            {
                nm_Idle,
                nm_Reading,
                nm_Deleting,
                nm_Transmitting,
                nm_Querying,
            }


            /// <summary>
            /// Handlers test dl &gt;= dl_DebugLevel_1, so member order matters: any level from
            /// dl_DebugLevel_1 upward turns on the gated diagnostic messages.
            /// </summary>
            public enum e_Debug_Level
            {
                dl_NoDebug,
                dl_DebugLevel_1,
            }



            /// <summary>
            /// Port name and baud rate come from the constructor and are applied when OpenPort
            /// creates the SerialPort.
            /// </summary>
            string s_Com_Port_Name;
            int i_Port_Baud;
            bool b_Bluetooth_Port;
            /// <summary>
            /// Created anew by each OpenPort call; SendData, ClosePort and the receive handler all
            /// use it, so OpenPort must run first.
            /// </summary>
            SerialPort serport;

            /// <summary>
            /// True after a successful Open; set false when opening, writing or closing fails, and
            /// after ClosePort.
            /// </summary>
            public bool b_Port_Open;
            
            /// <summary>
            /// Both are set by OpenPort: callback_message receives prefixed diagnostic text and
            /// callback_readdata receives parsed probe values.
            /// </summary>
            private Action<string> callback_message = null;
            private Action<string> callback_readdata = null;

            /// <summary>
            /// OpenPort resets nm to nm_Idle and pm to pm_None, so a new session again waits for a
            /// '?'.
            /// </summary>
            private e_Native_Probe_Mode nm;
            private e_Probe_Mode pm;
            private e_Debug_Level dl;

            /// <summary>
            /// DataReceived is raised on pool threads, so two batches can arrive together; they
            /// are handled one at a time.
            /// </summary>
            private readonly object o_Receive_Lock = new object();

            /// <summary>
            /// Stores port settings only; the port is neither created nor opened until OpenPort,
            /// and debug output stays off until OpenPort sets dl.
            /// </summary>
            public ProbeComm(string s_Port, bool b_Port_Is_Bluetooth, int i_Baud)
            {
                s_Com_Port_Name = s_Port;
                b_Bluetooth_Port = b_Port_Is_Bluetooth;
                b_Port_Open = false;
                i_Port_Baud = i_Baud;
                dl = e_Debug_Level.dl_NoDebug;
            }


            /// <summary>
            /// Builds an 8-N-1 SerialPort with no handshake and RTS on, attaches the DataReceived
            /// handler before opening, and if Open throws, returns false with the exception text in
            /// sErrMessage.
            /// </summary>
            public bool OpenPort(ref string sErrMessage, Action<string> callback_Message, Action<string> callback_ReadData, e_Debug_Level p_dl)
            {
                bool v_r = true;
                callback_message = callback_Message;
                callback_readdata = callback_ReadData;

                serport = new SerialPort(s_Com_Port_Name);
                serport.BaudRate = i_Port_Baud;
                serport.Parity = Parity.None;
                serport.StopBits = StopBits.One;
                serport.DataBits = 8;
                serport.Handshake = Handshake.None;
                serport.RtsEnable = true;
                serport.DataReceived += new SerialDataReceivedEventHandler(serport_DataReceived);
                dl = p_dl;

                try
                {
                    serport.Open();
                    b_Port_Open = true;
                }
                catch (Exception e)
                {
                    b_Port_Open = false;
                    sErrMessage = e.Message;
                    v_r = false;
                }
                // The modes are reset whether or not Open succeeded.
                nm = e_Native_Probe_Mode.nm_Idle;
                pm = e_Probe_Mode.pm_None;
                return v_r;
            }

            /// <summary>
            /// Adds a text prefix for each direction and passes the result to callback_message; for
            /// example, cmd_Receive with &lt;CR&gt; gives RCV:&lt;CR&gt;. There is no debug check
            /// here, so callers decide whether a message is sent.
            /// </summary>
            private void callback_Send_Message(e_Callback_Message_Direction cmd, string s_Msg)
            {
                switch (cmd)
                {
                    case e_Callback_Message_Direction.cmd_Start:
                        callback_message("START:" + s_Msg);
                        break;
                    case e_Callback_Message_Direction.cmd_Receive:
                        callback_message("RCV:" + s_Msg);
                        break;
                    case e_Callback_Message_Direction.cmd_Send:
                        callback_message("SND:" + s_Msg);
                        break;
                    case e_Callback_Message_Direction.cmd_ChangeMode:
                        callback_message("MODE:" + s_Msg);
                        break;
                    case e_Callback_Message_Direction.cmd_Log:
                        callback_message("LOG:" + s_Msg);
                        break;
                }
            }

            /// <summary>
            /// Prefixes the value with one letter for its kind and hands it to callback_readdata; a
            /// pad ID of 12345 becomes P12345 and a protocol of 1 becomes L1.
            /// </summary>
            private void callback_Read_Data(e_Callback_ReadData rd, string s_Data)
            {
                string s = "";

                switch (rd)
                {
                    case e_Callback_ReadData.rd_Pad_ID:
                        s = "P";
                        break;
                    case e_Callback_ReadData.rd_Reading:
                        s = "R";
                        break;
                    case e_Callback_ReadData.rd_Message_Sequence:
                        s = "M";
                        break;
                    case e_Callback_ReadData.rd_Protocol:
                        s = "L";
                        break;
                    case e_Callback_ReadData.rd_Error_Code:
                        s = "E";
                        break;
                }
                s = s + s_Data;
                callback_readdata(s);
            }


            /// <summary>
            /// Returns nm to nm_Idle without sending anything. Like every handler here it always
            /// returns true, and the receive loop ignores the result.
            /// </summary>
            private bool Handle_A(string txt)
            {
                bool v_r = true;
                nm = e_Native_Probe_Mode.nm_Idle;
                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_ChangeMode, "Awake A");
                }
                return v_r;
            }

            /// <summary>
            /// Resends the command that belongs to the current mode: D while deleting, T while
            /// transmitting, Q while querying, and nothing while idle or reading. nm is left
            /// unchanged, so the same command goes out each time a B arrives.
            /// </summary>
            private bool Handle_B(string txt)
            {
                bool v_r = true;
                pm = e_Probe_Mode.pm_BTNative;

                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_Receive, txt);
                }

                switch (nm)
                {
                    case e_Native_Probe_Mode.nm_Deleting:
                        if (dl >= e_Debug_Level.dl_DebugLevel_1)
                        {
                            callback_Send_Message(e_Callback_Message_Direction.cmd_Send, "D");
                        }
                        SendData("D");
                        break;
                    case e_Native_Probe_Mode.nm_Transmitting:
                        if (dl >= e_Debug_Level.dl_DebugLevel_1)
                        {
                            callback_Send_Message(e_Callback_Message_Direction.cmd_Send, "T");
                        }
                        SendData("T");
                        break;
                    case e_Native_Probe_Mode.nm_Querying:
                        if (dl >= e_Debug_Level.dl_DebugLevel_1)
                        {
                            callback_Send_Message(e_Callback_Message_Direction.cmd_Send, "Q");
                        }
                        SendData("Q");
                        break;
                    case e_Native_Probe_Mode.nm_Idle:
                        break;
                    case e_Native_Probe_Mode.nm_Reading:
                        break;

                }


                return v_r;
            }

            /// <summary>
            /// Advances the sequence when a step completes: from nm_Reading it sends T and moves to
            /// nm_Transmitting, and from nm_Deleting it moves to nm_Querying and sends Q. In any
            /// other mode it does nothing.
            /// </summary>
            private bool Handle_C(string txt)
            {
                bool v_r = true;

                switch (nm)
                {
                    case e_Native_Probe_Mode.nm_Reading:
                        if (dl >= e_Debug_Level.dl_DebugLevel_1)
                        {
                            callback_Send_Message(e_Callback_Message_Direction.cmd_Log, "Read Complete. TX data");
                        }
                        SendData("T");
                        nm = e_Native_Probe_Mode.nm_Transmitting;
                        if (dl >= e_Debug_Level.dl_DebugLevel_1)
                        {
                            callback_Send_Message(e_Callback_Message_Direction.cmd_ChangeMode, "Transmitting");
                        }

                        break;
                    case e_Native_Probe_Mode.nm_Deleting:
                        if (dl >= e_Debug_Level.dl_DebugLevel_1)
                        {
                            callback_Send_Message(e_Callback_Message_Direction.cmd_Log, "Delete Complete");
                        }
                        nm = e_Native_Probe_Mode.nm_Querying;
                        if (dl >= e_Debug_Level.dl_DebugLevel_1)
                        {
                            callback_Send_Message(e_Callback_Message_Direction.cmd_ChangeMode, "Querying");
                        }
                        SendData("Q");
                        break;
                    case e_Native_Probe_Mode.nm_Idle:
                        break;

                }

                return v_r;
            }

            /// <summary>
            /// Treats the batch as a data record. Each of the five fields that is found goes out
            /// through callback_Read_Data, and an empty one is skipped. D is then sent and nm
            /// becomes nm_Deleting, so the next C moves on to querying.
            /// </summary>
            private bool Handle_I(string txt)
            {
                bool v_r = true;

                pm = e_Probe_Mode.pm_BTNative;
                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_Receive, txt);
                }

                // For I0001;IB12345;RB0042;P1E00 followed by a carriage return, this reports
                // M0001, P12345, R0042, L1 and E00, in that order.
                string s = Parse_Data_Element(e_Probe_Data_Element.pde_MessageSequenceNo, txt);
                if (s.Length > 0)
                {
                    callback_Read_Data(e_Callback_ReadData.rd_Message_Sequence, s);
                }
                s = Parse_Data_Element(e_Probe_Data_Element.pde_PadID, txt);
                if (s.Length > 0)
                {
                    callback_Read_Data(e_Callback_ReadData.rd_Pad_ID, s);
                }
                s = Parse_Data_Element(e_Probe_Data_Element.pde_Reading, txt);
                if (s.Length > 0)
                {
                    callback_Read_Data(e_Callback_ReadData.rd_Reading, s);
                }
                s = Parse_Data_Element(e_Probe_Data_Element.pde_Protocol, txt);
                if (s.Length > 0)
                {
                    callback_Read_Data(e_Callback_ReadData.rd_Protocol, s);
                }
                s = Parse_Data_Element(e_Probe_Data_Element.pde_Error_Code, txt);
                if (s.Length > 0)
                {
                    callback_Read_Data(e_Callback_ReadData.rd_Error_Code, s);
                }

                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_Log, "Data complete, delete");
                }
                SendData("D");
                nm = e_Native_Probe_Mode.nm_Deleting;
                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_ChangeMode, "Deleting");
                }
 
                return v_r;
            }


            /// <summary>
            /// Ends a transfer. With more than three characters, 000 at indexes 1 to 3 logs an
            /// end-of-data note naming the mode, and any other such text logs nothing. Three or
            /// fewer characters are reported as an error. In every case nm becomes idle and N is
            /// sent.
            /// </summary>
            private bool Handle_E(string txt)
            {
                 bool v_r = true;
 
                if (txt.Length > 3)
                 {
                    if ((txt[1] == '0') && (txt[2] == '0') && (txt[3] == '0'))
                    {
                        switch(nm)
                        {
                            case e_Native_Probe_Mode.nm_Deleting:
                                callback_Send_Message(e_Callback_Message_Direction.cmd_Log, "End of data-Delete");
                                break;
                            case e_Native_Probe_Mode.nm_Transmitting:
                                callback_Send_Message(e_Callback_Message_Direction.cmd_Log, "End of data-Txmit");
                                break;
                            default:
                                callback_Send_Message(e_Callback_Message_Direction.cmd_Log, "End of data?");
                                break;
                        }
                    }
                }
                else
                {
                    // The leading letter is dropped, so E12 gives ERROR: 12, and a lone E gives
                    // ERROR: followed by nothing.
                    string s = "ERROR: " + txt.Substring(1, txt.Length - 1);
                    if (dl >= e_Debug_Level.dl_DebugLevel_1)
                    {
                        callback_Send_Message(e_Callback_Message_Direction.cmd_Receive, s);
                    }
                }
                nm = e_Native_Probe_Mode.nm_Idle;
                // This mode message and the end-of-data notes above are sent whatever dl is,
                // unlike most handler messages.
                callback_Send_Message(e_Callback_Message_Direction.cmd_ChangeMode, "Idle-E");
                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_Send, "N");
                }
                SendData("N");

                return v_r;
            }

            /// <summary>
            /// Drops to nm_Idle without replying and reports the same text as Handle_X.
            /// </summary>
            private bool Handle_F(string txt)
            {
                bool v_r = true;
                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_Receive, "X-Protocol Err");
                }
                nm = e_Native_Probe_Mode.nm_Idle;
                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_ChangeMode, "Idle-F");
                }
                return v_r;
            }

            /// <summary>
            /// Marks the start of a reading; the next C then makes Handle_C send T.
            /// </summary>
            private bool Handle_R(string txt)
            {
                bool v_r = true;
                nm = e_Native_Probe_Mode.nm_Reading;
                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_ChangeMode, "Reading");
                }
                return v_r;
            }

            /// <summary>
            /// Returns to nm_Idle without replying.
            /// </summary>
            private bool Handle_T(string txt)
            {
                bool v_r = true;
                nm = e_Native_Probe_Mode.nm_Idle;
                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_ChangeMode, "Sleep/Idle");
                }
                return v_r;
            }

            /// <summary>
            /// Decides from a reply whether to transmit. Text shorter than 12 characters sends it
            /// idle. Otherwise it checks the characters at indexes 9, 10 and 11: if any is not '0'
            /// it sends T and moves to nm_Transmitting, and if all three are '0' it moves to
            /// nm_Idle.
            /// </summary>
            private bool Handle_V(string txt)
            {
                bool v_r = true;
                if (txt.Length < 12)
                {
                    nm = e_Native_Probe_Mode.nm_Idle;
                    if (dl >= e_Debug_Level.dl_DebugLevel_1)
                    {
                        callback_Send_Message(e_Callback_Message_Direction.cmd_Log, "V - Short Message");
                    }
                    if (dl >= e_Debug_Level.dl_DebugLevel_1)
                    {
                        callback_Send_Message(e_Callback_Message_Direction.cmd_ChangeMode, "Idle-V");
                    }
                    return v_r;
                }


                // For example, if indexes 9 to 11 hold 003, T is sent; if they hold 000, nothing
                // is sent.
                if ((txt[9] != '0') || (txt[10] != '0') || (txt[11] != '0'))
                {
                    if (dl >= e_Debug_Level.dl_DebugLevel_1)
                    {
                        callback_Send_Message(e_Callback_Message_Direction.cmd_Send, "T");
                    }
                    SendData("T");
                    nm = e_Native_Probe_Mode.nm_Transmitting;
                    if (dl >= e_Debug_Level.dl_DebugLevel_1)
                    {
                        callback_Send_Message(e_Callback_Message_Direction.cmd_ChangeMode, "Transmitting");
                    }
                }
                else
                {
                    nm = e_Native_Probe_Mode.nm_Idle;
                    if (dl >= e_Debug_Level.dl_DebugLevel_1)
                    {
                        callback_Send_Message(e_Callback_Message_Direction.cmd_ChangeMode, "Idle-V");
                    }
                }
                return v_r;
            }

            /// <summary>
            /// Goes to nm_Idle and sends nothing.
            /// </summary>
            private bool Handle_X(string txt)
            {
                bool v_r = true;
                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_Receive, "X-Protocol Err");
                }
                nm = e_Native_Probe_Mode.nm_Idle;
                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_ChangeMode, "Idle-X");
                }
                return v_r;
            }

            /// <summary>
            /// Starts a session: it switches pm to pm_BTNative, which lets serport_DataReceived
            /// dispatch all other characters, and sends VT.
            /// </summary>
            private bool Handle_Question_Mark(string txt)
            {
                bool v_r = true;
                pm = e_Probe_Mode.pm_BTNative;
                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_Start, "");
                }
                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_Receive, txt);
                }
                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_Send, "VT");
                }
                SendData("VT");
                return v_r;
            }

            /// <summary>
            /// Echoes a carriage return back to the port; it runs only once pm is pm_BTNative,
            /// because the dispatch requires that mode.
            /// </summary>
            private bool Handle_Carriage_Return (string txt)
            {
                 bool v_r = true;
                 pm = e_Probe_Mode.pm_BTNative;
                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_Receive, "<CR>");
                }
                if (dl >= e_Debug_Level.dl_DebugLevel_1)
                {
                    callback_Send_Message(e_Callback_Message_Direction.cmd_Send, "<CR>");
                }
                SendData("\r");
                return v_r;
            }


            /// <summary>
            /// Runs on the port's event thread. The characters of a batch are checked in order, and
            /// each matching handler receives the whole batch, not just that character. A '?' is
            /// always handled, while other characters are handled only in pm_BTNative, so before
            /// the first '?' they are ignored.
            /// </summary>
            void serport_DataReceived(object sender, SerialDataReceivedEventArgs e)
            {
                lock (o_Receive_Lock)
                {
                    // Waiting before the read lets more of a message reach the input buffer, so
                    // ReadExisting returns it as one string for the parsers. The wait happens
                    // inside the lock, so a concurrent batch queues behind it.
                    Thread.Sleep(150);

                    string txt = serport.ReadExisting();

                    // Trace: in the batch I0001;IB12345 and so on, the 'I' runs Handle_I on the
                    // whole string, then '0' reaches the default case and returns. The batch RC
                    // runs Handle_R and then Handle_C, which sends T.
                    foreach (char c in txt)
                    {
                        if (c == '?')
                        {
                            Handle_Question_Mark(txt);
                        }
                        else
                        {

                            // pm stays pm_None after OpenPort until Handle_Question_Mark runs.
                            if (pm == e_Probe_Mode.pm_BTNative)
                            {
                                switch (c)
                                {
                                    case '?':
                                        Handle_Question_Mark(txt);
                                        break;
                                    case '\r':
                                        Handle_Carriage_Return(txt);
                                        break;

                                    case 'A':
                                        Handle_A(txt);
                                        break;
                                    case 'B':
                                        Handle_B(txt);
                                        break;
                                    case 'C':
                                        Handle_C(txt);
                                        break;
                                    case 'E':
                                        Handle_E(txt);
                                        break;
                                    case 'F':
                                        Handle_F(txt);
                                        break;
                                    case 'I':
                                        Handle_I(txt);
                                        break;
                                    case 'R':
                                        Handle_R(txt);
                                        break;
                                    case 'T':
                                        Handle_T(txt);
                                        break;
                                    case 'V':
                                        Handle_V(txt);
                                        break;
                                    case 'X':
                                        Handle_X(txt);
                                        break;
                                    // This returns rather than breaks, leaving the whole method,
                                    // so characters after an unknown one are not scanned.
                                    default:
                                        if (dl >= e_Debug_Level.dl_DebugLevel_1)
                                        {
                                            callback_Send_Message(e_Callback_Message_Direction.cmd_Receive, "UNKN:" + txt);
                                        }
                                        return;
                                }
                            }
                        }
                    }
                }

            }

            /// <summary>
            /// Returns the requested field, or an empty string when it is absent or too short; the
            /// callers treat empty as not present.
            /// </summary>
            private string Parse_Data_Element(e_Probe_Data_Element pdE, string s_Probe_Data_String)
            {
                string s_r = "";
                int j, k;

                switch (pdE)
                {
                    // The sequence number is the four characters after a leading 'I', so I0001;
                    // gives 0001; at least five characters are needed.
                    case e_Probe_Data_Element.pde_MessageSequenceNo:
                        if ((s_Probe_Data_String.Length > 4) && (s_Probe_Data_String.Substring(0, 1) == "I"))
                        {
                            s_r = s_Probe_Data_String.Substring(1, 4);
                        }
                        break;
                    // The pad ID runs from ;IB to the next ';', or to a carriage return when no
                    // ';' follows; ;IB12345; gives 12345.
                    case e_Probe_Data_Element.pde_PadID:
                        j = s_Probe_Data_String.IndexOf(";IB");
                        if (j > -1)
                        {
                            k = s_Probe_Data_String.IndexOf(";", j + 1);
                            if (k == -1)
                            {
                                k = s_Probe_Data_String.IndexOf("\r", j + 1);
                            }
                            if (k > -1)
                            {
                                s_r = s_Probe_Data_String.Substring(j, k - j);
                            }
                            // When neither end marker follows, s_r is still empty here, so the
                            // result is empty.
                            s_r = s_r.Replace(";IB", "");
                        }
                        break;
                    // The reading runs from ;RB to the next ';' only, so a reading with no ';'
                    // after it yields empty; ;RB0042; gives 0042.
                    case e_Probe_Data_Element.pde_Reading:
                        j = s_Probe_Data_String.IndexOf(";RB");
                        if (j > -1)
                        {
                            k = s_Probe_Data_String.IndexOf(";", j + 1);
                            if (k > -1)
                            {
                                s_r = s_Probe_Data_String.Substring(j, k - j);
                            }
                            s_r = s_r.Replace(";RB", "");
                        }
                        break;
                    case e_Probe_Data_Element.pde_Protocol:
                        // Takes the character after the first 'P'. Without a 'P' the result is
                        // empty.
                        j = s_Probe_Data_String.IndexOf("P");
                        // Two characters must follow 'P' even though only one is taken: P1 at the
                        // end of the text yields empty, while P1E gives 1.
                        if ((j > -1) && (s_Probe_Data_String.Length > j + 2))
                        {
                              s_r = s_Probe_Data_String.Substring(j + 1, 1);
                        }
                       break;
                    case e_Probe_Data_Element.pde_Error_Code:
                        // Takes two characters after the first 'E'. Here too, without an 'E' the
                        // result is empty.
                        j = s_Probe_Data_String.IndexOf("E");
                        // Likewise, three characters must follow 'E' for two to be taken: E00
                        // followed by a carriage return gives 00, while E00 at the end yields
                        // empty.
                        if ((j > -1) && (s_Probe_Data_String.Length > j + 3))
                        {
                            s_r = s_Probe_Data_String.Substring(j + 1, 2);
                        }
                        break;
               }

                return s_r;
            }

            /// <summary>
            /// Writes the text unchanged after a 30 ms pause; handlers call it inside the receive
            /// lock, so each reply adds that pause. A write failure marks the port closed, reports
            /// the exception text as a LOG message and returns false without rethrowing.
            /// </summary>
            public bool SendData(string s_Data)
            {
                bool v_r = true;

                try
                {
                    Thread.Sleep(30);
                    serport.Write(s_Data);
                }
                catch (Exception e)
                {
                    b_Port_Open = false;
                    callback_Send_Message(e_Callback_Message_Direction.cmd_Log, e.Message);
                    v_r = false;
                }

                return v_r;
            }


            /// <summary>
            /// Returns true at once when the port is not marked open. Buffers are discarded first,
            /// with any error ignored, and then Close runs; if Close fails, it returns false with
            /// the message in sErrMessage. Either way b_Port_Open ends false.
            /// </summary>
            public bool ClosePort(ref string sErrMessage)
            {
                bool v_r = true;

                if (!b_Port_Open)
                {
                    return v_r;
                }

                try
                {
                    serport.DiscardInBuffer();
                    serport.DiscardOutBuffer();
                }
                catch
                {
                }

                try
                {
                    serport.Close();
                }
                catch (Exception e)
                {
                    b_Port_Open = false;
                    sErrMessage = e.Message;
                    v_r = false;
                }

                b_Port_Open = false;
                return v_r;
            }

        }
}
