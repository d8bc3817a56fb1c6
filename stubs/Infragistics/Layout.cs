// Stand-in for the Infragistics controls: the layout of UltraGrid and UltraCombo (bands, columns,
// rows, cells, summaries and their settings), built from the bound DataTable.
using System;
using System.Collections.Generic;
using System.Data;

namespace Infragistics.Win.UltraWinGrid
{
    public enum AutoFitStyle { None, ResizeAllColumns }
    public enum HeaderStyle { Default, Standard }
    public enum AllowRowSummaries { Default, True, False }
    public enum CellClickAction { Default, RowSelect }
    public enum ColumnSizingArea { Default, EntireColumn }
    public enum FilterOperatorDefaultValue { Default, StartsWith }
    public enum GroupByBoxStyle { Default, Compact }
    public enum RowSelectorNumberStyle { Default, RowIndex }
    public enum RowSelectorHeaderStyle { Default, ColumnChooserButton }
    public enum MergedCellStyle { Default, OnlyWhenSorted }

    public delegate void ItemNotInListEventHandler(object sender, Infragistics.Win.UltraWinEditors.ValidationErrorEventArgs e);

    public class SummaryValueChangedEventArgs : EventArgs { }

    public delegate void SummaryValueChangedEventHandler(object sender, SummaryValueChangedEventArgs e);

    /// <summary>
    /// This stub computes nothing and keeps only a format and an appearance; an Infragistics
    /// summary also calculates its value, such as a sum, over the rows.
    /// </summary>
    public class SummarySettings
    {
        private readonly Appearance appearance = new Appearance();

        public string DisplayFormat { get; set; }
        public Appearance Appearance { get { return appearance; } }
    }

    public class UltraGridOverride
    {
        private readonly Appearance hotTrackRow = new Appearance(), header = new Appearance(),
            summaryFooterCaption = new Appearance(), rowSelector = new Appearance();

        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public int DefaultColWidth { get; set; }
        public int DefaultRowHeight { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public AllowRowSummaries AllowRowSummaries { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public ColumnSizingArea ColumnSizingArea { get; set; }
        public FilterOperatorDefaultValue FilterOperatorDefaultValue { get; set; }
        public RowSelectorNumberStyle RowSelectorNumberStyle { get; set; }
        public RowSelectorHeaderStyle RowSelectorHeaderStyle { get; set; }
        public DefaultableBoolean RowSelectors { get; set; }
        public Appearance HotTrackRowAppearance { get { return hotTrackRow; } }
        public Appearance HeaderAppearance { get { return header; } }
        public Appearance SummaryFooterCaptionAppearance { get { return summaryFooterCaption; } }
        public Appearance RowSelectorAppearance { get { return rowSelector; } }
    }

    public class GroupByBox
    {
        private readonly Appearance appearance = new Appearance(), prompt = new Appearance();

        public GroupByBoxStyle Style { get; set; }
        public Appearance Appearance { get { return appearance; } }
        public Appearance PromptAppearance { get { return prompt; } }
    }

    public class UltraGridColumn
    {
        private readonly Appearance cellAppearance = new Appearance();

        internal UltraGridColumn(DataColumn column)
        {
            Key = column.ColumnName;
            DataType = column.DataType;
        }

        public string Key { get; private set; }
        public Type DataType { get; private set; }
        public bool Hidden { get; set; }
        public string Format { get; set; }
        public string NullText { get; set; }
        /// <summary>
        /// Stored only: this stub never merges cells, unlike Infragistics, which merges adjacent
        /// equal cells according to this setting.
        /// </summary>
        public MergedCellStyle MergedCellStyle { get; set; }
        public Appearance CellAppearance { get { return cellAppearance; } }
    }

    /// <summary>Sorting by a column sorts the rows that the control lists.</summary>
    public class SortedColumnsCollection
    {
        private readonly DataView view;

        internal SortedColumnsCollection(DataView view)
        {
            this.view = view;
        }

        public void Add(UltraGridColumn column, bool descending)
        {
            string sort = "[" + column.Key + "]" + (descending ? " DESC" : " ASC");
            view.Sort = view.Sort == "" ? sort : view.Sort + ", " + sort;
        }
    }

    public class UltraGridBand
    {
        private readonly List<UltraGridColumn> columns = new List<UltraGridColumn>();
        private readonly List<SummarySettings> summaries = new List<SummarySettings>();
        private readonly UltraGridOverride bandOverride = new UltraGridOverride();

        internal UltraGridBand(DataView view)
        {
            foreach (DataColumn column in view.Table.Columns)
                columns.Add(new UltraGridColumn(column));
            SortedColumns = new SortedColumnsCollection(view);
            ColHeadersVisible = true;
        }

        public List<UltraGridColumn> Columns { get { return columns; } }
        public SortedColumnsCollection SortedColumns { get; private set; }
        public bool ColHeadersVisible { get; set; }
        public UltraGridOverride Override { get { return bandOverride; } }
        /// <summary>Filled by the grid's user; the real control lets a person add them too.</summary>
        public List<SummarySettings> Summaries { get { return summaries; } }
    }

    public class UltraGridCell
    {
        private readonly DataRow row;
        private readonly Appearance appearance = new Appearance();

        internal UltraGridCell(DataRow row, UltraGridColumn column)
        {
            this.row = row;
            Column = column;
        }

        public UltraGridColumn Column { get; private set; }
        public object Value { get { return row[Column.Key]; } }
        public Appearance Appearance { get { return appearance; } }

        /// <summary>The value as shown: formatted with its column's Format, or its NullText.</summary>
        public string Text
        {
            get
            {
                object value = Value;
                if (value == null || value is DBNull)
                    return Column.NullText ?? "";
                IFormattable formattable = value as IFormattable;
                return formattable != null && Column.Format != null ? formattable.ToString(Column.Format, null) : value.ToString();
            }
        }
    }

    public class UltraGridRow
    {
        private readonly List<UltraGridCell> cells = new List<UltraGridCell>();

        internal UltraGridRow(DataRow row, UltraGridBand band)
        {
            Row = row;
            foreach (UltraGridColumn column in band.Columns)
                cells.Add(new UltraGridCell(row, column));
        }

        internal DataRow Row { get; private set; }
        public List<UltraGridCell> Cells { get { return cells; } }
    }

    public class UltraGridLayout
    {
        private readonly List<UltraGridBand> bands = new List<UltraGridBand>();
        private readonly Appearance appearance = new Appearance();
        private readonly UltraGridOverride layoutOverride = new UltraGridOverride();
        private readonly GroupByBox groupByBox = new GroupByBox();

        public List<UltraGridBand> Bands { get { return bands; } }
        /// <summary>
        /// Kept but never read here, unlike Infragistics, where ResizeAllColumns fits the columns
        /// to the grid's width.
        /// </summary>
        public AutoFitStyle AutoFitStyle { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public Appearance Appearance { get { return appearance; } }
        public UltraGridOverride Override { get { return layoutOverride; } }
        public GroupByBox GroupByBox { get { return groupByBox; } }

        internal DataView View { get; private set; }

        /// <summary>Binds a DataTable, or a DataSet's first table, as band 0; changed runs on every change of its rows.</summary>
        internal void Bind(object dataSource, Action changed)
        {
            // Only the DataSet's first table becomes a band here; Infragistics also shows a
            // DataSet's related tables as child bands.
            DataSet dataSet = dataSource as DataSet;
            View = new DataView(dataSet != null ? dataSet.Tables[0] : (DataTable)dataSource);
            View.ListChanged += delegate { changed(); };
            bands.Clear();
            bands.Add(new UltraGridBand(View));
        }

        /// <summary>The bound rows in list order; a row already shown keeps its cells and their appearance.</summary>
        internal List<UltraGridRow> MakeRows(List<UltraGridRow> shown)
        {
            Dictionary<DataRow, UltraGridRow> known = new Dictionary<DataRow, UltraGridRow>();
            foreach (UltraGridRow row in shown)
                known[row.Row] = row;
            List<UltraGridRow> rows = new List<UltraGridRow>();
            foreach (DataRowView item in View)
            {
                UltraGridRow row;
                if (!known.TryGetValue(item.Row, out row))
                    row = new UltraGridRow(item.Row, bands[0]);
                rows.Add(row);
            }
            return rows;
        }
    }
}
