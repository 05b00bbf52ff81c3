// Stand-in for DevExpress.XtraEditors.DXErrorProvider: the error provider, a WinForms ErrorProvider.
namespace DevExpress.XtraEditors.DXErrorProvider
{
    public partial class DXErrorProvider : System.Windows.Forms.ErrorProvider
    {
    }
}
