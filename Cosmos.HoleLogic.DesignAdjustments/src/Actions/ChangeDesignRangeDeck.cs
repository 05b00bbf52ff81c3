/*
 * Gives one product with a start and an end deck length, as held in a ChangeDesignRange.
 */
using System;

namespace Cosmos.HoleLogic.DesignAdjustments.Actions
{
    public class ChangeDesignRangeDeck
    {
        public Guid ProductId { get; set; }

        public decimal StartDeckLength { get; set; }

        public decimal EndDeckLength { get; set; }

        #region Copy

        public ChangeDesignRangeDeck DeepCopy()
        {
            // All three values are copied by assignment, so the copy is independent of this
            // instance.
            return new ChangeDesignRangeDeck
            {
                EndDeckLength = this.EndDeckLength,
                ProductId = this.ProductId,
                StartDeckLength = this.StartDeckLength
            };
        }

        #endregion
    }
}
