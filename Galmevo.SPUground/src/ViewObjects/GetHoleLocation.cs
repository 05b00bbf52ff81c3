/*
 * Delegate that gives the plan-view location of a hole from its ring index and hole index.
 */
using Galmevo.EVLibrary;

namespace Galmevo.SPUground.ViewObjects
{
    public delegate T3DVector GetHoleLocationPlanView(int ringIndex, int holeIndex);
}
