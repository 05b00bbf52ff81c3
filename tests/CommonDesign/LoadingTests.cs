/*
 * Checks HoleLoading's deck arithmetic against a weight formula written out in the test. Product
 * looks up an explosive by name among the resources that SetupTest puts in the shared context.
 * Loading builds the two-deck fixture that HoleXmlTests also uses. Kg gives the expected kilograms
 * for a column. The expected weights assume densities of 1.15 for Emulsion and 0.85 for ANFO in
 * that product set.
 */
using System;
using System.IO;
using System.Linq;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Classes;
using Galmevo.RMLibrary;
using Xunit;

namespace Tests.CommonDesign
{
    /// <summary>
    /// A hole's loading: deck lengths and weights from the products' densities and the hole's
    /// diameter, the variable deck taking up the hole's length, gassed products' density down the
    /// column, and a loading saved and read back. The tests share BlastContext.Context.
    /// </summary>
    [Collection("BaseBlastContext")]
    public class LoadingTests : IDisposable
    {
        public LoadingTests()
        {
            BlastContext.SetupTest();
        }

        public void Dispose()
        {
            BlastContext.Context = null;
        }

        internal static ExplResource Product(string name) =>
            BlastContext.Context.Resources.OfType<ExplResource>().First(x => x.Name == name);

        /// <summary>A 12 m hole of 89 mm: 2 m of air on top of a variable emulsion deck.</summary>
        internal static HoleLoading Loading(double length = 12)
        {
            // AddDeck(0) inserts a standard deck at the top, and the deck the loading already had
            // moves to index 1. The tests read the top deck back as Air and the lower one as the
            // variable deck.
            var loading = new HoleLoading { Diameter = 89, Length = length };
            loading.AddDeck(0, HoleDeckType.Standard);
            loading.Decks[1].Explosive = Product("Emulsion");
            loading.SetDeckLength(loading.Decks[0], 2);
            // Length is set again after the top deck is fixed at 2 m. From then on the variable
            // deck is expected to hold the remaining 10 m of a 12 m hole.
            loading.Length = length;
            return loading;
        }

        /// <summary>
        /// Density in g/cc times 1000 gives kg/m³, the area is π/4·d² with d converted from mm to
        /// m, and the result is multiplied by the length in metres. Example: Kg(1.15, 89, 10) =
        /// 1150 × π/4 × 0.089² × 10 ≈ 7.154 kg/m × 10 ≈ 71.5 kg.
        /// </summary>
        private static double Kg(double density, double diameter, double length) =>
            density * 1000 * Math.PI / 4 * Math.Pow(diameter / 1000, 2) * length;

        [Fact]
        public void DeckWeightsFollowDensityAndDiameter()
        {
            HoleLoading loading = Loading();
            HoleLoadingDeck emulsion = loading.Decks[1];
            Assert.Equal(Kg(1.15, 89, 10), emulsion.Weight, 3);
            Assert.Equal(0, loading.Decks[0].Weight);

            // Only the diameter changes here, and no other call is made, yet the existing deck is
            // expected to be reweighed for 102 mm.
            loading.Diameter = 102;
            Assert.Equal(Kg(1.15, 102, 10), emulsion.Weight, 3);

            // A weight asked for sets the length it takes, and the variable deck makes room.
            loading.Decks[0].Explosive = Product("ANFO");
            // ANFO at 0.85 and 102 mm weighs Kg(0.85, 102, 1) ≈ 6.946 kg per metre, so 50 kg needs
            // about 7.20 m. That leaves about 4.80 m for the emulsion in the 12 m hole.
            loading.Decks[0].Weight = 50;
            // Length is set again after the weight change; the variable deck is then expected to
            // hold whatever the fixed deck leaves.
            loading.Length = 12;
            Assert.Equal(50 / Kg(0.85, 102, 1), loading.Decks[0].Length, 3);
            Assert.Equal(12 - loading.Decks[0].Length, emulsion.Length, 3);
        }

        [Fact]
        public void VariableDeckTakesUpTheHoleLength()
        {
            HoleLoading loading = Loading();
            Assert.True(loading.Decks[1].Variable);
            Assert.Equal(10, loading.Decks[1].Length, 6);

            // Lengthening the hole to 15 m leaves the 2 m top deck as it is and grows only the
            // variable deck, to 13 m. Its weight follows the new length.
            loading.Length = 15;
            Assert.Equal(2, loading.Decks[0].Length, 6);
            Assert.Equal(13, loading.Decks[1].Length, 6);
            Assert.Equal(Kg(1.15, 89, 13), loading.Decks[1].Weight, 3);

            // Shortened past the variable deck's length, the hole loses the decks below the cut.
            loading.Length = 1;
            Assert.Equal(1, loading.Length, 6);
            Assert.Equal(1, loading.Decks.Sum(d => d.Length), 6);
        }

        [Fact]
        public void GassedProductGetsDenserDownTheColumn()
        {
            ExplResource emulsion = Product("Emulsion");
            // Gassing data on the shared Emulsion instance: a target cup density of 0.9, a maximum
            // of 1.3, and one critical density of 1.25.
            emulsion.CalculatedDensityData = new CalculatedDensity { TargetCupDensity = 0.9, MaxDensity = 1.3 };
            emulsion.CalculatedDensityData.CriticalDensities.Add(new CriticalDensity { Density = 1.25, MinDiameter = 0, MaxDiameter = 0 });
            var settings = BlastContext.Context.SPDefaultValues.VariableDensitySettings;

            // With variable density off, the deck is weighed at the product's plain 1.15 over 28 m
            // (30 m hole less the 2 m top deck).
            settings.EnableVariableDensity = false;
            HoleLoading loading = Loading(30);
            loading.Angle = 90;
            // The deck is reweighed explicitly after each settings change. The test does not rely
            // on the setting itself triggering a recalculation.
            loading.Decks[1].UpdateDeckWeightNitems();
            Assert.Equal(Kg(1.15, 89, 28), loading.Decks[1].Weight, 3);

            settings.EnableVariableDensity = true;
            loading.Decks[1].UpdateDeckWeightNitems();
            // Dividing by the weight of the same column at density 1 gives the column's mean
            // density in g/cc. That mean is expected to lie between 0.95 and 1.2, above the 0.9
            // cup density.
            double average = loading.Decks[1].Weight / Kg(1, 89, 28);
            Assert.InRange(average, 0.95, 1.2);
            Assert.True(loading.Decks[1].UngassedLength < 28);
            Assert.Equal(DensityFunctionWrapper.VariableDensityCalcResult.Ok, loading.Decks[1].VariableDensityCalcResult);

            // A 200 m column reaches the product's critical density at the bottom.
            DensityFunctionWrapper.ColumnDensity(emulsion, 200, 89, 200, out double ungassed, out var result);
            // When the critical density is reached, the ungassed density comes out exactly at
            // MaxDensity (1.3), not at the critical 1.25, and the result is Critical.
            Assert.Equal(1.3, ungassed);
            Assert.Equal(DensityFunctionWrapper.VariableDensityCalcResult.Critical, result);
        }

        [Fact]
        public void LoadingSavedAndReadBack()
        {
            HoleLoading loading = Loading();
            loading.Decks[1].Comment = "wet";
            var stream = new MemoryStream();
            loading.SaveToStream(stream, BlastContext.Context.Resources);

            stream.Position = 0;
            // The loading read back is given the same diameter and length as the saved one before
            // the stream is loaded into it.
            var read = new HoleLoading { Diameter = 89, Length = 12 };
            read.LoadFromStream(stream, BlastContext.Context.Resources);

            Assert.Equal(loading.NumDecks, read.NumDecks);
            Assert.Equal(new[] { "Air", "Emulsion" }, read.Decks.Select(d => d.Explosive.Name));
            Assert.Equal(new[] { 2.0, 10.0 }, read.Decks.Select(d => Math.Round(d.Length, 6)));
            Assert.Equal("wet", read.Decks[1].Comment);
            // The variable flag survives the round trip along with the products, lengths and
            // comment.
            Assert.True(read.Decks[1].Variable);
        }
    }
}
