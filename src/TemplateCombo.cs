using System;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace ChequebookManager
{
	/// <summary>
	/// Shows a list of print templates.
	/// </summary>
	public class TemplateCombo : UltraCombo
	{
		private System.ComponentModel.IContainer components;

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public TemplateCombo()
		{
			InitializeComponent();

			EventHelper.EntityChanged += new EventHandler(EventHelper_TemplateCreated);

			this.ItemNotInList += new ItemNotInListEventHandler(TemplateCombo_ItemNotInList);
		}

		void TemplateCombo_ItemNotInList(object sender, Infragistics.Win.UltraWinEditors.ValidationErrorEventArgs e)
		{
			// Empty text lets focus leave without a message, so the field can be left blank.
			if (Text == "")
			{
				e.RetainFocus = false;
				return;
			}

			// Template isn't in list, display message box
			System.Windows.Forms.MessageBox.Show("This print template is not in the list. Please add it first.",
				"Template Not Added", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);

			// Focus stays in the combo until the user types a listed template or clears the text.
			e.RetainFocus = true;
		}


		#endregion

		#region Event Handler

		/// <summary>
		/// Catches the entity changed event and re-fills the combo when a template changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EventHelper_TemplateCreated(object sender, EventArgs e)
		{
			try
			{
				// A combo disposed while EntityChanged is being raised must not reload.
				if (this.IsDisposed) return;

				// The sender carries the entity type rather than the source object. A sender of
				// any other type throws here, and the catch below swallows it.
				if ((EventHelper.EntityTypes)sender == EventHelper.EntityTypes.Template)
				{
					this.LoadData();
				}
			}
			catch { }
		}

		#endregion

		#region ApplyBandSettings

		/// <summary>
		/// Applies the settings to the display of this combo control.
		/// </summary>
		private void ApplyBandSettings()
		{
			if (this.DisplayLayout == null || this.DisplayLayout.Bands.Count == 0)
				return;

			// Column 0 holds the template ID and column 1 the display name. The table needs at
			// least two columns or these indexes throw. The list is sorted ascending by name.
			this.DisplayLayout.Bands[0].SortedColumns.Add(this.DisplayLayout.Bands[0].Columns[1], false);

			this.ValueMember = this.DisplayLayout.Bands[0].Columns[0].Key;
			this.DisplayMember = this.DisplayLayout.Bands[0].Columns[1].Key;

			// Adjust the width of the drop down.
			this.DropDownWidth = this.Width > 350 ? this.Width : 350;
			

			this.DisplayLayout.Bands[0].Columns[0].Hidden = true;
			this.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
			this.DisplayLayout.Bands[0].ColHeadersVisible = false;
			this.DisplayLayout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.None;
			this.DisplayLayout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;
			this.DisplayLayout.Bands[0].Override.DefaultColWidth = 200;
			this.DisplayLayout.Bands[0].Override.DefaultRowHeight = 16;
			this.DisplayLayout.BorderStyle = UIElementBorderStyle.Raised;
			this.DisplayLayout.Appearance.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.DisplayLayout.Bands[0].Override.HotTrackRowAppearance.BackColor = System.Drawing.Color.LightSteelBlue;

			// LimitToList is what makes typed names outside the list raise ItemNotInList.
			this.LimitToList = true;
		}

		#endregion

		#region LoadData

		/// <summary>
		/// Loads a list of all Templates.
		/// </summary>
		public void LoadData()
		{
			DataSet dsData = DatabaseHelper.GetTemplateListCombo();

			// A null or table-less result keeps the previous rows and layout.
			if (dsData != null && dsData.Tables.Count > 0)
				this.DataSource = dsData.Tables[0];
			else
				return;

			// Apply the bands settings
			ApplyBandSettings();
		}

		#endregion

		#region SelectedID

		/// <summary>
		/// Gets or sets the selected ID of the template.
		/// </summary>
		public string SelectedID
		{
			get
			{
				if (this.SelectedRow != null)
				{
					return this.SelectedRow.Cells[0].Value.ToString();
				}
				else
				{
					// An empty string means nothing is selected, the same state the setter leaves
					// when no ID matches.
					return "";
				}
			}
			set
			{
				foreach (UltraGridRow row in Rows)
				{
					// IDs match case-insensitively. A null value throws here.
					if (row.Cells[0].Value.ToString().ToLower() == value.ToLower())
					{
						this.SelectedRow = row;
						return;
					}
				}

				// When no ID matches, the text and the selection are both cleared.
				this.Text = "";
				this.SelectedRow = null;
			}
		}

		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			if (disposing)
				EventHelper.EntityChanged -= new EventHandler(EventHelper_TemplateCreated);
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
