using System;

namespace Cosmos.HoleLogic.Abstractions
{
    /// <summary>
    /// A product that a deck can be loaded with; density in g/cm³.
    /// </summary>
    public class DeckProduct
    {
        public Guid Id { get; set; }

        public decimal Density { get; set; }
    }
}
