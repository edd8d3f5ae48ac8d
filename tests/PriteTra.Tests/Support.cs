/*
 * Helpers shared by the test classes. Priv reaches private methods and fields by name. Dialogs
 * answers modal forms from a WinForms timer, which can tick while a handler's modal loop runs on
 * the test thread. TestDb points Definitions at a fresh folder, creates the database through
 * frmSettings.CreateDB with a Dialogs answering anything it shows, and connects GlobalVars.dbi.
 * Because all of this sets static state in Definitions and GlobalVars, each test must call
 * TestDb.Fresh or Create before it uses the database.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The forms share GlobalVars and the display, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PriteTra.Tests
{
    /// <summary>Calls the forms' private members as their own event handlers do.</summary>
    internal static class Priv
    {
        /// <summary>
        /// Covers private and static members as well as public ones.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Looks the method up by name only, so an overloaded name throws AmbiguousMatchException
        /// and a missing one a NullReferenceException; an exception thrown by the method itself is
        /// rethrown unwrapped, so the test sees it as it was.
        /// </summary>
        public static object Call(object o, string name, params object[] args)
        {
            try
            {
                return o.GetType().GetMethod(name, All).Invoke(o, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// Only fields declared on the object's runtime type, or non-private fields it inherits,
        /// are found; private fields of a base class are not.
        /// </summary>
        public static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, All).GetValue(o);
        }

        public static void Set(object o, string name, object value)
        {
            o.GetType().GetField(name, All).SetValue(o, value);
        }
    }

    /// <summary>
    /// Answers the modal forms and message boxes a handler opens, in order, from a timer on the
    /// test's thread, and keeps what each said. A fresh timer waits for any form an answer opens.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        /// <summary>
        /// Answers for the forms in the order they open; once the queue is empty, each further form
        /// gets OK.
        /// </summary>
        private readonly Queue<Action<Form>> answers;
        /// <summary>
        /// Forms already answered, so a form that stays open after its answer is not answered
        /// twice.
        /// </summary>
        private readonly HashSet<Form> seen = new HashSet<Form>();
        /// <summary>
        /// Every timer armed, kept so that Dispose can end them all.
        /// </summary>
        private readonly List<System.Windows.Forms.Timer> timers = new List<System.Windows.Forms.Timer>();
        public readonly List<string> Said = new List<string>();
        /// <summary>
        /// The first exception thrown while answering; later ones are dropped.
        /// </summary>
        private Exception failure;

        public Dialogs(params Action<Form>[] answers)
        {
            this.answers = new Queue<Action<Form>>(answers);
            Arm();
        }

        private void Arm()
        {
            // The timer waits 30 ms between looks for a new modal form.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 30 };
            t.Tick += Tick;
            timers.Add(t);
            t.Start();
        }

        private void Tick(object sender, EventArgs e)
        {
            // Picks the newest visible modal form not yet answered; while none is open, the tick
            // does nothing.
            Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible && !seen.Contains(x));
            if (f == null)
            {
                return;
            }
            seen.Add(f);
            Said.Add(Words(f));
            ((System.Windows.Forms.Timer)sender).Stop();
            // The timer was just stopped and a fresh one is armed before answering, because an
            // answer that opens another modal form does not return from this tick until that form
            // closes, and only a new timer can tick inside that form's loop.
            Arm();
            try
            {
                (answers.Count > 0 ? answers.Dequeue() : Press("OK"))(f);
            }
            catch (Exception ex)
            {
                // An assertion that fails inside a modal form closes it and fails the test.
                failure = failure ?? ex;
                // The form is closed so its modal loop ends and the handler can return; Dispose
                // raises the stored failure.
                f.Close();
            }
        }

        private static string Words(Form f)
        {
            // frmMessage keeps its text in two fields; other forms give their caption plus a
            // private msgbox_text field when they have one.
            if (f is frmMessage)
            {
                return ((frmMessage)f).s_Message1 + " " + ((frmMessage)f).s_Message2;
            }
            FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return f.Text + (text == null ? "" : " " + text.GetValue(f));
        }

        /// <summary>Presses the button with this text, or closes a form that has none.</summary>
        public static Action<Form> Press(string text)
        {
            return f =>
            {
                // Searches all nested controls for a visible button with exactly this text.
                Button b = Buttons(f).FirstOrDefault(x => x.Text == text && x.Visible);
                if (b == null)
                {
                    f.Close();
                }
                else
                {
                    // PerformClick does nothing while the box is still being shown.
                    typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(b, new object[] { EventArgs.Empty });
                }
            };
        }

        /// <summary>
        /// Yields buttons depth first, visiting each child before that child's own nested controls.
        /// </summary>
        private static IEnumerable<Button> Buttons(Control c)
        {
            foreach (Control child in c.Controls)
            {
                if (child is Button)
                {
                    yield return (Button)child;
                }
                foreach (Button b in Buttons(child))
                {
                    yield return b;
                }
            }
        }

        public void Dispose()
        {
            // Every timer, stopped or not, is disposed so all ticking ends before any stored
            // failure is raised.
            timers.ForEach(t => t.Dispose());
            if (failure != null)
            {
                throw new Exception("In a modal form: " + failure.Message, failure);
            }
        }
    }

    /// <summary>A database made by frmSettings' own CreateDB in a fresh folder, connected as frmMain does.</summary>
    internal static class TestDb
    {
        /// <summary>
        /// Makes a unique temp folder with a trailing slash, because paths are built by appending
        /// names to it, points the database and images folders there and creates the database.
        /// </summary>
        public static string Fresh()
        {
            string folder = Path.Combine(Path.GetTempPath(), "pritetra-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(folder);
            Definitions.defDatabaseFolder = folder;
            Definitions.defImagesFolder = folder + "images";
            Create();
            return folder;
        }

        public static void Create()
        {
            // A new db object is made for the current folder and name, so CreateDB and every later
            // call use that path.
            GlobalVars.dbi = new db(Definitions.defDatabaseFolder, Definitions.defDatabaseName);
            // Any message box CreateDB shows is answered OK by the empty Dialogs.
            using (new Dialogs())
            {
                Assert.True((bool)Priv.Call(new frmSettings(), "CreateDB"));
            }
            string s_Err = "";
            int i_Err = 0;
            // The connection stays open in GlobalVars.dbi for the rest of the test.
            Assert.True(GlobalVars.dbi.ConnectDB(ref s_Err, ref i_Err), s_Err);
        }

        public static void Exec(string sql)
        {
            string s_Err = "";
            int i_Err = 0;
            Assert.True(GlobalVars.dbi.ExecuteNonQuery(sql, ref s_Err, ref i_Err), s_Err);
        }

        public static string Value(string table, string where, string column)
        {
            string s_Value = "", s_Err = "";
            int i_Err = 0;
            // The select's result is not checked, so the caller gets whatever s_Value holds after
            // the call, starting from empty.
            GlobalVars.dbi.SelectReturnStringCol(table, where, column, ref s_Value, ref s_Err, ref i_Err);
            return s_Value;
        }

        public static int Count(string table, string where)
        {
            SqlCeDataReader reader = null;
            string s_Err = "";
            int i_Err = 0, n = 0;
            // Counts by reading every row; a select that fails gives 0.
            if (GlobalVars.dbi.SelectReturnReader(table, where, "*", "", ref reader, ref s_Err, ref i_Err))
            {
                while (reader.Read())
                {
                    n++;
                }
            }
            return n;
        }

        /// <summary>A route R1 of the given meters, added through db's own add-or-update.</summary>
        public static void Route(params MeterItemClass[] meters)
        {
            string s_Err = "";
            int i_Err = 0, i_Updated = 0, i_Added = 0;
            // For example, two meters, one of them with a tag, give meter count 2, missed count 2
            // and probe-read count 1.
            RouteItemClass ri = new RouteItemClass
            {
                s_RouteNo = "R1",
                d_Created = DateTime.Now,
                i_Meter_Count = meters.Length,
                i_Missed_Count = meters.Length,
                i_Probe_Read_Count = meters.Count(m => m.s_Tag_ID.Length > 0)
            };
            Assert.True(GlobalVars.dbi.RouteItemAddorUpdate(ri, ref s_Err, ref i_Err, ref i_Updated, ref i_Added), s_Err);
            foreach (MeterItemClass mi in meters)
            {
                Assert.True(GlobalVars.dbi.MeterItemAddorUpdate(mi, ref s_Err, ref i_Err, ref i_Added, ref i_Updated), s_Err);
            }
        }

        /// <summary>
        /// Builds a meter on route R1 with service 01 and a name made of Name plus the account;
        /// Route does not count a meter with an empty tag as probe-read.
        /// </summary>
        public static MeterItemClass Meter(string account, int sequence, int dials = 5, int low = 0, int high = 0, string tag = "")
        {
            return new MeterItemClass
            {
                s_RouteNo = "R1", s_AccountID = account, s_Service_No = "01", s_Name = "Name " + account,
                i_Meter_Read_Sequence = sequence, i_Number_Of_Dials = dials, i_Low_Reading = low,
                i_High_Reading = high, s_Tag_ID = tag
            };
        }

        /// <summary>Processed, skipped and missed counts of route R1.</summary>
        public static string Counts()
        {
            // Joins the processed, skipped and missed columns with slashes, in that order.
            return Value("Route", "s_RouteNo = 'R1'", "i_Processed_Count") + "/"
                 + Value("Route", "s_RouteNo = 'R1'", "i_Skipped_Count") + "/"
                 + Value("Route", "s_RouteNo = 'R1'", "i_Missed_Count");
        }
    }
}
