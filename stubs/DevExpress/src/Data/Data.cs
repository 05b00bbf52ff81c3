// Stand-in for DevExpress.Data: sort order, unbound column types and the selection changed event.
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

namespace DevExpress.Data.Helpers
{
    /// <summary>Keeps the namespace, which callers import, in the stand-in; nothing in it is used.</summary>
    internal static class NamespaceNote
    {
    }
}
