/*
 * Adds a check mark column to a grid view and keeps the ticked row objects in a list. The
 * constructor hooks the view's mouse-down and cell-draw events. A left click on a check mark cell
 * inverts that row's tick through SelectRow, which updates the list and repaints the view. The
 * drawing handler then paints each box from the list. Rows are held as objects, not handles, so a
 * tick follows its row wherever the view puts it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Galmevo.SPReporting
{
    /// <summary>
    /// Lets the user tick rows of a grid view in a check mark column of their own: a click on a
    /// row's check mark ticks or unticks it. The ticked rows (the row objects) are the selection,
    /// in the order they were ticked; they stay ticked when the view sorts or refreshes.
    /// </summary>
    public class XtraGridCheckSelection
    {
        private readonly GridView _View;
        private readonly List<object> _Selection = new List<object>();

        public XtraGridCheckSelection(GridView view)
        {
            _View = view;
            // The column's cells are never drawn by the grid itself; View_CustomDrawCell paints
            // every one of them.
            CheckMarkColumn = view.Columns.AddField("CheckMarkSelection");
            CheckMarkColumn.Caption = " ";
            CheckMarkColumn.Width = 24;
            CheckMarkColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
            CheckMarkColumn.OptionsColumn.AllowSize = false;
            CheckMarkColumn.Visible = true;
            view.CustomDrawCell += View_CustomDrawCell;
            view.MouseDown += View_MouseDown;
        }

        public GridColumn CheckMarkColumn { get; }

        public int SelectedCount => _Selection.Count;

        public object GetSelectedRow(int index)
        {
            // The index counts in tick order, from 0 to SelectedCount - 1.
            return _Selection[index];
        }

        public bool IsRowSelected(int rowHandle)
        {
            return _Selection.Contains(_View.GetRow(rowHandle));
        }

        public void SelectRow(int rowHandle, bool select)
        {
            object row = _View.GetRow(rowHandle);
            // A handle with no row object, or a request that would change nothing, returns without
            // repainting. So a row never enters the list twice.
            if (row == null || select == _Selection.Contains(row))
                return;
            if (select)
                _Selection.Add(row);
            else
                _Selection.Remove(row);
            _View.Invalidate();
        }

        public void InvertRowSelection(int rowHandle)
        {
            SelectRow(rowHandle, !IsRowSelected(rowHandle));
        }

        private void View_MouseDown(object sender, MouseEventArgs e)
        {
            GridHitInfo hit = _View.CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Left && hit.InRowCell && hit.Column == CheckMarkColumn)
                InvertRowSelection(hit.RowHandle);
        }

        private void View_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column != CheckMarkColumn)
                return;
            using (SolidBrush back = new SolidBrush(e.Appearance.BackColor))
                e.Graphics.FillRectangle(back, e.Bounds);
            // Centres the 13-pixel box in the cell: in a 24 by 20 cell it starts (24 - 13) / 2 = 5
            // pixels from the left and (20 - 13) / 2 = 3 from the top.
            Rectangle box = new Rectangle(e.Bounds.Left + (e.Bounds.Width - 13) / 2, e.Bounds.Top + (e.Bounds.Height - 13) / 2, 13, 13);
            ControlPaint.DrawCheckBox(e.Graphics, box, (IsRowSelected(e.RowHandle) ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat);
            // Marks the cell as drawn so the grid paints nothing over the box.
            e.Handled = true;
        }
    }
}
