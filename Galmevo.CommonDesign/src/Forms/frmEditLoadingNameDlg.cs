/*
 * Edits one line of text: Execute fills the box with the current description and, only on OK,
 * replaces the ref string with what was typed, trimmed; on Cancel the caller's string stays as it
 * was.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Galmevo.CommonDesign.Forms
{
    /// <summary>
    /// Edits the description of a loading rule.
    /// </summary>
    public class frmEditLoadingNameDlg : XtraForm
    {
        private readonly TextEdit editName = new TextEdit { Name = "editName" };

        public static bool Execute(IWin32Window owner, ref string name)
        {
            using (frmEditLoadingNameDlg dlg = new frmEditLoadingNameDlg())
            {
                dlg.editName.Text = name;
                if (dlg.ShowDialog(owner) != DialogResult.OK)
                    return false;
                // Trimming returns an entry of only spaces as an empty string.
                name = dlg.editName.Text.Trim();
                return true;
            }
        }

        public frmEditLoadingNameDlg()
        {
            var table = DialogLayout.Begin(this, "Rule description");
            DialogLayout.Add(table, "Description", editName);
            DialogLayout.End(this, DialogLayout.Button("btnOK", "OK", DialogResult.OK), DialogLayout.Button("btnCancel", "Cancel", DialogResult.Cancel));
        }
    }
}
