using System.Collections.Generic;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;

namespace Galmevo.SPUground.Calculations
{
    /// <summary>
    /// Wraps SPUPowderFactorCalculator so the powder factor is worked out again when the blast
    /// changes.
    /// </summary>
    public class SPUPowderFactorCalculation : ICalculation
    {
        private readonly SPUPowderFactorCalculator _Calculator = new SPUPowderFactorCalculator(null);

        private SPUGBlast _Blast;

        public SPUPowderFactorCalculation()
        {
        }

        public SPUPowderFactorCalculator Calculator => _Calculator;

        public void Update(IInvalidationSet mask, List<string> problems)
        {
            // The calculation runs only when holes are added or deleted, moved, or marked out; any
            // other change leaves the result as it is.
            if (mask.IsInvalid(SPInvalidationSet.INVLD_ADDDELETE)
                || mask.IsInvalid(SPInvalidationSet.INVLD_COORDS)
                || mask.IsInvalid(SPInvalidationSet.INVLD_MARKOUT))
            {
                DoCalculation(problems);
            }
        }

        public IEntityOwner Owner
        {
            get => _Blast;
            set => _Blast = (SPUGBlast)value;
        }

        public void SetRing(SPUGRingClass ring)
        {
            _Calculator.Ring = ring;
            _Calculator.DoCalculation();
        }

        /// <summary>
        /// problems is not used here; calculation issues are not reported through it.
        /// </summary>
        public void DoCalculation(List<string> problems)
        {
            _Calculator.DoCalculation();
        }
    }
}
