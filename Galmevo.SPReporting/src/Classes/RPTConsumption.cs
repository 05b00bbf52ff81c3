/*
 * Describes one product line of a blast's consumption for reports, and can fill itself with sample
 * data. SampleSize gives six as the sample count, and SamplePopulate sets the fields from a
 * sequence number, choosing explosive or initiating device by its parity.
 */
using Calnoza.Utils;

namespace Galmevo.SPReporting.Classes
{
    /// <summary>
    /// One product line of a blast's quantities: its kind, codes, design and actual amounts and costs.
    /// </summary>
    [ReportDataSet()]
    public class RPTConsumption : BaseReportItem
    {
        public string ItemType { get; set; }
        public string ItemSubType { get; set; }
        public string Name { get; set; }
        public bool ExplTag { get; set; }
        public bool InitTag { get; set; }
        public bool DrillTag { get; set; }
        public string UNClass { get; set; }
        public string SAPCode { get; set; }
        public double AmountDesign { get; set; }
        public double AmountDesignAlt { get; set; }
        public double AmountActual { get; set; }
        public double CostDesign { get; set; }
        public double CostActual { get; set; }
        public string Unit { get; set; }
        public string AltUnit { get; set; }

        public override int SampleSize()
        {
            return 6;
        }

        public override void SamplePopulate(int seq)
        {
            // Odd lines are explosives (weights), even ones initiating devices (counts).
            bool explosive = seq % 2 == 1;
            ItemType = explosive ? "Explosives" : "Initiating systems";
            ItemSubType = explosive ? "BULK" : "DEVICE";
            Name = "Product " + seq;
            ExplTag = explosive;
            InitTag = !explosive;
            UNClass = explosive ? "1.5D" : "1.4B";
            SAPCode = "10000" + seq;
            // Explosive lines scale by 250 a step and device lines by 10, so seq 3 gives 750 and
            // seq 4 gives 40. AmountDesignAlt, DrillTag and both costs are not set and keep their
            // defaults.
            AmountDesign = explosive ? 250.0 * seq : 10 * seq;
            // This must follow the design amount it scales: seq 3 gives 675 and seq 4 gives 36.
            AmountActual = AmountDesign * 0.9;
            Unit = explosive ? "kg" : "";
            AltUnit = "kg";
        }
    }
}
