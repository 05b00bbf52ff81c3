// Piece (from dx3, for the grid and tree list) of the stand-in for DevExpress.Data, owned by dx1: sort order, unbound
// column types and the selection changed event of the grid view.
using System;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }

    public partial class SelectionChangedEventArgs : EventArgs
    {
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
