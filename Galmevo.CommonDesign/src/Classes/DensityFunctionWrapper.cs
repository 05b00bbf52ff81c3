using System;
using System.Linq;
using Galmevo.RMLibrary;

namespace Galmevo.CommonDesign.Classes
{
    /// <summary>
    /// The density of a compressible (gassed) bulk deck, which rises down the column as the gas is
    /// compressed by the product above it. With the product's density table (CompressData) the
    /// average density is read from it for the column's height; otherwise it is worked out from
    /// the product's calculated density data: the gas of the cup density (at atmospheric pressure)
    /// is compressed by the weight of the column (Boyle), less what the yield stress of the
    /// product holds on the hole's wall, up to the matrix density (MaxDensity). A deck whose
    /// bottom reaches a critical density of the product for the deck's diameter is Critical (
    /// MightBeCritical within 0.02 g/cc of it).
    /// </summary>
    public static class DensityFunctionWrapper
    {
        public enum VariableDensityCalcResult
        {
            Ok,
            MightBeCritical,
            Critical,
            Invalid
        }

        private const double ATMOSPHERE = 101325.0;   // Pa
        private const double GRAVITY = 9.81;          // m/s²
        private const double CRITICAL_MARGIN = 0.02;  // g/cc
        private const int STEPS = 100;

        /// <summary>
        /// The average density (g/cc) of the deck's column; ungassedDensity is the density of the
        /// product without gas (its nominal density when it is not compressible). angle is the
        /// hole's angle to the horizontal in degrees.
        /// </summary>
        public static double AverageDensity(HoleLoadingDeck deck, double angle, out double ungassedDensity, out VariableDensityCalcResult result)
        {
            result = VariableDensityCalcResult.Ok;
            ExplResource expl = deck.Explosive;
            ungassedDensity = expl?.Density ?? 0;
            if (expl == null || !expl.IsCompressible() || !(BlastContext.Context?.SPDefaultValues?.VariableDensitySettings?.EnableVariableDensity ?? false))
                return ungassedDensity;
            double height = Math.Abs(deck.Length * Math.Sin(angle * Math.PI / 180.0));
            return ColumnDensity(expl, height, deck.Diameter, deck.Length, out ungassedDensity, out result);
        }

        /// <summary>
        /// The average density (g/cc) of a column of the product of the given vertical height in a
        /// hole of the given diameter (mm), the column running the given length along the hole
        /// (the wall holds the product along it); ungassedDensity is the product's density without
        /// gas.
        /// </summary>
        public static double ColumnDensity(ExplResource expl, double height, double diameter, double length, out double ungassedDensity, out VariableDensityCalcResult result)
        {
            result = VariableDensityCalcResult.Ok;
            CalculatedDensity data = expl.CalculatedDensityData;
            if (expl.CompressData != null && expl.CompressData.Count > 0)
            {
                double average = expl.AverageDensity(height, out double minDiameter);
                ungassedDensity = data != null && data.MaxDensity > 0 ? data.MaxDensity : average;
                if (minDiameter > 0 && diameter < minDiameter)
                    result = VariableDensityCalcResult.Critical;
                return average;
            }

            ungassedDensity = expl.Density;
            if (data == null)
                return expl.Density;
            double cup = data.TargetCupDensity > 0 ? data.TargetCupDensity : (data.LoadedDensity > 0 ? data.LoadedDensity : expl.Density);
            double matrix = data.MaxDensity;
            if (cup <= 0 || matrix <= 0 || cup > matrix)
            {
                result = VariableDensityCalcResult.Invalid;
                return expl.Density;
            }
            ungassedDensity = matrix;
            if (height <= 0)
                return cup;

            // Walks down the column: each slice's density from the pressure on it, the pressure
            // growing by the slice's weight less what the wall holds along the slice's length of
            // hole through the yield stress.
            double wallHold = diameter > 0 ? 4.0 * data.YieldStress / (diameter / 1000.0) * (Math.Max(length, height) / height) : 0;
            double dz = height / STEPS, pressure = ATMOSPHERE, mass = 0, density = cup;
            for (int i = 0; i < STEPS; i++)
            {
                density = DensityAt(pressure + 0.5 * Math.Max(0, density * 1000.0 * GRAVITY - wallHold) * dz, cup, matrix);
                mass += density * dz;
                pressure += Math.Max(0, density * 1000.0 * GRAVITY - wallHold) * dz;
            }
            double bottom = DensityAt(pressure, cup, matrix);
            foreach (CriticalDensity critical in data.CriticalDensities ?? Enumerable.Empty<CriticalDensity>())
            {
                if (diameter < critical.MinDiameter || (critical.MaxDiameter > 0 && diameter > critical.MaxDiameter))
                    continue;
                if (bottom >= critical.Density)
                    result = VariableDensityCalcResult.Critical;
                else if (bottom >= critical.Density - CRITICAL_MARGIN && result == VariableDensityCalcResult.Ok)
                    result = VariableDensityCalcResult.MightBeCritical;
            }
            return mass / height;
        }

        /// <summary>The density at a pressure (Pa) of a product of the given cup and matrix densities.</summary>
        private static double DensityAt(double pressure, double cup, double matrix)
        {
            double volume = 1.0 / matrix + (1.0 / cup - 1.0 / matrix) * ATMOSPHERE / pressure;
            return 1.0 / volume;
        }
    }
}
