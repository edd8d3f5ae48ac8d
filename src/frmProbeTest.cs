/*
 * Runs an interactive probe test over a serial link. Start (button or key 1) builds a ProbeComm
 * for the configured port and opens it with two callbacks. End (key 2) closes the port and keeps
 * the form; Close (key 0) closes the port and then the form. Plain messages from the link go to a
 * scrolling log box, while data messages, whose first letter picks a field, update the value
 * labels. The single pc field is shared by start, end and close, and the buttons' Visible flags
 * and the logging checkbox's Enabled flag follow whether a port is open.
 */
using System;
using System.Data;
using System.IO.Ports;
using System.Windows.Forms;



namespace PriteTra {
    public partial class frmProbeTest : Form {

        /// <summary>
        /// Session created by Handle_Start: null until the first start, and replaced by a new
        /// instance on each restart after the old one's port is closed.
        /// </summary>
        private ProbeComm pc;

        public frmProbeTest() {
            InitializeComponent();
        }

        private void ClearLogText() {
            textLog.Text = "";
        }

        private void UpdateLogText(string s_NewLog_Entry) {
            // Counts newline characters: Split returns one more piece than there are separators,
            // so "a\nb\n" gives 3 pieces and a count of 2.
            int lineCount = textLog.Text.Split('\n').Length - 1;

            // Once more than 15 lines are present the whole box is emptied rather than trimmed, so
            // the log restarts from the new entry.
            if (lineCount > 15) {
                ClearLogText();
            }

            textLog.Text += s_NewLog_Entry + Environment.NewLine;
            // Puts a zero-length selection at the last character so the caret sits at the newest
            // entry before scrolling.
            textLog.Select(textLog.TextLength - 1, 0);
            // ScrollToCaret needed so textbox control keeps showing only the last lines in output text
            textLog.ScrollToCaret();
        }

        private void btnClose_Click(object sender, EventArgs e) {
            string s_Error = "";
            bool b_Result = true;

            // The port is closed only if a session exists; with none, b_Result stays true. The
            // form closes whatever the outcome, so a failed close shows only in the log.
            UpdateLogText("Probe Test ended.");

            if (pc != null) {
                b_Result = pc.ClosePort(ref s_Error);
            }

            if (b_Result) {
                UpdateLogText("Probe Comm Port Close");

                btnClose.Visible = false;
                btnStart.Visible = true;
                btnEnd.Visible = false;
                btnClear.Visible = false;
            }
            else {
                UpdateLogText("Failed to close Probe Comm Port");
            }

            this.Close();
        }

        private void btnStart_Click(object sender, EventArgs e) {
            Handle_Start();
        }

        private void Handle_Start() {

            // "Not Used" means no port is configured: nothing is opened, and the buttons switch to
            // the End/Close layout so the user can still leave.
            if (GlobalVars.s_Probe_Com_Port == "Not Used") {
                UpdateLogText("Probe Com Port not set.  Configure in settings");
                btnStart.Visible = false;
                btnClear.Visible = false;
                btnEnd.Visible = true;
                btnClose.Visible = true;
                return;
            }

            textLog.Text = "";

            UpdateLogText("Probe Test started.");

            UpdateLogText("Using Probe Com Port: " + GlobalVars.s_Probe_Com_Port);

            String s_Error = "";
            bool b_Result;

            // Key 1 can start again while a test runs: the port it opened is closed first.
            if (pc != null) {
                pc.ClosePort(ref s_Error);
            }

            pc = new ProbeComm(GlobalVars.s_Probe_Com_Port, true, 115200);

            // The checkbox picks the debug level handed to OpenPort; it is disabled while the port
            // is open and re-enabled by Handle_End, so the level stays fixed for a session.
            ProbeComm.e_Debug_Level e_Debug = ProbeComm.e_Debug_Level.dl_NoDebug;

            if (chkDisplayLogging.Checked) {
                e_Debug = ProbeComm.e_Debug_Level.dl_DebugLevel_1;
            }

            b_Result = pc.OpenPort(ref s_Error, Callback_Message, Callback_ReadData, e_Debug);
            if (b_Result == true) {
                UpdateLogText("Probe Comm Port Opened");
                btnStart.Visible = false;
                btnClear.Visible = true;
                btnClose.Visible = true;
                btnEnd.Visible = true;
                chkDisplayLogging.Enabled = false;
            }
            else {
                UpdateLogText("Failed to open Probe Comm Port");
            }

        }

        private void Callback_Message(String s_Message) {

            // A message of six or more characters starting with "START:" clears the log instead of
            // being shown; the length test keeps Substring(0, 6) from throwing on shorter text.
            if (s_Message.Length > 5) {

                if (s_Message.Substring(0, 6) == "START:") {

                    if (textLog.InvokeRequired) {
                        textLog.Invoke(new Action(() => {
                            ClearLogText();
                        }));
                    }

                    return;
                }
            }

            if (textLog.InvokeRequired) {
                textLog.Invoke(new Action(() => {
                    UpdateLogText(s_Message);
                }));
            }

        }

        private void Callback_ReadData(String s_Message) {

            // The first character picks the label and the rest becomes its text, e.g. "R12.5" sets
            // the Reading value to "12.5". Messages of one character or fewer, and unknown
            // letters, change nothing.
            if (s_Message.Length > 1) {

                switch (s_Message.Substring(0, 1)) {
                    case "M":
                        if (labMsgSeqText.InvokeRequired) {
                            labMsgSeqText.Invoke(new Action(() => {
                                labMsgSeqText.Text = s_Message.Substring(1);
                            }));
                        }
                        break;

                    case "L":
                        if (lblProtocolText.InvokeRequired) {
                            lblProtocolText.Invoke(new Action(() => {
                                lblProtocolText.Text = s_Message.Substring(1);
                            }));
                        }
                        break;

                    case "P":
                        if (lblPadIDText.InvokeRequired) {
                            lblPadIDText.Invoke(new Action(() => {
                                lblPadIDText.Text = s_Message.Substring(1);
                            }));
                        }
                        break;
                    case "R":
                        if (lblReadingText.InvokeRequired) {
                            lblReadingText.Invoke(new Action(() => {
                                lblReadingText.Text = s_Message.Substring(1);
                            }));
                        }
                        break;
                    case "E":
                        if (lblErrorText.InvokeRequired) {
                            lblErrorText.Invoke(new Action(() => {
                                lblErrorText.Text = s_Message.Substring(1);
                            }));
                        }
                        break;
                }

            }

        }

        private void Handle_End() {
            string s_Error = "";

            UpdateLogText("Probe Test ended.");

            // Short-circuit: with no session yet, ClosePort is not called and the close counts as
            // a success, so the buttons still reset.
            bool b_Result = (pc == null || pc.ClosePort(ref s_Error));
            if (b_Result == true) {
                UpdateLogText("Probe Comm Port Closed");
                btnClear.Visible = false;
                btnStart.Visible = true;
                btnEnd.Visible = false;
                btnClose.Visible = true;
                chkDisplayLogging.Enabled = true;
            }
            else {
                UpdateLogText("Failed to close Probe Comm Port.");
            }
        }

        private void btnEnd_Click(object sender, EventArgs e) {
            Handle_End();
        }

        private void Handle_Clear() {
            textLog.Text = "";
        }

        private void btnClear_Click(object sender, EventArgs e) {
            Handle_Clear();
        }

        private void frmProbeTest_Load(object sender, EventArgs e) {

        }
        private void frmProbeTest_KeyDown(object sender, KeyEventArgs e) {
            // KeyPreview is on, so these keys reach the form even when a child control has focus;
            // they act whether or not the matching button is visible.
            if (e.KeyCode == Keys.D0) {
                btnClose_Click(sender, e);
            }

            if (e.KeyCode == Keys.D1) {
                Handle_Start();
            }

            if (e.KeyCode == Keys.D2) {
                Handle_End();
            }

            if (e.KeyCode == Keys.C) {
                Handle_Clear();
            }

        }


        private void lblMsgSeq_ParentChanged(object sender, EventArgs e) {

        }
    }
}
