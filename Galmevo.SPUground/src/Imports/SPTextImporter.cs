/*
 * Turns rows of delimited text into points, a single polyline or blastholes, either added to a
 * project inside one undo transaction or returned as free-standing point lists and polylines. A
 * caller builds the importer over a stream or lines, then calls Parse with a format; the format's
 * decimal and grouping characters are then kept and used by every numeric read that follows.
 * Validate checks that the format has the columns its import type needs, and Import then picks the
 * points, polyline or blasthole path from that import type. For blastholes, each valid row creates
 * a hole or finds an existing one, and HoleFromRow then copies every mapped column onto it,
 * including decks and initiation points. Row problems are gathered in one error list and shown
 * through HandleError's Yes/No prompt or as a closing summary that can undo the whole import.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Calnoza.WinForms;
using Calnoza.Utils;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Entities;
using Galmevo.RMLibrary;
using Galmevo.SPUground.Imports.Text;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Forms;
using QuateLio;
using DevExpress.XtraEditors;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Imports
{
	/// <summary>
	/// Keeps one parser for its whole life; the project, lookup, selectors and error state are
	/// per-import settings that Import and ImportBlastholes overwrite.
	/// </summary>
	public class SPTextImporter
	{
		/// <summary>
		/// Chooses the path Import takes. ImportTypes returns its display strings in this same
		/// order: polyline, blastholes, points.
		/// </summary>
		public enum ImportType
		{
			polyline,
			blastholes,
			points
		}

		/// <summary>
		/// State that HandleError reads and moves. With ask it shows a dialog, ignore skips bad
		/// rows silently, and abort makes it return false. The field's default value is abort, the
		/// first member.
		/// </summary>
		public enum OnErrorAction
		{
			abort,
			ignore,
			ask
		}

		/// <summary>
		/// The three collar coordinate columns. Points and polylines need all of them, and both
		/// blasthole layouts accepted by Validate include them.
		/// </summary>
		public static readonly SPTextImporterFieldType[] ALL_COLLAR_FIELDS = [
			SPTextImporterFieldType.X,
			SPTextImporterFieldType.Y,
			SPTextImporterFieldType.Z
		];

		/// <summary>
		/// When all three toe columns are mapped, new holes are created from collar to toe rather
		/// than from angle, bearing and length.
		/// </summary>
		public static readonly SPTextImporterFieldType[] ALL_TOE_FIELDS = [
			SPTextImporterFieldType.ToeX,
			SPTextImporterFieldType.ToeY,
			SPTextImporterFieldType.ToeZ
		];

		/// <summary>
		/// The other way to define a new hole: with no complete toe, all three of these columns
		/// give its direction and length.
		/// </summary>
		public static readonly SPTextImporterFieldType[] HOLE_SPEC_FIELDS = [
			SPTextImporterFieldType.Angle,
			SPTextImporterFieldType.Bearing,
			SPTextImporterFieldType.Length
		];

		/// <summary>
		/// In update mode both are needed, because existing holes are matched by the "ring/hole" id
		/// that HoleIDFromRow builds.
		/// </summary>
		public static readonly SPTextImporterFieldType[] HOLE_ID_FIELDS = [
			SPTextImporterFieldType.RingID,
			SPTextImporterFieldType.ID
		];

		/// <summary>
		/// Columns that ImportBlastholes checks as numbers in each row before it touches a hole. A
		/// row that fails any check is skipped, and one message is logged for it.
		/// </summary>
		private static readonly SPTextImporterFieldType[] DOUBLE_FIELDS = [
			SPTextImporterFieldType.X,
			SPTextImporterFieldType.Y,
			SPTextImporterFieldType.Z,
			SPTextImporterFieldType.ToeX,
			SPTextImporterFieldType.ToeY,
			SPTextImporterFieldType.ToeZ,
			SPTextImporterFieldType.Length,
			SPTextImporterFieldType.Bearing,
			SPTextImporterFieldType.Angle,
			SPTextImporterFieldType.Stemming,
			SPTextImporterFieldType.ChargeLength
		];

		/// <summary>
		/// ValidateSurpac needs every one of these four columns.
		/// </summary>
		public static readonly SPTextImporterFieldType[] ALL_SURPAC_FIELDS = [
			SPTextImporterFieldType.X,
			SPTextImporterFieldType.Y,
			SPTextImporterFieldType.Z,
			SPTextImporterFieldType.ID
		];

		/// <summary>
		/// If any delay, primer depth or detonator depth column is mapped, ImportBlastholes asks
		/// for primer devices before the transaction starts.
		/// </summary>
		public static readonly SPTextImporterFieldType[] ALL_DELAY_FIELDS = [
			SPTextImporterFieldType.Delay1,
			SPTextImporterFieldType.Delay2,
			SPTextImporterFieldType.Delay3,
			SPTextImporterFieldType.Delay4,
			SPTextImporterFieldType.Delay5,
			SPTextImporterFieldType.Delay6,
			SPTextImporterFieldType.Delay7,
			SPTextImporterFieldType.Delay8,
			SPTextImporterFieldType.Delay9,
			SPTextImporterFieldType.Delay10,
			SPTextImporterFieldType.Delay11,
			SPTextImporterFieldType.Delay12
		];

		public static readonly SPTextImporterFieldType[] ALL_PRIMER_DEPTH_FIELDS = [
			SPTextImporterFieldType.Primer1Depth,
			SPTextImporterFieldType.Primer2Depth,
			SPTextImporterFieldType.Primer3Depth,
			SPTextImporterFieldType.Primer4Depth,
			SPTextImporterFieldType.Primer5Depth,
			SPTextImporterFieldType.Primer6Depth,
			SPTextImporterFieldType.Primer7Depth,
			SPTextImporterFieldType.Primer8Depth,
			SPTextImporterFieldType.Primer9Depth,
			SPTextImporterFieldType.Primer10Depth,
			SPTextImporterFieldType.Primer11Depth,
			SPTextImporterFieldType.Primer12Depth
		];

		public static readonly SPTextImporterFieldType[] ALL_DET_DEPTH_FIELDS = [
			SPTextImporterFieldType.Det1Depth,
			SPTextImporterFieldType.Det2Depth,
			SPTextImporterFieldType.Det3Depth,
			SPTextImporterFieldType.Det4Depth,
			SPTextImporterFieldType.Det5Depth,
			SPTextImporterFieldType.Det6Depth,
			SPTextImporterFieldType.Det7Depth,
			SPTextImporterFieldType.Det8Depth,
			SPTextImporterFieldType.Det9Depth,
			SPTextImporterFieldType.Det10Depth,
			SPTextImporterFieldType.Det11Depth,
			SPTextImporterFieldType.Det12Depth
		];

		/// <summary>
		/// Product, length and weight columns for decks 1 to 6. HoleFromRow rebuilds decks only if
		/// at least one of these is mapped, so horizon or quantity columns on their own do not turn
		/// decking on.
		/// </summary>
		public static readonly SPTextImporterFieldType[] DECK_DESIGN_FIELDS = [SPTextImporterFieldType.DesignDeckProduct1,
			SPTextImporterFieldType.DesignDeckProduct2,
			SPTextImporterFieldType.DesignDeckProduct3,
			SPTextImporterFieldType.DesignDeckProduct4,
			SPTextImporterFieldType.DesignDeckProduct5,
			SPTextImporterFieldType.DesignDeckProduct6,
			SPTextImporterFieldType.DesignDeckLength1,
			SPTextImporterFieldType.DesignDeckLength2,
			SPTextImporterFieldType.DesignDeckLength3,
			SPTextImporterFieldType.DesignDeckLength4,
			SPTextImporterFieldType.DesignDeckLength5,
			SPTextImporterFieldType.DesignDeckLength6,
			SPTextImporterFieldType.DesignDeckWeight1,
			SPTextImporterFieldType.DesignDeckWeight2,
			SPTextImporterFieldType.DesignDeckWeight3,
			SPTextImporterFieldType.DesignDeckWeight4,
			SPTextImporterFieldType.DesignDeckWeight5,
			SPTextImporterFieldType.DesignDeckWeight6
		];

		/// <summary>
		/// The deck product columns that GetExplosives scans for distinct names.
		/// </summary>
		public static readonly SPTextImporterFieldType[] EXPLOSIVES_FIELDS = [SPTextImporterFieldType.DesignDeckProduct1,
			SPTextImporterFieldType.DesignDeckProduct2,
			SPTextImporterFieldType.DesignDeckProduct3,
			SPTextImporterFieldType.DesignDeckProduct4,
			SPTextImporterFieldType.DesignDeckProduct5,
			SPTextImporterFieldType.DesignDeckProduct6
		];

		/// <summary>
		/// Every cell read and every format query goes through this parser; it holds both the rows
		/// and the current format.
		/// </summary>
		private readonly SPTextImporterParser _Parser;

		/// <summary>
		/// Messages gathered during one Import; Import clears it at the start. HandleError shows
		/// the newest one, and ImportBlastholes lists the first 20.
		/// </summary>
		private readonly List<string> _Errors = [];

		/// <summary>
		/// Target of the project imports; set by the project constructor and again by each Import
		/// call.
		/// </summary>
		private SPUGBlast _Project;

		/// <summary>
		/// Maps explosive or product names from the file to resource ids. GetLookup returns null
		/// for a name it does not know.
		/// </summary>
		private ExplosivesLookupMgr _Lookup;

		/// <summary>
		/// When set, ImportBlastholes lists the errors as fatal and undoes the import without
		/// offering to keep it.
		/// </summary>
		private bool _FatalError;

		/// <summary>
		/// Import layer group, made sure to exist at the start of the project points import.
		/// </summary>
		private ILayerGroup _LayerGroup;

		/// <summary>
		/// Import resets this to ask; the silent ImportPoints and ImportPolyline overloads set it
		/// to ignore; HandleError then moves it to ignore or abort.
		/// </summary>
		private OnErrorAction _OnErrorAction;

		/// <summary>
		/// Decimal separator from the last format given to Parse. Numeric reads change it to '.'
		/// and then parse with the invariant culture.
		/// </summary>
		private string _DecimalPlace;

		/// <summary>
		/// Grouping character from the last format; numeric reads remove it before the decimal
		/// separator is replaced.
		/// </summary>
		private string _GroupingChar;

		private string _Delimitor;

		/// <summary>
		/// Extension and open-dialog filter for saved import templates.
		/// </summary>
		public const string TEMPLATE_FILE_EXT = "spm";

		public const string TEMPLATE_FILE_FILTER = "*.spm";

		//
		// Summary:
		//     Allows us to control default entering of hole data like angle, bearing, diameter,
		//     etc.
		public bool DefaultHoleData { get; set; }

		/// <summary>
		/// Set by HandleError to the newest collected message before it prompts.
		/// </summary>
		public string Error { get; private set; }

		//
		// Summary:
		//     If true, if the hole with the same id exists, then the attribute data
		//     is simply updated
		public bool AllowUpdate { get; set; }

		public ExplosivesLookupMgr Lookup
		{
			get
			{
				return _Lookup;
			}
			set
			{
				_Lookup = value;
			}
		}

		//
		// Summary:
		//     Read-only value representing the format of the file being read.
		public SPTextImporterFormat Format => _Parser?.Format;

		/// <summary>
		/// Detonator selector chosen in the primer dialog. A non-null value turns on the twelve
		/// delay and depth slots in HoleFromRow, and IsEBS lets a slot make an initiation point
		/// even when no delay is given.
		/// </summary>
		public RMISSelector Selector { get; set; }

		/// <summary>
		/// Given to initiation points only for slots whose primer depth column is mapped.
		/// </summary>
		public ExplResource PrimerSelector { get; set; }

		/// <summary>
		/// Given together with PrimerSelector, under the same primer-depth-column condition.
		/// </summary>
		public ISResource DrxSelector { get; set; }

		//
		// Summary:
		//     The constructor.
		public SPTextImporter(SPUGBlast project, Stream src, ExplosivesLookupMgr lookup)
		{
			// Only this constructor sets the project and the lookup. The other two leave them
			// unset, so Import must supply the project, and the Lookup property the lookup, before
			// holes with explosives are imported.
			_Project = project;
			_Parser = new SPTextImporterParser(src);
			_Lookup = lookup;
		}

		public SPTextImporter(string[] lines)
		{
			// Builds the parser over text already split into lines.
			_Parser = new SPTextImporterParser(lines);
		}

		public SPTextImporter(Stream src)
		{
			_Parser = new SPTextImporterParser(src);
		}

		//
		// Summary:
		//     Creates an importer from the given file.
		//
		// Parameters:
		//   filename:
		//     The file to import.
		//
		// Returns:
		//     The importer.
		public static SPTextImporter FromFile(string filename)
		{
			using FileStream fileStream = File.OpenRead(filename);
			// The explicit Close runs before the using declaration disposes the stream; a second
			// close of a FileStream has no effect.
			SPTextImporter result = new SPTextImporter(fileStream);
            fileStream.Close();
            return result;
		}

		//
		// Summary:
		//     The array of column names defining the header.
		public string[] FileHeader => _Parser.Header;

		//
		// Summary:
		//     The maximum number of columns in the file (includes comment columns)
		public int MaxColumns => _Parser.MaxColumns;

		//
		// Summary:
		//     Number of records in the file/structure.
		public int MaxRows => _Parser.MaxRows;

		//
		// Summary:
		//     Returns the available import types
		public static string[] ImportTypes()
		{
			// Same order as the ImportType members: polyline, blastholes, points.
			return [strResources.stImportPolyline, strResources.stImportBlastholes, strResources.stImportPoints];
		}

		public static SPTextImporterFieldType[] AvailableSurpacFields()
		{
			// Wider than ALL_SURPAC_FIELDS: ring id and diameter can be mapped but are not
			// required.
			return [SPTextImporterFieldType.RingID, SPTextImporterFieldType.ID, SPTextImporterFieldType.X, SPTextImporterFieldType.Y, SPTextImporterFieldType.Z, SPTextImporterFieldType.Diameter];
		}

		public static SPTextImporterFieldType[] AvailableFields(ImportType type, int category)
		{
			// For blastholes, category picks a page of fields: 1 geometry and charge, 2 timing
			// with primer and detonator depths, 3 the grouped design decks. Any other category
			// gives an empty list. Polylines get the shared ALL_COLLAR_FIELDS array itself, not a
			// copy.
			switch (type)
			{
			case ImportType.blastholes:
				switch (category)
				{
				case 1:
					// Coordinates and ToeCoordinates are grouped entries; fieldList expands them
					// into the X/Y/Z columns.
					return [SPTextImporterFieldType.RingID, SPTextImporterFieldType.ID, SPTextImporterFieldType.Coordinates, SPTextImporterFieldType.ToeCoordinates, SPTextImporterFieldType.Angle, SPTextImporterFieldType.Bearing, SPTextImporterFieldType.Length, SPTextImporterFieldType.Diameter, SPTextImporterFieldType.HoleType, SPTextImporterFieldType.MaterialType, SPTextImporterFieldType.Comment, SPTextImporterFieldType.Explosive, SPTextImporterFieldType.Stemming, SPTextImporterFieldType.ChargeLength, SPTextImporterFieldType.WetDry, SPTextImporterFieldType.DepthToWater];
				case 2:
					return [SPTextImporterFieldType.EbsHoleTime, SPTextImporterFieldType.Primer1Depth, SPTextImporterFieldType.Primer2Depth, SPTextImporterFieldType.Primer3Depth, SPTextImporterFieldType.Primer4Depth, SPTextImporterFieldType.Primer5Depth, SPTextImporterFieldType.Primer6Depth, SPTextImporterFieldType.Primer7Depth, SPTextImporterFieldType.Primer8Depth, SPTextImporterFieldType.Primer9Depth, SPTextImporterFieldType.Primer10Depth, SPTextImporterFieldType.Primer11Depth, SPTextImporterFieldType.Primer12Depth, SPTextImporterFieldType.Delay1, SPTextImporterFieldType.Delay2, SPTextImporterFieldType.Delay3, SPTextImporterFieldType.Delay4, SPTextImporterFieldType.Delay5, SPTextImporterFieldType.Delay6, SPTextImporterFieldType.Delay7, SPTextImporterFieldType.Delay8, SPTextImporterFieldType.Delay9, SPTextImporterFieldType.Delay10, SPTextImporterFieldType.Delay11, SPTextImporterFieldType.Delay12, SPTextImporterFieldType.Det1Depth, SPTextImporterFieldType.Det2Depth, SPTextImporterFieldType.Det3Depth, SPTextImporterFieldType.Det4Depth, SPTextImporterFieldType.Det5Depth, SPTextImporterFieldType.Det6Depth, SPTextImporterFieldType.Det7Depth, SPTextImporterFieldType.Det8Depth, SPTextImporterFieldType.Det9Depth, SPTextImporterFieldType.Det10Depth, SPTextImporterFieldType.Det11Depth, SPTextImporterFieldType.Det12Depth];
				case 3:
					return [SPTextImporterFieldType.DesignDeck1, SPTextImporterFieldType.DesignDeck2, SPTextImporterFieldType.DesignDeck3, SPTextImporterFieldType.DesignDeck4, SPTextImporterFieldType.DesignDeck5, SPTextImporterFieldType.DesignDeck6];
				default:
					return [];
				}
			case ImportType.polyline:
				return ALL_COLLAR_FIELDS;
			case ImportType.points:
				return [SPTextImporterFieldType.X, SPTextImporterFieldType.Y, SPTextImporterFieldType.Z, SPTextImporterFieldType.Layer, SPTextImporterFieldType.Tag];
			default:
				return [];
			}
		}

		//
		// Summary:
		//     Retrieves the high level fields described by one of the fields passed in.
		public static SPTextImporterFieldType[] fieldList(SPTextImporterFieldType field)
		{
			// Expands a grouped field into its concrete columns, for example DesignDeck3 into
			// product, weight, length, horizon and quantity for deck 3. A field that is not
			// grouped gives an empty array.
			switch (field)
			{
			case SPTextImporterFieldType.Coordinates:
				return [SPTextImporterFieldType.X, SPTextImporterFieldType.Y, SPTextImporterFieldType.Z];
			case SPTextImporterFieldType.ToeCoordinates:
				return [SPTextImporterFieldType.ToeX, SPTextImporterFieldType.ToeY, SPTextImporterFieldType.ToeZ];
			case SPTextImporterFieldType.HoleData:
				return [SPTextImporterFieldType.Angle, SPTextImporterFieldType.Bearing, SPTextImporterFieldType.Diameter, SPTextImporterFieldType.HoleType, SPTextImporterFieldType.MaterialType];
			case SPTextImporterFieldType.DesignDeck1:
				return [SPTextImporterFieldType.DesignDeckProduct1, SPTextImporterFieldType.DesignDeckWeight1, SPTextImporterFieldType.DesignDeckLength1, SPTextImporterFieldType.DesignDeckHorizon1, SPTextImporterFieldType.DesignDeckQty1];
			case SPTextImporterFieldType.DesignDeck2:
				return [SPTextImporterFieldType.DesignDeckProduct2, SPTextImporterFieldType.DesignDeckWeight2, SPTextImporterFieldType.DesignDeckLength2, SPTextImporterFieldType.DesignDeckHorizon2, SPTextImporterFieldType.DesignDeckQty2];
			case SPTextImporterFieldType.DesignDeck3:
				return [SPTextImporterFieldType.DesignDeckProduct3, SPTextImporterFieldType.DesignDeckWeight3, SPTextImporterFieldType.DesignDeckLength3, SPTextImporterFieldType.DesignDeckHorizon3, SPTextImporterFieldType.DesignDeckQty3];
			case SPTextImporterFieldType.DesignDeck4:
				return [SPTextImporterFieldType.DesignDeckProduct4, SPTextImporterFieldType.DesignDeckWeight4, SPTextImporterFieldType.DesignDeckLength4, SPTextImporterFieldType.DesignDeckHorizon4, SPTextImporterFieldType.DesignDeckQty4];
			case SPTextImporterFieldType.DesignDeck5:
				return [SPTextImporterFieldType.DesignDeckProduct5, SPTextImporterFieldType.DesignDeckWeight5, SPTextImporterFieldType.DesignDeckLength5, SPTextImporterFieldType.DesignDeckHorizon5, SPTextImporterFieldType.DesignDeckQty5];
			case SPTextImporterFieldType.DesignDeck6:
				return [SPTextImporterFieldType.DesignDeckProduct6, SPTextImporterFieldType.DesignDeckWeight6, SPTextImporterFieldType.DesignDeckLength6, SPTextImporterFieldType.DesignDeckHorizon6, SPTextImporterFieldType.DesignDeckQty6];
			default:
				return [];
			}
		}

		//
		// Summary:
		//     Gets the explosive as declared in the import
		public string[] GetExplosives()
		{
			// Collects distinct trimmed names from every mapped deck product column over all
			// non-empty rows. The Explosive column is not read here (ImportExplosives reads it).
			// The HashSet keeps each name once, in no order the code sets.
			HashSet<string> set = [];
			for (int index = 0; index < EXPLOSIVES_FIELDS.Length; index++)
			{
				SPTextImporterFieldType id = EXPLOSIVES_FIELDS[index];
				// Deck columns that are not mapped are skipped; a mapped column with blank cells
				// adds nothing.
				if (!_Parser.Format.HasField(id))
				{
					continue;
				}

				foreach (string[] rows in _Parser.Rows)
				{
					if (!IsEmpty(rows))
					{
						string value = _Parser.Cell(rows, id)?.Trim();
						if (!string.IsNullOrWhiteSpace(value) && !set.Contains(value))
						{
							set.Add(value);
						}
					}
				}
			}
			return set.ToArray();
		}

		//
		// Summary:
		//     Parses the underlying text with the given format and keeps its delimiter,
		//     grouping character and decimal place.
		public SPTextImporterParser Parse(SPTextImporterFormat format)
		{
			// Throws before the parser is touched, so an importer that was already parsed keeps
			// its format and settings.
			if (format == null)
			{
				throw new ArgumentNullException();
			}

			// The three settings are copied after the parser runs. LocalParse, GetSafeDouble and
			// ValidateDoubleFields use the two number settings, so an import should come after
			// this call.
			_Parser.Parse(format);
			_Delimitor = format.Delimiter;
			_GroupingChar = format.GroupingChar;
			_DecimalPlace = format.DecimalPlace;
			return _Parser;
		}

		//
		// Summary:
		//     Returns the value of the specified cell (row,column)
		//
		// Parameters:
		//   row, col:
		//     Both zero-based
		public string Cell(int row, int col)
		{
			return _Parser.Cell(row, col);
		}

		//
		// Summary:
		//     Validates if we have enough info for the data
		public bool Validate(out string error)
		{
			// Checks the parser's current format against this importer's AllowUpdate setting.
			return Validate(_Parser.Format, AllowUpdate, out error);
		}

		public bool ValidateSurpac(out string error)
		{
			// All four of X, Y, Z and ID must be mapped; nothing else is checked.
			if (!_Parser.Format.HasAllFields(ALL_SURPAC_FIELDS))
			{
				error = strResources.stSurpacTemplateMissingFields;
				return false;
			}
			error = "";
			return true;
		}

		//
		// Summary:
		//     Checks if the structures already fields have enough info to create a template
		//     without rows.
		//
		// Returns:
		//     True if they do.
		public static bool Validate(SPTextImporterFormat format, bool allowUpdate, out string error)
		{
			// Checks only that columns are mapped, not their contents. Import types not handled
			// here pass.
			switch (format.ImportType)
			{
			case ImportType.blastholes:
				if (allowUpdate)
				{
					// Update mode needs only ring and hole id, because geometry can come from the
					// hole that already exists.
					if (!format.HasAllFields(HOLE_ID_FIELDS))
					{
						error = strResources.stImportRingAndHoleIdMissingOnUpdate;
						return false;
					}
				}
				else if (!format.HasAllFields(ALL_COLLAR_FIELDS.Concat(ALL_TOE_FIELDS).Concat([SPTextImporterFieldType.ID])) && !format.HasAllFields(ALL_COLLAR_FIELDS.Concat(HOLE_SPEC_FIELDS).Concat([SPTextImporterFieldType.ID])))
				{
					error = strResources.stImportCoordinatesHoleIDMissing;
					return false;
				}

				if (format.HasField(SPTextImporterFieldType.Explosive))
				{
					// An explosive needs a charge length, given directly or worked out as length
					// minus stemming. A format with Explosive and Length but no Stemming or
					// ChargeLength fails.
					bool hasChargeLength = format.HasField(SPTextImporterFieldType.ChargeLength) || (format.HasField(SPTextImporterFieldType.Length) && format.HasField(SPTextImporterFieldType.Stemming));
					if (!hasChargeLength)
					{
						error = strResources.stImportChargeNotFullyDefined;
						return false;
					}
				}
				break;
			case ImportType.points:
				// Points and polylines both need exactly the three collar columns.
				if (!format.HasAllFields(ALL_COLLAR_FIELDS))
				{
					error = strResources.stImportCoordinatesMissing;
					return false;
				}
				break;
			case ImportType.polyline:
				if (!format.HasAllFields(ALL_COLLAR_FIELDS))
				{
					error = strResources.stImportCoordinatesMissing;
					return false;
				}
				break;
			}
			error = "";
			return true;
		}

		public bool ValidateExplosivesLookup(out string error)
		{
			// Only checks that an Explosive column is mapped; it does not check that its names
			// resolve in the lookup.
			if (!_Parser.Format.HasField(SPTextImporterFieldType.Explosive))
			{
				error = strResources.stImportExplosivesMissing;
				return false;
			}
			error = "";
			return true;
		}

		private bool ValidateDeckingData(int lineNumber, string[] row)
		{
			bool result = true;
			// Counts consecutive product columns from deck 1; a deck after a gap in the columns is
			// not checked.
			int numDesignDecks = GetNumDesignDecks();
			string value = _Parser.Cell(row, SPTextImporterFieldType.ID);
			if (numDesignDecks > 0)
			{
				for (int i = 0; i < numDesignDecks; i++)
				{
					// DeckField shifts the deck-1 member by i, so i = 0..5 covers decks 1 to 6.
					if (string.IsNullOrWhiteSpace(_Parser.Cell(row, DeckField(SPTextImporterFieldType.DesignDeckProduct1, i))))
					{
						// Only a blank deck-1 product is an error; later blank decks are skipped
						// without a message.
						if (i <= 0)
						{
							_Errors.Add(string.Format(strResources.stValidateDecking1, lineNumber, value, i + 1));
							result = false;
						}

						continue;
					}

					// A product the lookup cannot resolve fails the deck; the length, weight and
					// quantity checks for that deck are then skipped.
					if (_Lookup.GetLookup(_Parser.Cell(row, DeckField(SPTextImporterFieldType.DesignDeckProduct1, i))) == null)
					{
						_Errors.Add(string.Format(strResources.stValidateDecking2, lineNumber, value, i + 1));
						result = false;
						continue;
					}

					if (_Parser.Format.HasField(DeckField(SPTextImporterFieldType.DesignDeckLength1, i)))
					{
						string deckLength = _Parser.Cell(row, DeckField(SPTextImporterFieldType.DesignDeckLength1, i));
						// LocalParse turns text that is not a number into 0. A length of "abc"
						// reads as 0 and fails the 0.1 minimum after unit conversion.
						if (string.IsNullOrWhiteSpace(deckLength) || UnitsMgr.ConvertExternal(LocalParse(deckLength), UnitType.Length) < 0.1)
						{
							_Errors.Add(string.Format(strResources.stValidateDecking3, lineNumber, value, i + 1));
							result = false;
						}
					}

					if (_Parser.Format.HasField(DeckField(SPTextImporterFieldType.DesignDeckWeight1, i)))
					{
						string deckWeight = _Parser.Cell(row, DeckField(SPTextImporterFieldType.DesignDeckWeight1, i));
						if (string.IsNullOrWhiteSpace(deckWeight) || UnitsMgr.ConvertExternal(LocalParse(deckWeight), UnitType.LoadingDensity) < 0.1)
						{
							_Errors.Add(string.Format(strResources.stValidateDecking4, lineNumber, value, i + 1));
							result = false;
						}
					}

					if (_Parser.Format.HasField(DeckField(SPTextImporterFieldType.DesignDeckQty1, i)))
					{
						string deckQty = _Parser.Cell(row, DeckField(SPTextImporterFieldType.DesignDeckQty1, i));
						// Quantity is a count and gets no unit conversion; "0.5" fails the minimum
						// of 1.
						if (string.IsNullOrWhiteSpace(deckQty) || LocalParse(deckQty) < 1.0)
						{
							_Errors.Add(string.Format(strResources.stValidateDecking5, lineNumber, value, i + 1));
							result = false;
						}
					}
				}
			}
			return result;
		}

		//
		// Summary:
		//     Determines if the data imported would result in decking.
		private int GetNumDesignDecks()
		{
			// Stops at the first deck whose product column is not mapped. With columns for decks
			// 1, 2 and 4 the result is 2. This depends on Product1..Product6 being consecutive
			// enum members.
			int i = 0;
			for (; i < 6; i++)
			{
				SPTextImporterFieldType id = SPTextImporterFieldType.DesignDeckProduct1 + i;
				if (!_Parser.Format.HasField(id))
				{
					break;
				}
			}
			return i;
		}

		public bool Import(SPUGBlast project, bool designDecksValid, out string status, bool groupImportedPoints = false)
		{
			_Project = project;
			// Each import starts by prompting on errors and with an empty error list, whatever
			// earlier calls left behind.
			_OnErrorAction = OnErrorAction.ask;
			status = null;
			_Errors.Clear();
			// groupImportedPoints is used only for points, and designDecksValid only for
			// blastholes.
			switch (_Parser.Format.ImportType)
			{
			case ImportType.blastholes:
				if (!ImportBlastholes(designDecksValid, out status))
				{
					return false;
				}
				break;
			case ImportType.points:
				if (!ImportPoints(groupImportedPoints, out status))
				{
					return false;
				}

				break;
			case ImportType.polyline:
				if (!ImportPolylines(out status))
				{
					return false;
				}
				break;
			default:
				return false;
			}
			return true;
		}

		public List<T3DVector> ImportPoints(bool silent = false)
		{
			// Returns null, without touching any project, when collar columns are missing or the
			// user aborts on a bad row.
			if (!_Parser.Format.HasAllFields(ALL_COLLAR_FIELDS))
			{
				return null;
			}
			// The error action is not reset here. Without silent, it keeps whatever value it has
			// from earlier calls or its default.
			if (silent)
			{
				_OnErrorAction = OnErrorAction.ignore;
			}

			List<T3DVector> points = [];
			// Starts at 1 and counts empty rows too, so numbers in prompts match positions in the
			// parser's rows.
			int rowNumber = 1;
			int numImported = 0;
			foreach (string[] rows in _Parser.Rows)
			{
				if (!IsEmpty(rows))
				{
					if (ValidateDoubleFields(rows, ALL_COLLAR_FIELDS))
					{
						points.Add(CollarPointFromRow(rows));
						numImported++;
					}
					else if (!HandleError(rowNumber))
					{
						return null;
					}
				}
				rowNumber++;
			}
			// The count covers only valid rows; rows skipped after an ignore choice are not
			// counted.
			if (!silent)
			{
				MessageBoxEnh.Show(string.Format(strResources.stImportPointStatus, numImported));
			}
			return points;
		}

		public EVPolyline ImportPolyline(bool silent = false)
		{
			if (!_Parser.Format.HasAllFields(ALL_COLLAR_FIELDS))
			{
				return null;
			}
			if (silent)
			{
				_OnErrorAction = OnErrorAction.ignore;
			}

			// Points are added in file order; the polyline is returned, not added to a project.
			EVPolyline polyline = new EVPolyline();
			int rowNumber = 1;
			int numImported = 0;
			foreach (string[] rows in _Parser.Rows)
			{
				if (!IsEmpty(rows))
				{
					if (ValidateDoubleFields(rows, ALL_COLLAR_FIELDS))
					{
						polyline.CoordsList.Add(CollarPointFromRow(rows));
						numImported++;
					}
					else if (!HandleError(rowNumber))
					{
						return null;
					}
				}
				rowNumber++;
			}
			if (!silent)
			{
				MessageBoxEnh.Show(string.Format(strResources.stImportPolylineStatus, numImported));
			}
			return polyline;
		}

		public string[] ImportExplosives()
		{
			// Keys are the raw Explosive cells without trimming, so "ANFO" and "ANFO " are two
			// entries. The values come out in no order the code sets.
			Hashtable explosiveNames = new Hashtable();
			foreach (string[] rows in _Parser.Rows)
			{
				if (!IsEmpty(rows))
				{
					string explosiveName = _Parser.Cell(rows, SPTextImporterFieldType.Explosive);
					if (!string.IsNullOrEmpty(explosiveName) && !explosiveNames.ContainsKey(explosiveName))
					{
						explosiveNames.Add(explosiveName, explosiveName);
					}
				}
			}
			return explosiveNames.Values.Cast<string>().ToArray();
		}

		private bool HandleError(int row)
		{
			// Prompts in both the ask and the abort state; only an earlier Yes (ignore) silences
			// later bad rows.
			if (_OnErrorAction != OnErrorAction.ignore)
			{
				Error = _Errors.LastOrDefault();
				DialogResult dialogResult = MessageBoxEnh.Show(string.Format(strResources.stImportValidationError, row, Error), strResources.stImportValidateErrorCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				// Yes means skip this row and all later bad rows without asking; No ends the
				// import.
				if (dialogResult == DialogResult.Yes)
				{
					_OnErrorAction = OnErrorAction.ignore;
				}
				else
				{
					_OnErrorAction = OnErrorAction.abort;
				}
			}
			// True tells the caller to skip the row and go on; false tells it to stop and roll
			// back.
			return _OnErrorAction != OnErrorAction.abort;
		}

		private string HoleIDFromRow(string[] row)
		{
			// Both ids must be non-empty; otherwise the result is null. Ring "R12" and hole "5"
			// give "R12/5".
			string holeId = _Parser.Cell(row, SPTextImporterFieldType.ID);
			string ringId = _Parser.Cell(row, SPTextImporterFieldType.RingID);
			if (!string.IsNullOrEmpty(holeId) && !string.IsNullOrEmpty(ringId))
			{
				return string.Join('/'.ToString(), ringId, holeId);
			}
			return null;
		}

		private bool FieldMustBeGreaterThanOrEqualToOne(SPTextImporterFieldType field)
		{
			// Only diameter has the minimum of 1.
			return field == SPTextImporterFieldType.Diameter;
		}

		private bool FieldMustBePositive(SPTextImporterFieldType field)
		{
			// Negative values are rejected for lengths, stemming and the twelve delays;
			// coordinates and angles may be negative.
			switch (field)
			{
			case SPTextImporterFieldType.Length:
			case SPTextImporterFieldType.Stemming:
			case SPTextImporterFieldType.ChargeLength:
			case SPTextImporterFieldType.Delay1:
			case SPTextImporterFieldType.Delay2:
			case SPTextImporterFieldType.Delay3:
			case SPTextImporterFieldType.Delay4:
			case SPTextImporterFieldType.Delay5:
			case SPTextImporterFieldType.Delay6:
			case SPTextImporterFieldType.Delay7:
			case SPTextImporterFieldType.Delay8:
			case SPTextImporterFieldType.Delay9:
			case SPTextImporterFieldType.Delay10:
			case SPTextImporterFieldType.Delay11:
			case SPTextImporterFieldType.Delay12:
				return true;
			default:
				return false;
			}
		}

		private bool FieldCanBeEmpty(SPTextImporterFieldType field)
		{
			// These three may be blank. Other mapped numeric fields must hold a number.
			switch (field)
			{
			case SPTextImporterFieldType.Length:
			case SPTextImporterFieldType.ChargeLength:
			case SPTextImporterFieldType.Stemming:
				return true;
			default:
				return false;
			}
		}

		private bool ValidateDoubleFields(string[] row, SPTextImporterFieldType[] fields)
		{
			CultureInfo invariantCulture = CultureInfo.InvariantCulture;
			foreach (SPTextImporterFieldType fieldType in fields)
			{
				// Fields that are not mapped are skipped, so the same list serves formats with any
				// subset of columns.
				if (_Parser.Format.HasField(fieldType))
				{
					string cell = _Parser.Cell(row, fieldType);
					// A null or whitespace cell fails unless the field is one that may be empty.
					if (cell == null || cell.Trim() == "")
					{
						if (!FieldCanBeEmpty(fieldType))
						{
							_Errors.Add(string.Format(strResources.stImportInvalidField, fieldType));
							return false;
						}
					}
					else
					{
						// Grouping is removed before the decimal separator is replaced. With
						// grouping "." and decimal ",", "1.234,5" becomes "1234,5" and then
						// "1234.5"; in the other order the replaced decimal point would then be
						// removed too.
						if (_GroupingChar != "")
						{
							cell = cell.Replace(_GroupingChar, "");
						}
						if (_DecimalPlace != ".")
						{
							cell = cell.Replace(_DecimalPlace, ".");
						}
						// Fails on the first bad field and logs one message naming that field.
						if (!double.TryParse(cell, NumberStyles.Float, invariantCulture, out var result))
						{
							_Errors.Add(string.Format(strResources.stImportInvalidField, fieldType));
							return false;
						}
						// Sign and minimum checks use the raw file value, before any unit
						// conversion.
						if (result < 0.0 && FieldMustBePositive(fieldType))
						{
							_Errors.Add(string.Format(strResources.stImportNegativeField, fieldType));
							return false;
						}
						if (result < 1.0 && FieldMustBeGreaterThanOrEqualToOne(fieldType))
						{
							_Errors.Add(string.Format(strResources.stImportFieldLessThanOne, fieldType));
							return false;
						}
					}
				}
			}
			return true;
		}

		private double LocalParse(string text)
		{
			// Same normalisation as ValidateDoubleFields. Unlike GetSafeDouble, text that does not
			// parse reads as 0, not null.
			if (_GroupingChar != "")
			{
				text = text.Replace(_GroupingChar, "");
			}
			if (_DecimalPlace != ".")
			{
				text = text.Replace(_DecimalPlace, ".");
			}
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var result))
			{
				return result;
			}
			return 0.0;
		}

		private double LocalParseDiameter(string text)
		{
			return LocalParseDiameter(text, _GroupingChar, _DecimalPlace);
		}

		public static double LocalParseDiameter(string text, string groupingChar, string decimalPlace)
		{
			// The number settings are applied before the unit suffix is looked at, so "1.150,5mm"
			// with decimal "," reads as 1150.5.
			if (groupingChar != "")
			{
				text = text.Replace(groupingChar, "");
			}
			if (decimalPlace != ".")
			{
				text = text.Replace(decimalPlace, ".");
			}
			// Keeps the normalised text, suffix included, for the plain-number attempt below.
			string s = text;
			// Suffix matching is case-sensitive; "115MM" falls through, fails the plain parse and
			// returns 0. Suffixed values are returned without UnitsMgr conversion.
			if (text.EndsWith("mm") && double.TryParse(text.Substring(0, text.Length - 2).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var millimetres))
			{
				return millimetres;
			}
			// Inches become millimetres: "4.5in" gives 4.5 × 25.4 = 114.3.
			if (text.EndsWith("in") && double.TryParse(text.Substring(0, text.Length - 2).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var inches))
			{
				return inches * 25.4;
			}
			// A bare number is taken in the external hole-diameter unit and converted.
			if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var result))
			{
				return UnitsMgr.ConvertExternal(result, UnitType.HoleDiameter);
			}
			return 0.0;
		}

		private T3DVector CollarPointFromRow(string[] row)
		{
			// Z is multiplied by UnitsMgr.ZDirection before conversion, so files whose elevations
			// run the opposite way come in consistent; X and Y are converted as lengths only.
			return new T3DVector(UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.X)), UnitType.Length), UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.Y)), UnitType.Length), UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.Z)) * UnitsMgr.ZDirection, UnitType.Length));
		}

		private T3DVector ToePointFromRow(string[] row)
		{
			return new T3DVector(UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.ToeX)), UnitType.Length), UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.ToeY)), UnitType.Length), UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.ToeZ)) * UnitsMgr.ZDirection, UnitType.Length));
		}

		private void CalculateHoleFromToePointFromRow(BaseHole hole, string[] row)
		{
			// Toe read with the same Z direction and unit handling as collars.
			T3DVector toe = new T3DVector(UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.ToeX)), UnitType.Length), UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.ToeY)), UnitType.Length), UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.ToeZ)) * UnitsMgr.ZDirection, UnitType.Length));
			// Uses the hole's current length, angle and bearing, so HoleFromRow must set those
			// from their columns before it calls this.
			T3DVector toeToCollar = new T3DVector(0.0, 0.0, hole.Length);
			// Tilting a vertical vector by the angle about X and then turning it by the negated
			// bearing about Z gives the offset from toe to collar.
			toeToCollar.Rotate(T3DVector.XUnitVector, hole.Angle);
			toeToCollar.Rotate(T3DVector.ZUnitVector, 0.0 - hole.Bearing);
			hole.Coords.AssignData(toe.Add(toeToCollar));
		}

		private void CalculateToePointFromRow(BaseHole hole, string[] row)
		{
			// Starts as the toe position, then has the file's collar subtracted to become the
			// collar-to-toe vector.
			T3DVector collarToToe = new T3DVector(UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.ToeX)), UnitType.Length), UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.ToeY)), UnitType.Length), UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.ToeZ)) * UnitsMgr.ZDirection, UnitType.Length));
			collarToToe.SubVector(CollarPointFromRow(row));
			// The length, bearing and angle worked out here overwrite any values HoleFromRow took
			// from those columns just before.
			hole.Length = collarToToe.Magnitude();
			// Moves the horizontal angle into 0..2π: -π/2 becomes 3π/2, and π/4 stays π/4.
			hole.Bearing = (collarToToe.HorzAngle() + Math.PI * 2.0) % (Math.PI * 2.0);
			hole.SliceDir = hole.Bearing;
			// The hole angle is stored as π minus the vector's vertical angle.
			hole.Angle = Math.PI - collarToToe.VertAngle();
		}

		private SPUGHoleDesignData DesignDataFromRow(string[] row)
		{
			return new SPUGHoleDesignData
			{
				Angle = UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.Angle)), UnitType.Angle),
				Bearing = UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.Bearing)), UnitType.Angle),
				Length = UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.Length)), UnitType.Length)
			};
		}

		private bool HoleFromRow(SPUGHole hole, string[] row, bool isNew, bool designDecksValid, out string errorMsg)
		{
			errorMsg = "";
			// A missing ID cell becomes an empty id rather than null.
			if (_Parser.Format.HasField(SPTextImporterFieldType.ID))
			{
				hole.HoleID = (_Parser.Cell(row, SPTextImporterFieldType.ID) ?? "").Trim();
			}
			else
			{
				// With no ID column, each hole takes the design data's next id and then moves it
				// on by one, so rows get consecutive ids.
				hole.HoleID = BlastContext.Context.SPDesignData.NextHoleID.Trim();
				BlastContext.Context.SPDesignData.NextHoleID = BaseHole.ChangeHoleIDHole(BlastContext.Context.SPDesignData.NextHoleID, 1).Trim();
			}
			// Ring id is set only when a RingID column is mapped; otherwise the hole keeps its
			// ring.
			if (_Parser.Format.HasField(SPTextImporterFieldType.RingID))
			{
				hole.SetRingID((_Parser.Cell(row, SPTextImporterFieldType.RingID) ?? "").Trim());
			}
			if (_Parser.Format.HasField(SPTextImporterFieldType.Bearing))
			{
				// The slice direction follows the imported bearing.
				hole.Bearing = UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.Bearing)), UnitType.Angle);
				hole.SliceDir = hole.Bearing;
			}
			if (_Parser.Format.HasField(SPTextImporterFieldType.Angle))
			{
				// Angle uses the hole-angle unit type and is clamped at 0.
				hole.Angle = Math.Max(0.0, UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.Angle)), UnitType.HoleAngle));
			}
			if (_Parser.Format.HasField(SPTextImporterFieldType.Length))
			{
				// A Length column switches the hole to normal drilling; negative lengths are
				// clamped to 0.
				hole.DrillMethod = DrillingMethodType.Normal;
				hole.Length = Math.Max(0.0, UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.Length)), UnitType.Length));
			}
			if (_Parser.Format.HasField(SPTextImporterFieldType.Stemming))
			{
				string stemming = _Parser.Cell(row, SPTextImporterFieldType.Stemming);
				// A blank stemming cell clears the uncharged collar (null) rather than setting it
				// to 0.
				if (string.IsNullOrEmpty(stemming))
				{
					hole.UnchargedCollar = null;
				}
				else
				{
					hole.UnchargedCollar = Math.Max(0.0, UnitsMgr.ConvertExternal(LocalParse(stemming), UnitType.Length));
				}
			}
			// A ToeZ column alone turns off design mode. With collars, the length, bearing and
			// angle are worked out from the file's collar to its toe; without them, the collar is
			// placed back along the current angle and bearing.
			if (_Parser.Format.HasField(SPTextImporterFieldType.ToeZ))
			{
				// With collar columns present, the toe gives length, bearing and angle directly.
				if (_Parser.Format.HasField(SPTextImporterFieldType.X))
				{
					hole.DesignMode = false;
					CalculateToePointFromRow(hole, row);
				}
				else
				{
					// Without collars, the collar is placed back from the toe using the length,
					// angle and bearing set above; this is why this step comes after them.
					hole.DesignMode = false;
					CalculateHoleFromToePointFromRow(hole, row);
				}
			}
			// Only existing holes take collar updates here, one column at a time; new holes got
			// their collar when they were created.
			if (!isNew && (_Parser.Format.HasField(SPTextImporterFieldType.X) || _Parser.Format.HasField(SPTextImporterFieldType.Y) || _Parser.Format.HasField(SPTextImporterFieldType.Z)))
			{
				if (_Parser.Format.HasField(SPTextImporterFieldType.X))
				{
					hole.Coords.X = UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.X)), UnitType.Length);
				}
				if (_Parser.Format.HasField(SPTextImporterFieldType.Y))
				{
					hole.Coords.Y = UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.Y)), UnitType.Length);
				}
				if (_Parser.Format.HasField(SPTextImporterFieldType.Z))
				{
					hole.Coords.Z = UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, SPTextImporterFieldType.Z)) * UnitsMgr.ZDirection, UnitType.Length);
				}
				// Design coordinates follow the moved collar only while the hole is still in
				// design mode.
				if (hole.DesignMode)
				{
					hole.DesignCoords.AssignData(hole.Coords);
				}
				hole.CheckForReDrill();
			}
			if (_Parser.Format.HasField(SPTextImporterFieldType.Diameter))
			{
				// Accepts "mm" and "in" suffixes; other text reads as 0.
				hole.Diameter = LocalParseDiameter(_Parser.Cell(row, SPTextImporterFieldType.Diameter));
			}
			if (_Parser.Format.HasField(SPTextImporterFieldType.Comment))
			{
				hole.Comment = _Parser.Cell(row, SPTextImporterFieldType.Comment);
			}
			if (_Parser.Format.HasField(SPTextImporterFieldType.HoleType))
			{
				// The 1-based hole type in the file is clamped to 1..MAX_HOLE_TYPES and stored
				// 0-based. A blank, missing or non-numeric cell reads as 0, so it gives the first type.
				hole.HoleType = Math.Min(Math.Max(1, (int)LocalParse(_Parser.Cell(row, SPTextImporterFieldType.HoleType) ?? "")), CDDefinitions.MAX_HOLE_TYPES) - 1;
			}
			if (_Parser.Format.HasField(SPTextImporterFieldType.MaterialType))
			{
				// Material type is truncated to an integer without clamping: "3.7" gives 3, and
				// text that is not a number gives 0.
				hole.SetMaterialTypeWithHistory((int)LocalParse(_Parser.Cell(row, SPTextImporterFieldType.MaterialType) ?? ""));
			}
			if (_Parser.Format.HasField(SPTextImporterFieldType.Explosive))
			{
				string explosiveName = _Parser.Cell(row, SPTextImporterFieldType.Explosive);
				// A null Explosive cell leaves the loading as it is.
				if (explosiveName != null)
				{
					string resourceId = _Lookup.GetLookup(explosiveName);
					double? chargeLength = null;
					if (_Parser.Format.HasField(SPTextImporterFieldType.ChargeLength))
					{
						// GetSafeDouble gives null for blank or non-numeric cells, and no loading
						// is set then.
						chargeLength = GetSafeDouble(_Parser.Cell(row, SPTextImporterFieldType.ChargeLength));
					}
					else if (_Parser.Format.HasField(SPTextImporterFieldType.Length) && _Parser.Format.HasField(SPTextImporterFieldType.Stemming))
					{
						// The charge length is hole length minus stemming, taken as the numbers
						// in the file. It is null when either cell is blank or not a number.
						chargeLength = GetSafeDouble(_Parser.Cell(row, SPTextImporterFieldType.Length)) - GetSafeDouble(_Parser.Cell(row, SPTextImporterFieldType.Stemming));
					}
					// Conversion comes after the subtraction: with length 10 and stemming 3 in
					// file units, 7 is converted once.
					if (chargeLength.HasValue)
					{
						chargeLength = UnitsMgr.ConvertExternal(chargeLength.Value, UnitType.Length);
					}
					if (chargeLength.HasValue && resourceId != null)
					{
						// The looked-up id is tried first as a GRID and then as an RID; only
						// explosive resources are loaded.
						if (_Project.Resources.ContainsGRID(resourceId))
						{
							if (_Project.Resources.GetResource(resourceId) is ExplResource explosive)
							{
								hole.SetSimpleLoading(explosive, chargeLength.Value);
							}
						}
						else if (_Project.Resources.ContainsRID(resourceId) && _Project.Resources.GetResourceFromRID(resourceId) is ExplResource explosive)
						{
							hole.SetSimpleLoading(explosive, chargeLength.Value);
						}
					}
				}
			}
			bool wetStateGiven = false;
			if (_Parser.Format.HasField(SPTextImporterFieldType.WetDry))
			{
				string wetDry = _Parser.Cell(row, SPTextImporterFieldType.WetDry);
				// Case-insensitive: "wet" or "y" gives Wet, "dry" or "n" gives Dry. Any other text
				// leaves the state as it was and lets DepthToWater apply.
				if (wetDry?.ToUpper() == "WET" || wetDry?.ToUpper() == "Y")
				{
					hole.WetState = WetStateType.Wet;
					wetStateGiven = true;
				}
				else if (wetDry?.ToUpper() == "DRY" || wetDry?.ToUpper() == "N")
				{
					hole.WetState = WetStateType.Dry;
					wetStateGiven = true;
				}
			}
			// Depth to water is read only when the file did not give an explicit wet or dry state.
			if (_Parser.Format.HasField(SPTextImporterFieldType.DepthToWater) && !wetStateGiven)
			{
				string depthToWater = _Parser.Cell(row, SPTextImporterFieldType.DepthToWater);
				// A blank cell clears the depth to null; values are clamped at 0.
				if (string.IsNullOrEmpty(depthToWater))
				{
					hole.DepthToWater = null;
				}
				else
				{
					hole.DepthToWater = Math.Max(0.0, UnitsMgr.ConvertExternal(LocalParse(depthToWater), UnitType.Length));
				}
			}
			// The import's designDecksValid flag must also be true; with the non-short-circuit
			// '&', both sides are always evaluated.
			if (_Parser.Format.HasAnyField(DECK_DESIGN_FIELDS) & designDecksValid)
			{
				int numDesignDecks = GetNumDesignDecks();
				if (numDesignDecks > 0)
				{
					// The old loading is emptied and its type cleared before decks are rebuilt
					// from the row.
					hole.Loading.EmptyHole();
					hole.Loading.LoadingType = HoleLoadingType.None;
					// Sums every mapped deck length, blank products included, to decide whether
					// the decks fill the hole.
					double deckLengthSum = 0.0;
					for (int i = 0; i < numDesignDecks; i++)
					{
						string deckLengthCell = _Parser.Cell(row, DeckField(SPTextImporterFieldType.DesignDeckLength1, i));
						if (deckLengthCell != null)
						{
							deckLengthSum += UnitsMgr.ConvertExternal(LocalParse(deckLengthCell), UnitType.Length);
						}
					}
					// Within 0.1 of the hole length the decks fill it. Hole 12 with decks 4 and 8
					// fills it; decks 4 and 5 leave 3 for the collar deck.
					bool decksFillHole = Math.Abs(deckLengthSum - hole.Length) < 0.1;
					double remainingLength = hole.Length;
					for (int j = 0; j < numDesignDecks; j++)
					{
						string productName = _Parser.Cell(row, DeckField(SPTextImporterFieldType.DesignDeckProduct1, j))?.Trim();
						if (string.IsNullOrWhiteSpace(productName))
						{
							continue;
						}

						double? deckLength = null;
						if (_Parser.Cell(row, DeckField(SPTextImporterFieldType.DesignDeckLength1, j)) != null)
						{
							deckLength = UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, DeckField(SPTextImporterFieldType.DesignDeckLength1, j))), UnitType.Length);
						}
						double? deckWeight = null;
						if (_Parser.Cell(row, DeckField(SPTextImporterFieldType.DesignDeckWeight1, j)) != null)
						{
							deckWeight = UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, DeckField(SPTextImporterFieldType.DesignDeckWeight1, j))), UnitType.LoadingDensity);
						}
						double? deckHorizon = null;
						if (_Parser.Cell(row, DeckField(SPTextImporterFieldType.DesignDeckHorizon1, j)) != null)
						{
							deckHorizon = UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(row, DeckField(SPTextImporterFieldType.DesignDeckHorizon1, j))), UnitType.Length);
						}
						double? deckQty = null;
						if (_Parser.Cell(row, DeckField(SPTextImporterFieldType.DesignDeckQty1, j)) != null)
						{
							deckQty = LocalParse(_Parser.Cell(row, DeckField(SPTextImporterFieldType.DesignDeckQty1, j)));
						}
						HoleLoadingDeck holeLoadingDeck;
						if (decksFillHole)
						{
							// When the decks fill the hole, the first product reuses the empty
							// hole's deck 0, and later ones are inserted at index 0.
							holeLoadingDeck = (hole.Loading.IsEmpty ? hole.Loading.Decks[0] : hole.Loading.AddDeck(0, HoleDeckType.Decking));
						}
						else
						{
							// Otherwise deck 0 is kept as the unfilled remainder, sized once while
							// the loading is still empty, and each product deck goes in at index
							// 1.
							if (hole.Loading.IsEmpty)
							{
								hole.Loading.Decks[0].Length = hole.Length - deckLengthSum;
							}
							holeLoadingDeck = hole.Loading.AddDeck(1, HoleDeckType.Decking);
						}
						string resourceId = _Lookup.GetLookup(productName);
						// Same GRID-then-RID lookup as for the single explosive.
						if (_Project.Resources.ContainsGRID(resourceId))
						{
							if (_Project.Resources.GetResource(resourceId) is ExplResource explosive)
							{
								holeLoadingDeck.Explosive = explosive;
							}
						}
						else if (_Project.Resources.ContainsRID(resourceId))
						{
							if (_Project.Resources.GetResourceFromRID(resourceId) is ExplResource explosive)
							{
								holeLoadingDeck.Explosive = explosive;
							}
						}
						else
						{
							// A product that matches neither id becomes an air deck.
							holeLoadingDeck.Explosive = _Project.Resources.GetAirResource();
						}
						holeLoadingDeck.DeckType = HoleDeckType.Decking;
						// Only one size is applied, in this order of priority: length, weight,
						// quantity, then horizon. With 10 remaining and horizon 2, the deck length
						// is 8; a horizon at or beyond the remaining length sets nothing.
						if (deckLength.HasValue)
						{
							holeLoadingDeck.Length = deckLength.Value;
						}
						else if (deckWeight.HasValue)
						{
							holeLoadingDeck.Weight = deckWeight.Value;
						}
						else if (deckQty.HasValue)
						{
							holeLoadingDeck.NItems = deckQty.Value;
						}
						else if (deckHorizon.HasValue && remainingLength > deckHorizon.Value)
						{
							holeLoadingDeck.Length = remainingLength - deckHorizon.Value;
						}
						// Weight and item count are brought in line with the size just set, so the
						// deck length is current before it is subtracted from the remaining
						// length.
						holeLoadingDeck.UpdateDeckWeightNitems();
						remainingLength -= holeLoadingDeck.Length;
					}
					// With two or more decks, deck 1 is made the variable deck.
					if (hole.Loading.NumDecks > 1)
					{
						hole.Loading.SetVariableDeck(hole.Loading.Decks[1]);
					}
					// A stemming value from the file overrides deck 0's length.
					if (_Parser.Format.HasField(SPTextImporterFieldType.Stemming) && hole.UnchargedCollar.HasValue)
					{
						hole.Loading.Decks[0].Length = hole.UnchargedCollar.Value;
					}
					// Positions are updated before the loading type and manual flag are set.
					hole.Loading.UpdatePositions(false);
					hole.Loading.LoadingType = HoleLoadingType.LoadingPoints;
					// The loading length is tied to the hole length only when the file supplied a
					// length.
					if (_Parser.Format.HasField(SPTextImporterFieldType.Length))
					{
						hole.Loading.Length = hole.Length;
					}
					hole.Loading.SetManualLoading();
				}
			}
			if(Selector != null)
			{
				// Slot n fills initiation point n-1 from delay n and primer or detonator depth n;
				// slots with no mapped columns do nothing.
				SetDelayDepths(SPTextImporterFieldType.Delay1, SPTextImporterFieldType.Primer1Depth, SPTextImporterFieldType.Det1Depth, 1);
				SetDelayDepths(SPTextImporterFieldType.Delay2, SPTextImporterFieldType.Primer2Depth, SPTextImporterFieldType.Det2Depth, 2);
				SetDelayDepths(SPTextImporterFieldType.Delay3, SPTextImporterFieldType.Primer3Depth, SPTextImporterFieldType.Det3Depth, 3);
				SetDelayDepths(SPTextImporterFieldType.Delay4, SPTextImporterFieldType.Primer4Depth, SPTextImporterFieldType.Det4Depth, 4);
				SetDelayDepths(SPTextImporterFieldType.Delay5, SPTextImporterFieldType.Primer5Depth, SPTextImporterFieldType.Det5Depth, 5);
				SetDelayDepths(SPTextImporterFieldType.Delay6, SPTextImporterFieldType.Primer6Depth, SPTextImporterFieldType.Det6Depth, 6);
				SetDelayDepths(SPTextImporterFieldType.Delay7, SPTextImporterFieldType.Primer7Depth, SPTextImporterFieldType.Det7Depth, 7);
				SetDelayDepths(SPTextImporterFieldType.Delay8, SPTextImporterFieldType.Primer8Depth, SPTextImporterFieldType.Det8Depth, 8);
				SetDelayDepths(SPTextImporterFieldType.Delay9, SPTextImporterFieldType.Primer9Depth, SPTextImporterFieldType.Det9Depth, 9);
				SetDelayDepths(SPTextImporterFieldType.Delay10, SPTextImporterFieldType.Primer10Depth, SPTextImporterFieldType.Det10Depth, 10);
				SetDelayDepths(SPTextImporterFieldType.Delay11, SPTextImporterFieldType.Primer11Depth, SPTextImporterFieldType.Det11Depth, 11);
				SetDelayDepths(SPTextImporterFieldType.Delay12, SPTextImporterFieldType.Primer12Depth, SPTextImporterFieldType.Det12Depth, 12);
		
			}

			if (_Parser.Format.HasField(SPTextImporterFieldType.EbsHoleTime))
			{
				string holeTimeCell = _Parser.Cell(row, SPTextImporterFieldType.EbsHoleTime);
				if (!string.IsNullOrEmpty(holeTimeCell))
				{
					// The EBS hole time uses the file's decimal and grouping settings; text that is
					// not a number reads as 0. Negative times are ignored.
					double holeTime = LocalParse(holeTimeCell);
					// A zero time is kept; only negative values are dropped.
					if (holeTime >= 0.0)
					{
						hole.ProgramTime = holeTime;
					}
				}
			}
			void SetDelayDepths(SPTextImporterFieldType delayFieldType, SPTextImporterFieldType primDepthFieldType, SPTextImporterFieldType detDepthFieldType, int detNum)
			{
				// Returns when none of the slot's three columns is mapped, and below when all of
				// its mapped cells are empty.
				if (!_Parser.Format.HasField(primDepthFieldType) && !_Parser.Format.HasField(detDepthFieldType) && !_Parser.Format.HasField(delayFieldType))
				{
					return;
				}
				bool hasAnyValue = false;
				if (_Parser.Format.HasField(primDepthFieldType) && !string.IsNullOrEmpty(_Parser.Cell(row, primDepthFieldType)))
				{
					hasAnyValue = true;
				}
				if (_Parser.Format.HasField(detDepthFieldType) && !string.IsNullOrEmpty(_Parser.Cell(row, detDepthFieldType)))
				{
					hasAnyValue = true;
				}
				if (_Parser.Format.HasField(delayFieldType) && !string.IsNullOrEmpty(_Parser.Cell(row, delayFieldType)))
				{
					hasAnyValue = true;
				}
				if (!hasAnyValue)
				{
					return;
				}
				double? depth = null;
				// Primer depth takes priority. The detonator depth column is read only when no
				// primer depth column is mapped at all, not when the primer cell is blank.
				if (_Parser.Format.HasField(primDepthFieldType))
				{
					string primerDepthCell = _Parser.Cell(row, primDepthFieldType);
					if (!string.IsNullOrEmpty(primerDepthCell))
					{
						depth = UnitsMgr.ConvertExternal(LocalParse(primerDepthCell), UnitType.Length);
					}
				}
				else if (_Parser.Format.HasField(detDepthFieldType))
				{
					// Detonator depth gets the same length conversion as primer depth.
					string detDepthCell = _Parser.Cell(row, detDepthFieldType);
					if (!string.IsNullOrEmpty(detDepthCell))
					{
						depth = UnitsMgr.ConvertExternal(LocalParse(detDepthCell), UnitType.Length);
					}
				}
				double? delay = null;
				// The delay is parsed without unit conversion.
				if (_Parser.Format.HasField(delayFieldType))
				{
					string value = _Parser.Cell(row, delayFieldType);
					if (!string.IsNullOrEmpty(value))
					{
						delay = LocalParse(value);
					}
				}
				// Slot n updates the existing initiation point at index n-1 and changes only what
				// the row supplies.
				if (hole.Loading.NumInitPoints > detNum - 1)
				{
					InitiationPoint initiationPoint = hole.Loading.InitPoints[detNum - 1];
					if (delay.HasValue)
					{
						initiationPoint.ProgramTime = delay.Value;
					}
					// Primer and DRX come from the dialog choices, and only when a primer depth
					// column is mapped.
					if (_Parser.Format.HasField(primDepthFieldType))
					{
						initiationPoint.Primer = PrimerSelector;
						initiationPoint.Drx = DrxSelector;
					}
					if (depth.HasValue)
					{
						initiationPoint.Position = InitPointPosition.FromBottom;
						initiationPoint.Depth = depth.Value;
					}
				}
				else if (delay.HasValue || Selector.IsEBS())
				{
					// A new point with a depth is measured from the bottom and appended to the end
					// of the list.
					if (depth.HasValue)
					{
						InitiationPoint initiationPoint = new InitiationPoint(hole.Loading, Selector);
						if (delay.HasValue)
						{
							initiationPoint.ProgramTime = delay.Value;
						}
						if (_Parser.Format.HasField(primDepthFieldType))
						{
							initiationPoint.Primer = PrimerSelector;
							initiationPoint.Drx = DrxSelector;
						}
						initiationPoint.Position = InitPointPosition.FromBottom;
						initiationPoint.Depth = depth.Value;
						hole.Loading.InitPoints.Add(initiationPoint);
					}
					else
					{
						// Without a depth, the point goes at the centre of deck 0 in a single-deck
						// hole and of deck 1 otherwise, with time 0 when no delay was given.
						int detIndex = ((hole.Loading.NumDecks == 1) ? 0 : 1);
						InitiationPoint p = new InitiationPoint(Selector, hole.Loading.Decks[detIndex].DeckCentre, delay.GetValueOrDefault());
						if (_Parser.Format.HasField(primDepthFieldType))
						{
							p.Primer = PrimerSelector;
							p.Drx = DrxSelector;
						}
						hole.Loading.AddInitPt(p, detIndex);
					}
				}
			}
			// Collar or toe changes can move the ring's outline.
			if (hole.Ring != null)
			{
				hole.Ring.UpdateBoundingPolygon();
			}
			// New holes take their final imported geometry as their design values, so later edits
			// are measured against the file.
			if (isNew)
			{
				hole.DesignCoords.AssignData(hole.Coords);
				hole.DesignBearing = hole.Bearing;
				hole.DesignAngle = hole.Angle;
				hole.DesignLength = hole.Length;
			}
			return true;
		}

		private double? GetSafeDouble(string s)
		{
			// Null means there is no usable value. Callers use it to skip charge lengths, whereas
			// LocalParse would give 0.
			if (string.IsNullOrEmpty(s))
			{
				return null;
			}
			// The parse uses the file's decimal and grouping settings, as LocalParse does.
			if (_GroupingChar != "")
			{
				s = s.Replace(_GroupingChar, "");
			}
			if (_DecimalPlace != ".")
			{
				s = s.Replace(_DecimalPlace, ".");
			}
			// Text that does not parse gives null as well.
			if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var result))
			{
				return result;
			}
			return null;
		}

		private ILayer LayerFromRow(string[] row, SPUGBlast project)
		{
			string layerName = _Parser.Cell(row, SPTextImporterFieldType.Layer);
			// A blank or unmapped Layer gives the project's default layer.
			if (_Parser.Format.HasField(SPTextImporterFieldType.Layer) && !string.IsNullOrEmpty(layerName))
			{
				ILayer layer = project.LayerManager.LayerByName(layerName);
				if (layer == null)
				{
					// A new layer goes into the import group and is made visible, black and solid
					// with labels off; its group is made visible too.
					ILayerGroup layerGroup = project.LayerManager.EnsureGroupExists(101, strResources.stImportLayerGroupName, 800);
					layer = layerGroup.CreateLayer(0, layerName);
					layer.ShowLabels = false;
					layer.LineStyle = BaseLayer.LayerLineStyle.Solid;
					layer.LayerColor = Color.Black;
					layer.Visible = true;
					layer.Group.Visible = true;
				}
				return layer;
			}
			return project.LayerManager.DefaultLayer;
		}

		private PointClass PointClassFromRow(string[] row, SPUGBlast project)
		{
			// Without all collar columns there is no point and the caller gets null.
			if (_Parser.Format.HasAllFields(ALL_COLLAR_FIELDS))
			{
				PointClass pointClass = new PointClass(CollarPointFromRow(row), LayerFromRow(row, project));
				if (_Parser.Format.HasField(SPTextImporterFieldType.Tag))
				{
					pointClass.DisplayText = _Parser.Cell(row, SPTextImporterFieldType.Tag);
				}
				return pointClass;
			}
			return null;
		}

		private bool IsEmpty(string[] row)
		{
			// A row counts as empty when it has no cells or only whitespace cells.
			if (row.Length == 0)
			{
				return true;
			}
			if (row.Length == 1 && row[0].Trim().Length == 0)
			{
				return true;
			}
			return !row.Any((string x) => x.Trim().Length != 0);
		}

		private bool ImportPolylines(out string status)
		{
			// Unlike the points path, missing collars return a message in status rather than null.
			if (!_Parser.Format.HasAllFields(ALL_COLLAR_FIELDS))
			{
				status = strResources.stImportCoordinatesMissing;
				return false;
			}
			int rowNumber = 1;
			int numImported = 0;
			// The transaction starts before any row is read so that an abort can roll everything
			// back. The polyline is added only after all rows are read.
			_Project.UndoManager.BeginTransaction(strResources.stAddPolyLines);
			PolylineClass polylineClass = new PolylineClass(PolylineClassType.Polyline)
			{
				Layer = _Project.LayerManager.DefaultLayer
			};
			foreach (string[] rows in _Parser.Rows)
			{
				if (!IsEmpty(rows))
				{
					if (ValidateDoubleFields(rows, ALL_COLLAR_FIELDS))
					{
						polylineClass.CoordsList.Add(CollarPointFromRow(rows));
						numImported++;
					}
					else if (!HandleError(rowNumber))
					{
						_Project.UndoManager.AbortTransaction();
						status = null;
						return false;
					}
				}
				rowNumber++;
			}
			// One polyline on the default layer holds every valid row in file order.
			_Project.AddEntity(polylineClass, false);
			_Project.UndoManager.MarkForAddUndo(polylineClass);
			_Project.UndoManager.CommitTransaction();
			_Project.RefreshViews();
			status = string.Format(strResources.stImportPolylineStatus, numImported);
			return true;
		}

		private bool ImportPoints(bool groupImportedPoints, out string status)
		{
			// Missing collars give false with a null status here.
			if (!_Parser.Format.HasAllFields(ALL_COLLAR_FIELDS))
			{
				status = null;
				return false;
			}
			int rowNumber = 1;
			int numImported = 0;
			// The import layer group is made before the transaction, so it stays even if the
			// import is aborted.
			_LayerGroup = _Project.LayerManager.EnsureGroupExists(101, strResources.stImportLayerGroupName, 800);
			_Project.UndoManager.BeginTransaction(strResources.stAddPoints);
			Dictionary<ILayer, List<T3DVector>> pointsByLayer = [];
			foreach (string[] rows in _Parser.Rows)
			{
				if (IsEmpty(rows))
				{
					continue;
				}

				if (ValidateDoubleFields(rows, ALL_COLLAR_FIELDS))
				{
					// Grouped mode collects points per layer and makes one points-type polyline
					// for each layer at the end.
					if (groupImportedPoints)
					{
						ILayer layer = LayerFromRow(rows, _Project);
						if (!pointsByLayer.TryGetValue(layer, out var layerPoints))
						{
							layerPoints = [];
							pointsByLayer.Add(layer, layerPoints);
						}
						T3DVector point = CollarPointFromRow(rows);
						if (point != null)
						{
							layerPoints.Add(point);
						}
					}
					else
					{
						PointClass pointClass = PointClassFromRow(rows, _Project);
						if (pointClass != null)
						{
							_Project.AddEntity(pointClass, false);
							_Project.UndoManager.MarkForAddUndo(pointClass);
						}
					}
					numImported++;
				}
				else if (!HandleError(rowNumber))
				{
					_Project.UndoManager.AbortTransaction();
					status = null;
					return false;
				}
				rowNumber++;
			}
			// Ungrouped rows were added one at a time inside the loop; grouped layers are added
			// here, still inside the transaction.
			if (groupImportedPoints)
			{
				foreach (ILayer layer in pointsByLayer.Keys)
				{
					PolylineClass polylineClass = new PolylineClass(PolylineClassType.Points)
					{
						Layer = layer
					};
					polylineClass.CoordsList.AddRange(pointsByLayer[layer]);
					_Project.AddEntity(polylineClass, false);
					_Project.UndoManager.MarkForAddUndo(polylineClass);
				}
			}
			_Project.UndoManager.CommitTransaction();
			_Project.RefreshViews();
			status = string.Format(strResources.stImportPointStatus, numImported);
			return true;
		}

		private bool ImportBlastholes(bool designDecksValid, out string status)
		{
			int rowNumber = 1;
			int numAdded = 0;
			int numUpdated = 0;
			SPUGHoleDesignData propertiesData;
			// The defaults set only the diameter, and no dialog is shown.
			if (DefaultHoleData)
			{
				propertiesData = new SPUGHoleDesignData
				{
					Diameter = SPUGHole.DEFAULT_HOLE_DIAMETER
				};
			}
			else if (!frmDefaultSPUGHoleProps.Execute(AppUtils.MainForm, out propertiesData))
			{
				status = "";
				return false;
			}
			// Cancelling either dialog ends the import before any transaction starts, with an
			// empty status.
			if (_Parser.Format.HasAnyField(ALL_DELAY_FIELDS) || _Parser.Format.HasAnyField(ALL_PRIMER_DEPTH_FIELDS) || _Parser.Format.HasAnyField(ALL_DET_DEPTH_FIELDS))
			{
				if (!frmPrimerDevicesDlg.Execute(AppUtils.MainForm, true, _Parser.Format.HasAnyField(ALL_PRIMER_DEPTH_FIELDS), _Parser.Format.HasAnyField(ALL_PRIMER_DEPTH_FIELDS) && _Project.IsWireless(), out var primerFamilyName, out var primerRID, out var drxRID))
				{
					status = "";
					return false;
				}
				// Selectors are looked up by the family name and resource ids chosen in the
				// dialog.
				Selector = BlastContext.Context.Resources.GetSelector(primerFamilyName, true);
				PrimerSelector = BlastContext.Context.Resources.GetResource(primerRID) as ExplResource;
				DrxSelector = BlastContext.Context.Resources.GetResource(drxRID) as ISResource;
			}
			_Project.UndoManager.BeginTransaction(strResources.stImportHolesUndo);
			// Unlike points and polylines, bad blasthole rows never prompt; their messages are
			// collected and shown together after the loop.
			foreach (string[] rows in _Parser.Rows)
			{
				if (IsEmpty(rows))
				{
					continue;
				}

				// A row that fails validation is skipped whole, and its message is already logged.
				if (ValidateDoubleFields(rows, DOUBLE_FIELDS))
				{
					// Only in update mode is an existing "ring/hole" match looked for; otherwise
					// every row makes a new hole.
					SPUGHole hole = AllowUpdate ? _Project.FindHoleByID(HoleIDFromRow(rows)) : null;
					bool isNew = hole == null;
					if (hole == null)
					{
						double holeLength = 0.0;
						// The zero-length check uses the toe distance in converted units or the
						// raw Length cell, then warns below 0.1. The hole is still created.
						if (_Parser.Format.HasAllFields(ALL_TOE_FIELDS))
						{
							holeLength = T3DVector.Distance3D(CollarPointFromRow(rows), ToePointFromRow(rows));
						}
						else if (_Parser.Format.HasAllFields(HOLE_SPEC_FIELDS))
						{
							holeLength = LocalParse(_Parser.Cell(rows, SPTextImporterFieldType.Length));
						}
						if (holeLength < 0.1)
						{
							_Errors.Add(string.Format(strResources.stTextImportZeroLengthHoles, _Parser.Cell(rows, SPTextImporterFieldType.ID)));
						}
						if (_Parser.Format.HasAllFields(ALL_TOE_FIELDS))
						{
							// The toe path takes priority when both toe and spec columns are
							// mapped.
							hole = _Project.CreateHole(CollarPointFromRow(rows), ToePointFromRow(rows), propertiesData);
							_Project.UndoManager.MarkForAddUndo(hole);
							numAdded++;
						}
						else if (_Parser.Format.HasAllFields(HOLE_SPEC_FIELDS))
						{
							// These values are written into the shared defaults object, so each
							// row overwrites what the previous row set.
							propertiesData.Angle = UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(rows, SPTextImporterFieldType.Angle)), UnitType.Angle);
							propertiesData.Bearing = UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(rows, SPTextImporterFieldType.Bearing)), UnitType.Angle);
							propertiesData.Length = UnitsMgr.ConvertExternal(LocalParse(_Parser.Cell(rows, SPTextImporterFieldType.Length)), UnitType.Length);
							hole = _Project.CreateHole(CollarPointFromRow(rows), propertiesData);
							_Project.UndoManager.MarkForAddUndo(hole);
							numAdded++;
						}
						else
						{
							// With no geometry the row is logged and skipped; rowNumber is bumped
							// here because continue jumps past the increment at the loop's end.
							_Errors.Add(string.Format(strResources.stImportCoordinatesMissingOnNewHole, _Parser.Cell(rows, SPTextImporterFieldType.ID)));
							rowNumber++;
							continue;
						}
					}
					else
					{
						// Existing holes are marked for edit undo before HoleFromRow changes them.
						_Project.UndoManager.MarkForEditUndo(hole);
						numUpdated++;
					}
					if (!HoleFromRow(hole, rows, isNew, designDecksValid, out var errorMsg))
					{
						_Errors.Add(errorMsg);
					}
					// Each hole is redrilled and invalidated right after its attributes are
					// applied.
					hole.DrillHole();
					hole.Invalidate(UndoOperation.UndoOperationType.Edit);
				}
				rowNumber++;
			}
			// After all rows, any messages go into a summary of at most 20 lines.
			if (_Errors.Count > 0)
			{
				if (_FatalError)
				{
					string text = strResources.stImportError20A + Environment.NewLine + Environment.NewLine;
					for (int j = 0; j < Math.Min(20, _Errors.Count); j++)
					{
						text = text + _Errors[j] + Environment.NewLine;
					}
					XtraMessageBox.Show(AppUtils.MainForm, text, strResources.stTextImporter, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					// Rollback is done by committing the transaction and then undoing it, so no
					// transaction is left open.
					_Project.UndoManager.CommitTransaction();
					_Project.UndoManager.Undo();
					status = null;
					return false;
				}
				string errorText = strResources.stImportError20 + Environment.NewLine + Environment.NewLine;
				for (int k = 0; k < Math.Min(20, _Errors.Count); k++)
				{
					errorText = errorText + _Errors[k] + Environment.NewLine;
				}
				// OK keeps the import despite the messages; Cancel undoes it whole.
				if (XtraMessageBox.Show(AppUtils.MainForm, errorText, strResources.stTextImporter, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) != DialogResult.OK)
				{
					_Project.UndoManager.CommitTransaction();
					_Project.UndoManager.Undo();
					status = null;
					return false;
				}
			}
			// Ring polygons are rebuilt inside the transaction, so undo restores them with the
			// holes.
			_Project.UpdateAllRingPolygons();
			_Project.UndoManager.CommitTransaction();
			status = string.Format(strResources.stImportHoleStatus, numAdded, numUpdated);
			return true;
		}

		private SPTextImporterFieldType DeckField(SPTextImporterFieldType baseField, int ideck)
		{
			// Enum offset: DesignDeckLength1 with ideck 2 gives DesignDeckLength3. This needs each
			// numbered member group to be consecutive.
			return baseField + ideck;
		}
	}
}
