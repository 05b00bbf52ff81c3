/*
 * Converts between the design-adjustments models and the shared hole-logic models by copying
 * fields. Charge designs convert both ways over the same six fields, and a null input gives a null
 * result. The best-available conversion copies five fields and has no null guard.
 */
using Cosmos.HoleLogic.Abstractions;

namespace Cosmos.HoleLogic.DesignAdjustments.Extensions
{
    public static class DesignAdjustmentsExtensions
    {
        /// <summary>
        /// Number, both horizons and the three position depths are copied one to one. Any member
        /// not set here keeps its default.
        /// </summary>
        public static ChargeDesign ToChargeDesign(this DesignAdjustmentsChargeDesign designAdjustmentsChargeDesign)
        {
            return designAdjustmentsChargeDesign == null ? null : new ChargeDesign
            {
                Number = designAdjustmentsChargeDesign.Number,
                BottomHorizon = designAdjustmentsChargeDesign.BottomHorizon,
                TopHorizon = designAdjustmentsChargeDesign.TopHorizon,
                PositionTopDepth = designAdjustmentsChargeDesign.PositionTopDepth,
                PositionMiddleDepth = designAdjustmentsChargeDesign.PositionMiddleDepth,
                PositionBottomDepth = designAdjustmentsChargeDesign.PositionBottomDepth
            };
        }

        /// <summary>
        /// A null bestAvailable throws NullReferenceException at the first property read, since an
        /// extension method can be called on null.
        /// </summary>
        public static DesignAdjustmentsBestAvailable ToDesignAdjustmentsBestAvailable(this HoleBestAvailable bestAvailable)
        {
            return new DesignAdjustmentsBestAvailable
            {
                Angle = bestAvailable.Angle,
                Breakthrough = bestAvailable.Breakthrough,
                Collar = bestAvailable.Collar,
                Diameter = bestAvailable.Diameter,
                Length = bestAvailable.Length
            };
        }

        /// <summary>
        /// Reverse of ToChargeDesign over the same six fields, so a round trip keeps them
        /// unchanged.
        /// </summary>
        public static DesignAdjustmentsChargeDesign ToDesignAdjustmentsChargeDesign(this ChargeDesign designAdjustmentsChargeDesign)
        {
            return designAdjustmentsChargeDesign == null ? null : new DesignAdjustmentsChargeDesign
            {
                Number = designAdjustmentsChargeDesign.Number,
                BottomHorizon = designAdjustmentsChargeDesign.BottomHorizon,
                TopHorizon = designAdjustmentsChargeDesign.TopHorizon,
                PositionTopDepth = designAdjustmentsChargeDesign.PositionTopDepth,
                PositionMiddleDepth = designAdjustmentsChargeDesign.PositionMiddleDepth,
                PositionBottomDepth = designAdjustmentsChargeDesign.PositionBottomDepth
            };
        }
    }
}
