/*
 * Acts as the single static gateway to the cheque-book database file. It opens a cached OLE DB
 * connection and offers lookups, inserts, updates, deletes, reports and record navigation for the
 * company row, accounts, chequebooks, cheques, payees, expenses and print templates. Every method
 * gets its connection from the DBConnection property, which reopens the file whenever the cached
 * connection is closed. Nearly every method closes that connection again when it is done, so each
 * call normally works on a freshly opened connection. String values are spliced into SQL text
 * after AddSingleQuote doubles their apostrophes. UpgradeDatabase must run before IsSetupDone or
 * SetSetupDone, because it adds the SetupDone column to version 1 files.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.IO;

namespace ChequebookManager
{
	/// <summary>
	/// All members are static, so the cached connection in currentDBConnection and every query
	/// helper are shared by all callers in the process.
	/// </summary>
	public class DatabaseHelper
    {
        public static string UserID = "";
        public static string Password = "";
        public static string ConnectionString = "";
        public static string dbName = "";
        public static string serverName = "";
        /// <summary>
        /// Returns the cached connection while it is still open. Otherwise it finds the database
        /// file path, opens a new connection and caches it. Because almost every method ends with
        /// DBConnection.Close(), the next access to this property opens a new connection. A Close()
        /// reached through this property after the cached connection is already closed first opens
        /// a fresh connection and then closes it.
        /// </summary>
        public static OleDbConnection DBConnection
        {
            get
            {
                try
                {
                    // The cached object is reused only while its State is Open. A closed or broken
                    // connection is replaced, not reopened.
                    if (DatabaseHelper.currentDBConnection != null && DatabaseHelper.currentDBConnection.State == System.Data.ConnectionState.Open)
                        return DatabaseHelper.currentDBConnection;
                    string databaseDir = "";
                    try
                    {
                        // GetValue returns null when DBPath has never been written, so ToString
                        // throws. The empty catch then leaves databaseDir as "", which sends
                        // control to the first-run branch below.
                        databaseDir = Application.UserAppDataRegistry.GetValue("DBPath").ToString();
                    }
                    catch { }
                    // First-run path: the database lives in a data folder beside the executable.
                    // CreateDirectory does nothing when the folder already exists.
                    if (databaseDir == "")
                    {
                        string curDir = Path.GetDirectoryName(Application.ExecutablePath);
                       //check data directory exisaiting
                        Directory.CreateDirectory(curDir + "\\data");
                       // This is the working database file that all queries use. It is separate
                       // from the schema file next to it.
                       string fileName= Path.GetDirectoryName(Application.ExecutablePath) + "\\data\\mmschequebookmgr.mdb";
                       
                       // This file holds the empty schema. It is copied to start a new working
                       // database and is never opened directly.
                       string schemaFileName = Path.GetDirectoryName(Application.ExecutablePath) + "\\dbschem.mdb";
                       // The copy happens only when the working file is missing, so an existing
                       // file keeps its data even if DBPath was lost from the registry. A missing
                       // schema file makes File.Copy throw, and the outer catch reports that.
                       if (!File.Exists(fileName))
                           File.Copy(schemaFileName, fileName);
                       databaseDir = fileName;
                       
                        // Storing the path means later runs, BackupDatabaseToDisk and the registry
                        // read in Login find the same file without rebuilding it.
                        Application.UserAppDataRegistry.SetValue("DBPath", fileName);
                    }
                    // The provider and the file path are the only connection settings. The static
                    // UserID, Password and server fields play no part in the connection string.
                    string cnnString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + databaseDir;
                    OleDbConnection cnn = new OleDbConnection(cnnString);
                    cnn.Open();
                    // Caching before returning lets repeated DBConnection accesses within one
                    // method share this connection until something closes it.
                    DatabaseHelper.currentDBConnection = cnn;
                    return DatabaseHelper.currentDBConnection;
                   
                }

                catch (Exception ex)
                {
                    // Any failure is shown to the user and turned into a null result. Login checks
                    // for null; other methods pass the value straight into an OleDbCommand.
                    MessageBox.Show("Error in connecting database.\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return null;
                }

            }
        }
        

		/// <summary>
		/// Reads the stored password from the single Company row, whose CompanyID is '1', and
		/// compares it with the argument. It returns false when that row is missing.
		/// </summary>
		public static bool IsCorrectPassword(string password)
		{
			object ob=null;
            string strSelect = "SELECT password FROM Company WHERE COMPANYID='1'" ;
            
            OleDbCommand cmdSelect=new OleDbCommand(strSelect,DatabaseHelper.DBConnection); 
			try
			{
				// ExecuteScalar returns the first column of the first row, or null when no row
				// matches.
				ob=cmdSelect.ExecuteScalar();
                // The connection is closed as soon as the value is read, so the comparison below
                // runs with no open connection.
                DatabaseHelper.DBConnection.Close();
				if(ob!=null)
				{
					// C# string == is an exact ordinal comparison, so case and trailing spaces
					// must match the stored value.
					if(ob.ToString()==password)
						return true;
					else
						return false;
				}
				else
					return false;
				
			}
			catch
			{
				throw;
			}
			
		}
        /// <summary>
        /// Reads DBVersion from the Company row and runs each schema step the file still needs.
        /// Only the step from version 1 to 2 exists, and it is applied once. Call this before
        /// IsSetupDone or SetSetupDone, which use the column it adds.
        /// </summary>
        public static void UpgradeDatabase()
        {
            // A missing Company row leaves the version at 1, so the upgrade still runs.
            int dbVersion = 1;
            object ob = null;
            string strSelect = "SELECT DBVersion FROM Company WHERE COMPANYID='1'";

            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            try
            {
                ob = cmdSelect.ExecuteScalar();
                if (ob != null)
                {
                    // The stored value must be numeric text. A DBNull value becomes an empty
                    // string, and int.Parse throws FormatException on it, which the catch
                    // rethrows.
                    dbVersion = int.Parse(ob.ToString());
                }
                // For example, a value of 1 runs UpgradeDatabase1to2, which writes 2, so the next
                // call skips it. A value of 2 or more does nothing.
                if (dbVersion < 2)
                    UpgradeDatabase1to2(); 
                // UpgradeDatabase1to2 closes the cached connection itself, so this access may open
                // a new connection just to close it.
                DatabaseHelper.DBConnection.Close();
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Reports whether the Company row's SetupDone flag is set. It returns false when the row
        /// is missing.
        /// </summary>
        public static bool IsSetupDone()
        {
            object ob = null;
            string strSelect = "SELECT SetupDone FROM Company WHERE COMPANYID='1'";

            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            try
            {
                ob = cmdSelect.ExecuteScalar();
                DatabaseHelper.DBConnection.Close();
                if (ob != null)
                {
                    // A Bit column comes back as a Boolean, and its ToString gives "True" or
                    // "False", which bool.Parse accepts. A DBNull value gives "", which makes
                    // bool.Parse throw.
                    if (bool.Parse(ob.ToString()))
                        return true;
                    else
                        return false;
                }
                else
                    return false;

            }
            catch
            {
                throw;
            }

        }
		/// <summary>
		/// Overwrites the password on Company row '1' and returns true when a row was changed. It
		/// returns false when the row does not exist.
		/// </summary>
		public static bool SetPassword(string password)
		{
				
			
			// AddSingleQuote doubles any apostrophe in the password so the quoted SQL literal
			// stays intact. For example, ab'c is written as 'ab''c'.
			string	strUpdate ="UPDATE [Company] Set [Password] ='" + AddSingleQuote(password) +  "' WHERE CompanyID='1'";		

			OleDbCommand cmdUpdate = new OleDbCommand(strUpdate, DatabaseHelper.DBConnection);
			try
			{		
				int count = cmdUpdate.ExecuteNonQuery();
                DatabaseHelper.DBConnection.Close();
				// ExecuteNonQuery returns the number of rows the UPDATE touched. Here that is 0 or
				// 1, because only CompanyID '1' is targeted.
				if(count>0)
				{						
						return true;
				}
				else
					return false;
				
			}
			catch
			{
				throw;
			}
		}

        /// <summary>
        /// Marks first-time setup as complete on Company row '1'. The SetupDone column must exist,
        /// so UpgradeDatabase has to have run on older files.
        /// </summary>
        public static bool SetSetupDone()
        {


            string strUpdate = "UPDATE [Company] Set [SetupDone] ='1' WHERE CompanyID='1'";

            OleDbCommand cmdUpdate = new OleDbCommand(strUpdate, DatabaseHelper.DBConnection);
            try
            {
                int count = cmdUpdate.ExecuteNonQuery();
                DatabaseHelper.DBConnection.Close();
                if (count > 0)
                {
                    return true;
                }
                else
                    return false;

            }
            catch
            {
                throw;
            }
        }


		/// <summary>
		/// Doubles every apostrophe so the string can sit inside a single-quoted SQL literal. Null
		/// and empty input are returned unchanged.
		/// </summary>
		protected static string AddSingleQuote(string str)
		{
			if (str == null || str.Length==0)
				return str;
			int index=0;
			while(true)
			{
				// This check stops the scan once the index has reached the end of the string, for
				// example right after an apostrophe at the very end was doubled.
				if (index == str.Length) break;

				// The search restarts at index. Any apostrophe before this point has already been
				// doubled.
				index = str.IndexOf('\'', index);
				if (index < 0) break;

				// Trace for O'Neil: an apostrophe is found at 1, the string becomes O''Neil and
				// index moves to 3. The next search from 3 finds nothing, so the loop ends.
				str = str.Insert(index,"'");
				// Skipping two characters steps past both the original and the inserted
				// apostrophe, so the same quote is never doubled again.
				index+=2;
			}

			return str;
		}	
		/// <summary>
		/// Returns true when at least one row of tableName has fieldName equal to val, compared as
		/// a quoted string. The table and field names are inserted as written, so they must be
		/// valid identifiers.
		/// </summary>
		protected static bool IsTableFieldValueExist(string tableName, string fieldName, object val)
		{
			object obj=null;

			// val.ToString() is called without a null check, so a null val throws
			// NullReferenceException.
			val = AddSingleQuote(val.ToString());
			// The value is always quoted, so numeric columns are compared against a text literal.
			string strSQL ="SELECT " + fieldName + " FROM " + tableName + " WHERE " + fieldName + "  = '" + val.ToString() + "'";

			OleDbCommand cmdSelect=new OleDbCommand(strSQL,DatabaseHelper.DBConnection); 
			try
			{
				obj=cmdSelect.ExecuteScalar();
                DatabaseHelper.DBConnection.Close();
			}
			catch
			{
				throw;
			}

			// ExecuteScalar gives null only when no row matched, so any matching row counts as
			// existing.
			if(obj==null)		
				return false;
			else
				return true;
		}
		/// <summary>
		/// A public entry point to IsTableFieldValueExist for string values. GetNextCode and the
		/// SaveNew methods use it to detect duplicate codes.
		/// </summary>
		public static bool ExistFieldValue(string tableName, string fieldName, string fieldValue)
		{
			try
			{
				return IsTableFieldValueExist(tableName,  fieldName, fieldValue);
			}
			catch
			{
				throw;
			}
		}


		/// <summary>
		/// Makes sure the database can be opened and then checks the password. It returns false,
		/// without a message, when no connection can be made. It returns false and shows Access
		/// Denied when the password does not match.
		/// </summary>
		public static bool Login(string password)
		{
            try
            {
                string databaseDir = Application.UserAppDataRegistry.GetValue("DBPath").ToString();
            }
            catch { }
            // Each DBConnection access may try to open the file again. A null here means the
            // getter has already shown its connection error.
            if (DBConnection == null)
                return false;
			// If the connection opened but is not in the Open state, the method refuses login
			// without a message.
			if(DBConnection.State==System.Data.ConnectionState.Open)
			{
				// IsCorrectPassword closes the connection after reading, so later calls will
				// reopen it.
				if(IsCorrectPassword(password))
				{
					return true;
				}
				else
				{
					MessageBox.Show("Access Denied! Please enter a correct password.","Access Denied",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return false;
				}
			}
			else
				return false;			

		 
		}
		/// <summary>
		/// Returns every cheque whose Status is exactly PDC, joined to its chequebook to add the
		/// account code. Columns carry display aliases, so callers must use alias names such as
		/// Cheuqe# and Chq Date, spelled exactly as here.
		/// </summary>
		public static DataSet GetPDCChecksReport()
		{
            

			string strSQL = @"SELECT     CheckNumber as [Cheuqe#], Cheque.CheckBookID as [Chequebook],CB.AccountID AS [Account Code] ,CheckDate AS [Chq Date], PayeeID as [Payee Code], CheckPayTo as [Payee Name], IssueDate AS [Issue Date], 
                            Amount, Being, VoucherNumber as [Voucher#], 
                                                  ExpenseID AS [Expense Code], Note1, Note2
                            FROM         Cheque INNER JOIN Checkbook CB ON CB.CheckbookID=Cheque.CheckbookID
                            WHERE Status='PDC'";
			// The adapter opens nothing itself; it runs the command on the connection that
			// DBConnection returned.
			OleDbCommand cmdSelect =new OleDbCommand(strSQL,DatabaseHelper.DBConnection);
			OleDbDataAdapter apdtcheque = new OleDbDataAdapter(cmdSelect);
			DataSet dsReport=new DataSet();

			// Fill creates one unnamed table, Table, in the DataSet. Callers read it as Tables[0].
			apdtcheque.Fill(dsReport);
            DatabaseHelper.DBConnection.Close();        
			return dsReport;
		}
		/// <summary>
		/// Lists cheques with their chequebook name, filtered by any mix of account, payee and
		/// status. Passing "" for a filter leaves it out, and passing "" for all three returns
		/// every cheque.
		/// </summary>
		public static DataSet GetChecksReport(string accountID, string payeeID,  string status)
		{

            // WHERE 2>1 is always true, so each optional filter can be appended with AND without
            // tracking whether it is the first condition.
            string strSQL = @"SELECT     CheckNumber as [Cheuqe#], CB.CheckBookName as [Chequebook],CB.AccountID AS [Account] ,CheckDate AS [Chq Date], CheckPayTo as [Payee Name], IssueDate AS [Issue Date], 
                            Amount, Being, VoucherNumber as [Voucher#], 
                                                  Note1, Note2
                            FROM         Cheque INNER JOIN Checkbook CB ON CB.CheckbookID=Cheque.CheckbookID
                            WHERE 2>1 ";
			// With accountID ACC1 and the other two empty, the query ends with WHERE 2>1 AND
			// CB.AccountID='ACC1'. A null argument is not skipped: AddSingleQuote returns null, so
			// it turns into a filter on the empty string.
			if(accountID!="")
				strSQL += " AND CB.AccountID='" + AddSingleQuote(accountID) + "'";
			if(payeeID!="")
				strSQL += " AND PayeeID='" + AddSingleQuote(payeeID) + "'";
			if(status!="")
				strSQL += " AND Status='" + AddSingleQuote(status) + "'";
			
			OleDbCommand cmdSelect =new OleDbCommand(strSQL,DatabaseHelper.DBConnection);
			OleDbDataAdapter apdtcheque = new OleDbDataAdapter(cmdSelect);
			DataSet dsReport=new DataSet();

			apdtcheque.Fill(dsReport);
            DatabaseHelper.DBConnection.Close();        
			return dsReport;
		}
		/// <summary>
		/// Totals cheque amounts per expense between two issue dates, optionally for one expense.
		/// It returns one row per expense with ExpenseName and the summed Amount.
		/// </summary>
		public static DataSet GetExpenseReport(string expenseID,DateTime from,DateTime to)
		{
			// Only the Year, Month and Day of each bound are used. Each bound is rebuilt as
			// DateSerial(year, month, day), so any time of day on the arguments is ignored.
			// BETWEEN includes both end dates.
			string strSQL ="select ExpenseName, SUM (Amount) AS Amount from cheque INNER JOIN Expense\r\n" + 
				"ON Cheque.ExpenseID=Expense.ExpenseID\r\n"+
				"WHERE Cheque.IssueDate BETWEEN  DateSerial(" + from.Year + "," + from.Month + "," + from.Day 
				+") AND DateSerial(" + to.Year + "," + to.Month + "," + to.Day + 
				")";
			// When expenseID is "", every expense is summed. Otherwise the extra condition
			// restricts the totals to that code.
			if(expenseID!="")
				strSQL += " AND Cheque.ExpenseID='" + AddSingleQuote(expenseID) + "'";

            // Grouping by both the ID and the name gives one row per expense code while still
            // allowing ExpenseName in the select list.
            strSQL += " GROUP BY Cheque.ExpenseID,ExpenseName";

			OleDbCommand cmdSelect =new OleDbCommand(strSQL,DatabaseHelper.DBConnection);
			OleDbDataAdapter apdtcheque = new OleDbDataAdapter(cmdSelect);
			DataSet dsReport=new DataSet();

			apdtcheque.Fill(dsReport);
            DatabaseHelper.DBConnection.Close();           
			return dsReport;
		}

        /// <summary>
        /// Inserts one Account row from the first row of the first table in data. It does not check
        /// for an existing name and does not use a transaction.
        /// </summary>
        public static bool SaveNewAccount(DataSet data)
        {
            DataRow dr = data.Tables[0].Rows[0];
            // Values are taken by position. Columns 0 to 4 of the DataTable must be AccountName,
            // AccountNumber, Bank, Note and TemplateID, in that order.
            string strInsert = "Insert INTO Account (AccountName,AccountNumber,Bank,[Note],TemplateID) values('" + AddSingleQuote(dr[0].ToString()) + "',";

            strInsert += "'" + AddSingleQuote(dr[1].ToString()) + "','" + AddSingleQuote(dr[2].ToString()) + "','" + AddSingleQuote(dr[3].ToString())
                + "','" + AddSingleQuote(dr[4].ToString()) + "')";

            // The connection is held in a local so that the Close below acts on the same object
            // the command used.
            OleDbConnection cnn = DatabaseHelper.DBConnection;
            OleDbCommand cmdInsert = new OleDbCommand(strInsert, cnn);

            int count = cmdInsert.ExecuteNonQuery();
            cnn.Close();
            if (count > 0)
                return true;
            else
                return false;

        }
        /// <summary>
        /// Rewrites an Account row that is found by its AccountName in column 0. Because the same
        /// column both sets and finds the name, this method cannot rename an account.
        /// </summary>
        public static bool UpdateAccount(DataSet data)
        {     

            DataRow dr = data.Tables[0].Rows[0];
            string strUpdate;
            strUpdate="UPDATE Account SET AccountName='" + AddSingleQuote(dr[0].ToString()) + "',AccountNumber='"+ AddSingleQuote(dr["AccountNumber"].ToString()) + "',Bank='"
                + AddSingleQuote(dr["Bank"].ToString()) + "',[Note]='" + AddSingleQuote(dr["Note"].ToString()) +"',TemplateID='" + AddSingleQuote(dr["TemplateID"].ToString()) + "'";
            // When no account has this name, ExecuteNonQuery returns 0 and the method returns
            // false.
            strUpdate += " WHERE AccountName='" + AddSingleQuote(dr[0].ToString()) + "'" ;
 
            OleDbConnection cnn =  DatabaseHelper.DBConnection ;
            OleDbCommand cmdUpdate = new OleDbCommand(strUpdate, cnn);

            int count = cmdUpdate.ExecuteNonQuery();
            cnn.Close();
            if (count > 0)
                return true;
            else
                return false;

        }
        /// <summary>
        /// Deletes accounts by name and returns true when at least one row was removed.
        /// </summary>
        public static bool DeleteAccount(string name)
        {
            string strDelete = "DELETE FROM Account WHERE AccountName='" + AddSingleQuote(name) + "'";
            OleDbConnection cnn =  DatabaseHelper.DBConnection ;
            OleDbCommand cmdDelete = new OleDbCommand(strDelete, cnn);
            int count = cmdDelete.ExecuteNonQuery();
            cnn.Close();
            if (count > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Despite taking a name, this loads the Account row by AccountName, with all columns, into
        /// Tables[0]. The table is empty when no account matches.
        /// </summary>
        public static DataSet GetAccountByID(string name)
        {
            string strSelect = "SELECT * FROM ACCOUNT WHERE AccountName='" + AddSingleQuote(name) + "'";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();
            apdt.Fill(ds);
             DatabaseHelper.DBConnection.Close();
            return ds;
        }

        /// <summary>
        /// Returns the TemplateID of the named account, or "" when the account is missing or has no
        /// template. A DBNull value also gives "", because its ToString is empty.
        /// </summary>
        public static string GetAccountTemplateByID(string name)
        {
            string strSelect = "SELECT TemplateID FROM ACCOUNT WHERE AccountName='" + AddSingleQuote(name) + "'";
            string templateID = "";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            object ret = cmdSelect.ExecuteScalar();
            DatabaseHelper.DBConnection.Close();
            if (ret != null && ret.ToString() != "")
                templateID = ret.ToString();
            return templateID;
        }

        /// <summary>
        /// Loads every account name, in the order the database returns them, for filling a
        /// drop-down.
        /// </summary>
        public static DataSet GetAccountListCombo()
        {
            string strSelect = "SELECT AccountName FROM ACCOUNT";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();
            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            return ds;
        }

        /// <summary>
        /// Inserts a chequebook from the first row of data. If the requested CheckbookID is already
        /// taken, it first writes a fresh code from GetNextCode back into the caller's DataSet, so
        /// the caller can see the ID that was actually saved.
        /// </summary>
        public static bool SaveNewCheckbook(DataSet data)
        {

            string code = data.Tables[0].Rows[0]["CheckbookID"].ToString();
            // ExistFieldValue closes the connection, so the DBConnection access below opens a new
            // one for the transaction.
            if (DatabaseHelper.ExistFieldValue("Checkbook", "CheckbookID", code))
                data.Tables[0].Rows[0]["CheckbookID"] = DatabaseHelper.GetNextCode("Checkbook", "CheckbookID");
            OleDbConnection cnn = DatabaseHelper.DBConnection;
            // The transaction covers only this single INSERT. A failure rolls it back and rethrows
            // to the caller.
            OleDbTransaction transaction = cnn.BeginTransaction();

            DataRow dr = data.Tables[0].Rows[0];
            // Columns are read by position. Indexes 0 to 7 must be CheckbookID, CheckbookName,
            // AccountID, StartNumber, EndNumber, Note, Closed and TemplateID.
            string strInsert = "Insert INTO Checkbook (CheckbookID,CheckbookName,AccountID,StartNumber,EndNumber,[Note],Closed,TemplateID) values('" + AddSingleQuote(dr[0].ToString()) + "',";

            // Convert.ToByte on Closed turns true into 1 and false into 0. The value is written
            // inside quotes like the other fields.
            strInsert += "'" + AddSingleQuote(dr[1].ToString()) + "','" + AddSingleQuote(dr[2].ToString()) + "','" + AddSingleQuote(dr[3].ToString())
                + "','" + AddSingleQuote(dr[4].ToString()) + "','" + AddSingleQuote(dr[5].ToString()) 
                + "','" + Convert.ToByte(dr[6])+ "','" + AddSingleQuote(dr[7].ToString()) + "')";
           
            OleDbCommand cmdInsert = new OleDbCommand(strInsert, cnn, transaction);
            int count;
            try { count = cmdInsert.ExecuteNonQuery(); }
            catch { transaction.Rollback(); throw; }
            transaction.Commit();
            cnn.Close();
            if (count > 0)
                return true;
            else
                return false;

        }
        /// <summary>
        /// Rewrites a chequebook row, reading each field by column name. The row is found by column
        /// 0 of the DataTable, so that column must hold the current CheckbookID.
        /// </summary>
        public static bool UpdateCheckbook(DataSet data)
        {
            DataRow dr = data.Tables[0].Rows[0];
            string strUpdate;
            // Setting CheckbookID to the same value used in WHERE leaves the key unchanged. Closed
            // is stored as the quoted byte 0 or 1.
            strUpdate = "UPDATE Checkbook SET CheckbookID='" + AddSingleQuote(dr["CheckbookID"].ToString()) + "',CheckbookName='" + AddSingleQuote(dr["CheckbookName"].ToString()) + "',AccountID='"
                + AddSingleQuote(dr["AccountID"].ToString()) + "',StartNumber='" + AddSingleQuote(dr["StartNumber"].ToString()) + "',EndNumber='"
                + AddSingleQuote(dr["EndNumber"].ToString()) + "',[Note]='" + AddSingleQuote(dr["Note"].ToString()) + "',Closed='"
                + Convert.ToByte(dr["Closed"])  + "',TemplateID='"
                + AddSingleQuote(dr["TemplateID"].ToString())+ "'";
           
            strUpdate += " WHERE CheckbookID='" + AddSingleQuote(dr[0].ToString()) + "'";
         
          OleDbCommand  cmdUpdate = new OleDbCommand(strUpdate, DatabaseHelper.DBConnection);

            int count = cmdUpdate.ExecuteNonQuery();
             DatabaseHelper.DBConnection.Close();
            if (count > 0)
                return true;
            else
                return false;

        }
        /// <summary>
        /// Deletes one chequebook by ID and returns true when a row was removed. Cheques referring
        /// to it are not touched here.
        /// </summary>
        public static bool DeleteCheckbook(string id)
        {
            string strDelete = "DELETE FROM Checkbook WHERE CheckbookID='" + AddSingleQuote(id) + "'";
            OleDbConnection cnn =  DatabaseHelper.DBConnection ;
            OleDbCommand cmdDelete = new OleDbCommand(strDelete, cnn);
            int count = cmdDelete.ExecuteNonQuery();
            cnn.Close();
            if (count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Loads one chequebook row with all columns into Tables[0]. The table is empty when the ID
        /// does not exist.
        /// </summary>
        public static DataSet GetCheckbookByID(string id)
        {
            string strSelect = "SELECT * FROM Checkbook WHERE CheckbookID='" + AddSingleQuote(id) + "'";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect,  DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();

            apdt.Fill(ds);
             DatabaseHelper.DBConnection.Close();
            return ds;
        }
        /// <summary>
        /// Returns the ID and name of every chequebook for a drop-down, closed chequebooks
        /// included.
        /// </summary>
        public static DataSet GetCheckbookListCombo()
        {
            string strSelect = "SELECT CheckbookID,CheckbookName FROM Checkbook";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect,  DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();
            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            return ds;
        }

        /// <summary>
        /// Returns every chequebook with aliased column names for a grid. NextNumber is the value
        /// SaveNewCheck keeps one above the highest cheque number.
        /// </summary>
        public static DataSet GetCheckbookList()
        {
            string strSelect = @"SELECT     CheckBookID AS [Chequebook ID], CheckBookName AS [Chequebook Name], AccountID AS [Account Code], StartNumber AS [Start Number], 
                        EndNumber AS [End Number], NextNumber AS [Next Number], [Note], Closed
                        FROM         CheckBook";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();

            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            return ds;
        }
        /// <summary>
        /// Returns true when the chequebook already has a cheque with this number. It counts
        /// matching rows, so the answer is false both for an unused number and for an unknown
        /// chequebook.
        /// </summary>
        public static bool IsCheckNumberInUse(string checkbookID, int checkNumber)
        {
            // The number is written without quotes, so CheckNumber is compared as a number. The
            // version 2 upgrade makes that column numeric.
            string strSelect = "SELECT Count(CheckNumber) FROM Cheque WHERE CheckBookID='" + AddSingleQuote(checkbookID) + "' AND CheckNumber=" + checkNumber;
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            object ret = cmdSelect.ExecuteScalar();
            if (ret != null && ret.ToString() != "")
            {
                // COUNT always yields a row, so ret is normally a number. Any value above 0 means
                // the number is taken.
                if (int.Parse(ret.ToString()) > 0)
                {
                    return true;
                }
                else
                    return false;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Looks up the ID of the first row whose name field equals nameValue. It returns "" when
        /// nothing matches. Table and field names are inserted as written.
        /// </summary>
        public static string GetIDByName(string tableName, string idFieldName, string nameFieldName, string nameValue)
        {
            // TOP 1 keeps the result to a single value when several rows share the same name.
            // ExecuteScalar would take the first one anyway.
            string strSelect = "SELECT TOP 1 (" + idFieldName + ") FROM " + tableName + " WHERE " + nameFieldName + " = '" + AddSingleQuote(nameValue)+"'";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            object ret = cmdSelect.ExecuteScalar();
            DatabaseHelper.DBConnection.Close();
            if (ret == null)
                return "";
            else
                return ret.ToString();
        }
        /// <summary>
        /// Suggests the cheque number to use next in a chequebook. That is the highest cheque
        /// number plus one, or the chequebook's StartNumber when it has no cheques, or 1 when even
        /// that is missing.
        /// </summary>
        public static int GetNextCheckNumber(string checkbookID)
        {
            string strSelect = "SELECT Max(CheckNumber) FROM Cheque WHERE CheckbookID='" + AddSingleQuote(checkbookID) + "'";
          
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            object ret = cmdSelect.ExecuteScalar();
            // For example, if the highest cheque is 1005, the result is 1006. MAX over no rows
            // gives DBNull, whose text is "", so control falls through to StartNumber. A maximum
            // of 0 is treated the same way.
            if (ret != null && ret.ToString() != "" && ret.ToString() != "0")
            {
                DatabaseHelper.DBConnection.Close();
                return int.Parse(ret.ToString()) + 1;
            }
            else
            {
                // The first command left the connection open, so this query runs on the same
                // cached connection before it is closed.
                strSelect = "SELECT StartNumber FROM Checkbook WHERE CheckbookID='" + AddSingleQuote(checkbookID) + "'";

                 cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
                 ret = cmdSelect.ExecuteScalar();
                DatabaseHelper.DBConnection.Close();
                if (ret != null && ret.ToString() != "")
                {
                    // A chequebook with StartNumber 500 and no cheques yields 500, so the first
                    // cheque uses the start of the range itself.
                    return int.Parse(ret.ToString());
                }
                else
                    return 1;

            }
        }

        /// <summary>
        /// Checks that a cheque number lies within the chequebook's StartNumber..EndNumber range,
        /// both ends included. It reads the two limits with two separate queries on the same open
        /// connection.
        /// </summary>
        public static bool IsCheckNumberInRange(string checkbookID, int checkNumber)
        {
            string strSelect = "SELECT StartNumber FROM Checkbook WHERE CheckbookID='" + AddSingleQuote(checkbookID) + "'";
            // If the chequebook or a limit is missing, that limit stays 0. For an unknown
            // chequebook, only the number 0 counts as in range.
            int start = 0, end = 0;
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            object ret = cmdSelect.ExecuteScalar();
            if (ret != null && ret.ToString() != "")
            {
                start = int.Parse(ret.ToString());
            }

            strSelect = "SELECT EndNumber FROM Checkbook WHERE CheckbookID='" + AddSingleQuote(checkbookID) + "'";

            cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            ret = cmdSelect.ExecuteScalar();
            DatabaseHelper.DBConnection.Close();
            if (ret != null && ret.ToString() != "")
            {
                end = int.Parse(ret.ToString());
            }
            // With StartNumber 100 and EndNumber 150, the numbers 100, 120 and 150 pass, while 99
            // and 151 fail.
            if (checkNumber >= start && checkNumber <= end)
                return true;
            else
                return false;
        }


        /// <summary>
        /// Inserts an expense. If the requested ExpenseID already exists, a new code from
        /// GetNextCode is written back into the caller's DataSet first.
        /// </summary>
        public static bool SaveNewExpense(DataSet data)
        {
            string code = data.Tables[0].Rows[0]["ExpenseID"].ToString();
            // The duplicate check and the insert are separate steps, and only the insert runs
            // inside the transaction.
            if (DatabaseHelper.ExistFieldValue("Expense", "ExpenseID", code))
                data.Tables[0].Rows[0]["ExpenseID"] = DatabaseHelper.GetNextCode("Expense", "ExpenseID");
            OleDbConnection cnn = DatabaseHelper.DBConnection;
            OleDbTransaction transaction = cnn.BeginTransaction();

            DataRow dr = data.Tables[0].Rows[0];
            // Columns 0 and 1 of the DataTable must be ExpenseID and ExpenseName, in that order.
            string strInsert = "Insert INTO Expense (ExpenseID,ExpenseName) values('" + AddSingleQuote(dr[0].ToString()) + "',";

            strInsert += "'" + AddSingleQuote(dr[1].ToString()) + "')";

            OleDbCommand cmdInsert = new OleDbCommand(strInsert, cnn, transaction);
            int count;
            try { count = cmdInsert.ExecuteNonQuery(); }
            catch { transaction.Rollback(); throw; }
            transaction.Commit();
            cnn.Close();
            if (count > 0)
                return true;
            else
                return false;

        }
        /// <summary>
        /// Renames an expense whose ID is in column 0. The ID is set to its own value, so only
        /// ExpenseName actually changes.
        /// </summary>
        public static bool UpdateExpense(DataSet data)
        {

            DataRow dr = data.Tables[0].Rows[0];
            string strUpdate;
            strUpdate = "UPDATE Expense SET ExpenseID='" + AddSingleQuote(dr[0].ToString()) + "',ExpenseName='" + AddSingleQuote(dr[1].ToString()) + "'";

            strUpdate += " WHERE ExpenseID='" + AddSingleQuote(dr[0].ToString()) + "'";

            OleDbCommand cmdUpdate = new OleDbCommand(strUpdate, DatabaseHelper.DBConnection);

            int count = cmdUpdate.ExecuteNonQuery();
            DatabaseHelper.DBConnection.Close();
            if (count > 0)
                return true;
            else
                return false;

        }
        /// <summary>
        /// Deletes an expense by ID and returns true when a row was removed.
        /// </summary>
        public static bool DeleteExpense(string id)
        {
            string strDelete = "DELETE FROM Expense WHERE ExpenseID='" + AddSingleQuote(id) + "'";
            OleDbConnection cnn =  DatabaseHelper.DBConnection ;
            OleDbCommand cmdDelete = new OleDbCommand(strDelete, cnn);
            int count = cmdDelete.ExecuteNonQuery();
            cnn.Close();
            if (count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Loads one expense row with all columns into Tables[0]. The table is empty when the ID
        /// does not exist.
        /// </summary>
        public static DataSet GetExpenseByID(string id)
        {
            string strSelect = "SELECT * FROM Expense WHERE ExpenseID='" + AddSingleQuote(id) + "'";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection );
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();

            apdt.Fill(ds);
            return ds;
        }
        /// <summary>
        /// Returns the ID and name of every expense for a drop-down.
        /// </summary>
        public static DataSet GetExpenseListCombo()
        {
            string strSelect = "SELECT ExpenseID,ExpenseName FROM Expense";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();
            apdt.Fill(ds);
                DatabaseHelper.DBConnection.Close();
            return ds;
        }
        /// <summary>
        /// Returns every expense with the display column names Expense Code and Expense Name.
        /// </summary>
        public static DataSet GetExpenseList()
        {
            string strSelect = "Select ExpenseID AS [Expense Code],ExpenseName" + 
                " AS [Expense Name] " + "FROM Expense";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();
            apdt.Fill(ds);
                DatabaseHelper.DBConnection.Close();
            return ds;
        }
        /// <summary>
        /// Produces a code that is not yet used in keyName. It starts at the row count plus one and
        /// counts upward past any value that already exists. The result is always decimal digits as
        /// text.
        /// </summary>
        public static string GetNextCode(string tableName,string keyName)
        {
            // COUNT ignores null keys, and the start value depends only on how many rows there
            // are, not on the values they hold.
            string strSelect = "SELECT Count(" + keyName+ ") FROM " + tableName ;
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            object ret = cmdSelect.ExecuteScalar();
            if (ret != null && ret.ToString() != "" )
            {
                int i=0; 
                   // TryParse leaves i at 0 if the count cannot be read, so the search then starts
                   // from 1.
                   int.TryParse(ret.ToString(),out i);
                   i ++;
                // For example, keys 1, 2 and 4 give a count of 3, so i starts at 4. 4 is taken, so
                // the result is 5. Each check is its own query, and each one closes the
                // connection.
                while (DatabaseHelper.ExistFieldValue(tableName, keyName, i.ToString()))
                    i++;
                     return  i.ToString();
            }
            else
                return "1";
        }
        /// <summary>
        /// Inserts a payee. If the requested PayeeID already exists, a fresh code from GetNextCode
        /// is written back into the caller's DataSet first.
        /// </summary>
        public static bool SaveNewPayee(DataSet data)
        {
            string code = data.Tables[0].Rows[0]["PayeeID"].ToString();
            if (DatabaseHelper.ExistFieldValue("Payee", "PayeeID", code))
                data.Tables[0].Rows[0]["PayeeID"] = DatabaseHelper.GetNextCode("Payee", "PayeeID");
            OleDbConnection cnn = DatabaseHelper.DBConnection;
            OleDbTransaction transaction = cnn.BeginTransaction();

            DataRow dr = data.Tables[0].Rows[0];
            // Columns 0 to 4 of the DataTable must be PayeeID, PayeeName, NameOnCheck, Phone and
            // Note, in that order.
            string strInsert = "Insert INTO Payee (PayeeID,PayeeName,NameOnCheck,Phone,[Note]) values('" + AddSingleQuote(dr[0].ToString()) + "',";

            strInsert += "'" + AddSingleQuote(dr[1].ToString()) + "','" + AddSingleQuote(dr[2].ToString()) + "','" + AddSingleQuote(dr[3].ToString())
                + "','" + AddSingleQuote(dr[4].ToString()) + "')";

            OleDbCommand cmdInsert = new OleDbCommand(strInsert, cnn, transaction);
            int count;
            try { count = cmdInsert.ExecuteNonQuery(); }
            catch { transaction.Rollback(); throw; }
            transaction.Commit();
            cnn.Close();
            if (count > 0)
                return true;
            else
                return false;

        }
        /// <summary>
        /// Rewrites a payee found by the PayeeID in column 0. The ID is set to itself, so it cannot
        /// be changed here.
        /// </summary>
        public static bool UpdatePayee(DataSet data)
        {

            DataRow dr = data.Tables[0].Rows[0];
            string strUpdate;
            strUpdate = "UPDATE Payee SET PayeeID='" + AddSingleQuote(dr[0].ToString()) + "',PayeeName='" + AddSingleQuote(dr[1].ToString()) + "',NameOnCheck='"
                + AddSingleQuote(dr[2].ToString()) + "',Phone='" + AddSingleQuote(dr[3].ToString()) + "',[Note]='" + AddSingleQuote(dr[4].ToString()) + "'";

            strUpdate += " WHERE PayeeID='" + AddSingleQuote(dr[0].ToString()) + "'";

            OleDbCommand cmdUpdate = new OleDbCommand(strUpdate, DatabaseHelper.DBConnection);

            int count = cmdUpdate.ExecuteNonQuery();
            DatabaseHelper.DBConnection.Close();
            if (count > 0)
                return true;
            else
                return false;

        }
        /// <summary>
        /// Deletes a payee by ID and returns true when a row was removed. Cheques that refer to the
        /// payee are left unchanged.
        /// </summary>
        public static bool DeletePayee(string id)
        {
            string strDelete = "DELETE FROM Payee WHERE PayeeID='" + AddSingleQuote(id) + "'";
            OleDbConnection cnn =  DatabaseHelper.DBConnection ;
            OleDbCommand cmdDelete = new OleDbCommand(strDelete, cnn);
            int count = cmdDelete.ExecuteNonQuery();
            cnn.Close();
            if (count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Loads one payee row with all columns into Tables[0]. The table is empty when the ID does
        /// not exist.
        /// </summary>
        public static DataSet GetPayeeByID(string id)
        {
            string strSelect = "SELECT * FROM Payee WHERE PayeeID='" + AddSingleQuote(id) + "'";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect,  DatabaseHelper.DBConnection );
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();

            apdt.Fill(ds);
             DatabaseHelper.DBConnection.Close();
            return ds;
        }
        /// <summary>
        /// Returns the payee's Phone field. It returns "" when the payee is missing or the phone is
        /// DBNull, because DBNull.ToString() is empty.
        /// </summary>
        public static string GetPayeeTelByID(string id)
        {
            string strSelect = "SELECT Phone FROM Payee WHERE PayeeID='" + AddSingleQuote(id) + "'";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            object ret = cmdSelect.ExecuteScalar();
             DatabaseHelper.DBConnection.Close();
            if (ret != null)
                return ret.ToString();
            else
                return "";
        }

        /// <summary>
        /// Returns ID, name and name-on-cheque for every payee, for drop-downs that show one and
        /// store another.
        /// </summary>
        public static DataSet GetPayeeListCombo()
        {
            string strSelect = "SELECT PayeeID,PayeeName,NameOnCheck FROM Payee";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();
            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            return ds;
        }
        /// <summary>
        /// Returns every payee with display aliases for a grid.
        /// </summary>
        public static DataSet GetPayeeList()
        {
            string strSQL = @"SELECT     Payee.PayeeID AS [Payee Code],PayeeName as [Payee Name],NameOnCheck as [Name on Cheque]
                            FROM         payee";
            OleDbCommand cmdSelect = new OleDbCommand(strSQL, DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();
            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            return ds;
        }

        /// <summary>
        /// Saves a new cheque and, in the same transaction, sets the chequebook's NextNumber to one
        /// above its highest cheque number. The insert and the counter update succeed or roll back
        /// together.
        /// </summary>
        public static bool SaveNewCheck(DataSet data)
        {
         
            DataRow dr = data.Tables[0].Rows[0];
            // Columns 2 and 4 must hold text that DateTime.Parse accepts. It throws
            // FormatException before any SQL runs. The parsed dates are formatted by
            // UILib.ToSqlDateTimeString.
            string dtCheck = UILib.ToSqlDateTimeString(DateTime.Parse(dr[2].ToString()));
            string dtIssue = UILib.ToSqlDateTimeString(DateTime.Parse(dr[4].ToString()));
            // Here the fields are read by column name, but the NextNumber query below reads the
            // chequebook ID from column 1. Column 1 must therefore be CheckbookID.
            string strInsert = "INSERT INTO Cheque (CheckNumber,CheckbookID,CheckDate,PayeeID,IssueDate,Status,AmountInWords,Amount,CheckPayto,Being,NameOnVoucher,VoucherNumber,ExpenseID,Note1,Note2,ACPayeeOnly,NonNego,PrintVoucher) VALUES('";
           // Every value, including the three flags written by Convert.ToByte as 0 or 1, is
           // inserted as a quoted literal.
           strInsert += AddSingleQuote(dr["CheckNumber"].ToString()) + "','" + AddSingleQuote(dr["CheckbookID"].ToString()) + "','" + dtCheck + "','" + AddSingleQuote(dr["PayeeID"].ToString()) + "','" + dtIssue
                + "','" + AddSingleQuote(dr["Status"].ToString()) + "','" + AddSingleQuote(dr["AmountInWords"].ToString())
                + "','" + AddSingleQuote(dr["Amount"].ToString()) + "','" + AddSingleQuote(dr["CheckPayto"].ToString()) + "','" + AddSingleQuote(dr["Being"].ToString())
                + "','" + AddSingleQuote(dr["NameOnVoucher"].ToString())
                + "','" + AddSingleQuote(dr["VoucherNumber"].ToString()) + "','" + AddSingleQuote(dr["ExpenseID"].ToString()) + "','" + AddSingleQuote(dr["Note1"].ToString())
                + "','" + AddSingleQuote(dr["Note2"].ToString())
                + "','" + Convert.ToByte(dr["ACPayeeOnly"]) + "','" + Convert.ToByte(dr["NonNego"])
                + "','" + Convert.ToByte(dr["PrintVoucher"])
                + "')";
            OleDbConnection cnn = DatabaseHelper.DBConnection;
            OleDbTransaction transaction = cnn.BeginTransaction();
            OleDbCommand cmdInsert = new OleDbCommand(strInsert, cnn, transaction);
            int count;
            // A failed insert is rolled back and rethrown, so the chequebook counter is never
            // touched in that case.
            try { count = cmdInsert.ExecuteNonQuery(); }
            catch { transaction.Rollback(); throw; }
            if (count > 0)
            {
                count = 0;
                // This runs inside the open transaction, so MAX already includes the cheque just
                // inserted.
                cmdInsert = new OleDbCommand("SELECT MAX (CheckNumber) FROM Cheque WHERE CheckbookID='" + AddSingleQuote(dr[1].ToString()) + "'", cnn, transaction);
                object rval = cmdInsert.ExecuteScalar();
                if (rval != null && rval.ToString() != "")
                {
                    // For example, inserting cheque 1005 into a chequebook whose highest number
                    // was 1004 gives MAX 1005, so NextNumber becomes 1006. Inserting an older,
                    // lower number leaves the result at the existing maximum plus one.
                    count = int.Parse(rval.ToString()) + 1;
                }
                else
                    count = 0;
                // The variable count is reused here, so from now on it holds the number of
                // chequebook rows updated, not the NextNumber value.
                cmdInsert = new OleDbCommand("UPDATE Checkbook SET NextNumber=" + count + " WHERE CheckbookID='" + AddSingleQuote(dr[1].ToString()) + "'", cnn, transaction);
                count = cmdInsert.ExecuteNonQuery();
                // If no chequebook row matches, the cheque insert is undone as well and the method
                // returns false.
                if (count <= 0)
                {
                    transaction.Rollback();
                    return false;
                }
                else
                    transaction.Commit();
            }
            else
            {
                transaction.Rollback();
                DatabaseHelper.DBConnection.Close();
                return false;
            }

            DatabaseHelper.DBConnection.Close();
            // On this path count is the number of chequebook rows updated, so true means both the
            // cheque and the counter were saved.
            if (count > 0)
                return true;
            else
                return false;

        }
        /// <summary>
        /// Rewrites a cheque identified by the number in column 0 and the chequebook in column 1.
        /// Every column is read by position, so the DataTable must keep the Cheque table's column
        /// order from CheckNumber through PrintVoucher.
        /// </summary>
        public static bool UpdateCheck(DataSet data)
        {

            DataRow dr = data.Tables[0].Rows[0];
            string dtCheck = UILib.ToSqlDateTimeString(DateTime.Parse(dr[2].ToString()));
            string dtIssue = UILib.ToSqlDateTimeString(DateTime.Parse(dr[4].ToString()));
            string strUpdate;
            // CheckNumber goes through int.Parse and is written unquoted as a number. Non-numeric
            // text throws FormatException before anything is sent to the database.
            strUpdate = "UPDATE Cheque SET CheckNumber=" + int.Parse(dr[0].ToString()) + ",CheckbookID='" + AddSingleQuote(dr[1].ToString()) + "',CheckDate='"
                + dtCheck + "',PayeeID='" + AddSingleQuote(dr[3].ToString())+ "',IssueDate='"+ dtIssue + "',Status='"
            + AddSingleQuote(dr[5].ToString()) + "',AmountInWords='" + AddSingleQuote(dr[6].ToString())
             + "',Amount='" + AddSingleQuote(dr[7].ToString()) + "',CheckPayto='" + AddSingleQuote(dr[8].ToString()) + "',Being='" + AddSingleQuote(dr[9].ToString())
              + "',NameOnVoucher='" + AddSingleQuote(dr[10].ToString())
             + "',VoucherNumber='" + AddSingleQuote(dr[11].ToString()) + "',ExpenseID='" + AddSingleQuote(dr[12].ToString()) + "',Note1='" + AddSingleQuote(dr[13].ToString())
             + "',Note2='" + AddSingleQuote(dr[14].ToString())
            + "',ACPayeeOnly='" + Convert.ToByte(dr[15]) + "',NonNego='" + Convert.ToByte(dr[16])+"',PrintVoucher='"
            + Convert.ToByte(dr[17])
             + "' ";

            // The key values come from the same row as the SET values, so the cheque number and
            // chequebook stay the same. Moving a cheque would need a delete followed by an insert.
            strUpdate += " WHERE CheckNumber=" + int.Parse(dr[0].ToString()) + " AND CheckbookID = '" + AddSingleQuote(dr[1].ToString()) + "'";

            OleDbCommand cmdUpdate = new OleDbCommand(strUpdate, DatabaseHelper.DBConnection);

            int count = cmdUpdate.ExecuteNonQuery();
            DatabaseHelper.DBConnection.Close();
            if (count > 0)
                return true;
            else
                return false;

        }
        /// <summary>
        /// Deletes one cheque by number within a chequebook. The same number may exist in other
        /// chequebooks, so both parts of the key are required.
        /// </summary>
        public static bool DeleteCheck(string id, string checkbookID)
        {
            string strDelete = "DELETE FROM Cheque WHERE CheckNumber=" + int.Parse(id) + " AND CheckbookID='" + AddSingleQuote(checkbookID) + "'";
            OleDbCommand cmdDelete = new OleDbCommand(strDelete, DatabaseHelper.DBConnection);
            int count = cmdDelete.ExecuteNonQuery();
            DatabaseHelper.DBConnection.Close();
            if (count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Loads the print template assigned to the chequebook. The subquery finds the chequebook's
        /// TemplateID. The result table is empty when the chequebook has no template or does not
        /// exist.
        /// </summary>
        public static DataSet GetTemplateByCheckID(string chequebookID)
        {
            string strSelect = @"Select * From PrintTemplate
 WHERE TemplateID=(SELECT TemplateID FROM Checkbook WHERE CheckbookID='"+ AddSingleQuote(chequebookID)+"')";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();

            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            return ds;
        }

        /// <summary>
        /// Loads the first cheque with this number, limited to one chequebook unless chequeBookID
        /// is "". checkID must parse as an integer.
        /// </summary>
        public static DataSet GetCheckByID(string chequeBookID, string checkID)
        {
            string strSelect = "SELECT TOP 1  * FROM Cheque WHERE CheckNumber=" + int.Parse(checkID);
            // With an empty chequebook ID, TOP 1 picks whichever chequebook's cheque the database
            // returns first for that number.
            if(chequeBookID!="")
                strSelect += " AND CheckbookID='"+AddSingleQuote(chequeBookID)+"'";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();

            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            return ds;
        }
        /// <summary>
        /// Like the two-argument form with an empty chequebook. When several chequebooks use this
        /// number, one arbitrary match is returned.
        /// </summary>
        public static DataSet GetCheckByID(string id)
        {
            string strSelect = "SELECT TOP 1 * FROM Cheque WHERE CheckNumber=" + int.Parse(id);
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();

            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            return ds;
        }
        /// <summary>
        /// Lists every cheque that belongs to an existing chequebook. The inner join drops cheques
        /// whose CheckbookID has no matching row.
        /// </summary>
        public static DataSet GetCheckList()
        {
            string strSelect = @"SELECT     CheckNumber as [Cheuqe#], Cheque.CheckBookID as [ChequebookID],CB.CheckbookName AS [Chequebook],CheckDate as [Chq Date],CheckPayTo as [Payee Name], IssueDate AS [Issue Date], 
                            Amount, Being, VoucherNumber as [Voucher#], 
                                                  Note1, Note2,Status
                            FROM         Cheque INNER JOIN Checkbook CB ON CB.CheckbookID=Cheque.CheckbookID";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();

            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            return ds;
        }

        /// <summary>
        /// Counts all cheques. COUNT always returns a row, so 0 means the table is empty.
        /// </summary>
        public static int GetChecksCount()
        {
            string strSelect = "SELECT Count(CheckNumber) FROM Cheque";
           
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            object ret = cmdSelect.ExecuteScalar();
            DatabaseHelper.DBConnection.Close();
            if (ret != null && ret.ToString() != "" )
            {
                return int.Parse(ret.ToString() );
            }
            else
                return 0;
        }
        /// <summary>
        /// Inserts a print template. If the requested TemplateID already exists, a fresh code from
        /// GetNextCode is written back into the caller's DataSet first. Every field is read by
        /// column name.
        /// </summary>
        public static bool SaveNewTemplate(DataSet data)
        {
            string code = data.Tables[0].Rows[0]["TemplateID"].ToString();
            if (DatabaseHelper.ExistFieldValue("PrintTemplate", "TemplateID", code))
                data.Tables[0].Rows[0]["TemplateID"] = DatabaseHelper.GetNextCode("PrintTemplate", "TemplateID");
            OleDbConnection cnn = DatabaseHelper.DBConnection;
            OleDbTransaction transaction = cnn.BeginTransaction();

            DataRow dr = data.Tables[0].Rows[0];
            string strInsert = "Insert INTO PrintTemplate (TemplateID,TemplateName,DateLeft,DateTop,DateWidth,DateHeight,DateFontName,DateFontSize,DateFontBold,DateFontItalic,";
            strInsert += "PayeeLeft,PayeeTop,PayeeWidth,PayeeHeight,PayeeFontName,PayeeFontSize,PayeeFontBold,PayeeFontItalic,";
            strInsert += "AmountLeft,AmountTop,AmountWidth,AmountHeight,AmountFontName,AmountFontSize,AmountFontBold,AmountFontItalic,";
            strInsert += "AWord1Left,AWord1Top,AWord1Width,AWord1Height,AWord1FontName,AWord1FontSize,AWord1FontBold,AWord1FontItalic,";
            strInsert += "AWord2Left,AWord2Top,AWord2Width,AWord2Height,AWord2FontName,AWord2FontSize,AWord2FontBold,AWord2FontItalic,";
            strInsert += "StampLeft,StampTop,StampWidth,StampHeight,";
            strInsert += "Stamp2Left,Stamp2Top,Stamp2Width,Stamp2Height,TopMargin,LeftMargin)";

            // Here the bold and italic flags go through bool.Parse on their text. A Boolean or the
            // text True or False works, but a numeric 1 throws FormatException. UpdateTemplate
            // converts the raw value instead.
            strInsert += " VALUES('"+AddSingleQuote(dr["TemplateID" ].ToString()) +"','"+AddSingleQuote(dr["TemplateName"].ToString()) +"','" + AddSingleQuote(dr["DateLeft"].ToString()) + "','" + AddSingleQuote(dr["DateTop"].ToString()) + "','" + AddSingleQuote(dr["DateWidth"].ToString()) + "','" + AddSingleQuote(dr["DateHeight"].ToString()) + "','" + AddSingleQuote(dr["DateFontName"].ToString()) + "','" + AddSingleQuote(dr["DateFontSize"].ToString()) + "','" + Convert.ToByte(bool.Parse(dr["DateFontBold"].ToString()))  + "','" + Convert.ToByte(bool.Parse(dr["DateFontItalic"].ToString()))  + "',";
            strInsert += "'" + AddSingleQuote(dr["PayeeLeft"].ToString()) + "','" + AddSingleQuote(dr["PayeeTop"].ToString()) + "','" + AddSingleQuote(dr["PayeeWidth"].ToString()) + "','" + AddSingleQuote(dr["PayeeHeight"].ToString()) + "','" + AddSingleQuote(dr["PayeeFontName"].ToString()) + "','" + AddSingleQuote(dr["PayeeFontSize"].ToString()) + "','" + Convert.ToByte(bool.Parse(dr["PayeeFontBold"].ToString()))  + "','" + Convert.ToByte(bool.Parse(dr["PayeeFontItalic"].ToString()))  + "',";
            strInsert += "'" + AddSingleQuote(dr["AmountLeft"].ToString()) + "','" + AddSingleQuote(dr["AmountTop"].ToString()) + "','" + AddSingleQuote(dr["AmountWidth"].ToString()) + "','" + AddSingleQuote(dr["AmountHeight"].ToString()) + "','" + AddSingleQuote(dr["AmountFontName"].ToString()) + "','" + AddSingleQuote(dr["AmountFontSize"].ToString()) + "','" + Convert.ToByte(bool.Parse(dr["AmountFontBold"].ToString()))  + "','" + Convert.ToByte(bool.Parse(dr["AmountFontItalic"].ToString()))  + "',";
            strInsert += "'" + AddSingleQuote(dr["AWord1Left"].ToString()) + "','" + AddSingleQuote(dr["AWord1Top"].ToString()) + "','" + AddSingleQuote(dr["AWord1Width"].ToString()) + "','" + AddSingleQuote(dr["AWord1Height"].ToString()) + "','" + AddSingleQuote(dr["AWord1FontName"].ToString()) + "','" + AddSingleQuote(dr["AWord1FontSize"].ToString()) + "','" +Convert.ToByte(bool.Parse( dr["AWord1FontBold"].ToString()))+ "','" +Convert.ToByte(bool.Parse( dr["AWord1FontItalic"].ToString()))  + "',";
            strInsert += "'" + AddSingleQuote(dr["AWord2Left"].ToString()) + "','" + AddSingleQuote(dr["AWord2Top"].ToString()) + "','" + AddSingleQuote(dr["AWord2Width"].ToString()) + "','" + AddSingleQuote(dr["AWord2Height"].ToString()) + "','" + AddSingleQuote(dr["AWord2FontName"].ToString()) + "','" + AddSingleQuote(dr["AWord2FontSize"].ToString()) + "','" + Convert.ToByte(bool.Parse(dr["AWord2FontBold"].ToString()))  + "','" + Convert.ToByte(bool.Parse(dr["AWord2FontItalic"].ToString()))  + "',";
            strInsert += "'" + AddSingleQuote(dr["StampLeft"].ToString()) + "','" + AddSingleQuote(dr["StampTop"].ToString()) + "','" + AddSingleQuote(dr["StampWidth"].ToString()) + "','" + AddSingleQuote(dr["StampHeight"].ToString()) +  "',";
            strInsert += "'" + AddSingleQuote(dr["Stamp2Left"].ToString()) + "','" + AddSingleQuote(dr["Stamp2Top"].ToString()) + "','" + AddSingleQuote(dr["Stamp2Width"].ToString()) + "','" + AddSingleQuote(dr["Stamp2Height"].ToString()) + "','" + AddSingleQuote(dr["TopMargin"].ToString()) + "','" + AddSingleQuote(dr["LeftMargin"].ToString()) + "')";

            OleDbCommand cmdInsert = new OleDbCommand(strInsert, cnn, transaction);
            int count;
            // Only the insert is inside the transaction. A failure rolls it back and rethrows, so
            // no partial template is saved.
            try { count = cmdInsert.ExecuteNonQuery(); }
            catch { transaction.Rollback(); throw; }
            transaction.Commit();
            cnn.Close();
            if (count > 0)
                return true;
            else
                return false;

        }
        /// <summary>
        /// Rewrites every position, size, font and margin field of a template. The row is found by
        /// the ID in column 0, which must be TemplateID.
        /// </summary>
        public static bool UpdateTemplate(DataSet data)
        {

            DataRow dr = data.Tables[0].Rows[0];
            string strUpdate;
            // The font flags use Convert.ToByte directly, so a Boolean gives 0 or 1 and numeric
            // text also works. That differs from SaveNewTemplate.
            strUpdate = "UPDATE PrintTemplate SET TemplateID='" + AddSingleQuote(dr["TemplateID"].ToString()) +"',TemplateName='" + AddSingleQuote(dr["TemplateName"].ToString()) +"',DateLeft='" + AddSingleQuote(dr["DateLeft"].ToString()) + "',DateTop='" + AddSingleQuote(dr["DateTop"].ToString()) + "',DateWidth='" + AddSingleQuote(dr["DateWidth"].ToString())
                + "',DateHeight='" + AddSingleQuote(dr["DateHeight"].ToString()) + "',DateFontName='" + AddSingleQuote(dr["DateFontName"].ToString()) + "',DateFontSize='" + AddSingleQuote(dr["DateFontSize"].ToString()) + "',DateFontBold='" + Convert.ToByte (dr["DateFontBold"])+ "',DateFontItalic='" + Convert.ToByte(dr["DateFontItalic"])+ "',";

             strUpdate += "PayeeLeft='" + AddSingleQuote(dr["PayeeLeft"].ToString()) + "',PayeeTop='" + AddSingleQuote(dr["PayeeTop"].ToString()) + "',PayeeWidth='" + AddSingleQuote(dr["PayeeWidth"].ToString()) + "',PayeeHeight='" + AddSingleQuote(dr["PayeeHeight"].ToString())
               + "',PayeeFontName='" + AddSingleQuote(dr["PayeeFontName"].ToString()) + "',PayeeFontSize='" + AddSingleQuote(dr["PayeeFontSize"].ToString()) + "',PayeeFontBold='" + Convert.ToByte(dr["PayeeFontBold"])+ "',PayeeFontItalic='" + Convert.ToByte(dr["PayeeFontItalic"])+ "',";

            strUpdate += "AmountLeft='" + AddSingleQuote(dr["AmountLeft"].ToString()) + "',AmountTop='" + AddSingleQuote(dr["AmountTop"].ToString()) + "',AmountWidth='" + AddSingleQuote(dr["AmountWidth"].ToString()) + "',AmountHeight='" + AddSingleQuote(dr["AmountHeight"].ToString())
              + "',AmountFontName='" + AddSingleQuote(dr["AmountFontName"].ToString()) + "',AmountFontSize='" + AddSingleQuote(dr["AmountFontSize"].ToString()) + "',AmountFontBold='" + Convert.ToByte(dr["AmountFontBold"])  + "',AmountFontItalic='" +  Convert.ToByte(dr["AmountFontItalic"])   + "',";

            strUpdate += "AWord1Left='" + AddSingleQuote(dr["AWord1Left"].ToString()) + "',AWord1Top='" + AddSingleQuote(dr["AWord1Top"].ToString()) + "',AWord1Width='" + AddSingleQuote(dr["AWord1Width"].ToString()) + "',AWord1Height='" + AddSingleQuote(dr["AWord1Height"].ToString())
          + "',AWord1FontName='" + AddSingleQuote(dr["AWord1FontName"].ToString()) + "',AWord1FontSize='" + AddSingleQuote(dr["AWord1FontSize"].ToString()) + "',AWord1FontBold='" + Convert.ToByte(dr["AWord1FontBold"])+ "',AWord1FontItalic='" +Convert.ToByte(dr["AWord1FontItalic"])  + "',";

            strUpdate += "AWord2Left='" + AddSingleQuote(dr["AWord2Left"].ToString()) + "',AWord2Top='" + AddSingleQuote(dr["AWord2Top"].ToString()) + "',AWord2Width='" + AddSingleQuote(dr["AWord2Width"].ToString()) + "',AWord2Height='" + AddSingleQuote(dr["AWord2Height"].ToString())
                   + "',AWord2FontName='" + AddSingleQuote(dr["AWord2FontName"].ToString()) + "',AWord2FontSize='" + AddSingleQuote(dr["AWord2FontSize"].ToString()) + "',AWord2FontBold='" + Convert.ToByte(dr["AWord2FontBold"]) + "',AWord2FontItalic='" + Convert.ToByte(dr["AWord2FontItalic"])  + "',";

            strUpdate += "StampLeft='" + AddSingleQuote(dr["StampLeft"].ToString()) + "',StampTop='" + AddSingleQuote(dr["StampTop"].ToString()) + "',StampWidth='" + AddSingleQuote(dr["StampWidth"].ToString()) + "',StampHeight='" + AddSingleQuote(dr["StampHeight"].ToString())  + "',";

            strUpdate += "Stamp2Left='" + AddSingleQuote(dr["Stamp2Left"].ToString()) + "',Stamp2Top='" + AddSingleQuote(dr["Stamp2Top"].ToString()) + "',Stamp2Width='" + AddSingleQuote(dr["Stamp2Width"].ToString()) + "',Stamp2Height='" + AddSingleQuote(dr["Stamp2Height"].ToString()) + "',";

            strUpdate += "TopMargin='" + AddSingleQuote(dr["TopMargin"].ToString()) + "',LeftMargin='" + AddSingleQuote(dr["LeftMargin"].ToString())  + "'";


            // TemplateID is set to the same value it is found by, so the key never changes here.
            strUpdate += " WHERE TemplateID='" + AddSingleQuote(dr[0].ToString()) + "'";

            OleDbCommand cmdUpdate = new OleDbCommand(strUpdate, DatabaseHelper.DBConnection);

            int count = cmdUpdate.ExecuteNonQuery();
             DatabaseHelper.DBConnection.Close();
            if (count > 0)
                return true;
            else
                return false;

        }
        /// <summary>
        /// Deletes a template by ID and returns true when a row was removed. Accounts and
        /// chequebooks that refer to it keep their TemplateID.
        /// </summary>
        public static bool DeleteTemplate(string id)
        {
            string strDelete = "DELETE FROM PrintTemplate WHERE TemplateID='" + AddSingleQuote(id) + "'";
            OleDbConnection cnn =  DatabaseHelper.DBConnection ;
            OleDbCommand cmdDelete = new OleDbCommand(strDelete, cnn);
            int count = cmdDelete.ExecuteNonQuery();
            cnn.Close();
            if (count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Loads one template with all its layout columns into Tables[0]. The table is empty when
        /// the ID does not exist.
        /// </summary>
        public static DataSet GetTemplateByID(string id)
        {
            string strSelect = "SELECT * FROM PrintTemplate WHERE TemplateID='" + AddSingleQuote(id) + "'";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();

            apdt.Fill(ds);
             DatabaseHelper.DBConnection.Close();
            return ds;
        }
        /// <summary>
        /// Returns the ID and display name of every template for a grid.
        /// </summary>
        public static DataSet GetPrintTemplateList()
        {
            string strSQL = @"SELECT     TemplateID,TemplateName as [Template Name]
                            FROM         PrintTemplate";
            OleDbCommand cmdSelect = new OleDbCommand(strSQL, DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();
            apdt.Fill(ds);
            return ds;
        }

        /// <summary>
        /// Returns the ID and plain name of every template for a drop-down.
        /// </summary>
        public static DataSet GetTemplateListCombo()
        {
            string strSQL = @"SELECT TemplateID,TemplateName FROM PrintTemplate";
            OleDbCommand cmdSelect = new OleDbCommand(strSQL, DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();
            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            return ds;
        }
        /// <summary>
        /// Finds cheques whose number equals the text exactly, or whose chequebook name, pay-to
        /// name, Being, voucher name or either note contains the text.
        /// </summary>
        public static DataSet SearchChecks(string text)
        {
            // Apostrophes are removed, not doubled, so searching for O'Neil looks for ONeil.
            text = text.Replace("'", "");
            // CSTR turns the numeric cheque number into text so it can be compared with the search
            // string. An empty search matches every cheque where any of the LIKE columns is
            // non-null.
            string strSelect = @"SELECT CheckNumber as [Cheuqe#], CB.CheckbookName as [Chequebook],CB.AccountID AS [Account] ,CheckDate AS [Chq Date], CheckPayTo as [Payee Name], IssueDate AS [Issue Date], 
                            Amount, Being, VoucherNumber as [Voucher#],Note1, Note2,Status 
                            FROM Cheque INNER JOIN Checkbook CB ON CB.CheckbookID=Cheque.CheckbookID
                            WHERE
                            (CSTR(CheckNumber) = '" + text + @"'  
                            OR CB.CheckbookName LIKE '%" + text + @"%' 
                            OR CheckPayTo LIKE '%" + text + @"%'
                            OR Being LIKE '%" + text + @"%' OR NameOnVoucher LIKE '%" + text + @"%'
                            OR Note1 LIKE '%" + text + @"%'
                            OR Note2 LIKE '%" + text + @"%')";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();
            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            return ds;
        }
        /// <summary>
        /// Always loads the Company row with CompanyID '1'. The argument is overwritten before use,
        /// so any value passed in is ignored.
        /// </summary>
        public static DataSet GetCompanyByID(string id)
        {
            id = "1";
            string strSelect = "SELECT * FROM Company WHERE CompanyID='" + id + "'";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            DataSet ds = new DataSet();

            apdt.Fill(ds);
             DatabaseHelper.DBConnection.Close();
            return ds;
        }
        /// <summary>
        /// Returns the company name from row '1', or "" when the row is missing or the name is
        /// empty.
        /// </summary>
        public static string GetCompanyName()
        {
            string strSelect = "SELECT CompanyName FROM Company WHERE CompanyID='1'";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            object ret = cmdSelect.ExecuteScalar();
             DatabaseHelper.DBConnection.Close();
            if (ret != null && ret.ToString() != "")
                return ret.ToString();
            return "";

        }
        /// <summary>
        /// Returns the currency name, falling back to Dollars when none is stored.
        /// </summary>
        public static string GetCurrencyName()
        {
            string strSelect = "SELECT CurrencyName FROM Company WHERE CompanyID='1'";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            object ret = cmdSelect.ExecuteScalar();
            DatabaseHelper.DBConnection.Close();
            if (ret != null && ret.ToString() != "")
                return ret.ToString();
            return "Dollars";

        }
        /// <summary>
        /// Returns the name of the currency's small unit, falling back to Cents when none is
        /// stored.
        /// </summary>
        public static string GetCurrencyChangeName()
        {
            string strSelect = "SELECT CurrencyChangeName FROM Company WHERE CompanyID='1'";
            OleDbCommand cmdSelect = new OleDbCommand(strSelect, DatabaseHelper.DBConnection);
            object ret = cmdSelect.ExecuteScalar();
            DatabaseHelper.DBConnection.Close();
            if (ret != null && ret.ToString() != "")
                return ret.ToString();
            return "Cents";

        }
        /// <summary>
        /// Stores the company header picture as JPEG bytes in HeaderImage. The UPDATE has no WHERE
        /// clause, so every Company row gets the image and CompanyID '1'.
        /// </summary>
        public static void SaveCompanyHeader(Image image)
        {
            Byte[] imageData = null;
            if (image != null)
            {
                MemoryStream ms = new MemoryStream();
                // Whatever the original format, the image is saved to memory as JPEG and then
                // stored as the byte array.
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                imageData = ms.ToArray();
            }

            // Store the image data in the table
            OleDbCommand cmdCompanyHeader = new
                OleDbCommand("Update Company SET HeaderImage=@HeaderImage, CompanyID= @CompanyID", DatabaseHelper.DBConnection);
            // OLE DB parameters are bound by their order, not their names, so the order of these
            // Add calls must match the order of the placeholders.
            cmdCompanyHeader.Parameters.Add("@HeaderImage", imageData);
            cmdCompanyHeader.Parameters.Add("@CompanyID", "1");
            cmdCompanyHeader.ExecuteNonQuery();
            DatabaseHelper.DBConnection.Close();
        }

        /// <summary>
        /// Rewrites the company's details, found by the CompanyID in column 0. Columns 0 and 1 must
        /// be CompanyID and CompanyName; the rest are read by name.
        /// </summary>
        public static bool UpdateCompany(DataSet data)
        {
            DataRow dr = data.Tables[0].Rows[0];
            string strUpdate;
            // PrintVoucher is written as the quoted byte 0 or 1. NextVoucherNumber is written as
            // quoted text like the other fields.
            strUpdate = "UPDATE Company SET CompanyID='" + AddSingleQuote(dr[0].ToString()) + "',CompanyName='" + AddSingleQuote(dr[1].ToString()) + "',NextVoucherNumber='"
                + AddSingleQuote(dr["NextVoucherNumber"].ToString()) + "',VoucherNumberPrefix='" + AddSingleQuote(dr["VoucherNumberPrefix"].ToString()) + "',Address1='" + AddSingleQuote(dr["Address1"].ToString()) + "',Address2='"
                + AddSingleQuote(dr["Address2"].ToString()) + "',Phone='" + AddSingleQuote(dr["Phone"].ToString()) + "',Fax='" + AddSingleQuote(dr["Fax"].ToString()) + "',Mobile='"
                + AddSingleQuote(dr["Mobile"].ToString()) + "',Email='" + AddSingleQuote(dr["Email"].ToString()) + "',Website='" + AddSingleQuote(dr["Website"].ToString()) + "',PrintVoucher='"
                + Convert.ToByte (dr["PrintVoucher"])+
                "'" 
                + " ,CurrencyName='" + AddSingleQuote(dr["CurrencyName"].ToString()) + "',CurrencyChangeName='" + AddSingleQuote(dr["CurrencyChangeName"].ToString()) +"' ";

            // The ID is set to the value it is found by, so the company row keeps its key.
            strUpdate += " WHERE CompanyID='" + AddSingleQuote(dr[0].ToString()) + "'";

            OleDbCommand cmdUpdate = new OleDbCommand(strUpdate, DatabaseHelper.DBConnection);

            int count = cmdUpdate.ExecuteNonQuery();
             DatabaseHelper.DBConnection.Close();
            if (count > 0)
                return true;
            else
                return false;

        }

        /// <summary>
        /// Saves only the voucher print settings on Company row '1': the top margin and two flags,
        /// each flag stored as 0 or 1.
        /// </summary>
        public static bool UpdateVoucherPrintDetails(DataSet data)
        {
            DataRow dr = data.Tables[0].Rows[0];
            string strUpdate;
            strUpdate = "UPDATE Company SET VoucherPrintTopMargin='" + AddSingleQuote(dr["VoucherPrintTopMargin"].ToString()) + "',VoucherPrintCompanyName='" + Convert.ToByte (dr["VoucherPrintCompanyName"])  + "',VoucherPrintHeader='" + Convert.ToByte(dr["VoucherPrintHeader"]) + "'";
            
            strUpdate += " WHERE CompanyID='1'";

            OleDbCommand cmdUpdate = new OleDbCommand(strUpdate, DatabaseHelper.DBConnection);

            int count = cmdUpdate.ExecuteNonQuery();
            DatabaseHelper.DBConnection.Close();
            if (count > 0)
                return true;
            else
                return false;

        }
        /// <summary>
        /// Returns the stored next voucher number, or 1 when the row or value is missing. A
        /// non-numeric stored value makes int.Parse throw.
        /// </summary>
        public static int GetNextVoucherNumber()
        {
            int nextNumber = 1;

            OleDbCommand cmdCompanyHeader = new
                OleDbCommand("SELECT NextVoucherNumber FROM Company WHERE CompanyID='1'", DatabaseHelper.DBConnection);
            object ret = cmdCompanyHeader.ExecuteScalar();
            DatabaseHelper.DBConnection.Close();
            if (ret != null && ret.ToString() != "")
            {
                nextNumber = int.Parse(ret.ToString());
            }
            return nextNumber;
        }
        /// <summary>
        /// Stores currentNum as the next voucher number on Company row '1', unquoted. It returns
        /// true when the row existed.
        /// </summary>
        public static bool UpdateNextVoucherNumber(int currentNum)
        {
            int count = 0;

            OleDbCommand cmdCompanyHeader = new
                OleDbCommand("UPDATE Company SET NextVoucherNumber = " + currentNum + " WHERE CompanyID='1'", DatabaseHelper.DBConnection);
            count = cmdCompanyHeader.ExecuteNonQuery();
            DatabaseHelper.DBConnection.Close();
            return count > 0;
            
        }
        /// <summary>
        /// Stores both currency names on Company row '1' and returns true when the row existed.
        /// </summary>
        public static bool UpdateCurrency(string currency,string change)
        {
            int count = 0;

            OleDbCommand cmdCompanyHeader = new
                OleDbCommand("UPDATE Company SET CurrencyName = '" + AddSingleQuote(currency) + "',CurrencyChangeName='" + AddSingleQuote(change) + "'  WHERE CompanyID='1'", DatabaseHelper.DBConnection);
            count = cmdCompanyHeader.ExecuteNonQuery();
            DatabaseHelper.DBConnection.Close();
            return count > 0;

        }

        /// <summary>
        /// Gives the ID that follows currentID in fieldName, for record navigation. It returns ""
        /// when there is none, and it shows any error in a message box and returns "" instead of
        /// throwing.
        /// </summary>
        public static string GetNextID(string tableName, string fieldName, string currentID)
        {
            try
            {
                // When currentID is empty, the helper returns the smallest ID instead, so moving
                // next from a blank form lands on the first record.
                object[] ids = DatabaseHelper.GetNextFieldsID(tableName, fieldName, currentID);
                if (ids != null && ids.Length > 0)
                    return ids[0].ToString();
                else
                    return "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return "";
            }
        }
        /// <summary>
        /// Same navigation as above, but the current value is written into the SQL without quotes,
        /// so the comparison is numeric, for columns such as cheque numbers.
        /// </summary>
        public static string GetNextID(string tableName, string fieldName, string currentID, bool isNumber)
        {
            try
            {
                object[] ids = DatabaseHelper.GetNextFieldsID(tableName, fieldName, currentID, isNumber);
                if (ids != null && ids.Length > 0)
                    return ids[0].ToString();
                else
                    return "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return "";
            }
        }
        /// <summary>
        /// Next ID limited to rows whose fieldName2 equals fieldValue2, for example cheques within
        /// one chequebook.
        /// </summary>
        public static string GetNextID(string tableName, string fieldName, string currentID, string fieldName2, string fieldValue2)
        {
            try
            {
                object[] ids = DatabaseHelper.GetNextFieldsID(tableName, fieldName, currentID, fieldName2, fieldValue2);
                if (ids != null && ids.Length > 0)
                    return ids[0].ToString();
                else
                    return "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return "";
            }
        }
        /// <summary>
        /// Numeric, unquoted next ID within rows whose fieldName2 equals fieldValue2.
        /// </summary>
        public static string GetNextID(string tableName, string fieldName, string currentID, string fieldName2, string fieldValue2, bool isNumber)
        {
            try
            {
                object[] ids = DatabaseHelper.GetNextFieldsID(tableName, fieldName, currentID, fieldName2, fieldValue2, isNumber);
                if (ids != null && ids.Length > 0)
                    return ids[0].ToString();
                else
                    return "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return "";
            }
        }

        /// <summary>
        /// Gives the ID before currentID. An empty currentID yields the largest ID, so moving back
        /// from a blank form lands on the last record.
        /// </summary>
        public static string GetPreviousID(string tableName, string fieldName, string currentID)
        {
            try
            {
                object[] ids = DatabaseHelper.GetPreviousFieldsID(tableName, fieldName, currentID);
                if (ids != null && ids.Length > 0)
                    return ids[0].ToString();
                else
                    return "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return "";
            }
        }
        /// <summary>
        /// Previous ID with the current value compared numerically, without quotes.
        /// </summary>
        public static string GetPreviousID(string tableName, string fieldName, string currentID, bool isNumber)
        {
            try
            {
                object[] ids = DatabaseHelper.GetPreviousFieldsID(tableName, fieldName, currentID, isNumber);
                if (ids != null && ids.Length > 0)
                    return ids[0].ToString();
                else
                    return "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return "";
            }
        }
        /// <summary>
        /// Previous ID limited to rows whose fieldName2 equals fieldValue2.
        /// </summary>
        public static string GetPreviousID(string tableName, string fieldName, string currentID, string fieldName2, string fieldValue2)
        {
            try
            {
                object[] ids = DatabaseHelper.GetPreviousFieldsID(tableName, fieldName, currentID, fieldName2, fieldValue2);
                if (ids != null && ids.Length > 0)
                    return ids[0].ToString();
                else
                    return "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return "";
            }
        }
        /// <summary>
        /// Numeric previous ID limited to rows whose fieldName2 equals fieldValue2.
        /// </summary>
        public static string GetPreviousID(string tableName, string fieldName, string currentID, string fieldName2, string fieldValue2, bool isNumber)
        {
            try
            {
                object[] ids = DatabaseHelper.GetPreviousFieldsID(tableName, fieldName, currentID, fieldName2, fieldValue2, isNumber);
                if (ids != null && ids.Length > 0)
                    return ids[0].ToString();
                else
                    return "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return "";
            }
        }
        /// <summary>
        /// Returns the smallest value of fieldName as text. For an empty table MIN gives DBNull,
        /// whose text is "".
        /// </summary>
        public static string GetFirstID(string tableName, string fieldName)
        {
            try
            {
                object  id = DatabaseHelper.GetMinFieldID(tableName, fieldName);
                if (id != null)
                    return id.ToString();
                else
                    return "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return "";
            }
        }
        /// <summary>
        /// Smallest ID among rows whose fieldName2 equals fieldValue2, or "" when none match.
        /// </summary>
        public static string GetFirstID(string tableName, string fieldName, string fieldName2, string fieldValue2)
        {
            try
            {
                object id = DatabaseHelper.GetMinFieldID(tableName, fieldName, fieldName2, fieldValue2);
                if (id != null)
                    return id.ToString();
                else
                    return "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return "";
            }
        }
        /// <summary>
        /// Returns the largest value of fieldName as text, or "" for an empty table.
        /// </summary>
        public static string GetLastID(string tableName, string fieldName)
        {
            try
            {
                object id = DatabaseHelper.GetMaxFieldID(tableName, fieldName);
                if (id != null)
                    return id.ToString();
                else
                    return "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return "";
            }
        }
        /// <summary>
        /// Largest ID among rows whose fieldName2 equals fieldValue2, or "" when none match.
        /// </summary>
        public static string GetLastID(string tableName, string fieldName, string fieldName2, string fieldValue2)
        {
            try
            {
                object id = DatabaseHelper.GetMaxFieldID(tableName, fieldName, fieldName2, fieldValue2);
                if (id != null)
                     return id.ToString();
                else
                    return "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return "";
            }
        }
         /// <summary>
         /// Returns the single next higher value of fieldID after fieldNameValue, as a one-item
         /// array, or an empty array at the end. The value is written without quotes, so it must be
         /// a literal the database can compare numerically.
         /// </summary>
         public static object[] GetNextFieldsID(string tableName, string fieldID, object fieldNameValue, bool isNumber)
        {

            if (fieldNameValue == null)
                fieldNameValue = "";

            // A null or empty current value turns the question into the first ID. That result is
            // wrapped in an array and may be DBNull for an empty table.
            if (fieldNameValue.ToString() == "")
                return new object[] { GetMinFieldID(tableName, fieldID) };
            StringBuilder sb = new StringBuilder();
            // For example, table Cheque, field CheckNumber and value 1005 give SELECT TOP 1
            // CheckNumber FROM Cheque WHERE CheckNumber>1005 ORDER BY CheckNumber ASC.
            sb.Append("SELECT TOP 1 ").Append(" ").Append(fieldID).Append(" FROM ");
            sb.Append(tableName).Append(" WHERE ").Append(fieldID).Append(">");
            sb.Append("").Append(fieldNameValue.ToString()).Append("").Append(" ");
            sb.Append(" ORDER BY ").Append(fieldID).Append(" ASC");
            DataSet ds = new DataSet();
            ArrayList ids = new ArrayList();
            OleDbCommand cmdSelect = new OleDbCommand(sb.ToString(), DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            apdt.Fill(ds);
               DatabaseHelper.DBConnection.Close();
            // TOP 1 keeps this loop to at most one item, though ties on the ordered value could
            // let the database return more than one row.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ids.Add(dr[fieldID].ToString());
            }
            ds.Dispose();
            ds = null;

            return ids.ToArray();
        }
         /// <summary>
         /// Text form of the next-ID lookup. The current value is quoted with apostrophes doubled,
         /// so the comparison follows the column's text ordering.
         /// </summary>
         public static object[] GetNextFieldsID(string tableName, string fieldID, object fieldNameValue)
         {

             if (fieldNameValue == null)
                 fieldNameValue = "";

             if (fieldNameValue.ToString() == "")
                 return new object[] { GetMinFieldID(tableName, fieldID) };
             StringBuilder sb = new StringBuilder();
             sb.Append("SELECT TOP 1 ").Append(" ").Append(fieldID).Append(" FROM ");
             sb.Append(tableName).Append(" WHERE ").Append(fieldID).Append(">");
             sb.Append("'").Append(AddSingleQuote(fieldNameValue.ToString())).Append("'").Append(" ");
             sb.Append(" ORDER BY ").Append(fieldID).Append(" ASC");
             DataSet ds = new DataSet();
             ArrayList ids = new ArrayList();
             OleDbCommand cmdSelect = new OleDbCommand(sb.ToString(), DatabaseHelper.DBConnection);
             OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
             apdt.Fill(ds);
             DatabaseHelper.DBConnection.Close();
             foreach (DataRow dr in ds.Tables[0].Rows)
             {
                 ids.Add(dr[fieldID].ToString());
             }
             ds.Dispose();
             ds = null;

             return ids.ToArray();
         }
        /// <summary>
        /// Numeric next ID with an extra equality filter on fieldID2. The empty-value case falls
        /// back to the filtered minimum.
        /// </summary>
        public static object[] GetNextFieldsID(string tableName, string fieldID, object fieldNameValue, string fieldID2, string fieldNameValue2, bool isNumber)
        {
            if (fieldNameValue == null)
                fieldNameValue = "";

            if (fieldNameValue.ToString() == "")
                return new object[] { GetMinFieldID(tableName, fieldID, fieldID2, fieldNameValue2) };
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT TOP 1 ").Append(" ").Append(fieldID).Append(" FROM ");
            sb.Append(tableName).Append(" WHERE ").Append(fieldID).Append(">");
            sb.Append("").Append(fieldNameValue.ToString()).Append("").Append(" ");
            // The filter value is quoted with its apostrophes doubled. The current value above is
            // not quoted.
            sb.Append(" AND ").Append(fieldID2).Append(" = '"+ AddSingleQuote(fieldNameValue2)+"' ");
            sb.Append(" ORDER BY ").Append(fieldID).Append(" ASC");
            DataSet ds = new DataSet();
            ArrayList ids = new ArrayList();
            OleDbCommand cmdSelect = new OleDbCommand(sb.ToString(), DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ids.Add(dr[fieldID].ToString());
            }
            ds.Dispose();
            ds = null;

            return ids.ToArray();
        }
        /// <summary>
        /// Text next ID with an extra filter: both the current value and the filter value are
        /// quoted.
        /// </summary>
        public static object[] GetNextFieldsID(string tableName, string fieldID, object fieldNameValue, string fieldID2, string fieldNameValue2)
        {
            if (fieldNameValue == null)
                fieldNameValue = "";

            if (fieldNameValue.ToString() == "")
                return new object[] { GetMinFieldID(tableName, fieldID, fieldID2, fieldNameValue2) };
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT TOP 1 ").Append(" ").Append(fieldID).Append(" FROM ");
            sb.Append(tableName).Append(" WHERE ").Append(fieldID).Append(">");
            sb.Append("'").Append(AddSingleQuote(fieldNameValue.ToString())).Append("'").Append(" ");
            sb.Append(" AND ").Append(fieldID2).Append(" = '" + AddSingleQuote(fieldNameValue2)+"'");
            sb.Append(" ORDER BY ").Append(fieldID).Append(" ASC");
            DataSet ds = new DataSet();
            ArrayList ids = new ArrayList();
            OleDbCommand cmdSelect = new OleDbCommand(sb.ToString(), DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ids.Add(dr[fieldID].ToString());
            }
            ds.Dispose();
            ds = null;

            return ids.ToArray();
        }
        /// <summary>
        /// Returns the single next lower value of fieldID before fieldNameValue, compared
        /// numerically, or an empty array at the start. A null or empty value gives the maximum
        /// instead.
        /// </summary>
        public static object[] GetPreviousFieldsID(string tableName, string fieldID, object fieldNameValue, bool isNumber)
        {
            if (fieldNameValue == null)
                fieldNameValue = "";

            if (fieldNameValue.ToString() == "")
                return new object[] { GetMaxFieldID(tableName, fieldID) };

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT TOP 1 ").Append(" ").Append(fieldID).Append(" FROM ");
            // The less-than test combined with DESC ordering makes TOP 1 the nearest smaller
            // value. For example, below 1005 with 1001 and 1004 present, it picks 1004.
            sb.Append(tableName).Append(" WHERE ").Append(fieldID).Append("<");
            sb.Append("").Append(fieldNameValue.ToString()).Append("").Append(" ");
            sb.Append(" ORDER BY ").Append(fieldID).Append(" DESC");
            DataSet ds = new DataSet();
            ArrayList ids = new ArrayList();
            OleDbCommand cmdSelect = new OleDbCommand(sb.ToString(), DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ids.Add(dr[fieldID].ToString());
            }
            ds.Dispose();
            ds = null;

            return ids.ToArray();
        }
        /// <summary>
        /// Text form of the previous-ID lookup, with the current value quoted and its apostrophes
        /// doubled.
        /// </summary>
        public static object[] GetPreviousFieldsID(string tableName, string fieldID, object fieldNameValue)
        {
            if (fieldNameValue == null)
                fieldNameValue = "";

            if (fieldNameValue.ToString() == "")
                return new object[] { GetMaxFieldID(tableName, fieldID) };

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT TOP 1 ").Append(" ").Append(fieldID).Append(" FROM ");
            sb.Append(tableName).Append(" WHERE ").Append(fieldID).Append("<");
            sb.Append("'").Append(AddSingleQuote(fieldNameValue.ToString())).Append("'").Append(" ");
            sb.Append("ORDER BY ").Append(fieldID).Append(" DESC");
            DataSet ds = new DataSet();
            ArrayList ids = new ArrayList();
            OleDbCommand cmdSelect = new OleDbCommand(sb.ToString(), DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ids.Add(dr[fieldID].ToString());
            }
            ds.Dispose();
            ds = null;

            return ids.ToArray();
        }
        /// <summary>
        /// Numeric previous ID with an extra equality filter. The empty-value case falls back to
        /// the filtered maximum.
        /// </summary>
        public static object[] GetPreviousFieldsID(string tableName, string fieldID, object fieldNameValue, string fieldID2, string fieldNameValue2, bool isNumber)
        {
            if (fieldNameValue == null)
                fieldNameValue = "";

            if (fieldNameValue.ToString() == "")
                return new object[] { GetMaxFieldID(tableName, fieldID, fieldID2, fieldNameValue2) };

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT TOP 1 ").Append(" ").Append(fieldID).Append(" FROM ");
            sb.Append(tableName).Append(" WHERE ").Append(fieldID).Append("<");
            sb.Append("").Append(fieldNameValue.ToString()).Append("").Append(" ");
            sb.Append(" AND ").Append(fieldID2).Append(" = '" + AddSingleQuote(fieldNameValue2)+"' ");
            sb.Append(" ORDER BY ").Append(fieldID).Append(" DESC");
            DataSet ds = new DataSet();
            ArrayList ids = new ArrayList();
            OleDbCommand cmdSelect = new OleDbCommand(sb.ToString(), DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ids.Add(dr[fieldID].ToString());
            }
            ds.Dispose();
            ds = null;

            return ids.ToArray();
        }
        /// <summary>
        /// Text previous ID with an extra filter on fieldID2. Both values are quoted.
        /// </summary>
        public static object[] GetPreviousFieldsID(string tableName, string fieldID, object fieldNameValue, string fieldID2, string fieldNameValue2)
        {
            if (fieldNameValue == null)
                fieldNameValue = "";

            if (fieldNameValue.ToString() == "")
                return new object[] { GetMaxFieldID(tableName, fieldID, fieldID2, fieldNameValue2) };

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT TOP 1 ").Append(" ").Append(fieldID).Append(" FROM ");
            sb.Append(tableName).Append(" WHERE ").Append(fieldID).Append("<");
            sb.Append("'").Append(AddSingleQuote(fieldNameValue.ToString())).Append("'").Append(" ");
            sb.Append(" AND ").Append(fieldID2).Append(" = '" + AddSingleQuote(fieldNameValue2)+"'");
            sb.Append("ORDER BY ").Append(fieldID).Append(" DESC");
            DataSet ds = new DataSet();
            ArrayList ids = new ArrayList();
            OleDbCommand cmdSelect = new OleDbCommand(sb.ToString(), DatabaseHelper.DBConnection);
            OleDbDataAdapter apdt = new OleDbDataAdapter(cmdSelect);
            apdt.Fill(ds);
            DatabaseHelper.DBConnection.Close();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ids.Add(dr[fieldID].ToString());
            }
            ds.Dispose();
            ds = null;

            return ids.ToArray();
        }
        /// <summary>
        /// Returns the raw MIN of fieldID, which is DBNull for an empty table, not null. The
        /// navigation wrappers turn that into "".
        /// </summary>
        public static object GetMinFieldID(string tableName, string fieldID)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT MIN(").Append(fieldID).Append(") FROM ").Append(tableName);
            OleDbCommand cmdSelect = new OleDbCommand(sb.ToString(), DatabaseHelper.DBConnection);
            object val = cmdSelect.ExecuteScalar();
            DatabaseHelper.DBConnection.Close();
            return val;
        }
        /// <summary>
        /// Raw MIN of fieldID over rows whose fieldID2 equals the given value. The result is DBNull
        /// when none match.
        /// </summary>
        public static object GetMinFieldID(string tableName, string fieldID, string fieldID2, string fieldNameValue2)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT MIN(").Append(fieldID).Append(") FROM ").Append(tableName);
            sb.Append(" WHERE ").Append(fieldID2).Append(" = '" + AddSingleQuote(fieldNameValue2)+"'");
            OleDbCommand cmdSelect = new OleDbCommand(sb.ToString(), DatabaseHelper.DBConnection);
            object val = cmdSelect.ExecuteScalar();
            DatabaseHelper.DBConnection.Close();
            return val;
        }
        /// <summary>
        /// Returns the raw MAX of fieldID, which is DBNull for an empty table.
        /// </summary>
        public static object GetMaxFieldID(string tableName, string fieldID)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT MAX(").Append(fieldID).Append(") FROM ").Append(tableName);
            OleDbCommand cmdSelect = new OleDbCommand(sb.ToString(), DatabaseHelper.DBConnection);
            object val = cmdSelect.ExecuteScalar();
            DatabaseHelper.DBConnection.Close();
            return val;
        }
        /// <summary>
        /// Raw MAX of fieldID over rows whose fieldID2 equals the given value. The result is DBNull
        /// when none match.
        /// </summary>
        public static object GetMaxFieldID(string tableName, string fieldID, string fieldID2, string fieldNameValue2)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT MAX(").Append(fieldID).Append(") FROM ").Append(tableName);
            sb.Append(" WHERE ").Append(fieldID2).Append(" = '" + AddSingleQuote(fieldNameValue2)+"'");
            OleDbCommand cmdSelect = new OleDbCommand(sb.ToString(), DatabaseHelper.DBConnection);
            object val = cmdSelect.ExecuteScalar();
            DatabaseHelper.DBConnection.Close();
            return val;
        }
        /// <summary>
        /// Copies the database file to fileName, overwriting it if it exists. It returns true
        /// whenever the copy completes; any failure throws.
        /// </summary>
        public static bool BackupDatabaseToDisk(string fileName)
        {
            // Closing first releases this program's cached connection to the file before it is
            // copied.
            DatabaseHelper.DBConnection.Close();
            // The source path comes from the DBPath registry value, which the DBConnection getter
            // writes on first run. If it is absent, ToString throws.
            File.Copy(Application.UserAppDataRegistry.GetValue("DBPath").ToString(), fileName, true);
            return true;
            

        }
        /// <summary>
        /// Writes one item per line to history plus key plus .dat beside the executable, replacing
        /// any earlier file. Any I/O error is swallowed, so history is simply not saved.
        /// </summary>
        public static void SaveHistory(string key, AutoCompleteStringCollection items)
        {
            try
            {
                // The key becomes part of the file name, so different fields keep separate
                // histories. For example, key Payee gives historyPayee.dat.
                StreamWriter str = File.CreateText(Path.GetDirectoryName(Application.ExecutablePath) + "\\history" + key + ".dat");
                for (int i = 0; i < items.Count; i++)
                {
                    str.WriteLine(items[i]);
                }
                str.Close();
            }
            catch
            {
                ;
            }
        }
        /// <summary>
        /// Reads back the lines written by SaveHistory for the same key. A missing or unreadable
        /// file gives an empty array instead of an error.
        /// </summary>
        public static string[] ReadHistory(string key)
        {
            try
            {
                string[] items = File.ReadAllLines(Path.GetDirectoryName(Application.ExecutablePath) + "\\history" + key + ".dat");

                return items;
            }
            catch
            {
                // An empty array lets callers fill an autocomplete list on the first run without
                // special handling.
                return new string[] { };
            }
                 
        }
        public static bool RestoreDatabaseToDiskRemoved(string fileName, string destinationFileName, string databaseName, string userID, string password)
        {
           
            return false;
           
        }
        /// <summary>
        /// The connection cache shared by every method. It is replaced whenever it is found not
        /// Open, and never disposed here.
        /// </summary>
        static OleDbConnection currentDBConnection = null;
        /// <summary>
        /// Moves a version 1 file to version 2 inside one transaction. It changes the cheque number
        /// column type, rescales template measurements, adds the SetupDone column and records
        /// DBVersion 2.
        /// </summary>
        private static void UpgradeDatabase1to2()
        {
            // Makes checknumber a numeric column, which the unquoted numeric comparisons elsewhere
            // rely on. A failure rolls back everything and stops the upgrade after showing the
            // message.
            string strAlterCheque = "Alter table cheque alter column checknumber number";
            // Every layout field is divided by 3.937. For example, a stored DateLeft of 39.37
            // becomes 10, and 100 becomes about 25.4.
            string strUpdateTemplate = @"UPDATE PrintTemplate Set DateLeft=DateLeft/3.937 , DateTop=DateTop/3.937   , DateWidth=DateWidth/3.937    , DateHeight=DateHeight/3.937  ,
                            PayeeLeft=PayeeLeft/3.937 , PayeeTop=PayeeTop/3.937   , PayeeWidth=PayeeWidth/3.937    , PayeeHeight=PayeeHeight/3.937,
                            AmountLeft=AmountLeft/3.937 , AmountTop=AmountTop/3.937   , AmountWidth=AmountWidth/3.937    , AmountHeight=AmountHeight/3.937,
                            Aword1Left=Aword1Left/3.937 , Aword1Top=Aword1Top/3.937   ,Aword1Width=Aword1Width/3.937    ,Aword1Height=Aword1Height/3.937,
                            Aword2Left=Aword2Left/3.937 , Aword2Top=Aword2Top/3.937   ,Aword2Width=Aword2Width/3.937    ,Aword2Height=Aword2Height/3.937,
                            StampLeft=StampLeft/3.937 , StampTop=StampTop/3.937   ,StampWidth=StampWidth/3.937    ,StampHeight=StampHeight/3.937,
                            Stamp2Left=Stamp2Left/3.937 , Stamp2Top=Stamp2Top/3.937   ,Stamp2Width=Stamp2Width/3.937    ,Stamp2Height=Stamp2Height/3.937,
                            TopMargin=TopMargin/3.937 , LeftMargin=LeftMargin/3.937";
            // Adds the flag that IsSetupDone and SetSetupDone read and write.
            string strAlterCompany = "Alter table Company Add column SetupDone Bit";
            string strUpdateDBVersion = "UPDATE [Company] Set [DBVersion] ='2' WHERE CompanyID='1'";
            OleDbConnection cnn =  DatabaseHelper.DBConnection ;
            OleDbTransaction transaction = cnn.BeginTransaction();
            OleDbCommand cmd = new OleDbCommand(strAlterCheque, cnn, transaction);
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                MessageBox.Show(ex.Message);
                return;
            }
            cmd = new OleDbCommand(strUpdateTemplate, cnn, transaction);
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                MessageBox.Show(ex.Message); 
                return;
            }
            // Errors from adding the column are ignored, so the version is still raised to 2 even
            // if SetupDone could not be added.
            cmd = new OleDbCommand(strAlterCompany, cnn, transaction);
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
                
            }

            // Writing the version and committing happen together. If either fails, the whole
            // upgrade rolls back and the file stays at version 1.
            cmd = new OleDbCommand(strUpdateDBVersion, cnn, transaction);
            try
            {
                cmd.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                MessageBox.Show(ex.Message); 
            }
            cnn.Close();
        }

    }
}
