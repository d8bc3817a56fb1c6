using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ChequebookManager;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Xunit;

public class ReportGridTests
{
    [Fact]
    public void ApplyUIDesignFormatsNumbersAndShowsNegativesInRed()
    {
        DataTable table = new DataTable();
        table.Columns.Add("Count", typeof(int));
        table.Columns.Add("Amount", typeof(decimal));
        table.Columns.Add("Name", typeof(string));
        table.Rows.Add(1234, -5.5m, "a");
        table.Rows.Add(DBNull.Value, 10m, "b");
        using (Container container = new Container())
        {
            ReportGrid grid = new ReportGrid(container);
            grid.DataSource = table;
            grid.ApplyUIDesign();

            // Columns[1] is Amount; numeric columns get the n format and right alignment, while
            // the text column keeps a null Format.
            UltraGridColumn amount = grid.DisplayLayout.Bands[0].Columns[1];
            Assert.Equal("n", amount.Format);
            Assert.Equal(HAlign.Right, amount.CellAppearance.TextHAlign);
            Assert.Null(grid.DisplayLayout.Bands[0].Columns[2].Format);
            // With n, 1234 shows as 1,234.00 under a culture that groups with commas and uses a
            // decimal point. The null Count shows 0.00, which in this grid can only come from the
            // column's NullText.
            Assert.Equal("1,234.00", grid.Rows[0].Cells[0].Text);
            Assert.Equal("0.00", grid.Rows[1].Cells[0].Text);
            // Only the negative amount turns red; the positive amount and the Count cells stay
            // black, and switching ShowMinusInRed off turns the red cell black at once.
            Assert.Equal(Color.Red, grid.Rows[0].Cells[1].Appearance.ForeColor);
            Assert.Equal(Color.Black, grid.Rows[1].Cells[1].Appearance.ForeColor);
            Assert.Equal(Color.Black, grid.Rows[0].Cells[0].Appearance.ForeColor);
            grid.ShowMinusInRed = false;
            Assert.Equal(Color.Black, grid.Rows[0].Cells[1].Appearance.ForeColor);

            // A sum the grid's user added is formatted when the data changes.
            SummarySettings sum = new SummarySettings();
            grid.DisplayLayout.Bands[0].Summaries.Add(sum);
            // Adding a row raises the DataView's ListChanged, which in the grid raises
            // SummaryValueChanged for each summary; the sum gets its format and bold font during
            // that event.
            table.Rows.Add(1, 1m, "c");
            Assert.Equal("{0:n}", sum.DisplayFormat);
            Assert.Equal(DefaultableBoolean.True, sum.Appearance.FontData.Bold);
        }
    }
}

public class HelperTests
{
    [Fact]
    public void HelpProviderPointsAtTheHelpFileBesideTheProgram()
    {
        // The expected path is the program's folder plus a fixed Help subpath. Init puts
        // HelpNamespace back to it even after it was changed.
        string path = Path.GetDirectoryName(Application.ExecutablePath) + @"\Help\!SSL!\WebHelp\FenvatraChequebookManagerHelp.htm";
        ChequebookManager.HelpProvider help = new ChequebookManager.HelpProvider();
        Assert.Equal(path, help.HelpNamespace);
        help.HelpNamespace = "other";
        help.Init();
        Assert.Equal(path, help.HelpNamespace);
    }

    [Fact]
    public void EntityChangedReachesSubscribersWithTheEntityType()
    {
        object received = null;
        // The entity type arrives as the sender, not in the event arguments; the handler is
        // removed so other tests' events do not reach it.
        EventHandler handler = delegate(object sender, EventArgs e) { received = sender; };
        EventHelper.EntityChanged += handler;
        EventHelper.OnEntityChanged(EventHelper.EntityTypes.Template, EventArgs.Empty);
        EventHelper.EntityChanged -= handler;
        Assert.Equal(EventHelper.EntityTypes.Template, received);
    }

    [Fact]
    public void EveryImageAndTheIconLoad()
    {
        Type resources = typeof(DatabaseHelper).Assembly.GetType("ChequebookManager.Properties.Resources");
        PropertyInfo[] images = Array.FindAll(resources.GetProperties(BindingFlags.Static | BindingFlags.NonPublic),
            p => p.PropertyType == typeof(Bitmap) || p.PropertyType == typeof(Icon));
        // Counts every internal static Bitmap or Icon property on the Resources class; adding or
        // removing an image changes this number.
        Assert.Equal(52, images.Length);
        foreach (PropertyInfo image in images)
            Assert.NotNull(image.GetValue(null));
    }
}
