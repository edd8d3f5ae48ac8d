// Stand-in for System.Data.SqlServerCe (SQL Server Compact), which no package registry serves
// here. It holds only the members PriteTra calls and hands the work on to SQLite through
// Mono.Data.Sqlite: backslash paths become '/' paths, SQL Compact's CREATE TABLE types are
// turned into SQLite ones, datetime columns compare as dates and text columns as SQL Compact's
// do (case and trailing spaces aside), every engine error comes back as SqlCeException, and
// readers hold their rows, so they outlive their command.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public enum ResultSetOptions
    {
        None = 0,
        Scrollable = 2
    }

    public class SqlCeException : Exception
    {
        public SqlCeException(string message, int hresult, Exception inner = null) : base(message, inner)
        {
            HResult = hresult;
        }

        internal static SqlCeException From(Exception ex)
        {
            SqliteException se = ex as SqliteException;
            return new SqlCeException(ex.Message, se != null ? (int)se.ErrorCode : ex.HResult, ex);
        }
    }

    /// <summary>
    /// "Data Source = \folder\file.sdf" names the file; the path is the one File.Exists sees
    /// under MONO_IOMAP=all.
    /// </summary>
    internal static class SqlCePath
    {
        internal static string FromConnectionString(string sConnection)
        {
            foreach (string sPart in sConnection.Split(';'))
            {
                int i = sPart.IndexOf('=');
                if (i > 0 && sPart.Substring(0, i).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                {
                    return sPart.Substring(i + 1).Trim().Replace('\\', '/');
                }
            }
            throw new SqlCeException("The connection string names no Data Source.", -1);
        }
    }

    public class SqlCeEngine : IDisposable
    {
        private readonly string sFile;

        public SqlCeEngine(string sConnection)
        {
            sFile = SqlCePath.FromConnectionString(sConnection);
        }

        public void CreateDatabase()
        {
            if (File.Exists(sFile))
            {
                throw new SqlCeException("The database file already exists: " + sFile, 25114);
            }
            try
            {
                SqliteConnection.CreateFile(sFile);
            }
            catch (Exception ex)
            {
                throw SqlCeException.From(ex);
            }
        }

        /// <summary>The engine holds no handle of its own here.</summary>
        public void Dispose()
        {
        }
    }

    public class SqlCeConnection : IDisposable
    {
        private readonly SqliteConnection conn;
        private readonly string sFile;

        static SqlCeConnection()
        {
            SqliteFunction.RegisterFunction(typeof(SqlCeDateCollation));
            SqliteFunction.RegisterFunction(typeof(SqlCeTextCollation));
        }

        public SqlCeConnection(string sConnection)
        {
            sFile = SqlCePath.FromConnectionString(sConnection);
            conn = new SqliteConnection("Data Source=" + sFile + ";FailIfMissing=True");
        }

        public ConnectionState State
        {
            get { return conn.State; }
        }

        public void Open()
        {
            if (!File.Exists(sFile))
            {
                throw new SqlCeException("The database file cannot be found: " + sFile, 25046);
            }
            try
            {
                conn.Open();
            }
            catch (Exception ex)
            {
                throw SqlCeException.From(ex);
            }
        }

        public void Close()
        {
            conn.Close();
        }

        public SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(conn.CreateCommand());
        }

        public void Dispose()
        {
            conn.Dispose();
        }
    }

    public class SqlCeCommand : IDisposable
    {
        private readonly SqliteCommand cmd;

        internal SqlCeCommand(SqliteCommand command)
        {
            cmd = command;
        }

        public string CommandText { get; set; }

        /// <summary>
        /// SQL Compact's IDENTITY becomes SQLite's AUTOINCREMENT, a datetime column becomes
        /// text that sorts and compares as a date, and an nchar or nvarchar column compares
        /// without regard to case or trailing spaces.
        /// </summary>
        private string SqliteText()
        {
            string s = CommandText;
            if (Regex.IsMatch(s, @"^\s*create\s+table", RegexOptions.IgnoreCase))
            {
                s = Regex.Replace(s, @"\bint\s+primary\s+key\s+identity\s*\(\s*1\s*,\s*1\s*\)", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
                s = Regex.Replace(s, @"\bdatetime\b", "text COLLATE " + SqlCeDateCollation.Name, RegexOptions.IgnoreCase);
                s = Regex.Replace(s, @"\bn?(var)?char\s*\(\s*\d+\s*\)", "$0 COLLATE " + SqlCeTextCollation.Name, RegexOptions.IgnoreCase);
            }
            return s;
        }

        public int ExecuteNonQuery()
        {
            cmd.CommandText = SqliteText();
            try
            {
                return cmd.ExecuteNonQuery();
            }
            catch (SqliteException ex)
            {
                throw SqlCeException.From(ex);
            }
        }

        public SqlCeDataReader ExecuteReader()
        {
            cmd.CommandText = SqliteText();
            try
            {
                using (SqliteDataReader r = cmd.ExecuteReader())
                {
                    return new SqlCeDataReader(r);
                }
            }
            catch (SqliteException ex)
            {
                throw SqlCeException.From(ex);
            }
        }

        public SqlCeDataReader ExecuteResultSet(ResultSetOptions options)
        {
            return ExecuteReader();
        }

        public void Dispose()
        {
            cmd.Dispose();
        }
    }

    /// <summary>
    /// Holds every row of its result, so it stays valid after its command is disposed and
    /// while other commands run on the same connection.
    /// </summary>
    public class SqlCeDataReader : IDisposable
    {
        private readonly Dictionary<string, int> columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly List<object[]> rows = new List<object[]>();
        private int iRow = -1;

        internal SqlCeDataReader(SqliteDataReader r)
        {
            for (int i = 0; i < r.FieldCount; i++)
            {
                columns[r.GetName(i)] = i;
            }
            while (r.Read())
            {
                object[] values = new object[r.FieldCount];
                r.GetValues(values);
                rows.Add(values);
            }
        }

        public bool HasRows
        {
            get { return rows.Count > 0; }
        }

        public bool Read()
        {
            iRow++;
            return iRow < rows.Count;
        }

        public object this[string name]
        {
            get
            {
                int i;
                if (!columns.TryGetValue(name, out i))
                {
                    throw new IndexOutOfRangeException(name);
                }
                return rows[iRow][i];
            }
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Compares two datetime values as dates when both read as one, whatever text the program
    /// wrote (DateTime.ToString() in the current culture, or '1901-01-01'); otherwise as text.
    /// </summary>
    [SqliteFunction(Name = SqlCeDateCollation.Name, FuncType = FunctionType.Collation)]
    internal class SqlCeDateCollation : SqliteFunction
    {
        internal const string Name = "SQLCEDATE";

        private static bool TryDate(string s, out DateTime d)
        {
            return DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)
                || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
        }

        public override int Compare(string param1, string param2)
        {
            DateTime d1, d2;
            if (TryDate(param1, out d1) && TryDate(param2, out d2))
            {
                return d1.CompareTo(d2);
            }
            return string.CompareOrdinal(param1, param2);
        }
    }

    /// <summary>
    /// SQL Compact's default collation: case-insensitive, and trailing spaces do not count.
    /// </summary>
    [SqliteFunction(Name = SqlCeTextCollation.Name, FuncType = FunctionType.Collation)]
    internal class SqlCeTextCollation : SqliteFunction
    {
        internal const string Name = "SQLCETEXT";

        public override int Compare(string param1, string param2)
        {
            return string.Compare(param1.TrimEnd(' '), param2.TrimEnd(' '), StringComparison.OrdinalIgnoreCase);
        }
    }
}
