/*
 * Carries one detonator record of a logger report: where it sits (row, hole, deck, charge, depth,
 * position), its delay, status and flags, any exception reason and comment, and when it was
 * recorded.
 */
using System;

namespace Galmevo.SPReporting.Classes
{
    /// <summary>One detonator of a logger report, as the logger recorded it.</summary>
    public class RPTEBSLogger
    {
        public int ID { get; set; }
        public int Seqnum { get; set; }
        public string RowID { get; set; }
        public string HoleID { get; set; }
        public string DetID { get; set; }
        public string Detpos { get; set; }
        public int DetPosition { get; set; }
        public int DeckNum { get; set; }
        public int ChargeNum { get; set; }
        public double Depth { get; set; }
        public double Delay { get; set; }
        public string Incr { get; set; }
        public string Flag { get; set; }
        public string Status { get; set; }
        public string Notes { get; set; }
        public string DrxID { get; set; }
        public string BoosterID { get; set; }
        public string ExceptionComment { get; set; }
        public string ExceptionReason { get; set; }
        /// <summary>
        /// Not nullable, so a record whose time was never set reads as DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime Timestamp { get; set; }
    }
}
