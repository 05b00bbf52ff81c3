using Calnoza.Utils;

namespace Galmevo.SPReporting.Classes
{
    [ReportDataSet()]
    public class RPTSPUGHoleSummary : BaseReportItem
    {
        /// <summary>
        /// One summary row per hole type. Reports list several of these, each made from its own
        /// seq.
        /// </summary>
        public RPTSPUGHoleSummary() : base()
        {

        }

        public string HoleTypeName { get; set; }

        public int NoOfHoles { get; set; }

        public double BlastholeLength { get; set; }

        public double DrillingMeters { get; set; }

        public double BlastHoleVolumeBlasted { get; set; }

        public double PFBlasted { get; set; }

        /// <summary>
        /// Report how many property values should be set after a sample populate.
        /// It is used in unit testing only.
        /// </summary>
        /// <returns>Number of propertis set by sample populate.</returns>
        public override int SampleSize()
        {
            return 10;
        }

        public override void SamplePopulate(int seq)
        {
            // seq 5 gives "Hole type 5".
            HoleTypeName = "Hole type " + seq;
            // The hole count is twice seq below 8 and zero from 8 on, so seq 5 gives 10 and seq 9
            // gives 0. This lets layouts be tested with empty rows.
            NoOfHoles = seq < 8 ? seq * 2 : 0;
            BlastholeLength = 3.6;
            DrillingMeters = 3.6;
            BlastHoleVolumeBlasted = 2;
            PFBlasted = 0.8;
        }
    }
}
