/*
 * Edits a deck's profile rules in a dialog laid out by DialogLayout. Execute shows the trigger and
 * shortest-deck lengths and the caller's ProfileAlternate list; on OK it converts both lengths
 * back to internal units and refills the caller's list in place with the grid's rows, so the list
 * object passed in holds the result. The grid's product column draws on the blast context's
 * explosives pick list and stores each product's XRID, which ReadAlternates resolves again through
 * the context's resources. On Cancel nothing is changed and false is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign.Properties;
using Galmevo.RMLibrary;
using QuateLio;

namespace Galmevo.CommonDesign.Forms
{
    /// <summary>
    /// Edits the profile rules of a deck: the products that replace the deck's product where the
    /// hole's profile value is at most (or above) a value, in order (the first that matches wins),
    /// the shortest run of a product that makes its own deck (trigger) and the shortest deck.
    /// </summary>
    public class frmDeckProfileRulesDlg : XtraForm
    {
        private readonly SpinEdit editTrigger = DialogLayout.Spin("editTrigger", 0, 1000, 2);
        private readonly SpinEdit editMinLength = DialogLayout.Spin("editMinLength", 0, 1000, 2);
        private readonly DataGridView gridAlternates = new DataGridView
        {
            Name = "gridAlternates", Height = 160, AllowUserToAddRows = true, AllowUserToDeleteRows = true,
            RowHeadersWidth = 24, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private readonly List<PickListItem> _Products = new List<PickListItem>();

        public static bool Execute(IWin32Window owner, ExplResource explosive, ref double trigger, ref double min, List<ProfileAlternate> alternates)
        {
            using (frmDeckProfileRulesDlg dlg = new frmDeckProfileRulesDlg(explosive, trigger, min, alternates))
            {
                if (dlg.ShowDialog(owner) != DialogResult.OK)
                    return false;
                trigger = UnitsMgr.ConvertExternal((double)dlg.editTrigger.Value, UnitType.LENGTH);
                min = UnitsMgr.ConvertExternal((double)dlg.editMinLength.Value, UnitType.LENGTH);
                // The list is cleared and refilled rather than replaced, as it is not passed by
                // ref; AddRange runs ReadAlternates to the end while the dialog is still
                // undisposed.
                alternates.Clear();
                alternates.AddRange(dlg.ReadAlternates());
                return true;
            }
        }

        public frmDeckProfileRulesDlg(ExplResource explosive, double trigger, double min, List<ProfileAlternate> alternates)
        {
            var table = DialogLayout.Begin(this, "Profile rules: " + explosive?.GetEditStr());
            // The editor column is widened to 400 for the grid, before End measures the table to
            // size the form.
            table.ColumnStyles[1].Width = 400;
            string units = " (" + UnitsMgr.UnitStr(UnitType.LENGTH) + ")";
            DialogLayout.Add(table, "Trigger length" + units, editTrigger);
            DialogLayout.Add(table, "Shortest deck" + units, editMinLength);
            DialogLayout.Add(table, "Products", gridAlternates);
            DialogLayout.End(this, DialogLayout.Button("btnOK", "OK", DialogResult.OK), DialogLayout.Button("btnCancel", "Cancel", DialogResult.Cancel));
            editTrigger.Value = (decimal)Math.Round(UnitsMgr.Convert(trigger, UnitType.LENGTH), 2);
            editMinLength.Value = (decimal)Math.Round(UnitsMgr.Convert(min, UnitType.LENGTH), 2);

            // Without a blast context the product list stays empty, so the combo column offers no
            // products.
            if (BlastContext.Context != null)
                _Products.AddRange(BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetExplosives, false, false).Items);
            // Cells show the product's Name but hold its XRID string, which ReadAlternates needs
            // as a string.
            var product = new DataGridViewComboBoxColumn { Name = "colProduct", HeaderText = "Product", DisplayMember = "Name", ValueMember = "XRID", DataSource = _Products };
            var condition = new DataGridViewComboBoxColumn { Name = "colCondition", HeaderText = "Profile value" };
            // The condition cell holds one of these two display strings, matched back to a
            // RuleCondition by text when read.
            condition.Items.AddRange(StrResources.stLessThanOrEqual, StrResources.stGreaterThan);
            gridAlternates.Columns.AddRange(product, condition, new DataGridViewTextBoxColumn { Name = "colValue", HeaderText = "Value" });
            // Each stored rule becomes a row: the product's RID (null when there is no explosive),
            // the condition's text and the value as text in the current culture, the same culture
            // TryParse reads it back in.
            foreach (ProfileAlternate alt in alternates)
                gridAlternates.Rows.Add(alt.Explosive?.GetRID(), alt.Condition == RuleCondition.rcGreaterThan ? StrResources.stGreaterThan : StrResources.stLessThanOrEqual, alt.ProfileValue.ToString());
        }

        /// <summary>The rows with a product, in order; a value that is no number counts as 0.</summary>
        private IEnumerable<ProfileAlternate> ReadAlternates()
        {
            // The new-row placeholder and rows whose product cell holds no string, that is no
            // chosen product, are skipped.
            foreach (DataGridViewRow row in gridAlternates.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow && r.Cells[0].Value is string))
            {
                double.TryParse(Convert.ToString(row.Cells[2].Value), out double value);
                // The stored XRID is looked up in the context's resources and cast to
                // ExplResource.
                yield return new ProfileAlternate((ExplResource)BlastContext.Context.Resources.GetResource((string)row.Cells[0].Value))
                {
                    // Any text other than the greater-than string, a blank cell included, becomes
                    // rcLessThan, the value that the less-than-or-equal text also stands for.
                    Condition = Equals(row.Cells[1].Value, StrResources.stGreaterThan) ? RuleCondition.rcGreaterThan : RuleCondition.rcLessThan,
                    ProfileValue = value
                };
            }
        }
    }
}
