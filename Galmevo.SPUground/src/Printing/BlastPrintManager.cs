using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using Galmevo.SPUground.Classes;
using QuateLio;

namespace Galmevo.SPUground.Printing
{
    /// <summary>
    /// What the printed data views (costs, quantities, timing overlap) share.
    /// </summary>
    public static class BlastPrintManager
    {
        /// <summary>
        /// Draws the report footer of a printed view: the program, its version and the date on the left,
        /// the blast's file on the right, over a line across the page.
        /// </summary>
        public static void CreateReportFooter(BrickGraphics graph, SPUGBlast blast)
        {
            float width = graph.ClientPageSize.Width;
            graph.DrawBrick(new TextBrick
            {
                Text = SPFeatures.AppDisplayName + " " + Application.ProductVersion + " " + DateTime.Now.ToShortDateString(),
                Sides = BorderSide.Top
            }, new RectangleF(0, 10, width / 2, 20));
            graph.DrawBrick(new TextBrick
            {
                Text = blast?.FileName ?? "",
                Sides = BorderSide.Top,
                HorzAlignment = BrickAlignment.Far
            }, new RectangleF(width / 2, 10, width / 2, 20));
        }
    }
}
