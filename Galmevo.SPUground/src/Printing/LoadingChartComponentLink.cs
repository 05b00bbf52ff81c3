using System.Drawing;
using Galmevo.CommonDesign.Controls;

namespace Galmevo.SPUground.Printing
{
    /// <summary>
    /// Printable that fills the report's Detail area with a hole's loading chart, drawn as on a printer's page.
    /// </summary>
    public class LoadingChartComponentLink : PageViewComponentLink
    {
        public LoadingChartComponentLink(LoadingChart chart) : base((gr, rect) => chart.Draw(gr, Rectangle.Round(rect)))
        {
        }
    }
}
