/*
 * Test helpers that give each test its own copy of the schema database and fill it with rows.
 * FreshDatabase copies the schema file to a temporary path and points the DBPath setting at it.
 * The row builders take their columns from a data set DatabaseHelper returns, set the named
 * fields, save the row and assert that the save succeeded. Answering lets code that shows modal
 * boxes run with no user present. FreshDatabase must run before the builders in each test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using ChequebookManager;
using Xunit;

// DatabaseHelper and the combos keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSupport
{
    /// <summary>Points the program's own setting, DBPath, at a fresh copy of dbschem.mdb.</summary>
    public static string FreshDatabase()
    {
        // A new GUID on each call gives every test its own file, so rows saved in one test never
        // appear in another.
        string path = Path.Combine(Path.GetTempPath(), "chq-" + Guid.NewGuid().ToString("N") + ".mdb");
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dbschem.mdb"), path);
        Application.UserAppDataRegistry.SetValue("DBPath", path);
        // Closes a connection still open on the previous database, so the next call opens this one.
        DatabaseHelper.DBConnection.Close();
        return path;
    }

    /// <summary>Runs the action, answering each modal box it shows with the result; gives the boxes' captions.</summary>
    public static List<string> Answering(DialogResult result, Action action)
    {
        List<string> captions = new List<string>();
        // A Windows Forms timer ticks on this thread's message loop, which a modal box keeps
        // pumping while the action waits in it, so the tick can answer boxes the action itself
        // opened.
        Timer timer = new Timer();
        timer.Interval = 100;
        timer.Tick += delegate
        {
            // The forms are copied into a list first, because setting DialogResult closes a modal
            // form and so changes Application.OpenForms during the loop.
            foreach (Form form in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
            {
                // A box that already has a result is skipped, so its caption is recorded only once
                // even if it is still open on the next tick.
                if (form.Modal && form.DialogResult == DialogResult.None)
                {
                    captions.Add(form.Text);
                    form.DialogResult = result;
                }
            }
        };
        timer.Start();
        try
        {
            action();
        }
        finally
        {
            // Disposed even when the action throws, so no box shown later is answered.
            timer.Dispose();
        }
        return captions;
    }

    /// <summary>A row in the table's own columns, every value empty, zero or No, added to the data set.</summary>
    public static DataRow NewRow(DataSet empty)
    {
        DataTable table = empty.Tables[0];
        DataRow row = table.NewRow();
        foreach (DataColumn column in table.Columns)
        {
            // Byte-array columns are left null. ChangeType turns 0 into the column's zero, or into
            // false for a Boolean column.
            if (column.DataType == typeof(string))
                row[column] = "";
            else if (column.DataType == typeof(DateTime))
                row[column] = DateTime.Today;
            else if (column.DataType != typeof(byte[]))
                row[column] = Convert.ChangeType(0, column.DataType);
        }
        table.Rows.Add(row);
        return row;
    }

    public static DataRow Checkbook(string id, string name, string account, int start, int end)
    {
        DataRow row = NewRow(DatabaseHelper.GetCheckbookByID(""));
        row["CheckbookID"] = id;
        row["CheckbookName"] = name;
        row["AccountID"] = account;
        row["StartNumber"] = start;
        row["EndNumber"] = end;
        Assert.True(DatabaseHelper.SaveNewCheckbook(row.Table.DataSet));
        return row;
    }

    public static DataRow Payee(string id, string name)
    {
        DataRow row = NewRow(DatabaseHelper.GetPayeeByID(""));
        row["PayeeID"] = id;
        row["PayeeName"] = name;
        row["NameOnCheck"] = name;
        Assert.True(DatabaseHelper.SaveNewPayee(row.Table.DataSet));
        return row;
    }

    public static DataRow Cheque(int number, string checkbookID, string payeeID, decimal amount, string status, DateTime issued, string expenseID = "")
    {
        DataRow row = NewRow(DatabaseHelper.GetCheckByID("0"));
        row["CheckNumber"] = number;
        row["CheckbookID"] = checkbookID;
        row["PayeeID"] = payeeID;
        // The pay-to text comes from the payee id: for example, "P1" gives "P1 Ltd".
        row["CheckPayTo"] = payeeID + " Ltd";
        row["Amount"] = amount;
        row["Status"] = status;
        row["IssueDate"] = issued;
        row["ExpenseID"] = expenseID;
        Assert.True(DatabaseHelper.SaveNewCheck(row.Table.DataSet));
        return row;
    }

    public static DataRow Template(string id, string name, int measure)
    {
        DataRow row = NewRow(DatabaseHelper.GetTemplateByID(""));
        row["TemplateID"] = id;
        row["TemplateName"] = name;
        // Every Int32 column gets the same measure, so all of the template's integer values are
        // equal.
        foreach (DataColumn column in row.Table.Columns)
        {
            if (column.DataType == typeof(int))
                row[column] = measure;
        }
        Assert.True(DatabaseHelper.SaveNewTemplate(row.Table.DataSet));
        return row;
    }
}
