// Stand-in for DevExpress.XtraGrid.Columns: grid columns (field, caption, visibility and order, width, editor,
// display format, sorting and grouping) and their collections.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    public enum FixedStyle { None, Left, Right }

    public partial class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowSize { get; set; } = true;
        public bool FixedWidth { get; set; }
        public DefaultBoolean AllowSort { get; set; }
        public DefaultBoolean AllowGroup { get; set; }
        public bool AllowMove { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; } = true;
    }

    public partial class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
    }

    /// <summary>
    /// A column of a grid view: shows the list property named by FieldName. A column that is not visible has
    /// VisibleIndex -1; the view keeps the order of the visible ones.
    /// </summary>
    public partial class GridColumn
    {
        private string _fieldName = "";
        private bool _visible;
        private int _visibleIndex = -1, _width = 75, _groupIndex = -1;
        private ColumnSortOrder _sortOrder;
        private FixedStyle _fixed;
        private string _caption;

        public string Name { get; set; }
        public object Tag { get; set; }
        public string ToolTip { get; set; }
        public GridView View { get; internal set; }
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        /// <summary>The value type of an unbound column (its cells show the list property of the same name, if any).</summary>
        public UnboundColumnType UnboundType { get; set; }
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public ColumnSortMode SortMode { get; set; }
        public ColumnFilterMode FilterMode { get; set; }
        public int MinWidth { get; set; } = 20;
        public int MaxWidth { get; set; }

        public string FieldName { get => _fieldName; set { _fieldName = value ?? ""; View?.OnColumnDataChanged(); } }
        /// <summary>
        /// An unset Caption gives FieldName in this stub; in the library Caption stays empty and
        /// the header text is built from the field name instead.
        /// </summary>
        public string Caption { get => _caption ?? FieldName; set { _caption = value; View?.Invalidate(); } }
        public int Width { get => _width; set { _width = Math.Max(MinWidth, MaxWidth > 0 ? Math.Min(MaxWidth, value) : value); View?.Invalidate(); } }
        public FixedStyle Fixed { get => _fixed; set { _fixed = value; View?.Invalidate(); } }
        public int AbsoluteIndex => View?.Columns.IndexOf(this) ?? -1;
        public int ColumnHandle => AbsoluteIndex;

        public bool Visible
        {
            get => _visible;
            set
            {
                if (_visible == value) return;
                _visible = value;
                if (View == null) _visibleIndex = value ? int.MaxValue : -1;
                else View.OnColumnVisibleChanged(this, value ? int.MaxValue : -1);
            }
        }

        public int VisibleIndex
        {
            get => View?.GetColumnVisibleIndex(this) ?? (_visibleIndex == int.MaxValue ? -1 : _visibleIndex);
            set
            {
                _visible = value >= 0;
                if (View == null) _visibleIndex = value;
                else View.OnColumnVisibleChanged(this, value);
            }
        }

        internal int RawVisibleIndex { get => _visibleIndex; set => _visibleIndex = value; }

        public ColumnSortOrder SortOrder
        {
            get => View == null ? _sortOrder : View.SortInfo.FirstOrDefault(s => s.Column == this)?.SortOrder ?? ColumnSortOrder.None;
            set { _sortOrder = value; View?.SortInfo.SetOrder(this, value); }
        }

        public int SortIndex => View == null ? -1 : View.SortInfo.IndexOf(View.SortInfo.FirstOrDefault(s => s.Column == this));

        public int GroupIndex
        {
            get => View == null ? _groupIndex : (SortIndex < View.GroupCount ? SortIndex : -1);
            set { _groupIndex = value; View?.SortInfo.SetGroup(this, value); }
        }

        /// <summary>Applies the sorting and grouping that were set before the column joined a view.</summary>
        internal void Attach(GridView view)
        {
            View = view;
            if (_sortOrder != ColumnSortOrder.None) view.SortInfo.SetOrder(this, _sortOrder);
            if (_groupIndex >= 0) view.SortInfo.SetGroup(this, _groupIndex);
        }
    }

    /// <summary>The columns of a view; the string indexer finds a column by field name (then by name).</summary>
    public partial class GridColumnCollection : Collection<GridColumn>
    {
        private readonly GridView _view;
        internal GridColumnCollection(GridView view) { _view = view; }

        public GridColumn this[string fieldName] =>
            this.FirstOrDefault(c => c.FieldName == fieldName) ?? this.FirstOrDefault(c => c.Name == fieldName);

        public GridColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);
        public GridColumn ColumnByName(string name) => this.FirstOrDefault(c => c.Name == name);
        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }

        public GridColumn AddField(string fieldName)
        {
            var c = new GridColumn { FieldName = fieldName };
            Add(c);
            return c;
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            item.Attach(_view);
            _view.OnColumnAdded(item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            _view.OnColumnRemoved(item);
        }

        protected override void ClearItems()
        {
            var items = this.ToList();
            base.ClearItems();
            foreach (var c in items) _view.OnColumnRemoved(c);
        }
    }

    public partial class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; internal set; }
    }

    /// <summary>
    /// The sorted columns of a view, in order; the first GroupCount of them group the rows. A column that is
    /// already sorted keeps its place when it is added again.
    /// </summary>
    public partial class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        private readonly GridView _view;
        internal GridColumnSortInfoCollection(GridView view) { _view = view; }

        public void AddRange(GridColumnSortInfo[] infos)
        {
            foreach (var i in infos) SetOrder(i.Column, i.SortOrder, false);
            _view.OnSortChanged();
        }

        public void ClearSorting()
        {
            int groups = _view.GroupCount;
            while (Count > groups) RemoveAt(Count - 1);
            _view.OnSortChanged();
        }

        internal void SetOrder(GridColumn column, ColumnSortOrder order, bool notify = true)
        {
            var info = this.FirstOrDefault(s => s.Column == column);
            if (order == ColumnSortOrder.None) { if (info != null) Remove(info); }
            else if (info != null) info.SortOrder = order;
            else Add(new GridColumnSortInfo(column, order));
            if (notify) _view.OnSortChanged();
        }

        internal void SetGroup(GridColumn column, int groupIndex)
        {
            var info = this.FirstOrDefault(s => s.Column == column);
            int groups = _view.GroupCount;
            if (info != null)
            {
                int at = IndexOf(info);
                if (at < groups) groups--;
                Remove(info);
            }
            else info = new GridColumnSortInfo(column, ColumnSortOrder.Ascending);
            if (groupIndex >= 0) { Insert(Math.Min(groupIndex, groups), info); groups++; }
            else Insert(groups, info);
            _view.SetGroupCountCore(groups);
        }

        internal void RemoveColumn(GridColumn column)
        {
            var info = this.FirstOrDefault(s => s.Column == column);
            if (info == null) return;
            int groups = _view.GroupCount;
            if (IndexOf(info) < groups) _view.SetGroupCountCore(groups - 1);
            Remove(info);
        }
    }
}
