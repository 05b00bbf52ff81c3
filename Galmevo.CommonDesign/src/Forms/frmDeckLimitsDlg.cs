/*
 * Edits a deck's length limits in a dialog laid out by DialogLayout. Execute builds it from values
 * in internal units, shows it modally and, only on OK, writes the results back through the ref
 * parameters: a ticked limit converted back from display units, an unticked one as -1, and the
 * percentages as entered. On Cancel the caller's values are left as they were and false is
 * returned. The constructor shows the incoming limits in display units and ties each length
 * editor's enabled state to its tick box.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using QuateLio;

namespace Galmevo.CommonDesign.Forms
{
    /// <summary>
    /// Edits a deck's length limits: the shortest and longest the deck may be (a limit that is
    /// not ticked is none, -1) and the percentages below and above them that are tolerated. The
    /// deck's product, density, diameter, length and weight are shown for reference.
    /// </summary>
    public class frmDeckLimitsDlg : XtraForm
    {
        private readonly CheckEdit chkMin = new CheckEdit { Name = "chkMin", Text = "Shortest length" };
        /// <summary>
        /// Lengths are in display units from 0 to 10000; two decimals make the spin a real-number
        /// editor stepping by 0.1.
        /// </summary>
        private readonly SpinEdit editMin = DialogLayout.Spin("editMin", 0, 10000, 2);
        private readonly CheckEdit chkMax = new CheckEdit { Name = "chkMax", Text = "Longest length" };
        private readonly SpinEdit editMax = DialogLayout.Spin("editMax", 0, 10000, 2);
        /// <summary>
        /// Percentages are held between 0 and 100, with one decimal.
        /// </summary>
        private readonly SpinEdit editMinPC = DialogLayout.Spin("editMinPC", 0, 100, 1);
        private readonly SpinEdit editMaxPC = DialogLayout.Spin("editMaxPC", 0, 100, 1);

        public static bool Execute(IWin32Window owner, string name, double density, double diameter, double length,
            ref double minLimit, ref double maxLimit, ref double minLimitPC, ref double maxLimitPC, bool autoLimit)
        {
            using (frmDeckLimitsDlg dlg = new frmDeckLimitsDlg(name, density, diameter, length, minLimit, maxLimit, minLimitPC, maxLimitPC, autoLimit))
            {
                if (dlg.ShowDialog(owner) != DialogResult.OK)
                    return false;
                // ConvertExternal turns the shown value back into internal units; -1 is the same
                // "no limit" the constructor reads from a negative limit.
                minLimit = dlg.chkMin.Checked ? UnitsMgr.ConvertExternal((double)dlg.editMin.Value, UnitType.LENGTH) : -1;
                maxLimit = dlg.chkMax.Checked ? UnitsMgr.ConvertExternal((double)dlg.editMax.Value, UnitType.LENGTH) : -1;
                // Percentages need no unit conversion and are returned even when their limit is
                // not ticked.
                minLimitPC = (double)dlg.editMinPC.Value;
                maxLimitPC = (double)dlg.editMaxPC.Value;
                return true;
            }
        }

        public frmDeckLimitsDlg(string name, double density, double diameter, double length,
            double minLimit, double maxLimit, double minLimitPC, double maxLimitPC, bool autoLimit)
        {
            var table = DialogLayout.Begin(this, "Deck limits");
            string units = " (" + UnitsMgr.UnitStr(UnitType.LENGTH) + ")";
            // A cylinder's weight: density in g/cc times 1000, times the area of a circle of
            // diameter/1000, times length; density 1.2, diameter 100 and length 5 give 1200 ×
            // 0.007854 × 5 ≈ 47.1, shown after conversion as Mass.
            double weight = density * 1000.0 * Math.PI / 4.0 * Math.Pow(diameter / 1000.0, 2) * length;
            DialogLayout.Add(table, "Product", new LabelControl { Name = "labelProduct", Text = name });
            DialogLayout.Add(table, "Density (g/cc)", new LabelControl { Name = "labelDensity", Text = density.ToString("0.00") });
            DialogLayout.Add(table, "Diameter (" + UnitsMgr.UnitStr(UnitType.utDiameter) + ")", new LabelControl { Name = "labelDiameter", Text = UnitsMgr.Convert(diameter, UnitType.utDiameter).ToString("0.#") });
            DialogLayout.Add(table, "Length" + units, new LabelControl { Name = "labelLength", Text = UnitsMgr.Convert(length, UnitType.LENGTH).ToString("0.00") });
            DialogLayout.Add(table, "Weight (" + UnitsMgr.UnitStr(UnitType.Mass) + ")", new LabelControl { Name = "labelWeight", Text = UnitsMgr.Convert(weight, UnitType.Mass).ToString("0.0") });
            // The tick boxes take no label and sit in the editor column, each above its limit's
            // length and tolerance.
            DialogLayout.Add(table, null, chkMin);
            DialogLayout.Add(table, "Shortest" + units, editMin);
            DialogLayout.Add(table, "Tolerance below (%)", editMinPC);
            DialogLayout.Add(table, null, chkMax);
            DialogLayout.Add(table, "Longest" + units, editMax);
            DialogLayout.Add(table, "Tolerance above (%)", editMaxPC);
            DialogLayout.End(this, DialogLayout.Button("btnOK", "OK", DialogResult.OK), DialogLayout.Button("btnCancel", "Cancel", DialogResult.Cancel));

            // With autoLimit both boxes start unticked even when a limit is stored, so pressing OK
            // without ticking returns -1 for both.
            chkMin.Checked = minLimit >= 0 && !autoLimit;
            chkMax.Checked = maxLimit >= 0 && !autoLimit;
            // With no limit the editor starts from the deck's own length, so ticking the box
            // begins there; rounding to 2 matches the editor's decimals.
            editMin.Value = (decimal)Math.Round(UnitsMgr.Convert(minLimit >= 0 ? minLimit : length, UnitType.LENGTH), 2);
            editMax.Value = (decimal)Math.Round(UnitsMgr.Convert(maxLimit >= 0 ? maxLimit : length, UnitType.LENGTH), 2);
            editMinPC.Value = (decimal)minLimitPC;
            editMaxPC.Value = (decimal)maxLimitPC;
            // The handlers are attached after the boxes get their starting values, so the next two
            // statements set the starting enabled state themselves.
            chkMin.CheckedChanged += (s, e) => editMin.Enabled = chkMin.Checked;
            chkMax.CheckedChanged += (s, e) => editMax.Enabled = chkMax.Checked;
            editMin.Enabled = chkMin.Checked;
            editMax.Enabled = chkMax.Checked;
        }
    }
}
