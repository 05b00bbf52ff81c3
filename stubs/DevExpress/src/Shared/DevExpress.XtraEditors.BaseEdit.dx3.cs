// Piece (from dx3, for the grid and tree list) of the stand-in for DevExpress.XtraEditors.BaseEdit, owned by dx1: the
// agreed contract the grid's in-cell editing uses (EditValue).
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class BaseEdit : Control
    {
        public object EditValue { get; set; }
    }
}
