using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign;
using Galmevo.RMLibrary;

namespace Galmevo.SPUground.Forms
{
    /// <summary>
    /// Picks the electronic detonator that the add-EBS-to-holes command puts in the holes without one.
    /// </summary>
    public class frmEBSPickDeviceDlg : XtraForm
    {
        private readonly ComboBoxEdit comboDevice;

        public frmEBSPickDeviceDlg()
        {
            Text = "Add EBS detonators";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 110);
            var label = new LabelControl { Name = "labelDevice", Text = "Detonator for the holes without one:", Location = new Point(12, 12), AutoSize = true };
            comboDevice = new ComboBoxEdit { Name = "comboDevice", Location = new Point(12, 34), Size = new Size(336, 20) };
            // No free text can be typed, so SelectedItem is either one of the added list items or
            // null.
            comboDevice.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            var btnOK = new SimpleButton { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 72), Size = new Size(75, 26) };
            var btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 72), Size = new Size(75, 26) };
            Controls.AddRange(new Control[] { label, comboDevice, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            // The electronic detonators of the project's products
            foreach (ISResource device in BlastContext.Context.Resources.OfType<ISResource>().Where(x => x.TieType == ISShockTube.TieTypeExternal))
                comboDevice.Properties.Items.Add(new ListItemHelper<ISResource>(device.PackName, device));
            // The first detonator is preselected so OK works without a choice. With no detonators
            // nothing is selected, and Execute then returns false.
            if (comboDevice.Properties.Items.Count > 0)
                comboDevice.SelectedIndex = 0;
        }

        /// <summary>The product id of the detonator picked; false on Cancel or when there is none to pick.</summary>
        public static bool Execute(IWin32Window mainWindow, out string deviceUsed)
        {
            using (var dlg = new frmEBSPickDeviceDlg())
            {
                // This is assigned before any return so the out parameter is set on every path.
                deviceUsed = null;
                if (dlg.ShowDialog(mainWindow) != DialogResult.OK || !(dlg.comboDevice.SelectedItem is ListItemHelper<ISResource> item))
                    return false;
                // The resource id is returned, not the pack name shown in the list.
                deviceUsed = item.Payload.GetRID();
                return true;
            }
        }
    }
}
