/*
 * Shows a list of mapping problem strings in a modal dialog that is built in code, with an OK
 * button that closes it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Cosmos.XApi
{
    /// <summary>Lists the products of the cloud service that could not be mapped onto the project's resources.</summary>
    public partial class frmListMappingProblems : XtraForm
    {
        public frmListMappingProblems(List<string> problems)
        {
            Text = strResources.stCosmosProductValidation;
            ClientSize = new Size(520, 300);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            var list = new ListBox { Name = "lstProblems", Dock = DockStyle.Fill, HorizontalScrollbar = true };
            list.Items.AddRange(problems.ToArray());
            var ok = new SimpleButton { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            // The list is added before the button, so the button docks to the bottom first and the
            // list fills the space left above it.
            Controls.Add(list);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public static void Execute(IWin32Window parent, List<string> problems)
        {
            // The using block disposes the dialog once ShowDialog returns.
            using (var frm = new frmListMappingProblems(problems))
                frm.ShowDialog(parent);
        }
    }
}
