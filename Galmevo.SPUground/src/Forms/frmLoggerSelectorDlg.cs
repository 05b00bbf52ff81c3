using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Galmevo.CommonDesign;

namespace Galmevo.SPUground.Forms
{
    /// <summary>
    /// Asks which blaster the loggers being read come from: the master or the slave of a master/slave pair, or
    /// one of the chained blasters of a Challenger (twelve loggers each).
    /// </summary>
    public class frmLoggerSelectorDlg : XtraForm
    {
        private readonly RadioGroup radioBlaster;

        public frmLoggerSelectorDlg(bool isChallenger)
        {
            Text = "Read loggers from";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            radioBlaster = new RadioGroup { Name = "radioBlaster", Location = new Point(12, 12) };
            // Each Challenger blaster serves twelve loggers, so the count is the supported maximum
            // divided by 12 in whole numbers, with at least one. 36 gives 3 blasters, 30 gives 2,
            // and 8 still gives 1.
            if (isChallenger)
                for (int i = 1; i <= Math.Max(1, BlastContext.Context.SPDefaultValues.MaxEBSSupportedLoggers() / 12); i++)
                    radioBlaster.Properties.Items.Add(new RadioGroupItem(i, "Blaster " + i));
            else
            {
                radioBlaster.Properties.Items.Add(new RadioGroupItem(1, "Master"));
                radioBlaster.Properties.Items.Add(new RadioGroupItem(2, "Slave"));
            }
            // The group grows 24 per item plus 8, so two items give a height of 56 and three give
            // 80.
            radioBlaster.Size = new Size(236, 24 * radioBlaster.Properties.Items.Count + 8);
            radioBlaster.SelectedIndex = 0;
            int y = radioBlaster.Bottom + 12;
            var btnOK = new SimpleButton { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(92, y), Size = new Size(75, 26) };
            var btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(173, y), Size = new Size(75, 26) };
            ClientSize = new Size(260, y + 38);
            Controls.AddRange(new Control[] { radioBlaster, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>The blaster picked, counted from 1 (the master is 1, its slave 2); false on Cancel.</summary>
        public static bool Execute(IWin32Window owner, bool isChallenger, out int master)
        {
            using (var dlg = new frmLoggerSelectorDlg(isChallenger))
            {
                // Assigned before the dialog is shown, so the out value is 1 on Cancel too.
                master = 1;
                if (dlg.ShowDialog(owner) != DialogResult.OK)
                    return false;
                // Items are added in order from 1 and index 0 is preselected, so index + 1 is the
                // blaster number.
                master = dlg.radioBlaster.SelectedIndex + 1;
                return true;
            }
        }
    }
}
