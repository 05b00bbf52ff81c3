/*
 * Plots a product's column density against height. The constructor stacks a white drawing panel
 * and the warning label above a single Close button, and each repaint of the panel redraws the
 * curve in DrawCurve from the stored explosive and depth. DrawCurve samples
 * DensityFunctionWrapper.ColumnDensity at evenly spaced heights, scales density across and height
 * downward, and marks the depth with a red line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign.Classes;
using Galmevo.CommonDesign.Properties;
using Galmevo.RMLibrary;
using QuateLio;

namespace Galmevo.CommonDesign.Forms
{
    /// <summary>
    /// Shows how the average density of a column of a compressible product grows with the
    /// column's height (DensityFunctionWrapper), the deck's height marked, with the loading's
    /// warnings under the curve.
    /// </summary>
    public class frmExplDensityCurve : XtraForm
    {
        private readonly Panel panelCurve = new Panel { Name = "panelCurve", Size = new Size(380, 260), BackColor = Color.White };
        private readonly ExplResource _Explosive;
        private readonly double _Depth;

        public static void Execute(IWin32Window owner, ExplResource explosive, double depth, string warning)
        {
            using (frmExplDensityCurve dlg = new frmExplDensityCurve(explosive, depth, warning))
                dlg.ShowDialog(owner);
        }

        public frmExplDensityCurve(ExplResource explosive, double depth, string warning)
        {
            _Explosive = explosive;
            _Depth = depth;
            var table = DialogLayout.Begin(this, explosive.GetEditStr());
            // The label column is set to zero width because both rows are added without labels and
            // fill the 380-wide editor column.
            table.ColumnStyles[0].Width = 0;
            table.ColumnStyles[1].Width = 380;
            DialogLayout.Add(table, null, panelCurve);
            DialogLayout.Add(table, null, new LabelControl { Name = "labelWarning", Text = warning ?? "", AutoSize = true, MaximumSize = new Size(380, 0) });
            DialogLayout.End(this, DialogLayout.Button("btnClose", "Close", DialogResult.Cancel));
            // The curve is drawn in Paint, so it is recomputed each time the panel is painted;
            // nothing is cached.
            panelCurve.Paint += (s, e) => DrawCurve(e.Graphics, panelCurve.ClientRectangle);
        }

        private void DrawCurve(Graphics g, Rectangle rect)
        {
            const int margin = 40;
            // The height axis runs to twice the depth rounded up to a multiple of 10, at least 10;
            // depth 23 gives ceil(4.6) × 10 = 50, putting the red line near mid-plot.
            double maxHeight = Math.Max(10.0, Math.Ceiling(_Depth * 2.0 / 10.0) * 10.0);
            int n = 50;
            double[] density = new double[n + 1];
            // 51 samples, i from 0 to 50, spaced maxHeight/50 apart; both out values are
            // discarded.
            for (int i = 0; i <= n; i++)
                density[i] = DensityFunctionWrapper.ColumnDensity(_Explosive, maxHeight * i / n, 0, maxHeight * i / n, out _, out _);
            // The density range comes from the first and last samples, floored and ceiled to
            // tenths; the +0.001 lifts max a tenth when it is already whole, so the range is never
            // zero. Ends of 1.10 and 1.25 give 1.1 and 1.3.
            double min = Math.Floor(Math.Min(density[0], density[n]) * 10.0) / 10.0, max = Math.Ceiling(Math.Max(density[0], density[n]) * 10.0 + 0.001) / 10.0;
            // 40 pixels are left at the left and bottom for labels, 10 at the top and right.
            Rectangle plot = new Rectangle(rect.Left + margin, rect.Top + 10, rect.Width - margin - 10, rect.Height - margin - 10);
            Func<double, int> x = d => plot.Left + (int)((d - min) / (max - min) * plot.Width);
            // Height 0 is at the top edge of the plot and maxHeight at the bottom.
            Func<double, int> y = h => plot.Top + (int)(h / maxHeight * plot.Height);
            g.DrawRectangle(Pens.Black, plot);
            for (int i = 1; i <= n; i++)
                g.DrawLine(Pens.Blue, x(density[i - 1]), y(maxHeight * (i - 1) / n), x(density[i]), y(maxHeight * i / n));
            g.DrawLine(Pens.Red, plot.Left, y(_Depth), plot.Right, y(_Depth));
            using (Font font = new Font(Font.FontFamily, 8f))
            {
                g.DrawString(min.ToString("0.0"), font, Brushes.Black, plot.Left - 10, plot.Bottom + 2);
                g.DrawString(max.ToString("0.0"), font, Brushes.Black, plot.Right - 20, plot.Bottom + 2);
                g.DrawString(StrResources.stDensCurveLab2 + " (g/cc)", font, Brushes.Black, plot.Left + plot.Width / 3, plot.Bottom + 14);
                g.DrawString("0", font, Brushes.Black, plot.Left - 14, plot.Top);
                // Heights are held in internal units, so the axis's end value is converted for
                // display.
                g.DrawString(UnitsMgr.Convert(maxHeight, UnitType.LENGTH).ToString("0"), font, Brushes.Black, rect.Left + 2, plot.Bottom - 12);
                g.DrawString(StrResources.stDensCurveLab1, font, Brushes.Black, rect.Left + 2, plot.Top + plot.Height / 2);
            }
        }
    }
}
