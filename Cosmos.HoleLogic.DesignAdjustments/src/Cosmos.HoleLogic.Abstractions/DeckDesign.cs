using System;

namespace Cosmos.HoleLogic.Abstractions
{
    /// <summary>
    /// One deck of a hole's design: length in m, weight in kg.
    /// </summary>
    public class DeckDesign
    {
        public int Number { get; set; }

        public Guid ProductId { get; set; }

        public decimal Length { get; set; }

        public bool IsVariable { get; set; }

        public decimal Weight { get; set; }
    }
}
