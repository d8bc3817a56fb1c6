/*
 * Extends the UltraGrid control with a fixed report look and number formatting. ApplyUIDesign sets
 * header, filter, summary footer, group-by box and row selector defaults on the layout, then calls
 * ApplyFormat. ApplyFormat formats the int, decimal and float columns and the summaries of the
 * first band, and ends by reassigning ShowMinusInRed. That setter walks the current rows and
 * colours each numeric cell red or black by the sign of its text, so the colouring covers only
 * rows present when it runs. The container constructor also subscribes to SummaryValueChanged, so
 * summaries are re-formatted whenever their values change.
 */
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using System.Drawing;

namespace ChequebookManager
{
    /// <summary>
    /// This class for to help in displaying reports. I override the grid to create
    /// some special behaviour only in this grid.
    /// </summary>
    public class ReportGrid : UltraGrid
    {
        /// <summary>
        /// Holds the components created in InitializeComponent; they are released only in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Backing field, true by default, so negative numbers turn red unless the caller switches
        /// the option off.
        /// </summary>
        private bool showMinusInRed = true;

        public ReportGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The designer container becomes responsible for disposing this grid along with its other
        /// components.
        /// </summary>
        public ReportGrid(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeComponent();

            // Re-applies summary formatting every time a summary value is recalculated.
            this.SummaryValueChanged += new SummaryValueChangedEventHandler(ReportGrid_SummaryValueChanged);
        }

        void ReportGrid_SummaryValueChanged(object sender, SummaryValueChangedEventArgs e)
        {
            // Without any band, Bands[0] would throw, so nothing is formatted.
            if (DisplayLayout.Bands.Count == 0)
            {
                return;
            }
            foreach (SummarySettings sum in DisplayLayout.Bands[0].Summaries)
            {
                // The standard n format gives group separators and the culture's default decimals,
                // e.g. 1234.5 shows as 1,234.50 under en-US.
                sum.DisplayFormat = "{0:n}";
                sum.Appearance.FontData.Bold = DefaultableBoolean.True;
            }
        }

        /// <summary>
        /// Apply some properties for better UI acception
        /// </summary>
        public void ApplyUIDesign()
        {
            DisplayLayout.Override.HeaderStyle = HeaderStyle.Standard;
            DisplayLayout.Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
            DisplayLayout.Override.HeaderAppearance.BackColor = Color.White;
            DisplayLayout.Override.HeaderAppearance.TextHAlign = HAlign.Center;
            DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
            DisplayLayout.Override.AllowRowSummaries = AllowRowSummaries.True;
            DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            DisplayLayout.Override.ColumnSizingArea = ColumnSizingArea.EntireColumn;
            DisplayLayout.Override.FilterOperatorDefaultValue = FilterOperatorDefaultValue.StartsWith;
            DisplayLayout.Override.SummaryFooterCaptionAppearance.BackColor = Color.LightYellow;
            DisplayLayout.Override.SummaryFooterCaptionAppearance.FontData.Bold = DefaultableBoolean.True;
            DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            DisplayLayout.GroupByBox.Style = GroupByBoxStyle.Compact;
            DisplayLayout.GroupByBox.Appearance.BackColor = Color.White;
            DisplayLayout.GroupByBox.Appearance.BackColor2 = Color.White;
            DisplayLayout.GroupByBox.PromptAppearance.BackColor = Color.White;
            DisplayLayout.GroupByBox.PromptAppearance.BackColor2 = Color.White;
            DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.RowIndex;
            DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
            DisplayLayout.Override.RowSelectorAppearance.BackColor = Color.White;
            DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;

            // Each call to ApplyUIDesign also re-runs number formatting and negative colouring.
            ApplyFormat();
        }

        /// <summary>
        /// Apply digit format for all int, decimal and float columns in the grid 
        /// </summary>
        public void ApplyFormat()
        {
            if (DisplayLayout.Bands.Count == 0)
            {
                return;
            }
            // Only the first band is formatted; columns of child bands keep their own settings.
            foreach (UltraGridColumn col in DisplayLayout.Bands[0].Columns)
            {
                if (col.DataType == typeof(int) || col.DataType == typeof(decimal) ||
                    col.DataType == typeof(float))
                {
                    // Equal adjacent cells of this column merge only while the grid is sorted on
                    // it.
                    col.MergedCellStyle = MergedCellStyle.OnlyWhenSorted;
                    // Empty numeric cells display 0.00, which the red/black pass reads as zero and
                    // shows in black.
                    col.NullText = "0.00";
                    col.Format = "n";
                    col.CellAppearance.TextHAlign = HAlign.Right;
                }                             
            }
            foreach (SummarySettings sum in DisplayLayout.Bands[0].Summaries)
            {
                sum.DisplayFormat = "{0:n}";
                sum.Appearance.FontData.Bold = DefaultableBoolean.True;
            }
            // Assigning the field's own value through the property re-runs the colouring pass over
            // the current rows.
            ShowMinusInRed = showMinusInRed;
        }

        /// <summary>
        /// Gets or sets whether to show numbers (which has a - in it) in red or not
        /// </summary>
        public bool ShowMinusInRed
        {
            get
            {
                return showMinusInRed;
            }
            set
            {
                showMinusInRed = value;
                // Walks the top-level rows and every cell in them; rows added later keep their
                // current colour until the property is set again.
                foreach (UltraGridRow row in Rows)
                {
                    foreach (UltraGridCell cell in row.Cells)
                    {
                        if (cell.Column.DataType == typeof(int) ||
                            cell.Column.DataType == typeof(decimal) ||
                            cell.Column.DataType == typeof(float))
                        {
                            // Text that does not parse as a decimal throws, and the empty catch
                            // leaves that cell's colour as it was.
                            try
                            {
                                // The displayed, formatted text is parsed with the current
                                // culture, e.g. -1,234.50 parses to -1234.5 and, with the option
                                // on, turns red.
                                if (decimal.Parse(cell.Text) < 0 && showMinusInRed)
                                {
                                    cell.Appearance.ForeColor = Color.Red;
                                }
                                else
                                {
                                    // Black is set explicitly so that turning the option off
                                    // resets cells that were coloured red earlier.
                                    cell.Appearance.ForeColor = Color.Black;
                                }
                            }
                            catch
                            {
                                // do nothing
                            }
                        }
                    }
                }

            }
        }
    }
}
