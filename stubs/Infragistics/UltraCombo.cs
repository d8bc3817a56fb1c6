// Stand-in for the Infragistics controls: UltraCombo is a WinForms ComboBox that can be typed in,
// listing the bound DataTable's rows by their display column.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// Lists only the display column's text as plain items, while an Infragistics UltraCombo drops
    /// down a grid of each row's columns.
    /// </summary>
    public class UltraCombo : ComboBox
    {
        private readonly UltraGridLayout layout = new UltraGridLayout();
        private List<UltraGridRow> rows = new List<UltraGridRow>();
        private UltraGridRow selectedRow;
        private object dataSource;
        private string displayMember;

        /// <summary>Raised when the control validates with a text that no listed row shows.</summary>
        public event ItemNotInListEventHandler ItemNotInList;

        public UltraGridLayout DisplayLayout { get { return layout; } }
        public List<UltraGridRow> Rows { get { return rows; } }
        public bool LimitToList { get; set; }
        /// <summary>
        /// Stored but never read, and this stub has no Value, whereas an Infragistics UltraCombo's
        /// Value gives the selected row's cell in the ValueMember column.
        /// </summary>
        public new string ValueMember { get; set; }

        public new object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                rows = new List<UltraGridRow>();
                layout.Bind(value, ListRows);
                ListRows();
            }
        }

        public new string DisplayMember
        {
            get { return displayMember; }
            set
            {
                displayMember = value;
                ListRows();
            }
        }

        public UltraGridRow SelectedRow
        {
            get { return selectedRow; }
            set
            {
                selectedRow = value;
                SelectedIndex = rows.IndexOf(value);
            }
        }

        private string DisplayText(UltraGridRow row)
        {
            return (string.IsNullOrEmpty(displayMember) ? row.Row[0] : row.Row[displayMember]).ToString();
        }

        private UltraGridRow FindRow(string text)
        {
            return rows.Find(delegate(UltraGridRow row) { return DisplayText(row) == text; });
        }

        /// <summary>Lists the rows again, keeping the typed text; a row showing exactly that text is selected.</summary>
        private void ListRows()
        {
            if (layout.View == null)
                return;
            string text = Text;
            rows = layout.MakeRows(rows);
            selectedRow = null;
            BeginUpdate();
            Items.Clear();
            foreach (UltraGridRow row in rows)
                Items.Add(DisplayText(row));
            EndUpdate();
            Text = text;
            selectedRow = FindRow(text);
            if (selectedRow != null)
                SelectedIndex = rows.IndexOf(selectedRow);
        }

        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            if (SelectedIndex >= 0 && SelectedIndex < rows.Count)
                selectedRow = rows[SelectedIndex];
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            if (selectedRow == null || DisplayText(selectedRow) != Text)
                selectedRow = FindRow(Text);
            base.OnTextChanged(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (LimitToList && FindRow(Text) == null && ItemNotInList != null)
            {
                ValidationErrorEventArgs args = new ValidationErrorEventArgs();
                ItemNotInList(this, args);
                e.Cancel = args.RetainFocus;
            }
        }
    }
}
