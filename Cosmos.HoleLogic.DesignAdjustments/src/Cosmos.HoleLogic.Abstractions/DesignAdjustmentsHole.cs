using System.Collections.Generic;

namespace Cosmos.HoleLogic.Abstractions
{
    /// <summary>
    /// A hole as the design adjustments see it: its best available measures and its adjusted decks,
    /// the backfill deck (if any) first.
    /// </summary>
    public class DesignAdjustmentsHole
    {
        public DesignAdjustmentsBestAvailable BestAvailable { get; set; }

        public bool HasBackfillDeck { get; set; }

        public decimal? OverdrillLength { get; set; }

        public List<DeckDesign> AdjustedDesignDecks { get; set; } = new List<DeckDesign>();
    }
}
