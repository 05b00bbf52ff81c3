/*
 * Keeps a blast's product consumption current: the owning blast must be assigned through Owner
 * before Update runs, and then the blast refills the shared consumption object whenever quantities
 * change or entities are added or deleted.
 */
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using System.Collections.Generic;

namespace Galmevo.SPUground.Calculations
{
    public class SPConsumptionCalc : ICalculation
    {
        SPUGBlast _Blast;
        /// <summary>
        /// Result returns this same instance, which is cleared and refilled in place on every
        /// recalculation.
        /// </summary>
        readonly RMConsumption _Consumption = new RMConsumption();

        public SPConsumptionCalc()
        {
        }

        public RMConsumption Result
        {
            get { return _Consumption; }
        }

        void DoCalculation(List<string> problems)
        {
            // Clearing first means the blast fills the consumption from empty each time.
            _Consumption.Clear();
            _Blast.UpdateConsumption(_Consumption);
        }

        public void Update(IInvalidationSet mask, List<string> problems)
        {
            // Any other invalidation leaves the last result untouched.
            if (mask.IsInvalid(SPInvalidationSet.INVLD_QUANTITIES)
                || mask.IsInvalid(SPInvalidationSet.INVLD_ADDDELETE)
                )
            {
                DoCalculation(problems);
            }
        }

        public IEntityOwner Owner
        {
            get { return _Blast; }
            // The cast throws InvalidCastException if the owner is not an SPUGBlast.
            set { _Blast = (SPUGBlast)value; }
        }
    }
}
