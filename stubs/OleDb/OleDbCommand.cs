// Stand-in for the Jet OLE DB provider, which Mono lacks: commands and the data adapter. The Jet
// SQL that SQLite does not know is turned into SQLite's; the rest is passed on as it is.
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbCommand
    {
        internal const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        private static readonly Regex Top = new Regex(@"^\s*SELECT\s+TOP\s+(\d+)\s", RegexOptions.IgnoreCase);
        private static readonly Regex AlterColumn = new Regex(@"^\s*ALTER\s+TABLE\s+(\w+)\s+ALTER\s+COLUMN\s+(\w+)\s+(.+?)\s*$", RegexOptions.IgnoreCase);
        // A column set to itself divided by a number, as the upgrade of the print templates does.
        private static readonly Regex DividedColumn = new Regex(@"(\w+)\s*=\s*(\1\s*/\s*[\d.]+)");
        private static readonly Regex AddBitColumn = new Regex(@"\sADD\s+COLUMN\s+\w+\s+BIT\s*$", RegexOptions.IgnoreCase);

        private readonly Match alterColumn;
        private readonly OleDbConnection connection;
        private readonly OleDbTransaction transaction;

        public OleDbCommand(string cmdText, OleDbConnection connection)
            : this(cmdText, connection, null)
        {
        }

        public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction)
        {
            alterColumn = AlterColumn.Match(cmdText);
            this.connection = connection;
            this.transaction = transaction;
            Sqlite = new SqliteCommand(ToSqlite(cmdText), connection.Sqlite, transaction == null ? null : transaction.Sqlite);
            Parameters = new OleDbParameterCollection(Sqlite.Parameters);
        }

        internal SqliteCommand Sqlite { get; private set; }

        public OleDbParameterCollection Parameters { get; private set; }

        private static string ToSqlite(string sql)
        {
            Match top = Top.Match(sql);
            if (top.Success)
                sql = "SELECT " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            // Jet stores a fraction put into a whole-number column rounded to the nearest whole number.
            sql = DividedColumn.Replace(sql, "$1=ROUND($2)");
            // A Jet Yes/No column is never empty: rows already there read No.
            if (AddBitColumn.IsMatch(sql))
                sql += " DEFAULT 0";
            return sql;
        }

        /// <summary>Like OleDb, a command on a connection with a pending transaction must run in it.</summary>
        internal void CheckTransaction()
        {
            if (connection.Pending != null && connection.Pending != transaction)
                throw new InvalidOperationException("The command must have the transaction that its connection has pending.");
        }

        public object ExecuteScalar()
        {
            CheckTransaction();
            return Sqlite.ExecuteScalar();
        }

        public int ExecuteNonQuery()
        {
            CheckTransaction();
            if (!alterColumn.Success)
                return Sqlite.ExecuteNonQuery();
            RebuildTable(alterColumn.Groups[1].Value, alterColumn.Groups[2].Value, alterColumn.Groups[3].Value);
            return 0;
        }

        /// <summary>SQLite cannot change a column's type: the table is made anew with it, rows kept.</summary>
        private void RebuildTable(string table, string column, string type)
        {
            List<string> columns = new List<string>();
            Sqlite.CommandText = "PRAGMA table_info([" + table + "])";
            using (IDataReader reader = Sqlite.ExecuteReader())
            {
                while (reader.Read())
                {
                    string name = reader.GetValue(1).ToString();
                    object defaultValue = reader.GetValue(4);
                    columns.Add("[" + name + "] " + (string.Equals(name, column, StringComparison.OrdinalIgnoreCase) ? type : reader.GetValue(2).ToString())
                        + (defaultValue is DBNull ? "" : " DEFAULT " + defaultValue));
                }
            }
            string rebuilt = "[" + table + "_rebuilt]";
            foreach (string step in new string[] {
                "CREATE TABLE " + rebuilt + " (" + string.Join(", ", columns.ToArray()) + ")",
                "INSERT INTO " + rebuilt + " SELECT * FROM [" + table + "]",
                "DROP TABLE [" + table + "]",
                "ALTER TABLE " + rebuilt + " RENAME TO [" + table + "]" })
            {
                Sqlite.CommandText = step;
                Sqlite.ExecuteNonQuery();
            }
        }
    }

    public class OleDbParameterCollection
    {
        private readonly SqliteParameterCollection parameters;

        internal OleDbParameterCollection(SqliteParameterCollection parameters)
        {
            this.parameters = parameters;
        }

        public void Add(string parameterName, object value)
        {
            parameters.AddWithValue(parameterName, value);
        }
    }

    public class OleDbDataAdapter
    {
        private readonly OleDbCommand selectCommand;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            this.selectCommand = selectCommand;
        }

        public int Fill(DataSet dataSet)
        {
            selectCommand.CheckTransaction();
            return new SqliteDataAdapter(selectCommand.Sqlite).Fill(dataSet);
        }
    }
}
