using System.Drawing;
using System.Windows.Forms;

namespace Galmevo.SPReporting.Forms
{
    /// <summary>
    /// A small window that shows that work is going on: a moving (marquee) or filling bar under the
    /// caption. Without CanCancel it has no close box.
    /// </summary>
    public class frmProgressBar : DevExpress.XtraEditors.XtraForm
    {
        private readonly ProgressBar _Bar = new ProgressBar { Location = new Point(12, 12), Size = new Size(300, 23) };

        public frmProgressBar()
        {
            ClientSize = new Size(324, 47);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = MaximizeBox = false;
            Controls.Add(_Bar);
        }

        public bool IsMarquee
        {
            get { return _Bar.Style == ProgressBarStyle.Marquee; }
            set { _Bar.Style = value ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous; }
        }

        public bool CanCancel
        {
            get { return ControlBox; }
            set { ControlBox = value; }
        }

        public string FormCaption
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
