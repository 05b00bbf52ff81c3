// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView, drawing half: lays out and draws the column headers,
// group rows and cells (raising the custom draw and style events), scrolls, hit-tests, and turns the grid's
// mouse and keys into focus, selection, sorting, column sizing, menus and in-cell editing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        private sealed class ColumnBox
        {
            public GridColumn Column;
            public int X, Width;
            public bool Fixed;
        }

        private readonly List<ColumnBox> _boxes = new List<ColumnBox>();
        private Rectangle _content;
        private int _headerHeight, _indicatorWidth, _indent, _rowHeight, _fixedWidth, _scrollWidth, _topRow, _left;
        private int[] _rowHeights;
        private bool _inLayout;
        private GridColumn _pressedHeader, _resizing, _tipColumn;
        private int _resizeStartX, _resizeStartWidth, _downHandle = GridControl.InvalidRowHandle;
        private GridColumn _downColumn;
        private bool _downOnFocusedCell;

        public int TopRowIndex
        {
            get => _topRow;
            set { _topRow = Math.Max(0, Math.Min(value, MaxTopRow())); CloseEditor(); UpdateScrollBars(); Invalidate(); }
        }

        /// <summary>How far (pixels) the scrolling columns are scrolled to the left.</summary>
        public int LeftCoord
        {
            get => _left;
            set { _left = Math.Max(0, Math.Min(value, Math.Max(0, _scrollWidth - ScrollAreaWidth))); CloseEditor(); UpdateScrollBars(); Invalidate(); }
        }

        private int DataLeft => _content.Left + _indicatorWidth + _indent;
        private int ScrollAreaWidth => Math.Max(0, _content.Right - DataLeft - _fixedWidth);
        private int RowsTop => _content.Top + _headerHeight;
        private int RowHeightAt(int visibleIndex) => _rowHeights != null && visibleIndex < _rowHeights.Length ? _rowHeights[visibleIndex] : _rowHeight;

        #region Layout

        internal override void OnLayout() => LayoutChanged();

        internal void LayoutChanged()
        {
            if (!IsMainView || IsInitializing || _inLayout) return;
            _inLayout = true;
            try { CalcLayout(); }
            finally { _inLayout = false; }
            Invalidate();
        }

        private void CalcLayout()
        {
            var grid = GridControl;
            EnsureColumnOrder();
            int fontHeight = grid.Font.Height;
            _rowHeight = Math.Max(fontHeight + 8, 20);
            _headerHeight = OptionsView.ShowColumnHeaders ? (ColumnPanelRowHeight > 0 ? ColumnPanelRowHeight : fontHeight + 10) : 0;
            _indicatorWidth = OptionsView.ShowIndicator ? 20 : 0;
            _indent = GroupCount * (LevelIndent >= 0 ? LevelIndent : 16);
            var client = Rectangle.Inflate(grid.ClientRectangle, -1, -1);
            bool needV = false, needH = false;
            for (int pass = 0; pass < 3; pass++)
            {
                _content = new Rectangle(client.X, client.Y, Math.Max(0, client.Width - (needV ? grid.VScroll.Width : 0)), Math.Max(0, client.Height - (needH ? grid.HScroll.Height : 0)));
                LayoutColumns();
                _rowHeights = OptionsView.RowAutoHeight ? Enumerable.Range(0, _display.Count).Select(MeasureRow).ToArray() : null;
                int rowsHeight = _rowHeights?.Sum() ?? _display.Count * _rowHeight;
                needV = rowsHeight > _content.Height - _headerHeight;
                needH = _scrollWidth > ScrollAreaWidth;
            }
            _topRow = Math.Max(0, Math.Min(_topRow, MaxTopRow()));
            _left = Math.Max(0, Math.Min(_left, Math.Max(0, _scrollWidth - ScrollAreaWidth)));
            grid.VScroll.Bounds = new Rectangle(client.Right - grid.VScroll.Width, client.Top, grid.VScroll.Width, _content.Height);
            grid.HScroll.Bounds = new Rectangle(client.Left, client.Bottom - grid.HScroll.Height, _content.Width, grid.HScroll.Height);
            grid.VScroll.Visible = needV;
            grid.HScroll.Visible = needH;
            UpdateScrollBars();
            if (_editor != null && !_posting)
            {
                var bounds = GetCellBounds(_editRow, _editColumn);
                if (bounds.IsEmpty) CloseEditor(); else _editor.Bounds = bounds;
            }
        }

        /// <summary>Places the visible, ungrouped columns: fixed ones first, widths stretched to fit with ColumnAutoWidth.</summary>
        private void LayoutColumns()
        {
            _boxes.Clear();
            int groups = GroupCount;
            var columns = _shown.Where(c => SortInfo.Take(groups).All(s => s.Column != c)).ToList();
            columns = columns.Where(c => c.Fixed == FixedStyle.Left).Concat(columns.Where(c => c.Fixed != FixedStyle.Left)).ToList();
            var widths = columns.Select(c => c.Width).ToArray();
            int available = _content.Right - DataLeft;
            if (OptionsView.ColumnAutoWidth && columns.Count > 0)
            {
                int fixedSum = columns.Where(c => c.OptionsColumn.FixedWidth).Sum(c => c.Width);
                int flexSum = widths.Sum() - fixedSum;
                if (flexSum > 0)
                {
                    double scale = Math.Max(0, available - fixedSum) / (double)flexSum;
                    int used = fixedSum, last = -1;
                    for (int i = 0; i < columns.Count; i++)
                    {
                        if (columns[i].OptionsColumn.FixedWidth) continue;
                        widths[i] = Math.Max(columns[i].MinWidth, (int)(columns[i].Width * scale));
                        used += widths[i];
                        last = i;
                    }
                    if (last >= 0) widths[last] = Math.Max(columns[last].MinWidth, widths[last] + available - used);
                }
            }
            int x = 0;
            for (int i = 0; i < columns.Count; i++)
            {
                _boxes.Add(new ColumnBox { Column = columns[i], X = x, Width = widths[i], Fixed = columns[i].Fixed == FixedStyle.Left });
                x += widths[i];
            }
            _fixedWidth = _boxes.Where(b => b.Fixed).Sum(b => b.Width);
            _scrollWidth = x - _fixedWidth;
        }

        private int MeasureRow(int visibleIndex)
        {
            int handle = _display[visibleIndex];
            if (!IsDataRow(handle)) return _rowHeight;
            int height = _rowHeight;
            foreach (var box in _boxes)
            {
                string text = GetRowCellDisplayText(handle, box.Column);
                if (string.IsNullOrEmpty(text)) continue;
                var font = box.Column.AppearanceCell.Options.UseFont ? box.Column.AppearanceCell.Font : GridControl.Font;
                var size = TextRenderer.MeasureText(text, font, new Size(Math.Max(1, box.Width - 6), 0), TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
                height = Math.Max(height, size.Height + 6);
            }
            return height;
        }

        private int MaxTopRow()
        {
            int space = _content.Height - _headerHeight, top = _display.Count;
            while (top > 0 && space - RowHeightAt(top - 1) >= 0) space -= RowHeightAt(--top);
            return Math.Min(top, Math.Max(0, _display.Count - 1));
        }

        private void UpdateScrollBars()
        {
            var grid = GridControl;
            if (grid == null) return;
            int maxTop = MaxTopRow();
            grid.VScroll.Minimum = 0;
            grid.VScroll.Maximum = Math.Max(0, _display.Count - 1);
            grid.VScroll.LargeChange = Math.Max(1, _display.Count - maxTop);
            grid.VScroll.SmallChange = 1;
            grid.VScroll.Value = Math.Max(0, Math.Min(_topRow, maxTop));
            grid.HScroll.Minimum = 0;
            grid.HScroll.Maximum = Math.Max(0, _scrollWidth - 1);
            grid.HScroll.LargeChange = Math.Max(1, ScrollAreaWidth);
            grid.HScroll.SmallChange = 20;
            grid.HScroll.Value = Math.Max(0, Math.Min(_left, Math.Max(0, _scrollWidth - ScrollAreaWidth)));
        }

        internal override void OnScroll()
        {
            CloseEditor();
            _topRow = GridControl.VScroll.Value;
            _left = GridControl.HScroll.Value;
            Invalidate();
        }

        private int ScreenX(ColumnBox box) => DataLeft + (box.Fixed ? box.X : box.X - _left);

        private Rectangle HeaderBounds(ColumnBox box) => new Rectangle(ScreenX(box), _content.Top, box.Width, _headerHeight);

        private int RowTop(int visibleIndex)
        {
            if (visibleIndex < _topRow) return int.MinValue;
            int y = RowsTop;
            for (int i = _topRow; i < visibleIndex && y < _content.Bottom; i++) y += RowHeightAt(i);
            return y < _content.Bottom ? y : int.MinValue;
        }

        /// <summary>The screen bounds of a cell, empty when it is scrolled out of sight.</summary>
        public Rectangle GetCellBounds(int rowHandle, GridColumn column)
        {
            int vi = _display.IndexOf(rowHandle), y = vi < 0 ? int.MinValue : RowTop(vi);
            var box = _boxes.FirstOrDefault(b => b.Column == column);
            if (y == int.MinValue || box == null) return Rectangle.Empty;
            var r = new Rectangle(ScreenX(box), y, box.Width - 1, RowHeightAt(vi) - 1);
            r.Intersect(new Rectangle(box.Fixed ? DataLeft : DataLeft + _fixedWidth, RowsTop, _content.Right, _content.Bottom - RowsTop));
            return r;
        }

        public void MakeRowVisible(int rowHandle)
        {
            int vi = _display.IndexOf(rowHandle);
            if (vi < 0) return;
            if (vi < _topRow) _topRow = vi;
            else
            {
                int space = _content.Height - _headerHeight - RowHeightAt(vi), top = vi;
                while (top > _topRow && space - RowHeightAt(top - 1) >= 0) space -= RowHeightAt(--top);
                _topRow = Math.Max(_topRow, top);
            }
            UpdateScrollBars();
            Invalidate();
        }

        public void MakeColumnVisible(GridColumn column)
        {
            var box = _boxes.FirstOrDefault(b => b.Column == column);
            if (box == null || box.Fixed) return;
            int start = box.X - _fixedWidth;
            if (start < _left) _left = start;
            else if (start + box.Width > _left + ScrollAreaWidth) _left = Math.Min(start, start + box.Width - ScrollAreaWidth);
            UpdateScrollBars();
            Invalidate();
        }

        /// <summary>Sets each visible column's width to fit its caption and the texts of its cells.</summary>
        public void BestFitColumns()
        {
            if (GridControl == null) return;
            foreach (var column in VisibleColumns)
            {
                int width = TextRenderer.MeasureText(column.Caption ?? "", GridControl.Font).Width + 24;
                for (int h = 0; h < Math.Min(DataRowCount, 1000); h++)
                    width = Math.Max(width, TextRenderer.MeasureText(GetRowCellDisplayText(h, column) ?? "", GridControl.Font).Width + 12);
                column.Width = width;
            }
            LayoutChanged();
        }

        #endregion

        #region Hit test and view info

        public GridHitInfo CalcHitInfo(Point point)
        {
            var info = new GridHitInfo { HitPoint = point };
            if (!_content.Contains(point)) return info;
            if (point.Y < RowsTop)
            {
                info.HitTest = GridHitTest.ColumnPanel;
                var box = BoxAt(point.X);
                if (box != null)
                {
                    info.Column = box.Column;
                    info.HitTest = Math.Abs(ScreenX(box) + box.Width - point.X) <= 3 ? GridHitTest.ColumnEdge : GridHitTest.Column;
                }
                return info;
            }
            int y = RowsTop;
            for (int i = _topRow; i < _display.Count && y < _content.Bottom; i++)
            {
                int height = RowHeightAt(i);
                if (point.Y < y + height)
                {
                    info.RowHandle = _display[i];
                    if (info.RowHandle < 0) info.HitTest = GridHitTest.GroupRow;
                    else if (point.X < _content.Left + _indicatorWidth) info.HitTest = GridHitTest.RowIndicator;
                    else
                    {
                        info.Column = BoxAt(point.X)?.Column;
                        info.HitTest = info.Column != null ? GridHitTest.RowCell : GridHitTest.Row;
                    }
                    return info;
                }
                y += height;
            }
            info.HitTest = GridHitTest.EmptyRow;
            return info;
        }

        public GridHitInfo CalcHitInfo(int x, int y) => CalcHitInfo(new Point(x, y));

        private ColumnBox BoxAt(int x)
        {
            foreach (var box in _boxes.Where(b => b.Fixed))
                if (x >= ScreenX(box) && x < ScreenX(box) + box.Width) return box;
            if (x < DataLeft + _fixedWidth) return null;
            return _boxes.FirstOrDefault(b => !b.Fixed && x >= ScreenX(b) && x < ScreenX(b) + b.Width);
        }

        public override BaseViewInfo GetViewInfo()
        {
            if (!IsMainView) return null;
            var columns = new GridColumnsInfo();
            columns.AddRange(_boxes.Select(b => new GridColumnInfoArgs(b.Column, HeaderBounds(b))));
            var rows = new List<GridRowInfo>();
            int y = RowsTop;
            for (int i = _topRow; i < _display.Count && y < _content.Bottom; i++)
            {
                rows.Add(new GridRowInfo(_display[i], i, new Rectangle(_content.Left, y, _content.Width, RowHeightAt(i))));
                y += RowHeightAt(i);
            }
            return new GridViewInfo(columns, rows, GetPaintAppearance());
        }

        #endregion

        #region Painting

        /// <summary>The appearances in force: the view's own over the defaults.</summary>
        private GridViewAppearances GetPaintAppearance()
        {
            var p = new GridViewAppearances();
            void Set(AppearanceObject a, Color back, Color fore) { a.BackColor = back; a.ForeColor = fore; }
            Set(p.HeaderPanel, SystemColors.Control, SystemColors.ControlText);
            Set(p.Row, SystemColors.Window, SystemColors.WindowText);
            Set(p.EvenRow, SystemColors.Window, SystemColors.WindowText);
            Set(p.OddRow, Color.FromArgb(245, 245, 245), SystemColors.WindowText);
            Set(p.FocusedRow, Color.FromArgb(210, 228, 250), Color.Black);
            Set(p.FocusedCell, Color.FromArgb(176, 208, 245), Color.Black);
            Set(p.SelectedRow, Color.FromArgb(196, 220, 248), Color.Black);
            Set(p.HideSelectionRow, Color.FromArgb(226, 226, 226), Color.Black);
            Set(p.GroupRow, Color.FromArgb(232, 232, 232), Color.Black);
            Set(p.Empty, SystemColors.Window, SystemColors.WindowText);
            foreach (var pair in p.All.Zip(Appearance.All, (to, from) => (to, from))) Merge(pair.to, pair.from);
            return p;
        }

        private static void Merge(AppearanceObject to, AppearanceObject from)
        {
            if (!from.BackColor.IsEmpty) to.BackColor = from.BackColor;
            if (!from.ForeColor.IsEmpty) to.ForeColor = from.ForeColor;
            if (from.Options.UseFont) to.Font = from.Font;
            if (from.TextOptions.HAlignment != HorzAlignment.Default) to.TextOptions.HAlignment = from.TextOptions.HAlignment;
            if (from.TextOptions.VAlignment != VertAlignment.Default) to.TextOptions.VAlignment = from.TextOptions.VAlignment;
        }

        internal override void Paint(Graphics g)
        {
            if (_boxes.Count == 0 && Columns.Count > 0) LayoutChanged();
            var app = GetPaintAppearance();
            using (var back = new SolidBrush(app.Empty.BackColor)) g.FillRectangle(back, _content);
            if (_headerHeight > 0) PaintHeaders(g, app);
            int y = RowsTop;
            for (int i = _topRow; i < _display.Count && y < _content.Bottom; i++)
            {
                var row = new Rectangle(_content.Left, y, _content.Width, RowHeightAt(i));
                if (_display[i] < 0) PaintGroupRow(g, _display[i], row, app);
                else PaintDataRow(g, i, row, app);
                y += row.Height;
            }
            var client = GridControl.ClientRectangle;
            g.DrawRectangle(SystemPens.ControlDark, client.X, client.Y, client.Width - 1, client.Height - 1);
        }

        private void PaintHeaders(Graphics g, GridViewAppearances app)
        {
            var panel = new Rectangle(_content.Left, _content.Top, _content.Width, _headerHeight);
            using (var back = new SolidBrush(app.HeaderPanel.BackColor)) g.FillRectangle(back, panel);
            foreach (var box in _boxes.OrderBy(b => b.Fixed))
            {
                var info = new GridColumnInfoArgs(box.Column, HeaderBounds(box)) { State = box.Column == _pressedHeader ? ObjectState.Pressed : ObjectState.Normal };
                var look = new AppearanceObject();
                Merge(look, app.HeaderPanel);
                Merge(look, box.Column.AppearanceHeader);
                g.SetClip(new Rectangle(box.Fixed ? DataLeft : DataLeft + _fixedWidth, panel.Top, _content.Right, panel.Height));
                var e = new ColumnHeaderCustomDrawEventArgs(g, info, look);
                CustomDrawColumnHeader?.Invoke(this, e);
                if (!e.Handled) PaintHeader(g, info, look);
                g.ResetClip();
            }
            g.DrawLine(SystemPens.ControlDark, panel.Left, panel.Bottom - 1, panel.Right, panel.Bottom - 1);
        }

        private void PaintHeader(Graphics g, GridColumnInfoArgs info, AppearanceObject look)
        {
            var r = info.Bounds;
            Color back = info.State == ObjectState.Hot ? Color.FromArgb(255, 226, 150)
                : info.State == ObjectState.Pressed ? ControlPaint.Dark(look.BackColor, 0.05f) : look.BackColor;
            using (var brush = new SolidBrush(back)) g.FillRectangle(brush, r);
            g.DrawLine(SystemPens.ControlDark, r.Right - 1, r.Top + 2, r.Right - 1, r.Bottom - 3);
            var order = info.Column.SortOrder;
            var text = new Rectangle(r.X + 3, r.Y, r.Width - (order == ColumnSortOrder.None ? 6 : 18), r.Height);
            var flags = TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis | TextFormatFlags.WordBreak | Align(look, false);
            TextRenderer.DrawText(g, info.Caption, look.Options.UseFont ? look.Font : GridControl.Font, text, look.ForeColor, flags);
            if (order == ColumnSortOrder.None) return;
            int cx = r.Right - 10, cy = r.Top + r.Height / 2;
            var glyph = order == ColumnSortOrder.Ascending
                ? new[] { new Point(cx - 4, cy + 2), new Point(cx + 4, cy + 2), new Point(cx, cy - 3) }
                : new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 3) };
            g.FillPolygon(SystemBrushes.ControlDarkDark, glyph);
        }

        private void PaintGroupRow(Graphics g, int handle, Rectangle row, GridViewAppearances app)
        {
            var group = _groups[-handle - 1];
            using (var back = new SolidBrush(app.GroupRow.BackColor)) g.FillRectangle(back, row);
            int x = row.Left + _indicatorWidth + group.Level * (LevelIndent >= 0 ? LevelIndent : 16);
            if (OptionsView.ShowGroupExpandCollapseButtons)
            {
                var button = new Rectangle(x + 3, row.Top + row.Height / 2 - 4, 9, 9);
                g.DrawRectangle(SystemPens.ControlDark, button);
                g.DrawLine(SystemPens.ControlText, button.Left + 2, button.Top + 4, button.Right - 2, button.Top + 4);
                x += 16;
            }
            var font = app.GroupRow.Options.UseFont ? app.GroupRow.Font : new Font(GridControl.Font, FontStyle.Bold);
            TextRenderer.DrawText(g, GetGroupText(handle), font, new Rectangle(x, row.Top, row.Right - x, row.Height), app.GroupRow.ForeColor,
                TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
            g.DrawLine(SystemPens.ControlLight, row.Left, row.Bottom - 1, row.Right, row.Bottom - 1);
        }

        private void PaintDataRow(Graphics g, int visibleIndex, Rectangle row, GridViewAppearances app)
        {
            int handle = _display[visibleIndex];
            bool gridFocused = GridControl.ContainsFocus;
            if (_indicatorWidth > 0)
            {
                var indicator = new Rectangle(row.Left, row.Top, _indicatorWidth, row.Height);
                g.FillRectangle(SystemBrushes.Control, indicator);
                g.DrawLine(SystemPens.ControlDark, indicator.Right - 1, row.Top, indicator.Right - 1, row.Bottom);
                g.DrawLine(SystemPens.ControlLight, indicator.Left, row.Bottom - 1, indicator.Right, row.Bottom - 1);
                if (handle == _focusedHandle)
                {
                    int cy = row.Top + row.Height / 2;
                    g.FillPolygon(SystemBrushes.ControlText, new[] { new Point(indicator.Left + 6, cy - 4), new Point(indicator.Left + 6, cy + 4), new Point(indicator.Left + 11, cy) });
                }
            }
            if (_indent > 0)
                using (var back = new SolidBrush(app.GroupRow.BackColor)) g.FillRectangle(back, row.Left + _indicatorWidth, row.Top, _indent, row.Height);
            foreach (var box in _boxes.OrderBy(b => b.Fixed))
            {
                var cell = new Rectangle(ScreenX(box), row.Top, box.Width - 1, row.Height - 1);
                var clip = new Rectangle(box.Fixed ? DataLeft : DataLeft + _fixedWidth, row.Top, _content.Right, row.Height);
                if (!cell.IntersectsWith(clip)) continue;
                g.SetClip(clip);
                PaintCell(g, handle, visibleIndex, box.Column, cell, app, gridFocused);
                if (OptionsView.ShowVerticalLines) g.DrawLine(SystemPens.ControlLight, cell.Right, row.Top, cell.Right, row.Bottom);
                g.ResetClip();
            }
            if (OptionsView.ShowHorizontalLines) g.DrawLine(SystemPens.ControlLight, DataLeft, row.Bottom - 1, _content.Right, row.Bottom - 1);
            if (handle == _focusedHandle && gridFocused && FocusRectStyle != DrawFocusRectStyle.None && FocusRectStyle != DrawFocusRectStyle.CellFocus)
                ControlPaint.DrawFocusRectangle(g, new Rectangle(DataLeft, row.Top, Math.Min(_content.Right, DataLeft + _fixedWidth + _scrollWidth - _left) - DataLeft, row.Height - 1));
        }

        private void PaintCell(Graphics g, int handle, int visibleIndex, GridColumn column, Rectangle cell, GridViewAppearances app, bool gridFocused)
        {
            object value = GetRowCellValue(handle, column);
            var item = GetEditItem(handle, column);
            string text = GetDisplayText(GetDataSourceRowIndex(handle), column, value, item);
            bool focusedRow = handle == _focusedHandle, focusedCell = focusedRow && column == _focusedColumn;
            var look = new AppearanceObject();
            Merge(look, app.Row);
            if (OptionsView.EnableAppearanceEvenRow && visibleIndex % 2 == 0) Merge(look, app.EvenRow);
            if (OptionsView.EnableAppearanceOddRow && visibleIndex % 2 == 1) Merge(look, app.OddRow);
            Merge(look, column.AppearanceCell);
            if (focusedRow || IsRowSelected(handle))
            {
                if (!gridFocused) { if (OptionsSelection.EnableAppearanceHideSelection) Merge(look, app.HideSelectionRow); }
                else if (focusedRow && OptionsSelection.EnableAppearanceFocusedRow) Merge(look, app.FocusedRow);
                else if (!focusedRow) Merge(look, app.SelectedRow);
            }
            if (focusedCell && gridFocused && OptionsSelection.EnableAppearanceFocusedCell) Merge(look, app.FocusedCell);
            RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(handle, column, look, value));
            var e = new RowCellCustomDrawEventArgs(g, cell, look, handle, column, value, text);
            CustomDrawCell?.Invoke(this, e);
            if (!e.Handled)
            {
                using (var back = new SolidBrush(look.BackColor)) g.FillRectangle(back, cell);
                if (_editor != null && _editRow == handle && _editColumn == column) return;
                if (IsCheckCell(handle, column))
                {
                    var box = new Rectangle(cell.Left + (cell.Width - 13) / 2, cell.Top + (cell.Height - 13) / 2, 13, 13);
                    ControlPaint.DrawCheckBox(g, box, (value is bool b && b ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat);
                }
                else
                {
                    bool numeric = (value is decimal || (value != null && !(value is bool) && value.GetType().IsPrimitive))
                        && double.TryParse(e.DisplayText, NumberStyles.Any, CultureInfo.CurrentCulture, out _);
                    var flags = TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis | Align(look, numeric);
                    if (OptionsView.RowAutoHeight || (e.DisplayText ?? "").Contains('\n')) flags |= TextFormatFlags.WordBreak;
                    TextRenderer.DrawText(g, e.DisplayText, look.Options.UseFont ? look.Font : GridControl.Font, Rectangle.Inflate(cell, -3, -1), look.ForeColor, flags);
                }
            }
            if (focusedCell && gridFocused && FocusRectStyle == DrawFocusRectStyle.CellFocus) ControlPaint.DrawFocusRectangle(g, cell);
        }

        private static TextFormatFlags Align(AppearanceObject look, bool farByDefault)
        {
            var h = look.TextOptions.HAlignment;
            var flags = h == HorzAlignment.Center ? TextFormatFlags.HorizontalCenter
                : h == HorzAlignment.Far || (h == HorzAlignment.Default && farByDefault) ? TextFormatFlags.Right : TextFormatFlags.Left;
            var v = look.TextOptions.VAlignment;
            return flags | (v == VertAlignment.Top ? TextFormatFlags.Top : v == VertAlignment.Bottom ? TextFormatFlags.Bottom : TextFormatFlags.VerticalCenter);
        }

        #endregion

        #region Mouse and keys

        internal override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            var hit = CalcHitInfo(e.Location);
            _downHandle = GridControl.InvalidRowHandle;
            if (hit.HitTest == GridHitTest.ColumnEdge && e.Button == MouseButtons.Left && OptionsCustomization.AllowColumnResizing && hit.Column.OptionsColumn.AllowSize)
            {
                CloseEditor();
                _resizing = hit.Column;
                _resizeStartX = e.X;
                _resizeStartWidth = _boxes.First(b => b.Column == hit.Column).Width;
                return;
            }
            if (hit.InColumnPanel)
            {
                if (e.Button == MouseButtons.Left && hit.Column != null) { _pressedHeader = hit.Column; Invalidate(); }
                else if (e.Button == MouseButtons.Right) ShowColumnMenu(hit);
                return;
            }
            if (!hit.InRow || !IsDataRow(hit.RowHandle)) return;
            _downOnFocusedCell = hit.RowHandle == _focusedHandle && hit.Column == _focusedColumn;
            if (e.Button == MouseButtons.Left || !IsRowSelected(hit.RowHandle)) ClickRow(hit.RowHandle);
            if (_focusedHandle != hit.RowHandle) return;
            if (hit.Column != null && hit.Column.OptionsColumn.AllowFocus) FocusedColumn = hit.Column;
            _downHandle = hit.RowHandle;
            _downColumn = hit.Column;
        }

        /// <summary>Focuses a clicked row; with MultiSelect, Ctrl adds or removes it and Shift selects up to it.</summary>
        private void ClickRow(int handle)
        {
            var keys = Control.ModifierKeys;
            int anchor = _focusedHandle;
            if (!OptionsSelection.MultiSelect || (keys & (Keys.Control | Keys.Shift)) == 0)
            {
                if (!SetFocusedRow(handle, true)) return;
                if (_selected.Count == 1 && _selected.Contains(_rowToList[handle])) return;
                _selected.Clear();
                _selected.Add(_rowToList[handle]);
                Invalidate();
                RaiseSelectionChanged();
                return;
            }
            if (!SetFocusedRow(handle, false)) return;
            if ((keys & Keys.Shift) != 0 && IsDataRow(anchor)) { _selected.Clear(); SelectRange(anchor, handle); }
            else if (!_selected.Remove(_rowToList[handle])) SelectRow(handle);
            else { Invalidate(); RaiseSelectionChanged(); }
        }

        internal override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_resizing != null)
            {
                _resizing.Width = Math.Max(_resizing.MinWidth, _resizeStartWidth + e.X - _resizeStartX);
                LayoutChanged();
                return;
            }
            var hit = CalcHitInfo(e.Location);
            bool edge = hit.HitTest == GridHitTest.ColumnEdge && OptionsCustomization.AllowColumnResizing;
            GridControl.Cursor = edge ? Cursors.VSplit : Cursors.Default;
            var tipColumn = hit.InColumn && !string.IsNullOrEmpty(hit.Column.ToolTip) ? hit.Column : null;
            if (tipColumn != _tipColumn)
            {
                _tipColumn = tipColumn;
                GridControl.HeaderTip.SetToolTip(GridControl, tipColumn?.ToolTip);
            }
        }

        internal override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_resizing != null) { _resizing = null; return; }
            var hit = CalcHitInfo(e.Location);
            if (_pressedHeader != null)
            {
                if (hit.Column == _pressedHeader && hit.HitTest == GridHitTest.Column) ToggleSort(_pressedHeader);
                _pressedHeader = null;
                Invalidate();
                return;
            }
            if (e.Button != MouseButtons.Left || _downHandle == GridControl.InvalidRowHandle || hit.RowHandle != _downHandle || hit.Column != _downColumn || hit.Column == null) return;
            _downHandle = GridControl.InvalidRowHandle;
            var click = new RowCellClickEventArgs(e, hit.RowHandle, hit.Column, GetRowCellValue(hit.RowHandle, hit.Column));
            RowCellClick?.Invoke(this, click);
            if (click.Handled || Control.ModifierKeys != Keys.None || hit.Column != _focusedColumn) return;
            if (!ToggleCheckCell(hit.RowHandle, hit.Column) && (!OptionsSelection.MultiSelect || _downOnFocusedCell)) ShowEditor();
        }

        private void ToggleSort(GridColumn column)
        {
            if (!OptionsCustomization.AllowSort || column.OptionsColumn.AllowSort == DefaultBoolean.False) return;
            var order = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            for (int i = SortInfo.Count - 1; i >= GroupCount; i--)
                if (SortInfo[i].Column != column) SortInfo.RemoveAt(i);
            SortInfo.SetOrder(column, order);
        }

        private void ShowColumnMenu(GridHitInfo hit)
        {
            if (!OptionsMenu.EnableColumnMenu) return;
            var e = new PopupMenuShowingEventArgs(GridMenuType.Column, new GridViewColumnMenu(this, hit.Column), hit);
            PopupMenuShowing?.Invoke(this, e);
            if (e.Allow && e.Menu != null && e.Menu.Items.Count > 0) e.Menu.Show(GridControl.MenuManager, GridControl, hit.HitPoint);
        }

        internal override void OnMouseWheel(MouseEventArgs e) => TopRowIndex = _topRow - Math.Sign(e.Delta) * 3;

        internal override void OnKeyDown(KeyEventArgs e)
        {
            int page = Math.Max(1, _display.Count - MaxTopRow());
            switch (e.KeyCode)
            {
                case Keys.Up: MoveFocus(_focusedHandle - 1, e.Shift); break;
                case Keys.Down: MoveFocus(_focusedHandle + 1, e.Shift); break;
                case Keys.PageUp: MoveFocus(_focusedHandle - page, e.Shift); break;
                case Keys.PageDown: MoveFocus(_focusedHandle + page, e.Shift); break;
                case Keys.Home when e.Control: MoveFocus(0, e.Shift); break;
                case Keys.End when e.Control: MoveFocus(DataRowCount - 1, e.Shift); break;
                case Keys.Home: FocusedColumn = FocusableColumns().FirstOrDefault() ?? _focusedColumn; break;
                case Keys.End: FocusedColumn = FocusableColumns().LastOrDefault() ?? _focusedColumn; break;
                case Keys.Left: MoveColumn(-1); break;
                case Keys.Right: MoveColumn(1); break;
                case Keys.Enter: case Keys.F2: ShowEditor(); break;
                case Keys.Space: if (_focusedColumn == null || !ToggleCheckCell(_focusedHandle, _focusedColumn)) return; break;
                case Keys.A when e.Control: SelectAll(); break;
                default: return;
            }
            e.Handled = true;
        }

        private void MoveFocus(int handle, bool extend)
        {
            if (DataRowCount == 0) return;
            int anchor = _focusedHandle;
            handle = Math.Max(0, Math.Min(DataRowCount - 1, handle));
            if (extend && OptionsSelection.MultiSelect && IsDataRow(anchor))
            {
                if (SetFocusedRow(handle, false)) SelectRange(anchor, handle);
            }
            else SetFocusedRow(handle, true);
        }

        private IEnumerable<GridColumn> FocusableColumns() => _boxes.Select(b => b.Column).Where(c => c.OptionsColumn.AllowFocus);

        private bool MoveColumn(int step)
        {
            var columns = FocusableColumns().ToList();
            int at = columns.IndexOf(_focusedColumn) + step;
            if (at < 0 || at >= columns.Count) return false;
            FocusedColumn = columns[at];
            return true;
        }

        internal override void OnKeyPress(KeyPressEventArgs e)
        {
            if (_editor != null || char.IsControl(e.KeyChar) || _focusedColumn == null || IsCheckCell(_focusedHandle, _focusedColumn)) return;
            ShowEditor();
            if (_editor is TextBox box) { box.Text = e.KeyChar.ToString(); box.SelectionStart = 1; e.Handled = true; }
        }

        internal override bool OnDialogKey(Keys keyData)
        {
            var key = keyData & Keys.KeyCode;
            if (_editor == null)
                return key == Keys.Tab && !OptionsBehavior.FocusLeaveOnTab && MoveColumn((keyData & Keys.Shift) != 0 ? -1 : 1);
            switch (key)
            {
                case Keys.Enter: CloseEditor(); return true;
                case Keys.Escape: HideEditor(); return true;
                case Keys.Tab: CloseEditor(); MoveColumn((keyData & Keys.Shift) != 0 ? -1 : 1); return true;
            }
            return false;
        }

        internal override void OnLeave() => CloseEditor();

        #endregion
    }
}
