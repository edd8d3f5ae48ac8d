/*
 * Checks program start-up and the settings form against a database made by TestDb. Settings are
 * kept as text in the Setting table under fixed ids. They are read into GlobalVars when frmMain
 * starts or frmSettings loads, and Handle_Save writes them back. The tests drive the forms'
 * private handlers through Priv and answer their dialogs with Dialogs.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PriteTra.Tests
{
    public class StartAndSettingsTests
    {
        [Fact]
        public void Start_connects_to_the_created_database_and_loads_its_settings()
        {
            TestDb.Fresh();
            // Ids 1021 to 1025 hold the sync address, the sync port, the probe port and the two
            // flags, as the asserts below map them.
            TestDb.Exec("insert into Setting (i_SettingID, s_Code) values (1021, '10.1.2.3')");
            TestDb.Exec("insert into Setting (i_SettingID, s_Code) values (1022, '9000')");
            TestDb.Exec("insert into Setting (i_SettingID, s_Code) values (1023, 'COM4')");
            TestDb.Exec("insert into Setting (i_SettingID, s_Code) values (1024, 'true')");
            // 1025 is stored as True with a capital, and the test expects
            // b_PromptForPartialUploads to stay false for it, while lowercase true on 1024 sets
            // b_AutoFillZeroReading.
            TestDb.Exec("insert into Setting (i_SettingID, s_Code) values (1025, 'True')");
            string s_Err = "";
            int i_Err = 0;
            // The connection is closed so that frmMain's constructor must open the database
            // itself.
            GlobalVars.dbi.DisconnectDB(ref s_Err, ref i_Err);

            using (frmMain main = new frmMain())
            {
                Assert.True(GlobalVars.dbi.IsDBOpen());
                Assert.Equal("10.1.2.3", GlobalVars.s_Sync_IP_Address);
                Assert.Equal("9000", GlobalVars.s_Sync_Port);
                Assert.Equal("COM4", GlobalVars.s_Probe_Com_Port);
                Assert.True(GlobalVars.b_AutoFillZeroReading);
                Assert.False(GlobalVars.b_PromptForPartialUploads);
            }
            // Start-up only reads; the data tables stay empty.
            Assert.Equal(0, TestDb.Count("Route", "1 = 1"));
            Assert.Equal(0, TestDb.Count("Meter", "1 = 1"));
            Assert.Equal(0, TestDb.Count("Code", "1 = 1"));
        }

        [Fact]
        public void Start_without_a_database_asks_to_create_one_and_No_ends_the_program_uncreated()
        {
            string folder = TestDb.Fresh();
            // Removing the database file makes start-up ask to create it; No must end Main after
            // that single dialog without creating the file.
            File.Delete(folder + Definitions.defDatabaseName);
            using (Dialogs dialogs = new Dialogs(Dialogs.Press("No")))
            {
                // Program.Main is private and static, so it is found and invoked by reflection
                // with no arguments.
                typeof(frmMain).Assembly.GetType("PriteTra.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                Assert.Contains("needs to be created", Assert.Single(dialogs.Said));
            }
            Assert.False(File.Exists(folder + Definitions.defDatabaseName));
        }

        [Fact]
        public void CreateDB_refuses_when_the_database_exists()
        {
            // TestDb.Fresh has already run CreateDB, so a second call must refuse and say so in a
            // dialog.
            TestDb.Fresh();
            using (Dialogs dialogs = new Dialogs())
            {
                Assert.False((bool)Priv.Call(new frmSettings(), "CreateDB"));
                Assert.Contains("already exists", dialogs.Said[0]);
            }
        }

        /// <summary>
        /// Runs the form's Load handler directly, because the form is never shown, and returns the
        /// filled form.
        /// </summary>
        private static frmSettings LoadSettings()
        {
            frmSettings settings = new frmSettings();
            Priv.Call(settings, "frmSettings_Load", settings, System.EventArgs.Empty);
            return settings;
        }

        [Fact]
        public void Settings_save_then_load_round_trips_ip_port_and_probe_port()
        {
            TestDb.Fresh();
            // Index 0 of cmbProbePort comes before the listed ports, so index 2 selects
            // /dev/ttyS1, as the asserts after the loop show.
            GlobalVars.al_CommPort = new System.Collections.ArrayList { "/dev/ttyS0", "/dev/ttyS1" };

            frmSettings settings = LoadSettings();
            // A fresh database shows an empty IP address and port 8731.
            Assert.Equal("", Priv.Get<TextBox>(settings, "txtIPAddress").Text);
            Assert.Equal("8731", Priv.Get<TextBox>(settings, "txtPort").Text);
            Assert.Equal(0, Priv.Get<ComboBox>(settings, "cmbProbePort").SelectedIndex);

            for (int round = 0; round < 2; round++)
            {
                Priv.Get<TextBox>(settings, "txtIPAddress").Text = "127.0.0." + (round + 1);
                Priv.Get<TextBox>(settings, "txtPort").Text = "873" + round;
                Priv.Get<ComboBox>(settings, "cmbProbePort").SelectedIndex = 2;
                Assert.True((bool)Priv.Call(settings, "Verify_Form"));
                Priv.Call(settings, "Handle_Save");
                settings = LoadSettings();
            }

            Assert.Equal("127.0.0.2", Priv.Get<TextBox>(settings, "txtIPAddress").Text);
            Assert.Equal("8731", Priv.Get<TextBox>(settings, "txtPort").Text);
            Assert.Equal(2, Priv.Get<ComboBox>(settings, "cmbProbePort").SelectedIndex);
            Assert.Equal("/dev/ttyS1", GlobalVars.s_Probe_Com_Port);
            Assert.Equal(3, TestDb.Count("Setting", "1 = 1"));

            // A stored port the device no longer lists is kept by a Save that picks none.
            GlobalVars.al_CommPort = new System.Collections.ArrayList { "/dev/ttyS0" };
            settings = LoadSettings();
            // /dev/ttyS1 is no longer listed, so nothing is selected, and Save keeps the stored
            // port.
            Assert.Equal(-1, Priv.Get<ComboBox>(settings, "cmbProbePort").SelectedIndex);
            Priv.Call(settings, "Handle_Save");
            Assert.Equal("/dev/ttyS1", TestDb.Value("Setting", "i_SettingID = 1023", "s_Code"));
        }

        [Fact]
        public void Verify_Form_rejects_an_ip_without_three_dots_and_a_port_that_is_not_a_number()
        {
            TestDb.Fresh();
            frmSettings settings = LoadSettings();
            // 10.0.0 has only two dots and 87a1 is not a number; both are reported, the IP address
            // first, in two separate dialogs.
            Priv.Get<TextBox>(settings, "txtIPAddress").Text = "10.0.0";
            Priv.Get<TextBox>(settings, "txtPort").Text = "87a1";
            using (Dialogs dialogs = new Dialogs())
            {
                Assert.False((bool)Priv.Call(settings, "Verify_Form"));
                Assert.Equal(2, dialogs.Said.Count);
                Assert.StartsWith("IP Address Invalid", dialogs.Said[0]);
                Assert.StartsWith("Port # Invalid", dialogs.Said[1]);
            }
        }

        [Fact]
        public void Settings_delete_removes_the_database_only_on_yes_and_no_keeps_it_connected()
        {
            string folder = TestDb.Fresh();
            frmSettings settings = LoadSettings();

            // No leaves the file, the connection and the Save button as they were.
            using (new Dialogs(Dialogs.Press("No")))
            {
                Priv.Call(settings, "btnDelete_Click_1", settings, System.EventArgs.Empty);
            }
            Assert.True(File.Exists(folder + Definitions.defDatabaseName));
            Assert.True(GlobalVars.dbi.IsDBOpen());
            Assert.True(Priv.Get<Button>(settings, "btnSave").Enabled);

            // Yes deletes the database file and enables btnDBCreate so that a new database can be
            // made.
            using (new Dialogs(Dialogs.Press("Yes")))
            {
                Priv.Call(settings, "btnDelete_Click_1", settings, System.EventArgs.Empty);
            }
            Assert.False(File.Exists(folder + Definitions.defDatabaseName));
            Assert.True(Priv.Get<Button>(settings, "btnDBCreate").Enabled);
        }
    }
}
