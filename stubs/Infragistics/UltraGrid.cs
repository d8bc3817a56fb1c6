// Stand-in for the Infragistics controls: UltraGrid shows its bound DataTable in a WinForms
// DataGridView, drawn with the layout's formats, colours, header and selection settings.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGrid : Control
    {
        private readonly DataGridView view = new DataGridView();
        private readonly UltraGridLayout layout = new UltraGridLayout();
        private List<UltraGridRow> rows = new List<UltraGridRow>();
        private object dataSource;

        public UltraGrid()
        {
            view.Dock = DockStyle.Fill;
            view.AllowUserToAddRows = false;
            view.CellFormatting += new DataGridViewCellFormattingEventHandler(View_CellFormatting);
            view.DataBindingComplete += delegate { ApplyLayout(); };
            Controls.Add(view);
        }

        public event SummaryValueChangedEventHandler SummaryValueChanged;

        public UltraGridLayout DisplayLayout { get { return layout; } }
        public List<UltraGridRow> Rows { get { return rows; } }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                rows = new List<UltraGridRow>();
                layout.Bind(value, DataChanged);
                DataChanged();
                view.DataSource = layout.View;
            }
        }

        private void DataChanged()
        {
            rows = layout.MakeRows(rows);
            // Raises SummaryValueChanged once per summary on every change of the rows and computes
            // no value, whereas Infragistics raises it when a summary's value changes.
            for (int i = layout.Bands[0].Summaries.Count; i > 0 && SummaryValueChanged != null; i--)
                SummaryValueChanged(this, new SummaryValueChangedEventArgs());
        }

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            ApplyLayout();
            base.OnVisibleChanged(e);
        }

        private static DataGridViewContentAlignment ToAlignment(HAlign align)
        {
            switch (align)
            {
                case HAlign.Left: return DataGridViewContentAlignment.MiddleLeft;
                case HAlign.Center: return DataGridViewContentAlignment.MiddleCenter;
                case HAlign.Right: return DataGridViewContentAlignment.MiddleRight;
                default: return DataGridViewContentAlignment.NotSet;
            }
        }

        /// <summary>Shows the header appearance, the row selectors, row selection and hidden columns.</summary>
        private void ApplyLayout()
        {
            // Only these settings are drawn; widths, row heights, filtering, hot tracking,
            // summaries and the group-by box are kept but ignored, unlike in Infragistics.
            UltraGridOverride settings = layout.Override;
            Appearance header = settings.HeaderAppearance;
            view.EnableHeadersVisualStyles = false;
            view.ColumnHeadersDefaultCellStyle.Font = new Font(Font, header.FontData.Bold == DefaultableBoolean.True ? FontStyle.Bold : FontStyle.Regular);
            if (!header.BackColor.IsEmpty)
                view.ColumnHeadersDefaultCellStyle.BackColor = header.BackColor;
            view.ColumnHeadersDefaultCellStyle.Alignment = ToAlignment(header.TextHAlign);
            view.RowHeadersVisible = settings.RowSelectors != DefaultableBoolean.False;
            view.SelectionMode = settings.CellClickAction == CellClickAction.RowSelect ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.RowHeaderSelect;
            if (layout.Bands.Count == 0)
                return;
            foreach (UltraGridColumn column in layout.Bands[0].Columns)
            {
                if (view.Columns.Contains(column.Key))
                    view.Columns[column.Key].Visible = !column.Hidden;
            }
        }

        private void View_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= rows.Count || e.ColumnIndex >= rows[e.RowIndex].Cells.Count)
                return;
            UltraGridCell cell = rows[e.RowIndex].Cells[e.ColumnIndex];
            if (view.Columns[e.ColumnIndex] is DataGridViewTextBoxColumn)
            {
                e.Value = cell.Text;
                e.FormattingApplied = true;
            }
            if (!cell.Appearance.ForeColor.IsEmpty)
                e.CellStyle.ForeColor = cell.Appearance.ForeColor;
            if (cell.Column.CellAppearance.TextHAlign != HAlign.Default)
                e.CellStyle.Alignment = ToAlignment(cell.Column.CellAppearance.TextHAlign);
        }
    }
}
