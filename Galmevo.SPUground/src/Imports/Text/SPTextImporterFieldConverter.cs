/*
 * Builds a two-way lookup between import field types and the column titles shown for them, so a
 * chosen title can be turned back into a field type and a field type into its title. The
 * constructor fills both hashtables in one pass through GenerateMap. Every pair goes through Add,
 * so the two tables hold the same pairs in opposite directions. ToField and Display only read the
 * tables and nothing writes to them after construction, so an instance's mapping is fixed once
 * built. Most titles come from the resource strings; X, Y, Z and ID are literal text.
 */
using System.Collections;

namespace Galmevo.SPUground.Imports.Text
{
    /// <summary>
    /// Holds no state besides the two maps, which are filled once, so one instance can answer any
    /// number of lookups in either direction.
    /// </summary>
    public sealed class SPTextImporterFieldConverter
    {
        /// <summary>
        /// Maps field type to title. Keys are boxed enum values, so a lookup must pass the enum
        /// type itself; a boxed integer with the same value does not compare equal to a boxed enum
        /// and would not be found.
        /// </summary>
        private Hashtable _fieldTypeToDisplay = null;
        /// <summary>
        /// Maps title to field type. String keys use ordinal, case-sensitive equality, so a title
        /// must match exactly, including case and any surrounding spaces.
        /// </summary>
        private Hashtable _displayToFieldType = null;

        /// <summary>
        /// Both maps are filled here, before any lookup can happen, which is why ToField and
        /// Display read them without a null check.
        /// </summary>
        public SPTextImporterFieldConverter()
        {
            this.GenerateMap();
        }

        /// <summary>
        /// Turns a column title back into its field type, with the skip-column title answered first
        /// as None.
        /// </summary>
        public SPTextImporterFieldType ToField(string display)
        {
            // Answered before the table lookup; the table holds the same pair, since None is
            // registered with this same text in GenerateMap.
            if (display == Properties.strResources.stImportSkipColumn)
                return SPTextImporterFieldType.None;

            // An unknown title makes the indexer return null, and unboxing null into the enum
            // throws a NullReferenceException. A null title gets past the check above and throws
            // ArgumentNullException from the indexer.
            return (SPTextImporterFieldType)this._displayToFieldType[display];
        }

        /// <summary>
        /// Returns the title for a field type, or null for a type that was never registered,
        /// because the indexer yields null for a missing key and the string cast passes it through.
        /// Example: Display(SPTextImporterFieldType.X) gives "X".
        /// </summary>
        public string Display(SPTextImporterFieldType type)
        {
            return (string)this._fieldTypeToDisplay[type];
        }

        /// <summary>
        /// Registers every field type with its title. The resource texts are read once, here, so a
        /// later change to them is not seen by an existing instance. Both tables are recreated
        /// first, so the pairs below always start from empty maps.
        /// </summary>
        void GenerateMap()
        {
            this._fieldTypeToDisplay = new Hashtable();
            this._displayToFieldType = new Hashtable();

            // None is paired with the same skip-column text that ToField tests for, so
            // Display(None) and ToField of that text agree with each other.
            this.Add(SPTextImporterFieldType.None, Properties.strResources.stImportSkipColumn);
            // These four titles are literal rather than resource text, so they stay the same
            // whatever the resource strings hold.
            this.Add(SPTextImporterFieldType.X, "X");
            this.Add(SPTextImporterFieldType.Y, "Y");
            this.Add(SPTextImporterFieldType.Z, "Z");
            this.Add(SPTextImporterFieldType.ID, "ID");
            this.Add(SPTextImporterFieldType.RingID, Properties.strResources.stExportRingID);
            this.Add(SPTextImporterFieldType.ToeX, Properties.strResources.stExportToeX);
            this.Add(SPTextImporterFieldType.ToeY, Properties.strResources.stExportToeY);
            this.Add(SPTextImporterFieldType.ToeZ, Properties.strResources.stExportToeZ);
            this.Add(SPTextImporterFieldType.Length, Properties.strResources.stExportLength);
            this.Add(SPTextImporterFieldType.Angle, Properties.strResources.stExportAngle);
            this.Add(SPTextImporterFieldType.Diameter, Properties.strResources.stExportDiameter);
            this.Add(SPTextImporterFieldType.Bearing, Properties.strResources.stExportBearing);
            this.Add(SPTextImporterFieldType.Delay, Properties.strResources.stExportDetDelay);
            this.Add(SPTextImporterFieldType.Serial, Properties.strResources.stExportDetSerial);
            this.Add(SPTextImporterFieldType.Explosive, Properties.strResources.stExportExplosive);
            this.Add(SPTextImporterFieldType.ChargeLength, Properties.strResources.stExportChargeLength);
            // Stemming takes its title from the uncharged-collar resource, so a column with that
            // title is read back as Stemming.
            this.Add(SPTextImporterFieldType.Stemming, Properties.strResources.stExportUnchargedCollar);
            this.Add(SPTextImporterFieldType.Comment, Properties.strResources.stExportComment);
            this.Add(SPTextImporterFieldType.Layer, Properties.strResources.stExportLayer);
            this.Add(SPTextImporterFieldType.HoleType, Properties.strResources.stExportHoleType);
            this.Add(SPTextImporterFieldType.MaterialType, Properties.strResources.stExportMaterialType);
            this.Add(SPTextImporterFieldType.WetDry, Properties.strResources.stWetDry);
            this.Add(SPTextImporterFieldType.DepthToWater, Properties.strResources.stExportDepthToWater);
            this.Add(SPTextImporterFieldType.EbsHoleTime, Properties.strResources.stExportEbsHoleTime);
            // The numbered series from here pair number n of the type with number n of the
            // resource: one to twelve for delays, primer depths and det depths, and one to six for
            // each design deck group below.
            this.Add(SPTextImporterFieldType.Delay1, Properties.strResources.stExportDelay1);
            this.Add(SPTextImporterFieldType.Delay2, Properties.strResources.stExportDelay2);
            this.Add(SPTextImporterFieldType.Delay3, Properties.strResources.stExportDelay3);
            this.Add(SPTextImporterFieldType.Delay4, Properties.strResources.stExportDelay4);
            this.Add(SPTextImporterFieldType.Delay5, Properties.strResources.stExportDelay5);
            this.Add(SPTextImporterFieldType.Delay6, Properties.strResources.stExportDelay6);
            this.Add(SPTextImporterFieldType.Delay7, Properties.strResources.stExportDelay7);
            this.Add(SPTextImporterFieldType.Delay8, Properties.strResources.stExportDelay8);
            this.Add(SPTextImporterFieldType.Delay9, Properties.strResources.stExportDelay9);
            this.Add(SPTextImporterFieldType.Delay10, Properties.strResources.stExportDelay10);
            this.Add(SPTextImporterFieldType.Delay11, Properties.strResources.stExportDelay11);
            this.Add(SPTextImporterFieldType.Delay12, Properties.strResources.stExportDelay12);
            this.Add(SPTextImporterFieldType.Primer1Depth, Properties.strResources.stExportPrimerDepth1);
            this.Add(SPTextImporterFieldType.Primer2Depth, Properties.strResources.stExportPrimerDepth2);
            this.Add(SPTextImporterFieldType.Primer3Depth, Properties.strResources.stExportPrimerDepth3);
            this.Add(SPTextImporterFieldType.Primer4Depth, Properties.strResources.stExportPrimerDepth4);
            this.Add(SPTextImporterFieldType.Primer5Depth, Properties.strResources.stExportPrimerDepth5);
            this.Add(SPTextImporterFieldType.Primer6Depth, Properties.strResources.stExportPrimerDepth6);
            this.Add(SPTextImporterFieldType.Primer7Depth, Properties.strResources.stExportPrimerDepth7);
            this.Add(SPTextImporterFieldType.Primer8Depth, Properties.strResources.stExportPrimerDepth8);
            this.Add(SPTextImporterFieldType.Primer9Depth, Properties.strResources.stExportPrimerDepth9);
            this.Add(SPTextImporterFieldType.Primer10Depth, Properties.strResources.stExportPrimerDepth10);
            this.Add(SPTextImporterFieldType.Primer11Depth, Properties.strResources.stExportPrimerDepth11);
            this.Add(SPTextImporterFieldType.Primer12Depth, Properties.strResources.stExportPrimerDepth12);
            this.Add(SPTextImporterFieldType.Det1Depth, Properties.strResources.stExportDetDepth1);
            this.Add(SPTextImporterFieldType.Det2Depth, Properties.strResources.stExportDetDepth2);
            this.Add(SPTextImporterFieldType.Det3Depth, Properties.strResources.stExportDetDepth3);
            this.Add(SPTextImporterFieldType.Det4Depth, Properties.strResources.stExportDetDepth4);
            this.Add(SPTextImporterFieldType.Det5Depth, Properties.strResources.stExportDetDepth5);
            this.Add(SPTextImporterFieldType.Det6Depth, Properties.strResources.stExportDetDepth6);
            this.Add(SPTextImporterFieldType.Det7Depth, Properties.strResources.stExportDetDepth7);
            this.Add(SPTextImporterFieldType.Det8Depth, Properties.strResources.stExportDetDepth8);
            this.Add(SPTextImporterFieldType.Det9Depth, Properties.strResources.stExportDetDepth9);
            this.Add(SPTextImporterFieldType.Det10Depth, Properties.strResources.stExportDetDepth10);
            this.Add(SPTextImporterFieldType.Det11Depth, Properties.strResources.stExportDetDepth11);
            this.Add(SPTextImporterFieldType.Det12Depth, Properties.strResources.stExportDetDepth12);
            this.Add(SPTextImporterFieldType.Tag, Properties.strResources.stTag);
            this.Add(SPTextImporterFieldType.DesignDeck1, Properties.strResources.stExportDesignDeck1);
            this.Add(SPTextImporterFieldType.DesignDeck2, Properties.strResources.stExportDesignDeck2);
            this.Add(SPTextImporterFieldType.DesignDeck3, Properties.strResources.stExportDesignDeck3);
            this.Add(SPTextImporterFieldType.DesignDeck4, Properties.strResources.stExportDesignDeck4);
            this.Add(SPTextImporterFieldType.DesignDeck5, Properties.strResources.stExportDesignDeck5);
            this.Add(SPTextImporterFieldType.DesignDeck6, Properties.strResources.stExportDesignDeck6);
            this.Add(SPTextImporterFieldType.DesignDeckProduct1, Properties.strResources.stExportDeckProduct1);
            this.Add(SPTextImporterFieldType.DesignDeckProduct2, Properties.strResources.stExportDeckProduct2);
            this.Add(SPTextImporterFieldType.DesignDeckProduct3, Properties.strResources.stExportDeckProduct3);
            this.Add(SPTextImporterFieldType.DesignDeckProduct4, Properties.strResources.stExportDeckProduct4);
            this.Add(SPTextImporterFieldType.DesignDeckProduct5, Properties.strResources.stExportDeckProduct5);
            this.Add(SPTextImporterFieldType.DesignDeckProduct6, Properties.strResources.stExportDeckProduct6);
            this.Add(SPTextImporterFieldType.DesignDeckLength1, Properties.strResources.stExportDeckLength1);
            this.Add(SPTextImporterFieldType.DesignDeckLength2, Properties.strResources.stExportDeckLength2);
            this.Add(SPTextImporterFieldType.DesignDeckLength3, Properties.strResources.stExportDeckLength3);
            this.Add(SPTextImporterFieldType.DesignDeckLength4, Properties.strResources.stExportDeckLength4);
            this.Add(SPTextImporterFieldType.DesignDeckLength5, Properties.strResources.stExportDeckLength5);
            this.Add(SPTextImporterFieldType.DesignDeckLength6, Properties.strResources.stExportDeckLength6);
            this.Add(SPTextImporterFieldType.DesignDeckHorizon1, Properties.strResources.stExportDeckHorizon1);
            this.Add(SPTextImporterFieldType.DesignDeckHorizon2, Properties.strResources.stExportDeckHorizon2);
            this.Add(SPTextImporterFieldType.DesignDeckHorizon3, Properties.strResources.stExportDeckHorizon3);
            this.Add(SPTextImporterFieldType.DesignDeckHorizon4, Properties.strResources.stExportDeckHorizon4);
            this.Add(SPTextImporterFieldType.DesignDeckHorizon5, Properties.strResources.stExportDeckHorizon5);
            this.Add(SPTextImporterFieldType.DesignDeckHorizon6, Properties.strResources.stExportDeckHorizon6);
            this.Add(SPTextImporterFieldType.DesignDeckQty1, Properties.strResources.stExportDeckQty1);
            this.Add(SPTextImporterFieldType.DesignDeckQty2, Properties.strResources.stExportDeckQty2);
            this.Add(SPTextImporterFieldType.DesignDeckQty3, Properties.strResources.stExportDeckQty3);
            this.Add(SPTextImporterFieldType.DesignDeckQty4, Properties.strResources.stExportDeckQty4);
            this.Add(SPTextImporterFieldType.DesignDeckQty5, Properties.strResources.stExportDeckQty5);
            this.Add(SPTextImporterFieldType.DesignDeckQty6, Properties.strResources.stExportDeckQty6);
            this.Add(SPTextImporterFieldType.DesignDeckWeight1, Properties.strResources.stExportDeckWeight1);
            this.Add(SPTextImporterFieldType.DesignDeckWeight2, Properties.strResources.stExportDeckWeight2);
            this.Add(SPTextImporterFieldType.DesignDeckWeight3, Properties.strResources.stExportDeckWeight3);
            this.Add(SPTextImporterFieldType.DesignDeckWeight4, Properties.strResources.stExportDeckWeight4);
            this.Add(SPTextImporterFieldType.DesignDeckWeight5, Properties.strResources.stExportDeckWeight5);
            this.Add(SPTextImporterFieldType.DesignDeckWeight6, Properties.strResources.stExportDeckWeight6);
            // Coordinates and ToeCoordinates are registered as types of their own, beside the
            // separate X, Y, Z and ToeX, ToeY, ToeZ entries.
            this.Add(SPTextImporterFieldType.Coordinates, Properties.strResources.stExportCoordinates);
            this.Add(SPTextImporterFieldType.ToeCoordinates, Properties.strResources.stExportToeCoordinates);
        }

        /// <summary>
        /// Writes one pair into both tables. Hashtable.Add throws ArgumentException on a duplicate
        /// key and ArgumentNullException on a null key, so a repeated type, a repeated title or a
        /// null resource text stops construction with that exception.
        /// </summary>
        void Add(SPTextImporterFieldType type, string display)
        {
            this._fieldTypeToDisplay.Add(type, display);
            // The forward entry has already gone in by now; a duplicate title is only caught here,
            // after the forward entry has succeeded.
            this._displayToFieldType.Add(display, type);
        }
    }
}
