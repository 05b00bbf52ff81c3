/*
 * Shows a modal dialog over one InitiationPoint, filled from the point and from the current blast
 * context's pick lists, and writes the edits back into the same point only when the user presses
 * OK. Execute creates, shows and disposes the dialog, calling Apply after OK; on cancel the point
 * is left untouched.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Galmevo.RMLibrary;
using QuateLio;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// Edits an initiation point the loading editor holds: its initiating system, depth, primer
    /// and number of primers. OK writes them into the point (the caller undoes a cancel).
    /// </summary>
    public class frmEditInitPtDlg : XtraForm
    {
        private readonly ComboBoxEdit cbxIS = new ComboBoxEdit { Name = "cbxIS" };
        private readonly SpinEdit editDepth = DialogLayout.Spin("editDepth", 0, 10000, 2);
        private readonly ComboBoxEdit cbxPrimer = new ComboBoxEdit { Name = "cbxPrimer" };
        private readonly SpinEdit editPrimers = DialogLayout.Spin("editPrimers", 0, 10, 0);
        private readonly SimpleButton btnOK = DialogLayout.Button("btnOK", "OK", DialogResult.OK);
        private readonly InitiationPoint _Point;

        public static bool Execute(IWin32Window owner, InitiationPoint point)
        {
            using (frmEditInitPtDlg dlg = new frmEditInitPtDlg(point))
            {
                if (dlg.ShowDialog(owner) != DialogResult.OK)
                    return false;
                dlg.Apply();
                return true;
            }
        }

        public frmEditInitPtDlg(InitiationPoint point)
        {
            _Point = point;
            var table = DialogLayout.Begin(this, "Initiation point");
            DialogLayout.Add(table, "Initiating system", cbxIS);
            DialogLayout.Add(table, "Depth (" + UnitsMgr.UnitStr(UnitType.LENGTH) + ")", editDepth);
            DialogLayout.Add(table, "Primer", cbxPrimer);
            DialogLayout.Add(table, "Primers", editPrimers);
            DialogLayout.End(this, btnOK, DialogLayout.Button("btnCancel", "Cancel", DialogResult.Cancel));
            // "< none >" sits at index 0 as a plain string, so primer items start at index 1 and
            // Apply reads this entry as no primer.
            cbxPrimer.Properties.Items.Add("< none >");
            if (BlastContext.Context != null)
            {
                // Initiating systems are limited to in-hole ones, excluding packages and cord
                // ties; the wireless flag comes from the design's default values.
                BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetInhole | RMPickListMgr.GetAnyIS | RMPickListMgr.GetNoPackages | RMPickListMgr.GetNoCordTies,
                    BlastContext.Context.SPDefaultValues.IsWireless(), false).FillList(cbxIS.Properties.Items);
                foreach (PickListItem item in BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetPrimers, false, false).Items)
                    cbxPrimer.Properties.Items.Add(item);
            }
            cbxIS.SelectedIndex = PickListItem.SearchPickList(cbxIS.Properties.Items, point.Selector?.XRID);
            // A missing primer, or one not found in the list, selects "< none >".
            cbxPrimer.SelectedIndex = Math.Max(0, point.Primer == null ? 0 : PickListItem.SearchPickList(cbxPrimer.Properties.Items, point.Primer.GetRID()));
            // Depth is shown in display length units, rounded to two decimals.
            editDepth.Value = (decimal)Math.Round(UnitsMgr.Convert(point.Depth, UnitType.LENGTH), 2);
            editPrimers.Value = point.PrimerCount;
        }

        private void Apply()
        {
            // The selector is replaced only when a different system was picked; with no selection
            // the point keeps its current one.
            if (cbxIS.SelectedItem is PickListItem item && item.XRID != _Point.Selector?.XRID)
                _Point.Selector = BlastContext.Context.Resources.GetSelector(item.XRID, true);
            double depth = UnitsMgr.ConvertExternal((double)editDepth.Value, UnitType.LENGTH);
            // Depth is written only if it moved more than 0.005, so display rounding does not
            // shift an unedited point: with equal units, 12.3456 shows as 12.35 and converts back
            // 0.0044 away, so it stays.
            if (Math.Abs(depth - _Point.Depth) > 0.005)
                _Point.Depth = depth;
            _Point.Primer = cbxPrimer.SelectedItem is PickListItem primer ? (ExplResource)BlastContext.Context.Resources.GetResource(primer.XRID) : null;
            // With no primer the count is forced to 0.
            _Point.PrimerCount = _Point.Primer == null ? 0 : (int)editPrimers.Value;
        }
    }
}
