/*
 * Checks the three pick-list combos against a fresh database. Each combo should list rows ordered
 * by name with the ID column hidden, select a row by ID, and warn when focus leaves it holding an
 * unknown name. Each should also reload when an entity of its type changes. The controls sit on a
 * shown form and messages are pumped, so moving focus raises the combos' validation. Message boxes
 * are answered through Answering, which returns the captions of the boxes it saw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ChequebookManager;
using Infragistics.Win.UltraWinGrid;
using Xunit;
using static TestSupport;

public class ComboTests
{
    /// <summary>
    /// Stacks the controls 30 pixels apart on a form that is shown and pumped once, so focus can
    /// move between them.
    /// </summary>
    private static Form Show(params Control[] controls)
    {
        Form form = new Form();
        int top = 0;
        foreach (Control control in controls)
        {
            control.Top = top;
            top += 30;
            form.Controls.Add(control);
        }
        form.Show();
        Application.DoEvents();
        return form;
    }

    private static string[] IDs(UltraCombo combo)
    {
        // Cell 0 is the first bound column, the ID in these lists, read in the order the combo
        // lists its rows.
        return combo.Rows.Select(row => row.Cells[0].Value.ToString()).ToArray();
    }

    /// <summary>Moves the focus from the combo to the other control; the list gets the caption of a box shown.</summary>
    private static List<string> Leave(Form form, UltraCombo combo, string text, Control other, DialogResult answer = DialogResult.OK)
    {
        // Focus is placed on the combo before the text is set, so that moving focus to the other
        // control validates the combo; answer replies to any box that appears.
        form.ActiveControl = combo;
        combo.Text = text;
        return Answering(answer, () => form.ActiveControl = other);
    }

    private static void ListsSelectsAndWarns(UltraCombo combo, Action loadData, Func<string> selectedID, Action<string> select, string warning)
    {
        TextBox other = new TextBox();
        using (Form form = Show(combo, other))
        {
            loadData();
            // ID 2 is listed before ID 1 because its name sorts first, so the order follows the
            // name, not the ID.
            Assert.Equal(new[] { "2", "1" }, IDs(combo));
            Assert.True(combo.DisplayLayout.Bands[0].Columns[0].Hidden);
            select("1");
            Assert.Equal("Zeta", combo.Text);
            Assert.Equal("1", selectedID());
            // An ID with no row clears the text and reads back as an empty ID.
            select("9");
            Assert.Equal("", combo.Text);
            Assert.Equal("", selectedID());

            // Leaving with no text shows no box and lets focus move on; an unknown name shows the
            // warning and keeps focus in the combo.
            Assert.Empty(Leave(form, combo, "", other));
            Assert.Same(other, form.ActiveControl);
            Assert.Equal(new[] { warning }, Leave(form, combo, "Nobody", other));
            Assert.Same(combo, form.ActiveControl);
        }
    }

    [Fact]
    public void CheckbookComboListsSelectsAndWarnsOfAnUnknownName()
    {
        FreshDatabase();
        Checkbook("1", "Zeta", "Current", 1, 9);
        Checkbook("2", "Alpha", "Current", 10, 19);
        CheckbookCombo combo = new CheckbookCombo();
        ListsSelectsAndWarns(combo, combo.LoadData, () => combo.SelectedID, id => combo.SelectedID = id, "Chequebook Not Added");
    }

    [Fact]
    public void TemplateComboListsSelectsAndWarnsOfAnUnknownName()
    {
        FreshDatabase();
        Template("1", "Zeta", 10);
        Template("2", "Alpha", 10);
        TemplateCombo combo = new TemplateCombo();
        ListsSelectsAndWarns(combo, combo.LoadData, () => combo.SelectedID, id => combo.SelectedID = id, "Template Not Added");
    }

    [Fact]
    public void PayeeComboListsAndQuickAddsAnUnknownPayee()
    {
        FreshDatabase();
        Payee("1", "Zeta");
        Payee("2", "Alpha");
        PayeeCombo combo = new PayeeCombo(), another = new PayeeCombo();
        TextBox other = new TextBox();
        using (Form form = Show(combo, another, other))
        {
            combo.LoadData();
            another.LoadData();
            Assert.Equal(new[] { "2", "1" }, IDs(combo));
            Assert.True(combo.DisplayLayout.Bands[0].Columns[0].Hidden);
            Assert.True(combo.DisplayLayout.Bands[0].Columns[2].Hidden);
            combo.SelectedID = "1";
            Assert.Equal("Zeta", combo.Text);
            combo.SelectedID = "9";
            Assert.Equal("", combo.SelectedID);

            Assert.Empty(Leave(form, combo, "", other));
            Assert.Same(other, form.ActiveControl);
            // Answering No to Quick Add keeps focus in the combo and adds nothing, so the second
            // payee combo still lists two rows.
            Assert.Equal(new[] { "Quick Add" }, Leave(form, combo, "Nobody", other, DialogResult.No));
            Assert.Same(combo, form.ActiveControl);
            Assert.Equal(2, IDs(another).Length);

            // Answering Yes saves the typed name under the next free ID, 3, lets focus move on,
            // and reloads every payee combo. The new name sorts between the other two, giving the
            // order 2, 3, 1, and this combo selects the new payee.
            Assert.Equal(new[] { "Quick Add" }, Leave(form, combo, "Newman", other, DialogResult.Yes));
            Assert.Same(other, form.ActiveControl);
            Assert.Equal("Newman", DatabaseHelper.GetPayeeByID("3").Tables[0].Rows[0]["NameOnCheck"]);
            Assert.Equal(new[] { "2", "3", "1" }, IDs(another));
            Assert.Equal("3", combo.SelectedID);
        }
    }

    [Fact]
    public void AnEntityChangeReloadsTheCombosOfThatTypeOnly()
    {
        FreshDatabase();
        CheckbookCombo checkbooks = new CheckbookCombo(), closed = new CheckbookCombo();
        PayeeCombo payees = new PayeeCombo();
        TemplateCombo templates = new TemplateCombo();
        using (Form form = Show(checkbooks, closed, payees, templates))
        {
            checkbooks.LoadData();
            closed.LoadData();
            payees.LoadData();
            templates.LoadData();
            // Disposed before any change is raised, so it must keep its empty list while the live
            // combos reload.
            closed.Dispose();
            Checkbook("1", "Main", "Current", 1, 9);
            Payee("1", "Smith");
            Template("1", "Standard", 10);

            // Each change reloads only the combos of the named type; at each step the other combos
            // keep the empty lists they loaded before any row existed.
            EventHelper.OnEntityChanged(EventHelper.EntityTypes.Checkbook, EventArgs.Empty);
            Assert.Equal(new[] { "1" }, IDs(checkbooks));
            Assert.Empty(closed.Rows);
            Assert.Empty(payees.Rows);
            Assert.Empty(templates.Rows);
            EventHelper.OnEntityChanged(EventHelper.EntityTypes.Payee, EventArgs.Empty);
            Assert.Equal(new[] { "1" }, IDs(payees));
            Assert.Empty(templates.Rows);
            EventHelper.OnEntityChanged(EventHelper.EntityTypes.Template, EventArgs.Empty);
            Assert.Equal(new[] { "1" }, IDs(templates));
        }
        // A disposed combo no longer listens, so the static event keeps none of them alive.
        Delegate listeners = (Delegate)typeof(EventHelper).GetField("EntityChanged", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        object[] combos = { checkbooks, closed, payees, templates };
        // A null field means there are no subscribers at all; otherwise no handler's target may be
        // one of the four combos.
        Assert.DoesNotContain(listeners == null ? new Delegate[0] : listeners.GetInvocationList(), listener => combos.Contains(listener.Target));
    }
}
