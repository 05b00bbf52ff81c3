using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Galmevo.SPUground.Exports.Text
{
    /// <summary>
    /// Shows a block of text (such as an export preview) read-only in a resizable window.
    /// </summary>
    public class frmMemoOutput : XtraForm
    {
        private readonly MemoEdit memoOutput = new MemoEdit { Dock = DockStyle.Fill };

        public frmMemoOutput()
        {
            memoOutput.Properties.ReadOnly = true;
            memoOutput.Font = new Font(FontFamily.GenericMonospace, 9f);
            Controls.Add(memoOutput);
            ClientSize = new Size(640, 420);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Text = Application.ProductName;
        }

        /// <summary>The text shown.</summary>
        public string Content
        {
            get => memoOutput.Text;
            set => memoOutput.Text = value;
        }
    }
}
