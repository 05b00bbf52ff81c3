/*
 * Checks three blast rules on holes built by the shared job fixture: a ring made from a fan lies
 * flat at the height of its toes, a deck filled by an applied rule weighs its product by volume
 * times density, and hole-ID patterns are counted against two IDs.
 */
using System;
using System.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Classes;
using Galmevo.RMLibrary;
using Galmevo.SPUground.Entities;
using Xunit;

namespace Tests.SPUground
{
    /// <summary>The rules the blast's jobs rest on: a ring's plane, a deck's consumption, the ID wildcards.</summary>
    [Collection("BaseBlastContext")]
    public class BlastRulesTests : IDisposable
    {
        /// <summary>
        /// Borrowed fixture that builds the fans, rules and products; disposing this class disposes
        /// it.
        /// </summary>
        readonly BlastJobTests _Jobs = new BlastJobTests();

        public void Dispose()
        {
            _Jobs.Dispose();
        }

        [Fact]
        public void ARingLiesInThePlaneOfItsHoles()
        {
            var ring = (SPUGRingClass)_Jobs.MakeRing(_Jobs.AddFan(4, 5));

            // Abs is used because only the normal's axis is fixed, not its sign; with every toe
            // and polygon point at Y = 4 the ring is horizontal.
            Assert.Equal(1, Math.Abs(ring.Normal.Y), 6);
            Assert.Equal(0, ring.RingDump, 6);
            SimplePlane plane = ring.BoundingPlane;
            Assert.All(ring.Holes, h => Assert.Equal(4, h.ToePt.Y, 6));
            Assert.All(ring.BoundingPolygon, p => Assert.Equal(4, p.Y, 6));
            Assert.NotNull(plane);
        }

        [Fact]
        public void ADeckCountsItsProductByWeight()
        {
            SPUGHole hole = _Jobs.AddFan(0, 1)[0];
            _Jobs.AddRule();
            _Jobs.Blast.ApplyRules(true, out _, out _, out _, false);
            // The Emulsion deck must come from the rule added and applied just before; Single
            // throws if there is none or more than one.
            HoleLoadingDeck deck = hole.Loading.Decks.Single(x => x.Explosive == _Jobs.Product("Emulsion"));
            var consumption = new RMConsumption();
            deck.UpdateConsumption(consumption);

            // Expected weight is 1.15 * 1000 times the circle area π/4 * 0.089², about 7.154 per
            // unit of deck length.
            double expected = 1.15 * 1000 * Math.PI / 4 * Math.Pow(0.089, 2) * deck.Length;
            Assert.Equal(expected, deck.Weight, 3);
            Assert.Equal(expected, consumption.Consumption.Values.Single().Quantity, 3);
            Assert.Equal("kg", consumption.Consumption.Values.Single().RawUnits);
        }

        [Theory]
        [InlineData("R@%", 2)]
        [InlineData("r?1", 1)]
        [InlineData("*2", 1)]
        [InlineData("R%", 0)]
        public void HoleIDWildcardsMatchLettersDigitsAndAnyText(string pattern, int matches)
        {
            SPUGHole[] holes = _Jobs.AddFan(0, 2);
            holes[0].HoleID = "RA1";
            holes[1].HoleID = "RB12";

            // RA1 has three characters and RB12 has four, so each pattern's expected count shows
            // which of the two it takes; "R%" takes neither, though both start with R.
            Assert.Equal(matches, _Jobs.Blast.FindAllMatchingHolesByID(pattern, true));
        }
    }
}
