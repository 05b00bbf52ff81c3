/*
 * Holds one initiator row for a hole report: load order, product, primer and depth. The
 * four-argument constructor sets all four at once, while RPTHole.SamplePopulate builds three with
 * the default constructor and seq 0 to 2.
 */
namespace Galmevo.SPReporting.Classes
{
    public class RPTInitiator : Calnoza.Utils.BaseReportItem
    {
        public int LoadOrder { get; set; }
        public string ProductName { get; set; }
        public string Primer { get; set; }
        public double Depth { get; set; }

        public RPTInitiator() : base()
        {

        }

        public RPTInitiator(int loadorder, string product, string primer, double depth) : base()
        {
            LoadOrder = loadorder;
            ProductName = product;
            Primer = primer;
            Depth = depth;
        }

        public override void SamplePopulate(int seq)
        {
        }

        public override int SampleSize()
        {
            return 3;
        }
    }
}
