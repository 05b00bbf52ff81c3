using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Galmevo.CommonDesign.Forms
{
    /// <summary>
    /// Hides and shows columns of a grid view, a column shown again taking its place in the order
    /// the view's columns had when the manager was made (a grid puts a column made visible last).
    /// </summary>
    public class GridViewColumnVisibilityManager
    {
        private readonly List<GridColumn> _Order;

        public GridViewColumnVisibilityManager(GridView view)
        {
            _Order = view.Columns.Cast<GridColumn>().Select((c, i) => new { c, i })
                .OrderBy(x => x.c.Visible ? 0 : 1).ThenBy(x => x.c.Visible ? x.c.VisibleIndex : x.i).Select(x => x.c).ToList();
        }

        public void Hide(params GridColumn[] columns)
        {
            foreach (GridColumn column in columns)
                column.Visible = false;
        }

        public void Show(params GridColumn[] columns)
        {
            foreach (GridColumn column in columns)
                column.Visible = true;
            int index = 0;
            foreach (GridColumn column in _Order.Where(c => c.Visible))
                column.VisibleIndex = index++;
        }
    }
}
