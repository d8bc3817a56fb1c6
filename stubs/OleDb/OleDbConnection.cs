// Stand-in for the Jet OLE DB provider, which Mono lacks: the System.Data.OleDb classes that the
// data layer calls, handing the work to SQLite (Mono.Data.Sqlite) on the file that Data Source
// names. Compiled into the library only away from Windows, where it hides System.Data's classes.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(DateSerialFunction));
            SqliteFunction.RegisterFunction(typeof(CStrFunction));
        }

        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            // Like Jet, a missing database file is an error rather than a new empty database.
            Sqlite = new SqliteConnection("Data Source=" + builder["Data Source"].ToString().Replace('\\', '/') + ";FailIfMissing=True");
        }

        internal SqliteConnection Sqlite { get; private set; }

        /// <summary>The transaction begun and not yet committed or rolled back.</summary>
        internal OleDbTransaction Pending { get; set; }

        public ConnectionState State { get { return Sqlite.State; } }

        public void Open()
        {
            Sqlite.Open();
        }

        public void Close()
        {
            Pending = null;
            Sqlite.Close();
        }

        public OleDbTransaction BeginTransaction()
        {
            Pending = new OleDbTransaction(this, Sqlite.BeginTransaction());
            return Pending;
        }
    }

    public class OleDbTransaction
    {
        private readonly OleDbConnection connection;

        internal OleDbTransaction(OleDbConnection connection, SqliteTransaction transaction)
        {
            this.connection = connection;
            Sqlite = transaction;
        }

        internal SqliteTransaction Sqlite { get; private set; }

        public void Commit()
        {
            Sqlite.Commit();
            connection.Pending = null;
        }

        public void Rollback()
        {
            Sqlite.Rollback();
            connection.Pending = null;
        }
    }

    /// <summary>Jet's DateSerial(year, month, day): the date at midnight, in the form dates are stored in.</summary>
    [SqliteFunction(Name = "DateSerial", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal class DateSerialFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return new DateTime(Convert.ToInt32(args[0]), 1, 1).AddMonths(Convert.ToInt32(args[1]) - 1)
                .AddDays(Convert.ToInt32(args[2]) - 1).ToString(OleDbCommand.DateFormat);
        }
    }

    /// <summary>Jet's CSTR(value): the value as text.</summary>
    [SqliteFunction(Name = "CSTR", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class CStrFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return Convert.ToString(args[0], Globalization.CultureInfo.InvariantCulture);
        }
    }
}
