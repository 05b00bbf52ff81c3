/*
 * Holds one deck for a design change: its product, its length and whether that length is variable.
 */
using System;

namespace Cosmos.HoleLogic.DesignAdjustments.Actions
{
    public class ChangeDesignDeck
    {
        public decimal Length { get; set; }

        public Guid ProductId { get; set; }

        public bool IsVariable { get; set; }

        public ChangeDesignDeck DeepCopy()
        {
            return new ChangeDesignDeck { Length = this.Length, ProductId = this.ProductId, IsVariable = this.IsVariable };
        }

        public override string ToString()
        {
            // Yields (ProductId,Length,IsVariable), for example (guid,2.5,True).
            return string.Format("({0},{1},{2})", this.ProductId, this.Length, this.IsVariable);
        }
    }
}
