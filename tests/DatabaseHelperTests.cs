/*
 * Runs DatabaseHelper against a database file that FreshDatabase makes anew for each test and
 * whose path it returns. The tests cover login and passwords, the upgrade from version 1, adding,
 * updating, reading and deleting each entity, cheque numbering, search, reports, record
 * navigation, code lookups, history files and backup. Several tests point the DBPath registry
 * value at another file and close DBConnection, after which the next call works on that file.
 * Direct SQL goes through the OleDb assembly under the app alias. Message boxes are answered
 * through Answering, which returns their captions.
 */
extern alias app;
using System;
using System.Data;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ChequebookManager;
using Xunit;
using static TestSupport;

public class DatabaseHelperTests
{
    [Fact]
    public void TheDatabaseIsTheFileThatDBPathNames()
    {
        // first keeps the first database's path; the password set there is unknown to the second
        // fresh database.
        string first = FreshDatabase();
        Assert.Equal(ConnectionState.Open, DatabaseHelper.DBConnection.State);
        DatabaseHelper.SetPassword("first");
        FreshDatabase();
        Assert.False(DatabaseHelper.IsCorrectPassword("first"));

        // Pointing DBPath back at the first file and closing the connection makes the next call
        // open that file, where the password set earlier still holds.
        Application.UserAppDataRegistry.SetValue("DBPath", first);
        DatabaseHelper.DBConnection.Close();
        Assert.True(DatabaseHelper.IsCorrectPassword("first"));
    }

    [Fact]
    public void AnotherUserWithoutDBPathOpensTheDataFileAlreadyBesideTheProgram()
    {
        // The data folder beside the executable holds a copy of a fresh database. With DBPath
        // cleared, login must find that copy and show no box.
        string data = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "data", "mmschequebookmgr.mdb");
        Directory.CreateDirectory(Path.GetDirectoryName(data));
        File.Copy(FreshDatabase(), data, true);
        Application.UserAppDataRegistry.SetValue("DBPath", "");
        try
        {
            Assert.Empty(Answering(DialogResult.OK, () => Assert.True(DatabaseHelper.Login(""))));
        }
        finally
        {
            // A fresh database is made again before the copy is deleted, so the tests that follow
            // do not start from the file beside the program.
            FreshDatabase();
            File.Delete(data);
        }
    }

    [Fact]
    public void AMissingDatabaseFileShowsAnErrorAndLoginFails()
    {
        // The file FreshDatabase just made is deleted, so the database path names a missing file;
        // login returns false and shows exactly one box, captioned Error.
        File.Delete(FreshDatabase());
        var boxes = Answering(DialogResult.OK, () => Assert.False(DatabaseHelper.Login("")));
        Assert.Equal(new[] { "Error" }, boxes);
    }

    [Fact]
    public void LoginPassesWithTheCompanyPasswordAndDeniesAnother()
    {
        FreshDatabase();
        // Only the fresh database's own password is accepted; guess is refused with a single
        // Access Denied box and a false result.
        Assert.True(DatabaseHelper.Login(""));
        var boxes = Answering(DialogResult.OK, () => Assert.False(DatabaseHelper.Login("guess")));
        Assert.Equal(new[] { "Access Denied" }, boxes);
    }

    [Fact]
    public void SetPasswordChangesThePassword()
    {
        FreshDatabase();
        // A password with an apostrophe is stored and then matched exactly, and the earlier
        // password stops working.
        Assert.True(DatabaseHelper.SetPassword("o'neil"));
        Assert.True(DatabaseHelper.IsCorrectPassword("o'neil"));
        Assert.False(DatabaseHelper.IsCorrectPassword(""));
    }

    [Fact]
    public void SetupIsDoneOnceSet()
    {
        FreshDatabase();
        // A fresh database starts with setup not done; SetSetupDone returns true and the flag then
        // reads true.
        Assert.False(DatabaseHelper.IsSetupDone());
        Assert.True(DatabaseHelper.SetSetupDone());
        Assert.True(DatabaseHelper.IsSetupDone());
    }
}

public class DatabaseJobTests
{
    /// <summary>
    /// A fixed first day of a month, so the report date windows below have known bounds.
    /// </summary>
    private static readonly DateTime March = new DateTime(2026, 3, 1);

    [Fact]
    public void UpgradeTurnsAVersion1DatabaseIntoVersion2AndLeavesVersion2AsItIs()
    {
        FreshDatabase();
        Checkbook("CB", "Main", "Current", 1, 100);
        Template("T1", "Old", 39); // 9.906 mm, in version 1's units of 3.937 a millimetre
        var connection = DatabaseHelper.DBConnection;
        // Version 1 is rebuilt by hand: cheque numbers become text, the SetupDone column is
        // dropped, and DBVersion is set to 1.
        foreach (string sql in new[] { "ALTER TABLE Cheque ALTER COLUMN CheckNumber TEXT(50)",
            "ALTER TABLE Company DROP COLUMN SetupDone", "UPDATE Company SET DBVersion = @version" })
        {
            var command = new app::System.Data.OleDb.OleDbCommand(sql, connection);
            command.Parameters.Add("@version", 1);
            command.ExecuteNonQuery();
        }
        connection.Close();
        Cheque(9, "CB", "P1", 1, "Issued", March);
        Cheque(10, "CB", "P1", 1, "Issued", March);
        Assert.Equal(10, DatabaseHelper.GetNextCheckNumber("CB")); // text numbers: '9' sorts after '10'

        // The upgrade makes cheque numbers numeric, so 10 now sorts after 9 and the next number is
        // 11. Margins are divided by 3.937 and rounded. DBVersion becomes 2, and SetupDone comes
        // back as not done.
        DatabaseHelper.UpgradeDatabase();
        Assert.Equal(11, DatabaseHelper.GetNextCheckNumber("CB"));
        Assert.Equal(10, Convert.ToInt32(DatabaseHelper.GetTemplateByID("T1").Tables[0].Rows[0]["TopMargin"])); // rounded, as Jet does
        Assert.Equal(2, DatabaseHelper.GetCompanyByID("1").Tables[0].Rows[0]["DBVersion"]);
        Assert.False(DatabaseHelper.IsSetupDone());

        // A second upgrade finds version 2 and converts nothing. DateLeft still reads 10, where a
        // further division would give 10 ÷ 3.937 = 2.54, rounded to 3.
        DatabaseHelper.UpgradeDatabase();
        Assert.Equal(10, Convert.ToInt32(DatabaseHelper.GetTemplateByID("T1").Tables[0].Rows[0]["DateLeft"]));
    }

    [Fact]
    public void CompanyDetailsAreReadAndUpdated()
    {
        FreshDatabase();
        // A fresh company row names the currency Dollars and its change Cents.
        Assert.Equal("Dollars", DatabaseHelper.GetCurrencyName());
        Assert.Equal("Cents", DatabaseHelper.GetCurrencyChangeName());
        DataSet company = DatabaseHelper.GetCompanyByID("1");
        DataRow row = company.Tables[0].Rows[0];
        row["CompanyName"] = "Acme's";
        row["PrintVoucher"] = true;
        row["VoucherPrintTopMargin"] = 12;
        row["VoucherPrintHeader"] = true;
        // The same DataSet goes to both update calls; the currency, the next voucher number and
        // the header image each have their own call. Everything is then read back through separate
        // getters and a new GetCompanyByID.
        Assert.True(DatabaseHelper.UpdateCompany(company));
        Assert.True(DatabaseHelper.UpdateVoucherPrintDetails(company));
        Assert.True(DatabaseHelper.UpdateCurrency("Rupee", "Paisa"));
        Assert.True(DatabaseHelper.UpdateNextVoucherNumber(7));
        DatabaseHelper.SaveCompanyHeader(new Bitmap(4, 4));

        Assert.Equal("Acme's", DatabaseHelper.GetCompanyName());
        Assert.Equal("Rupee", DatabaseHelper.GetCurrencyName());
        Assert.Equal("Paisa", DatabaseHelper.GetCurrencyChangeName());
        Assert.Equal(7, DatabaseHelper.GetNextVoucherNumber());
        DataRow saved = DatabaseHelper.GetCompanyByID("1").Tables[0].Rows[0];
        Assert.True((bool)saved["PrintVoucher"]);
        Assert.True((bool)saved["VoucherPrintHeader"]);
        Assert.Equal(12, saved["VoucherPrintTopMargin"]);
        // HeaderImage is stored as bytes that must decode back into an image.
        Assert.NotNull(Image.FromStream(new MemoryStream((byte[])saved["HeaderImage"])));
    }

    [Fact]
    public void AccountsAreAddedUpdatedReadAndDeleted()
    {
        FreshDatabase();
        // GetAccountByID with an empty ID serves as a DataSet with the account columns, and NewRow
        // puts a new row in it for the save.
        DataRow account = NewRow(DatabaseHelper.GetAccountByID(""));
        account["AccountName"] = "Current";
        account["Bank"] = "City";
        account["TemplateID"] = "T1";
        // Both calls take the row's DataSet; the account's name is its ID, as
        // GetAccountByID("Current") shows.
        Assert.True(DatabaseHelper.SaveNewAccount(account.Table.DataSet));
        account["Bank"] = "Town";
        Assert.True(DatabaseHelper.UpdateAccount(account.Table.DataSet));

        Assert.Equal("Town", DatabaseHelper.GetAccountByID("Current").Tables[0].Rows[0]["Bank"]);
        Assert.Equal("T1", DatabaseHelper.GetAccountTemplateByID("Current"));
        // An account that does not exist gives an empty template ID rather than an error.
        Assert.Equal("", DatabaseHelper.GetAccountTemplateByID("Savings"));
        Assert.Single(DatabaseHelper.GetAccountListCombo().Tables[0].Rows);
        Assert.True(DatabaseHelper.DeleteAccount("Current"));
        Assert.Empty(DatabaseHelper.GetAccountListCombo().Tables[0].Rows);
    }

    [Fact]
    public void ChequebooksAreAddedUnderAFreeCodeUpdatedReadAndDeleted()
    {
        FreshDatabase();
        Checkbook("1", "Main", "Current", 100, 199);
        // Code 1 is already taken, so the second chequebook is saved under the next free code, 2.
        DataRow spare = Checkbook("1", "Spare", "Current", 200, 299);
        Assert.Equal("2", spare["CheckbookID"]);
        spare["CheckbookName"] = "Reserve";
        spare["Closed"] = true;
        Assert.True(DatabaseHelper.UpdateCheckbook(spare.Table.DataSet));

        DataRow read = DatabaseHelper.GetCheckbookByID("2").Tables[0].Rows[0];
        Assert.Equal("Reserve", read["CheckbookName"]);
        Assert.True((bool)read["Closed"]);
        Assert.Equal(200, read["StartNumber"]);
        Assert.Equal(2, DatabaseHelper.GetCheckbookListCombo().Tables[0].Rows.Count);
        Assert.True(DatabaseHelper.DeleteCheckbook("1"));
        // After chequebook 1 is deleted, the list holds only the renamed one, under the column
        // caption Chequebook Name.
        Assert.Equal("Reserve", DatabaseHelper.GetCheckbookList().Tables[0].Rows[0]["Chequebook Name"]);
        Assert.Single(DatabaseHelper.GetCheckbookList().Tables[0].Rows);

        // An insert that breaks a unique index fails and leaves no transaction open for the next one.
        new app::System.Data.OleDb.OleDbCommand("CREATE UNIQUE INDEX UniqueName ON Checkbook (CheckbookName)", DatabaseHelper.DBConnection).ExecuteNonQuery();
        // The duplicate name breaks the new unique index, so this save throws. The next save must
        // still succeed, and closing the connection before reading it back shows that it was
        // committed.
        Assert.ThrowsAny<Exception>(() => Checkbook("3", "Reserve", "Current", 300, 399));
        Checkbook("3", "Third", "Current", 300, 399);
        DatabaseHelper.DBConnection.Close();
        Assert.Equal("Third", DatabaseHelper.GetCheckbookByID("3").Tables[0].Rows[0]["CheckbookName"]);
    }

    [Fact]
    public void ChequeNumbersFollowTheChequebook()
    {
        FreshDatabase();
        Checkbook("CB", "Main", "Current", 100, 199);
        // With no cheques, the next number is the chequebook's start, 100; after cheque 100 is
        // saved it is 101.
        Assert.Equal(100, DatabaseHelper.GetNextCheckNumber("CB"));
        Assert.False(DatabaseHelper.IsCheckNumberInUse("CB", 100));
        Cheque(100, "CB", "P1", 5, "Issued", March);
        Assert.True(DatabaseHelper.IsCheckNumberInUse("CB", 100));
        Assert.Equal(101, DatabaseHelper.GetNextCheckNumber("CB"));

        // The range includes both ends, 100 and 199, and excludes 99 and 200 just outside them.
        Assert.True(DatabaseHelper.IsCheckNumberInRange("CB", 100));
        Assert.True(DatabaseHelper.IsCheckNumberInRange("CB", 199));
        Assert.False(DatabaseHelper.IsCheckNumberInRange("CB", 99));
        Assert.False(DatabaseHelper.IsCheckNumberInRange("CB", 200));
    }

    [Fact]
    public void ExpensesAreAddedUnderAFreeCodeUpdatedReadAndDeleted()
    {
        FreshDatabase();
        foreach (string name in new[] { "Rent", "Fuel" })
        {
            DataRow expense = NewRow(DatabaseHelper.GetExpenseByID(""));
            // Both expenses ask for code 1; the second is saved under 2, the next free code.
            expense["ExpenseID"] = "1";
            expense["ExpenseName"] = name;
            Assert.True(DatabaseHelper.SaveNewExpense(expense.Table.DataSet));
        }
        DataSet fuel = DatabaseHelper.GetExpenseByID("2");
        Assert.Equal("Fuel", fuel.Tables[0].Rows[0]["ExpenseName"]);
        fuel.Tables[0].Rows[0]["ExpenseName"] = "Petrol";
        Assert.True(DatabaseHelper.UpdateExpense(fuel));

        Assert.Equal("Petrol", DatabaseHelper.GetExpenseByID("2").Tables[0].Rows[0]["ExpenseName"]);
        Assert.True(DatabaseHelper.DeleteExpense("1"));
        Assert.Single(DatabaseHelper.GetExpenseListCombo().Tables[0].Rows);
        Assert.Equal("Petrol", DatabaseHelper.GetExpenseList().Tables[0].Rows[0]["Expense Name"]);
    }

    [Fact]
    public void PayeesAreAddedUnderAFreeCodeUpdatedReadAndDeleted()
    {
        FreshDatabase();
        Payee("1", "Smith");
        DataRow jones = Payee("1", "Jones");
        Assert.Equal("2", jones["PayeeID"]);
        jones["Phone"] = "555";
        Assert.True(DatabaseHelper.UpdatePayee(jones.Table.DataSet));

        Assert.Equal("555", DatabaseHelper.GetPayeeTelByID("2"));
        Assert.Equal("", DatabaseHelper.GetPayeeTelByID("9"));
        Assert.Equal("Jones", DatabaseHelper.GetPayeeByID("2").Tables[0].Rows[0]["PayeeName"]);
        Assert.True(DatabaseHelper.DeletePayee("1"));
        Assert.Single(DatabaseHelper.GetPayeeListCombo().Tables[0].Rows);
        Assert.Equal("Jones", DatabaseHelper.GetPayeeList().Tables[0].Rows[0]["Name on Cheque"]);
    }

    [Fact]
    public void ChequesAreAddedUpdatedReadAndDeleted()
    {
        FreshDatabase();
        Template("T1", "Standard", 10);
        DataRow book = Checkbook("CB", "Main", "Current", 100, 199);
        book["TemplateID"] = "T1";
        DatabaseHelper.UpdateCheckbook(book.Table.DataSet);
        DataRow cheque = Cheque(100, "CB", "P1", 250.5m, "Issued", March);
        // Saving cheque 100 moves the chequebook's NextNumber on to 101.
        Assert.Equal(101, DatabaseHelper.GetCheckbookByID("CB").Tables[0].Rows[0]["NextNumber"]);
        cheque["Being"] = "Rent";
        Assert.True(DatabaseHelper.UpdateCheck(cheque.Table.DataSet));

        DataRow read = DatabaseHelper.GetCheckByID("CB", "100").Tables[0].Rows[0];
        Assert.Equal("Rent", read["Being"]);
        Assert.Equal(250.5m, read["Amount"]);
        Assert.Equal(March, read["IssueDate"]);
        // With a chequebook and a number, both must match; with a number alone, the cheque is
        // found in any chequebook.
        Assert.Empty(DatabaseHelper.GetCheckByID("XX", "100").Tables[0].Rows);
        Assert.Single(DatabaseHelper.GetCheckByID("100").Tables[0].Rows);
        Assert.Equal("Main", DatabaseHelper.GetCheckList().Tables[0].Rows[0]["Chequebook"]);
        Assert.Equal("Standard", DatabaseHelper.GetTemplateByCheckID("CB").Tables[0].Rows[0]["TemplateName"]);
        Assert.Equal(1, DatabaseHelper.GetChecksCount());
        Assert.True(DatabaseHelper.DeleteCheck("100", "CB"));
        Assert.Equal(0, DatabaseHelper.GetChecksCount());

        // A cheque whose chequebook is missing is rolled back.
        DataRow stray = NewRow(DatabaseHelper.GetCheckByID("0"));
        stray["CheckNumber"] = 5;
        stray["CheckbookID"] = "XX";
        // A cheque with an unknown chequebook makes SaveNewCheck return false rather than throw,
        // and the count staying 0 shows nothing was written.
        Assert.False(DatabaseHelper.SaveNewCheck(stray.Table.DataSet));
        Assert.Equal(0, DatabaseHelper.GetChecksCount());
    }

    [Fact]
    public void TemplatesAreAddedUnderAFreeCodeUpdatedReadAndDeleted()
    {
        FreshDatabase();
        Template("1", "Wide", 10);
        DataRow narrow = Template("1", "Narrow", 20);
        // Code 1 is taken, so the second template is saved under 2.
        Assert.Equal("2", narrow["TemplateID"]);
        narrow["DateLeft"] = 33;
        narrow["DateFontBold"] = true;
        Assert.True(DatabaseHelper.UpdateTemplate(narrow.Table.DataSet));

        DataRow read = DatabaseHelper.GetTemplateByID("2").Tables[0].Rows[0];
        Assert.Equal(33, read["DateLeft"]);
        Assert.True((bool)read["DateFontBold"]);
        Assert.True(DatabaseHelper.DeleteTemplate("1"));
        Assert.Single(DatabaseHelper.GetTemplateListCombo().Tables[0].Rows);
        Assert.Equal("Narrow", DatabaseHelper.GetPrintTemplateList().Tables[0].Rows[0]["Template Name"]);
    }

    [Fact]
    public void SearchFindsAChequeByNumberAndByText()
    {
        FreshDatabase();
        Checkbook("CB", "Main", "Current", 100, 199);
        Cheque(100, "CB", "Smith", 5, "Issued", March);
        DataRow rent = Cheque(101, "CB", "Jones", 5, "Issued", March);
        rent["Being"] = "Office rent";
        rent["Note2"] = "paid late";
        DatabaseHelper.UpdateCheck(rent.Table.DataSet);

        Assert.Equal(100, DatabaseHelper.SearchChecks("100").Tables[0].Rows[0]["Cheuqe#"]);
        // Search ignores case and matches the payee given to Cheque, the Being text and Note2, as
        // well as the cheque number.
        Assert.Equal(100, DatabaseHelper.SearchChecks("smith").Tables[0].Rows[0]["Cheuqe#"]);
        Assert.Equal(101, DatabaseHelper.SearchChecks("RENT").Tables[0].Rows[0]["Cheuqe#"]);
        Assert.Equal(101, DatabaseHelper.SearchChecks("late").Tables[0].Rows[0]["Cheuqe#"]);
        Assert.Equal(2, DatabaseHelper.SearchChecks("Ltd").Tables[0].Rows.Count);
        Assert.Empty(DatabaseHelper.SearchChecks("nothing").Tables[0].Rows);
    }

    [Fact]
    public void ReportsFilterChequesAndSumExpensesWithinTheDates()
    {
        FreshDatabase();
        Checkbook("CB1", "Main", "Current", 100, 199);
        Checkbook("CB2", "Other", "Savings", 200, 299);
        // Cheque 101 is dated 9 days after the first and 102 a month after it. Only cheque 100 is
        // PDC, and 200 is the only one in the Savings chequebook.
        Cheque(100, "CB1", "P1", 100, "PDC", March, "E1");
        Cheque(101, "CB1", "P2", 50, "Issued", March.AddDays(9), "E1");
        Cheque(102, "CB1", "P1", 70, "Issued", March.AddMonths(1), "E1");
        Cheque(200, "CB2", "P1", 30, "Issued", March, "E2");

        Assert.Equal(100, DatabaseHelper.GetPDCChecksReport().Tables[0].Rows.Cast<DataRow>().Single()["Cheuqe#"]);
        Assert.Equal(4, DatabaseHelper.GetChecksReport("", "", "").Tables[0].Rows.Count);
        // Each filter narrows the list: all four cheques, then 3 in Current, then 2 of those paid
        // to P1, then 1 of those Issued.
        Assert.Equal(3, DatabaseHelper.GetChecksReport("Current", "", "").Tables[0].Rows.Count);
        Assert.Equal(2, DatabaseHelper.GetChecksReport("Current", "P1", "").Tables[0].Rows.Count);
        Assert.Equal(102, DatabaseHelper.GetChecksReport("Current", "P1", "Issued").Tables[0].Rows.Cast<DataRow>().Single()["Cheuqe#"]);

        DataSet expenses = DatabaseHelper.GetExpenseReport("E1", March, March.AddDays(10));
        Assert.Empty(expenses.Tables[0].Rows); // no expense named E1 yet
        DataRow expense = NewRow(DatabaseHelper.GetExpenseByID(""));
        expense["ExpenseID"] = "E1";
        expense["ExpenseName"] = "Rent";
        DatabaseHelper.SaveNewExpense(expense.Table.DataSet);
        // Only E1 cheques within the 10 days are summed: 100 + 50 = 150. Cheque 102 falls outside
        // the window, and 200 belongs to E2, which has no expense row.
        DataRow rent = DatabaseHelper.GetExpenseReport("", March, March.AddDays(10)).Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal("Rent", rent["ExpenseName"]);
        Assert.Equal(150m, Convert.ToDecimal(rent["Amount"]));
    }

    [Fact]
    public void NavigationMovesThroughTextAndNumericKeysWithinASecondField()
    {
        FreshDatabase();
        // Payees are added as B, A, C, so the order comes from the ID and not from insertion: A is
        // first and C last, and there is no ID after C.
        foreach (string id in new[] { "B", "A", "C" })
            Payee(id, "Payee " + id);
        Assert.Equal("A", DatabaseHelper.GetFirstID("Payee", "PayeeID"));
        Assert.Equal("B", DatabaseHelper.GetNextID("Payee", "PayeeID", "A"));
        Assert.Equal("A", DatabaseHelper.GetPreviousID("Payee", "PayeeID", "B"));
        Assert.Equal("C", DatabaseHelper.GetLastID("Payee", "PayeeID"));
        Assert.Equal("", DatabaseHelper.GetNextID("Payee", "PayeeID", "C"));

        Checkbook("CB1", "Main", "Current", 1, 99);
        Checkbook("CB2", "Other", "Savings", 1, 99);
        foreach (int number in new[] { 9, 10 })
            Cheque(number, "CB1", "P1", 1, "Issued", March);
        foreach (int number in new[] { 3, 20 })
            Cheque(number, "CB2", "P1", 1, "Issued", March);
        // The final true compares numerically, so 10 follows 9, whereas as text "10" would come
        // before "9".
        Assert.Equal("10", DatabaseHelper.GetNextID("Cheque", "CheckNumber", "9", true));
        Assert.Equal("9", DatabaseHelper.GetPreviousID("Cheque", "CheckNumber", "10", true));
        // With a second field, moving stays inside that chequebook. From an empty start, next
        // gives its first cheque and previous gives its last.
        Assert.Equal("9", DatabaseHelper.GetNextID("Cheque", "CheckNumber", "", "CheckbookID", "CB1", true));
        Assert.Equal("20", DatabaseHelper.GetNextID("Cheque", "CheckNumber", "3", "CheckbookID", "CB2", true));
        Assert.Equal("10", DatabaseHelper.GetPreviousID("Cheque", "CheckNumber", "", "CheckbookID", "CB1", true));
        Assert.Equal("9", DatabaseHelper.GetPreviousID("Cheque", "CheckNumber", "10", "CheckbookID", "CB1", true));
        Assert.Equal("3", DatabaseHelper.GetFirstID("Cheque", "CheckNumber", "CheckbookID", "CB2"));
        Assert.Equal("10", DatabaseHelper.GetLastID("Cheque", "CheckNumber", "CheckbookID", "CB1"));
        // Chequebooks use text IDs and are limited by account, so each account here finds only its
        // own chequebook.
        Assert.Equal("CB2", DatabaseHelper.GetNextID("Checkbook", "CheckbookID", "", "AccountID", "Savings"));
        Assert.Equal("CB1", DatabaseHelper.GetPreviousID("Checkbook", "CheckbookID", "", "AccountID", "Current"));
    }

    [Fact]
    public void LookUpsFindIDsValuesAndTheNextFreeCode()
    {
        FreshDatabase();
        // With no payees the next code is 1. With 1 and 3 taken it is 4, one past the highest, and
        // the gap at 2 is not reused.
        Assert.Equal("1", DatabaseHelper.GetNextCode("Payee", "PayeeID"));
        Payee("1", "O'Brien");
        Payee("3", "Smith");
        // A name with an apostrophe is still found; an unknown name gives an empty ID.
        Assert.Equal("1", DatabaseHelper.GetIDByName("Payee", "PayeeID", "PayeeName", "O'Brien"));
        Assert.Equal("", DatabaseHelper.GetIDByName("Payee", "PayeeID", "PayeeName", "Nobody"));
        Assert.True(DatabaseHelper.ExistFieldValue("Payee", "PayeeName", "Smith"));
        Assert.False(DatabaseHelper.ExistFieldValue("Payee", "PayeeName", "Nobody"));
        Assert.Equal("4", DatabaseHelper.GetNextCode("Payee", "PayeeID"));
    }

    [Fact]
    public void HistoryIsSavedAndReadBack()
    {
        // A random key gives this test a history file of its own, which the finally deletes from
        // beside the executable, where the history is saved.
        string key = Guid.NewGuid().ToString("N");
        AutoCompleteStringCollection items = new AutoCompleteStringCollection();
        items.AddRange(new[] { "Smith", "Jones" });
        DatabaseHelper.SaveHistory(key, items);
        try
        {
            Assert.Equal(new[] { "Smith", "Jones" }, DatabaseHelper.ReadHistory(key));
            // A key that was never saved reads back as an empty list rather than failing.
            Assert.Empty(DatabaseHelper.ReadHistory(key + "never"));
        }
        finally
        {
            File.Delete(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "history" + key + ".dat"));
        }
    }

    [Fact]
    public void BackupCopiesTheDatabase()
    {
        FreshDatabase();
        Payee("1", "Smith");
        // The backup goes to a new temp file. Pointing DBPath at it and closing the connection
        // makes the next call read the backup, which still holds the payee saved before.
        string backup = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bak");
        Assert.True(DatabaseHelper.BackupDatabaseToDisk(backup));
        Assert.True(File.Exists(backup));

        Application.UserAppDataRegistry.SetValue("DBPath", backup);
        DatabaseHelper.DBConnection.Close();
        Assert.Equal("Smith", DatabaseHelper.GetPayeeList().Tables[0].Rows.Cast<DataRow>().Single()["Payee Name"]);
    }
}
