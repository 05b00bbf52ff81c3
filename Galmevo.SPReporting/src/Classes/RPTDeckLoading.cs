using Calnoza.Utils;

namespace Galmevo.SPReporting.Classes
{
    /// <summary>
    /// One deck of a hole's loading: where it lies down the hole, its product and how much of it.
    /// </summary>
    [ReportDataSet()]
    public class RPTDeckLoading : BaseReportItem
    {
        public string HoleID { get; set; }
        public string RowID { get; set; }
        public int RowIndex { get; set; }
        public int DeckNumber { get; set; }
        public double DeckStart { get; set; }
        public double DeckEnd { get; set; }
        public double Length { get; set; }
        public double Amount { get; set; }
        public string AmountUnit { get; set; }
        public string ProductName { get; set; }
        public bool Packaged { get; set; }
        public bool Bulk { get; set; }
        public bool Stemming { get; set; }
        public bool AirDeck { get; set; }
        public double RWEE { get; set; }
        public string SAPCode { get; set; }
        public string UNClass { get; set; }

        public override int SampleSize()
        {
            return 8;
        }

        public override void SamplePopulate(int seq)
        {
            // Two decks a hole: a stemming deck over an explosive one, 2 m each.
            HoleID = (seq / 2 + 1).ToString();
            RowID = "R1";
            RowIndex = seq / 2;
            DeckNumber = seq % 2;
            bool stemming = DeckNumber == 1;
            DeckStart = stemming ? 0 : 2;
            DeckEnd = DeckStart + 2;
            Length = Amount = 2;
            AmountUnit = "m";
            ProductName = stemming ? "Stemming" : "Emulsion";
            Bulk = !stemming;
            Stemming = stemming;
            RWEE = stemming ? 0 : 0.9;
            SAPCode = stemming ? "" : "200001";
            UNClass = stemming ? "" : "1.5D";
        }
    }
}
