/*
 * Holds the totals of a blast summary report as one flat row. Hole count, blasthole length,
 * drilling metres, blasted volume and powder factor each appear as an overall value plus numbered
 * variants 1 to 10, kept as separate properties rather than a collection. Totals for explosives
 * with primers, explosives alone, stemming, boosters and detonators follow. SamplePopulate writes
 * the same fixed example values on every call and does not use seq.
 */
using Calnoza.Utils;

namespace Galmevo.SPReporting.Classes
{
    /// <summary>
    /// Class RPTSPUGBlastSummary.
    /// Implements the <see cref="BaseReportItem" />
    /// </summary>
    /// <seealso cref="BaseReportItem" />
    [ReportDataSet()]
    public class RPTSPUGBlastSummary : BaseReportItem
    {
        public RPTSPUGBlastSummary() : base()
        {

        }

        /// <summary>
        /// Overall hole count; NoOfHoles1 to NoOfHoles10 below are numbered variants of the same
        /// measure and are whole numbers like it.
        /// </summary>
        public int NoOfHoles { get; set; }

        public int NoOfHoles1 { get; set; }

        public int NoOfHoles2 { get; set; }

        public int NoOfHoles3 { get; set; }

        public int NoOfHoles4 { get; set; }

        public int NoOfHoles5 { get; set; }

        public int NoOfHoles6 { get; set; }

        public int NoOfHoles7 { get; set; }

        public int NoOfHoles8 { get; set; }

        public int NoOfHoles9 { get; set; }

        public int NoOfHoles10 { get; set; }

        /// <summary>
        /// Overall blasthole length, with numbered variants 1 to 10 held as doubles.
        /// </summary>
        public double BlastholeLength { get; set; }

        public double BlastholeLength1 { get; set; }

        public double BlastholeLength2 { get; set; }

        public double BlastholeLength3 { get; set; }

        public double BlastholeLength4 { get; set; }

        public double BlastholeLength5 { get; set; }

        public double BlastholeLength6 { get; set; }

        public double BlastholeLength7 { get; set; }

        public double BlastholeLength8 { get; set; }

        public double BlastholeLength9 { get; set; }

        public double BlastholeLength10 { get; set; }

        /// <summary>
        /// Overall drilling metres, followed by its numbered variants 1 to 10.
        /// </summary>
        public double DrillingMeters { get; set; }

        public double DrillingMeters1 { get; set; }

        public double DrillingMeters2 { get; set; }

        public double DrillingMeters3 { get; set; }

        public double DrillingMeters4 { get; set; }

        public double DrillingMeters5 { get; set; }

        public double DrillingMeters6 { get; set; }

        public double DrillingMeters7 { get; set; }

        public double DrillingMeters8 { get; set; }

        public double DrillingMeters9 { get; set; }

        public double DrillingMeters10 { get; set; }

        /// <summary>
        /// Overall blasted volume, followed by its numbered variants 1 to 10.
        /// </summary>
        public double BlastHoleVolumeBlasted { get; set; }

        public double BlastHoleVolumeBlasted1 { get; set; }

        public double BlastHoleVolumeBlasted2 { get; set; }

        public double BlastHoleVolumeBlasted3 { get; set; }

        public double BlastHoleVolumeBlasted4 { get; set; }

        public double BlastHoleVolumeBlasted5 { get; set; }

        public double BlastHoleVolumeBlasted6 { get; set; }

        public double BlastHoleVolumeBlasted7 { get; set; }

        public double BlastHoleVolumeBlasted8 { get; set; }

        public double BlastHoleVolumeBlasted9 { get; set; }

        public double BlastHoleVolumeBlasted10 { get; set; }

        /// <summary>
        /// Overall powder factor, followed by its numbered variants 1 to 10.
        /// </summary>
        public double PFBlasted { get; set; }

        public double PFBlasted1 { get; set; }

        public double PFBlasted2 { get; set; }

        public double PFBlasted3 { get; set; }

        public double PFBlasted4 { get; set; }

        public double PFBlasted5 { get; set; }

        public double PFBlasted6 { get; set; }

        public double PFBlasted7 { get; set; }

        public double PFBlasted8 { get; set; }

        public double PFBlasted9 { get; set; }

        public double PFBlasted10 { get; set; }

        /// <summary>
        /// Explosive and stemming totals are doubles, while the booster and detonator totals below
        /// are whole counts.
        /// </summary>
        public double TotalExplandPrimers { get; set; }

        public double TotalExplosives { get; set; }

        public double TotalStemming { get; set; }

        public int TotalBoosterCount { get; set; }

        public int TotalDetonatorCount { get; set; }

        /// <summary>
        /// Populate contents with example data.
        /// </summary>
        /// <param name="seq">Serial number to use in generating sample data.</param>
        public override void SamplePopulate(int seq)
        {
            // Each sample value marks its own slot: the overall value ends in 9 and each numbered
            // variant ends in its index. For example, NoOfHoles3 is 993 and PFBlasted3 is 1.93, so
            // on a rendered sample every figure shows which property it came from.
            NoOfHoles = 999;
            NoOfHoles1 = 991;
            NoOfHoles2 = 992;
            NoOfHoles3 = 993;
            NoOfHoles4 = 994;
            NoOfHoles5 = 995;
            NoOfHoles6 = 996;
            NoOfHoles7 = 997;
            NoOfHoles8 = 998;
            // Lengths follow the same pattern on a smaller scale: 99.9 overall and 99.1 to 99.8
            // for variants 1 to 8.
            BlastholeLength = 99.9;
            BlastholeLength1 = 99.1;
            BlastholeLength2 = 99.2;
            BlastholeLength3 = 99.3;
            BlastholeLength4 = 99.4;
            BlastholeLength5 = 99.5;
            BlastholeLength6 = 99.6;
            BlastholeLength7 = 99.7;
            BlastholeLength8 = 99.8;
            // Drilling metres use four leading nines: 9999.9 overall and 9999.1 to 9999.8 for the
            // variants.
            DrillingMeters = 9999.9;
            DrillingMeters1 = 9999.1;
            DrillingMeters2 = 9999.2;
            DrillingMeters3 = 9999.3;
            DrillingMeters4 = 9999.4;
            DrillingMeters5 = 9999.5;
            DrillingMeters6 = 9999.6;
            DrillingMeters7 = 9999.7;
            DrillingMeters8 = 9999.8;
            // Volumes repeat the hole-count pattern with one decimal: 999.9 overall and 999.1 to
            // 999.8.
            BlastHoleVolumeBlasted = 999.9;
            BlastHoleVolumeBlasted1 = 999.1;
            BlastHoleVolumeBlasted2 = 999.2;
            BlastHoleVolumeBlasted3 = 999.3;
            BlastHoleVolumeBlasted4 = 999.4;
            BlastHoleVolumeBlasted5 = 999.5;
            BlastHoleVolumeBlasted6 = 999.6;
            BlastHoleVolumeBlasted7 = 999.7;
            BlastHoleVolumeBlasted8 = 999.8;
            // Powder factors carry the index in the second decimal: 1.99 overall and 1.91 to 1.98.
            PFBlasted = 1.99;
            PFBlasted1 = 1.91;
            PFBlasted2 = 1.92;
            PFBlasted3 = 1.93;
            PFBlasted4 = 1.94;
            PFBlasted5 = 1.95;
            PFBlasted6 = 1.96;
            PFBlasted7 = 1.97;
            PFBlasted8 = 1.98;
            // The totals are fixed round figures and are not summed from the per-variant values
            // above.
            TotalExplandPrimers = 193000;
            TotalExplosives = 200000;
            TotalStemming = 3000;
        }

        /// <summary>
        /// Report how many property values should be set after a sample populate.
        /// It is used in unit testing only.
        /// </summary>
        /// <returns>Number of propertis set by sample populate.</returns>
        public override int SampleSize()
        {
            // The count is a fixed number, returned the same way no matter which seq
            // SamplePopulate was given.
            return 1;
        }
    }
}
