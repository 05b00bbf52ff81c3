using System;
using System.Windows.Forms;

namespace Galmevo.RMLibrary.Forms
{
    /// <summary>
    /// Picks a product of the loading rules and the product to put in its place, in the current
    /// rule or in all rules.
    /// </summary>
    public partial class frmSwapProducts : Form
    {
        public frmSwapProducts()
        {
            InitializeComponent();
        }

        /// <summary>
        /// source and target are the ids of the products picked ("" when cancelled).
        /// </summary>
        public static bool Execute(IWin32Window owner, RMPickListMgr pickLists, out string source, out string target, out bool allRules)
        {
            source = target = "";
            allRules = false;
            using (frmSwapProducts dlg = new frmSwapProducts())
            {
                foreach (int qualifiers in new[] { RMPickListMgr.GetAnyExpl, RMPickListMgr.GetAnyIS | RMPickListMgr.GetInhole })
                {
                    PickList list = pickLists.GetPickList(qualifiers);
                    foreach (PickListItem item in list.Items)
                    {
                        dlg.cbxSource.Items.Add(item);
                        dlg.cbxTarget.Items.Add(item);
                    }
                }
                if (dlg.ShowDialog(owner) != DialogResult.OK)
                    return false;
                source = ((PickListItem)dlg.cbxSource.SelectedItem).XRID;
                target = ((PickListItem)dlg.cbxTarget.SelectedItem).XRID;
                allRules = dlg.chkAllRules.Checked;
                return true;
            }
        }

        private void cbx_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = cbxSource.SelectedItem is PickListItem source && cbxTarget.SelectedItem is PickListItem target
                && source.XRID != target.XRID;
        }
    }
}
