/*
 * A grid-style payee dropdown that loads its rows from DatabaseHelper, sorts them by name, hides
 * the key column and accepts only listed values. When the user leaves it holding an unknown name,
 * it offers to save that name as a new payee and then signals a Payee change through EventHelper.
 * Its handler for EntityChanged reloads the list when the sender is the Payee type. The
 * constructor subscribes to that event and Dispose unsubscribes, while SelectedID reads and sets
 * the selection by the first column's value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace ChequebookManager
{
	public class PayeeCombo : Infragistics.Win.UltraWinGrid.UltraCombo
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null) components.Dispose();
			// EntityChanged is reached through the type name, so the subscription outlives this
			// control unless it is removed here.
			if(disposing) EventHelper.EntityChanged -= new System.EventHandler(this.EventHelper_PayeeCreated);

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		public PayeeCombo()
		{
			InitializeComponent();

			EventHelper.EntityChanged += new System.EventHandler(this.EventHelper_PayeeCreated);
            this.ItemNotInList += new Infragistics.Win.UltraWinGrid.ItemNotInListEventHandler(PayeeCombo_ItemNotInList);
		}

        private void PayeeCombo_ItemNotInList(object sender, Infragistics.Win.UltraWinEditors.ValidationErrorEventArgs e)
        {
            // Empty text lets focus leave with no prompt, so clearing the field is always allowed.
            if (this.Text == "")
            {
                e.RetainFocus = false;
                return;
            }

            DialogResult dr = MessageBox.Show(
                "This payee is not in the list. Do you want to add it?",
                "Quick Add", 
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, 
                MessageBoxDefaultButton.Button1);

            if (dr == DialogResult.Yes)
            {
                System.Data.DataSet dataSet = new System.Data.DataSet();
                System.Data.DataTable dataTable = dataSet.Tables.Add("Payee");

                dataTable.Columns.Add("PayeeID");
                dataTable.Columns.Add("PayeeName");
                dataTable.Columns.Add("NameOnCheck");
                dataTable.Columns.Add("Phone");
                dataTable.Columns.Add("Note");
                System.Data.DataRow dataRow = dataSet.Tables[0].NewRow();
                dataRow.BeginEdit();
                // The new key comes from GetNextCode on the Payee table's PayeeID column, and the
                // typed text fills both PayeeName and NameOnCheck.
                dataRow["PayeeID"] = DatabaseHelper.GetNextCode("Payee", "PayeeID");
                dataRow["PayeeName"] = this.Text;
                dataRow["NameOnCheck"] = this.Text;
                dataRow["Phone"] = "";
                dataRow["Note"] = "";
                dataTable.Rows.Add(dataRow);
                DatabaseHelper.SaveNewPayee(dataSet);
                EventHelper.OnEntityChanged(EventHelper.EntityTypes.Payee, null);
            }
            else
            {
                // Answering No keeps focus in the combo, so the user has to correct the entry
                // before moving on.
                e.RetainFocus = true;
            }
        }


        private void EventHelper_PayeeCreated(object sender, System.EventArgs e)
        {
            try
            {
                // A combo disposed while the event is being raised must skip the reload.
                if (this.IsDisposed) return;
                // The sender is cast to an EntityTypes value; any exception from the cast or from
                // LoadData is swallowed by the empty catch.
                if ((EventHelper.EntityTypes)sender == EventHelper.EntityTypes.Payee) LoadData();
            }
            catch { }
            
        }

		private void ApplyBandSettings()
		{
			if (this.DisplayLayout == null || this.DisplayLayout.Bands.Count == 0) return;

			// The false argument means not descending, so rows are sorted A to Z on the second
			// column.
			this.DisplayLayout.Bands[0].SortedColumns.Add(DisplayLayout.Bands[0].Columns[1], false);
			this.ValueMember = DisplayLayout.Bands[0].Columns[0].Key;
			this.DisplayMember = DisplayLayout.Bands[0].Columns[1].Key;
			// The dropdown is at least 350 wide: a 500-wide combo gets a 500-wide list, but a
			// 200-wide combo still gets 350.
			if (this.Width > 350)
			{
				this.DropDownWidth = this.Width;
			}
			else
			{
				this.DropDownWidth = 350;
			}

			this.DisplayLayout.Bands[0].Columns[0].Hidden = true;
			this.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
			this.DisplayLayout.Bands[0].ColHeadersVisible = false;
			this.DisplayLayout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
			this.DisplayLayout.Bands[0].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			this.DisplayLayout.Bands[0].Override.DefaultColWidth = 200;
			this.DisplayLayout.Bands[0].Override.DefaultRowHeight = 16;
			this.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.DisplayLayout.Appearance.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.DisplayLayout.Bands[0].Override.HotTrackRowAppearance.BackColor = System.Drawing.Color.LightSteelBlue;
			// With LimitToList set, text that matches no row raises ItemNotInList, which drives
			// the quick-add prompt.
			this.LimitToList = true;
		}

		#region Public Methods

		public void LoadData()
		{
			System.Data.DataSet dataSet = DatabaseHelper.GetPayeeListCombo();
			// A null result or one with no tables leaves the previous DataSource in place.
			if (dataSet != null && dataSet.Tables.Count > 0) this.DataSource = dataSet.Tables[0];
			else return;

			if (this.DisplayLayout == null || this.DisplayLayout.Bands.Count == 0) return;

			// This hides the third column; ApplyBandSettings hides the first.
			this.DisplayLayout.Bands[0].Columns[2].Hidden = true;
			ApplyBandSettings();
		}

		#endregion

		#region Public Properties

		public string SelectedID
		{
			get
			{
				// Returns the first column's value, the same column used as ValueMember, or an
				// empty string when nothing is selected.
				if (SelectedRow != null) return SelectedRow.Cells[0].Value.ToString();
				else return "";
			}
			set
			{
				foreach(Infragistics.Win.UltraWinGrid.UltraGridRow row in this.Rows)
				{
					// The match ignores case and stops at the first matching row.
					if (row.Cells[0].Value.ToString().ToLower() == value.ToLower())
					{
						this.SelectedRow = row;
						return;
					}
				}
				// When no row matches, both the text and the selection are cleared.
				this.Text = "";
				this.SelectedRow = null;
			}
		}

		#endregion
	}
}
