// Piece (from dx3, for the grid and tree list) of the stand-in for DevExpress.Utils.ToolTipController, owned by dx1:
// the grid attaches itself to the controller it is given.
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public partial class ToolTipController : System.ComponentModel.Component
    {
        public void Attach(Control control) { }
    }
}
