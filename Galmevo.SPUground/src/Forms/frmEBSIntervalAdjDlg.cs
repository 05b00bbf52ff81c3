using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using QuateLio;

namespace Galmevo.SPUground.Forms
{
    /// <summary>
    /// The settings of the EBS interval adjustment: the least interval between firing events, and whether a
    /// charge weight limit (MIC) within that interval applies and how much; with ED normal, the charges of a hole
    /// fire together at its first detonator's time.
    /// </summary>
    public class frmEBSIntervalAdjDlg : XtraForm
    {
        private readonly CheckEdit checkApplyMIC, checkEDNormal;
        private readonly SpinEdit spinInterval, spinMICLimit;

        public frmEBSIntervalAdjDlg()
        {
            Text = "Adjust EBS intervals";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 170);
            var labelInterval = new LabelControl { Name = "labelInterval", Text = "Least interval between firing events (ms):", Location = new Point(12, 15), AutoSize = true };
            // There are no remembered preferences here, so every open starts at 8 ms with the MIC
            // limit off and 0.
            spinInterval = new SpinEdit { Name = "spinInterval", Location = new Point(268, 12), Size = new Size(80, 20), EditValue = 8m };
            checkApplyMIC = new CheckEdit { Name = "checkApplyMIC", Location = new Point(12, 44), Size = new Size(250, 20) };
            checkApplyMIC.Properties.Caption = "Limit the charge weight within the interval (" + UnitsMgr.UnitStr(UnitType.Weight) + "):";
            // This limit is entered in the display weight unit and converted to internal units in
            // Execute.
            spinMICLimit = new SpinEdit { Name = "spinMICLimit", Location = new Point(268, 44), Size = new Size(80, 20), EditValue = 0m };
            checkEDNormal = new CheckEdit { Name = "checkEDNormal", Location = new Point(12, 76), Size = new Size(336, 20) };
            checkEDNormal.Properties.Caption = "The charges of a hole fire together (ED normal)";
            var btnOK = new SimpleButton { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 132), Size = new Size(75, 26) };
            var btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 132), Size = new Size(75, 26) };
            checkApplyMIC.CheckedChanged += (s, e) => spinMICLimit.Enabled = checkApplyMIC.Checked;
            // The checkbox starts unchecked and setting it in code raises no event yet, so the
            // limit editor is disabled here to match.
            spinMICLimit.Enabled = false;
            Controls.AddRange(new Control[] { labelInterval, spinInterval, checkApplyMIC, spinMICLimit, checkEDNormal, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>The settings chosen (the MIC limit in kg); false on Cancel.</summary>
        public static bool Execute(IWin32Window mainWindow, out bool applyMICsBetweenInitEvent, out double intvDelay, out double micLimit, out bool edNormal)
        {
            using (var dlg = new frmEBSIntervalAdjDlg())
            {
                // The out values are filled even on Cancel, as C# requires, so callers must check
                // the return value before using them.
                bool ok = dlg.ShowDialog(mainWindow) == DialogResult.OK;
                applyMICsBetweenInitEvent = dlg.checkApplyMIC.Checked;
                // The interval is passed as entered in milliseconds, with no unit conversion.
                intvDelay = Convert.ToDouble(dlg.spinInterval.Value);
                // This is converted even when the limit is off, so micLimit carries the spin value
                // (0 by default) whatever the checkbox says.
                micLimit = UnitsMgr.ConvertExternal(Convert.ToDouble(dlg.spinMICLimit.Value), UnitType.Weight);
                edNormal = dlg.checkEDNormal.Checked;
                return ok;
            }
        }
    }
}
