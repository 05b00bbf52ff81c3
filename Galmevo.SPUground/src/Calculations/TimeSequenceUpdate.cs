/*
 * Declares callback types that pass a 2-D array of doubles or a 3-D extents prism.
 */
using Galmevo.SPUground.Classes;

namespace Galmevo.SPUground.Calculations
{
    public delegate void ThreadCallbackData(double[,] data);
    public delegate void ThreadCallbackExtents(EVLibrary.T3DRectPrism extents);
}
