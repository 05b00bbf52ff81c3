/*
 * Holds the serializable data behind hole loading design: alternate explosives chosen by a profile
 * threshold, loading rules built from tests on hole attributes, and a table of per-deck lengths
 * that turns a hole length into deck lengths. A HoleLoadingRule owns one template HoleLoading and
 * a list of HoleLoadingRuleTest items. Each test is a data kind, a comparison and a value string,
 * and the string becomes display text with unit conversion. A HoleLoadingTable owns
 * HoleLoadingTableItem records, each an array of deck lengths, which Sort orders by total length
 * so Interpolate can binary-search them. Every type reads and writes itself through
 * XmlExtendedReader and XmlExtendedWriter, and Clone on the rule, test and table fills a fresh
 * instance via AssignData.
 */
using System;
using System.Xml.Serialization;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using System.Xml;
using System.Xml.Schema;
using System.Collections;
using System.Collections.Generic;
using QuateLio;
using Galmevo;
using System.Data;
using Galmevo.RMLibrary;
using static QuateLio.UndoManager;
using Galmevo.CommonDesign.Properties;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// Pairs an explosive with a profile threshold and a comparison, and exposes the condition and
    /// the explosive as display text through two computed properties.
    /// </summary>
    [XSerializable]
    public class ProfileAlternate : IXmlSerializable      // The different explosives used in different conditions for profile calcs
    {
        public ExplResource Explosive { get; set; }
        public double ProfileValue { get; set; }
        public RuleCondition Condition { get; set; }
        #region Properties
        /// <summary>
        /// GetConditionStr gives rcGreaterThan its own text; every other condition shows the
        /// less-than-or-equal text, including the rcLessThan that the one-argument constructor
        /// sets.
        /// </summary>
        public string ConditionStr => GetConditionStr();
        public string ExplosiveName => GetExplosiveName();
        #endregion
        #region Constructors
        public ProfileAlternate() { }
        private string GetConditionStr()
        {
            if (Condition== RuleCondition.rcGreaterThan)
                return StrResources.stGreaterThan;
            return StrResources.stLessThanOrEqual;
        }
        private string GetExplosiveName()
        {
            // With no explosive set this returns an empty string, so callers get text rather than
            // an exception.
            if (Explosive != null) return Explosive.GetEditStr();
            return "";
        }

        /// <summary>
        /// A new alternate starts with a profile value of 5.0 and the rcLessThan condition. The
        /// parameterless constructor instead leaves the explosive null, the value at 0 and the
        /// condition at the enum's zero value.
        /// </summary>
        public ProfileAlternate(ExplResource expl)
        {
            Explosive = expl;
            ProfileValue = 5.0;
            Condition = RuleCondition.rcLessThan;
        }
        #endregion

        #region IXmlSerializable Members
        public XmlSchema GetSchema()
        {
            return (null);
        }

        public void ReadXml(XmlReader reader)
        {
            // The reader must be an XmlExtendedReader; for any other reader the as cast gives null
            // and the first call throws NullReferenceException. The element names Expl, Value and
            // Condition must match those written by WriteXml.
            XmlExtendedReader xr = reader as XmlExtendedReader;
                Explosive = (ExplResource)xr.ReadObjectValue("Expl");
                // The explosive resource that was just read is passed to BaseResource.AddRef
                // before the remaining values are read.
                BaseResource.AddRef(Explosive);
                ProfileValue = xr.ReadDouble("Value",ProfileValue);
                Condition = (RuleCondition)xr.ReadEnum("Condition", typeof(RuleCondition));
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter xw = writer as XmlExtendedWriter;
            xw.WriteValue("Expl", Explosive);
            xw.WriteValue("Value", ProfileValue);
            xw.WriteValue("Condition", Condition);
        }
        #endregion
    }
    /// <summary>
    /// The rule that decsribes what load to apply to a hole
    /// </summary>
    [XSerializable]
    public class HoleLoadingRule : IXmlSerializable, ICloneable, IUndoDataObject
    {
        /// <summary>
        /// The rule owns _Loading, and both the constructor and ReadXml set its LoadingType to
        /// Template. Conditions hands out the live _Conditions list, so callers can edit the tests
        /// directly.
        /// </summary>
        private string _Description;
        private List<HoleLoadingRuleTest> _Conditions;
        private HoleLoading _Loading;

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public HoleLoadingRule()
        {
            _Description = "";
            _Loading = new HoleLoading();
            _Loading.LoadingType = HoleLoadingType.Template;
            _Conditions = new List<HoleLoadingRuleTest>();
        }
        #endregion
        #region Properties
        public string Description { get { return _Description; } set { _Description = value; } }
        /// <summary>
        /// Loading and Conditions have no setters. Only ReadXml replaces the loading object and
        /// only AssignData replaces the list; callers otherwise change the returned instances in
        /// place.
        /// </summary>
        public HoleLoading Loading { get { return _Loading; } }
        public List<HoleLoadingRuleTest> Conditions { get { return _Conditions; } }
        #endregion
        #region Methods
        /// <summary>
        /// add new condition to set
        /// </summary>
        public HoleLoadingRuleTest AddCondition(RuleDataValue dataParam, RuleCondition condition, string dataValue)
        {
            // The new test is added at the end of the list and is also returned, so the caller can
            // adjust it further.
            HoleLoadingRuleTest result = new HoleLoadingRuleTest(dataParam, condition, dataValue);
            _Conditions.Add(result);
            return result;
        }
        public bool DeleteCondition(int iCondition)
        {
            // An out-of-range index, including -1, returns false and leaves the list unchanged
            // rather than throwing.
            if (iCondition < 0 || iCondition >= _Conditions.Count) return false;
            _Conditions.RemoveAt(iCondition);
            return true;
        }

        public bool DeleteConditionType(RuleDataValue conditionType)
        {
            bool result = false;

            // Walks backwards so that RemoveAt never shifts an element that is still to be
            // visited. With types [A, B, A] and A removed, index 2 goes, index 1 stays and index 0
            // goes, which leaves [B] and returns true. An empty list or no match returns false.
            for (int i=_Conditions.Count-1; i>-1; i--)
            {
                if (_Conditions[i].DataValueType == conditionType)
                {
                    _Conditions.RemoveAt(i);
                    result = true;
                }
            }
            return result;
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2} conditions", GetType().Name, _Description, _Conditions.Count);
        }
        #endregion
        #region IXmlSerializable Members
        public XmlSchema GetSchema()
        {
            return (null);
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader xr = reader as XmlExtendedReader;
            _Description = xr.ReadString("Description");
            _Loading = (HoleLoading)xr.ReadObjectValue("Loading");
            // After reading, the loading is forced back to Template to match the default
            // constructor, whatever type the stored data carried.
            _Loading.LoadingType = HoleLoadingType.Template;
            xr.ReadList("Conditions", _Conditions);
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter xw = writer as XmlExtendedWriter;
            xw.WriteValue("Description", _Description);
            xw.WriteValue("Loading",_Loading);
            xw.WriteList("Conditions", _Conditions);
        }
        #endregion
        #region ICloneable Members
        public object Clone()
        {
            HoleLoadingRule cloned = new HoleLoadingRule();
            // Clone starts from a default rule and copies everything across with AssignData. The
            // copy therefore keeps its own Loading object and gets its condition list from
            // DeepCloneList.
            cloned.AssignData(this, default(AssignDataType));
            return (cloned);
        }
        #endregion
        #region IUndoDataObject Members

        /// <summary>
        /// The undo members below carry no state: Collection always returns null and ignores
        /// writes, the link and edit hooks do nothing, and UndoSize reports 1.
        /// </summary>
        public System.Collections.IList Collection
        {
            get { return null; }
            set { }
        }

        public void AssignData(object anObj, AssignDataType assignType)

        {
            HoleLoadingRule aH = anObj as HoleLoadingRule;
            // assignType is never consulted. A null source, or one that is not a HoleLoadingRule,
            // throws ArgumentException before any field changes.
            if (aH == null) throw new ArgumentException("Attempted AssignData from non HoleLoadingRule object");

            _Description = aH._Description;
            // The existing Loading object is filled in place rather than replaced, so references
            // to it held elsewhere still point at the current data. The conditions are replaced by
            // a new list built with DeepCloneList.
            _Loading.AssignData(aH._Loading);
            _Conditions = CalnozaUtils.DeepCloneList<HoleLoadingRuleTest>(aH._Conditions);
        }

        public void Link() { }
        public void Unlink() { }
        public void MarkEdit() { }
        public void Invalidate(QuateLio.UndoOperation.UndoOperationType uType) { }

        public int UndoSize()
        {
            return 1;
        }
        #endregion
    }
    /// <summary>
    /// A component of a hole loading rule
    /// </summary>
    [XSerializable]
    public class HoleLoadingRuleTest : IXmlSerializable, ICloneable, IUndoDataObject
    {
        /// <summary>
        /// A test is stored as a data kind, a comparison and a raw value string. The string is
        /// parsed only for display, so numbers, list indices, booleans and hole ids all share the
        /// one field.
        /// </summary>
        private RuleDataValue _DataValueType;
        private RuleCondition _ConditionType;
        private string _Value;

        #region Constructors
        public HoleLoadingRuleTest()
        {
            // A default test is hole length greater than 10, where 10 is the stored value before
            // any unit conversion.
            _DataValueType = RuleDataValue.HoleLength;
            _ConditionType = RuleCondition.rcGreaterThan;
            _Value = "10";
        }

        public HoleLoadingRuleTest(RuleDataValue dataParam, RuleCondition condition, string dataValue)
        {
            _DataValueType = dataParam;
            _ConditionType = condition;
            _Value = dataValue;
        }
        #endregion
        #region Properties
        public RuleDataValue DataValueType { get { return _DataValueType; } set { _DataValueType = value; } }
        public RuleCondition ConditionType { get { return _ConditionType; } set { _ConditionType = value; } }
        public string Value { get { return _Value; } set { _Value = value; } }
        public string DisplayCondition { get { return GetDisplayStr(); } }
        #endregion
        #region Methods
        private string GetDisplayStr()
        {
            string valueDisplay = _Value;
            string paramStr = "";
            string condnStr = "";
            // This array is indexed by the integer value of RuleDataValue, so its order must
            // follow that enum's member order exactly. A value past the end of the array throws
            // IndexOutOfRangeException.
            string[] datastr = {StrResources.stHoleLength,StrResources.stWater,StrResources.stDiameter,StrResources.stHoleAngle,
                                StrResources.stBurden,StrResources.stSpacing,StrResources.stBenchHeight,StrResources.stRowNum,
                                StrResources.stBackRowNum,StrResources.stHoleType,StrResources.stBackFill,StrResources.stHoleArea,
                                StrResources.stWetSides,StrResources.stSegLength1,StrResources.stSegLength2,StrResources.stSegLength3,
                                StrResources.stSegLength4,StrResources.stSegLength5,StrResources.stSegLength6,StrResources.stSegLength7,
                                StrResources.stMaterialType, StrResources.stHoleId, StrResources.stInterceptA, StrResources.stInterceptB,
                                StrResources.stInterceptC, StrResources.stInterceptD, StrResources.stInterceptE, StrResources.stInterceptF,
                                StrResources.stInterceptAToe, StrResources.stInterceptBToe, StrResources.stInterceptCToe,
                                StrResources.stInterceptDToe, StrResources.stInterceptEToe, StrResources.stInterceptFToe, StrResources.stHoleTemperature,
                                StrResources.stInterceptG, StrResources.stInterceptH, StrResources.stInterceptI, StrResources.stInterceptJ, StrResources.stInterceptK,
                                StrResources.stInterceptL, StrResources.stInterceptGToe, StrResources.stInterceptHToe, StrResources.stInterceptIToe,
                                StrResources.stInterceptJToe, StrResources.stInterceptKToe, StrResources.stInterceptLToe, StrResources.stSegLength8,
                                StrResources.stSegLength9, StrResources.stSegLength10, StrResources.stSegLength11, StrResources.stSegLength12,
                                StrResources.stSegLength13, StrResources.stFirstIntercept, StrResources.stCrossesGrade, StrResources.stIsWet, StrResources.stIsCordTTraced,
                                StrResources.stDeckLength, StrResources.stChargeNumt, StrResources.stDeckStart, StrResources.stDeckEnd, StrResources.stDeckMiddle,
                                StrResources.stNumInitiators, StrResources.stNumEBS, StrResources.stMaxProfile, StrResources.stMinProfile, StrResources.stAverageProfile,
                                StrResources.stSpecificEnergy, StrResources.stDeckLen1, StrResources.stDeckLen2, StrResources.stDeckLen3, StrResources.stDeckLen4,
                                StrResources.stDeckLen5, StrResources.stDeckLen6, StrResources.stDeckLen7, StrResources.stDeckLen8,
                                StrResources.stUnchargedCollar};
            paramStr = datastr[(int)_DataValueType];
            // The cast condition picks from positions 0 to 4 in this order: less-than-or-equal,
            // equal, greater-than, includes and matches.
            string[] condstr = { StrResources.stLessThanOrEqual,StrResources.stEqual,StrResources.stGreaterThan, StrResources.stIncludes, StrResources.stMatches };
            condnStr = condstr[(int)_ConditionType];
            // Hole ids are shown exactly as stored. Every other kind is parsed into val and then
            // formatted according to its kind.
            if (_DataValueType != RuleDataValue.HoleID)
            {

                double val;
                CalnozaUtils.TryParseDoubleAU(_Value, out val);
                switch (_DataValueType)
                {
                    // When a blast context with default values exists, the stored index selects a
                    // name from its material type list. Otherwise the index is shown counting from
                    // 1, so a stored "0" displays as "1".
                    case RuleDataValue.MaterialType:
                        if (BlastContext.Context != null && BlastContext.Context.SPDefaultValues != null)
                            valueDisplay = BlastContext.Context.SPDefaultValues.MaterialTypes[Convert.ToInt32(_Value)];
                        else
                            valueDisplay = (Convert.ToInt32(val) + 1).ToString();
                        break;
                    // Works like the material case, but uses the context's hole type names.
                    // Without a context the index is again shown counting from 1.
                    case RuleDataValue.HoleType:
                        if (BlastContext.Context != null && BlastContext.Context.SPDesignData != null && BlastContext.Context.SPDesignData != null)
                            valueDisplay = BlastContext.Context.HoleTypeNames[Convert.ToInt32(_Value)];
                        else
                            valueDisplay = (Convert.ToInt32(val) + 1).ToString();
                        break;
                    case RuleDataValue.FirstIntercept:
                        // A value of 0 means none, and 1 to 12 map to letters counted up from
                        // character code 65: 1 gives A, 3 gives C and 12 gives L. Any other value
                        // shows as empty text.
                        switch (Convert.ToInt32(val))
                        {
                            case 0: valueDisplay = StrResources.stNone;break;
                            case 1: case 2: case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
                                valueDisplay = Convert.ToString((char)(65 + val - 1));break;
                            default: valueDisplay = "";break;
                        }
                        break;
                    // Row and reverse row numbers skip unit conversion and show the raw string, so
                    // "3" stays "3" instead of becoming "3.0".
                    case RuleDataValue.RowNumber:
                        valueDisplay = _Value;
                        break;
                    case RuleDataValue.RevRowNumber:
                        valueDisplay = _Value;
                        break;
                    case RuleDataValue.HoleAngle:
                        // The stored angle is in degrees and is turned into radians before
                        // UnitsMgr converts it for display; for example, 90 becomes π/2, about
                        // 1.5708. The less-than-or-equal and greater-than conditions are then
                        // reworded with the inclined-less and inclined-more texts.
                        val = UnitsMgr.Convert(val / 180.0 * Math.PI, UnitType.utInclinationAngle);
                        valueDisplay = val.ToString("F1");
                        if (_ConditionType==RuleCondition.rcLessThanOrEqual)
                            condnStr = StrResources.stInclindedLess;
                        else if (_ConditionType == RuleCondition.rcGreaterThan)
                            condnStr = StrResources.stInclindedMore;
                        break;
                    case RuleDataValue.HoleArea:
                        // Area, diameter, temperature and specific energy each convert with their
                        // own unit type and show one decimal place through the F1 format.
                        val = UnitsMgr.Convert(val, UnitType.utArea);
                        valueDisplay = val.ToString("F1");
                        break;
                    case RuleDataValue.HoleDiameter:
                        val = UnitsMgr.Convert(val, UnitType.utDiameter);
                        valueDisplay = val.ToString("F1");
                        break;
                    case RuleDataValue.Temperature:
                        val = UnitsMgr.Convert(val, UnitType.utTemperature);
                        valueDisplay = val.ToString("F1");
                        break;
                    case RuleDataValue.SpecificEnergy:
                        val = UnitsMgr.Convert(val, UnitType.utSpecificEnergy);
                        valueDisplay = val.ToString("F1");
                        break;
                    case RuleDataValue.IsWet:
                        // XmlConvert.ToBoolean accepts "true", "false", "1" and "0" and throws
                        // FormatException on anything else.
                        bool boolVal = XmlConvert.ToBoolean(_Value);
                        valueDisplay = boolVal ? StrResources.stTrue : StrResources.stFalse;
                        break;
                    default:
                        // Every kind not handled above is treated as a length, converted with
                        // utLength and shown to one decimal place.
                        val = UnitsMgr.Convert(val, UnitType.utLength);
                        valueDisplay = val.ToString("F1");
                        break;
                }
            }

            // The parameter name, the condition text and the value text are joined by single
            // spaces, in that order.
            return paramStr + " " + condnStr + " " + valueDisplay;
        }
        public override string ToString()
        {
            return string.Format("{0} {1}", GetType().Name, GetDisplayStr());
        }
        #endregion
        #region IXmlSerializable Members
        public XmlSchema GetSchema()
        {
            return (null);
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader xr = reader as XmlExtendedReader;
            // The names DataType, TestType and ValueStr must stay in step with WriteXml. _Value
            // comes back as text and is not checked here.
            _DataValueType = (RuleDataValue)xr.ReadEnum("DataType", typeof(RuleDataValue));
            _ConditionType = (RuleCondition)xr.ReadEnum("TestType", typeof(RuleCondition));
            _Value = xr.ReadString("ValueStr");
        }

		public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter xw = writer as XmlExtendedWriter;
            xw.WriteValue("DataType", _DataValueType);
            xw.WriteValue("TestType", _ConditionType);
            xw.WriteValue("ValueStr", _Value);
        }
        #endregion
        #region ICloneable Members
        public object Clone()
        {
            HoleLoadingRuleTest cloned = new HoleLoadingRuleTest();
            // Clone fills a default test through AssignData, so all three fields come from the
            // source.
            cloned.AssignData(this, default(AssignDataType));
            return (cloned);
        }
        #endregion
        #region IUndoDataObject Members

        public System.Collections.IList Collection
        {
            get { return null; }
            set { }
        }

        public void AssignData(object anObj, AssignDataType assignType)
        {
            HoleLoadingRuleTest aHR = anObj as HoleLoadingRuleTest;
            // assignType is ignored. A null or foreign source throws ArgumentException and leaves
            // the target unchanged.
            if (aHR == null) throw new ArgumentException("Attempted AssignData from non HoleLoadingRuleTest object");
            _Value = aHR._Value;
            _ConditionType = aHR._ConditionType;
            _DataValueType = aHR._DataValueType;
        }

        public void Link() { }
        public void Unlink() { }
        public void MarkEdit() { }
        public void Invalidate(QuateLio.UndoOperation.UndoOperationType uType) { }

        public int UndoSize()
        {
            return 1;
        }
        #endregion
    }
    /// <summary>
    /// A data table of charged explosive interval and deck interval columns (each item is a charged explosive interval (row) of the data table)
    /// </summary>
    /// <remarks>
    /// There is a record for each charged explosive interval in the hole. Generally this data
    /// is used to fill a ORDataTable that is called "Current loading"
    /// </remarks>
    [XSerializable]
    public class HoleLoadingTable : IXmlSerializable, ICloneable
    {
        /// <summary>
        /// _NDecks sets the deck count of each new record and the length of the arrays that
        /// Interpolate returns. AddRecord appends without sorting, so Sort or SetNDecks must run
        /// before Interpolate depends on the order of _Records.
        /// </summary>
        private int _NDecks;
        private List<HoleLoadingTableItem> _Records;

        #region Properties
        public int NumRecords { get { return _Records.Count; } }
        public int NumDecks { get { return _NDecks; } set { SetNDecks(value); } }
        /// <summary>
        /// A table with no records is inactive, and FirstLength and LastLength then return 0.
        /// </summary>
        public bool IsActive { get { return _Records.Count > 0; } }
        #endregion
        #region Constructors
        public HoleLoadingTable()
        {
            _NDecks = 0;
            _Records = new List<HoleLoadingTableItem>();
        }

        /// <summary>
        /// Sets only the deck count. Records are added later with AddRecord, and each one is sized
        /// to the deck count at the moment it is added.
        /// </summary>
        public HoleLoadingTable(int n)
            : this()
        {
            _NDecks = n;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Access class items i.e. rows from the HoleLoadingTable
        /// </summary>
        public HoleLoadingTableItem this[int i]
        {
            // Returns the live record, so changing its deck lengths edits the table directly and
            // can break the sort order.
            get { return (_Records[i]); }
        }

        public override string ToString()
        {
            string result = string.Format("HoleLoadingTable {0} decks {1} records ", _NDecks, NumRecords);
            foreach (HoleLoadingTableItem hlti in _Records)
            {
                result += string.Format("{0:f2} ", hlti.SegmentLength);
            }
            return result;
        }

        public HoleLoadingTableItem AddRecord()
        {
            // The new record is appended at the end without re-sorting, and its deck array has
            // _NDecks entries.
            HoleLoadingTableItem hli = new HoleLoadingTableItem(_NDecks);
            _Records.Add(hli);
            return hli;
        }

        public void DeleteRecord(int n)
        {
            // An invalid index throws ArgumentOutOfRangeException from List.RemoveAt.
            _Records.RemoveAt(n);
        }

        public void DeleteRecord(HoleLoadingTableItem item)
        {
            // Removes the first equal record. The item class shows no Equals override, so equality
            // here means the same reference; an item that is not in the list is ignored.
            _Records.Remove(item);
        }

        public void Clear()
        {
            _Records.Clear();
        }

        public void SetNDecks(int n)
        {
            // Every record is resized to n, keeping its leading decks and padding or dropping the
            // rest. The list is then re-sorted, because dropping decks changes segment lengths and
            // can reorder records.
            _NDecks = n;
            foreach (HoleLoadingTableItem hli in _Records)
                hli.SetNumDecks(n);
            Sort();
        }

        public void Sort()
        {
            // Relies on HoleLoadingTableItem.CompareTo: ascending segment length, with ties put in
            // order of fewer positive decks first.
            _Records.Sort();
        }

        /// <summary>
        /// Like LastLength, this measures only the first nDecks decks of the record rather than its
        /// whole segment length.
        /// </summary>
        public double FirstLength(int nDecks)
        {
            if (IsActive)
                return (GetLength(0, nDecks));
            return 0.0;
        }

        public double LastLength(int nDecks)
        {
            if (IsActive)
                return (GetLength(_Records.Count - 1, nDecks));
            return 0.0;
        }

        public double GetLength(int irec, int nDecks)
        {
            double result = 0.0;
            // Sums only the first nDecks deck lengths of record irec, so the result can differ
            // from SegmentLength. For decks [2, 3, 4] and nDecks 2 it returns 5, while
            // SegmentLength is 9. An nDecks larger than the record's deck count throws
            // IndexOutOfRangeException.
            for (int i = 0; i < nDecks; i++)
                result += _Records[irec][i];
            return result;
        }

        private double SumDecks(double[] decks, int nDecks)
        {
            double result = 0.0;
            for (int i = 0; i < nDecks; i++)
                result += decks[i];
            return result;
        }


        /// <summary>
        /// Produces deck lengths for a hole of length aLength, measuring each record by its first
        /// nDecks decks. When aLength falls outside the table, deck ivary absorbs the difference.
        /// The binary search assumes the records are in ascending order of that measure, and every
        /// path returns an array of _NDecks entries.
        /// </summary>
        public void Interpolate(double aLength, int ivary, int nDecks, out double[] decks)
        {
            int ilo, ihi, iftop, ia;
            double f1, f2, a;

            ilo = 0;
            ihi = _Records.Count - 1;
            decks = new double[_NDecks];

            // Shorter than the first record: start from a copy of that record and, unless ivary is
            // negative, trim deck ivary until the first nDecks decks sum to aLength within 0.001.
            // For [2, 3, 4] with aLength 6 and ivary 2, the excess is 3, so deck 2 drops from 4 to
            // 1.
            if (aLength < FirstLength(nDecks))
            {
                ilo = 0;
                for (iftop = 0; iftop < _NDecks; iftop++)
                    decks[iftop] = this[ilo][iftop];

                if (ivary < 0)
                    return;

                a = SumDecks(decks, nDecks);

                while (a > aLength + 0.001)
                {
                    if (decks[ivary] > a - aLength)
                        decks[ivary] = decks[ivary] - a + aLength;
                    else
                    {
                        // When deck ivary cannot take the whole excess it is set to zero. For [2,
                        // 3, 4] with aLength 5 and ivary 2, deck 2 holds 4, which is not more than
                        // the excess of 4, so it becomes 0. The sum then drops to 5 and the loop
                        // ends with [2, 3, 0].
                        decks[ivary] = 0.0;
                        // Scanning downward and overwriting ivary at each positive deck leaves
                        // ivary on the lowest-index deck that still has length.
                        for (int i = Math.Min(decks.Length, nDecks) - 1; i >= 0; i--)
                        {
                            if (decks[i] > 0)
                                ivary = i;
                        }
                    }
                    a = SumDecks(decks, nDecks);
                }
                return;
            }

            // Longer than the last record: copy that record and add the whole shortfall to deck
            // ivary, so ivary must be a valid index here. A last record of [2, 3, 4] with aLength
            // 12 and ivary 1 gives [2, 6, 4].
            if (aLength > LastLength(nDecks))
            {
                ilo = ihi;
                for (int i = 0; i < _NDecks; i++)
                    decks[i] = this[ilo][i];

                a = SumDecks(decks, nDecks);
                decks[ivary] += aLength - a;
                return;
            }
            // The binary search narrows ilo and ihi to adjacent records whose lengths bracket
            // aLength, with the length at ilo never above aLength. With a single record, both stay
            // at 0.
            while (ihi - ilo > 1)
            {
                ia = (ihi + ilo) / 2;
                if (GetLength(ia, nDecks) <= aLength)
                    ilo = ia;          /* search higher half of list */
                else
                    ihi = ia;                   /* search lower half of list */

            }

            // f1 is how far aLength lies from the ilo record toward the ihi record. Records of
            // length 10 [4, 6] and 20 [8, 12] with aLength 15 give f1 = 0.5 and decks [6, 9].
            // Equal lengths give a zero span, so f1 is set to 0 and the ilo record is copied with
            // no division.
            a = GetLength(ihi, nDecks) - GetLength(ilo, nDecks);
            if (a == 0)
                f1 = 0.0;
            else
                f1 = (aLength - GetLength(ilo, nDecks)) / a;

            f2 = 1.0 - f1;


            // All _NDecks decks are blended, including any beyond nDecks that played no part in
            // the search.
            decks = new double[_NDecks];
            for (int i = 0; i < _NDecks; i++)
            {
                decks[i] = f1 * this[ihi][i] + f2 * this[ilo][i];
            }
        }
        #endregion

        #region Data conversion routines

        public void AssignData(HoleLoadingTable CopyFrom)
        {
            _NDecks = CopyFrom._NDecks;
            // Copies the deck count, then passes this table's existing record list and the source
            // list to CalnozaUtils.DeepCopyList.
            CalnozaUtils.DeepCopyList<HoleLoadingTableItem>(_Records, CopyFrom._Records);
        }

        /// <summary>
        /// Make Data Table to display hole loading summary table
        /// </summary>
        public DataTable MakeDataTable(int topDeck)
        {
            // The layout is transposed relative to the records. Each record becomes a column
            // captioned with its segment length in display units, and each deck becomes a row. Row
            // labels count down from topDeck, so topDeck 5 with three decks gives Deck 5, Deck 4
            // and Deck 3. Column 0 holds the labels as strings, and the other columns hold doubles
            // in display length units.
            DataTable myTable = new DataTable();
            myTable.Columns.Add(new DataColumn("Seg0", typeof(string)));
            myTable.Columns[0].Caption = "Decks";
            for (int i = 0; i < _Records.Count; i++)
            {
                myTable.Columns.Add(new DataColumn("Seg" + (i + 1).ToString(), typeof(double)));
                // The caption pattern takes its number format from
                // UIEditControlsMgr.DecimalFormatStr("DECK_LENGTH") and appends the length unit
                // string in parentheses.
                myTable.Columns[i + 1].Caption = string.Format("{0:" + Galmevo.WinForms.UIEditControlsMgr.DecimalFormatStr("DECK_LENGTH") + "} ({1})", QuateLio.UnitsMgr.Convert(_Records[i].SegmentLength, QuateLio.UnitType.utLength), QuateLio.UnitsMgr.UnitStr(QuateLio.UnitType.utLength));
            }
            for (int i = 0; i < _NDecks; i++)
            {
                DataRow row = myTable.NewRow();
                row[0] = "Deck " + (topDeck - i).ToString();
                for (int j = 0; j < _Records.Count; j++)
                    row[j + 1] = QuateLio.UnitsMgr.Convert(_Records[j][i], QuateLio.UnitType.utLength);
                myTable.Rows.Add(row);
            }
            return (myTable);
        }
        #endregion
        #region ICloneable Members
        public object Clone()
        {
            // Clone builds an empty table and copies the deck count and records into it via
            // AssignData.
            HoleLoadingTable cloned = new HoleLoadingTable();
            cloned.AssignData(this);
            return (cloned);
        }
        #endregion
        #region IXmlSerializable Members
        public XmlSchema GetSchema()
        {
            return (null);
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader xr = reader as XmlExtendedReader;
            // NDecks and Records must match the names WriteXml uses. Loaded records are neither
            // resized to _NDecks nor re-sorted here.
            _NDecks = xr.ReadInt("NDecks");
            xr.ReadList("Records", _Records);
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter xw = writer as XmlExtendedWriter;
            xw.WriteValue("NDecks", _NDecks);
            xw.WriteList("Records", _Records);
        }
        #endregion
    }
    /// <summary>
    /// A class to store explosive charge information for a certain interval or section of a blasthole. i.e. each item is a charged explosive interval of a loading (row)
    /// </summary>
    [XSerializable]
    public class HoleLoadingTableItem : IXmlSerializable, ICloneable, IComparable
    {
        /// <summary>
        /// Holds one length per deck in internal length units. The array's Length is the deck
        /// count, and SegmentLength is the sum of its entries.
        /// </summary>
        private double[] _DeckLengths;

        #region Constructors
        public HoleLoadingTableItem()
        {
            _DeckLengths = new double[0];
        }

        /// <summary>
        /// Allocates n decks, and .NET zero-initialises a new double array, so every deck starts at
        /// 0.
        /// </summary>
        public HoleLoadingTableItem(int n)
        {
            _DeckLengths = new double[n];
            for (int i = 0; i > n; i++)
                _DeckLengths[i] = 0;
        }
        #endregion
        #region Properties
        public int NumDecks { get { return _DeckLengths.Length; } }
        /// <summary>
        /// Access data for each deck 'column'
        /// </summary>
        public double this[int i]
        {
            // The indexer passes straight to the array, so an index outside 0 to NumDecks-1 throws
            // IndexOutOfRangeException.
            get { return (_DeckLengths[i]); }
            set { _DeckLengths[i] = value; }
        }

        public double SegmentLength
        {
            get
            {
                // Sums every deck, whereas HoleLoadingTable.GetLength may take only the first few.
                double result = 0;
                foreach (double deckLen in _DeckLengths)
                    result += deckLen;
                return (result);
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Set number of decks
        /// </summary>
        public void SetNumDecks(int n)
        {
            // Keeps the leading values and cuts or zero-pads the array to length n. [1, 2, 3]
            // becomes [1, 2, 3, 0, 0] for n 5 and [1, 2] for n 2.
            double[] oldValues = _DeckLengths;
            _DeckLengths = new double[n];
            for (int i = 0; i < Math.Min(n, oldValues.Length); i++)
                _DeckLengths[i] = oldValues[i];
            for (int i = Math.Min(n, oldValues.Length); i < n; i++)
                _DeckLengths[i] = 0;
        }
        public override string ToString()
        {
            string result = string.Format("Loading table item {0:f2} [", SegmentLength);
            foreach (double d in _DeckLengths)
                result += d.ToString("f2") + " ";
            result += "]";
            return (result);
        }
        #endregion
        #region Data Conversion

        /// <summary>
        /// Copy from another item
        /// </summary>
        public void AssignData(object anObj)
        {
            HoleLoadingTableItem anHLT = anObj as HoleLoadingTableItem;
            if (anHLT == null) throw new ArgumentException("Attempted AssignData from non HoleLoadingTableItem object");
            // The array is cloned, so the two items never share deck storage. A null or foreign
            // source throws ArgumentException.
            _DeckLengths = (double[])anHLT._DeckLengths.Clone();
        }

        /// <summary>
        /// Make Data Table
        /// </summary>
        public DataTable MakeDataTable(int topDeck)
        {
            // Builds one row per deck, labelled counting down from topDeck, with lengths converted
            // to display units; SetFromTable reads this same layout back.
            DataTable myTable = new DataTable();
            myTable.Columns.Add(new DataColumn("Deck", typeof(string)));
            myTable.Columns[0].Caption = "Deck";
            myTable.Columns.Add(new DataColumn("Length", typeof(double)));
            myTable.Columns[1].Caption = string.Format("Length ({0})", QuateLio.UnitsMgr.UnitStr(QuateLio.UnitType.utLength));
            for (int i = 0; i < _DeckLengths.Length; i++)
            {
                DataRow row = myTable.NewRow();
                row[0] = "Deck " + (topDeck - i).ToString();
                row[1] = QuateLio.UnitsMgr.Convert(_DeckLengths[i], QuateLio.UnitType.utLength);
                myTable.Rows.Add(row);
            }
            return (myTable);
        }
        public void SetFromTable(DataTable table)
        {
            int deckNum = 0;
            // Reads column 1 of each row in order and converts it back from display units with
            // ConvertExternal. Rows beyond the deck count are skipped, and decks with no matching
            // row keep their values. Each cell must hold a double, or the cast throws
            // InvalidCastException.
            foreach (DataRow row in table.Rows)
            {
                if (deckNum < _DeckLengths.Length)
                {
                    _DeckLengths[deckNum] = QuateLio.UnitsMgr.ConvertExternal((double)row[1],QuateLio.UnitType.utLength);
                }
                deckNum++;
            }
        }
        #endregion
        #region ICloneable Members
        public object Clone()
        {
            // The _DeckLengths array is cloned as well, so the copy's decks are independent of
            // the original, as with AssignData.
            HoleLoadingTableItem cloned = (HoleLoadingTableItem)this.MemberwiseClone();
            cloned._DeckLengths = (double[])_DeckLengths.Clone();
            return (cloned);
        }
        #endregion
        #region IXmlSerializable Members
        public XmlSchema GetSchema()
        {
            return (null);
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader xr = reader as XmlExtendedReader;
            // ReadArray replaces the array through ref, so the deck count comes from the stored
            // data rather than from any earlier SetNumDecks.
            xr.ReadArray("Lengths", ref _DeckLengths);
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter xw = writer as XmlExtendedWriter;
            xw.WriteArray("Lengths", _DeckLengths);
        }
        #endregion
        #region IComparable Members

        private int NumNonZeroDecks()
        {
            // Only lengths strictly above zero are counted; zero and negative decks are left out.
            int nNonZeroDecks = 0;
            for (int i = 0; i < _DeckLengths.Length; i++)
            {
                if (_DeckLengths[i] > 0)
                    nNonZeroDecks++;
            }
            return nNonZeroDecks;
        }

        public int CompareTo(object obj)
        {
            // Orders items by total segment length, then by their number of positive decks, so
            // among equal totals the item spread over fewer decks comes first. For a null obj, or
            // one of another type, the as cast yields null and the member access throws
            // NullReferenceException.
            int cmp = SegmentLength.CompareTo((obj as HoleLoadingTableItem).SegmentLength);
            if (cmp == 0)
                cmp = NumNonZeroDecks().CompareTo((obj as HoleLoadingTableItem).NumNonZeroDecks());
            return cmp;
        }

        #endregion
    }
}
