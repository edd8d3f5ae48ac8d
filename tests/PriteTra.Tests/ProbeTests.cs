/*
 * Checks ProbeComm's parsing of probe text and the frmProbeTest form without a working serial
 * port. Probe makes a ProbeComm on a device path that does not exist and expects OpenPort to fail.
 * It still registers the message and data callbacks, which append to this instance's two lists.
 * The tests then call the private handlers through Priv and read the lists and the nm mode field.
 * Receive feeds the DataReceived handler by pointing the SerialPort's internal stream at a
 * temporary file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PriteTra.Tests
{
    /// <summary>
    /// Mono's SerialPort never raises DataReceived and cannot open a pty, so these tests hand
    /// probe text to ProbeComm's own handlers.
    /// </summary>
    public class ProbeTests
    {
        private const string NoPort = "/dev/pritetra-no-such-port";
        /// <summary>
        /// xUnit makes a new instance for each test, so both lists start empty in every test; data
        /// collects parsed values and messages collects log lines.
        /// </summary>
        private readonly List<string> data = new List<string>();
        private readonly List<string> messages = new List<string>();

        private ProbeComm Probe()
        {
            ProbeComm pc = new ProbeComm(NoPort, true, 115200);
            string s_Err = "";
            // The open fails on the missing device, but the callbacks passed here are the ones the
            // handlers call later.
            Assert.False(pc.OpenPort(ref s_Err, messages.Add, data.Add, ProbeComm.e_Debug_Level.dl_DebugLevel_1));
            return pc;
        }

        /// <summary>
        /// Runs the DataReceived handler on one batch of text, read by the port's own ReadExisting
        /// from a file standing where the serial device's descriptor would.
        /// </summary>
        private static void Receive(ProbeComm pc, string text)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.ReadWrite))
            {
                SerialPort port = Priv.Get<SerialPort>(pc, "serport");
                // The SerialPortStream is made without running any constructor, and only its fd
                // field is set, to the open file's descriptor, so the port's reads take the file's
                // text.
                object stream = FormatterServices.GetUninitializedObject(typeof(SerialPort).Assembly.GetType("System.IO.Ports.SerialPortStream"));
                Priv.Set(stream, "fd", fs.SafeFileHandle.DangerousGetHandle().ToInt32());
                Priv.Set(port, "stream", stream);
                // The port is marked open only for the handler call and is marked closed again in
                // the finally block.
                Priv.Set(port, "is_open", true);
                try
                {
                    Priv.Call(pc, "serport_DataReceived", null, null);
                }
                finally
                {
                    Priv.Set(port, "is_open", false);
                    // The stand-in stream must not close this descriptor's number when it is
                    // finalized: by then the number may belong to the display or a later file.
                    GC.SuppressFinalize(stream);
                }
            }
        }

        [Fact]
        public void A_data_record_gives_sequence_pad_reading_protocol_and_error_in_order()
        {
            ProbeComm pc = Probe();
            // A full record yields, in order, sequence M, pad P, reading R, protocol L and error
            // E, and moves the mode to nm_Deleting.
            Priv.Call(pc, "Handle_I", "I0012;IB7788;RB012345;P1E00\r");
            Assert.Equal(new[] { "M0012", "P7788", "R012345", "L1", "E00" }, data);
            Assert.Equal(ProbeComm.e_Native_Probe_Mode.nm_Deleting, Priv.Get<ProbeComm.e_Native_Probe_Mode>(pc, "nm"));

            data.Clear();
            // Without the trailing P and E part, only the pad value is reported; the RB reading is
            // not sent without that part.
            Priv.Call(pc, "Handle_I", "I0013;IB7788;RB012345\r");
            Assert.Contains("P7788", data);
            Assert.DoesNotContain(data, d => d.StartsWith("R") || d.StartsWith("L") || d.StartsWith("E"));
        }

        [Fact]
        public void E_reports_a_short_error_or_the_end_of_a_transmission_and_V_shorter_than_twelve_leaves_the_probe_idle()
        {
            ProbeComm pc = Probe();
            // A short E message is reported as an error code.
            Priv.Call(pc, "Handle_E", "E5");
            Assert.Contains("RCV:ERROR: 5", messages);

            // A twelve-character V enters nm_Transmitting, and E000 then ends the transmission and
            // returns to nm_Idle.
            Priv.Call(pc, "Handle_V", "V00000000123");
            Assert.Equal(ProbeComm.e_Native_Probe_Mode.nm_Transmitting, Priv.Get<ProbeComm.e_Native_Probe_Mode>(pc, "nm"));
            Priv.Call(pc, "Handle_E", "E000");
            Assert.Contains("LOG:End of data-Txmit", messages);
            Assert.Equal(ProbeComm.e_Native_Probe_Mode.nm_Idle, Priv.Get<ProbeComm.e_Native_Probe_Mode>(pc, "nm"));

            Priv.Call(pc, "Handle_V", "V00000000123");
            // An eleven-character V during a transmission is logged as short and drops the mode
            // back to nm_Idle.
            Priv.Call(pc, "Handle_V", "V0000000012");
            Assert.Equal(ProbeComm.e_Native_Probe_Mode.nm_Idle, Priv.Get<ProbeComm.e_Native_Probe_Mode>(pc, "nm"));
            Assert.Contains("LOG:V - Short Message", messages);
        }

        [Fact]
        public void Received_text_is_handled_only_after_the_probe_wakes_and_an_unknown_character_stops_the_batch()
        {
            ProbeComm pc = Probe();
            string record = "I0012;IB7788;RB012345;P1E00\r";
            // Text received before the probe has woken is dropped, so data stays empty.
            Receive(pc, record);
            Assert.Empty(data);

            // A lone ? wakes the probe and logs START:.
            Receive(pc, "?");
            Assert.Contains("START:", messages);
            // An unknown leading character makes the whole batch be logged as unknown, and nothing
            // in it is parsed.
            Receive(pc, "Z" + record);
            Assert.Empty(data);
            Assert.Contains("RCV:UNKN:Z" + record, messages);

            // The same record on its own is then parsed as in the first test.
            Receive(pc, record);
            Assert.Equal(new[] { "M0012", "P7788", "R012345", "L1", "E00" }, data);
        }

        [Fact]
        public void Probe_Test_starts_only_with_a_port_reports_one_that_will_not_open_and_key_0_closes_it()
        {
            using (frmProbeTest test = new frmProbeTest())
            {
                test.Show();
                TextBox log = Priv.Get<TextBox>(test, "textLog");

                // The Not Used value counts as no port: Start reports it, hides btnStart and shows
                // btnEnd.
                GlobalVars.s_Probe_Com_Port = "Not Used";
                Priv.Call(test, "Handle_Start");
                Assert.Contains("Probe Com Port not set.  Configure in settings", log.Text);
                Assert.False(Priv.Get<Button>(test, "btnStart").Visible);
                Assert.True(Priv.Get<Button>(test, "btnEnd").Visible);

                Priv.Call(test, "Handle_End");
                Assert.True(Priv.Get<Button>(test, "btnStart").Visible);
                // A named port that fails to open is reported after the port name is logged.
                GlobalVars.s_Probe_Com_Port = NoPort;
                Priv.Call(test, "Handle_Start");
                Assert.Contains("Using Probe Com Port: " + NoPort, log.Text);
                Assert.Contains("Failed to open Probe Comm Port", log.Text);

                Priv.Call(test, "Handle_End");
                Assert.Contains("Probe Comm Port Closed", log.Text);
                // Clear empties the log entirely.
                Priv.Call(test, "Handle_Clear");
                Assert.Equal("", log.Text);

                // No port opens here, so the test stands in an open one for key 0 to close.
                ProbeComm open = Probe();
                open.b_Port_Open = true;
                Priv.Set(test, "pc", open);
                // Key 0 closes the port and then closes or hides the form.
                Priv.Call(test, "frmProbeTest_KeyDown", test, new KeyEventArgs(Keys.D0));
                Assert.False(open.b_Port_Open);
                Assert.True(test.IsDisposed || !test.Visible);
            }
        }

        [Fact]
        public void Probe_Test_shows_the_protocol_sent_from_the_port_thread_and_starts_the_log_afresh_past_15_lines()
        {
            using (frmProbeTest test = new frmProbeTest())
            {
                test.Show();
                // Callback_ReadData is called from another thread while the test thread keeps
                // pumping messages, so any update the callback hands to the form's thread can run
                // while the thread waits.
                Thread port = new Thread(() => Priv.Call(test, "Callback_ReadData", "L1"));
                port.Start();
                while (port.IsAlive)
                {
                    Application.DoEvents();
                }
                // Protocol text L1 shows as 1 on the label.
                Assert.Equal("1", Priv.Get<Label>(test, "lblProtocolText").Text);

                for (int i = 1; i <= 17; i++)
                {
                    Priv.Call(test, "UpdateLogText", "Line " + i);
                }
                TextBox log = Priv.Get<TextBox>(test, "textLog");
                Assert.StartsWith("Line 17", log.Text);
                Assert.DoesNotContain("Line 16", log.Text);
            }
        }
    }
}
