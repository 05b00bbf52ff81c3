// Stand-in for DevExpress.XtraGrid.Views.Grid (options, appearances and events of the grid view),
// .Views.Grid.ViewInfo (hit information and the drawn layout), .Drawing, .Menu and .Views.Layout.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum GridMenuType { User, Summary, Column, Group, Row }

    public partial class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
        public bool ColumnAutoWidth { get; set; } = true;
        public bool RowAutoHeight { get; set; }
        public bool ShowDetailButtons { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public bool ShowHorizontalLines { get; set; } = true;
        public bool ShowVerticalLines { get; set; } = true;
        public ShowButtonModeEnum ShowButtonMode { get; set; }
    }

    public partial class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool AutoExpandAllGroups { get; set; }
        public bool FocusLeaveOnTab { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
    }

    public partial class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    public partial class GridOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
        public bool UseIndicatorForSelection { get; set; } = true;
    }

    public partial class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
    }

    public partial class GridOptionsPrint
    {
        public bool PrintHeader { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
    }

    public partial class GridOptionsDetail
    {
        public bool ShowDetailTabs { get; set; } = true;
        public bool AllowZoomDetail { get; set; } = true;
        public bool EnableMasterViewMode { get; set; } = true;
    }

    public partial class GridOptionsFind
    {
        public bool AllowFindPanel { get; set; } = true;
    }

    public partial class GridOptionsEditForm
    {
        public int PopupEditFormWidth { get; set; }
    }

    /// <summary>The looks of the parts of a grid view; unset values fall back to the view's defaults.</summary>
    public partial class GridViewAppearances
    {
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject GroupRow { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();

        internal IEnumerable<AppearanceObject> All => new[] { HeaderPanel, Row, EvenRow, OddRow, FocusedRow, FocusedCell, SelectedRow, HideSelectionRow, GroupRow, Empty };
    }

    public partial class ColumnHeaderCustomDrawEventArgs : EventArgs
    {
        public ColumnHeaderCustomDrawEventArgs(Graphics graphics, GridColumnInfoArgs info, AppearanceObject appearance)
        {
            Graphics = graphics; Info = info; Appearance = appearance;
        }
        public Graphics Graphics { get; }
        public GridColumnInfoArgs Info { get; }
        public AppearanceObject Appearance { get; }
        public GridColumn Column => Info.Column;
        public Rectangle Bounds => Info.Bounds;
        public bool Handled { get; set; }
    }

    public partial class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem repositoryItem, object cellValue)
        {
            RowHandle = rowHandle; Column = column; RepositoryItem = repositoryItem; CellValue = cellValue;
        }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public partial class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridMenuType menuType, GridViewMenu menu, GridHitInfo hitInfo)
        {
            MenuType = menuType; Menu = menu; HitInfo = hitInfo; Point = hitInfo.HitPoint;
        }
        public GridMenuType MenuType { get; }
        public GridViewMenu Menu { get; set; }
        public GridHitInfo HitInfo { get; }
        public Point Point { get; }
        public bool Allow { get; set; } = true;
    }

    public partial class RowCellClickEventArgs : MouseEventArgs
    {
        public RowCellClickEventArgs(MouseEventArgs e, int rowHandle, GridColumn column, object cellValue)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            RowHandle = rowHandle; Column = column; CellValue = cellValue;
        }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        /// <summary>Set when the handler dealt with the click; the view then opens no editor.</summary>
        public bool Handled { get; set; }
    }

    public partial class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance, object cellValue)
        {
            RowHandle = rowHandle; Column = column; Appearance = appearance; CellValue = cellValue;
        }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public AppearanceObject Appearance { get; }
    }

    public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);
    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
    public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, ColumnPanel, Column, ColumnEdge, RowIndicator, RowCell, Row, GroupRow, EmptyRow }

    /// <summary>What lies at a point of a grid view.</summary>
    public partial class GridHitInfo
    {
        public GridHitTest HitTest { get; internal set; }
        public Point HitPoint { get; internal set; }
        public GridColumn Column { get; internal set; }
        public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;
        public bool InColumnPanel => HitTest == GridHitTest.ColumnPanel || HitTest == GridHitTest.Column || HitTest == GridHitTest.ColumnEdge;
        public bool InColumn => HitTest == GridHitTest.Column || HitTest == GridHitTest.ColumnEdge;
        public bool InRowCell => HitTest == GridHitTest.RowCell;
        public bool InDataRow => InRow && RowHandle >= 0;
        public bool InGroupRow => HitTest == GridHitTest.GroupRow;
        public bool InRow => HitTest == GridHitTest.RowCell || HitTest == GridHitTest.Row || HitTest == GridHitTest.RowIndicator || HitTest == GridHitTest.GroupRow;
        public bool IsValid => HitTest != GridHitTest.None;
    }

    public partial class GridRowInfo
    {
        internal GridRowInfo(int rowHandle, int visibleIndex, Rectangle bounds) { RowHandle = rowHandle; VisibleIndex = visibleIndex; Bounds = bounds; }
        public int RowHandle { get; }
        public int VisibleIndex { get; }
        public Rectangle Bounds { get; }
    }

    /// <summary>The column headers on screen, found by column.</summary>
    public partial class GridColumnsInfo : List<GridColumnInfoArgs>
    {
        public GridColumnInfoArgs this[GridColumn column] => this.FirstOrDefault(c => c.Column == column);
    }

    /// <summary>The grid view's layout as drawn: headers, rows on screen and the appearances in force.</summary>
    public partial class GridViewInfo : BaseViewInfo
    {
        internal GridViewInfo(GridColumnsInfo columns, List<GridRowInfo> rows, GridViewAppearances paintAppearance)
        {
            ColumnsInfo = columns; RowsInfo = rows; PaintAppearance = paintAppearance;
        }
        public GridColumnsInfo ColumnsInfo { get; }
        public List<GridRowInfo> RowsInfo { get; }
        public GridViewAppearances PaintAppearance { get; }
    }
}

namespace DevExpress.XtraGrid.Drawing
{
    /// <summary>A column header as it is drawn; State tells how (normal, hot, pressed).</summary>
    public partial class GridColumnInfoArgs
    {
        internal GridColumnInfoArgs(GridColumn column, Rectangle bounds) { Column = column; Bounds = bounds; Caption = column.Caption; }
        public GridColumn Column { get; }
        public Rectangle Bounds { get; }
        public string Caption { get; set; }
        public ObjectState State { get; set; }
    }
}

namespace DevExpress.XtraGrid.Menu
{
    public partial class GridViewMenu : DXPopupMenu
    {
        public GridViewMenu(GridView view) { View = view; }
        public GridView View { get; }
    }

    /// <summary>The menu of a column header (empty until the view's PopupMenuShowing handlers fill it).</summary>
    public partial class GridViewColumnMenu : GridViewMenu
    {
        /// <summary>
        /// The column menu starts with no items here, whereas DevExpress's column menu already
        /// holds its built-in commands (sorting, grouping, column chooser and the like) when
        /// PopupMenuShowing is raised.
        /// </summary>
        public GridViewColumnMenu(GridView view, GridColumn column) : base(view) { Column = column; }
        public GridColumn Column { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Layout
{
    /// <summary>A card layout of the rows; the program only imports its namespace.</summary>
    public partial class LayoutView : BaseView
    {
    }
}
