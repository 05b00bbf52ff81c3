// Stand-in for DevExpress.XtraGrid.Views.Base: the base of the grid's views (owner grid, init and update
// brackets, mouse events with the view as sender) and the row, cell and column events of the views.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

    /// <summary>A view of a grid control: the grid paints it and hands it its mouse and key input.</summary>
    public partial class BaseView : Component, ISupportInitialize
    {
        private GridControl _grid;
        private int _initCount, _updateCount;

        public string Name { get; set; }
        public object Tag { get; set; }

        public GridControl GridControl
        {
            get => _grid;
            set
            {
                if (_grid == value) return;
                _grid = value;
                if (value != null && !value.ViewCollection.Contains(this)) value.ViewCollection.Add(this);
                OnDataSourceChanged();
            }
        }

        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;

        internal bool IsInitializing => _initCount > 0 || (_grid?.InitCount ?? 0) > 0;
        internal bool IsUpdating => _updateCount > 0 || IsInitializing;
        internal bool IsMainView => _grid != null && _grid.MainView == this;

        public void BeginInit() => _initCount++;
        public void EndInit() { if (_initCount > 0 && --_initCount == 0) OnEndUpdate(); }
        public virtual void BeginUpdate() => _updateCount++;
        public virtual void EndUpdate() { if (_updateCount > 0 && --_updateCount == 0) OnEndUpdate(); }
        public void Invalidate() { if (IsMainView) _grid.Invalidate(); }
        public bool Focus() => _grid?.Focus() ?? false;
        /// <summary>
        /// An empty body in this stub, so no data is reloaded, whereas DevExpress's RefreshData
        /// reloads the view's rows from the data source.
        /// </summary>
        public virtual void RefreshData() { }
        /// <summary>
        /// Always null in this stub, whereas DevExpress returns the view's layout information
        /// object.
        /// </summary>
        public virtual BaseViewInfo GetViewInfo() => null;

        internal virtual void OnEndUpdate() { }
        internal virtual void OnDataSourceChanged() { }
        internal virtual void Paint(Graphics g) { }
        internal virtual void OnLayout() { }
        internal virtual void OnMouseDown(MouseEventArgs e) => MouseDown?.Invoke(this, e);
        internal virtual void OnMouseUp(MouseEventArgs e) => MouseUp?.Invoke(this, e);
        internal virtual void OnMouseMove(MouseEventArgs e) => MouseMove?.Invoke(this, e);
        internal virtual void OnMouseWheel(MouseEventArgs e) { }
        internal virtual void OnClick(EventArgs e) => Click?.Invoke(this, e);
        internal virtual void OnDoubleClick(EventArgs e) => DoubleClick?.Invoke(this, e);
        internal virtual void OnKeyDown(KeyEventArgs e) { }
        internal virtual void OnKeyPress(KeyPressEventArgs e) { }
        internal virtual bool OnDialogKey(Keys keyData) => false;
        internal virtual void OnLeave() { }
        internal virtual void OnScroll() { }
    }

    public partial class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }

    public partial class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, object value, string displayText, int listSourceRowIndex)
        {
            Column = column; Value = value; DisplayText = displayText; ListSourceRowIndex = listSourceRowIndex;
        }
        public GridColumn Column { get; }
        public object Value { get; }
        public int ListSourceRowIndex { get; }
        public string DisplayText { get; set; }
    }

    public partial class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, object value1, object value2, int listSourceRowIndex1, int listSourceRowIndex2, ColumnSortOrder sortOrder)
        {
            Column = column; Value1 = value1; Value2 = value2;
            ListSourceRowIndex1 = listSourceRowIndex1; ListSourceRowIndex2 = listSourceRowIndex2; SortOrder = sortOrder;
        }
        public GridColumn Column { get; }
        public object Value1 { get; }
        public object Value2 { get; }
        public int ListSourceRowIndex1 { get; }
        public int ListSourceRowIndex2 { get; }
        public ColumnSortOrder SortOrder { get; }
        /// <summary>The order of the two rows for an ascending sort (the view reverses it for descending).</summary>
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    public partial class FocusedColumnChangedEventArgs : EventArgs
    {
        public FocusedColumnChangedEventArgs(GridColumn prevFocusedColumn, GridColumn focusedColumn) { PrevFocusedColumn = prevFocusedColumn; FocusedColumn = focusedColumn; }
        public GridColumn PrevFocusedColumn { get; }
        public GridColumn FocusedColumn { get; }
    }

    public partial class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }

    public partial class RowAllowEventArgs : EventArgs
    {
        public RowAllowEventArgs(int rowHandle, bool allow) { RowHandle = rowHandle; Allow = allow; }
        public int RowHandle { get; }
        public bool Allow { get; set; }
    }

    public partial class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(Graphics graphics, Rectangle bounds, AppearanceObject appearance, int rowHandle, GridColumn column, object cellValue, string displayText)
        {
            Graphics = graphics; Bounds = bounds; Appearance = appearance; RowHandle = rowHandle; Column = column; CellValue = cellValue; DisplayText = displayText;
        }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public string DisplayText { get; set; }
        /// <summary>Set when the handler drew the cell itself; the view then draws nothing more.</summary>
        public bool Handled { get; set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
    public delegate void RowAllowEventHandler(object sender, RowAllowEventArgs e);
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
    /// <summary>What a view shows where (filled by the view when asked for it).</summary>
    public partial class BaseViewInfo
    {
    }
}
