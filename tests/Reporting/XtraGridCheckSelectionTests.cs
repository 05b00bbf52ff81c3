/*
 * Checks XtraGridCheckSelection on a three-row grid shown in a real form. A click on the
 * check-mark cell is simulated by calling Control's protected mouse handlers through reflection at
 * that cell's centre. The ticked rows are read back by index. The asserts show that ticks follow
 * the rows rather than their positions, and are listed in the order they were made.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Galmevo.SPReporting;
using Tests.WinForms;
using Xunit;

namespace Tests.Reporting
{
    [Collection("WinForms")]
    public class XtraGridCheckSelectionTests
    {
        public class Row { public string Name { get; set; } }

        // Choosing reports: a click on a row's check mark ticks it (and a second untick it); the
        // ticked rows stay ticked when the grid is sorted again.
        [Fact]
        public void ClickOnCheckMark_TicksTheRow_WhichStaysTickedThroughSorting()
        {
            WinFormsTestUtil.RunSta(() =>
            {
                var rows = new List<Row> { new Row { Name = "A" }, new Row { Name = "B" }, new Row { Name = "C" } };
                using (var form = new Form { ClientSize = new Size(300, 200) })
                {
                    var grid = new GridControl { Dock = DockStyle.Fill };
                    var view = new GridView();
                    grid.MainView = view;
                    var name = new GridColumn { FieldName = "Name", Visible = true };
                    view.Columns.Add(name);
                    view.OptionsBehavior.Editable = false;
                    form.Controls.Add(grid);
                    grid.DataSource = rows;
                    var selector = new XtraGridCheckSelection(view);
                    selector.CheckMarkColumn.VisibleIndex = 0;
                    form.Show();
                    // ClickCheckMark reads cell bounds from the view info, so the form is shown
                    // and its messages pumped before any click.
                    Application.DoEvents();

                    // GetRowHandle takes a data-source index, so handle 1 is row "B"; row "C" is
                    // clicked twice, ticked then unticked, which leaves only B.
                    ClickCheckMark(grid, view, selector, view.GetRowHandle(1));
                    ClickCheckMark(grid, view, selector, view.GetRowHandle(2));
                    ClickCheckMark(grid, view, selector, view.GetRowHandle(2));
                    Assert.Equal(new[] { rows[1] }, Selected(selector));

                    // The descending sort shows C, B, A, yet GetRowHandle(1) still names B, so the
                    // tick went with the row.
                    name.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                    Assert.Equal(new[] { rows[1] }, Selected(selector));
                    Assert.True(selector.IsRowSelected(view.GetRowHandle(1)));
                    selector.InvertRowSelection(view.GetRowHandle(0));
                    // A, ticked after the sort, comes after B: the selection lists rows in the
                    // order they were ticked, not in display order.
                    Assert.Equal(new[] { rows[1], rows[0] }, Selected(selector));
                }
            });
        }

        private static object[] Selected(XtraGridCheckSelection selector) =>
            Enumerable.Range(0, selector.SelectedCount).Select(selector.GetSelectedRow).ToArray();

        /// <summary>
        /// Finds where the check column and the row meet in the view info and sends a left press
        /// and release at that cell's centre to the grid; Single throws if the row has no laid-out
        /// bounds.
        /// </summary>
        private static void ClickCheckMark(GridControl grid, GridView view, XtraGridCheckSelection selector, int rowHandle)
        {
            var info = (GridViewInfo)view.GetViewInfo();
            Rectangle column = info.ColumnsInfo[selector.CheckMarkColumn].Bounds;
            Rectangle row = info.RowsInfo.Single(r => r.RowHandle == rowHandle).Bounds;
            var e = new MouseEventArgs(MouseButtons.Left, 1, column.Left + column.Width / 2, row.Top + row.Height / 2, 0);
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { e });
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { e });
        }
    }
}
