/*
 * Reruns the ring's powder-factor grid when the blast changes, using SPUPowderFactorThread to
 * drive the iterative calculator. SPUPowderFactorCalculation starts a run on the calling thread
 * when a ring is set or when add/delete, coordinate or markout invalidation arrives. It keeps
 * whichever grid snapshot the run reported last. SPUPowderFactorThread builds the calculator,
 * reports its extents and grid, and repeats relaxation passes until they settle, are cancelled or
 * reach the pass limit.
 */
using System.Collections.Generic;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;

namespace Galmevo.SPUground.Calculations
{
    /// <summary>
    /// Works the powder factor of a ring out again (with the relaxed calculator, SPUPowderFactorCalcRelaxed) when the
    /// blast changes.
    /// </summary>
    public class SPUPowderFactorCalculation : ICalculation
    {
        public const int GRID_DIMENSION = 100;

        private SPUGRingClass _Ring;
        private double[,] _GridData;

        private SPUGBlast _Blast;

        public SPUPowderFactorCalculation()
        {
        }

        /// <summary>The powder factor over the ring's grid, from the last calculation.</summary>
        public double[,] GridData => _GridData;

        public void Update(IInvalidationSet mask, List<string> problems)
        {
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
            _Ring = ring;
            DoCalculation(null);
        }

        public void DoCalculation(List<string> problems)
        {
            // DoWork runs here on the calling thread, and the callback replaces _GridData with
            // each snapshot, so the last one reported stays.
            if (_Ring != null)
                new SPUPowderFactorThread(_Ring, GRID_DIMENSION, null, data => _GridData = data).DoWork();
        }
    }

    public class SPUPowderFactorThread
    {
        private readonly int _GridDimension;
        private readonly SPUGRingClass _Ring;

        private readonly ThreadCallbackExtents _ThreadCallbackExtents;
        private readonly ThreadCallbackData _ThreadCallbackData;
        public bool IsCancellationRequested = false;

        public SPUPowderFactorThread(SPUGRingClass ring, int gridDimension, ThreadCallbackExtents threadCallbackExtents, ThreadCallbackData threadCallbackData)
        {
            _Ring = ring;
            _GridDimension = gridDimension;
            _ThreadCallbackExtents = threadCallbackExtents;
            _ThreadCallbackData = threadCallbackData;
        }

        public void DoWork()
        {
            var calc = new SPUPowderFactorCalcRelaxed(_Ring, _GridDimension);
            _ThreadCallbackExtents?.Invoke(calc.Extents);
            _ThreadCallbackData?.Invoke(calc.GetGridData());

            int count = 0;
            do
            {
                // A cancellation returns at once and skips the final snapshot.
                if (IsCancellationRequested)
                { return; }

                calc.RelaxedCalculation(out double maxGap);
                // The early stop needs count over 50, so at least 52 passes run before the largest
                // transfer under 0.05 can end the loop; the loop condition caps it at 1001 passes.
                if (maxGap < 0.05 && count > 50)
                { break; }

                count++;
                // Every 50th pass sends an interim snapshot.
                if (count % 50 == 0)
                {
                    _ThreadCallbackData?.Invoke(calc.GetGridData());
                }
            }
            while (count <= 1000);

            _ThreadCallbackData?.Invoke(calc.GetGridData());
        }
    }
}
