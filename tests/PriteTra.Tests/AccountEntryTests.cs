/*
 * Drives the meter-reading screens through private members, the way a reader would, and checks
 * what reaches the database. Route builds a fresh route of three meters plus skip and trouble
 * codes. ReadRoute opens Read Routes and starts R1, with the account entry handler first in the
 * list of answers and the test's further answers after it. Each test then checks screen labels,
 * Meter columns and TestDb.Counts. Counts reads as processed/skipped/missed, so three unread
 * meters give "0/0/3".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PriteTra.Tests
{
    public class AccountEntryTests
    {
        /// <summary>
        /// Opens route R1 from Read Routes as the reader does, runs the work on the account entry
        /// screen, closes it and hands back the route grid's Missed count. Further answers go to
        /// the forms the work opens, in order, and what those forms said is kept in Said.
        /// </summary>
        private static string ReadRoute(Action<frmAccountEntry> work, params Action<Form>[] then)
        {
            using (frmReadRoutes read = new frmReadRoutes())
            {
                read.Show();
                // Closing the entry screen after the work lets control return to Handle_ReadRoute,
                // so the route grid can be read once the dialogs are done.
                Action<Form> entry = f => { work((frmAccountEntry)f); f.Close(); };
                using (Dialogs dialogs = new Dialogs(new[] { entry }.Concat(then).ToArray()))
                {
                    Priv.Call(read, "Handle_ReadRoute");
                    // The first entry belongs to the account entry screen, so dropping it leaves
                    // Said[0] as the first message from a later form.
                    Said = dialogs.Said.Skip(1).ToList();
                }
                // R1 is the only route, so row 0 of dtRoute is its row.
                return Priv.Get<DataTable>(read, "dtRoute").Rows[0]["i_Missed_Count"].ToString();
            }
        }

        /// <summary>
        /// Static and overwritten by every ReadRoute call, so a test must read it after its own
        /// ReadRoute returns.
        /// </summary>
        private static List<string> Said;

        /// <summary>
        /// Puts the text in the reading box and runs the same handler the screen uses for a keyed
        /// reading, so validation and the move to the next meter both happen.
        /// </summary>
        private static void Key(frmAccountEntry entry, string reading)
        {
            Priv.Get<TextBox>(entry, "textReading").Text = reading;
            Priv.Call(entry, "Handle_Reading");
        }

        private static string Shown(frmAccountEntry entry, string label)
        {
            return Priv.Get<Label>(entry, label).Text;
        }

        private static string Meter(string account, string column)
        {
            // The account is pasted into the filter unquoted-escaped, which is sound here only
            // because the accounts are digit strings.
            return TestDb.Value("Meter", "s_AccountID = '" + account + "'", column);
        }

        private static void Route()
        {
            // Global settings are reset because they are static and tests change them; for
            // example, Zero_fill turns b_AutoFillZeroReading on.
            TestDb.Fresh();
            GlobalVars.s_Probe_Com_Port = "Not Used";
            GlobalVars.b_AutoFillZeroReading = false;
            // Meter 1001 gets a low of 100 and a high of 99999, and 1003 gets the tag 7788 that
            // the probe test looks up.
            TestDb.Route(TestDb.Meter("1001", 10, low: 100, high: 99999), TestDb.Meter("1002", 20), TestDb.Meter("1003", 30, tag: "7788"));
            // One skip code (type S) and two trouble codes (type T), so the skip list holds only
            // DG at index 0.
            TestDb.Exec("insert into Code (s_Code, s_Descr, s_Code_Type) values ('DG', 'Dog in yard', 'S')");
            TestDb.Exec("insert into Code (s_Code, s_Descr, s_Code_Type) values ('LE', 'Leak', 'T')");
            TestDb.Exec("insert into Code (s_Code, s_Descr, s_Code_Type) values ('BG', 'Broken glass', 'T')");
        }

        [Fact]
        public void Key_1_does_nothing_when_no_routes_are_listed()
        {
            TestDb.Fresh();
            using (frmReadRoutes read = new frmReadRoutes())
            {
                read.Show();
                // The test passes if key 1 on an empty route list throws nothing.
                Priv.Call(read, "frmReadRoutes_KeyDown", read, new KeyEventArgs(Keys.D1));
            }
        }

        [Fact]
        public void A_keyed_reading_reaches_the_meter_and_the_route_counts()
        {
            Route();
            string missed = ReadRoute(entry =>
            {
                Assert.Equal("Meter 1 of 3", Shown(entry, "labelPosition"));
                Assert.Equal("MISSED", Shown(entry, "labelStatus"));
                Key(entry, "12345");
                Assert.Equal("Meter 2 of 3", Shown(entry, "labelPosition"));
            });
            // Three meters with one read leaves 2 missed, and the counts move from 0/0/3 to 1/0/2.
            Assert.Equal("2", missed);
            Assert.Equal("R", Meter("1001", "s_Read_Status"));
            Assert.Equal("12345", Meter("1001", "i_Reading"));
            Assert.Equal("1/0/2", TestDb.Counts());
        }

        [Fact]
        public void A_skip_code_from_the_menu_skips_the_meter_and_moves_on()
        {
            Route();
            string missed = ReadRoute(entry =>
            {
                // The menu answer chooses skip, which opens the code list. The code answer picks
                // DG, the only S code, and the entry screen then moves on to meter 2.
                Priv.Call(entry, "Handle_Menu");
                Assert.Equal("Meter 2 of 3", Shown(entry, "labelPosition"));
            },
            menu => Priv.Call(menu, "Handle_SkipThisMeter"),
            codes =>
            {
                Priv.Get<ListBox>(codes, "listCodes").SelectedIndex = 0;
                Priv.Call(codes, "Handle_ButtonActionClick");
            });
            Assert.Equal("2", missed);
            Assert.Equal("S", Meter("1001", "s_Read_Status"));
            Assert.Equal("DG", Meter("1001", "s_Skip_Code"));
            // A skipped meter counts as processed and as skipped, so 0/0/3 becomes 1/1/2.
            Assert.Equal("1/1/2", TestDb.Counts());
        }

        [Fact]
        public void Trouble_codes_from_the_menu_are_stored_and_the_meter_stays()
        {
            Route();
            ReadRoute(entry =>
            {
                Priv.Call(entry, "Handle_Menu");
                // Trouble codes leave the position on meter 1.
                Assert.Equal("Meter 1 of 3", Shown(entry, "labelPosition"));
            },
            menu => Priv.Call(menu, "Handle_EnterTroubleCodes"),
            codes =>
            {
                Priv.Get<ListBox>(codes, "listCodes").SelectedIndex = 1;
                Priv.Get<ListBox>(codes, "listCodes").SelectedIndex = 0;
                Priv.Call(codes, "Handle_ButtonActionClick");
            });
            // The two chosen codes fill the first two slots, and the unused third slot reads as
            // empty.
            Assert.Equal("BG", Meter("1001", "s_Trouble_Code01"));
            Assert.Equal("LE", Meter("1001", "s_Trouble_Code02"));
            Assert.Equal("", Meter("1001", "s_Trouble_Code03"));
            // Storing trouble codes moves none of the route counts.
            Assert.Equal("0/0/3", TestDb.Counts());
        }

        [Fact]
        public void Key_3_on_the_menu_turns_the_direction_once_while_a_button_has_focus()
        {
            Route();
            ReadRoute(entry =>
            {
                Priv.Call(entry, "Handle_Menu");
                // Checked after the menu closes. A single turn leaves rd_Reverse, but if both the
                // form preview and the button handled key 3, it would turn twice.
                Assert.Equal(e_Read_Direction.rd_Reverse, Priv.Get<e_Read_Direction>(entry, "e_rd"));
            },
            menu =>
            {
                Button codes = Priv.Get<Button>(menu, "btnEnterTroubleCodes");
                codes.Focus();
                // WM_KEYDOWN as the focused button takes it: the form previews it, then the button.
                Priv.Call(codes, "ProcessKeyMessage", Message.Create(codes.Handle, 0x100, (IntPtr)Keys.D3, IntPtr.Zero));
                menu.Close();
            });
        }

        [Fact]
        public void Clear_undoes_a_reading_and_its_counts()
        {
            Route();
            string missed = ReadRoute(entry =>
            {
                Key(entry, "12345");
                // Going back to meter 1 shows the status it was saved with.
                Priv.Call(entry, "Handle_Move", e_Read_Direction.rd_Reverse);
                Assert.Equal("READ: 12345", Shown(entry, "labelStatus"));
                Priv.Call(entry, "Handle_Clear");
                Assert.Equal("MISSED", Shown(entry, "labelStatus"));
            });
            // Clearing returns the meter to N with reading 0. The missed count goes back to 3, and
            // the route counts go back to 0/0/3.
            Assert.Equal("3", missed);
            Assert.Equal("N", Meter("1001", "s_Read_Status"));
            Assert.Equal("0", Meter("1001", "i_Reading"));
            Assert.Equal("0/0/3", TestDb.Counts());
        }

        [Fact]
        public void Find_shows_names_goes_to_the_chosen_account_and_details_show_it()
        {
            Route();
            string said = "";
            ReadRoute(entry =>
            {
                Priv.Call(entry, "Handle_Find");
                // The search form ran during Handle_Find and chose account 1003, the third meter.
                Assert.Equal("Meter 3 of 3", Shown(entry, "labelPosition"));
                Priv.Call(entry, "Handle_Details");
            },
            search =>
            {
                // Lower-case "name 1003" still finds "Name 1003" in the first cell.
                Priv.Get<TextBox>(search, "textSearch").Text = "name 1003";
                Priv.Call(search, "buttonSearchName_Click", search, EventArgs.Empty);
                DataGrid grid = Priv.Get<DataGrid>(search, "dataGridSearchResults");
                Assert.Equal("Name 1003", grid[0, 0]);
                grid.CurrentRowIndex = 0;
                Priv.Call(search, "buttonGoto_Click", search, EventArgs.Empty);
            },
            details =>
            {
                said = Priv.Get<Label>(details, "labelValCurrRead").Text + "/" + Priv.Get<Label>(details, "labelValHighRead").Text;
                details.Close();
            });
            // The details form shows meter 1003 as MISSED with a high of 0, since 1003 was made
            // without a high.
            Assert.Equal("MISSED/0", said);
        }

        [Fact]
        public void A_reading_that_is_not_digits_or_too_long_is_refused()
        {
            Route();
            ReadRoute(entry =>
            {
                // An empty reading and "12a4" both fail the digits check. "123456" has six digits,
                // one more than meter 1001's five dials.
                Key(entry, "");
                Key(entry, "12a4");
                Key(entry, "123456");
                Assert.Equal("Meter 1 of 3", Shown(entry, "labelPosition"));
            });
            // Three refusals give three messages, and the screen never leaves meter 1.
            Assert.Equal(3, Said.Count);
            Assert.Contains("digits only", Said[0]);
            Assert.Contains("digits only", Said[1]);
            Assert.Contains("more digits than the meter's 5 dials", Said[2]);
            Assert.Equal("N", Meter("1001", "s_Read_Status"));
            Assert.Equal("0/0/3", TestDb.Counts());
        }

        [Fact]
        public void Zero_fill_pads_a_short_reading_to_the_dials_only_when_on()
        {
            Route();
            ReadRoute(entry =>
            {
                // Moves from 1001 to 1002 so that the reading with fill on lands on 1002 and the
                // reading with fill off lands on 1003.
                Priv.Call(entry, "Handle_Move", e_Read_Direction.rd_Forward);
                GlobalVars.b_AutoFillZeroReading = true;
                Key(entry, "123");
                GlobalVars.b_AutoFillZeroReading = false;
                Key(entry, "123");
            });
            // With fill on, the raw "123" is kept and the stored reading is padded to five dials
            // as 12300. With fill off, both the raw and stored values stay 123.
            Assert.Equal("123", Meter("1002", "i_Raw_Reading"));
            Assert.Equal("12300", Meter("1002", "i_Reading"));
            Assert.Equal("123", Meter("1003", "i_Raw_Reading"));
            Assert.Equal("123", Meter("1003", "i_Reading"));
        }

        [Fact]
        public void A_reading_outside_high_and_low_is_keyed_again_or_accepted()
        {
            Route();
            // Narrows 1001 to the range 100..200 so that both directions can be tried.
            TestDb.Exec("update Meter set i_Low_Reading = 100, i_High_Reading = 200 where s_AccountID = '1001'");
            ReadRoute(entry =>
            {
                // 250 is above 200. Answering Re-key stores nothing and stays on the meter, so 50
                // is keyed on the same meter. It is below 100, and Accept stores it.
                Key(entry, "250");
                Assert.Equal("N", Meter("1001", "s_Read_Status"));
                Key(entry, "50");
            },
            Dialogs.Press("Re-key"), Dialogs.Press("Accept"));
            Assert.Contains("above the high 200", Said[0]);
            Assert.Contains("below the low 100", Said[1]);
            Assert.Equal("50", Meter("1001", "i_Reading"));
        }

        [Fact]
        public void Reading_a_meter_again_keeps_the_counts_and_the_route_end_is_said()
        {
            Route();
            string missed = ReadRoute(entry =>
            {
                // 1001 is read, then read again as 12346 after moving back. The move forward then
                // lands on 1003, where 555 and 556 each reach the route end without moving on.
                Key(entry, "12345");
                Priv.Call(entry, "Handle_Move", e_Read_Direction.rd_Reverse);
                Key(entry, "12346");
                Priv.Call(entry, "Handle_Move", e_Read_Direction.rd_Forward);
                Key(entry, "555");
                Key(entry, "556");
                Assert.Equal("Meter 3 of 3", Shown(entry, "labelPosition"));
            });
            // Each reading on the last meter reports the end of the route once.
            Assert.Equal(new[] { "End of route. ", "End of route. " }, Said);
            Assert.Equal("1", missed);
            Assert.Equal("12346", Meter("1001", "i_Reading"));
            Assert.Equal("556", Meter("1003", "i_Reading"));
            // Reading the same meter again does not count it again. Only 1001 and 1003 count as
            // processed, which leaves 1002 missed.
            Assert.Equal("2/0/1", TestDb.Counts());
        }

        [Fact]
        public void A_probe_pad_and_reading_find_the_meter_by_its_tag()
        {
            Route();
            Dictionary<int, int> probed = null;
            ReadRoute(entry =>
            {
                // A pad message for tag 7788 moves to meter 1003. The reading message that follows
                // fills the box with its leading zero dropped and records 12345 against pad 7788.
                Priv.Call(entry, "Callback_ReadData", "P7788");
                Priv.Call(entry, "Callback_ReadData", "R012345");
                Assert.Equal("Meter 3 of 3", Shown(entry, "labelPosition"));
                Assert.Equal("12345", Priv.Get<TextBox>(entry, "textReading").Text);
                probed = entry.dict_Probe_PadID;
            });
            Assert.Equal(12345, probed[7788]);
        }
    }
}
