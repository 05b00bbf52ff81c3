/*
 * Collects a product, a deck length and pillow and decoupled flags in a modal dialog. The
 * constructor lays out the controls, seeds the length, fills the product list from the current
 * blast context when one is set, and keeps OK disabled until a pick-list item is chosen. Execute
 * shows the dialog and reads every control after it closes, on Cancel too. It returns true only
 * for OK with a product picked.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Galmevo.RMLibrary;
using QuateLio;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// Picks a product, a deck length and the pillow and decoupled options for the decks the
    /// loading editor adds.
    /// </summary>
    public class frmPickExplDlg : XtraForm
    {
        private readonly ComboBoxEdit cbxExplosive = new ComboBoxEdit { Name = "cbxExplosive" };
        private readonly SpinEdit editLength = DialogLayout.Spin("editLength", 0, 1000, 2);
        private readonly CheckEdit chkPillow = new CheckEdit { Name = "chkPillow", Text = "Pillow" };
        private readonly CheckEdit chkDecoupled = new CheckEdit { Name = "chkDecoupled", Text = "Decoupled" };
        private readonly SimpleButton btnOK = DialogLayout.Button("btnOK", "OK", DialogResult.OK);

        public static bool Execute(IWin32Window owner, out string xrid, out double length, out bool isPillow, out bool decoupled)
        {
            using (frmPickExplDlg dlg = new frmPickExplDlg())
            {
                bool ok = dlg.ShowDialog(owner) == DialogResult.OK;
                // No selection gives an empty XRID, which makes Execute return false.
                xrid = (dlg.cbxExplosive.SelectedItem as PickListItem)?.XRID ?? "";
                // The spin holds the length in the unit named in its label, and ConvertExternal
                // converts that value before it is handed out.
                length = UnitsMgr.ConvertExternal((double)dlg.editLength.Value, UnitType.LENGTH);
                isPillow = dlg.chkPillow.Checked;
                decoupled = dlg.chkDecoupled.Checked;
                return ok && xrid != "";
            }
        }

        public frmPickExplDlg()
        {
            var table = DialogLayout.Begin(this, "Pick a product");
            DialogLayout.Add(table, "Product", cbxExplosive);
            DialogLayout.Add(table, "Length (" + UnitsMgr.UnitStr(UnitType.LENGTH) + ")", editLength);
            DialogLayout.Add(table, null, chkPillow);
            DialogLayout.Add(table, null, chkDecoupled);
            DialogLayout.End(this, btnOK, DialogLayout.Button("btnCancel", "Cancel", DialogResult.Cancel));
            // Seeds the length with 1.0 passed through Convert, rounded to the spin's 2 decimals.
            editLength.Value = (decimal)Math.Round(UnitsMgr.Convert(1.0, UnitType.LENGTH), 2);
            // With no context the list stays empty and OK can never be enabled.
            if (BlastContext.Context != null)
                BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetExplosives | RMPickListMgr.GetBackFill, false, false).FillList(cbxExplosive.Properties.Items);
            cbxExplosive.SelectedIndexChanged += (s, e) => btnOK.Enabled = cbxExplosive.SelectedItem is PickListItem;
            btnOK.Enabled = false;
        }
    }
}
