// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView, data half: reads the grid's data source through
// WinForms list binding, sorts and groups its rows, keeps the focused and selected rows, and edits cells
// through the columns' repository editors (RepositoryItem.CreateEditor / BaseEdit.EditValue), raising the
// row and cell events. Drawing and input are in GridView.Paint.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView : BaseView
    {
        private sealed class GroupRow
        {
            public GridColumn Column;
            public object Value;
            public int Level, FirstDataRow;
        }

        private IList _list;
        private PropertyDescriptorCollection _props;
        private readonly Dictionary<GridColumn, PropertyDescriptor> _propOf = new Dictionary<GridColumn, PropertyDescriptor>();
        private int[] _rowToList = new int[0], _listToRow = new int[0];
        /// <summary>
        /// Every group's rows stay in this list, so group rows are never collapsed here; DevExpress
        /// shows new groups collapsed unless the options say to expand them.
        /// </summary>
        private readonly List<int> _display = new List<int>();
        private readonly List<GroupRow> _groups = new List<GroupRow>();
        private readonly List<GridColumn> _shown = new List<GridColumn>();
        private readonly HashSet<int> _selected = new HashSet<int>();
        private IBindingList _boundList;
        private object _readSource;
        private bool _orderDirty, _rowsDirty, _posting;
        private int _groupCount, _focusedHandle = GridControl.InvalidRowHandle;
        private GridColumn _focusedColumn;
        private Control _editor;
        private int _editRow;
        private GridColumn _editColumn;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            SortInfo = new GridColumnSortInfoCollection(this);
        }

        public GridView(GridControl gridControl) : this() { GridControl = gridControl; }

        public GridColumnCollection Columns { get; }
        public GridColumnSortInfoCollection SortInfo { get; }
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public GridOptionsEditForm OptionsEditForm { get; } = new GridOptionsEditForm();
        public DrawFocusRectStyle FocusRectStyle { get; set; } = DrawFocusRectStyle.CellFocus;
        public int ColumnPanelRowHeight { get; set; } = -1;
        public int LevelIndent { get; set; } = -1;
        public int DetailHeight { get; set; } = 350;
        public int FixedLineWidth { get; set; } = 2;
        /// <summary>
        /// Only stored here: this stub applies no row filter at all, while DevExpress hides rows
        /// that fail the view's active filter when this is true.
        /// </summary>
        public bool ActiveFilterEnabled { get; set; } = true;

        public event CellValueChangedEventHandler CellValueChanged;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event RowAllowEventHandler BeforeLeaveRow;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event RowCellClickEventHandler RowCellClick;
        public event RowCellStyleEventHandler RowCellStyle;
        public event SelectionChangedEventHandler SelectionChanged;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;

        #region Columns, sorting and grouping

        public int GroupCount
        {
            get => Math.Min(_groupCount, SortInfo.Count);
            set => SetGroupCountCore(Math.Max(0, value));
        }

        internal void SetGroupCountCore(int count) { _groupCount = count; OnSortChanged(); }

        /// <summary>The visible columns in their on-screen order.</summary>
        public List<GridColumn> VisibleColumns { get { EnsureColumnOrder(); return _shown.ToList(); } }

        internal int GetColumnVisibleIndex(GridColumn column) { EnsureColumnOrder(); return _shown.IndexOf(column); }

        private void EnsureColumnOrder()
        {
            if (!_orderDirty) return;
            _orderDirty = false;
            _shown.Clear();
            _shown.AddRange(Columns.Where(c => c.Visible).OrderBy(c => c.RawVisibleIndex < 0 ? int.MaxValue : c.RawVisibleIndex));
        }

        internal void OnColumnVisibleChanged(GridColumn column, int index)
        {
            column.RawVisibleIndex = index;
            if (IsInitializing) { _orderDirty = true; return; }
            EnsureColumnOrder();
            _shown.Remove(column);
            if (index >= 0) _shown.Insert(Math.Min(index, _shown.Count), column);
            LayoutChanged();
        }

        internal void OnColumnAdded(GridColumn column)
        {
            _propOf.Remove(column);
            if (column.Visible) OnColumnVisibleChanged(column, column.RawVisibleIndex);
            else LayoutChanged();
        }

        internal void OnColumnRemoved(GridColumn column)
        {
            if (_editColumn == column) HideEditor();
            EnsureColumnOrder();
            _shown.Remove(column);
            _propOf.Remove(column);
            if (_focusedColumn == column) _focusedColumn = null;
            SortInfo.RemoveColumn(column);
            column.View = null;
            LayoutChanged();
        }

        internal void OnColumnDataChanged() { _propOf.Clear(); OnSortChanged(); }

        internal void OnSortChanged()
        {
            if (IsUpdating) { _rowsDirty = true; return; }
            BuildRows(false);
        }

        public void ClearSorting() => SortInfo.ClearSorting();

        /// <summary>Makes one visible column for each property of the data source's rows.</summary>
        public void PopulateColumns()
        {
            Columns.Clear();
            if (_props == null) return;
            foreach (PropertyDescriptor pd in _props)
                if (pd.IsBrowsable) Columns.Add(new GridColumn { FieldName = pd.Name, Caption = pd.DisplayName, Visible = true });
        }

        #endregion

        #region Data

        internal override void OnDataSourceChanged()
        {
            if (IsInitializing || !IsMainView) { _rowsDirty = true; return; }
            BuildRows(true);
        }

        internal override void OnEndUpdate()
        {
            if (IsUpdating) return;
            if (_rowsDirty || _readSource != GridControl?.DataSource) BuildRows(_readSource != GridControl?.DataSource);
            else LayoutChanged();
        }

        public override void RefreshData()
        {
            if (IsUpdating) { _rowsDirty = true; return; }
            BuildRows(false);
        }

        /// <summary>
        /// This stub only repaints; DevExpress RefreshRow reads the row's values from the data
        /// source again before repainting it.
        /// </summary>
        public void RefreshRow(int rowHandle) => Invalidate();

        private void ReadSource()
        {
            object source = IsMainView ? GridControl.DataSource : null;
            _readSource = source;
            IList list = null;
            if (source != null)
            {
                object l = ListBindingHelper.GetList(source, GridControl.DataMember);
                list = l as IList ?? (l is IEnumerable en ? new ArrayList(en.Cast<object>().ToList()) : null);
            }
            if (_boundList != null) _boundList.ListChanged -= OnListChanged;
            _boundList = list as IBindingList;
            if (_boundList != null) _boundList.ListChanged += OnListChanged;
            _list = list;
            _props = list != null ? ListBindingHelper.GetListItemProperties(list) : null;
            _propOf.Clear();
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged && _posting) return;
            RefreshData();
        }

        /// <summary>Reads the data source again, sorts and groups its rows and keeps the focused row.</summary>
        private void BuildRows(bool newSource)
        {
            _rowsDirty = false;
            if (_editor != null && !_posting) CloseEditor();
            int focusedList = newSource ? -1 : GetDataSourceRowIndex(_focusedHandle);
            int oldFocus = _focusedHandle;
            var oldSelected = _selected.ToList();
            ReadSource();
            _rowToList = _listToRow = new int[0];
            _display.Clear();
            _groups.Clear();
            if (newSource && Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns && _props != null) PopulateColumns();
            EnsureColumnOrder();
            int n = _list?.Count ?? 0;
            var sorts = SortInfo.Where(s => s.SortOrder != ColumnSortOrder.None).ToList();
            var order = Enumerable.Range(0, n);
            if (sorts.Count > 0) order = order.OrderBy(i => i, Comparer<int>.Create((a, b) => CompareRows(a, b, sorts)));
            _rowToList = order.ToArray();
            _listToRow = new int[n];
            for (int h = 0; h < n; h++) _listToRow[_rowToList[h]] = h;
            int groups = GroupCount;
            object[] previous = null;
            for (int h = 0; h < n; h++)
            {
                if (groups > 0)
                {
                    var key = new object[groups];
                    for (int level = 0; level < groups; level++) key[level] = GetListValue(_rowToList[h], SortInfo[level].Column);
                    int first = 0;
                    while (previous != null && first < groups && Equals(key[first], previous[first])) first++;
                    for (int level = first; level < groups; level++)
                    {
                        _groups.Add(new GroupRow { Column = SortInfo[level].Column, Value = key[level], Level = level, FirstDataRow = h });
                        _display.Add(-_groups.Count);
                    }
                    previous = key;
                }
                _display.Add(h);
            }

            if (newSource) _selected.Clear(); else _selected.RemoveWhere(i => i >= n);
            if (_focusedColumn == null || !_shown.Contains(_focusedColumn)) _focusedColumn = _shown.FirstOrDefault(c => c.OptionsColumn.AllowFocus);
            int focus = n == 0 ? GridControl.InvalidRowHandle
                : focusedList >= 0 && focusedList < n ? _listToRow[focusedList]
                : newSource || oldFocus < 0 ? 0 : Math.Min(oldFocus, n - 1);
            _focusedHandle = focus;
            if (!OptionsSelection.MultiSelect) { _selected.Clear(); if (focus >= 0) _selected.Add(_rowToList[focus]); }
            LayoutChanged();
            if (focus != oldFocus || newSource) FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(oldFocus, focus));
            if (!oldSelected.SequenceEqual(_selected)) RaiseSelectionChanged();
        }

        private int CompareRows(int a, int b, List<GridColumnSortInfo> sorts)
        {
            foreach (var s in sorts)
            {
                object v1 = GetListValue(a, s.Column), v2 = GetListValue(b, s.Column);
                int r;
                var e = new CustomColumnSortEventArgs(s.Column, v1, v2, a, b, s.SortOrder);
                if (s.Column.SortMode == ColumnSortMode.Custom) CustomColumnSort?.Invoke(this, e);
                if (e.Handled) r = e.Result;
                else if (s.Column.SortMode == ColumnSortMode.DisplayText)
                    r = string.Compare(GetDisplayText(a, s.Column, v1), GetDisplayText(b, s.Column, v2), StringComparison.CurrentCulture);
                else r = CompareValues(v1, v2);
                if (s.SortOrder == ColumnSortOrder.Descending) r = -r;
                if (r != 0) return r;
            }
            return 0;
        }

        private static int CompareValues(object v1, object v2)
        {
            if (v1 is DBNull) v1 = null;
            if (v2 is DBNull) v2 = null;
            if (v1 == null || v2 == null) return v1 == null ? (v2 == null ? 0 : -1) : 1;
            if (v1 is string s1 && v2 is string s2) return string.Compare(s1, s2, StringComparison.CurrentCulture);
            try { return Comparer.Default.Compare(v1, v2); }
            catch (ArgumentException) { return string.Compare(v1.ToString(), v2.ToString(), StringComparison.CurrentCulture); }
        }

        private PropertyDescriptor GetProperty(GridColumn column)
        {
            if (column == null || _props == null) return null;
            if (!_propOf.TryGetValue(column, out var pd)) _propOf[column] = pd = _props.Find(column.FieldName, true);
            return pd;
        }

        private object GetListValue(int listIndex, GridColumn column)
        {
            var pd = GetProperty(column);
            if (pd == null || _list == null || listIndex < 0 || listIndex >= _list.Count) return null;
            object row = _list[listIndex];
            return row == null ? null : pd.GetValue(row);
        }

        /// <summary>The number of rows on screen when all groups are open, group rows included.</summary>
        public int RowCount => _display.Count;
        public int DataRowCount => _rowToList.Length;

        public bool IsValidRowHandle(int rowHandle) => IsDataRow(rowHandle) || IsGroupRow(rowHandle);
        public bool IsDataRow(int rowHandle) => rowHandle >= 0 && rowHandle < _rowToList.Length;
        public bool IsGroupRow(int rowHandle) => rowHandle < 0 && rowHandle >= -_groups.Count;
        public int GetVisibleRowHandle(int visibleIndex) => visibleIndex >= 0 && visibleIndex < _display.Count ? _display[visibleIndex] : GridControl.InvalidRowHandle;
        public int GetVisibleIndex(int rowHandle) => _display.IndexOf(rowHandle);
        public int GetDataSourceRowIndex(int rowHandle) => IsDataRow(rowHandle) ? _rowToList[rowHandle] : -1;
        public int GetRowHandle(int dataSourceRowIndex) => dataSourceRowIndex >= 0 && dataSourceRowIndex < _listToRow.Length ? _listToRow[dataSourceRowIndex] : GridControl.InvalidRowHandle;
        public object GetRow(int rowHandle) => IsDataRow(rowHandle) ? _list[_rowToList[rowHandle]] : null;
        public DataRow GetDataRow(int rowHandle) => (GetRow(rowHandle) as DataRowView)?.Row;
        public object GetFocusedRow() => GetRow(_focusedHandle);
        public DataRow GetFocusedDataRow() => GetDataRow(_focusedHandle);

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            if (IsGroupRow(rowHandle)) { var g = _groups[-rowHandle - 1]; return g.Column == column ? g.Value : null; }
            return GetListValue(GetDataSourceRowIndex(rowHandle), column);
        }

        public object GetRowCellValue(int rowHandle, string fieldName) => GetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName));
        public string GetRowCellDisplayText(int rowHandle, GridColumn column) => GetDisplayText(GetDataSourceRowIndex(rowHandle), column, GetRowCellValue(rowHandle, column), GetEditItem(rowHandle, column));
        public object FocusedValue => _editor != null && _editRow == _focusedHandle && _editColumn == _focusedColumn ? ReadEditor() : GetRowCellValue(_focusedHandle, _focusedColumn);

        /// <summary>Stores a value in a cell through the column's property and raises CellValueChanged.</summary>
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            var pd = GetProperty(column);
            object row = GetRow(rowHandle);
            if (pd == null || row == null) return;
            Type type = Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType;
            if (!TryConvert(value, type, out object converted)) return;
            bool wasPosting = _posting;
            _posting = true;
            try
            {
                pd.SetValue(row, converted);
                (row as IEditableObject)?.EndEdit();
            }
            finally { _posting = wasPosting; }
            Invalidate();
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, converted));
        }

        public void SetRowCellValue(int rowHandle, string fieldName, object value) => SetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName), value);

        private static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            if (value == null || value is DBNull || (value is string s0 && s0.Length == 0 && type != typeof(string)))
            {
                result = type.IsValueType ? null : value is DBNull ? value : null;
                return !type.IsValueType || type == typeof(DBNull);
            }
            if (type.IsInstanceOfType(value)) return true;
            try
            {
                if (type.IsEnum) { result = value is string es ? Enum.Parse(type, es) : Enum.ToObject(type, value); return true; }
                if (value is string s)
                {
                    var converter = TypeDescriptor.GetConverter(type);
                    if (converter.CanConvertFrom(typeof(string))) { result = converter.ConvertFromString(null, CultureInfo.CurrentCulture, s); return true; }
                }
                result = Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException || ex is NotSupportedException)
            {
                return false;
            }
        }

        internal string GetDisplayText(int listIndex, GridColumn column, object value, RepositoryItem item = null)
        {
            // The column's own display format, when it has one, wins over the editor item's text.
            var format = column.DisplayFormat;
            bool columnFormat = format.FormatType != FormatType.None && !string.IsNullOrEmpty(format.FormatString);
            string text = item != null && !columnFormat ? item.GetDisplayText(value) : format.GetDisplayText(value is DBNull ? null : value);
            if (CustomColumnDisplayText == null) return text;
            var e = new CustomColumnDisplayTextEventArgs(column, value, text, listIndex);
            CustomColumnDisplayText(this, e);
            return e.DisplayText;
        }

        private string GetGroupText(int groupHandle)
        {
            var g = _groups[-groupHandle - 1];
            int listIndex = _rowToList[g.FirstDataRow];
            return g.Column.Caption + ": " + GetDisplayText(listIndex, g.Column, g.Value, g.Column.ColumnEdit);
        }

        #endregion

        #region Focus and selection

        public int FocusedRowHandle
        {
            get => _focusedHandle;
            set => SetFocusedRow(value, true);
        }

        public GridColumn FocusedColumn
        {
            get => _focusedColumn;
            set
            {
                if (_focusedColumn == value) return;
                CloseEditor();
                var prev = _focusedColumn;
                _focusedColumn = value;
                if (value != null) MakeColumnVisible(value);
                Invalidate();
                FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(prev, value));
            }
        }

        /// <summary>Moves the focus to a row (clamped to the rows there are); BeforeLeaveRow may refuse it.</summary>
        private bool SetFocusedRow(int handle, bool selectIt)
        {
            if (_display.Count == 0) handle = GridControl.InvalidRowHandle;
            else if (!IsGroupRow(handle)) handle = Math.Max(0, Math.Min(_rowToList.Length - 1, handle));
            if (handle == _focusedHandle) return true;
            CloseEditor();
            if (_focusedHandle != GridControl.InvalidRowHandle && BeforeLeaveRow != null)
            {
                var allow = new RowAllowEventArgs(_focusedHandle, true);
                BeforeLeaveRow(this, allow);
                if (!allow.Allow) return false;
            }
            int prev = _focusedHandle;
            _focusedHandle = handle;
            bool selectionChanged = false;
            if (selectIt || !OptionsSelection.MultiSelect)
            {
                selectionChanged = _selected.Count != (IsDataRow(handle) ? 1 : 0) || (IsDataRow(handle) && !_selected.Contains(_rowToList[handle]));
                _selected.Clear();
                if (IsDataRow(handle)) _selected.Add(_rowToList[handle]);
            }
            MakeRowVisible(handle);
            Invalidate();
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, handle));
            if (selectionChanged) RaiseSelectionChanged();
            return true;
        }

        public int SelectedRowsCount => _selected.Count;
        public bool IsRowSelected(int rowHandle) => IsDataRow(rowHandle) && _selected.Contains(_rowToList[rowHandle]);
        public int[] GetSelectedRows() => _selected.Select(i => _listToRow[i]).OrderBy(h => h).ToArray();

        public void SelectRow(int rowHandle)
        {
            if (!IsDataRow(rowHandle) || !_selected.Add(_rowToList[rowHandle])) return;
            Invalidate();
            RaiseSelectionChanged();
        }

        public void UnselectRow(int rowHandle)
        {
            if (!IsDataRow(rowHandle) || !_selected.Remove(_rowToList[rowHandle])) return;
            Invalidate();
            RaiseSelectionChanged();
        }

        public void SelectRange(int startRowHandle, int endRowHandle)
        {
            for (int h = Math.Min(startRowHandle, endRowHandle); h <= Math.Max(startRowHandle, endRowHandle); h++)
                if (IsDataRow(h)) _selected.Add(_rowToList[h]);
            Invalidate();
            RaiseSelectionChanged();
        }

        public void SelectAll()
        {
            if (!OptionsSelection.MultiSelect) return;
            for (int i = 0; i < _rowToList.Length; i++) _selected.Add(i);
            Invalidate();
            RaiseSelectionChanged();
        }

        public void ClearSelection()
        {
            if (_selected.Count == 0) return;
            _selected.Clear();
            Invalidate();
            RaiseSelectionChanged();
        }

        /// <summary>
        /// The arguments carry no change action or controller row here, unlike DevExpress, whose
        /// SelectionChanged arguments say what kind of change happened and to which row.
        /// </summary>
        private void RaiseSelectionChanged() =>
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());

        #endregion

        #region In-cell editing

        public bool IsEditing => _editor != null;
        public Control ActiveEditor => _editor;
        public object EditingValue => _editor != null ? ReadEditor() : null;

        internal RepositoryItem GetEditItem(int rowHandle, GridColumn column)
        {
            RepositoryItem item = column.ColumnEdit;
            if (CustomRowCellEdit == null || !IsDataRow(rowHandle)) return item;
            var e = new CustomRowCellEditEventArgs(rowHandle, column, item, GetRowCellValue(rowHandle, column));
            CustomRowCellEdit(this, e);
            return e.RepositoryItem;
        }

        internal bool CanEdit(GridColumn column)
        {
            var pd = GetProperty(column);
            return OptionsBehavior.Editable && !OptionsBehavior.ReadOnly && column.OptionsColumn.AllowEdit
                && !column.OptionsColumn.ReadOnly && pd != null && !pd.IsReadOnly;
        }

        /// <summary>
        /// Opens the editor of the focused cell: ShowingEditor may cancel it; the column's repository item (or
        /// the one CustomRowCellEdit picks) makes the editor control, a text box when there is none.
        /// </summary>
        public void ShowEditor()
        {
            if (_editor != null || GridControl == null || !IsDataRow(_focusedHandle) || _focusedColumn == null || !CanEdit(_focusedColumn)) return;
            var cancel = new CancelEventArgs();
            ShowingEditor?.Invoke(this, cancel);
            if (cancel.Cancel) return;
            int handle = _focusedHandle;
            GridColumn column = _focusedColumn;
            MakeRowVisible(handle);
            MakeColumnVisible(column);
            object value = GetRowCellValue(handle, column);
            // With no repository item for the cell, this stub falls back to a plain WinForms
            // TextBox, unlike DevExpress, which picks a default editor from the column's data
            // type.
            Control editor = GetEditItem(handle, column)?.CreateEditor();
            if (editor is BaseEdit edit) edit.EditValue = value;
            else if (editor == null) editor = new TextBox { BorderStyle = BorderStyle.None, Text = value is DBNull ? "" : Convert.ToString(value, CultureInfo.CurrentCulture) };
            var bounds = GetCellBounds(handle, column);
            if (bounds.IsEmpty) { editor.Dispose(); return; }
            editor.Bounds = bounds;
            _editor = editor;
            _editRow = handle;
            _editColumn = column;
            GridControl.Controls.Add(editor);
            editor.BringToFront();
            editor.Focus();
            if (editor is TextBox box) box.SelectAll();
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }

        private object ReadEditor() => _editor is BaseEdit edit ? edit.EditValue : _editor?.Text;

        /// <summary>Stores the editor's value in its cell (raising CellValueChanged when it changed).</summary>
        public bool PostEditor()
        {
            if (_editor == null || _posting) return true;
            object value = ReadEditor();
            object old = GetRowCellValue(_editRow, _editColumn);
            if (Equals(value, old) || (value is string s && Convert.ToString(old, CultureInfo.CurrentCulture) == s)) return true;
            _posting = true;
            try { SetRowCellValue(_editRow, _editColumn, value); }
            finally { _posting = false; }
            // This stub returns true even when the value could not be converted and
            // SetRowCellValue stored nothing, and it raises no ValidatingEditor; DevExpress
            // validates the value and returns false when it is not posted.
            return true;
        }

        public void CloseEditor()
        {
            if (_editor == null) return;
            PostEditor();
            HideEditor();
        }

        /// <summary>Closes the editor without storing its value.</summary>
        public void HideEditor()
        {
            if (_editor == null) return;
            var editor = _editor;
            _editor = null;
            _editColumn = null;
            bool hadFocus = editor.ContainsFocus;
            GridControl?.Controls.Remove(editor);
            editor.Dispose();
            if (hadFocus) GridControl?.Focus();
            Invalidate();
            HiddenEditor?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Flips a check box cell (a boolean value, or a check edit item) without opening an editor.</summary>
        private bool ToggleCheckCell(int handle, GridColumn column)
        {
            if (!IsCheckCell(handle, column) || !CanEdit(column)) return false;
            var cancel = new CancelEventArgs();
            ShowingEditor?.Invoke(this, cancel);
            if (cancel.Cancel) return true;
            SetRowCellValue(handle, column, !(GetRowCellValue(handle, column) is bool b && b));
            return true;
        }

        private bool IsCheckCell(int handle, GridColumn column)
        {
            var item = GetEditItem(handle, column);
            var pd = GetProperty(column);
            Type type = pd == null ? null : Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType;
            return item == null ? type == typeof(bool) : item is RepositoryItemCheckEdit;
        }

        #endregion
    }
}
