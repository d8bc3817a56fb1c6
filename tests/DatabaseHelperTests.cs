using System;
using System.Data;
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
        string first = FreshDatabase();
        Assert.Equal(ConnectionState.Open, DatabaseHelper.DBConnection.State);
        DatabaseHelper.SetPassword("first");
        FreshDatabase();
        Assert.False(DatabaseHelper.IsCorrectPassword("first"));

        Application.UserAppDataRegistry.SetValue("DBPath", first);
        DatabaseHelper.DBConnection.Close();
        Assert.True(DatabaseHelper.IsCorrectPassword("first"));
    }

    [Fact]
    public void AMissingDatabaseFileShowsAnErrorAndLoginFails()
    {
        File.Delete(FreshDatabase());
        var boxes = AnswerBoxes(DialogResult.OK);
        Assert.False(DatabaseHelper.Login(""));
        Assert.Equal("Error", boxes[0]);
    }

    [Fact]
    public void LoginPassesWithTheCompanyPasswordAndDeniesAnother()
    {
        FreshDatabase();
        Assert.True(DatabaseHelper.Login(""));
        var boxes = AnswerBoxes(DialogResult.OK);
        Assert.False(DatabaseHelper.Login("guess"));
        Assert.Equal("Access Denied", boxes[0]);
    }

    [Fact]
    public void SetPasswordChangesThePassword()
    {
        FreshDatabase();
        Assert.True(DatabaseHelper.SetPassword("o'neil"));
        Assert.True(DatabaseHelper.IsCorrectPassword("o'neil"));
        Assert.False(DatabaseHelper.IsCorrectPassword(""));
    }

    [Fact]
    public void SetupIsDoneOnceSet()
    {
        FreshDatabase();
        Assert.False(DatabaseHelper.IsSetupDone());
        Assert.True(DatabaseHelper.SetSetupDone());
        Assert.True(DatabaseHelper.IsSetupDone());
    }
}
