/*
 * Declares one method that renders into a GDI+ Graphics within a rectangle, through a print
 * viewport.
 */
using System.Drawing;

namespace Galmevo.EVLibrary
{
    public interface IScalePrint
    {
        void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint);
    }
}
