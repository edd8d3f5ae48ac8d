/*
 * Drives the route load and unload forms end to end against SyncServer.Program, run on a loopback
 * port over a temporary folder, and checks the log text, database rows and GlobalVars they leave.
 * StartSync copies the sample load file into that folder, starts the server on a background thread
 * and writes its address into GlobalVars, which the forms read when they connect. Load and Unload
 * then call Make_Connect directly, without showing a form, and return the labelLog text. Each test
 * first builds a database with TestDb, so the database and the sync settings must both be in place
 * before a form is made.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PriteTra.Tests
{
    public class LoadUnloadTests
    {
        /// <summary>
        /// The sample load file sits five folders above the test binaries' base directory; its name
        /// comes from SyncServer.Program so the copy matches the name the server serves.
        /// </summary>
        private static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            "../../../../../stubs/SyncServer/sample/" + SyncServer.Program.LoadFileName);

        /// <summary>
        /// Binds port 0 so the operating system picks an unused loopback port, reads that number
        /// and releases it, leaving it free for the server to bind; when nothing binds it, a
        /// connection to it finds no listener.
        /// </summary>
        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Starts the sync stand-in on loopback over a fresh folder and points Settings at it.</summary>
        internal static string StartSync(bool withLoadFile)
        {
            string folder = Path.Combine(Path.GetTempPath(), "pritetra-sync-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            if (withLoadFile)
            {
                File.Copy(Sample, Path.Combine(folder, SyncServer.Program.LoadFileName));
            }
            int port = FreePort();
            // The server runs on a background thread so it does not keep the test process alive;
            // it takes the served folder and the port as its two arguments.
            new Thread(() => SyncServer.Program.Main(new[] { folder, port.ToString() })) { IsBackground = true }.Start();
            // The pause gives the server time to start listening before a form connects.
            Thread.Sleep(300);
            // The forms read the sync address from these globals, so they must be set before Load
            // or Unload runs.
            GlobalVars.s_Sync_IP_Address = "127.0.0.1";
            GlobalVars.s_Sync_Port = port.ToString();
            return folder;
        }

        /// <summary>
        /// Runs the load form's connect step without showing the form and returns everything it
        /// wrote to its log label.
        /// </summary>
        internal static string Load()
        {
            frmLoadRoutes load = new frmLoadRoutes();
            Priv.Call(load, "Make_Connect");
            return Priv.Get<Label>(load, "labelLog").Text;
        }

        [Fact]
        public void Load_routes_imports_the_load_file_and_a_second_load_updates_and_keeps_readings()
        {
            TestDb.Fresh();
            string served = StartSync(true);

            string log = Load();
            // The sample file gives two routes, six meters and six codes, three of them of type
            // 'S'; none exist yet, so all are added.
            Assert.Contains("Routes added: 2 updated: 0", log);
            Assert.Contains("Meters added: 6 updated: 0", log);
            Assert.Contains("Codes added: 6 updated: 0", log);
            Assert.Equal(3, TestDb.Count("Code", "s_Code_Type = 'S'"));
            Assert.Equal("4", TestDb.Value("Route", "s_RouteNo = 'R101'", "i_Missed_Count"));
            Assert.Equal("Kate OBrien", TestDb.Value("Meter", "s_AccountID = '1002'", "s_Name"));
            // Settings 1024 and 1025 are stored as text from the load file and also set
            // b_AutoFillZeroReading and b_PromptForPartialUploads, as the asserts after each load
            // show.
            Assert.Equal("false", TestDb.Value("Setting", "i_SettingID = 1024", "s_Code"));
            Assert.Equal("true", TestDb.Value("Setting", "i_SettingID = 1025", "s_Code"));
            Assert.True(GlobalVars.b_PromptForPartialUploads);

            string s_Err = "";
            int i_Err = 0;
            // One reading on route R101 drops its missed count from 4 to 3, which the second load
            // must keep rather than reset.
            MeterItemClass mi = new MeterItemClass { s_RouteNo = "R101", s_AccountID = "1001", s_Service_No = "01", i_Reading = 12345 };
            Assert.True(GlobalVars.dbi.ApplyReading(mi, ref s_Err, ref i_Err));
            string file = Path.Combine(served, SyncServer.Program.LoadFileName);
            // Flipping b_AutoFillZeroReading in the served file lets the second load show that an
            // existing setting row is updated in place: 1024 becomes true and 1024 and 1025 still
            // have one row each.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<b_AutoFillZeroReading>false", "<b_AutoFillZeroReading>true"));

            log = Load();
            // Every route and meter now exists, so the second load reports all of them as updated
            // and none as added, and account 1001 keeps its reading 12345.
            Assert.Contains("Routes added: 0 updated: 2", log);
            Assert.Contains("Meters added: 0 updated: 6", log);
            Assert.Equal("12345", TestDb.Value("Meter", "s_AccountID = '1001'", "i_Reading"));
            Assert.Equal("3", TestDb.Value("Route", "s_RouteNo = 'R101'", "i_Missed_Count"));
            Assert.Equal("true", TestDb.Value("Setting", "i_SettingID = 1024", "s_Code"));
            Assert.Equal(1, TestDb.Count("Setting", "i_SettingID = 1024"));
            Assert.Equal(1, TestDb.Count("Setting", "i_SettingID = 1025"));
            Assert.True(GlobalVars.b_AutoFillZeroReading);
        }

        [Fact]
        public void Load_routes_stops_without_settings_service_or_load_file_and_can_be_tried_again()
        {
            TestDb.Fresh();
            // Empty sync settings stop the connect before any request is made; both missing values
            // are reported and the button shows Aborted.
            GlobalVars.s_Sync_IP_Address = "";
            GlobalVars.s_Sync_Port = "";
            frmLoadRoutes load = new frmLoadRoutes();
            Priv.Call(load, "Make_Connect");
            Assert.Contains("The Sync IP Address is not configured", Priv.Get<Label>(load, "labelLog").Text);
            Assert.Contains("The Sync Port is not configured", Priv.Get<Label>(load, "labelLog").Text);
            Assert.Equal("Aborted.", Priv.Get<Button>(load, "btnMakeConnect").Text);

            // A fresh port with no listener makes the request fail; Handle_MakeConnect then puts
            // the button text back so the step can be tried again.
            GlobalVars.s_Sync_IP_Address = "127.0.0.1";
            GlobalVars.s_Sync_Port = FreePort().ToString();
            load = new frmLoadRoutes();
            Priv.Call(load, "Handle_MakeConnect");
            Assert.Contains("Failed to Make Request", Priv.Get<Label>(load, "labelLog").Text);
            Assert.Equal("1. Make Connect", Priv.Get<Button>(load, "btnMakeConnect").Text);

            // The same form is tried again once the server runs over a folder with no load file;
            // the missing file is reported and the Route table stays empty.
            StartSync(false);
            Priv.Call(load, "Handle_MakeConnect");
            Assert.Contains("The load file DOES NOT exist.", Priv.Get<Label>(load, "labelLog").Text);
            Assert.Equal(0, TestDb.Count("Route", "1 = 1"));
        }

        /// <summary>
        /// Reads where a /proc/self/fd entry points; it returns the number of bytes written and
        /// adds no terminating zero, or returns a negative number on failure.
        /// </summary>
        [DllImport("libc")]
        private static extern int readlink(string path, byte[] buffer, int size);

        [Fact]
        public void A_download_reset_midway_fails_and_leaves_the_download_file_closed()
        {
            string folder = TestDb.Fresh();
            // The server answers one request with a header promising 1000 body bytes, sends only a
            // few, then resets the connection, so the download breaks midway.
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            new Thread(() =>
            {
                using (Socket s = server.AcceptSocket())
                {
                    s.Receive(new byte[4096]);
                    s.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 1000\r\n\r\n<partial"));
                    // The pause lets the client start reading the body before the reset.
                    Thread.Sleep(200);
                    // Closing with no linger resets the connection in the middle of the body.
                    s.LingerState = new LingerOption(true, 0);
                }
            }) { IsBackground = true }.Start();
            GlobalVars.s_Sync_IP_Address = "127.0.0.1";
            GlobalVars.s_Sync_Port = ((IPEndPoint)server.LocalEndpoint).Port.ToString();

            // The broken download must be reported as a failed request.
            Assert.Contains("Failed to Make Request", Load());
            server.Stop();
            // None of this process's open descriptors may still point at the download file in the
            // fresh database folder, which shows the file was closed after the failure.
            byte[] link = new byte[4096];
            foreach (string fd in Directory.GetFiles("/proc/self/fd"))
            {
                int n = readlink(fd, link, link.Length);
                // A failed readlink counts as an empty target, which never matches the path.
                Assert.NotEqual(folder + Definitions.defXMLDownloadFileName, n > 0 ? Encoding.UTF8.GetString(link, 0, n) : "");
            }
        }

        [Fact]
        public void A_download_that_is_not_xml_is_reported_and_not_parsed()
        {
            // A plain-text error body in the download file makes ParseXML return false and show
            // exactly one dialog, which Dialogs answers with OK.
            TestDb.Fresh();
            File.WriteAllText(Definitions.defDatabaseFolder + Definitions.defXMLDownloadFileName, "Service Unavailable");
            string s_Code = "", s_Err = "";
            int i_Err = 0;
            using (Dialogs dialogs = new Dialogs())
            {
                // The empty code and error values and the zero go in through the reflection
                // argument array; the test checks only the returned flag.
                Assert.False((bool)Priv.Call(new frmLoadRoutes(), "ParseXML", s_Code, s_Err, i_Err));
                Assert.Single(dialogs.Said);
            }
        }

        /// <summary>
        /// Runs the unload form's connect step without showing it and returns its log text.
        /// </summary>
        private static string Unload()
        {
            frmUnloadRoutes unload = new frmUnloadRoutes();
            Priv.Call(unload, "Make_Connect");
            return Priv.Get<Label>(unload, "labelLog").Text;
        }

        /// <summary>
        /// The archive copies the program's fixed database path, so this test works in that folder
        /// and puts back whatever was there.
        /// </summary>
        [Fact]
        public void Unload_routes_posts_the_readings_then_archives_and_clears_the_routes()
        {
            // Any existing data folder is moved aside under a unique name and put back in the
            // finally block, whatever the test's outcome.
            string real = "/Application Data/PriteTra Data", kept = real + ".kept-" + Guid.NewGuid().ToString("N");
            string s_Err = "";
            int i_Err = 0;
            bool had = Directory.Exists(real);
            if (had)
            {
                Directory.Move(real, kept);
            }
            try
            {
                // The folder is set in the program's backslash form, while the test creates,
                // checks and deletes it through the slash path held in real.
                Definitions.defDatabaseFolder = "\\Application Data\\PriteTra Data\\";
                Definitions.defImagesFolder = Path.GetTempPath() + "pritetra-images";
                Directory.CreateDirectory(real);
                TestDb.Create();
                string served = StartSync(true);
                Load();
                // Load brings two routes and TestDb.Route adds an empty R1, so three routes are
                // unloaded; account 1003 gets raw reading 23 and reading 2300.
                TestDb.Route();
                MeterItemClass mi = new MeterItemClass { s_RouteNo = "R101", s_AccountID = "1003", s_Service_No = "01", i_Raw_Reading = 23, i_Reading = 2300 };
                Assert.True(GlobalVars.dbi.ApplyReading(mi, ref s_Err, ref i_Err));

                string log;
                // Answering No to the prompt posts the readings as upload sequence 01 but archives
                // nothing, so all three routes still match the pre-2002 d_Returned_From_Collector
                // filter.
                using (new Dialogs(Dialogs.Press("No")))
                {
                    log = Unload();
                }
                Assert.Contains("Unloaded as sequence: 01", log);
                Assert.Contains("Routes were unloaded but not archived.", log);
                Assert.Equal(3, TestDb.Count("Route", "d_Returned_From_Collector < '2002-01-01'"));
                // The server saves the posted body under its upload prefix and the sequence
                // number; the body holds one Meter_List per route and the new reading.
                string upload = File.ReadAllText(Path.Combine(served, SyncServer.Program.UploadFilePrefix + "01.xml"));
                Assert.Contains("<s_AccountID>1003</s_AccountID>", upload);
                Assert.Contains("<i_Reading>2300</i_Reading>", upload);
                Assert.Equal(3, new System.Xml.XmlDocument { InnerXml = upload }.SelectNodes("/UnloadFile/Route/Meter_List").Count);

                // Yes posts sequence 02, leaves one BU*.sdf backup in the data folder and clears
                // the meters, after which no route matches the filter.
                using (new Dialogs(Dialogs.Press("Yes")))
                {
                    log = Unload();
                }
                Assert.Contains("Unloaded as sequence: 02", log);
                Assert.Contains("Mark Routes as unloaded successful.", log);
                Assert.Single(Directory.GetFiles(real, "BU*.sdf"));
                Assert.Equal(0, TestDb.Count("Route", "d_Returned_From_Collector < '2002-01-01'"));
                Assert.Equal(0, TestDb.Count("Meter", "1 = 1"));

                // With nothing left, a third unload reports that there are no routes.
                using (new Dialogs(Dialogs.Press("Yes")))
                {
                    Assert.Contains("There are no Routes to be unloaded.", Unload());
                }
            }
            finally
            {
                // The connection is closed before the folder is deleted, because the database file
                // lives inside that folder.
                GlobalVars.dbi.DisconnectDB(ref s_Err, ref i_Err);
                Directory.Delete(real, true);
                if (had)
                {
                    Directory.Move(kept, real);
                }
            }
        }
    }
}
