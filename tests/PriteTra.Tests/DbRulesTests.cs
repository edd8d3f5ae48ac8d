/*
 * Calls the data layer on GlobalVars.dbi directly against a fresh test database. The tests check
 * that reloaded routes, meters and codes are updated rather than added, and that reading, skipping
 * and clearing move the route's processed/skipped/missed counts. They also check that failed calls
 * return false and leave the counts alone, that return dates compare as dates in any culture, and
 * that engine errors come back in the caller's error text.
 */
using System;
using System.Globalization;
using System.Threading;
using Xunit;

namespace PriteTra.Tests
{
    public class DbRulesTests
    {
        /// <summary>
        /// These are the error text and number that every data call fills. xUnit builds a new
        /// instance for each test, so they start empty.
        /// </summary>
        private string s_Err = "";
        private int i_Err = 0;

        [Fact]
        public void A_route_loaded_again_is_updated_and_keeps_its_progress_counts()
        {
            TestDb.Fresh();
            int i_Updated = 0, i_Added = 0;
            RouteItemClass ri = new RouteItemClass { s_RouteNo = "R1", d_Created = DateTime.Now, i_Meter_Count = 3, i_Missed_Count = 3 };
            Assert.True(GlobalVars.dbi.RouteItemAddorUpdate(ri, ref s_Err, ref i_Err, ref i_Updated, ref i_Added));
            TestDb.Exec("update Route set i_Processed_Count = 2, i_Skipped_Count = 1, i_Missed_Count = 1");

            // Trailing spaces still match R1, so this second load is an update. That gives one
            // added and one updated, and it keeps the 2/1/1 counts that were set by hand.
            ri.s_RouteNo = "R1  ";
            ri.i_Meter_Count = 4;
            Assert.True(GlobalVars.dbi.RouteItemAddorUpdate(ri, ref s_Err, ref i_Err, ref i_Updated, ref i_Added));

            Assert.Equal(1, i_Added);
            Assert.Equal(1, i_Updated);
            Assert.Equal("4", TestDb.Value("Route", "s_RouteNo = 'R1'", "i_Meter_Count"));
            Assert.Equal("2/1/1", TestDb.Counts());
        }

        [Fact]
        public void A_meter_loaded_again_is_updated_and_keeps_its_reading()
        {
            TestDb.Fresh();
            MeterItemClass mi = TestDb.Meter("1001", 10);
            TestDb.Route(mi);
            mi.i_Reading = 12345;
            mi.d_ReadingDateTime = DateTime.Now;
            Assert.True(GlobalVars.dbi.ApplyReading(mi, ref s_Err, ref i_Err));

            int i_Added = 0, i_Updated = 0;
            // A name with an apostrophe must survive the statement's quoting. The item's reading
            // is zeroed, yet the stored 12345 and status R must stay.
            mi.s_Name = "Kate O'Brien";
            mi.i_Reading = 0;
            Assert.True(GlobalVars.dbi.MeterItemAddorUpdate(mi, ref s_Err, ref i_Err, ref i_Added, ref i_Updated));

            Assert.Equal(0, i_Added);
            Assert.Equal(1, i_Updated);
            Assert.Equal(1, TestDb.Count("Meter", "1 = 1"));
            Assert.Equal("Kate O'Brien", TestDb.Value("Meter", "s_AccountID = '1001'", "s_Name"));
            Assert.Equal("R", TestDb.Value("Meter", "s_AccountID = '1001'", "s_Read_Status"));
            Assert.Equal("12345", TestDb.Value("Meter", "s_AccountID = '1001'", "i_Reading"));
        }

        [Fact]
        public void A_code_is_keyed_by_code_and_type_and_an_update_changes_its_description()
        {
            TestDb.Fresh();
            int i_Updated = 0, i_Added = 0;
            // DG/S is added and DG/T is added as a separate code because its type differs. The
            // second DG/S updates the description, which gives 2 added and 1 updated.
            foreach (string[] c in new[] { new[] { "DG", "Dog", "S" }, new[] { "DG", "Dog bite", "T" }, new[] { "DG", "Dog in yard", "S" } })
            {
                CodeItemClass ci = new CodeItemClass { s_Code = c[0], s_Descr = c[1], s_Code_Type = c[2] };
                Assert.True(GlobalVars.dbi.CodeItemAddorUpdate(ci, ref s_Err, ref i_Err, ref i_Updated, ref i_Added));
            }
            Assert.Equal(2, i_Added);
            Assert.Equal(1, i_Updated);
            Assert.Equal("Dog in yard", TestDb.Value("Code", "s_Code = 'DG' and s_Code_Type = 'S'", "s_Descr"));
            Assert.Equal("Dog bite", TestDb.Value("Code", "s_Code = 'DG' and s_Code_Type = 'T'", "s_Descr"));
        }

        [Fact]
        public void Reading_skipping_and_clearing_move_the_route_counts_and_a_failed_meter_update_moves_none()
        {
            TestDb.Fresh();
            MeterItemClass read = TestDb.Meter("1001", 10), skipped = TestDb.Meter("1002", 20);
            TestDb.Route(read, skipped, TestDb.Meter("1003", 30));
            Assert.Equal("0/0/3", TestDb.Counts());

            // Traced counts: a reading moves 0/0/3 to 1/0/2, and a skip moves it to 2/1/1 because
            // a skip also counts as processed. Clearing the skipped meter gives 1/0/2, and
            // clearing the read one gives 0/0/3.
            Assert.True(GlobalVars.dbi.ApplyReading(read, ref s_Err, ref i_Err));
            Assert.Equal("1/0/2", TestDb.Counts());
            skipped.s_Skip_Code = "DG";
            skipped.s_Read_Status = "S";
            Assert.True(GlobalVars.dbi.ApplySkipCode(skipped, ref s_Err, ref i_Err));
            Assert.Equal("2/1/1", TestDb.Counts());
            Assert.Equal("DG", TestDb.Value("Meter", "s_AccountID = '1002'", "s_Skip_Code"));

            Assert.True(GlobalVars.dbi.ClearReading(skipped, true, ref s_Err, ref i_Err));
            Assert.Equal("1/0/2", TestDb.Counts());
            Assert.True(GlobalVars.dbi.ClearReading(read, false, ref s_Err, ref i_Err));
            Assert.Equal("0/0/3", TestDb.Counts());
            Assert.Equal("N", TestDb.Value("Meter", "s_AccountID = '1002'", "s_Read_Status"));
            Assert.Equal("", TestDb.Value("Meter", "s_AccountID = '1002'", "s_Skip_Code"));
            // A cleared meter has the reading date of one never read, inside SQL Compact's range.
            Assert.Equal(TestDb.Value("Meter", "s_AccountID = '1003'", "d_ReadingDateTime"), TestDb.Value("Meter", "s_AccountID = '1001'", "d_ReadingDateTime"));

            // With the Meter table gone, every meter change fails and returns false, and the route
            // counts stay at 0/0/3.
            TestDb.Exec("alter table Meter rename to Meter_Gone");
            Assert.False(GlobalVars.dbi.ApplyReading(read, ref s_Err, ref i_Err));
            Assert.False(GlobalVars.dbi.ApplySkipCode(skipped, ref s_Err, ref i_Err));
            Assert.False(GlobalVars.dbi.ClearReading(skipped, true, ref s_Err, ref i_Err));
            Assert.Equal("0/0/3", TestDb.Counts());
        }

        [Fact]
        public void A_returned_route_date_compares_as_a_date_in_any_culture()
        {
            // The culture is saved and restored in finally so that later tests run under the
            // original culture.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                foreach (string name in new[] { "en-US", "de-DE", "ja-JP" })
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
                    TestDb.Fresh();
                    TestDb.Route(TestDb.Meter("1001", 10));
                    // A fresh route's return date is earlier than 2002-01-01. A date written as
                    // text in the current culture must then compare as later than that date and
                    // parse back without throwing.
                    Assert.Equal(1, TestDb.Count("Route", "d_Returned_From_Collector < '2002-01-01'"));
                    TestDb.Exec("update Route set d_Returned_From_Collector = '" + DateTime.Now.ToString() + "'");
                    Assert.Equal(0, TestDb.Count("Route", "d_Returned_From_Collector < '2002-01-01'"));
                    DateTime.Parse(TestDb.Value("Route", "s_RouteNo = 'R1'", "d_Returned_From_Collector"));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Engine_errors_reach_the_caller_as_its_error_text()
        {
            TestDb.Fresh();
            // A statement on a missing table returns false, with the exception type in the text
            // and a nonzero number.
            Assert.False(GlobalVars.dbi.ExecuteNonQuery("update Nowhere set x = 1", ref s_Err, ref i_Err));
            Assert.Contains("SqlCeException", s_Err);
            Assert.NotEqual(0, i_Err);

            // Connecting to a missing file fails and does not create the file. CreateDB on the
            // database that Fresh set up also returns false.
            db missing = new db(Definitions.defDatabaseFolder, "Missing.sdf");
            Assert.False(missing.ConnectDB(ref s_Err, ref i_Err));
            Assert.False(System.IO.File.Exists(Definitions.defDatabaseFolder + "Missing.sdf"));
            Assert.False(GlobalVars.dbi.CreateDB(ref s_Err, ref i_Err));
        }
    }
}
