using System;
using System.Windows.Forms;

namespace Galmevo.RMLibrary.Forms
{
    /// <summary>
    /// Picks an initiating system product for the surface palette (or, with inhole, for a hole)
    /// from the blast's pick lists.
    /// </summary>
    public partial class frmSelectSurfaceProduct : Form
    {
        public frmSelectSurfaceProduct()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the products; pyrotechnicsOnly leaves out electronic ones. xrid is the id of the
        /// product picked, "" when cancelled.
        /// </summary>
        public static bool Execute(IWin32Window owner, RMPickListMgr pickLists, bool inhole, bool pyrotechnicsOnly, out string xrid)
        {
            xrid = "";
            using (frmSelectSurfaceProduct dlg = new frmSelectSurfaceProduct())
            {
                int qualifiers = (pyrotechnicsOnly ? RMPickListMgr.GetAnyPyro : RMPickListMgr.GetAnyIS) | RMPickListMgr.GetNoPackages;
                if (inhole)
                    qualifiers |= RMPickListMgr.GetInhole;
                PickList list = pickLists.GetPickList(qualifiers);
                if (list != null)
                    list.FillList(dlg.listProducts.Items);
                if (dlg.ShowDialog(owner) != DialogResult.OK || !(dlg.listProducts.SelectedItem is PickListItem item))
                    return false;
                xrid = item.XRID;
                return true;
            }
        }

        private void listProducts_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = listProducts.SelectedIndex >= 0;
        }

        private void listProducts_DoubleClick(object sender, EventArgs e)
        {
            if (listProducts.SelectedIndex >= 0)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
