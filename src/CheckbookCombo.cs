/*
 * A chequebook drop-down built on the Infragistics UltraCombo that fills itself from
 * DatabaseHelper.GetCheckbookListCombo and reloads whenever EventHelper.EntityChanged reports a
 * Checkbook sender. LoadData binds the first returned table, then ApplyBandSettings makes column 0
 * the hidden value and column 1 the sorted display text. SelectedID reads and writes the selection
 * through that same column 0, so it finds rows only after data has been bound. The constructor
 * subscribes to the static event and Dispose removes that subscription.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid ;
using System.Data;

namespace ChequebookManager
{
	public class CheckbookCombo : Infragistics.Win.UltraWinGrid.UltraCombo
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Unsubscribing matters because the static EntityChanged event would otherwise keep a
		/// reference to this control after disposal.
		/// </summary>
		protected override void  Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();
			if(disposing)
				EventHelper.EntityChanged -= new EventHandler(EventHelper_CheckbookCreated);

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void  InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion


		public CheckbookCombo()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// subscribe to the entity changed event so that we can update our 
			// datasource accordingly
			EventHelper.EntityChanged += new EventHandler(EventHelper_CheckbookCreated);
			this.ItemNotInList += new Infragistics.Win.UltraWinGrid.ItemNotInListEventHandler(this.CheckbookCombo_ItemNotInList);
		}

		private void CheckbookCombo_ItemNotInList(object sender, Infragistics.Win.UltraWinEditors.ValidationErrorEventArgs e)
		{
			// Empty text is accepted and focus may leave, so the user can clear the selection; any
			// other unmatched text shows a message and keeps focus here.
			if (this.Text == "")
			{
				e.RetainFocus = false; 
				return;
			}
			MessageBox.Show("This chequebook is not in the list. Please add it first.", "Chequebook Not Added", MessageBoxButtons.OK, MessageBoxIcon.Asterisk) ; 
			e.RetainFocus = true ; 
				
		}

		private void EventHelper_CheckbookCreated(object sender, EventArgs e)
		{
			if (this.IsDisposed == false )
			{
				try
				{
					// The sender carries the entity type, not the source object; any exception
					// from the cast or the reload is swallowed.
					if ((EventHelper.EntityTypes)sender == EventHelper.EntityTypes.Checkbook)
					{
						this.LoadData();
					}
				}
				catch
				{}
			}
		}

		private void ApplyBandSettings()
		{
			
			// Bands is empty until a data source is bound, and the steps below assume at least two
			// columns.
			if ( ( this.DisplayLayout == null  ) ||( this.DisplayLayout.Bands.Count == 0 ) )
				return;

			this.DisplayLayout.Bands[0].SortedColumns.Add( this.DisplayLayout.Bands[0].Columns[1], false );

			this.ValueMember = this.DisplayLayout.Bands[0].Columns[0].Key;

			this.DisplayMember = this.DisplayLayout.Bands[0].Columns[1].Key;

			// For example, a 250-pixel combo gets a 300-pixel drop-down, while a 400-pixel combo
			// gets a 400-pixel one.
			if (this.Width >300)
			{
				this.DropDownWidth = this.Width;

			}
			else
			{
				this.DropDownWidth = 300;
			}

			this.DisplayLayout.Bands [0].Columns[0].Hidden = true;

			this.DisplayLayout.AutoFitStyle =	Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;

			this.DisplayLayout.Bands[0].ColHeadersVisible = false;

			this.DisplayLayout.Bands[0].Override.BorderStyleCell =  Infragistics.Win.UIElementBorderStyle.None;
			
			this.DisplayLayout.Bands[0].Override.BorderStyleRow =  Infragistics.Win.UIElementBorderStyle.None;
	

			this.DisplayLayout.Bands[0].Override.DefaultColWidth = 200;
			this.DisplayLayout.Bands[0].Override.DefaultRowHeight = 16;

			this.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;

			this.DisplayLayout.Appearance.BorderColor = System.Drawing.SystemColors.InactiveCaption;

			this.DisplayLayout.Bands[0].Override.HotTrackRowAppearance.BackColor = System.Drawing.Color.LightSteelBlue;
			
			// With LimitToList set, unmatched text raises ItemNotInList, which is handled above.
			this.LimitToList = true ; 
		}


		public void LoadData()
		{
			DataSet ds = DatabaseHelper.GetCheckbookListCombo();

			// A null result or one with no tables leaves the previous data source and layout
			// unchanged.
			if (ds != null )
			{	if (ds.Tables.Count > 0)
				{
					this.DataSource = ds.Tables[0];
				}
				else
				{
					return ;
				}
			}
			else
			{
				return ; 
			}
			ApplyBandSettings();
		}

		public string SelectedID
		{
			get
			{
				if( this.SelectedRow != null )
					return this.SelectedRow.Cells[0].Value.ToString();
				else
					return "";
			}
			set
			{
				foreach(UltraGridRow ugr in this.Rows)
				{
					// The match is case-insensitive on column 0 as text, so "ab" selects a row
					// whose ID is "AB"; with no match, both the text and the selection are
					// cleared.
					if( ugr.Cells[0].Value.ToString().ToLower() == value.ToLower() )
					{
						this.SelectedRow = ugr;
						return;
					}
				}
				this.Text="";
				this.SelectedRow = null;
			}
		}
	}
}
