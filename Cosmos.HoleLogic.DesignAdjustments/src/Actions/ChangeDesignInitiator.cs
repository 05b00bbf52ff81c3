/*
 * Carries the settings for one initiator in a design change: its number, product and delays,
 * offset, optional booster and wireless assembly, position and percentage depth.
 */
using Cosmos.HoleLogic.Abstractions;
using System;

namespace Cosmos.HoleLogic.DesignAdjustments.Actions
{
    public class ChangeDesignInitiator
    {
        public int Number { get; set; }

        public Guid InitiatorProductId { get; set; }

        public int InitiatorDelay { get; set; }

        public int InitiatorSurfaceDelay { get; set; }

        public int EbsOffset { get; set; }

        public Guid? BoosterProductId { get; set; }

        public Guid? BoosterVariantId { get; set; }

        public int BoosterCount { get; set; }

        public Guid? WirelessAssemblyId { get; set; }

        public InitiatorPosition Position { get; set; }

        public decimal PercentageDepth { get; set; }

        /// <summary>
        /// Copies all eleven properties by plain assignment. The numeric, Guid and nullable Guid
        /// values are values, so changing them on the copy leaves this instance unchanged.
        /// </summary>
        public ChangeDesignInitiator DeepCopy()
        {
            return new ChangeDesignInitiator
            {
                Number = this.Number,
                InitiatorProductId = this.InitiatorProductId,
                InitiatorDelay = this.InitiatorDelay,
                InitiatorSurfaceDelay = this.InitiatorSurfaceDelay,
                EbsOffset = this.EbsOffset,
                BoosterProductId = this.BoosterProductId,
                BoosterVariantId = this.BoosterVariantId,
                BoosterCount = this.BoosterCount,
                WirelessAssemblyId = this.WirelessAssemblyId,
                Position = this.Position,
                PercentageDepth = this.PercentageDepth
            };
        }
    }
}
