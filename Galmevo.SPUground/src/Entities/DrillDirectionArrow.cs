/*
 * Defines an arrow entity that keeps ArrowClass's geometry and behaviour and overrides just
 * GetViewObject, so that viewers draw it through DrillDirectionArrowViewObj.
 */
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Entities;

namespace Galmevo.SPUground.Entities
{
    /// <summary>
    /// Drill direction arrow entity
    /// </summary>
    public class DrillDirectionArrow : ArrowClass
    {
        public DrillDirectionArrow()
        {
        }

        public DrillDirectionArrow(T3DVector aPt, T3DVector bPt, ILayer alayer) : base(aPt, bPt, alayer)
        {
        }

        public override IViewObject GetViewObject(IDataView viewer) => new ViewObjects.DrillDirectionArrowViewObj(this, viewer);
    }
}
