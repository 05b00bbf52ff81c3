using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Calnoza.Utils;

namespace Galmevo.SPReporting.Classes
{
    /// <summary>
    /// Class RPTHole.
    /// Implements the <see cref="BaseReportItem" />
    /// Implements the <see cref="IDisposable" />
    /// </summary>
    /// <seealso cref="BaseReportItem" />
    /// <seealso cref="IDisposable" />
    [ReportDataSet()]
    public class RPTHole : BaseReportItem, IDisposable
    {
        /// <summary>
        /// Gets the decks.
        /// </summary>
        /// <value>The decks.</value>
        public List<RPTHoleDeck> Decks => _Decks;

        /// <summary>
        /// Gets the initiators.
        /// </summary>
        /// <value>The initiators.</value>
        public List<RPTInitiator> Initiators => _Initiators;

        /// <summary>
        /// The decks
        /// </summary>
        private readonly List<RPTHoleDeck> _Decks = new List<RPTHoleDeck>();
        /// <summary>
        /// The initiators
        /// </summary>
        private readonly List<RPTInitiator> _Initiators = new List<RPTInitiator>();

        /// <summary>
        /// Gets or sets the sequence.
        /// </summary>
        /// <value>The sequence.</value>
        public int Sequence { get; set; }
        /// <summary>
        /// Gets or sets the hole ID.
        /// </summary>
        /// <value>The hole ID.</value>
        public string HoleID { get; set; } = "";
        /// <summary>
        /// Gets or sets the ring ID.
        /// </summary>
        /// <value>The ring ID.</value>
        public string RingID { get; set; }
        /// <summary>
        /// Gets or sets the depth.
        /// </summary>
        /// <value>The depth.</value>
        public double Depth { get; set; }
        /// <summary>
        /// Gets or sets the diameter.
        /// </summary>
        /// <value>The diameter.</value>
        public double Diameter { get; set; }
        /// <summary>
        /// Gets or sets the name of the drill.
        /// </summary>
        /// <value>The name of the drill.</value>
        public string DrillName { get; set; }
        /// <summary>
        /// Gets or sets the drill angle.
        /// </summary>
        /// <value>The drill angle.</value>
        public double DrillAngle { get; set; }
        /// <summary>
        /// Gets or sets the drill bearing.
        /// </summary>
        /// <value>The drill bearing.</value>
        public double DrillBearing { get; set; }
        /// <summary>
        /// Gets or sets the stemming.
        /// </summary>
        /// <value>The stemming.</value>
        public double Stemming { get; set; }
        /// <summary>
        /// Gets or sets the uncharged collar.
        /// </summary>
        /// <value>The uncharged collar.</value>
        public double UnchargedCollar { get; set; }
        /// <summary>
        /// Gets or sets the water.
        /// </summary>
        /// <value>The water.</value>
        public double Water { get; set; }
        /// <summary>
        /// Gets or sets the wet sides.
        /// </summary>
        /// <value>The wet sides.</value>
        public double WetSides { get; set; }
        /// <summary>
        /// Gets or sets the design depth.
        /// </summary>
        /// <value>The design depth.</value>
        public double DesignDepth { get; set; }
        /// <summary>
        /// Gets or sets the powder factor.
        /// </summary>
        /// <value>The powder factor.</value>
        public double PowderFactor { get; set; }
        /// <summary>
        /// Gets or sets the type of the hole.
        /// </summary>
        /// <value>The type of the hole.</value>
        public string HoleType { get; set; }
        /// <summary>
        /// Gets or sets the hole type code.
        /// </summary>
        /// <value>The hole type code.</value>
        public int HoleTypeCode { get; set; }
        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        /// <value>The comments.</value>
        public string Comments { get; set; }
        /// <summary>
        /// Gets or sets the x coord.
        /// </summary>
        /// <value>The x coord.</value>
        public double XCoord { get; set; }
        /// <summary>
        /// Gets or sets the y coord.
        /// </summary>
        /// <value>The y coord.</value>
        public double YCoord { get; set; }
        /// <summary>
        /// Gets or sets the z coord.
        /// </summary>
        /// <value>The z coord.</value>
        public double ZCoord { get; set; }
        /// <summary>
        /// Gets or sets the hole diagram.
        /// </summary>
        /// <value>The hole diagram.</value>
        public byte[] HoleDiagram { get; set; }
        /// <summary>
        /// Gets or sets the explosive energy.
        /// </summary>
        /// <value>The explosive energy.</value>
        public double ExplosiveEnergy { get; set; }
        /// <summary>
        /// Gets or sets the detonator1.
        /// </summary>
        /// <value>The detonator1.</value>
        public string Detonator1 { get; set; }
        /// <summary>
        /// Gets or sets the detonator2.
        /// </summary>
        /// <value>The detonator2.</value>
        public string Detonator2 { get; set; }
        /// <summary>
        /// Gets or sets the detonator3.
        /// </summary>
        /// <value>The detonator3.</value>
        public string Detonator3 { get; set; }
        /// <summary>
        /// Gets or sets the detonator4.
        /// </summary>
        /// <value>The detonator4.</value>
        public string Detonator4 { get; set; }
        /// <summary>
        /// Gets or sets the booster1.
        /// </summary>
        /// <value>The booster1.</value>
        public string Booster1 { get; set; }
        /// <summary>
        /// Gets or sets the booster2.
        /// </summary>
        /// <value>The booster2.</value>
        public string Booster2 { get; set; }
        /// <summary>
        /// Gets or sets the booster3.
        /// </summary>
        /// <value>The booster3.</value>
        public string Booster3 { get; set; }
        /// <summary>
        /// Gets or sets the booster4.
        /// </summary>
        /// <value>The booster4.</value>
        public string Booster4 { get; set; }
        /// <summary>
        /// Gets or sets the num boosters.
        /// </summary>
        /// <value>The num boosters.</value>
        public int NumBoosters { get; set; }
        /// <summary>
        /// Gets or sets the firing time1.
        /// </summary>
        /// <value>The firing time1.</value>
        public double FiringTime1 { get; set; }
        /// <summary>
        /// Gets or sets the firing time2.
        /// </summary>
        /// <value>The firing time2.</value>
        public double FiringTime2 { get; set; }
        /// <summary>
        /// Gets or sets the firing time3.
        /// </summary>
        /// <value>The firing time3.</value>
        public double FiringTime3 { get; set; }
        /// <summary>
        /// Gets or sets the firing time4.
        /// </summary>
        /// <value>The firing time4.</value>
        public double FiringTime4 { get; set; }
        /// <summary>
        /// Gets or sets the det depth1.
        /// </summary>
        /// <value>The det depth1.</value>
        public double DetDepth1 { get; set; }
        /// <summary>
        /// Gets or sets the det depth2.
        /// </summary>
        /// <value>The det depth2.</value>
        public double DetDepth2 { get; set; }
        /// <summary>
        /// Gets or sets the det depth3.
        /// </summary>
        /// <value>The det depth3.</value>
        public double DetDepth3 { get; set; }
        /// <summary>
        /// Gets or sets the det depth4.
        /// </summary>
        /// <value>The det depth4.</value>
        public double DetDepth4 { get; set; }
        /// <summary>
        /// Gets or sets the name of the deck1 product.
        /// </summary>
        /// <value>The name of the deck1 product.</value>
        public string Deck1Product { get; set; }
        /// <summary>
        /// Gets or sets the deck1 abbrv.
        /// </summary>
        /// <value>The deck1 abbrv.</value>
        public string Deck1Abbrv { get; set; }
        /// <summary>
        /// Gets or sets the deck1 amount.
        /// </summary>
        /// <value>The deck1 amount.</value>
        public double Deck1Amount { get; set; }
        /// <summary>
        /// Gets or sets the deck1 amount unit.
        /// </summary>
        /// <value>The deck1 amount unit.</value>
        public string Deck1AmountUnit { get; set; }
        /// <summary>
        /// Gets or sets the deck1 alt amount.
        /// </summary>
        /// <value>The deck1 alt amount.</value>
        public double Deck1AltAmount { get; set; }
        /// <summary>
        /// Gets or sets the deck1 alt amount unit.
        /// </summary>
        /// <value>The deck1 alt amount unit.</value>
        public string Deck1AltAmountUnit { get; set; }
        /// <summary>
        /// Gets or sets the deck1 length.
        /// </summary>
        /// <value>The deck1 length.</value>
        public double Deck1Length { get; set; }
        /// <summary>
        /// Gets or sets the deck1 horizon.
        /// </summary>
        /// <value>The deck1 horizon.</value>
        public double Deck1Horizon { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [deck1 is stemming].
        /// </summary>
        /// <value><c>true</c> if [deck1 is stemming]; otherwise, <c>false</c>.</value>
        public bool Deck1IsStemming { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [deck1 is pillow].
        /// </summary>
        /// <value><c>true</c> if [deck1 is pillow]; otherwise, <c>false</c>.</value>
        public bool Deck1IsPillow { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [deck1 is package].
        /// </summary>
        /// <value><c>true</c> if [deck1 is package]; otherwise, <c>false</c>.</value>
        public bool Deck1IsPackage { get; set; }
        /// <summary>
        /// Gets or sets the name of the deck2 product.
        /// </summary>
        /// <value>The name of the deck2 product.</value>
        public string Deck2Product { get; set; }
        /// <summary>
        /// Gets or sets the deck2 abbrv.
        /// </summary>
        /// <value>The deck2 abbrv.</value>
        public string Deck2Abbrv { get; set; }
        /// <summary>
        /// Gets or sets the deck2 amount.
        /// </summary>
        /// <value>The deck2 amount.</value>
        public double Deck2Amount { get; set; }
        /// <summary>
        /// Gets or sets the deck2 amount unit.
        /// </summary>
        /// <value>The deck2 amount unit.</value>
        public string Deck2AmountUnit { get; set; }
        /// <summary>
        /// Gets or sets the deck2 alt amount.
        /// </summary>
        /// <value>The deck2 alt amount.</value>
        public double Deck2AltAmount { get; set; }
        /// <summary>
        /// Gets or sets the deck2 alt amount unit.
        /// </summary>
        /// <value>The deck2 alt amount unit.</value>
        public string Deck2AltAmountUnit { get; set; }
        /// <summary>
        /// Gets or sets the deck2 length.
        /// </summary>
        /// <value>The deck2 length.</value>
        public double Deck2Length { get; set; }
        /// <summary>
        /// Gets or sets the deck2 horizon.
        /// </summary>
        /// <value>The deck2 horizon.</value>
        public double Deck2Horizon { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [deck2 is stemming].
        /// </summary>
        /// <value><c>true</c> if [deck2 is stemming]; otherwise, <c>false</c>.</value>
        public bool Deck2IsStemming { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [deck2 is pillow].
        /// </summary>
        /// <value><c>true</c> if [deck2 is pillow]; otherwise, <c>false</c>.</value>
        public bool Deck2IsPillow { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [deck2 is package].
        /// </summary>
        /// <value><c>true</c> if [deck2 is package]; otherwise, <c>false</c>.</value>
        public bool Deck2IsPackage { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RPTHole"/> class.
        /// </summary>
        public RPTHole()
        {
            // Fill every string the reports read with an empty string, so bound fields show blank
            // instead of null. HoleID gets its default where it is declared. The Abbrv,
            // AltAmountUnit, Detonator and Booster strings are not set here and stay null until
            // assigned.
            RingID = "";
            DrillName = "";
            HoleType = "";
            Comments = "";
            Deck1Product = "";
            Deck1AmountUnit = "";
            Deck2Product = "";
            Deck2AmountUnit = "";
        }
        /// <summary>
        /// Populate contents with example data.
        /// </summary>
        /// <param name="seq">Serial number to use in generating sample data.</param>
        public override void SamplePopulate(int seq)
        {
            // The seq value encodes ring and hole: its tens pick the ring letter and its units
            // pick the hole. For example, seq 23 gives ring "C" and hole "H3". It also gives Depth
            // 10.4, Water 0.3, XCoord 45690.9 and YCoord 687.9.
            Sequence = seq;
            // 65 is 'A', so seq 0–9 gives "A" and seq 10–19 gives "B". At seq 260 and above the
            // value runs past 'Z' into punctuation. ConvertFromUtf32 throws for negative code
            // points and for the surrogate range.
            RingID = char.ConvertFromUtf32(65 + (seq / 10));
            HoleID = "H" + (seq % 10);
            // Depth runs from 10.1 at units digit 0 to 11.0 at units digit 9.
            Depth = (seq % 10) * 0.1 + 10.1;
            Diameter = 102;
            DrillName = "Generic";
            Stemming = 2.4;
            Water = (seq % 10) / 10.0;
            WetSides = 0;
            // DesignDepth is derived from Depth, so Depth must be set first. For example, 10.4
            // gives 10.7.
            DesignDepth = Depth + 0.3;
            PowderFactor = 2.45;
            HoleType = "Hole type 1";
            Comments = "hole comment";
            XCoord = 45678.9 + (seq % 10) * 4;
            YCoord = 678.9 + (seq % 10) * 3;
            ZCoord = 99.9;
            DrillAngle = 12.5;
            DrillBearing = 20.3;
            // The image is read from a ReportImages folder beside the executable. Each call loads
            // a fresh copy, and it throws if the folder or file is absent.
            HoleDiagram = System.IO.File.ReadAllBytes(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "ReportImages", "Hole Image.jpg"));
            ExplosiveEnergy = 100.0;
            // The product cycles through the five sample names by seq mod 5, so seq 23 gives
            // "Fortis 10". A negative seq gives a negative index and throws.
            Deck1Product = _SampleProducts[seq % _SampleProducts.Length];
            Deck1Amount = 200.0;
            Deck1AmountUnit = "kg";
            Deck1Length = 5.4;
            // Stemming and Depth must already be set before this line. For example, 10.4 − 2.4
            // gives a horizon of 8.0.
            Deck1Horizon = Depth - Stemming;
            Deck2Product = "Stemming";
            // Deck 2 stands for the stemming column. Its amount and length both equal Stemming in
            // metres, and its horizon is 0.
            Deck2Amount = Stemming;
            Deck2AmountUnit = "m";
            Deck2Length = Stemming;
            Deck2Horizon = 0;
            // Decks are appended, never cleared, so a second call on the same instance doubles the
            // list. Deck seq 0–4 gives DeckNumber 5 down to 1.
            for (int i = 0; i < 5; i++)
            {
                RPTHoleDeck d = new RPTHoleDeck();
                d.SamplePopulate(i);
                _Decks.Add(d);
            }
            // RPTInitiator.SamplePopulate sets nothing, so these three entries keep their default
            // values.
            for (int i = 0; i < 3; i++)
            {
                RPTInitiator init = new RPTInitiator();
                init.SamplePopulate(i);
                _Initiators.Add(init);
            }
        }
        /// <summary>
        /// Report how many property values should be set after a sample populate.
        /// It is used in unit testing only.
        /// </summary>
        /// <returns>Number of propertis set by sample populate.</returns>
        public override int SampleSize()
        {
            // This is the fixed count that unit tests compare against. Keep it in step with the
            // properties SamplePopulate sets.
            return 40;
        }

        /// <summary>
        /// The sample products
        /// </summary>
        string[] _SampleProducts = new string[] { "ANFO", "Fortan 10", "Fortan 12", "Fortis 10", "Fortis 12" };

        /// <summary>
        /// Finalizes an instance of the <see cref="RPTHole" /> class.
        /// </summary>
        ~RPTHole() { Dispose(false); }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        public void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize stops the finalizer from running Dispose(false) again after an
            // explicit Dispose.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
