/*
 * Delegate types for finding the nearest node or hole at a screen point, with the hole's deck
 * index as an output, and for turning a node into a 3-D vector.
 */
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using System.Drawing;

namespace Galmevo.SPUground.Tools
{
    public delegate BaseNode FindNearestNodeDelegate(Point pt, bool selectTrack);
    public delegate BaseHole FindNearestHoleDelegate(Point pt, out int deckIndex);
    public delegate T3DVector CoordsTransformDelegate(BaseNode coords, bool isCollar);
}
