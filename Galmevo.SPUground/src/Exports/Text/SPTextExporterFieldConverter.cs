/*
 * Keeps a two-way lookup between export field types and the column captions shown to the user,
 * built once per instance. The constructor fills two Hashtables in step through Add, one keyed by
 * field type and one keyed by caption, so each registered pair can be read in either direction.
 * ToField turns a caption back into a field type and falls back to None for null or unlisted text.
 * Display returns the caption for a field type. SPTextExporterFormat creates its own converter and
 * calls Display to title the column at a given index of its field list.
 */
using System.Collections;
using Galmevo.SPUground.Exports.Text;

namespace Galmevo.SPUground.Exports.Text
{
    /// <summary>
    /// Converts between the xml counterparts and the displayed text.
    /// </summary>
    public sealed class SPTextExporterFieldConverter
    {
        /// <summary>
        /// Map from field type to display strings.
        /// </summary>
        private Hashtable _fieldTypeToDisplay;
        /// <summary>
        /// Map from display strings to field type.
        /// </summary>
        private Hashtable _displayToFieldType;

        /// <summary>
        /// Convert the display text to XML counterpart.
        /// </summary>
        /// <param name="display">Input text.</param>
        /// <returns>XML counterpart.</returns>
        public SPTextExporterFieldType ToField(string display)
        {
            // The null test comes first because Hashtable.ContainsKey throws ArgumentNullException
            // on a null key. Matching is exact and case-sensitive under the default string
            // equality, so "x" or "X " with a trailing space gives None rather than X. Reading the
            // indexer without the ContainsKey check would return null, and unboxing that null into
            // the enum would throw.
            if (display == null || !_displayToFieldType.ContainsKey(display))
                return SPTextExporterFieldType.None;

            // An unknown caption finds no entry in the Hashtable, so it is mapped to None before
            // the lookup, as is a null caption.
            return (SPTextExporterFieldType)_displayToFieldType[display];
        }

        /// <summary>
        /// Convert xml to display text.
        /// </summary>
        /// <param name="xml">Input XML value.</param>
        /// <returns>Display text.</returns>
        public string Display(SPTextExporterFieldType xml) 
        {
            // There is no guard here. A field type that was never registered, such as an integer
            // cast to the enum, makes the Hashtable indexer return null, so the caller gets a null
            // caption rather than an exception or None's caption.
            return (string)_fieldTypeToDisplay[xml];
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SPTextExporterFieldConverter()
        {
            // The maps are complete once the constructor returns, so ToField and Display need no
            // setup of their own. A duplicate or null caption makes construction throw, as
            // described at Add.
            generateMap();
        }

        /// <summary>
        /// Map text and XML into their counterparts.
        /// </summary>
        private void generateMap()
        {
            // Fresh tables are created on each call, so the maps hold only the pairs added below,
            // and each converter instance owns its own pair of tables.
            _fieldTypeToDisplay = new Hashtable();
            // Keys in this table are caption strings compared by default string equality, which is
            // ordinal and case-sensitive.
            _displayToFieldType = new Hashtable();
            // None is paired with the skip-column caption. ToField on that caption therefore gives
            // None, the same result as unknown text, and a column set to None is displayed under
            // it.
            Add(SPTextExporterFieldType.None,           Galmevo.SPUground.Properties.strResources.stImportSkipColumn);
            // The coordinate and ID captions are literal strings, so they stay the same whatever
            // the resource values are. The captions below are read from the resource properties
            // once, here, so an existing converter keeps the values it saw when it was built.
            Add(SPTextExporterFieldType.X,              "X");
            Add(SPTextExporterFieldType.Y,              "Y");
            Add(SPTextExporterFieldType.Z,              "Z");
            Add(SPTextExporterFieldType.ID,             "ID");
            Add(SPTextExporterFieldType.RingID,         Galmevo.SPUground.Properties.strResources.stExportRingID);
            Add(SPTextExporterFieldType.ToeX,           Galmevo.SPUground.Properties.strResources.stExportToeX);
            Add(SPTextExporterFieldType.ToeY,           Galmevo.SPUground.Properties.strResources.stExportToeY);
            Add(SPTextExporterFieldType.ToeZ,           Galmevo.SPUground.Properties.strResources.stExportToeZ);
            Add(SPTextExporterFieldType.Length,         Galmevo.SPUground.Properties.strResources.stExportLength);
            Add(SPTextExporterFieldType.Angle,          Galmevo.SPUground.Properties.strResources.stExportAngle);
            Add(SPTextExporterFieldType.Diameter,       Galmevo.SPUground.Properties.strResources.stExportDiameter);
            Add(SPTextExporterFieldType.Bearing,        Galmevo.SPUground.Properties.strResources.stExportBearing);
            // Delay is a separate entry from the numbered Delay1 to Delay12 further down. All
            // their captions must differ, because the caption table rejects a repeated key.
            Add(SPTextExporterFieldType.Delay,          Galmevo.SPUground.Properties.strResources.stExportDetDelay);
            Add(SPTextExporterFieldType.Serial,         Galmevo.SPUground.Properties.strResources.stExportDetSerial);
            Add(SPTextExporterFieldType.Explosive,      Galmevo.SPUground.Properties.strResources.stExportExplosive);
            Add(SPTextExporterFieldType.ChargeLength,   Galmevo.SPUground.Properties.strResources.stExportChargeLength);
            // Stemming is displayed under the uncharged-collar caption, and ToField maps that
            // caption back to Stemming.
            Add(SPTextExporterFieldType.Stemming,       Galmevo.SPUground.Properties.strResources.stExportUnchargedCollar);
            Add(SPTextExporterFieldType.Comment,        Galmevo.SPUground.Properties.strResources.stExportComment);
            Add(SPTextExporterFieldType.Layer,          Galmevo.SPUground.Properties.strResources.stExportLayer);
            Add(SPTextExporterFieldType.HoleType,       Galmevo.SPUground.Properties.strResources.stExportHoleType);
            Add(SPTextExporterFieldType.MaterialType,   Galmevo.SPUground.Properties.strResources.stExportMaterialType);
            Add(SPTextExporterFieldType.HoleWeight,     Galmevo.SPUground.Properties.strResources.stExportHoleWeight);
            Add(SPTextExporterFieldType.Depth,          Galmevo.SPUground.Properties.strResources.stExportDetDepth);
            Add(SPTextExporterFieldType.DetHeight,      Galmevo.SPUground.Properties.strResources.stExportDetHeight);
            Add(SPTextExporterFieldType.DeckLength,     Galmevo.SPUground.Properties.strResources.stExportDeckLength);
            Add(SPTextExporterFieldType.DeckWeight,     Galmevo.SPUground.Properties.strResources.stExportDeckWeight);
            Add(SPTextExporterFieldType.DeckContents,   Galmevo.SPUground.Properties.strResources.stExportDeckContents);
            Add(SPTextExporterFieldType.Decks,          Galmevo.SPUground.Properties.strResources.stExportDecks);

            // From here on come the grouped and numbered fields. Each numbered group runs from 1
            // to 12, so there are twelve slots each for decks, deck products, lengths, quantities,
            // weights, primer depths and delays. A further slot would need its own enum value and
            // caption added in the same way before either lookup could find it.
            Add(SPTextExporterFieldType.EbsInitiationPoints, Galmevo.SPUground.Properties.strResources.stExportEBSInitiationPoints);
            Add(SPTextExporterFieldType.Coordinates, Galmevo.SPUground.Properties.strResources.stExportCoordinates);
            Add(SPTextExporterFieldType.ToeCoordinates, Galmevo.SPUground.Properties.strResources.stExportToeCoordinates);
            Add(SPTextExporterFieldType.HoleData, Galmevo.SPUground.Properties.strResources.stExportHoleData);
            Add(SPTextExporterFieldType.EBSDetData, Galmevo.SPUground.Properties.strResources.stExportEBSDetData);
            // Pairs are written out by name rather than computed from an index. DesignDeck3 gets
            // stExportDesignDeck3 only because this line names both, so the enum's numeric values
            // play no part in the pairing.
            Add(SPTextExporterFieldType.DesignDeck1, Galmevo.SPUground.Properties.strResources.stExportDesignDeck1);
            Add(SPTextExporterFieldType.DesignDeck2, Galmevo.SPUground.Properties.strResources.stExportDesignDeck2);
            Add(SPTextExporterFieldType.DesignDeck3, Galmevo.SPUground.Properties.strResources.stExportDesignDeck3);
            Add(SPTextExporterFieldType.DesignDeck4, Galmevo.SPUground.Properties.strResources.stExportDesignDeck4);
            Add(SPTextExporterFieldType.DesignDeck5, Galmevo.SPUground.Properties.strResources.stExportDesignDeck5);
            Add(SPTextExporterFieldType.DesignDeck6, Galmevo.SPUground.Properties.strResources.stExportDesignDeck6);
            Add(SPTextExporterFieldType.DesignDeck7, Galmevo.SPUground.Properties.strResources.stExportDesignDeck7);
            Add(SPTextExporterFieldType.DesignDeck8, Galmevo.SPUground.Properties.strResources.stExportDesignDeck8);
            Add(SPTextExporterFieldType.DesignDeck9, Galmevo.SPUground.Properties.strResources.stExportDesignDeck9);
            Add(SPTextExporterFieldType.DesignDeck10, Galmevo.SPUground.Properties.strResources.stExportDesignDeck10);
            Add(SPTextExporterFieldType.DesignDeck11, Galmevo.SPUground.Properties.strResources.stExportDesignDeck11);
            Add(SPTextExporterFieldType.DesignDeck12, Galmevo.SPUground.Properties.strResources.stExportDesignDeck12);
            // The product captions come from the stExportDeckProduct resources while the enum
            // values carry the DesignDeck prefix. The length, quantity and weight groups below
            // follow the same pattern.
            Add(SPTextExporterFieldType.DesignDeckProduct1, Galmevo.SPUground.Properties.strResources.stExportDeckProduct1);
            Add(SPTextExporterFieldType.DesignDeckProduct2, Galmevo.SPUground.Properties.strResources.stExportDeckProduct2);
            Add(SPTextExporterFieldType.DesignDeckProduct3, Galmevo.SPUground.Properties.strResources.stExportDeckProduct3);
            Add(SPTextExporterFieldType.DesignDeckProduct4, Galmevo.SPUground.Properties.strResources.stExportDeckProduct4);
            Add(SPTextExporterFieldType.DesignDeckProduct5, Galmevo.SPUground.Properties.strResources.stExportDeckProduct5);
            Add(SPTextExporterFieldType.DesignDeckProduct6, Galmevo.SPUground.Properties.strResources.stExportDeckProduct6);
            Add(SPTextExporterFieldType.DesignDeckProduct7, Galmevo.SPUground.Properties.strResources.stExportDeckProduct7);
            Add(SPTextExporterFieldType.DesignDeckProduct8, Galmevo.SPUground.Properties.strResources.stExportDeckProduct8);
            Add(SPTextExporterFieldType.DesignDeckProduct9, Galmevo.SPUground.Properties.strResources.stExportDeckProduct9);
            Add(SPTextExporterFieldType.DesignDeckProduct10, Galmevo.SPUground.Properties.strResources.stExportDeckProduct10);
            Add(SPTextExporterFieldType.DesignDeckProduct11, Galmevo.SPUground.Properties.strResources.stExportDeckProduct11);
            Add(SPTextExporterFieldType.DesignDeckProduct12, Galmevo.SPUground.Properties.strResources.stExportDeckProduct12);
            Add(SPTextExporterFieldType.DesignDeckLength1, Galmevo.SPUground.Properties.strResources.stExportDeckLength1);
            Add(SPTextExporterFieldType.DesignDeckLength2, Galmevo.SPUground.Properties.strResources.stExportDeckLength2);
            Add(SPTextExporterFieldType.DesignDeckLength3, Galmevo.SPUground.Properties.strResources.stExportDeckLength3);
            Add(SPTextExporterFieldType.DesignDeckLength4, Galmevo.SPUground.Properties.strResources.stExportDeckLength4);
            Add(SPTextExporterFieldType.DesignDeckLength5, Galmevo.SPUground.Properties.strResources.stExportDeckLength5);
            Add(SPTextExporterFieldType.DesignDeckLength6, Galmevo.SPUground.Properties.strResources.stExportDeckLength6);
            Add(SPTextExporterFieldType.DesignDeckLength7, Galmevo.SPUground.Properties.strResources.stExportDeckLength7);
            Add(SPTextExporterFieldType.DesignDeckLength8, Galmevo.SPUground.Properties.strResources.stExportDeckLength8);
            Add(SPTextExporterFieldType.DesignDeckLength9, Galmevo.SPUground.Properties.strResources.stExportDeckLength9);
            Add(SPTextExporterFieldType.DesignDeckLength10, Galmevo.SPUground.Properties.strResources.stExportDeckLength10);
            Add(SPTextExporterFieldType.DesignDeckLength11, Galmevo.SPUground.Properties.strResources.stExportDeckLength11);
            Add(SPTextExporterFieldType.DesignDeckLength12, Galmevo.SPUground.Properties.strResources.stExportDeckLength12);
            Add(SPTextExporterFieldType.DesignDeckQty1, Galmevo.SPUground.Properties.strResources.stExportDeckQty1);
            Add(SPTextExporterFieldType.DesignDeckQty2, Galmevo.SPUground.Properties.strResources.stExportDeckQty2);
            Add(SPTextExporterFieldType.DesignDeckQty3, Galmevo.SPUground.Properties.strResources.stExportDeckQty3);
            Add(SPTextExporterFieldType.DesignDeckQty4, Galmevo.SPUground.Properties.strResources.stExportDeckQty4);
            Add(SPTextExporterFieldType.DesignDeckQty5, Galmevo.SPUground.Properties.strResources.stExportDeckQty5);
            Add(SPTextExporterFieldType.DesignDeckQty6, Galmevo.SPUground.Properties.strResources.stExportDeckQty6);
            Add(SPTextExporterFieldType.DesignDeckQty7, Galmevo.SPUground.Properties.strResources.stExportDeckQty7);
            Add(SPTextExporterFieldType.DesignDeckQty8, Galmevo.SPUground.Properties.strResources.stExportDeckQty8);
            Add(SPTextExporterFieldType.DesignDeckQty9, Galmevo.SPUground.Properties.strResources.stExportDeckQty9);
            Add(SPTextExporterFieldType.DesignDeckQty10, Galmevo.SPUground.Properties.strResources.stExportDeckQty10);
            Add(SPTextExporterFieldType.DesignDeckQty11, Galmevo.SPUground.Properties.strResources.stExportDeckQty11);
            Add(SPTextExporterFieldType.DesignDeckQty12, Galmevo.SPUground.Properties.strResources.stExportDeckQty12);
            Add(SPTextExporterFieldType.DesignDeckWeight1, Galmevo.SPUground.Properties.strResources.stExportDeckWeight1);
            Add(SPTextExporterFieldType.DesignDeckWeight2, Galmevo.SPUground.Properties.strResources.stExportDeckWeight2);
            Add(SPTextExporterFieldType.DesignDeckWeight3, Galmevo.SPUground.Properties.strResources.stExportDeckWeight3);
            Add(SPTextExporterFieldType.DesignDeckWeight4, Galmevo.SPUground.Properties.strResources.stExportDeckWeight4);
            Add(SPTextExporterFieldType.DesignDeckWeight5, Galmevo.SPUground.Properties.strResources.stExportDeckWeight5);
            Add(SPTextExporterFieldType.DesignDeckWeight6, Galmevo.SPUground.Properties.strResources.stExportDeckWeight6);
            Add(SPTextExporterFieldType.DesignDeckWeight7, Galmevo.SPUground.Properties.strResources.stExportDeckWeight7);
            Add(SPTextExporterFieldType.DesignDeckWeight8, Galmevo.SPUground.Properties.strResources.stExportDeckWeight8);
            Add(SPTextExporterFieldType.DesignDeckWeight9, Galmevo.SPUground.Properties.strResources.stExportDeckWeight9);
            Add(SPTextExporterFieldType.DesignDeckWeight10, Galmevo.SPUground.Properties.strResources.stExportDeckWeight10);
            Add(SPTextExporterFieldType.DesignDeckWeight11, Galmevo.SPUground.Properties.strResources.stExportDeckWeight11);
            Add(SPTextExporterFieldType.DesignDeckWeight12, Galmevo.SPUground.Properties.strResources.stExportDeckWeight12);
            // EbsHoleTime is a single entry between the numbered groups. Its caption must still
            // differ from every other caption in the table.
            Add(SPTextExporterFieldType.EbsHoleTime, Galmevo.SPUground.Properties.strResources.stExportEbsHoleTime);

            // Each primer-depth caption must be distinct from every caption already added,
            // including the one for Depth, or the second Hashtable.Add inside Add throws during
            // construction.
            Add(SPTextExporterFieldType.Primer1Depth, Galmevo.SPUground.Properties.strResources.stExportPrimerDepth1);
            Add(SPTextExporterFieldType.Primer2Depth, Galmevo.SPUground.Properties.strResources.stExportPrimerDepth2);
            Add(SPTextExporterFieldType.Primer3Depth, Galmevo.SPUground.Properties.strResources.stExportPrimerDepth3);
            Add(SPTextExporterFieldType.Primer4Depth, Galmevo.SPUground.Properties.strResources.stExportPrimerDepth4);
            Add(SPTextExporterFieldType.Primer5Depth, Galmevo.SPUground.Properties.strResources.stExportPrimerDepth5);
            Add(SPTextExporterFieldType.Primer6Depth, Galmevo.SPUground.Properties.strResources.stExportPrimerDepth6);
            Add(SPTextExporterFieldType.Primer7Depth, Galmevo.SPUground.Properties.strResources.stExportPrimerDepth7);
            Add(SPTextExporterFieldType.Primer8Depth, Galmevo.SPUground.Properties.strResources.stExportPrimerDepth8);
            Add(SPTextExporterFieldType.Primer9Depth, Galmevo.SPUground.Properties.strResources.stExportPrimerDepth9);
            Add(SPTextExporterFieldType.Primer10Depth, Galmevo.SPUground.Properties.strResources.stExportPrimerDepth10);
            Add(SPTextExporterFieldType.Primer11Depth, Galmevo.SPUground.Properties.strResources.stExportPrimerDepth11);
            Add(SPTextExporterFieldType.Primer12Depth, Galmevo.SPUground.Properties.strResources.stExportPrimerDepth12);

            // The numbered delays pair with stExportDelay1 to stExportDelay12. Those captions must
            // differ from the stExportDetDelay caption already used for Delay.
            Add(SPTextExporterFieldType.Delay1, Galmevo.SPUground.Properties.strResources.stExportDelay1);
            Add(SPTextExporterFieldType.Delay2, Galmevo.SPUground.Properties.strResources.stExportDelay2);
            Add(SPTextExporterFieldType.Delay3, Galmevo.SPUground.Properties.strResources.stExportDelay3);
            Add(SPTextExporterFieldType.Delay4, Galmevo.SPUground.Properties.strResources.stExportDelay4);
            Add(SPTextExporterFieldType.Delay5, Galmevo.SPUground.Properties.strResources.stExportDelay5);
            Add(SPTextExporterFieldType.Delay6, Galmevo.SPUground.Properties.strResources.stExportDelay6);
            Add(SPTextExporterFieldType.Delay7, Galmevo.SPUground.Properties.strResources.stExportDelay7);
            Add(SPTextExporterFieldType.Delay8, Galmevo.SPUground.Properties.strResources.stExportDelay8);
            Add(SPTextExporterFieldType.Delay9, Galmevo.SPUground.Properties.strResources.stExportDelay9);
            Add(SPTextExporterFieldType.Delay10, Galmevo.SPUground.Properties.strResources.stExportDelay10);
            Add(SPTextExporterFieldType.Delay11, Galmevo.SPUground.Properties.strResources.stExportDelay11);
            // This is the last pair added. Any field type not listed above has no caption, so
            // Display returns null for it and ToField can never produce it.
            Add(SPTextExporterFieldType.Delay12, Galmevo.SPUground.Properties.strResources.stExportDelay12);
        }

        /// <summary>
        /// Add a new text counterpart.
        /// </summary>
        /// <param name="type">Contents of xml file.</param>
        /// <param name="display">Text to display.</param>
        private void Add(SPTextExporterFieldType type, string display)
        {
            // Hashtable.Add throws ArgumentException on a key already present, so a field type
            // registered twice fails here. Because this line runs first, the field-type table
            // already holds the entry by the time a caption problem is detected on the next line.
            _fieldTypeToDisplay.Add(type, display);
            // A repeated caption throws ArgumentException, and a null resource string throws
            // ArgumentNullException because Hashtable forbids null keys. Either way the
            // constructor fails, so every caption must be non-null and unique. The enum value is
            // stored boxed as an object, which is why ToField casts it back.
            _displayToFieldType.Add(display, type);
        }
    }
}
