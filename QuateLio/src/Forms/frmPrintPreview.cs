using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;

namespace QuateLio.Forms
{
    /// <summary>
    /// The program's print preview: the pages a link lays out into its printing system, with print, page setup
    /// (which rebuilds the pages through the printing system's events) and PDF export.
    /// </summary>
    public class frmPrintPreview : PrintPreviewFormEx
    {
        private frmPrintPreview(PrintingSystemBase ps) : base(ps) { }

        public static void Execute(IWin32Window owner, PrintingSystemBase printingSystem, LinkBase link)
        {
            link.CreateDocument();
            using (var dlg = new frmPrintPreview(printingSystem))
                dlg.ShowDialog(owner);
        }
    }
}
