// Piece (from dx3, for the grid and tree list) of the stand-in for DevExpress.Utils.FormatInfo, owned by dx1: the
// display format of grid columns.
namespace DevExpress.Utils
{
    public enum FormatType { None, Numeric, DateTime, Custom }

    public partial class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
        public string GetDisplayText(object value) => value == null ? "" : value.ToString();
    }
}
