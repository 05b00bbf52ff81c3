using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Calnoza.WinForms {
    /// <summary>
    /// A small borderless box of information lines shown beside the mouse over a view; callers
    /// fill Lines, place it with SetLocation and show it without it taking the focus.
    /// </summary>
    public class frmInfoBox : Form {
        private const int Margin_ = 4;

        public List<string> Lines { get; } = new List<string> ();

        public frmInfoBox () {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = SystemColors.Info;
            ForeColor = SystemColors.InfoText;
            Font = SystemFonts.StatusFont;
            DoubleBuffered = true;
        }

        protected override bool ShowWithoutActivation => true;

        /// <summary>Places the box just below and right of a point of the control, kept on its screen.</summary>
        public void SetLocation (Control control, Point position) {
            ClientSize = MeasureLines ();
            Point screen = control?.PointToScreen (position) ?? position;
            Rectangle area = Screen.FromPoint (screen).WorkingArea;
            int x = Math.Max (area.Left, Math.Min (screen.X + 16, area.Right - Width));
            int y = screen.Y + 16 + Height > area.Bottom ? screen.Y - Height - 4 : screen.Y + 16;
            Location = new Point (x, Math.Max (area.Top, y));
        }

        private Size MeasureLines () {
            Size size = Size.Empty;
            foreach (string line in Lines) {
                Size s = TextRenderer.MeasureText (line ?? "", Font);
                size = new Size (Math.Max (size.Width, s.Width), size.Height + s.Height);
            }
            return new Size (size.Width + 2 * Margin_, Math.Max (size.Height, Font.Height) + 2 * Margin_);
        }

        protected override void OnShown (EventArgs e) {
            ClientSize = MeasureLines ();
            base.OnShown (e);
        }

        protected override void OnPaint (PaintEventArgs e) {
            base.OnPaint (e);
            int y = Margin_;
            foreach (string line in Lines) {
                TextRenderer.DrawText (e.Graphics, line ?? "", Font, new Point (Margin_, y), ForeColor);
                y += TextRenderer.MeasureText (line ?? "", Font).Height;
            }
            e.Graphics.DrawRectangle (SystemPens.WindowFrame, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }
    }
}
