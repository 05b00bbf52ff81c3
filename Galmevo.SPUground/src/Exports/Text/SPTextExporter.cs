/*
 * Turns the holes of a blast project into delimited text, one line per hole. Save checks that a
 * blast context is open, optionally writes a header built from a template and the file header plus
 * a row of column names, then takes all or only the selected holes, sorts them by hole ID and
 * passes each to writeItem. writeItem asks fieldMap for a Hashtable of every exportable value
 * keyed by display name and looks up each requested field through the field converter; a value is
 * either one string or an ArrayList that spreads over several columns. The constructor runs
 * calculateMaxes once, so list values are padded to the same width for every hole; those widths
 * are not recomputed later. Static helpers say which field types each category offers, which
 * sub-fields a composite field stands for, and which fields exclude each other.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CD = Galmevo.CommonDesign;
using CDU = Galmevo.SPUground;
using EVLibrary = Galmevo.EVLibrary;
using Galmevo.WinForms;
using System.Diagnostics.CodeAnalysis;
using SPU = Galmevo.SPUground.Classes;
using QuateLio;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Entities;
using System.Text.RegularExpressions;

namespace Galmevo.SPUground.Exports.Text
{
    /// <summary>
    /// SPTextExporter is responsible for converting a SPUG design into the clipboard compatible format
    /// that can be used to exchange data between SPUG and other Galmevo programs.
    /// </summary>
    internal class SPTextExporter
    {

        /// <summary>
        /// Matches only non-empty strings made entirely of digits, dots, minus and plus signs, so
        /// "12.5" and "-3" match but "1e5", " 1" and "" do not; "1.2.3" and "--" also match because
        /// the class does not check the order of characters.
        /// </summary>
        static Regex isNumberRegex = new Regex("^[\\d.\\-+]+$");

        /// <summary>
        /// Extension without a leading dot; FILE_FILTER repeats it as a wildcard pattern, so the
        /// two have to be changed together.
        /// </summary>
        public const string FILE_EXT = "spx";
        public const string FILE_FILTER = "*.spx";

        #region Private variables

        /// <summary>
        /// The design whose holes are exported; set once by the constructor and read by Save and
        /// calculateMaxes.
        /// </summary>
        private SPU.SPUGBlast _Project = null;
        /// <summary>
        /// Largest number of initiation points found on any hole by calculateMaxes; each per-point
        /// list in fieldMap is padded to this length, and the interleaved EBS list to twice it, so
        /// every row has the same cell count.
        /// </summary>
        private int _MaxInitiationPoints = 0;
        /// <summary>
        /// Largest number of loading decks found on any hole; the per-deck lists are padded to this
        /// length and the combined deck list to four times it.
        /// </summary>
        private int _MaxDecks = 0;
        /// <summary>
        /// Converts a field type to its display name, which is the key looked up in the Hashtable
        /// built by fieldMap; a null display name marks a spacer column.
        /// </summary>
        private SPTextExporterFieldConverter _FieldConverter;

        #endregion

        #region Constructors

        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="project"></param>
        public SPTextExporter(SPU.SPUGBlast project)
        {
            // Created before anything else so that Save and writeItem can use it straight away.
            _FieldConverter = new SPTextExporterFieldConverter();
            // The project must be stored before calculateMaxes runs, because that method walks
            // _Project.Nodes; a null project makes that walk throw.
            _Project = project;
            // The maxima are taken once here, so holes added or loaded afterwards are not counted
            // when rows are padded.
            calculateMaxes();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Return the available fields for a category
        /// </summary>
        /// <param name="category">Catefory (see SPTextExporterFieldCategory)</param>
        /// <returns>Available fields</returns>
        public static SPTextExporterFieldType[] AvailableFields(int category)
        {
            // Filled by exactly one branch of the switch below and returned unchanged.
            SPTextExporterFieldType[] availableFields;
            
            // The category arrives as an int and is cast; any value that is not one of the listed
            // enum members reaches the default branch and yields an empty array.
            switch ((SPTextExporterFieldCategory)category)
            {
                case SPTextExporterFieldCategory.Identification:
                    // Identification offers just the hole ID and ring ID.
                    availableFields = new[] { SPTextExporterFieldType.ID, SPTextExporterFieldType.RingID };
                    break;

                // Coordinates, ToeCoordinates and HoleData are composite entries that fieldList
                // expands into several concrete fields.
                case SPTextExporterFieldCategory.HoleGeometry:
                    availableFields = new[]
                    {
                        SPTextExporterFieldType.Coordinates, 
                        SPTextExporterFieldType.ToeCoordinates, 
                        SPTextExporterFieldType.HoleType, 
                        SPTextExporterFieldType.MaterialType, 
                        SPTextExporterFieldType.Length,
                        SPTextExporterFieldType.HoleData
                    };
                    break;

                // Hole loading offers the same ID and RingID pair as Identification and
                // Electronic.
                case SPTextExporterFieldCategory.HoleLoading:
                    availableFields = new[] { SPTextExporterFieldType.ID, SPTextExporterFieldType.RingID };
                    break;

                // Each DesignDeckN entry is composite; fieldList turns it into the product,
                // length, quantity and weight fields for deck N.
                case SPTextExporterFieldCategory.HoleInfo:
                    availableFields = new[]
                    {
                        SPTextExporterFieldType.ID,
                        SPTextExporterFieldType.RingID,
                        SPTextExporterFieldType.Comment,
                        SPTextExporterFieldType.DesignDeck1, 
                        SPTextExporterFieldType.DesignDeck2, 
                        SPTextExporterFieldType.DesignDeck3, 
                        SPTextExporterFieldType.DesignDeck4, 
                        SPTextExporterFieldType.DesignDeck5, 
                        SPTextExporterFieldType.DesignDeck6, 
                        SPTextExporterFieldType.DesignDeck7, 
                        SPTextExporterFieldType.DesignDeck8,
                        SPTextExporterFieldType.DesignDeck9, 
                        SPTextExporterFieldType.DesignDeck10,
                        SPTextExporterFieldType.DesignDeck11, 
                        SPTextExporterFieldType.DesignDeck12
                    };
                    break;

                // Electronic offers the same ID and RingID pair as Identification.
                case SPTextExporterFieldCategory.Electronic:
                    availableFields = new[] { SPTextExporterFieldType.ID, SPTextExporterFieldType.RingID };
                    break;

                // EBSDetData is composite, and fieldList expands it to a list that also contains
                // EbsHoleTime and all twelve primer depths and delays, so those fields appear here
                // both alone and inside the composite.
                case SPTextExporterFieldCategory.Initiation:
                    availableFields = new[]
                    {
                        SPTextExporterFieldType.ID, 
                        SPTextExporterFieldType.EBSDetData, 
                        SPTextExporterFieldType.EbsHoleTime,
                        SPTextExporterFieldType.Primer1Depth, 
                        SPTextExporterFieldType.Primer2Depth, 
                        SPTextExporterFieldType.Primer3Depth,
                        SPTextExporterFieldType.Primer4Depth, 
                        SPTextExporterFieldType.Primer5Depth, 
                        SPTextExporterFieldType.Primer6Depth,
                        SPTextExporterFieldType.Primer7Depth, 
                        SPTextExporterFieldType.Primer8Depth, 
                        SPTextExporterFieldType.Primer9Depth,
                        SPTextExporterFieldType.Primer10Depth, 
                        SPTextExporterFieldType.Primer11Depth, 
                        SPTextExporterFieldType.Primer12Depth,
                        SPTextExporterFieldType.Delay1, 
                        SPTextExporterFieldType.Delay2, 
                        SPTextExporterFieldType.Delay3,
                        SPTextExporterFieldType.Delay4, 
                        SPTextExporterFieldType.Delay5, 
                        SPTextExporterFieldType.Delay6,
                        SPTextExporterFieldType.Delay7, 
                        SPTextExporterFieldType.Delay8,
                        SPTextExporterFieldType.Delay9, 
                        SPTextExporterFieldType.Delay10, 
                        SPTextExporterFieldType.Delay11,
                        SPTextExporterFieldType.Delay12
                    };
                    break;
                // Unknown categories yield an empty array rather than null, so callers can
                // enumerate the result without a check.
                default:
                    availableFields = new SPTextExporterFieldType[0];
                    break;
            }
            return availableFields;
        }

        /// <summary>
        /// Returns a list of field mappings to header text, earlier versions of
        /// SPUG included pointless mappings so we must include it here.
        /// </summary>
        /// <returns></returns>
        public static Hashtable headerMap()
        {
            // Each key is a fixed bracketed token and each value is the same token built from the
            // localized resource string; the values are exactly the placeholders
            // replaceHeaderValues searches for, so a template written with the fixed tokens can be
            // mapped to the localized ones first. A new table is built on every call.
            return new Hashtable
            {
                {"[Title]", "[" + Properties.strResources.stExportTitle + "]"},
                {"[Description]", "[" + Properties.strResources.stExportDescription + "]"},
                {"[Date]", "[" + Properties.strResources.stExportDate + "]"},
                {"[Author]", "[" + Properties.strResources.stExportAuthor + "]"}
            };
        }

        /// <summary>
        /// Returns the list of fields convered by the passed in field type
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static SPTextExporterFieldType[] fieldList(SPTextExporterFieldType field)
        {
            // Composite field types return the concrete fields they stand for; every other type
            // falls through to an empty array, which lets a caller tell a composite from a plain
            // field by the length of the result.
            switch (field)
            {
                // Coordinates stands for the collar X, Y and Z columns.
                case SPTextExporterFieldType.Coordinates:
                    return new SPTextExporterFieldType[] { SPTextExporterFieldType.X, SPTextExporterFieldType.Y, SPTextExporterFieldType.Z };
                // ToeCoordinates stands for the toe point X, Y and Z columns.
                case SPTextExporterFieldType.ToeCoordinates:
                    return new SPTextExporterFieldType[] { SPTextExporterFieldType.ToeX, SPTextExporterFieldType.ToeY, SPTextExporterFieldType.ToeZ };
                case SPTextExporterFieldType.HoleData:
                    // HoleData bundles ten fields, including ID, RingID, Length, HoleType and
                    // MaterialType that HoleGeometry also offers on their own.
                    return new SPTextExporterFieldType[] { SPTextExporterFieldType.ID,SPTextExporterFieldType.RingID,SPTextExporterFieldType.Length, SPTextExporterFieldType.Angle,
                                    SPTextExporterFieldType.Diameter, SPTextExporterFieldType.Bearing, SPTextExporterFieldType.HoleWeight, SPTextExporterFieldType.Layer, 
                                    SPTextExporterFieldType.HoleType, SPTextExporterFieldType.MaterialType};
                                    
                // EBSDetData bundles Depth, Delay and Serial, EbsHoleTime and the twelve
                // primer-depth and delay pairs.
                case SPTextExporterFieldType.EBSDetData:
                    return new SPTextExporterFieldType[] { SPTextExporterFieldType.Depth, SPTextExporterFieldType.Delay, SPTextExporterFieldType.Serial,
                                    SPTextExporterFieldType.EbsHoleTime,
                                    SPTextExporterFieldType.Primer1Depth, SPTextExporterFieldType.Primer2Depth, SPTextExporterFieldType.Primer3Depth,
                                    SPTextExporterFieldType.Primer4Depth, SPTextExporterFieldType.Primer5Depth, SPTextExporterFieldType.Primer6Depth,
                                    SPTextExporterFieldType.Primer7Depth, SPTextExporterFieldType.Primer8Depth, SPTextExporterFieldType.Primer9Depth,
                                    SPTextExporterFieldType.Primer10Depth, SPTextExporterFieldType.Primer11Depth, SPTextExporterFieldType.Primer12Depth,
                                    SPTextExporterFieldType.Delay1, SPTextExporterFieldType.Delay2, SPTextExporterFieldType.Delay3,
                                    SPTextExporterFieldType.Delay4, SPTextExporterFieldType.Delay5, SPTextExporterFieldType.Delay6,
                                    SPTextExporterFieldType.Delay7, SPTextExporterFieldType.Delay8, SPTextExporterFieldType.Delay9,
                                    SPTextExporterFieldType.Delay10, SPTextExporterFieldType.Delay11, SPTextExporterFieldType.Delay12
                                    };
                // Every DesignDeckN case returns the Product, Length, Qty and Weight fields
                // carrying the same number N; cases 2 to 12 below repeat this pattern.
                case SPTextExporterFieldType.DesignDeck1:
                    return new SPTextExporterFieldType[] { SPTextExporterFieldType.DesignDeckProduct1, SPTextExporterFieldType.DesignDeckLength1, SPTextExporterFieldType.DesignDeckQty1, SPTextExporterFieldType.DesignDeckWeight1 };
                case SPTextExporterFieldType.DesignDeck2:
                    return new SPTextExporterFieldType[] { SPTextExporterFieldType.DesignDeckProduct2, SPTextExporterFieldType.DesignDeckLength2, SPTextExporterFieldType.DesignDeckQty2, SPTextExporterFieldType.DesignDeckWeight2 };
                case SPTextExporterFieldType.DesignDeck3:
                    return new SPTextExporterFieldType[] { SPTextExporterFieldType.DesignDeckProduct3, SPTextExporterFieldType.DesignDeckLength3, SPTextExporterFieldType.DesignDeckQty3, SPTextExporterFieldType.DesignDeckWeight3 };
                case SPTextExporterFieldType.DesignDeck4:
                    return new SPTextExporterFieldType[] { SPTextExporterFieldType.DesignDeckProduct4, SPTextExporterFieldType.DesignDeckLength4, SPTextExporterFieldType.DesignDeckQty4, SPTextExporterFieldType.DesignDeckWeight4 };
                case SPTextExporterFieldType.DesignDeck5:
                    return new SPTextExporterFieldType[] { SPTextExporterFieldType.DesignDeckProduct5, SPTextExporterFieldType.DesignDeckLength5, SPTextExporterFieldType.DesignDeckQty5, SPTextExporterFieldType.DesignDeckWeight5 };
                case SPTextExporterFieldType.DesignDeck6:
                    return new SPTextExporterFieldType[] { SPTextExporterFieldType.DesignDeckProduct6, SPTextExporterFieldType.DesignDeckLength6, SPTextExporterFieldType.DesignDeckQty6, SPTextExporterFieldType.DesignDeckWeight6 };
                case SPTextExporterFieldType.DesignDeck7:
                    return new SPTextExporterFieldType[] { SPTextExporterFieldType.DesignDeckProduct7, SPTextExporterFieldType.DesignDeckLength7, SPTextExporterFieldType.DesignDeckQty7, SPTextExporterFieldType.DesignDeckWeight7 };
                case SPTextExporterFieldType.DesignDeck8:
                    return new SPTextExporterFieldType[] { SPTextExporterFieldType.DesignDeckProduct8, SPTextExporterFieldType.DesignDeckLength8, SPTextExporterFieldType.DesignDeckQty8, SPTextExporterFieldType.DesignDeckWeight8 };
                case SPTextExporterFieldType.DesignDeck9:
                    return new SPTextExporterFieldType[] { SPTextExporterFieldType.DesignDeckProduct9, SPTextExporterFieldType.DesignDeckLength9, SPTextExporterFieldType.DesignDeckQty9, SPTextExporterFieldType.DesignDeckWeight9 };
                case SPTextExporterFieldType.DesignDeck10:
                    return new SPTextExporterFieldType[] { SPTextExporterFieldType.DesignDeckProduct10, SPTextExporterFieldType.DesignDeckLength10, SPTextExporterFieldType.DesignDeckQty10, SPTextExporterFieldType.DesignDeckWeight10 };
                case SPTextExporterFieldType.DesignDeck11:
                    return new SPTextExporterFieldType[] { SPTextExporterFieldType.DesignDeckProduct11, SPTextExporterFieldType.DesignDeckLength11, SPTextExporterFieldType.DesignDeckQty11, SPTextExporterFieldType.DesignDeckWeight11 };
                case SPTextExporterFieldType.DesignDeck12:
                    return new SPTextExporterFieldType[] { SPTextExporterFieldType.DesignDeckProduct12, SPTextExporterFieldType.DesignDeckLength12, SPTextExporterFieldType.DesignDeckQty12, SPTextExporterFieldType.DesignDeckWeight12 };
            }
            // Reached by every non-composite field type.
            return new SPTextExporterFieldType[0];
        }

        /// <summary>
        /// Returns a list of excluded fields for the passed in field type
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static SPTextExporterFieldType[] excludeFields(SPTextExporterFieldType field)
        {
            // EbsInitiationPoints and the Depth, Delay and Serial trio exclude each other, and
            // each side lists the other: EbsInitiationPoints gives {Depth, Delay, Serial}, while
            // Delay gives {EbsInitiationPoints}.
            if (field == SPTextExporterFieldType.EbsInitiationPoints)
            {
                return new SPTextExporterFieldType[] { SPTextExporterFieldType.Depth, SPTextExporterFieldType.Delay, SPTextExporterFieldType.Serial };
            }
            // Any one of the three detonator fields excludes the interleaved EBS list.
            if (field == SPTextExporterFieldType.Depth ||
                field == SPTextExporterFieldType.Delay ||
                field == SPTextExporterFieldType.Serial)
            {
                return new SPTextExporterFieldType[] { SPTextExporterFieldType.EbsInitiationPoints };
            }
            // All other fields exclude nothing.
            return new SPTextExporterFieldType[0];
        }


        /// <summary>
        /// Exports the design
        /// </summary>
        /// <param name="format">The format settings to export is to be created with</param>
        /// <param name="exportAll">True to include all holes indepentedently of their selection state</param>
        /// <param name="includeHeaders">Whether to include headers or not</param>
        /// <returns>The representation of the design in a csv text string ready to save to a file</returns>
        public string Save(SPTextExporterFormat format, bool exportAll, bool includeHeaders)
        {
            // The check is on the global blast context, not on _Project; the header values below
            // come from that context, so an export with no open project stops here with a
            // localized message.
            if (CD.BlastContext.Context == null)
            {
                throw new Exception(Properties.strResources.stExportNoProjectOpen);
            }

            // The whole export is built in memory and returned as one string.
            var sb = new StringBuilder();

            // The header block has two parts: the free-text header from the format, then one row
            // of column names.
            if (includeHeaders)
            {

                // Placeholders in the format's header template are replaced with the current
                // file's title, description, author and today's date.
                var header = replaceHeaderValues(format.header,CD.BlastContext.Context.FileHeader);
                sb.Append(header);
                // A line break is added only when the header is non-empty and does not already end
                // in "\n": "Site A" gets one, "Site A\n" does not, and an empty header adds no
                // blank line.
                if (header != String.Empty && !header.EndsWith("\n"))
                {
                    sb.AppendLine();
                }
                // Each column name is the field's display name, or the enum name when the display
                // name is null, so spacer columns get a name here but an empty cell in data rows.
                // A list-valued field gets one name here but spreads over several cells in each
                // data row.
                var columnHeaders = string.Join(format.delimiter, format.fields.Select(x => quotedIfNecessary(_FieldConverter.Display(x) ?? x.ToString(), format)));
                sb.AppendLine(columnHeaders);
            }

            // Only SPUGHole instances are exported; with exportAll false a hole must also be
            // Selected to be kept.
            var selectedHoles = _Project.Holes().OfType<SPUGHole>().Where(x => exportAll ? true : x.Selected).ToList();

            // The order of rows comes from SPUGHole.HoleIDComparisonEx; List.Sort is not stable,
            // so holes that compare equal may come out in any order.
            selectedHoles.Sort(SPUGHole.HoleIDComparisonEx);

            // Each kept hole becomes exactly one line of the output.
            foreach (BaseHole hole in selectedHoles)
            {
                writeItem(sb, hole, format);
            }
            
            // With no holes kept, the result holds only the header block, or is empty when
            // includeHeaders is false.
            return sb.ToString();
        }

        /// <summary>
        /// Replace dynamic values in the header with the values from the current file
        /// </summary>
        private string replaceHeaderValues(string template, IFileHeader headers)
        {
            // Replacements run in the order title, description, author, date, so a title that
            // itself contains the localized date placeholder also gets the date. The date uses the
            // short date pattern of the current culture at export time, and a null header value
            // removes its placeholder, because String.Replace treats a null replacement as empty.
            return template
                .Replace("[" + Properties.strResources.stExportTitle + "]", headers.Title)
                .Replace("[" + Properties.strResources.stExportDescription + "]", headers.Description)
                .Replace("[" + Properties.strResources.stExportAuthor + "]", headers.Author)
                .Replace("[" + Properties.strResources.stExportDate + "]", DateTime.Now.ToShortDateString());
        }

        /// <summary>
        /// Pad the given ArrayList with the given string
        /// </summary>
        private ArrayList setArrayLength(ArrayList a, int len, string pad)
        {
            while (a.Count < len) a.Add(pad);
            // The list is padded in place and the same instance is returned; it is never
            // shortened, so ["1.000"] with len 3 becomes ["1.000", "", ""], while a list already
            // longer than len stays as it is.
            return a;
        }

        /// <summary>
        /// Return a list of field data for the given hole
        /// </summary>
        private Hashtable fieldMap(BaseHole hole)
        {
            // Coordinates use four decimals ("F4") and the list-valued distances use three ("F3");
            // the remaining formats are looked up by key from UIEditControlsMgr, so their
            // precision follows that class. Hole time is always written with one decimal, and the
            // numbered delay and primer-depth values are formatted from the raw init point values
            // without a unit conversion.
            string stringFormatChange = "F4";
            string decimalAngle = UIEditControlsMgr.DecimalFormatStr("BEARING");
            string stringFormatDistance = "F3";
            string decimalWeight = UIEditControlsMgr.DecimalFormatStr("DECK_WEIGHT");
            string decimalDelay = UIEditControlsMgr.DecimalFormatStr("DELAY_TIME");
            string decimalDepth = UIEditControlsMgr.DecimalFormatStr("DEPTH");

            // deckIndex counts from the end of Decks: with three decks, index 0 reads Decks[2] and
            // index 2 reads Decks[0]. An index at or past NumDecks, or a deck with no explosive,
            // gives an empty name.
            string explosiveName(HoleLoading loading, int deckIndex)
            {
                if (deckIndex >= loading.NumDecks) return "";
                return loading.Decks[loading.Decks.Count - deckIndex - 1].Explosive?.Name ?? "";
            }

            // Missing decks give 0, so after conversion and formatting they export as a zero
            // length such as "0.000", not as an empty cell.
            double validDeckLength(HoleLoading loading, int deckIndex)
            {
                if (deckIndex >= loading.NumDecks) return 0d;
                return loading.Decks[loading.Decks.Count - deckIndex - 1].Length;
            }

            // Uses the same reversed indexing; a missing deck gives the text "0", and NItems is
            // written as is, without unit conversion or a format string.
            string deckQty(HoleLoading loading, int deckIndex)
            {
                if (deckIndex >= loading.NumDecks) return 0d.ToString();
                return loading.Decks[loading.Decks.Count - deckIndex - 1].NItems.ToString();
            }

            // Missing decks give a zero weight, which is then converted and formatted like a real
            // one.
            double validDeckWeight(HoleLoading loading, int deckIndex)
            {
                if (deckIndex >= loading.NumDecks) return 0d;
                return loading.Decks[loading.Decks.Count - deckIndex - 1].Weight;
            }

            // Keys are "X", "Y", "Z", "ID" and localized resource strings, and they must equal
            // what _FieldConverter.Display returns, or writeItem finds nothing. The initializer
            // and the later Add calls both use Hashtable.Add, so two equal keys throw an
            // ArgumentException. Z values are multiplied by UnitsMgr.ZDirection before conversion.
            // HoleType is exported one-based (0 becomes "1"). A temperature of exactly -300 and a
            // negative ProgramTime give empty cells. Depth to water is Length minus AmtWater, and
            // the wet flag is written as "True" or "False". DelayN and PrimerDepthN read
            // InitPoints[N-1] in stored order and are empty when NumInitPoints is N-1 or less.
            var fieldMap = new Hashtable
            {
                {"X", UnitsMgr.Convert(hole.Coords.X, UnitType.Distance).ToString(stringFormatChange)},
                {"Y", UnitsMgr.Convert(hole.Coords.Y, UnitType.Distance).ToString(stringFormatChange) },
                {"Z", UnitsMgr.Convert(hole.Coords.Z * UnitsMgr.ZDirection, UnitType.Distance).ToString(stringFormatChange)},
                {Properties.strResources.stExportToeX, UnitsMgr.Convert(hole.ToePt.X, UnitType.Distance).ToString(stringFormatChange)},
                {Properties.strResources.stExportToeY, UnitsMgr.Convert(hole.ToePt.Y, UnitType.Distance).ToString(stringFormatChange)},
                {Properties.strResources.stExportToeZ, UnitsMgr.Convert(hole.ToePt.Z * UnitsMgr.ZDirection, UnitType.Distance).ToString(stringFormatChange)},
                {"ID", hole.HoleID},
                {Properties.strResources.stExportRingID, (hole as SPUGHole)?.Ring?.ID ?? ""},
                {Properties.strResources.stExportLength, UnitsMgr.Convert(hole.Length, UnitType.Distance).ToString(decimalDepth)},
                {Properties.strResources.stExportAngle, UnitsMgr.Convert(hole.Angle, UnitType.Angle).ToString(UIEditControlsMgr.DecimalFormatStr("HOLE_ANGLE"))},
                {
                    Properties.strResources.stExportDiameter,
                    UnitsMgr.Convert(hole.Diameter, UnitType.Diameter).ToString(UIEditControlsMgr.DecimalFormatStr("DIAMETER"))
                },
                {Properties.strResources.stExportBearing, UnitsMgr.Convert(hole.Bearing, UnitType.Bearing).ToString(decimalAngle)},
                {
                    Properties.strResources.stExportHoleWeight,
                    UnitsMgr.Convert(hole.ExplWeight, UnitType.Weight).ToString(decimalWeight)
                },
                {
                    Properties.strResources.stExportHoleTime,
                    hole.FirstFiringTime.ToString("F1")
                },
                {Properties.strResources.stExportLayer, hole.Layer.Name},
                {
                    Properties.strResources.stExportHorizontalAngle,
                    UnitsMgr.Convert(hole.HorizontalAngle, UnitType.Angle).ToString(decimalAngle)
                },
                {
                    Properties.strResources.stExportVerticalAngle,
                    UnitsMgr.Convert(hole.VerticalAngle, UnitType.Angle).ToString(decimalAngle)
                },
                {
                    Properties.strResources.stExportWetDry,
                    (hole.WetState == WetStateType.WetHole).ToString()
                },
                {
                    Properties.strResources.stExportDepthToWater,
                    UnitsMgr.Convert(hole.Length - hole.AmtWater, UnitType.Distance).ToString(decimalDepth)
                },
                {
                    Properties.strResources.stExportAmountOfWater,
                    UnitsMgr.Convert(hole.AmtWater, UnitType.Distance).ToString(decimalDepth)
                },
                {
                    Properties.strResources.stExportWetSides,
                    UnitsMgr.Convert(hole.WetSides, UnitType.Distance).ToString(decimalDepth)
                },
                {Properties.strResources.stExportHoleType, (hole.HoleType + 1).ToString()},
                {Properties.strResources.stExportMaterialType, hole.MaterialType.ToString()},
                {
                    Properties.strResources.stExportTemperature, hole.Temperature==-300d?"": UnitsMgr.Convert(hole.Temperature, UnitType.Temperature).ToString(UIEditControlsMgr.DecimalFormatStr("TEMPERATURE"))
                },
                {Properties.strResources.stExportComment, hole.Comment},
                {Properties.strResources.stExportEbsHoleTime, hole.ProgramTime < 0 ? String.Empty : hole.ProgramTime.ToString() },
                {
                    Properties.strResources.stExportDelay1,
                    hole.Loading.NumInitPoints > 0 ? hole.Loading.InitPoints[0].ProgramTime.ToString(decimalDelay) : String.Empty
                },
                {
                    Properties.strResources.stExportDelay2,
                    hole.Loading.NumInitPoints > 1 ? hole.Loading.InitPoints[1].ProgramTime.ToString(decimalDelay) : String.Empty
                },
                {
                    Properties.strResources.stExportDelay3,
                    hole.Loading.NumInitPoints > 2 ? hole.Loading.InitPoints[2].ProgramTime.ToString(decimalDelay) : String.Empty
                },
                {
                    Properties.strResources.stExportDelay4,
                    hole.Loading.NumInitPoints > 3 ? hole.Loading.InitPoints[3].ProgramTime.ToString(decimalDelay) : String.Empty
                },
                {
                    Properties.strResources.stExportDelay5,
                    hole.Loading.NumInitPoints > 4 ? hole.Loading.InitPoints[4].ProgramTime.ToString(decimalDelay) : String.Empty
                },
                {
                    Properties.strResources.stExportDelay6,
                    hole.Loading.NumInitPoints > 5 ? hole.Loading.InitPoints[5].ProgramTime.ToString(decimalDelay) : String.Empty
                },
                {
                    Properties.strResources.stExportDelay7,
                    hole.Loading.NumInitPoints > 6 ? hole.Loading.InitPoints[6].ProgramTime.ToString(decimalDelay) : String.Empty
                },
                {
                    Properties.strResources.stExportDelay8,
                    hole.Loading.NumInitPoints > 7  ? hole.Loading.InitPoints[7].ProgramTime.ToString(decimalDelay) : String.Empty
                },
                {
                    Properties.strResources.stExportDelay9,
                    hole.Loading.NumInitPoints > 8 ? hole.Loading.InitPoints[8].ProgramTime.ToString(decimalDelay) : String.Empty
                },
                {
                    Properties.strResources.stExportDelay10,
                    hole.Loading.NumInitPoints > 9 ? hole.Loading.InitPoints[9].ProgramTime.ToString(decimalDelay) : String.Empty
                },
                {
                    Properties.strResources.stExportDelay11,
                    hole.Loading.NumInitPoints > 10 ? hole.Loading.InitPoints[10].ProgramTime.ToString(decimalDelay) : String.Empty
                },
                {
                    Properties.strResources.stExportDelay12,
                    hole.Loading.NumInitPoints > 11 ? hole.Loading.InitPoints[11].ProgramTime.ToString(decimalDelay) : String.Empty
                },
                {
                    Properties.strResources.stExportPrimerDepth1,
                    hole.Loading.NumInitPoints > 0 ? hole.Loading.InitPoints[0].Depth.ToString(decimalDepth) : String.Empty
                },
                {
                    Properties.strResources.stExportPrimerDepth2,
                    hole.Loading.NumInitPoints > 1 ? hole.Loading.InitPoints[1].Depth.ToString(decimalDepth) : String.Empty
                },
                {
                    Properties.strResources.stExportPrimerDepth3,
                    hole.Loading.NumInitPoints > 2 ? hole.Loading.InitPoints[2].Depth.ToString(decimalDepth) : String.Empty
                },
                {
                    Properties.strResources.stExportPrimerDepth4,
                    hole.Loading.NumInitPoints > 3 ? hole.Loading.InitPoints[3].Depth.ToString(decimalDepth) : String.Empty
                },
                {
                    Properties.strResources.stExportPrimerDepth5,
                    hole.Loading.NumInitPoints > 4 ? hole.Loading.InitPoints[4].Depth.ToString(decimalDepth) : String.Empty
                },
                {
                    Properties.strResources.stExportPrimerDepth6,
                    hole.Loading.NumInitPoints > 5 ? hole.Loading.InitPoints[5].Depth.ToString(decimalDepth) : String.Empty
                },
                {
                    Properties.strResources.stExportPrimerDepth7,
                    hole.Loading.NumInitPoints > 6 ? hole.Loading.InitPoints[6].Depth.ToString(decimalDepth) : String.Empty
                },
                {
                    Properties.strResources.stExportPrimerDepth8,
                    hole.Loading.NumInitPoints > 7 ? hole.Loading.InitPoints[7].Depth.ToString(decimalDepth) : String.Empty
                },
                {
                    Properties.strResources.stExportPrimerDepth9,
                    hole.Loading.NumInitPoints > 8 ? hole.Loading.InitPoints[8].Depth.ToString(decimalDepth) : String.Empty
                },
                {
                    Properties.strResources.stExportPrimerDepth10,
                    hole.Loading.NumInitPoints > 9 ? hole.Loading.InitPoints[9].Depth.ToString(decimalDepth) : String.Empty
                },
                {
                    Properties.strResources.stExportPrimerDepth11,
                    hole.Loading.NumInitPoints > 10 ? hole.Loading.InitPoints[10].Depth.ToString(decimalDepth) : String.Empty
                },
                {
                    Properties.strResources.stExportPrimerDepth12,
                    hole.Loading.NumInitPoints > 11 ? hole.Loading.InitPoints[11].Depth.ToString(decimalDepth) : String.Empty
                },
            };
            // detonator stuff
            var detDepth = new ArrayList();
            // These lists become multi-cell fields: one cell per initiation point, padded to
            // _MaxInitiationPoints.
            var detHeight = new ArrayList();
            var detDelay = new ArrayList();
            var detSerial = new ArrayList();
            var ebsInitPoints = new ArrayList();
            // The loop runs from the last initiation point to the first, so these lists are in
            // reverse stored order, unlike the numbered Delay and PrimerDepth fields; points A
            // then B become cells B, A.
            for (int is1 = hole.Loading.InitPoints.Count - 1; is1 >= 0; is1--)
            {
                var ip = hole.Loading.InitPoints[is1];
                // Depth is converted as DistanceDecimal and always written with three decimals.
                detDepth.Add(UnitsMgr.Convert(ip.Depth, UnitType.DistanceDecimal).ToString(stringFormatDistance));
                // Height is measured up from the toe: a 12-unit hole with a point at depth 10
                // gives 2 before conversion.
                detHeight.Add(UnitsMgr.Convert(hole.Length - ip.Depth, UnitType.DistanceDecimal).ToString(stringFormatDistance));
                detDelay.Add(ip.ProgramTime.ToString(decimalDelay));
                // Serials are written as uppercase hexadecimal, so an IkonID of 255 becomes "FF".
                detSerial.Add(ip.IkonID.ToString("X"));
                // Depth and delay are interleaved, two entries per point, which is why this list
                // is padded to twice the maximum below.
                ebsInitPoints.Add(UnitsMgr.Convert(ip.Depth, UnitType.DistanceDecimal).ToString(stringFormatDistance));
                ebsInitPoints.Add(ip.ProgramTime.ToString(decimalDelay));
            }
            // Padding with empty strings gives every hole the same number of cells for these
            // fields, as long as no hole has more points than were counted at construction.
            fieldMap.Add(Properties.strResources.stExportDetDepth, setArrayLength(detDepth, _MaxInitiationPoints, String.Empty));
            fieldMap.Add(Properties.strResources.stExportDetHeight, setArrayLength(detHeight, _MaxInitiationPoints, String.Empty));
            fieldMap.Add(Properties.strResources.stExportDetDelay, setArrayLength(detDelay, _MaxInitiationPoints, String.Empty));
            fieldMap.Add(Properties.strResources.stExportDetSerial, setArrayLength(detSerial, _MaxInitiationPoints, String.Empty));
            // Twice the maximum because every initiation point contributed a depth and a delay.
            fieldMap.Add(Properties.strResources.stExportEBSInitiationPoints, setArrayLength(ebsInitPoints, 2 * _MaxInitiationPoints, ""));
            // loading decks stuff
            var deckLength = new ArrayList();
            var deckWeight = new ArrayList();
            var deckMaterial = new ArrayList();

            var deckData = new ArrayList();
            // Decks are also walked last to first, which matches the index-from-the-end rule of
            // the local helpers above.
            for (int i2 = hole.Loading.Decks.Count - 1; i2 >= 0; i2--)
            {
                var deck = hole.Loading.Decks[i2];
                deckLength.Add(UnitsMgr.Convert(deck.Length, UnitType.Distance).ToString(stringFormatDistance));
                // Weight here uses "F3", while the same weight in deckData uses the configured
                // deck weight format.
                deckWeight.Add(UnitsMgr.Convert(deck.Weight, UnitType.Weight).ToString(stringFormatDistance));
                // A deck with no explosive gives an empty name, as in explosiveName above.
                deckMaterial.Add(deck.Explosive?.Name ?? "");
                // deckData holds four entries per deck in the order length, weight, deck start,
                // explosive name, matching the padding to _MaxDecks * 4 below.
                deckData.Add(UnitsMgr.Convert(deck.Length, UnitType.Distance).ToString(stringFormatDistance));
                deckData.Add(UnitsMgr.Convert(deck.Weight, UnitType.Weight).ToString(decimalWeight));
                deckData.Add(UnitsMgr.Convert(deck.DeckStart, UnitType.Distance).ToString(stringFormatDistance));
                deckData.Add(deck.Explosive?.Name ?? "");
            }
            // Padded to the widest hole so columns line up across rows.
            fieldMap.Add(Properties.strResources.stExportDeckLength, setArrayLength(deckLength, _MaxDecks, String.Empty));
            fieldMap.Add(Properties.strResources.stExportDeckWeight, setArrayLength(deckWeight, _MaxDecks, String.Empty));
            fieldMap.Add(Properties.strResources.stExportDeckContents, setArrayLength(deckMaterial, _MaxDecks, String.Empty));
            // Four cells per deck, so a design whose widest hole has 3 decks gives 12 cells for
            // this field on every row.
            fieldMap.Add(Properties.strResources.stExportDecks, setArrayLength(deckData, _MaxDecks * 4, String.Empty));

            // DipLength is nullable; while it is null, backfill and redrill are also left empty,
            // even though they are read from separate properties.
            if (hole.DipLength == null)
            {
                fieldMap.Add(Properties.strResources.stExportDipLength, string.Empty);
                fieldMap.Add(Properties.strResources.stExportBackfill, string.Empty);
                fieldMap.Add(Properties.strResources.stExportRedrill, string.Empty);
            }
            else
            {
                // .Value is safe to read here because the null case was handled above.
                fieldMap.Add(Properties.strResources.stExportDipLength, UnitsMgr.Convert(hole.DipLength.Value, UnitType.Distance).ToString(stringFormatDistance));
                fieldMap.Add(Properties.strResources.stExportBackfill, UnitsMgr.Convert(hole.Backfill, UnitType.Distance).ToString(stringFormatDistance));
                fieldMap.Add(Properties.strResources.stExportRedrill, UnitsMgr.Convert(hole.Redrill, UnitType.Distance).ToString(stringFormatDistance));
            }

            // Twelve product slots are always filled, whatever _MaxDecks is; slot 1 is the last
            // deck in Decks, and slots past the hole's deck count are empty.
            fieldMap.Add(Properties.strResources.stExportDeckProduct1, explosiveName(hole.Loading, 0));
            fieldMap.Add(Properties.strResources.stExportDeckProduct2, explosiveName(hole.Loading, 1));
            fieldMap.Add(Properties.strResources.stExportDeckProduct3, explosiveName(hole.Loading, 2));
            fieldMap.Add(Properties.strResources.stExportDeckProduct4, explosiveName(hole.Loading, 3));
            fieldMap.Add(Properties.strResources.stExportDeckProduct5, explosiveName(hole.Loading, 4));
            fieldMap.Add(Properties.strResources.stExportDeckProduct6, explosiveName(hole.Loading, 5));
            fieldMap.Add(Properties.strResources.stExportDeckProduct7, explosiveName(hole.Loading, 6));
            fieldMap.Add(Properties.strResources.stExportDeckProduct8, explosiveName(hole.Loading, 7));
            fieldMap.Add(Properties.strResources.stExportDeckProduct9, explosiveName(hole.Loading, 8));
            fieldMap.Add(Properties.strResources.stExportDeckProduct10, explosiveName(hole.Loading, 9));
            fieldMap.Add(Properties.strResources.stExportDeckProduct11, explosiveName(hole.Loading, 10));
            fieldMap.Add(Properties.strResources.stExportDeckProduct12, explosiveName(hole.Loading, 11));

            // Deck lengths use "F3" after conversion; decks past the hole's count export as zero.
            fieldMap.Add(Properties.strResources.stExportDeckLength1, UnitsMgr.Convert(validDeckLength(hole.Loading, 0), UnitType.Distance).ToString(stringFormatDistance));
            fieldMap.Add(Properties.strResources.stExportDeckLength2, UnitsMgr.Convert(validDeckLength(hole.Loading, 1), UnitType.Distance).ToString(stringFormatDistance));
            fieldMap.Add(Properties.strResources.stExportDeckLength3, UnitsMgr.Convert(validDeckLength(hole.Loading, 2), UnitType.Distance).ToString(stringFormatDistance));
            fieldMap.Add(Properties.strResources.stExportDeckLength4, UnitsMgr.Convert(validDeckLength(hole.Loading, 3), UnitType.Distance).ToString(stringFormatDistance));
            fieldMap.Add(Properties.strResources.stExportDeckLength5, UnitsMgr.Convert(validDeckLength(hole.Loading, 4), UnitType.Distance).ToString(stringFormatDistance));
            fieldMap.Add(Properties.strResources.stExportDeckLength6, UnitsMgr.Convert(validDeckLength(hole.Loading, 5), UnitType.Distance).ToString(stringFormatDistance));
            fieldMap.Add(Properties.strResources.stExportDeckLength7, UnitsMgr.Convert(validDeckLength(hole.Loading, 6), UnitType.Distance).ToString(stringFormatDistance));
            fieldMap.Add(Properties.strResources.stExportDeckLength8, UnitsMgr.Convert(validDeckLength(hole.Loading, 7), UnitType.Distance).ToString(stringFormatDistance));
            fieldMap.Add(Properties.strResources.stExportDeckLength9, UnitsMgr.Convert(validDeckLength(hole.Loading, 8), UnitType.Distance).ToString(stringFormatDistance));
            fieldMap.Add(Properties.strResources.stExportDeckLength10, UnitsMgr.Convert(validDeckLength(hole.Loading, 9), UnitType.Distance).ToString(stringFormatDistance));
            fieldMap.Add(Properties.strResources.stExportDeckLength11, UnitsMgr.Convert(validDeckLength(hole.Loading, 10), UnitType.Distance).ToString(stringFormatDistance));
            fieldMap.Add(Properties.strResources.stExportDeckLength12, UnitsMgr.Convert(validDeckLength(hole.Loading, 11), UnitType.Distance).ToString(stringFormatDistance));

            // Quantities are raw item counts with no unit conversion; decks past the hole's count
            // export as "0".
            fieldMap.Add(Properties.strResources.stExportDeckQty1, deckQty(hole.Loading, 0));
            fieldMap.Add(Properties.strResources.stExportDeckQty2, deckQty(hole.Loading, 1));
            fieldMap.Add(Properties.strResources.stExportDeckQty3, deckQty(hole.Loading, 2));
            fieldMap.Add(Properties.strResources.stExportDeckQty4, deckQty(hole.Loading, 3));
            fieldMap.Add(Properties.strResources.stExportDeckQty5, deckQty(hole.Loading, 4));
            fieldMap.Add(Properties.strResources.stExportDeckQty6, deckQty(hole.Loading, 5));
            fieldMap.Add(Properties.strResources.stExportDeckQty7, deckQty(hole.Loading, 6));
            fieldMap.Add(Properties.strResources.stExportDeckQty8, deckQty(hole.Loading, 7));
            fieldMap.Add(Properties.strResources.stExportDeckQty9, deckQty(hole.Loading, 8));
            fieldMap.Add(Properties.strResources.stExportDeckQty10, deckQty(hole.Loading, 9));
            fieldMap.Add(Properties.strResources.stExportDeckQty11, deckQty(hole.Loading, 10));
            fieldMap.Add(Properties.strResources.stExportDeckQty12, deckQty(hole.Loading, 11));

            // Deck weights use the configured deck weight format; decks past the hole's count
            // export as a formatted zero.
            fieldMap.Add(Properties.strResources.stExportDeckWeight1, UnitsMgr.Convert(validDeckWeight(hole.Loading, 0), UnitType.Weight).ToString(decimalWeight));
            fieldMap.Add(Properties.strResources.stExportDeckWeight2, UnitsMgr.Convert(validDeckWeight(hole.Loading, 1), UnitType.Weight).ToString(decimalWeight));
            fieldMap.Add(Properties.strResources.stExportDeckWeight3, UnitsMgr.Convert(validDeckWeight(hole.Loading, 2), UnitType.Weight).ToString(decimalWeight));
            fieldMap.Add(Properties.strResources.stExportDeckWeight4, UnitsMgr.Convert(validDeckWeight(hole.Loading, 3), UnitType.Weight).ToString(decimalWeight));
            fieldMap.Add(Properties.strResources.stExportDeckWeight5, UnitsMgr.Convert(validDeckWeight(hole.Loading, 4), UnitType.Weight).ToString(decimalWeight));
            fieldMap.Add(Properties.strResources.stExportDeckWeight6, UnitsMgr.Convert(validDeckWeight(hole.Loading, 5), UnitType.Weight).ToString(decimalWeight));
            fieldMap.Add(Properties.strResources.stExportDeckWeight7, UnitsMgr.Convert(validDeckWeight(hole.Loading, 6), UnitType.Weight).ToString(decimalWeight));
            fieldMap.Add(Properties.strResources.stExportDeckWeight8, UnitsMgr.Convert(validDeckWeight(hole.Loading, 7), UnitType.Weight).ToString(decimalWeight));
            fieldMap.Add(Properties.strResources.stExportDeckWeight9, UnitsMgr.Convert(validDeckWeight(hole.Loading, 8), UnitType.Weight).ToString(decimalWeight));
            fieldMap.Add(Properties.strResources.stExportDeckWeight10, UnitsMgr.Convert(validDeckWeight(hole.Loading, 9), UnitType.Weight).ToString(decimalWeight));
            fieldMap.Add(Properties.strResources.stExportDeckWeight11, UnitsMgr.Convert(validDeckWeight(hole.Loading, 10), UnitType.Weight).ToString(decimalWeight));
            fieldMap.Add(Properties.strResources.stExportDeckWeight12, UnitsMgr.Convert(validDeckWeight(hole.Loading, 11), UnitType.Weight).ToString(decimalWeight));

            // The table holds every exportable value, whichever fields the format asks for;
            // writeItem picks from it.
            return fieldMap;
        }

        /// <summary>
        /// True for inputs such as "3.5" or "-2", false for "" or "abc"; a null argument makes
        /// Regex.Match throw.
        /// </summary>
        private bool isNumber(string s) => isNumberRegex.Match(s).Success;

        /// <summary>
        /// Return a string containing all of the non-breaking spaces removed
        /// </summary>
        private string StripCharacters(string source) => source?.Replace('\u00A0', ' ') ?? "";

        /// <summary>
        /// Writes one delimited line for a hole. A delimiter goes before every field after the
        /// first cell written; a field whose display name is missing from the table, or whose list
        /// is empty, writes nothing. In the first position such a field adds no delimiter, so the
        /// next cell moves left; later it leaves an empty cell after the delimiter that was already
        /// written.
        /// </summary>
        private void writeItem(StringBuilder sb, BaseHole hole, SPTextExporterFormat format)
        {
            // The whole table is rebuilt for each hole, even when the format asks for only a few
            // fields.
            var dataFieldValues = fieldMap(hole);

            var firstItem = true;
            foreach (var field in format.fields)
            {
                // A null display name marks a spacer column; otherwise the name is the key into
                // dataFieldValues.
                var fieldName = _FieldConverter.Display(field);
                // The separator is written before the value is known, which is what produces empty
                // cells for unmatched fields after the first.
                if (!firstItem) sb.Append(format.delimiter);

                if (fieldName == null)
                {
                    // this is an spacer column, watch out if it is the first column
                    // ReSharper disable once RedundantAssignment
                    firstItem = false;
                    // A spacer writes an empty cell, or "" in double quotes when the format quotes
                    // every field.
                    sb.Append(quotedIfNecessary("",format));
                    
                } 

                else if (dataFieldValues[fieldName] is string value)
                {
                    // Marks that a cell has been written, so every later field gets a delimiter in
                    // front of it.
                    firstItem = false;
                    // Non-breaking spaces become ordinary spaces before quoting, so the delimiter
                    // test in quotedIfNecessary sees the replaced text.
                    sb.Append(quotedIfNecessary(StripCharacters(value), format));
                }
                else
                { // It must be an array?
                    // List values come from the padded ArrayLists; every element added in fieldMap
                    // is a string, which the cast in the foreach relies on.
                    if (dataFieldValues[fieldName] is ArrayList values)
                    {
                        var firstArrayItem = true;
                        foreach (string v in values)
                        {
                            // Delimiters go between elements only; the delimiter before the first
                            // element was already written at the top of the field loop.
                            if (! firstArrayItem) sb.Append(format.delimiter);
                            // Set only when the list actually has an element, so an empty list in
                            // the first position leaves firstItem true.
                            firstItem = false;
                            firstArrayItem = false;
                            sb.Append(quotedIfNecessary(StripCharacters(v), format));
                        }
                    }
                }
            }
            // Each row ends with Environment.NewLine, via AppendLine.
            sb.AppendLine();
        }

        /// <summary>
        /// Iterate though the holes and find the maximum number
        /// of initiation points and the maximum number of loading decks.
        /// </summary>
        private void calculateMaxes()
        {
            // Both maxima start at zero, so a project with no holes gives empty lists and no
            // padding.
            _MaxInitiationPoints = 0;
            _MaxDecks = 0;
            // Every BaseHole node counts here, selected or not, whereas Save exports only SPUGHole
            // instances; an unselected hole with 5 decks still widens every exported row to 5 deck
            // cells, or 20 for the combined deck field.
            foreach (BaseHole hole in _Project.Nodes.OfType<BaseHole>())
            {
                _MaxInitiationPoints = Math.Max(hole.Loading.InitPoints.Count, _MaxInitiationPoints);
                _MaxDecks = Math.Max(hole.Loading.Decks.Count, _MaxDecks);
            }
        }

        /// <summary>
        /// Return the supplied string surrounded in double quotes if the formatSettings option requires so or it contains
        /// the separator character 
        /// </summary>
        private string quotedIfNecessary(string s, SPTextExporterFormat format)
        {
            // Null gives an empty string, even when every field should be quoted.
            if (s == null) return "";
            // With QuoteAllFields every value is quoted, including empty ones, and embedded quotes
            // are doubled: a"b becomes "a""b".
            if (format.EuroFormat.Equals(SPTextExporterEuroFormat.QuoteAllFields))
            {
                return "\"" + s.Replace("\"", "\"\"") + "\"";
            }
            // Without that option a value is quoted only when it contains the delimiter, using an
            // ordinal string search; a value holding a quote or a line break but no delimiter is
            // written as it stands.
            if (s.Contains(format.delimiter))
            {
                return "\"" + s.Replace("\"", "\"\"") + "\"";
            }
            return s;
        }

        #endregion

    }
}
