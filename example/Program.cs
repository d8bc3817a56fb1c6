/*
 * Runs the example: logs in, upgrades the database, then builds a form in which a cheque grid
 * fills the space under a strip of the three pick lists. It loads every list and the grid, then
 * runs the message loop. A failed login ends Main before any other database call.
 */
using System;
using System.Windows.Forms;

namespace ChequebookManager.Example
{
    /// <summary>
    /// The library's example: logs in with the password given on the command line, upgrades the
    /// database and shows the three pick lists and the cheque list.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            if (!DatabaseHelper.Login(args.Length > 0 ? args[0] : ""))
                return;
            DatabaseHelper.UpgradeDatabase();

            Form form = new Form();
            form.Text = "Chequebook Manager";
            form.ClientSize = new System.Drawing.Size(760, 400);

            ReportGrid grid = new ReportGrid();
            grid.Dock = DockStyle.Fill;
            form.Controls.Add(grid);

            FlowLayoutPanel lists = new FlowLayoutPanel();
            lists.Dock = DockStyle.Top;
            lists.Height = 34;
            CheckbookCombo checkbooks = new CheckbookCombo();
            PayeeCombo payees = new PayeeCombo();
            TemplateCombo templates = new TemplateCombo();
            foreach (ComboBox combo in new ComboBox[] { checkbooks, payees, templates })
            {
                combo.Width = 240;
                lists.Controls.Add(combo);
            }
            // The strip is added after the grid, so it docks first and takes the top, and the Fill
            // grid gets the rest.
            form.Controls.Add(lists);

            checkbooks.LoadData();
            payees.LoadData();
            templates.LoadData();
            grid.DataSource = DatabaseHelper.GetCheckList();
            grid.ApplyUIDesign();
            Application.Run(form);
        }
    }
}
