// Stand-in for the DevExpress WinForms grid, written from the callers in this repository:
// GridControl binds its GridView to a DataTable, DataView or IList and shows the rows in an inner
// DataGridView; the view knows columns, sorting, the focused and selected rows and cell values, and
// exports to .xls/.xlsx through NPOI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using NPOI.SS.UserModel;

namespace DevExpress.XtraGrid
{
    public class ViewRepositoryCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views) { foreach (BaseView v in views) Add(v); }
    }

    public class GridControl : Control, ISupportInitialize
    {
        internal readonly DataGridView Display = new DataGridView();
        object dataSource;
        BaseView mainView;

        public GridControl()
        {
            Display.Dock = DockStyle.Fill;
            Display.ReadOnly = true;
            Display.AllowUserToAddRows = false;
            Display.AllowUserToDeleteRows = false;
            Display.RowHeadersVisible = false;
            Display.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Display.DragEnter += (s, e) => OnDragEnter(e);
            Display.DragOver += (s, e) => OnDragOver(e);
            Display.DragDrop += (s, e) => OnDragDrop(e);
            Controls.Add(Display);
        }

        /// <summary>
        /// Only stored. Nothing in this grid reads SkinName or UseDefaultLookAndFeel, while
        /// DevExpress paints the grid with the look it names.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();
        public bool AllowLinkFormatPainter { get; set; }

        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set { base.AllowDrop = value; Display.AllowDrop = value; }
        }

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; mainView?.OnDataSourceChanged(); }
        }

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                if (value != null)
                {
                    value.GridControl = this;
                    value.OnDataSourceChanged();
                }
            }
        }

        public void RefreshDataSource() { mainView?.OnDataSourceChanged(); }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        int visibleIndex = -1, sortIndex = -1;
        ColumnSortOrder sortOrder;
        string caption = "";

        internal GridView View;

        public string FieldName { get; set; } = "";
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        /// <summary>
        /// Here every new column gets an empty RepositoryItem, so code that tests ColumnEdit for
        /// null always finds a value. In DevExpress it starts as null and the column uses its
        /// default editor.
        /// </summary>
        public RepositoryItem ColumnEdit { get; set; } = new RepositoryItem();

        public string Caption { get { return caption; } set { caption = value ?? ""; View?.LayoutChanged(); } }

        public bool Visible
        {
            get { return visibleIndex >= 0; }
            set
            {
                if (value == Visible) return;
                VisibleIndex = value ? (View == null ? 0 : View.Columns.Max(c => c.visibleIndex) + 1) : -1;
            }
        }

        public int VisibleIndex { get { return visibleIndex; } set { visibleIndex = value; View?.LayoutChanged(); } }

        public int SortIndex { get { return sortIndex; } set { sortIndex = value; View?.RefreshData(); } }

        public ColumnSortOrder SortOrder { get { return sortOrder; } set { sortOrder = value; View?.RefreshData(); } }

        internal string HeaderText { get { return caption.Length > 0 ? caption : FieldName; } }

        // Sorted columns: SortIndex gives the order; a SortIndex without an order sorts ascending.
        internal bool IsSorted { get { return sortIndex >= 0 || sortOrder != ColumnSortOrder.None; } }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        readonly GridView view;
        internal GridColumnCollection(GridView view) { this.view = view; }

        public GridColumn this[string fieldName] { get { return ColumnByFieldName(fieldName); } }

        public GridColumn ColumnByFieldName(string fieldName) { return this.FirstOrDefault(c => c.FieldName == fieldName); }

        protected override void InsertItem(int index, GridColumn item)
        {
            item.View = view;
            base.InsertItem(index, item);
        }
    }
}

namespace DevExpress.XtraGrid.FilterEditor
{
    // The code imports this namespace without naming anything in it.
    internal static class FilterEditorNamespace { }
}

namespace DevExpress.XtraGrid.Repository
{
    // The code imports this namespace without naming anything in it.
    internal static class RepositoryNamespace { }
}

namespace DevExpress.XtraGrid.Views.Layout
{
    // The code imports this namespace without naming anything in it.
    internal static class LayoutNamespace { }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public GridControl GridControl { get; set; }

        public event EventHandler DoubleClick, Click, GotFocus;

        // What a user's double-click or click on the grid does.
        public void RaiseDoubleClick() { DoubleClick?.Invoke(this, EventArgs.Empty); }
        public void RaiseClick() { Click?.Invoke(this, EventArgs.Empty); }
        internal void RaiseGotFocus() { GotFocus?.Invoke(this, EventArgs.Empty); }

        internal abstract void OnDataSourceChanged();

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { CellFocus, RowFocus }

    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    /// <summary>
    /// These option classes only store their flags. Apart from OptionsSelection.MultiSelect,
    /// nothing in this grid reads them. For example, the inner DataGridView stays read-only
    /// whatever Editable says, and it shows no group panel, indicator or auto-filter row.
    /// DevExpress changes the grid's editing and layout from these flags.
    /// </summary>
    public class GridOptionsBehavior { public bool Editable { get; set; } = true; }
    public class GridOptionsDetail { public bool EnableMasterViewMode { get; set; } = true; }
    public class GridOptionsFilter { public bool AllowFilterEditor { get; set; } = true; }
    public class GridOptionsPrint { public bool UsePrintStyles { get; set; } = true; }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
    }

    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowRowSizing { get; set; }
    }

    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
        public bool MultiSelect { get; set; }
    }

    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowPreview { get; set; }
        public bool ShowDetailButtons { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool RowAutoHeight { get; set; }
        public bool ColumnAutoWidth { get; set; } = true;
    }

    public class GridView : BaseView
    {
        // Row handle of "no row".
        const int InvalidRowHandle = int.MinValue;

        List<object> rows = new List<object>();
        List<object> selected = new List<object>();
        PropertyDescriptorCollection fields = PropertyDescriptorCollection.Empty;
        IList bound;
        GridControl shown;
        int focused = InvalidRowHandle;
        bool updating;

        public GridView() { Columns = new GridColumnCollection(this); }

        public GridColumnCollection Columns { get; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public event RowStyleEventHandler RowStyle;
        public event EventHandler SelectionChanged, RowCountChanged;

        public int RowCount { get { return rows.Count; } }
        public int DataRowCount { get { return rows.Count; } }
        public int SelectedRowsCount { get { return selected.Count; } }
        public object FocusedRowObject { get { return GetFocusedRow(); } }

        public int FocusedRowHandle
        {
            get { return focused; }
            set
            {
                focused = IsValid(value) ? value : InvalidRowHandle;
                SetSelection(IsValid(focused) ? new List<object> { rows[focused] } : new List<object>());
                ShowFocus();
            }
        }

        public object GetFocusedRow() { return GetRow(focused); }

        public object GetFocusedRowCellValue(string fieldName) { return GetRowCellValue(focused, fieldName); }

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            object row = GetRow(rowHandle);
            PropertyDescriptor field = fieldName == null ? null : fields.Find(fieldName, false);
            return row == null || field == null ? null : field.GetValue(row);
        }

        public int[] GetSelectedRows() { return selected.Select(r => rows.IndexOf(r)).OrderBy(i => i).ToArray(); }

        /// <summary>
        /// Does nothing here, so columns keep the DataGridView's default widths. In DevExpress it
        /// resizes each column to fit its header and cell contents.
        /// </summary>
        public void BestFitColumns() { }

        // Re-reads the rows from the data source (sorted by the sorted columns) and redraws.
        public void RefreshData()
        {
            object focusedRow = GetFocusedRow();
            int oldCount = rows.Count;
            IList list = GetList();
            IEnumerable<object> read = list == null ? Enumerable.Empty<object>() : list.Cast<object>();
            IOrderedEnumerable<object> sorted = null;
            foreach (GridColumn c in Columns.Where(c => c.IsSorted).OrderBy(c => c.SortIndex < 0 ? int.MaxValue : c.SortIndex).ToList())
            {
                PropertyDescriptor field = fields.Find(c.FieldName, false);
                if (field == null) continue;
                Func<object, object> key = r => { object v = field.GetValue(r); return v == DBNull.Value ? null : v; };
                bool desc = c.SortOrder == ColumnSortOrder.Descending;
                sorted = sorted == null ? (desc ? read.OrderByDescending(key, Comparer<object>.Default) : read.OrderBy(key, Comparer<object>.Default))
                                        : (desc ? sorted.ThenByDescending(key, Comparer<object>.Default) : sorted.ThenBy(key, Comparer<object>.Default));
            }
            rows = (sorted ?? read).ToList();

            int index = focusedRow == null ? -1 : rows.FindIndex(r => SameRow(r, focusedRow));
            if (index < 0) index = rows.Count == 0 ? InvalidRowHandle : (focused >= 0 ? Math.Min(focused, rows.Count - 1) : 0);
            focused = index;
            List<object> keep = rows.Where(r => selected.Any(s => SameRow(r, s))).ToList();
            if (keep.Count == 0 && IsValid(focused)) keep.Add(rows[focused]);
            SetSelection(keep);
            UpdateDisplay();
            if (oldCount != rows.Count) RowCountChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ExportToXls(string filePath) { Export(filePath, new NPOI.HSSF.UserModel.HSSFWorkbook()); }

        public void ExportToXlsx(string filePath) { Export(filePath, new NPOI.XSSF.UserModel.XSSFWorkbook()); }

        // Writes the visible columns (captions as the header row) and all rows in view order.
        void Export(string filePath, IWorkbook book)
        {
            ISheet sheet = book.CreateSheet("Sheet1");
            ICellStyle dateStyle = book.CreateCellStyle();
            dateStyle.DataFormat = book.CreateDataFormat().GetFormat("yyyy-mm-dd hh:mm:ss");
            List<GridColumn> columns = VisibleColumns();
            IRow header = sheet.CreateRow(0);
            for (int c = 0; c < columns.Count; c++) header.CreateCell(c).SetCellValue(columns[c].HeaderText);
            for (int r = 0; r < rows.Count; r++)
            {
                IRow row = sheet.CreateRow(r + 1);
                for (int c = 0; c < columns.Count; c++)
                {
                    object value = GetRowCellValue(r, columns[c].FieldName);
                    if (value == null || value == DBNull.Value) continue;
                    ICell cell = row.CreateCell(c);
                    if (value is DateTime) { cell.SetCellValue((DateTime)value); cell.CellStyle = dateStyle; }
                    else if (value is bool) cell.SetCellValue((bool)value);
                    else if (value is byte || value is short || value is int || value is long || value is float || value is double || value is decimal)
                        cell.SetCellValue(Convert.ToDouble(value));
                    else cell.SetCellValue(Convert.ToString(value));
                }
            }
            using (FileStream stream = File.Create(filePath)) book.Write(stream);
        }

        internal override void OnDataSourceChanged()
        {
            IList list = GetList();
            if (list != bound)
            {
                focused = InvalidRowHandle; // a new source starts on its first row
                if (bound is IBindingList) ((IBindingList)bound).ListChanged -= OnListChanged;
                if (list is IBindingList) ((IBindingList)list).ListChanged += OnListChanged;
                bound = list;
            }
            fields = list == null ? PropertyDescriptorCollection.Empty : ListBindingHelper.GetListItemProperties(list);
            if (Columns.Count == 0)
                foreach (PropertyDescriptor field in fields)
                    Columns.Add(new GridColumn { FieldName = field.Name, VisibleIndex = Columns.Count });
            RefreshData();
        }

        internal void LayoutChanged() { UpdateDisplay(); }

        void OnListChanged(object sender, ListChangedEventArgs e) { RefreshData(); }

        IList GetList()
        {
            object source = GridControl?.DataSource;
            IListSource listSource = source as IListSource;
            return listSource != null ? listSource.GetList() : source as IList;
        }

        bool IsValid(int rowHandle) { return rowHandle >= 0 && rowHandle < rows.Count; }

        object GetRow(int rowHandle) { return IsValid(rowHandle) ? rows[rowHandle] : null; }

        static bool SameRow(object a, object b)
        {
            DataRowViewKey(ref a);
            DataRowViewKey(ref b);
            return Equals(a, b);
        }

        static void DataRowViewKey(ref object row)
        {
            System.Data.DataRowView view = row as System.Data.DataRowView;
            if (view != null) row = view.Row;
        }

        List<GridColumn> VisibleColumns() { return Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList(); }

        void SetSelection(List<object> now)
        {
            bool changed = now.Count != selected.Count || now.Any(r => !selected.Contains(r));
            selected = now;
            if (changed) SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        // The inner DataGridView shows the visible columns and the rows, coloured by RowStyle.
        void UpdateDisplay()
        {
            DataGridView grid = GridControl?.Display;
            if (grid == null || updating) return;
            updating = true;
            try
            {
                if (shown != GridControl)
                {
                    shown = GridControl;
                    grid.CurrentCellChanged += (s, e) => { if (!updating && grid.CurrentCell != null) focused = grid.CurrentCell.RowIndex; };
                    grid.SelectionChanged += (s, e) => OnDisplaySelection(grid);
                    grid.DoubleClick += (s, e) => RaiseDoubleClick();
                    grid.Click += (s, e) => RaiseClick();
                    grid.GotFocus += (s, e) => RaiseGotFocus();
                }
                grid.MultiSelect = OptionsSelection.MultiSelect;
                grid.Rows.Clear();
                grid.Columns.Clear();
                List<GridColumn> columns = VisibleColumns();
                foreach (GridColumn c in columns) grid.Columns.Add(c.FieldName, c.HeaderText);
                if (columns.Count == 0) return;
                for (int r = 0; r < rows.Count; r++)
                {
                    int index = grid.Rows.Add(columns.Select(c => FormatCell(c, GetRowCellValue(r, c.FieldName))).ToArray());
                    RowStyleEventArgs style = new RowStyleEventArgs(r);
                    RowStyle?.Invoke(this, style);
                    if (!style.Appearance.BackColor.IsEmpty) grid.Rows[index].DefaultCellStyle.BackColor = style.Appearance.BackColor;
                }
            }
            finally { updating = false; }
            ShowFocus();
        }

        static object FormatCell(GridColumn column, object value)
        {
            return value == null || value == DBNull.Value ? column.ColumnEdit?.NullText ?? "" : column.DisplayFormat.Format(value);
        }

        void ShowFocus()
        {
            DataGridView grid = GridControl?.Display;
            if (grid == null || updating || grid.Columns.Count == 0 || grid.Rows.Count != rows.Count) return;
            updating = true;
            try
            {
                grid.ClearSelection();
                if (IsValid(focused)) grid.CurrentCell = grid.Rows[focused].Cells[0];
                foreach (object row in selected) grid.Rows[rows.IndexOf(row)].Selected = true;
            }
            finally { updating = false; }
        }

        void OnDisplaySelection(DataGridView grid)
        {
            if (updating) return;
            SetSelection(grid.SelectedRows.Cast<DataGridViewRow>().Where(r => IsValid(r.Index)).OrderBy(r => r.Index).Select(r => rows[r.Index]).ToList());
        }
    }
}
