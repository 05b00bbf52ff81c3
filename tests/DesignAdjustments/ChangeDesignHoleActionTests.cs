/*
 * Tests ChangeDesignHoleAction and BulkProductCalculator with decimal lengths. Validate checks the
 * proposed decks against a product set. Apply replaces the hole's AdjustedDesignDecks with the new
 * decks numbered from 1, stretches the single variable deck to fill BestAvailable.Length, and
 * weighs each deck from the hole diameter and the product's density. The helpers build the common
 * fixture: two products of density 1.8 and 1.2, an action from (product, length, variable) tuples,
 * and an 89 mm hole of a given length.
 */
using Cosmos.HoleLogic.Abstractions;
using Cosmos.HoleLogic.Calculators;
using Cosmos.HoleLogic.DesignAdjustments.Actions;
using System;
using System.Linq;
using Xunit;

namespace Tests.DesignAdjustments
{
    public class ChangeDesignHoleActionTests
    {
        /// <summary>
        /// The Guids are random on each run but fixed for the life of the class. The tests only
        /// compare them and never rely on their values.
        /// </summary>
        private static readonly Guid Stemming = Guid.NewGuid();
        private static readonly Guid Emulsion = Guid.NewGuid();

        private static LogicProductSet Products()
        {
            return new LogicProductSet { DeckProducts = {
                new DeckProduct { Id = Stemming, Density = 1.8m }, new DeckProduct { Id = Emulsion, Density = 1.2m } } };
        }

        /// <summary>
        /// The decks keep the tuples' order, and the tests expect Apply to number them from 1 in
        /// that order.
        /// </summary>
        private static ChangeDesignHoleAction Action(params (Guid product, decimal length, bool variable)[] decks)
        {
            return new ChangeDesignHoleAction
            {
                Decks = decks.Select(x => new ChangeDesignDeck { ProductId = x.product, Length = x.length, IsVariable = x.variable }).ToArray()
            };
        }

        /// <summary>
        /// Only BestAvailable's length and diameter are set; the expected lengths and weights in
        /// these tests come from those two values.
        /// </summary>
        private static DesignAdjustmentsHole Hole(decimal length)
        {
            return new DesignAdjustmentsHole { BestAvailable = new DesignAdjustmentsBestAvailable { Length = length, Diameter = 89m } };
        }

        // The README's example, as written there.
        [Fact]
        public void Apply_ReplacesDecks_StretchesVariableDeck_AndWeighsThem()
        {
            var stemming = Guid.NewGuid(); var emulsion = Guid.NewGuid();
            var products = new LogicProductSet { DeckProducts = {
                new DeckProduct { Id = stemming, Density = 1.8m }, new DeckProduct { Id = emulsion, Density = 1.2m } } };
            var hole = new DesignAdjustmentsHole { BestAvailable = new DesignAdjustmentsBestAvailable { Length = 12m, Diameter = 89m } };
            hole.AdjustedDesignDecks.Add(new DeckDesign { Number = 1, ProductId = emulsion, Length = 12m }); // the old design
            var action = new ChangeDesignHoleAction { Decks = new[] {
                new ChangeDesignDeck { ProductId = stemming, Length = 2m },
                new ChangeDesignDeck { ProductId = emulsion, Length = 1m, IsVariable = true } } };
            if (action.Validate(products, out string error))
                action.Apply(hole, products);

            Assert.Null(error);
            var decks = hole.AdjustedDesignDecks;
            // The old one-deck design is replaced, not added to.
            Assert.Equal(new[] { 1, 2 }, decks.Select(x => x.Number));
            Assert.Equal(new[] { stemming, emulsion }, decks.Select(x => x.ProductId));
            // The variable deck was given 1 m and is stretched to 12 − 2 = 10 m.
            Assert.Equal(new[] { 2m, 10m }, decks.Select(x => x.Length));
            // Stemming: 1800 kg/m³ × π/4 × 0.089² ≈ 11.20 kg/m × 2 m ≈ 22.4 kg. Emulsion: 1200 ×
            // π/4 × 0.089² ≈ 7.465 kg/m × 10 m ≈ 74.7 kg.
            Assert.Equal(22.4, (double)decks[0].Weight, 1);
            Assert.Equal(74.7, (double)decks[1].Weight, 1);
        }

        [Fact]
        public void Validate_RejectsDesignWithoutExactlyOneVariableDeck()
        {
            // Two decks are flagged variable, so the design is rejected and the message reports
            // the count found.
            var action = Action((Stemming, 2m, true), (Emulsion, 1m, true));

            Assert.False(action.Validate(Products(), out string error));
            Assert.Contains("exactly one variable deck. (Found 2)", error);
        }

        [Fact]
        public void Validate_RejectsEmptyDecks_UnknownProduct_NegativeLength_AndThrowsWithoutProducts()
        {
            string error;
            Assert.False(new ChangeDesignHoleAction { Decks = new ChangeDesignDeck[0] }.Validate(Products(), out error));
            Assert.Contains("must not be null or empty", error);
            // Deck numbers in the messages start at 1, so the second deck, whose product is not in
            // the set, is reported as deck 2.
            Assert.False(Action((Stemming, 2m, false), (Guid.Empty, 1m, true)).Validate(Products(), out error));
            Assert.Contains("ProductId of deck 2", error);
            // The message says "greater than or equal to zero", so a zero length is accepted and
            // only negative lengths fail.
            Assert.False(Action((Stemming, -1m, false), (Emulsion, 1m, true)).Validate(Products(), out error));
            Assert.Contains("Length must be greater than or equal to zero (0) for deck 1", error);
            // A null product set throws instead of returning false with a message.
            Assert.Throws<ArgumentNullException>(() => Action((Emulsion, 1m, true)).Validate(null, out error));
        }

        [Fact]
        public void Apply_KeepsBackfillDeckAtOverdrillLength_AndVariableDeckAbsorbsIt()
        {
            // With a backfill deck and 1.5 m of overdrill, the existing backfill deck object is
            // kept first and cut from 3 m to the overdrill length. The new decks follow it,
            // numbered from 1 again, so two decks share number 1. The variable deck gets 12 − 1.5
            // − 2 = 8.5 m.
            var backfill = new DeckDesign { Number = 1, ProductId = Stemming, Length = 3m };
            var hole = Hole(12m);
            hole.HasBackfillDeck = true;
            hole.OverdrillLength = 1.5m;
            hole.AdjustedDesignDecks.Add(backfill);

            Action((Stemming, 2m, false), (Emulsion, 1m, true)).Apply(hole, Products());

            Assert.Same(backfill, hole.AdjustedDesignDecks[0]);
            Assert.Equal(new[] { 1.5m, 2m, 8.5m }, hole.AdjustedDesignDecks.Select(x => x.Length));
            Assert.Equal(new[] { 1, 1, 2 }, hole.AdjustedDesignDecks.Select(x => x.Number));
        }

        [Fact]
        public void Apply_DropsBackfillDeckWithoutOverdrill()
        {
            // With zero overdrill the backfill deck is dropped, and the hole holds only the new
            // decks: 2 m and 12 − 2 = 10 m.
            var hole = Hole(12m);
            hole.HasBackfillDeck = true;
            hole.OverdrillLength = 0m;
            hole.AdjustedDesignDecks.Add(new DeckDesign { Number = 1, ProductId = Stemming, Length = 3m });

            Action((Stemming, 2m, false), (Emulsion, 1m, true)).Apply(hole, Products());

            Assert.Equal(new[] { 2m, 10m }, hole.AdjustedDesignDecks.Select(x => x.Length));
        }

        /// <summary>
        /// A 14 m fixed deck in a 12 m hole leaves −2 m for the variable deck, whatever length it
        /// was given. The expected 0 m and 0 kg show that the length is clamped and not left
        /// negative.
        /// </summary>
        [Theory]
        [InlineData(14, 1, 0)]  // the other decks exceed the hole by more than the variable deck
        [InlineData(14, 0, 0)] // a zero-length variable deck in an overfull hole
        public void Apply_VariableDeckNeverGoesBelowZero(decimal fixedLength, decimal variableLength, decimal expected)
        {
            var hole = Hole(12m);

            Action((Stemming, fixedLength, false), (Emulsion, variableLength, true)).Apply(hole, Products());

            Assert.Equal(expected, hole.AdjustedDesignDecks[1].Length);
            Assert.Equal(0m, hole.AdjustedDesignDecks[1].Weight);
        }

        [Fact]
        public void DeckWeight_FromLengthDiameterAndDensity()
        {
            // 10 m of 89 mm at density 1.2 is about 74.65 kg, and a zero density gives exactly 0.
            Assert.Equal(74.65, (double)BulkProductCalculator.CalculateDeckWeight(10m, 89m, 1.2m), 2);
            Assert.Equal(0m, BulkProductCalculator.CalculateDeckWeight(10m, 89m, 0m));
        }

        [Fact]
        public void DeckWeight_ThrowsForProductNotInSet()
        {
            // The deck's product is a new Guid that is not in the set, so this overload, which
            // takes the hole, the set and the deck, throws ArgumentException.
            var deck = new DeckDesign { ProductId = Guid.NewGuid(), Length = 1m };

            Assert.Throws<ArgumentException>(() => BulkProductCalculator.CalculateDeckWeight(Hole(12m), Products(), deck));
        }
    }
}
