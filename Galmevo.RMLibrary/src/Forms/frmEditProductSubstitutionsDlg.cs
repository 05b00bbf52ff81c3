/*
 * Shows each product substitution as a list row and lets the user pick a replacement product of
 * the same category from a combo box. Choices go into _Chosen, keyed by substitution, and are
 * written to NewProductGRID only when the dialog closes with OK. Pick lists are built once per
 * category and start with a no-replacement entry whose id is empty. The _Filling flag keeps the
 * combo box's own refill from being taken as a user choice.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galmevo.RMLibrary.Classes;
using Galmevo.RMLibrary.Properties;

namespace Galmevo.RMLibrary.Forms
{
    /// <summary>
    /// Lists the products of a blast its catalogue does not offer and lets the user pick, for each,
    /// a catalogue product of the same kind to replace it.
    /// </summary>
    public partial class frmEditProductSubstitutionsDlg : Form
    {
        private RMProductSubstitutions _Substitutions;
        private RMPickListMgr _PickLists;
        /// <summary>The replacement chosen for each substitution, applied on OK</summary>
        private readonly Dictionary<RMProductSubstitution, string> _Chosen = new Dictionary<RMProductSubstitution, string>();
        /// <summary>
        /// Caches each category's list, so the no-replacement entry is inserted only once per list.
        /// </summary>
        private readonly Dictionary<RMSubstitutionResource, PickList> _Lists = new Dictionary<RMSubstitutionResource, PickList>();
        /// <summary>
        /// True while the combo box is being refilled, so the selection changes that refill causes
        /// are ignored.
        /// </summary>
        private bool _Filling;

        public frmEditProductSubstitutionsDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True when the user confirmed; the substitutions then hold the replacements chosen.
        /// </summary>
        public static bool Execute(IWin32Window owner, IBaseBlastContext blast, RMProductSubstitutions substitutions)
        {
            using (frmEditProductSubstitutionsDlg dlg = new frmEditProductSubstitutionsDlg())
            using (RMPickListMgr pickLists = new RMPickListMgr(substitutions.ResourceMgr))
            {
                dlg.Text = string.Format(StrResources.stSubstitutionsTitle, blast?.SiteName ?? BaseResource.UNKNOWN_SITE);
                dlg.Setup(substitutions, pickLists);
                if (dlg.ShowDialog(owner) != DialogResult.OK)
                    return false;
                // On cancel this loop is skipped, and the substitutions keep their old ids.
                foreach (KeyValuePair<RMProductSubstitution, string> pair in dlg._Chosen)
                    pair.Key.NewProductGRID = pair.Value;
                return true;
            }
        }

        private void Setup(RMProductSubstitutions substitutions, RMPickListMgr pickLists)
        {
            _Substitutions = substitutions;
            _PickLists = pickLists;
            foreach (RMProductSubstitution sub in substitutions.Items)
            {
                // Seeds each choice with the current id, so OK without edits writes back the same
                // values.
                _Chosen[sub] = sub.NewProductGRID;
                ListViewItem row = new ListViewItem(new[] { sub.OldProduct.GetEditStr(), sub.Category.ToString(), "" }) { Tag = sub };
                listProducts.Items.Add(row);
                UpdateRow(row);
            }
            // Selecting the first row fills the combo box for it straight away.
            if (listProducts.Items.Count > 0)
                listProducts.Items[0].Selected = true;
        }

        private PickList ListOf(RMSubstitutionResource category)
        {
            PickList list;
            if (!_Lists.TryGetValue(category, out list))
            {
                list = _PickLists.GetCosmosPickList(category) ?? new PickList();
                list.AddItemAtStart(StrResources.stNoReplacement, "", "", "", true, false);
                _Lists[category] = list;
            }
            return list;
        }

        private void UpdateRow(ListViewItem row)
        {
            RMProductSubstitution sub = (RMProductSubstitution)row.Tag;
            string grid = _Chosen[sub];
            PickListItem item = ListOf(sub.Category).Items.Find(x => x.XRID == grid);
            // An empty id shows the no-replacement text. An id that matches no item in the list
            // shows the raw id instead of a name.
            row.SubItems[2].Text = string.IsNullOrEmpty(grid) ? StrResources.stNoReplacement : item?.Name ?? grid;
        }

        private void listProducts_SelectedIndexChanged(object sender, EventArgs e)
        {
            _Filling = true;
            cbxReplacement.Items.Clear();
            cbxReplacement.Enabled = listProducts.SelectedItems.Count == 1;
            if (cbxReplacement.Enabled)
            {
                RMProductSubstitution sub = (RMProductSubstitution)listProducts.SelectedItems[0].Tag;
                PickList list = ListOf(sub.Category);
                list.FillList(cbxReplacement.Items);
                // If SearchPickList returns a negative value, Math.Max selects index 0 instead.
                cbxReplacement.SelectedIndex = Math.Max(0, PickListItem.SearchPickList(cbxReplacement.Items, _Chosen[sub]));
            }
            _Filling = false;
        }

        private void cbxReplacement_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores changes made during a refill, and ignores any selection that is not a
            // PickListItem.
            if (_Filling || listProducts.SelectedItems.Count != 1 || !(cbxReplacement.SelectedItem is PickListItem item))
                return;
            ListViewItem row = listProducts.SelectedItems[0];
            _Chosen[(RMProductSubstitution)row.Tag] = item.XRID;
            UpdateRow(row);
        }
    }
}
