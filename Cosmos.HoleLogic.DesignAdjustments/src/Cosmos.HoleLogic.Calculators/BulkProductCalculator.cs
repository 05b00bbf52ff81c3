using Cosmos.HoleLogic.Abstractions;
using System;

namespace Cosmos.HoleLogic.Calculators
{
    /// <summary>
    /// Weights of decks that fill the hole's full diameter.
    /// </summary>
    public static class BulkProductCalculator
    {
        private const decimal PIdiv4 = (decimal)(Math.PI / 4d);

        /// <summary>
        /// The deck's weight at the hole's diameter and the density of the deck's product; throws when
        /// the product set lacks that product.
        /// </summary>
        public static decimal CalculateDeckWeight(DesignAdjustmentsHole designAdjustmentsHole, LogicProductSet logicProductSet, DeckDesign deck)
        {
            var product = logicProductSet.FindDeckProduct(deck.ProductId)
                ?? throw new ArgumentException($"The product set has no deck product {deck.ProductId}.", nameof(deck));
            return CalculateDeckWeight(deck.Length, designAdjustmentsHole.BestAvailable.Diameter, product.Density);
        }

        /// <summary>
        /// Weight in kg from length in m, diameter in mm and density in g/cm³. For example, 10 m of
        /// 89 mm at 1.2 gives about 74.7 kg.
        /// </summary>
        public static decimal CalculateDeckWeight(decimal length, decimal diameter, decimal density)
        {
            var diameterMetres = diameter / 1000m;
            return length * density * 1000m * PIdiv4 * diameterMetres * diameterMetres;
        }
    }
}
