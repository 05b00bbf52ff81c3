using Galmevo.SPUground.Entities;
using QuateLio;
using System;

namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// One row of a hole type summary, sorted by section then item name.
    /// </summary>
    public class HoleTypeSummaryRecord
    {
        public string holeTypeName;     // Hole type name
        public string itemName;         // Item name of the hole type - used for sorting
        public string section;          // Section - Used for sorting in the summaries
        public int holeTypeId;          // Hole type Id
        public int numHoles;            // Number of holes of the type
        public double quantity;         // Quantity depending on Units Type eg Metres or Kgs
        public UnitType unitType;       // Unit type - eg StemmingLength or Depth or HoleMass
        /// <summary>
        /// Shown with one optional decimal in the current units, e.g. 12.34 gives "12.3".
        /// </summary>
        public string DisplayQuantity { get { return UnitsMgr.DisplayStrWithUnits(quantity, unitType, "0.#"); } }
    }
}
