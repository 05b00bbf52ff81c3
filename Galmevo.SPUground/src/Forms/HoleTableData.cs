/*
 * Holds one hole's values as settable properties, plus a small index–name pair type; neither type
 * has logic beyond storing what callers assign.
 */
using System;
using Galmevo.SPUground.Entities;

namespace Galmevo.SPUground.Forms
{
    public class HoleTableData
    {
        public string FullHoleID { get; set; }
        public string HoleID { get; set; }
        public double DesignLength { get; set; }
        public double Length { get; set; }
        public double? DepthToWater { get; set; }
        public bool IsWet { get; set; }
        /// <summary>
        /// Deck1 through Deck8 are separate nullable slots, so null marks a deck with no value,
        /// which is distinct from 0.
        /// </summary>
        public double? Deck1 { get; set; }
        public double? Deck2 { get; set; }
        public double? Deck3 { get; set; }
        public double? Deck4 { get; set; }
        public double? Deck5 { get; set; }
        public double? Deck6 { get; set; }
        public double? Deck7 { get; set; }
        public double? Deck8 { get; set; }
        public double? Stemming { get; set; }
        public double? UngassedCollar { get; set; }
        public string StemComment { get; set; }
        public double PF { get; set; }
        public double Volume { get; set; }
        public double Angle { get; set; }
        public int HoleType { get; set; }
        public string MatType { get; set; }
        public string Comment { get; set; }
        public string TemplateName { get; set; }
        public SPUGHole Hole { get; set; }
        /// <summary>
        /// Nothing links this array's length to the eight deck properties, and it stays null until
        /// assigned.
        /// </summary>
        public int[] DeckIns { get; set; }
        public double? Delay1 { get; set; }
        public double? Delay2 { get; set; }
        public double? Delay3 { get; set; }
        public double? Delay4 { get; set; }
        public double? Delay5 { get; set; }

        /// <summary>
        /// Only Hole is set here; all other properties keep their defaults (null, 0 or false) until
        /// a caller assigns them.
        /// </summary>
        public HoleTableData(SPUGHole hole)
        {
            Hole = hole;
        }
    }

    /// <summary>
    /// Has no access modifier, so it is internal to its assembly; it pairs an integer Index with a
    /// Name.
    /// </summary>
    class HoleTypeLookup
    {
        public int Index { get; set; }
        public string Name { get; set; }
    }
}
