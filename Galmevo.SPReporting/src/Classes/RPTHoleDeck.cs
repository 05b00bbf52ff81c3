/*
 * Holds one charge deck of a hole as a report row: product, amount and alternate amount with unit
 * strings, length, load factor, density, detonator depths and booster count. SamplePopulate fills
 * a deck with example data picked by its sequence number, and RPTHole.SamplePopulate builds five
 * decks this way with seq 0 to 4.
 */
namespace Galmevo.SPReporting.Classes
{
    public class RPTHoleDeck : Calnoza.Utils.BaseReportItem
    {
        public int DeckNumber { get; set; }
        public string ProductName { get; set; }
        public double Amount { get; set; }
        public string AmountUnit { get; set; }
        public double AltAmount { get; set; }
        public string AltAmountUnit { get; set; }
        public double Length { get; set; }
        public string LengthUnit { get; set; }
        public double LoadFactor { get; set; }
        public double Tolerance { get; set; }
        public bool IsStemming { get; set; }
        public bool IsPackaged { get; set; }
        public double Density { get; set; }
        public double UngassedLength { get; set; }
        public double UngassedCollar { get; set; }
        public double DetDepth1 { get; set; }
        public double DetDepth2 { get; set; }
        public double DetDepth3 { get; set; }
        public double DetDepth4 { get; set; }
        public int NumBoosters { get; set; }

        public RPTHoleDeck() : base()
        {

        }

        public override void SamplePopulate(int seq)
        {
            // Numbers decks downward from the sequence, so seq 0 to 4 give deck numbers 5 to 1.
            DeckNumber = 5 - seq;
            // Seq 0 is always a stemming deck, so the switch below only ever sees positive values.
            if (seq == 0)
            {
                ProductName = "Stemming";
                Amount = 2.4;
                // Unit text comes from QuateLio.UnitsMgr for the matching unit type instead of
                // being written here, so each deck's units follow that manager.
                AmountUnit = QuateLio.UnitsMgr.UnitStr(QuateLio.UnitType.Mass);
                LengthUnit = QuateLio.UnitsMgr.UnitStr(QuateLio.UnitType.Length);
                Length = 2.4;
                LoadFactor = 1;
                IsStemming = true;
            }
            else
            {
                LengthUnit = QuateLio.UnitsMgr.UnitStr(QuateLio.UnitType.Length);
                // Rotates the sample product by seq modulo 3: seq 1 and 4 give stemming, seq 2
                // gives Fortan 12, seq 3 gives the packaged product.
                switch (seq % 3)
                {
                    case 0:
                        ProductName = "Packaged";
                        Amount = 3;
                        AmountUnit = QuateLio.UnitsMgr.UnitStr(QuateLio.UnitType.Unit);
                        Length = 2.9;
                        LoadFactor = 1;
                        IsPackaged = true;
                        break;
                    case 1:
                        ProductName = "Stemming";
                        Amount = 2.4;
                        AmountUnit = QuateLio.UnitsMgr.UnitStr(QuateLio.UnitType.StemmingLength);
                        Length = 2.4;
                        LoadFactor = 0.1;
                        Amount = 999.9;
                        IsStemming = true;
                        break;
                    case 2:
                        ProductName = "Fortan 12";
                        Amount = 20.5;
                        AmountUnit = QuateLio.UnitsMgr.UnitStr(QuateLio.UnitType.ProductMass);
                        Length = 5.1;
                        LoadFactor = 1;
                        break;
                }
            }
            Tolerance = 0.1;
            // Divides by 10.0 so the result stays fractional: seq 3 gives a density of 1.3, not 1.
            Density = 1.0 + seq / 10.0;
            // The seq 0 stemming deck carries no booster, and every other deck gets one.
            NumBoosters = seq == 0 ? 0 : 1;
        }

        public override int SampleSize()
        {
            return 5;
        }
    }
}
