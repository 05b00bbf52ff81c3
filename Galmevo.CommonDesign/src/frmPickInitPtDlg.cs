/*
 * Collects an initiating system, an optional primer and a primer count in a modal dialog. The
 * primer list starts with a plain "< none >" string, selected by default, ahead of the context's
 * primer items. Execute treats any primer selection that is not a PickListItem as no primer. OK
 * stays disabled until an initiating system item is chosen, and Execute returns true only for OK
 * with one picked.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Galmevo.RMLibrary;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// Picks an initiating system, with a primer and how many, for the initiation points the
    /// loading editor adds.
    /// </summary>
    public class frmPickInitPtDlg : XtraForm
    {
        private readonly ComboBoxEdit cbxIS = new ComboBoxEdit { Name = "cbxIS" };
        private readonly ComboBoxEdit cbxPrimer = new ComboBoxEdit { Name = "cbxPrimer" };
        private readonly SpinEdit editPrimers = DialogLayout.Spin("editPrimers", 0, 10, 0);
        private readonly SimpleButton btnOK = DialogLayout.Button("btnOK", "OK", DialogResult.OK);

        public static bool Execute(IWin32Window owner, out string xrid, out string primerXrid, out int nPrimers)
        {
            using (frmPickInitPtDlg dlg = new frmPickInitPtDlg())
            {
                bool ok = dlg.ShowDialog(owner) == DialogResult.OK;
                xrid = (dlg.cbxIS.SelectedItem as PickListItem)?.XRID ?? "";
                primerXrid = (dlg.cbxPrimer.SelectedItem as PickListItem)?.XRID ?? "";
                // With "< none >" chosen the count is forced to 0 whatever the spin shows; for
                // example, spin 3 and no primer give nPrimers 0.
                nPrimers = primerXrid == "" ? 0 : (int)dlg.editPrimers.Value;
                return ok && xrid != "";
            }
        }

        public frmPickInitPtDlg()
        {
            var table = DialogLayout.Begin(this, "Pick an initiating system");
            DialogLayout.Add(table, "Initiating system", cbxIS);
            DialogLayout.Add(table, "Primer", cbxPrimer);
            DialogLayout.Add(table, "Primers", editPrimers);
            DialogLayout.End(this, btnOK, DialogLayout.Button("btnCancel", "Cancel", DialogResult.Cancel));
            // Defaults to one primer; the spin allows whole numbers from 0 to 10.
            editPrimers.Value = 1;
            cbxPrimer.Properties.Items.Add("< none >");
            if (BlastContext.Context != null)
            {
                // The second argument comes from the context's wireless default and goes to
                // GetPickList along with the filter flags.
                BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetInhole | RMPickListMgr.GetAnyIS | RMPickListMgr.GetNoPackages | RMPickListMgr.GetNoCordTies,
                    BlastContext.Context.SPDefaultValues.IsWireless(), false).FillList(cbxIS.Properties.Items);
                foreach (PickListItem item in BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetPrimers, false, false).Items)
                    cbxPrimer.Properties.Items.Add(item);
            }
            // Index 0 is the "< none >" entry, so the dialog opens with no primer.
            cbxPrimer.SelectedIndex = 0;
            cbxIS.SelectedIndexChanged += (s, e) => btnOK.Enabled = cbxIS.SelectedItem is PickListItem;
            btnOK.Enabled = false;
        }
    }
}
