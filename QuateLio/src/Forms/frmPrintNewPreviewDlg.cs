/*
 * Shows a document in a modal preview window with three buttons. Print asks for a printer in a
 * PrintDialog bound to the same document. Page Settings edits the caller's PageSettings in
 * frmPrintPageSettingsDlg and copies the orientation and margins into the document's defaults. It
 * then calls updatePrintArea and redraws the pages. Execute is the only way to open the window.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace QuateLio.Forms
{
    /// <summary>
    /// Previews a PrintDocument as its own PrintPage handler draws it; page settings changed here go to the
    /// document and the caller's settings, and the caller's print area is worked out again.
    /// </summary>
    public class frmPrintNewPreviewDlg : Form
    {
        private frmPrintNewPreviewDlg(PrintDocument document, PageSettings pageSettings, Action updatePrintArea)
        {
            Text = "Print Preview";
            Size = new Size(900, 1000);
            StartPosition = FormStartPosition.CenterParent;
            var preview = new PrintPreviewControl { Dock = DockStyle.Fill, Document = document, UseAntiAlias = true };
            var bar = new ToolStrip();
            // Cancelling the print dialog prints nothing.
            bar.Items.Add("Print...", null, (s, e) =>
            {
                using (var dlg = new PrintDialog { Document = document, UseEXDialog = true })
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        document.Print();
            });
            bar.Items.Add("Page Settings...", null, (s, e) =>
            {
                // When the user cancels, neither the document nor the preview changes.
                if (!frmPrintPageSettingsDlg.Execute(this, pageSettings))
                    return;
                document.DefaultPageSettings.Landscape = pageSettings.Landscape;
                // The margins are cloned so the document and the caller's settings don't share one
                // Margins object.
                document.DefaultPageSettings.Margins = (Margins)pageSettings.Margins.Clone();
                // The caller works out its print area before the preview is redrawn.
                // InvalidatePreview runs the document's page drawing again, so the redraw already
                // uses the new area.
                updatePrintArea?.Invoke();
                preview.InvalidatePreview();
            });
            bar.Items.Add("Close", null, (s, e) => Close());
            // The fill control is added before the toolbar, so the toolbar docks first and the
            // preview takes the space below it.
            Controls.Add(preview);
            Controls.Add(bar);
        }

        public static void Execute(IWin32Window owner, PrintDocument document, PageSettings pageSettings, Action updatePrintArea)
        {
            // The form is disposed once the modal window closes.
            using (var dlg = new frmPrintNewPreviewDlg(document, pageSettings, updatePrintArea))
                dlg.ShowDialog(owner);
        }
    }
}
