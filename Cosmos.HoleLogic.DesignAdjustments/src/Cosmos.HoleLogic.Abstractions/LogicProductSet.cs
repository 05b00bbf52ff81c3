using System;
using System.Collections.Generic;
using System.Linq;

namespace Cosmos.HoleLogic.Abstractions
{
    /// <summary>
    /// The products a plan's hole designs may use.
    /// </summary>
    public class LogicProductSet
    {
        public List<DeckProduct> DeckProducts { get; set; } = new List<DeckProduct>();

        public bool ContainsDeckProduct(Guid productId)
        {
            return this.FindDeckProduct(productId) != null;
        }

        /// <summary>
        /// Null when the set has no deck product with this id.
        /// </summary>
        public DeckProduct FindDeckProduct(Guid productId)
        {
            return this.DeckProducts.FirstOrDefault(x => x.Id == productId);
        }
    }
}
