// Stand-in piece for DevExpress.XtraEditors.XtraForm (a Form): written for Calnoza.WinForms's dialogs until
// the editors' piece is merged.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class XtraForm : Form
    {
    }
}
