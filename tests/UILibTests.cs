/*
 * Tests for UILib's static helpers: amounts spelled in words with the configured currency words,
 * SQL date text, millimetre and pixel conversion, the trial state and use count, and the machine's
 * name and address. Some checks are repeated under a comma-decimal culture to show that the result
 * does not follow the thread's culture.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Globalization;
using System.Threading;
using System.Text.RegularExpressions;
using Xunit;
using ChequebookManager;

public class UILibTests
{
    private static string Words(decimal amount)
    {
        // Runs of spaces are collapsed to one, so the expected text does not depend on how many
        // spaces join the words.
        return Regex.Replace(UILib.GetAmountInWords(amount), " +", " ");
    }

    [Fact]
    public void AmountInWordsSpellsTheWholePartAndTheCents()
    {
        Assert.Equal("***Three Hundred Fifteen Dollar And Zero Cent Only***", Words(315m));
        Assert.Equal("*** One Thousand Two Hundred Thirty Four Dollar And Fifty Cent Only***", Words(1234.5m));
        Assert.Equal("***Zero Dollar And Seven Cent Only***", Words(0.07m));
        Assert.Equal("*** Two Thousand Dollar And Zero Cent Only***", Words(2000m));
        Assert.Equal("*** One Million Two Hundred Thirty Four Thousand Five Hundred Sixty Seven Dollar And Eighty Nine Cent Only***", Words(1234567.89m));
        // 12.345 has three decimal places, and the expected text shows the cents rounded to Thirty
        // Five.
        Assert.Equal("*** Twelve Dollar And Thirty Five Cent Only***", Words(12.345m));
        InCommaCulture(() => Assert.Equal("*** Twelve Dollar And Fifty Cent Only***", Words(12.5m)));
    }

    /// <summary>Runs the action under a culture with a decimal comma and '.' between hours and minutes.</summary>
    private static void InCommaCulture(Action action)
    {
        // GetCultureInfo gives a read-only culture, so it is cloned before its time separator can
        // be changed.
        CultureInfo culture = (CultureInfo)CultureInfo.GetCultureInfo("de-DE").Clone();
        culture.DateTimeFormat.TimeSeparator = ".";
        CultureInfo previous = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = culture;
        try
        {
            action();
        }
        finally
        {
            // Restored in finally, so a failing assertion does not leave the comma culture in
            // place for later tests.
            Thread.CurrentThread.CurrentCulture = previous;
        }
    }

    [Fact]
    public void AmountInWordsUsesTheCurrencyWords()
    {
        UILib.CurrencyString = "Rupee";
        UILib.CurrencyChangeString = "Paisa";
        try
        {
            Assert.Equal("*** Twelve Rupee And Five Paisa Only***", Words(12.05m));
        }
        finally
        {
            // The currency words are static, so they are put back to what the other amount test
            // expects.
            UILib.CurrencyString = "Dollar";
            UILib.CurrencyChangeString = "Cent";
        }
    }

    [Fact]
    public void ConversionsGiveTheSqlDateAndMillimetresAndPixels()
    {
        Assert.Equal("2026-12-14 17:05:03", UILib.ToSqlDateTimeString(new DateTime(2026, 12, 14, 17, 5, 3)));
        // Even with '.' as the time separator, the expected text keeps ':' and '-'.
        InCommaCulture(() => Assert.Equal("2026-03-05 17:05:03", UILib.ToSqlDateTimeString(new DateTime(2026, 3, 5, 17, 5, 3))));
        Assert.Equal(26, UILib.ToMillimeter(100));
        Assert.Equal(38, UILib.ToPixel(10));
        // 10 millimetres give 38 pixels and 38 pixels give 10 back, so the conversions round-trip
        // at this size.
        Assert.Equal(10, UILib.ToMillimeter(38));
    }

    [Fact]
    public void AnUnregisteredMachineReadsAsUnregisteredAndTheUseCountIsKept()
    {
        Assert.False(UILib.IsTrialRegistered());
        int uses = UILib.NumberOfUse;
        UILib.NumberOfUse = uses + 1;
        Assert.Equal(uses + 1, UILib.NumberOfUse);
    }

    [Fact]
    public void MachineFactsNameThisMachine()
    {
        Assert.Equal(Environment.MachineName, UILib.GetComputerName());
        IPAddress ip = IPAddress.Parse(UILib.GetIP());
        // The reported address must be loopback or one of this machine's unicast addresses.
        Assert.True(IPAddress.IsLoopback(ip) || NetworkInterface.GetAllNetworkInterfaces()
            .SelectMany(n => n.GetIPProperties().UnicastAddresses).Any(a => a.Address.Equals(ip)));
    }
}
