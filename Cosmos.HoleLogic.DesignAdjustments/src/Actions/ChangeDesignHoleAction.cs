/*
 * Replaces a hole's adjusted deck list with decks built from the configured Decks, then sets the
 * single variable deck's length and every deck's weight. Apply reads Decks without a null check,
 * so the rules in Validate are its preconditions. When the hole has a backfill deck and a positive
 * overdrill, the first current deck is kept, at the overdrill length, ahead of the new decks. The
 * variable deck takes whatever hole length the other decks leave, floored at zero.
 */
using Cosmos.HoleLogic.Abstractions;
using Cosmos.HoleLogic.Abstractions.Rules;
using Cosmos.HoleLogic.Calculators;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cosmos.HoleLogic.DesignAdjustments.Actions
{
    /*
     * This change is analogous to a base-level change or edit of the hole design.
     */
    public class ChangeDesignHoleAction : IHoleAction
    {
        public string Name => "ChangeDesign";

        public HoleActionPrecedence Precedence => HoleActionPrecedence.Low;

        public ChangeDesignDeck[] Decks { get; set; }

        /// <summary>
        /// The interface entry ignores planSettings and forwards to the public overload.
        /// </summary>
        void IHoleAction.Apply(DesignAdjustmentsHole designAdjustmentsHole, PlanSettings planSettings, LogicProductSet logicProductSet)
        {
            this.Apply(designAdjustmentsHole, logicProductSet);
        }

        public void Apply(DesignAdjustmentsHole designAdjustmentsHole, LogicProductSet logicProductSet)
        {
            List<DeckDesign> changedDecks = new List<DeckDesign>();

            // If there is a backfill deck then its length is set to the overdrilled length.
            if (designAdjustmentsHole.HasBackfillDeck)
            {
                // OverdrillLength is nullable, and a null value compares false here, so no
                // overdrill deck is kept.
                if (designAdjustmentsHole.OverdrillLength > 0)
                {
                    // Reuses the first current deck object and changes its length in place. An
                    // empty collection would throw here.
                    var overdrillDeck = designAdjustmentsHole.AdjustedDesignDecks[0];
                    overdrillDeck.Length = designAdjustmentsHole.OverdrillLength.Value;
                    changedDecks.Add(overdrillDeck);
                }
            }

            for (int i = 0; i < this.Decks.Length; i++)
            {
                var changeDesignDeck = this.Decks[i];
                // Numbers follow position in Decks, starting at 1, whatever deck comes before
                // them.
                changedDecks.Add(new DeckDesign
                {
                    Number = i + 1,
                    ProductId = changeDesignDeck.ProductId,
                    Length = changeDesignDeck.Length,
                    IsVariable = changeDesignDeck.IsVariable
                });
            }

            foreach (var deck in changedDecks)
            {
                // The variable length is computed from the whole list, including decks after this
                // one, so every deck must be added before this loop.
                if (deck.IsVariable)
                {
                    deck.Length = CalculateDeckLength(designAdjustmentsHole.BestAvailable.Length, changedDecks, deck);
                }

                deck.Weight = BulkProductCalculator.CalculateDeckWeight(designAdjustmentsHole, logicProductSet, deck);
            }

            designAdjustmentsHole.AdjustedDesignDecks = changedDecks;
        }

        public bool Validate(LogicProductSet logicProductSet, out string errorMessage)
        {
            if (logicProductSet == null)
            {
                throw new ArgumentNullException(nameof(logicProductSet));
            }

            errorMessage = null;

            if (this.Decks == null || !this.Decks.Any())
            {
                errorMessage = $"{nameof(this.Decks)} must not be null or empty in action '{this.Name}'.";
                return false;
            }

            int attributeNumber = 1;
            foreach (var item in this.Decks)
            {
                // Checks stop at the first failure, so the message names only the first bad deck.
                if (!logicProductSet.ContainsDeckProduct(item.ProductId))
                {
                    errorMessage = $"Invalid or empty GUID specified for {nameof(item.ProductId)} of deck {attributeNumber} in action '{this.Name}'. (Found {item.ProductId})";
                    return false;
                }
                else if (item.Length < 0)
                {
                    errorMessage = $"{nameof(item.Length)} must be greater than or equal to zero (0) for deck {attributeNumber} in action '{this.Name}'. (Found {item.Length})";
                    return false;
                }

                attributeNumber += 1;
            }

            // Exactly one variable deck lets Apply give that deck the whole remainder of the hole
            // length.
            var variableDecksCount = this.Decks.Count(x => x.IsVariable);
            if (variableDecksCount != 1)
            {
                errorMessage = $"Action '{this.Name}' must have exactly one variable deck. (Found {variableDecksCount})";
                return false;
            }

            errorMessage = null;
            return true;
        }

        #region Private Methods

        /// <summary>
        /// Sum includes the deck itself, so deck.Length + (holeLength - sum) is the hole length
        /// minus the other decks. For hole 10 with decks 2, 3 (variable) and 1, the sum is 6 and
        /// the result is 3 + 4 = 7. For hole 5 with decks 6 and 2 (variable), additional is -3, and
        /// -3/2 = -1.5 &lt; -1 gives 0. For a positive length, the ratio test equals deck.Length +
        /// additional &lt; 0. The zero branch handles the case where dividing is impossible.
        /// </summary>
        private static decimal CalculateDeckLength(decimal holeLength, List<DeckDesign> decks, DeckDesign deck)
        {
            var existingDecksLength = decks.Select(x => x.Length).DefaultIfEmpty().Sum();
            var additionalDeckLength = holeLength - existingDecksLength;
            if (deck.Length == 0 && additionalDeckLength < 0)
            {
                return 0;
            }
            else if (deck.Length != 0 && additionalDeckLength / deck.Length < -1)
            {
                return 0;
            }

            return deck.Length + additionalDeckLength;
        }

        #endregion
        #region Copy

        IHoleAction IHoleAction.DeepCopy()
        {
            return this.DeepCopy();
        }

        /// <summary>
        /// Null Decks stays null, and null entries stay null. Every other deck gets its own copy,
        /// so edits to the copy do not reach this action.
        /// </summary>
        public ChangeDesignHoleAction DeepCopy()
        {
            return new ChangeDesignHoleAction
            {
                Decks = this.Decks?.Select(x => x?.DeepCopy()).ToArray()
            };
        }

        public override string ToString()
        {
            return $"{this.Name}:({string.Join(",", this.Decks.Select(x => x.ToString()))})";
        }

        #endregion
    }
}
