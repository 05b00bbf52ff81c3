/*
 * Holds one detonator record of a blast download and converts it between several shapes: a byte
 * stream laid out by a format number, a parsed logger XML detonator through Populate, and
 * element-based XML through IXmlSerializable. Two families of data share the fields. Older records
 * keep raw flag and status bytes. Records whose LoggerType is LoggerII, or whose Format is 4 or
 * above, keep a flags object, a test result and an extra-hole marker, and the Flag and ExtraFlag
 * getters derive numeric codes from those. The static IkonFlag and IkonStatus helpers turn those
 * codes and the raw status bytes into display text.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Text;
using System.Collections.Generic;
using Calnoza.Utils.IO;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Classes;
using Galmevo.CommonDesign.Extensions;
using Galmevo.RMLibrary;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.Extensions;
using static Galmevo.SPUground.Classes.EncoderData;



namespace Galmevo.SPUground.Classes
{
  /// <summary>
  /// class for downlaod details, Ikon format data
  /// </summary>
  [XSerializable]
  public class SPIkonDetUpData : ICloneable, IXmlSerializable
  {
    /// <summary>
    /// Sets only Notes, so Format is 0 and the getters take the older-record path until a reader or
    /// AssignData fills the fields; Clone starts from this state.
    /// </summary>
    public SPIkonDetUpData()
    {
        _Notes = "";
    }

    public SPIkonDetUpData(ushort flag, string rowID, int holeID, int detNum, int detNr, uint detID,
        double delay, byte detStatus, byte detStatus2, double leakage, int sequence, int programStatus, int format,
        string holestring, double latitude, double longitude, CDDefinitions.EBSLoggerType loggerType, DateTime? timestamp,
        Guid? holeGuid = null, string loggerIIDetStatus = null, rootPatternBlasterLoggerHoleDetFlags loggerIIDetFlags = null,
        rootPatternBlasterLoggerHoleDetTestResult? loggerIIDetTestResult = null, bool? loggerIIDetExtraHole = null,
        bool? loggerIIDetDeletedHole = null, string drx = null, string drxID = null, string boosterID = null,
        int deckNum = -1, InitPointPosition detPosition = InitPointPosition.DipPosition, double detDepth = 0.0d, int chargeNum = 0,
        string wgExceptionType = "", string wgExceptionComment = "",
        string wgExceptionReason = "", WebGenTestResultType wgTestResult = WebGenTestResultType.OK)
    {
        _Flag = (byte)(flag & 0xff);
        _ExtraFlag = (byte)(flag >> 8);

        _RowID = rowID.StartsWith("@") ?
            (rowID.Length > 1 ? rowID.Substring(1) : "") :
            rowID;

        _HoleID = holeID;
        _HoleGuid = holeGuid;
        _DetNum = detNum;
        _DetNr = detNr;
        _DetID = detID;
        _Delay = delay;
        _DetStatus = detStatus;
        _DetStatus2 = detStatus2;

        _Leakage = leakage;
        _Sequence = sequence;
        _Format = format;
        _ProgramStatus = programStatus;

        _Notes = string.Empty;

        _HoleString = holestring;
        _Latitude = latitude;
        _Longitude = longitude;
        _Timestamp = timestamp;

        _loggerType = loggerType;
        _loggerIIDetStatus = loggerIIDetStatus;
        _loggerIIDetFlags = loggerIIDetFlags;
        _loggerIIDetTestResult = (loggerIIDetTestResult ?? rootPatternBlasterLoggerHoleDetTestResult.Not_Tested);
        _loggerIIDetExtraHole = (loggerIIDetExtraHole ?? false);
        _loggerIIDetDeletedHole = (loggerIIDetDeletedHole ?? false);

        _DrxID = drxID;
        _BoosterID = boosterID;
        _DeckNum = deckNum;
        _DetPosition = detPosition;
        _Depth = detDepth;
        _ChargeNum = chargeNum;
        _WgExceptionComment = wgExceptionComment;
        _WgExceptionReason = wgExceptionReason;
        _WgExceptionType = wgExceptionType;

        _WgTestResult = wgTestResult;

        // Override holes and dets that are considered missing during a WG
        if (_WgExceptionType == "MISSING_DET")
        {
            // Creates an empty flags object when none was supplied, so the missing bit below has
            // somewhere to go; a supplied object is changed in place, and the caller's instance
            // sees the added bit too.
            _loggerIIDetFlags = _loggerIIDetFlags ?? new rootPatternBlasterLoggerHoleDetFlags();

            // The reason picks the bit, and any reason not listed, including an empty string,
            // marks a plain missing detonator. The bit is ORed in, so bits already set on a passed
            // object stay alongside it.
            if (_WgExceptionReason == "BLOCKED_HOLE")
                _loggerIIDetFlags.Missing |= rootPatternBlasterLoggerHoleDetFlagsMissing.Blocked_hole;

            else if (_WgExceptionReason == "NOT_DRILLED")
                _loggerIIDetFlags.Missing |= rootPatternBlasterLoggerHoleDetFlagsMissing.Not_drilled;

            else if (_WgExceptionReason == "DELETED")
                _loggerIIDetFlags.Missing |= rootPatternBlasterLoggerHoleDetFlagsMissing.Deleted;

            else if (_WgExceptionReason == "CANNOT_LOG")
                _loggerIIDetFlags.Missing |= rootPatternBlasterLoggerHoleDetFlagsMissing.Cannot_log;

            else
                _loggerIIDetFlags.Missing |= rootPatternBlasterLoggerHoleDetFlagsMissing.Missing_det;
        }

        // A missing hole uses the same reason table as a missing detonator, so both exception
        // types produce identical flags; only one block can run because the type holds a single
        // value.
        if(_WgExceptionType == "MISSING_HOLE")
        {
            _loggerIIDetFlags = _loggerIIDetFlags ?? new rootPatternBlasterLoggerHoleDetFlags();

            if (_WgExceptionReason == "BLOCKED_HOLE")
                _loggerIIDetFlags.Missing |= rootPatternBlasterLoggerHoleDetFlagsMissing.Blocked_hole;

            else if (_WgExceptionReason == "NOT_DRILLED")
                _loggerIIDetFlags.Missing |= rootPatternBlasterLoggerHoleDetFlagsMissing.Not_drilled;

            else if (_WgExceptionReason == "DELETED")
                _loggerIIDetFlags.Missing |= rootPatternBlasterLoggerHoleDetFlagsMissing.Deleted;

            else if (_WgExceptionReason == "CANNOT_LOG")
                _loggerIIDetFlags.Missing |= rootPatternBlasterLoggerHoleDetFlagsMissing.Cannot_log;

            else
                _loggerIIDetFlags.Missing |= rootPatternBlasterLoggerHoleDetFlagsMissing.Missing_det;
        }
    }

    #region ctor
    /// <summary>
    /// Together with Format, this decides whether Flag, ExtraFlag and IsPartOfExtraHole derive
    /// their values or return stored bytes.
    /// </summary>
    public CDDefinitions.EBSLoggerType LoggerType { get { return _loggerType; } set { _loggerType = value; } }

    /// <summary>
    /// On the derived path, a single missing reason maps to its IkonFlag code (Blocked_hole gives
    /// 16, Not_drilled gives 48). Otherwise an extra detonator gives 32, and anything else gives 0.
    /// The switch compares whole values, so a Missing value holding more than one bit matches no
    /// case and falls through to the Extra test. Older records return the stored byte.
    /// </summary>
    public byte Flag { get {
            if (_loggerType == CDDefinitions.EBSLoggerType.LoggerII || _Format >= 4)
            {
                #region LoggerII
                if (_loggerIIDetFlags.IsNull())
                    return 0;

                if (_loggerIIDetFlags.Missing != rootPatternBlasterLoggerHoleDetFlagsMissing.NotMissing)
                {
                    switch (_loggerIIDetFlags.Missing)
                    {
                        case rootPatternBlasterLoggerHoleDetFlagsMissing.Missing_det: return 18;
                        case rootPatternBlasterLoggerHoleDetFlagsMissing.Blocked_hole: return 16;
                        case rootPatternBlasterLoggerHoleDetFlagsMissing.Not_drilled: return 48;
                        case rootPatternBlasterLoggerHoleDetFlagsMissing.Cannot_log: return 49;
                        case rootPatternBlasterLoggerHoleDetFlagsMissing.Deleted: return 20;
                        case rootPatternBlasterLoggerHoleDetFlagsMissing.Not_logged: return 255;
                    }
                }

                if (_loggerIIDetFlags.Extra)
                    return 32;

                return 0;
                #endregion
            }
            else
            {
                #region LoggerI
                return _Flag;
                #endregion
            }
        } set
        {
            // Only the stored byte changes, and the derived path never reads it, so setting Flag
            // on a LoggerII or format 4 record does not change what the getter returns.
            _Flag = value;
        } }

    /// <summary>
    /// Joins up to four parts with commas in a fixed order: extra hole, missing reason, extra
    /// detonator, leakage. For example, an extra hole whose flags hold Blocked_hole and Leaky gives
    /// the extra-hole, blocked-hole and leakage texts separated by ", ". A record with none of
    /// these gives an empty string.
    /// </summary>
    public string LoggerIIDetFlagSummary
    {
        get
        {
            var result = _loggerIIDetExtraHole ? strResources.stExtraHole : string.Empty;
            var detFlagDesc = LoggerIIDetMissingFlagDescription();
            // The separator is added only when both sides are non-empty, so a record with just a
            // missing reason has no leading comma.
            if (result.IsNotNullOrEmpty() && detFlagDesc.IsNotNullOrEmpty())
                result += ", ";
            result += detFlagDesc;

            if (_loggerIIDetFlags.IsNotNull())
            {
                if (_loggerIIDetFlags.Extra)
                {
                    if (result.IsNotNullOrEmpty())
                        result += ", ";
                    result += strResources.stExtraDet;
                }
                if (_loggerIIDetFlags.Leaky)
                {
                    if (result.IsNotNullOrEmpty())
                        result += ", ";
                    result += strResources.stLeakage;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Gives the same text as LoggerIIDetTestResultDescription; the stored test result alone
    /// decides it.
    /// </summary>
    public string LoggerIIDetStatusSummary
    {
        get
        {
            return LoggerIIDetTestResultDescription;
        }
    }

    /// <summary>
    /// Describes the flagMissing enumeration.
    /// </summary>
    /// <returns>Description for the flag the detonator.</returns>
    public string LoggerIIDetMissingFlagDescription(List<rootPatternBlasterLoggerHoleDetFlagsMissing> ignoreFlags = null)
    {
        if (_loggerIIDetFlags.IsNull())
            return string.Empty;

        if (ignoreFlags.IsNotNull() && ignoreFlags.Contains(_loggerIIDetFlags.Missing))
            return string.Empty;

        switch (_loggerIIDetFlags.Missing)
        {
            case rootPatternBlasterLoggerHoleDetFlagsMissing.NotMissing: return "";
            case rootPatternBlasterLoggerHoleDetFlagsMissing.Missing_det: return strResources.stMissingDet;
            case rootPatternBlasterLoggerHoleDetFlagsMissing.Blocked_hole: return strResources.stBlockedHole;
            case rootPatternBlasterLoggerHoleDetFlagsMissing.Not_drilled: return strResources.stNotDrilled;
            case rootPatternBlasterLoggerHoleDetFlagsMissing.Cannot_log: return strResources.stCannotLog;
            case rootPatternBlasterLoggerHoleDetFlagsMissing.Deleted: return strResources.stDetDeleted;
            case rootPatternBlasterLoggerHoleDetFlagsMissing.Not_logged: return strResources.stNotLogged;
            default: return "";
        }
    }

    /// <summary>
    /// Maps each test result to its resource text, and any value without a case to the unknown
    /// text. IkonStatus keeps its own table for format 4, so editing one table does not change the
    /// other.
    /// </summary>
    public string LoggerIIDetTestResultDescription
    {
        get
        {
            if (_loggerIIDetTestResult.IsNull())
                return "";

            switch (_loggerIIDetTestResult)
            {
                case rootPatternBlasterLoggerHoleDetTestResult.Ok: return strResources.stDetOk;
                case rootPatternBlasterLoggerHoleDetTestResult.No_Reply: return strResources.stNoReply;
                case rootPatternBlasterLoggerHoleDetTestResult.Faulty_Det: return strResources.stFaultyDet;
                case rootPatternBlasterLoggerHoleDetTestResult.Not_Tested: return strResources.stNotTested;
                case rootPatternBlasterLoggerHoleDetTestResult.Not_Programmed: return strResources.stNotProgrammed;
                case rootPatternBlasterLoggerHoleDetTestResult.Data_Warning: return strResources.stDataError;
                case rootPatternBlasterLoggerHoleDetTestResult.Voltage_Too_Low: return strResources.stCapVoltsLow;
                case rootPatternBlasterLoggerHoleDetTestResult.Now_Programmed: return strResources.stDetProgrammed;
                case rootPatternBlasterLoggerHoleDetTestResult.Not_Logged: return strResources.stNotLogged;
                case rootPatternBlasterLoggerHoleDetTestResult.Unknown: return strResources.stUnknown;
                case rootPatternBlasterLoggerHoleDetTestResult.Faulty_Det_Fusehead: return strResources.stFaultyFusehead;
                case rootPatternBlasterLoggerHoleDetTestResult.Testing_Connection: return strResources.stTestingConnection;
                case rootPatternBlasterLoggerHoleDetTestResult.Comm_Warning: return strResources.stCommWarning;
                case rootPatternBlasterLoggerHoleDetTestResult.Low_Voltage: return strResources.stDetLowVolt;
                default: return strResources.stUnknown;
            }
        }
    }

    /// <summary>
    /// True only for records on the derived path whose hole was marked extra; older records give
    /// false whatever the stored extra-hole field holds.
    /// </summary>
    public bool IsPartOfExtraHole => (_loggerType == CDDefinitions.EBSLoggerType.LoggerII || _Format >= 4) && (_loggerIIDetExtraHole);

    /// <summary>
    /// On the derived path, no flags and no extra hole give 0. With a missing reason set, an extra
    /// hole gives 16, an extra detonator 8, and otherwise 0. With nothing missing, an extra hole
    /// gives 33 and an extra detonator 32. An extra hole with no flags object passes the first two
    /// tests and reaches the 33 branch. Older records return the stored high byte.
    /// </summary>
    public byte ExtraFlag {
        get
        {
            if (_loggerType == CDDefinitions.EBSLoggerType.LoggerII || _Format >= 4)
            {
                #region LoggerII
                if (_loggerIIDetFlags.IsNull() && !_loggerIIDetExtraHole)
                    return 0;

                if (_loggerIIDetFlags.IsNotNull() && _loggerIIDetFlags.Missing != rootPatternBlasterLoggerHoleDetFlagsMissing.NotMissing)
                {
                    if (_loggerIIDetExtraHole)
                        return 16;

                    if (_loggerIIDetFlags.Extra)
                        return 8;

                    return 0;
                }

                if (_loggerIIDetExtraHole)
                    return 33;

                if (_loggerIIDetFlags.IsNotNull() && _loggerIIDetFlags.Extra)
                    return 32;

                return 0;
                #endregion
            }
            else
            {
                #region LoggerI
                return _ExtraFlag;
                #endregion
            }
        } set { _ExtraFlag = value; } }

    public string RowID { get { return _RowID; } set { _RowID = value; } }

    public int HoleID { get { return _HoleID; } set { _HoleID = value; } }

    public Guid? HoleGuid { get { return _HoleGuid; } set { _HoleGuid = value; } }

    public int DetNum { get { return _DetNum; } set { _DetNum = value; } }

    public int DetNr { get { return _DetNr; } set { _DetNr = value; } }

    public uint DetID { get { return _DetID; } set { _DetID = value; } }

    public double Delay { get { return _Delay; } set { _Delay = value; } }

    public byte DetStatus { get { return _DetStatus; } set { _DetStatus = value; } }

    public byte DetStatus2 { get { return _DetStatus2; } set { _DetStatus2 = value; } }

    public double Leakage { get { return _Leakage; } set { _Leakage = value; } }

    public int SequenceNum { get { return _Sequence; } set { _Sequence = value; } }

    public int DetIndex { get { return _DetIndex; } set { _DetIndex = value; } }

    public string Notes { get { return _Notes; } set { _Notes = value; } }

    public int Format { get { return _Format; } set { _Format = value; } }

    public int ProgramStatus { get { return _ProgramStatus; } set { _ProgramStatus = value; } }

    public string HoleString
    {
        get
        {
            // Falls back to row and hole when no explicit string is set, so RowID "A  " with
            // HoleID 7 gives "A/7". With a null RowID it returns the stored value, which may be
            // null or empty.
            if (string.IsNullOrEmpty(_HoleString) && _RowID != null)
                return _RowID.Trim() + "/" + _HoleID;

            return _HoleString;
        }
        set
        {
            _HoleString = value;
        }
    }

    public string HoleSubID
    {
        get
        {
            // Reads only the stored string, not the HoleString fallback. "A/7" gives "7"; a string
            // with no slash, or with more than one slash such as "A/B/7", is returned whole; an
            // empty string falls back to the numeric HoleID.
            if(!string.IsNullOrEmpty(_HoleString))
            {
                var ret = _HoleString.Split('/');

                return ret.Length == 2 ? 
                    ret[1] : 
                    _HoleString;
            }
            return _HoleID.ToString();
        }
    }

    /// <summary>
    /// Provides a unique Hole ID for all Logger types
    /// </summary>
    public string UniqueHoleId
    {
        // LoggerII records are keyed by their GUID text, or by an empty string when none was set;
        // every other logger type uses HoleString. Only LoggerType is tested here, so a record
        // that Populate filled, which gets Format 4 but no LoggerType, is keyed by hole string.
        get
        {
            return LoggerType == CDDefinitions.EBSLoggerType.LoggerII ?
                                    HoleGuid == null ?
                                    string.Empty :
                                    HoleGuid.Value.ToString() :
                                    HoleString;
            
        }
    }

    public double Latitude { get { return _Latitude; } set { _Latitude = value; } }

    public double Longitude { get { return _Longitude; } set { _Longitude = value; } }

    public DateTime? Timestamp { get { return _Timestamp; } set { _Timestamp = value; } }

    public string LoggerIIDetStatus { get { return _loggerIIDetStatus; } set { _loggerIIDetStatus = value; } }

    public rootPatternBlasterLoggerHoleDetFlags LoggerIIDetFlags { get { return _loggerIIDetFlags; } set { _loggerIIDetFlags = value; } }

    public rootPatternBlasterLoggerHoleDetTestResult LoggerIIDetTestResult { get { return _loggerIIDetTestResult; } set { _loggerIIDetTestResult = value; } }

    public bool LoggerIIDetExtraHole { get { return _loggerIIDetExtraHole; } set { _loggerIIDetExtraHole = value; } }

    public bool LoggerIIDetDeletedHole { get { return _loggerIIDetDeletedHole; } set { _loggerIIDetDeletedHole = value; } }

    public string DrxID { get { return _DrxID; } set { _DrxID = value; } }

    public string BoosterID { get { return _BoosterID; } set { _BoosterID = value; } }

    public string WgExceptionType { get { return _WgExceptionType; } set { _WgExceptionType = value; } }

    public string WgExceptionComment { get { return _WgExceptionComment; } set { _WgExceptionComment = value; } }

    public string WgExceptionReason { get { return _WgExceptionReason; } set { _WgExceptionReason = value; } }

    public WebGenTestResultType WgTestResult { get { return _WgTestResult; } set { _WgTestResult = value; } }

    /// <summary>
    /// ChargeNum, Depth, DeckNum and Position are read-only and come from the constructor; DeckNum
    /// is the only one of them that ReadXml also sets.
    /// </summary>
    public int ChargeNum => _ChargeNum;

    public double Depth => _Depth;

    public int DeckNum => _DeckNum;

    public InitPointPosition Position => _DetPosition;

    #endregion

    #region data members
    /// <summary>
    /// WriteByteStream in formats 2 and 3, and WriteXml, write this stored byte, not the value the
    /// Flag getter derives.
    /// </summary>
    byte _Flag; // Flag: 0:no flags,32:extra_det
    string _RowID;  // Row: 
    int _HoleID;  // Hole:1 
    Guid? _HoleGuid;
    int _DetNum; // Det#: , Det:1, Det#1 
    int _DetNr;
    uint _DetID; // ID: 0 
    double _Delay; // Del: 25 
    byte _DetStatus; // Status: 0 
    byte _DetStatus2;
    double _Leakage;
    int _Sequence;
    /// <summary>
    /// Written as the last byte of the format 3 compact record; it is set only through DetIndex.
    /// </summary>
    int _DetIndex;
    string _Notes;
    int _Format;
    int _ProgramStatus;
    string _HoleString;
    double _Latitude;
    double _Longitude;
    DateTime? _Timestamp;
    /// <summary>
    /// The format 2 stream carries this in bits 8 to 15 of the flag word; the compact stream reader
    /// sets it to 0.
    /// </summary>
    byte _ExtraFlag;
    string _DrxID;
    string _BoosterID;

    /// <summary>
    /// Starts as an empty string, so the WG properties return empty rather than null on records
    /// built by the parameterless constructor.
    /// </summary>
    string _WgExceptionType = string.Empty;
    string _WgExceptionComment = string.Empty;
    string _WgExceptionReason = string.Empty;

    int _DeckNum;
    double _Depth;
    InitPointPosition _DetPosition;
    int _ChargeNum;

    CDDefinitions.EBSLoggerType _loggerType;
    /// <summary>
    /// May be null when no flags were supplied, read or deserialised; the LoggerII getters test for
    /// that before reading it.
    /// </summary>
    rootPatternBlasterLoggerHoleDetFlags _loggerIIDetFlags;
    rootPatternBlasterLoggerHoleDetTestResult _loggerIIDetTestResult;
    string _loggerIIDetStatus;
    bool _loggerIIDetExtraHole;
    bool _loggerIIDetDeletedHole;

    WebGenTestResultType _WgTestResult;
    #endregion

    /// <summary>
    /// Joins the first four bytes, low byte first, into a count of seconds after the Unix epoch;
    /// the remaining four bytes of the eight read are not used. Bytes 100, 0, 0, 0 give 100 seconds
    /// past the epoch. The result has an unspecified DateTimeKind.
    /// </summary>
    private DateTime GetDateTime(byte[] b)
    {
      int i;
      i = b[3];
      i = (i << 8) + b[2];
      i = (i << 8) + b[1];
      i = (i << 8) + b[0];
      return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(i);
    }

        /// <summary>
        /// Fills the record from a parsed logger XML detonator and its hole. Format is fixed at 4,
        /// so the derived getters apply even though LoggerType is left unchanged. Order feeds both
        /// SequenceNum and DetNr. Guid.Parse throws if the UUID is not a valid GUID, and the fields
        /// set before it are already overwritten by then. Fields not named here, such as RowID and
        /// HoleID, keep their previous values.
        /// </summary>
        public void Populate(rootPatternBlasterLoggerHoleDet detonator, rootPatternBlasterLoggerHole hole, int program)
        {
            _Format = 4;

            // The unlogged marker stands for no detonator ID and becomes 0; any other value is
            // parsed as hex.
            _DetID = detonator.RimId != "unlogged" ? detonator.RimId.FromHexToUInt() : 0;
            _Sequence = (int)detonator.Order;
            _HoleString = hole.Name;
            _HoleGuid = Guid.Parse(hole.UUID);
            _DetNr = (int)detonator.Order;
            // A delay the logger has not assigned yet (a file as written for the logger) is the SP5 delay sent.
            _Delay = Convert.ToDouble(detonator.Delay != "unassigned" ? detonator.Delay : detonator.DelaySP5, CultureInfo.InvariantCulture);
            // Timestamp stays null when the XML leaves it out, rather than taking a default
            // DateTime.
            _Timestamp = detonator.TimestampSpecified ? detonator.Timestamp : (DateTime?)null;
            _loggerIIDetStatus = detonator.Status;
            _loggerIIDetFlags = detonator.Flags;
            _loggerIIDetTestResult = detonator.TestResult;
            _loggerIIDetExtraHole = hole.Extra;

            // The position values are divided by ten million, so -337000000 gives -33.7. With no
            // position, latitude and longitude keep whatever they held.
            if (detonator.Position != null)
            {
                _Latitude = Convert.ToDouble(detonator.Position.Lat) / 10000000.0;
                _Longitude = Convert.ToDouble(detonator.Position.Long) / 10000000.0;
            }
        }

        #region ReadByteStream
        /// <summary>
        /// Format 2 reads a record of 32-bit fields with a 16-byte hole name, and every other
        /// format reads a compact record of bytes and 16-bit words. Format is stored first, so the
        /// derived getters follow it at once. Only the compact branch keeps the program argument,
        /// as ProgramStatus.
        /// </summary>
        public void ReadByteStream(ByteArrayStream bs, int format, int program)
    {
      _Format = format;
      if (format == 2)
      {
        _DetID = bs.ReadUInt32();
        // The 16-byte name ends at its first zero byte; see GetString.
        _HoleString = GetString(bs.ReadBytes(16));
        _DetNum = (int)bs.ReadUInt32();
        _DetNr = (int)bs.ReadUInt32();
        bs.MoveForward(4);
        _Delay = (int)bs.ReadUInt32();
        _Timestamp = GetDateTime(bs.ReadBytes(8));
        _DetStatus2 = (byte)bs.ReadUInt32();
        // One 32-bit word carries both flag bytes: 0x2110 gives Flag 16 and ExtraFlag 33, and bits
        // above 15 are dropped.
        uint val = bs.ReadUInt32();
        _Flag = (byte)(val & 0xff);
        _ExtraFlag = (byte)((val >> 8) & 0xff);
        _DetStatus = (byte)bs.ReadUInt32();
        _Leakage = Convert.ToDouble(bs.ReadUInt32());
        bs.MoveForward(4); // no longer used.
        // Latitude and longitude are signed values, negative south and west of the origin.
        _Latitude = (double)(int)bs.ReadUInt32() / 10000000.0;
        // Uses the same signed conversion as latitude: the word 0xFFFFFFFF is -1 as an int and
        // gives -0.0000001.
        _Longitude = (double)(int)bs.ReadUInt32() / 10000000.0;
        bs.MoveForward(4); // no longer used.
      }
      else
      {
        // The compact record runs flag, four-character row, 16-bit hole, DetNum byte, DetNr byte,
        // 32-bit ID, 16-bit delay, then the two status bytes.
        _Flag = bs.ReadByte(); // 0
        _ExtraFlag = 0;  // this doesn't exist on device yet
        
        _RowID = bs.ReadString(4); // Row: 
        _HoleID = bs.ReadWord(); // Hole:1 
        _DetNum = bs.ReadByte(); // Det#: , Det:1, Det#1 

        _DetNr = bs.ReadByte();

        _DetID = bs.ReadUInt32(); // ID: 0 
        _Delay = bs.ReadWord(); // Del: 25 
         
        _DetStatus = bs.ReadByte(); // Status: 0 
        _DetStatus2 = bs.ReadByte();
        // Format 3 keeps only the top bit of the second status byte as leakage, so 0x80 or 0xFF
        // give 1.0 and 0x7F gives 0.0. Other compact formats use the whole byte as the leakage
        // value.
        if (format == 3)
        {
          if ((_DetStatus2 & 0x80) == 0x80)
            _Leakage = 1.0;
          else
            _Leakage = 0.0;
        }
        else
        {
          _Leakage = Convert.ToDouble(_DetStatus2);
        }
        // ProgramStatus comes from the caller here and is never read from the stream.
        _ProgramStatus = program;
      }
    }
    #endregion

    #region WriteByteStream
    /// <summary>
    /// Format 2 writes fixed 32-bit fields and returns early. Other formats write a compact record
    /// of row, hole, DetNum and delay, and format 3 adds a flag byte and a DetIndex byte.
    /// Convert.ToUInt16 and Convert.ToByte throw OverflowException when HoleID, DetNum or DetIndex
    /// fall outside their field, rather than wrapping.
    /// </summary>
    public void WriteByteStream(ByteArrayStream bs, int format)
    {
        if (format == 2)
        {
            bs.WriteUInt32(_DetID);
            // HoleString, including its row/hole fallback, is cut or zero-padded to exactly 16
            // bytes.
            bs.WriteBytes(ASCIIString(HoleString, 16), 16);
            bs.WriteUInt32((UInt32)_DetNum);
            bs.WriteUInt32((UInt32)_DetNr);
            // Convert.ToInt32 rounds halves to even, so a delay of 25.5 is written as 26 and 24.5
            // as 24.
            bs.WriteUInt32((UInt32)(Convert.ToInt32(_Delay)));
            // A missing timestamp is written as eight zero bytes, which GetDateTime reads as the
            // epoch.
            if (_Timestamp.HasValue)
                bs.WriteBytes(TimeVal(_Timestamp.Value), 8);
            else { bs.WriteUInt32(0); bs.WriteUInt32(0); }
            bs.WriteUInt32((UInt32)_DetStatus);
            // Packs the two stored bytes back into one word; the stored bytes are used, not the
            // Flag or ExtraFlag getters.
            uint val = ((uint)_ExtraFlag << 8) | (uint)_Flag;
            bs.WriteUInt32(val); // Flag
            // Leakage is scaled by one million and rounded to an unsigned integer, so 0.5 is
            // written as 500000; a negative value throws OverflowException.
            bs.WriteUInt32(Convert.ToUInt32(_Leakage * 1000000));

            // Latitude and longitude are signed 32-bit values, so a site south or west of the
            // origin is written as a negative number.
            bs.WriteUInt32((UInt32)Convert.ToInt32(_Latitude * 10000000.0));
            bs.WriteUInt32((UInt32)Convert.ToInt32(_Longitude * 10000000.0));
            bs.WriteUInt32(0);
            return;
        }

        bs.WriteString(_RowID, 4);
        bs.WriteWord(Convert.ToUInt16 (_HoleID));
        bs.WriteByte(Convert.ToByte(_DetNum));

        // This cast drops the fraction, so a delay of 25.9 is written as 25.
        bs.WriteWord((UInt16)_Delay);
        
        if (format == 3) // 3.0
        {
            // It is important to ensure that we check for the deleted EBS - this needs to be 255 for the EBS to be deleted
            if (_Flag == 0 && _DetID == ISResource.EBS_UNDEF_ID)
                bs.WriteByte(Convert.ToByte(255));
            else
                bs.WriteByte(Convert.ToByte(_Flag));

            bs.WriteByte(Convert.ToByte(_DetIndex));
        }
    }

    /// <summary>
    /// Writes an eight-byte record of ID, delay and the two status bytes, whatever the format
    /// argument. Convert.ToUInt16 rounds the delay halves to even and throws when it falls outside
    /// the 16-bit range.
    /// </summary>
    public void WriteByteStream2(ByteArrayStream bs, int format)
    {
      bs.WriteUInt32(_DetID);
      bs.WriteWord(Convert.ToUInt16(_Delay));

      bs.WriteByte(Convert.ToByte(_DetStatus));
      bs.WriteByte(Convert.ToByte(_DetStatus2));

    }
    #endregion
    
   
    #region ICloneable Members
    /// <summary>
    /// Builds an empty record and copies into it through AssignData, so the copy has whatever
    /// AssignData copies and defaults for everything else.
    /// </summary>
    public object Clone()
    {
      SPIkonDetUpData aNewData = new SPIkonDetUpData();
      aNewData.AssignData(this);
      return aNewData;
    }

    #endregion

    /// <summary>
    /// Throws ArgumentException when anObj is null or of another type. The flags object is assigned
    /// by reference, so the copy and the source share it and a change to its bits shows in both.
    /// Fields not assigned here, such as LoggerType, DetIndex, DeckNum, Depth, Position and
    /// ChargeNum, keep the target's values, which for Clone are the defaults.
    /// </summary>
    public void AssignData(object anObj)
    {
      SPIkonDetUpData aData = anObj as SPIkonDetUpData;
      if (aData == null)
        throw new ArgumentException("IkonDetUpData.AssignData anObj is not a IkonDetUpData");
      _Flag = aData._Flag;
      _ExtraFlag = aData._ExtraFlag;
      _RowID = aData._RowID;
      _HoleID = aData._HoleID;
      _HoleGuid = aData._HoleGuid;
      _DetNum = aData._DetNum;
      _DetNr = aData._DetNr;
      _DetID = aData._DetID;
      _Delay = aData._Delay;
      _DetStatus = aData._DetStatus;
      _DetStatus2 = aData._DetStatus2;
      _Leakage = aData._Leakage;
      _Sequence = aData._Sequence;
      _Notes = aData._Notes;
      _ProgramStatus = aData._ProgramStatus;
      _Format = aData._Format;
      _Notes = aData._Notes;
      // HoleString is copied through its getter, so a source with no explicit string gives the
      // copy a fixed row/hole text such as "A/7".
      _HoleString = aData.HoleString;
      _Latitude = aData.Latitude;
      _Longitude = aData.Longitude;
      _Timestamp = aData.Timestamp;
      _loggerIIDetStatus = aData.LoggerIIDetStatus;
      _loggerIIDetFlags = aData.LoggerIIDetFlags;
      _loggerIIDetTestResult = aData.LoggerIIDetTestResult;
      _loggerIIDetExtraHole = aData.LoggerIIDetExtraHole;
      _DrxID = aData._DrxID;
      _BoosterID = aData._BoosterID;
      _WgExceptionComment = aData._WgExceptionComment;
      _WgExceptionReason = aData._WgExceptionReason;
      _WgExceptionType = aData._WgExceptionType;
      _WgTestResult = aData._WgTestResult;
    }
 

    /// <summary>
    /// Flag, detonator ID and both status bytes print in lowercase hex and leakage with no
    /// decimals. Only stored fields are used, so a LoggerII record shows its raw Flag byte, not the
    /// derived one.
    /// </summary>
    public override string ToString()
    {
        return 
            $"Flag {_Flag:x}, Row {_RowID}, Hole {_HoleID}, Det# {_DetNum}, DetNr {_DetNr}, ID {_DetID:x}, Delay {_Delay}, Status1 {_DetStatus:x}, Status3 {_DetStatus2:x}, Leakage {_Leakage:F0}";
    }

    #region IXmlSerializable Members
    public XmlSchema GetSchema() { return (null); } 

    /// <summary>
    /// Reads named elements through the extended reader's helpers, which take a default for
    /// optional elements. Delay is first read as an integer and then replaced by DelayFloat when
    /// that element is present, so the integer stays only when it is absent. Delay2 is read and
    /// discarded.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
      XmlExtendedReader xmlReader = reader as XmlExtendedReader; // optional for extended methods
      _Flag = xmlReader.ReadByte("Flag");
      _RowID = xmlReader.ReadString("RowID");
      _HoleID = xmlReader.ReadInt("HoleID");
      _DetNum = xmlReader.ReadInt("DetNum");
      _DetNr = xmlReader.ReadInt("DetNr");
      _DetID = xmlReader.ReadUInt32("DetID");
      _Delay = xmlReader.ReadInt("Delay");
      _DetStatus = xmlReader.ReadByte("Status");
      _Leakage = xmlReader.ReadDouble("Leakage");
      _Sequence = xmlReader.ReadInt("Sequence");
      _DetStatus2 = xmlReader.ReadByte("Status2");
      xmlReader.ReadInt("Delay2");
      _Notes = xmlReader.ReadString("Notes", _Notes);
      _ProgramStatus = xmlReader.ReadInt("Program", 0); // Not-programmed
      _Format = xmlReader.ReadInt("Format", 1); // Lofformat
      _HoleString = xmlReader.ReadString("HoleStr", "");
      _Latitude = xmlReader.ReadDouble("Latitude", 0.0);
      _Longitude = xmlReader.ReadDouble("Longitude", 0.0);
      _Timestamp = xmlReader.ReadNullableDateTime("Timestamp");
      _ExtraFlag = xmlReader.ReadByte("ExtraFlag", 0);

      // The logger type is stored as a number. Enum.Parse on that number's text gives the matching
      // value, and 4 is used when the element is absent.
      var loggerType = xmlReader.ReadInt("LoggerType", 4);
      _loggerType = (CDDefinitions.EBSLoggerType)Enum.Parse(typeof(CDDefinitions.EBSLoggerType),
                    loggerType.ToString(),
                    true
                    );

      _loggerIIDetStatus =
          xmlReader.ReadString("LoggerIIDetStatus",
              "");
      var detFlags = xmlReader.ReadString("LoggerIIDetFlags",
              "");
      // An empty or absent flags element leaves the flags object as it was, which on a fresh
      // record is null.
      if (detFlags.IsNotNullOrEmpty())
          _loggerIIDetFlags = detFlags.Deserialise<rootPatternBlasterLoggerHoleDetFlags>();

      var loggerIIDetTestResult = xmlReader.ReadInt("LoggerIIDetTestResult",
                (int)rootPatternBlasterLoggerHoleDetTestResult.Not_Tested);
      _loggerIIDetTestResult = (rootPatternBlasterLoggerHoleDetTestResult)Enum.Parse(typeof(rootPatternBlasterLoggerHoleDetTestResult),
                  loggerIIDetTestResult.ToString(),
                  true
                  );

      _loggerIIDetExtraHole =
          xmlReader.ReadBool("LoggerIIDetExtraHole",
              false);

       _Delay = xmlReader.ReadDouble("DelayFloat", _Delay);

      _DrxID = xmlReader.ReadString("DrxID", _DrxID);
      _BoosterID = xmlReader.ReadString("BoosterID", _BoosterID);

      _WgExceptionComment = xmlReader.ReadString("WgExceptionComment", _WgExceptionComment);
      _WgExceptionReason = xmlReader.ReadString("WgExceptionReason", _WgExceptionReason);
      _WgExceptionType = xmlReader.ReadString("WgExceptionType", _WgExceptionType);
      _WgTestResult = (WebGenTestResultType)xmlReader.ReadEnum("WgTestResult", typeof(WebGenTestResultType));
        _DeckNum = xmlReader.ReadInt("DeckNum", _DeckNum);
    }

    /// <summary>
    /// Writes the element names ReadXml expects. Delay holds the delay rounded half to even, so
    /// 25.5 is written as 26, while DelayFloat keeps 25.5. The flags object is written as its
    /// serialised string, or as an empty string when null, which ReadXml reads back as no flags.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {
      XmlExtendedWriter xmlWriter = writer as XmlExtendedWriter; // optional for extended methods
      xmlWriter.WriteValue("Flag", _Flag);
      xmlWriter.WriteValue("RowID", _RowID);
      xmlWriter.WriteValue("HoleID", _HoleID);
      xmlWriter.WriteValue("DetNum", _DetNum);
      xmlWriter.WriteValue("DetNr", _DetNr);
      xmlWriter.WriteValue("DetID", _DetID);
      xmlWriter.WriteValue("Delay", Convert.ToInt32( _Delay));
      xmlWriter.WriteValue("Status", _DetStatus);
      xmlWriter.WriteValue("Leakage", _Leakage);
      xmlWriter.WriteValue("Sequence", _Sequence);
      xmlWriter.WriteValue("Status2", _DetStatus2);
      xmlWriter.WriteValue("Delay2", 0);
      xmlWriter.WriteValue("Notes", _Notes);
      xmlWriter.WriteValue("Program", _ProgramStatus);
      xmlWriter.WriteValue("Format", _Format);
      xmlWriter.WriteValue("HoleStr", _HoleString);
      xmlWriter.WriteValue("Latitude", _Latitude);
      xmlWriter.WriteValue("Longitude", _Longitude);
      xmlWriter.WriteValue("Timestamp", _Timestamp);
      xmlWriter.WriteValue("ExtraFlag", _ExtraFlag);
      xmlWriter.WriteValue("LoggerType", (int)_loggerType);
      xmlWriter.WriteValue("LoggerIIDetStatus", _loggerIIDetStatus);
      xmlWriter.WriteValue("LoggerIIDetFlags", _loggerIIDetFlags == null ? string.Empty : _loggerIIDetFlags.Serialise());
      xmlWriter.WriteValue("LoggerIIDetTestResult", (int)_loggerIIDetTestResult);
      xmlWriter.WriteValue("LoggerIIDetExtraHole", _loggerIIDetExtraHole);
      xmlWriter.WriteValue("DelayFloat", _Delay);
      xmlWriter.WriteValue("DrxID", _DrxID);
      xmlWriter.WriteValue("BoosterID", _BoosterID);
      xmlWriter.WriteValue("WgExceptionComment", _WgExceptionComment);
      xmlWriter.WriteValue("WgExceptionReason", _WgExceptionReason);
      xmlWriter.WriteValue("WgExceptionType", _WgExceptionType);
      xmlWriter.WriteValue("WgTestResult", _WgTestResult);
      xmlWriter.WriteValue("DeckNum", _DeckNum);
    }
    #endregion

    #region static helpers

    /// <summary>
    /// Chooses a status text by the format argument, not by the record's own Format. Format 4 uses
    /// the LoggerII test result, format 2 a numeric status code, and formats 1 and 3 bit tests on
    /// the raw status bytes. A null record throws ArgumentNullException, and any other format
    /// returns an empty string.
    /// </summary>
    public static string IkonStatus(SPIkonDetUpData detData, int programmed, int format)
    {
      if (detData.IsNull())
        throw new ArgumentNullException("detData");

      var ikonStatus1 = detData.DetStatus;
      var ikonStatus2 = detData.DetStatus2;

      if (format == 4)
      {
        #region LoggerII
        switch (detData.LoggerIIDetTestResult)
        {
          case rootPatternBlasterLoggerHoleDetTestResult.Ok: return strResources.stDetOk;
          case rootPatternBlasterLoggerHoleDetTestResult.No_Reply: return strResources.stNoReply;
          case rootPatternBlasterLoggerHoleDetTestResult.Faulty_Det: return strResources.stFaultyDet;
          case rootPatternBlasterLoggerHoleDetTestResult.Not_Tested: return strResources.stNotTested;
          case rootPatternBlasterLoggerHoleDetTestResult.Not_Programmed: return strResources.stNotProgrammed;
          case rootPatternBlasterLoggerHoleDetTestResult.Data_Warning: return strResources.stDataWarning;
          case rootPatternBlasterLoggerHoleDetTestResult.Voltage_Too_Low: return strResources.stCapVoltsLow;
          case rootPatternBlasterLoggerHoleDetTestResult.Now_Programmed: return strResources.stDetProgrammed;
          case rootPatternBlasterLoggerHoleDetTestResult.Not_Logged: return strResources.stNotLogged;
          case rootPatternBlasterLoggerHoleDetTestResult.Unknown: return strResources.stUnknown;
          case rootPatternBlasterLoggerHoleDetTestResult.Faulty_Det_Fusehead: return strResources.stFaultyFusehead;
          case rootPatternBlasterLoggerHoleDetTestResult.Testing_Connection: return strResources.stTestingConnection;
          default: return strResources.stUnknown;

        }
        #endregion
      }

      // Extended format 1.9.0p3 and onwards
      else if (format == 3)
      {
        #region LoggerI
        // The format 3 tests run in priority order, so an earlier bit wins: with 0x20 set in
        // status2, the result is the communication-error or no-reply text whatever else is set.
        // The programmed argument then chooses one of three sub-tables.
        if ((ikonStatus2 & 0x20) == 0x20)
        {
          if ((ikonStatus1 & 0x10) == 0x10)
            return strResources.stCommError;

          return strResources.stNoReply;
        }
        else if ((ikonStatus1 & 0x80) == 0x80)
          return strResources.stFaultyDet;
        else if ((ikonStatus1 & 0x40) == 0x40)
          return strResources.stFaultyFusehead;
        else if ((ikonStatus2 & 0x10) == 0x10)
          return strResources.stNotLogged;
        else if ((ikonStatus1 & 0x4) == 0x4)
          return strResources.stNotProgrammed;
        else if (programmed > 2)
        {
          // Traced: status1 0x01 stays 0x01 after the mask and reads as programmed, while 0x21
          // masks to 0x21 and reaches the 0x20 test. A value matching none of the three tests
          // leaves the chain and ends at the empty string below.
          if ((ikonStatus1 & 0xED) == 0x01)
            return strResources.stDetProgrammed;
          else if ((ikonStatus1 & 0x20) == 0x20)
            return strResources.stCapVoltsLow;
          else if ((ikonStatus1 & 0xFD) == 0x00)
            return strResources.stNotTested;
        }
        else if (programmed > 0)
        {
          // With programmed at 1 or 2, only the exact bytes 0x00 and 0x23 give text; any other
          // byte falls through to the empty string.
          if (ikonStatus1 == 0x00)
            return strResources.stNotTested;
          else if (ikonStatus1 == 0x23)
            return strResources.stDetOk;
        }
        else
        {
          // Traced with programmed 0 and status2 0: 0x23 is OK, 0x03 and 0x00 are not tested, 0x13
          // has bit 0x10 and gives data warning, and 0x02 gives faulty.
          if (ikonStatus1 == 0x23)
            return strResources.stDetOk;
          else if ((ikonStatus1 == 0x03) || (ikonStatus1 == 0x00))
            return strResources.stNotTested;
          else if ((ikonStatus1 & 0x10) == 0x10)
            return strResources.stDataWarning;
          else
            return strResources.stFaultyDet;
        }
        #endregion
      }
      else if (format == 2)
      {
        #region SPBluetooth
        // Format 2 carries a single code in status1. Codes 0 to 0xA each map to one text, and any
        // other code gives unknown.
        switch (ikonStatus1)
        {
          case 0x0: return strResources.stDetOk; // det_ok
          case 0x1: return strResources.stNoReply; // no_reply
          case 0x2: return strResources.stFaultyDet; // det_faulty
          case 0x3: return strResources.stNotTested; // not_tested
          case 0x4: return strResources.stNotProgrammed; // program_exception
          case 0x5: return strResources.stCommError; // comm_error
          case 0x6: return strResources.stCapVoltsLow; // angle_exception
          case 0x7: return strResources.stDetProgrammed; // program_ok
          case 0x8: return strResources.stNotLogged; // Previous case 27 : tpl_exception
          case 0x9: return strResources.stUnknown; // not_used
          case 0xA: return strResources.stFaultyFusehead; // Previous case 26 : faulty_fusehead_driver
          default: return strResources.stUnknown;
        }
        #endregion
      }
      else if (format == 1)
      {
        #region LoggerI
        // Format 1 first compares status1 masked with 0xF9, so bits 0x02 and 0x04 never affect
        // those four tests: 0xE7 masks to 0xE1 and reads as OK. After those, the single bits 0x08
        // and 0x10 decide, then an exact zero, and anything left is faulty.
        if ((ikonStatus1 & 0xF9) == 0xE1)
          return strResources.stDetOk;
        else if ((ikonStatus1 & 0xF9) == 0xC0)
          return strResources.stDetProgrammed;
        else if ((ikonStatus1 & 0xF9) == 0xE0)
          return strResources.stCapVoltsLow;
        else if ((ikonStatus1 & 0xF9) == 0xC1)
          return strResources.stNotProg;
        else if ((ikonStatus1 & 0x08) == 0x08)
          return strResources.stCommError;
        else if ((ikonStatus1 & 0x10) == 0x10)
          return strResources.stNoReply;
        else if (ikonStatus1 == 0x00)
          return strResources.stNotTested;
        else
          return strResources.stFaultyDet;
        #endregion
      }
      // Reached for formats other than 1 to 4, and for format 3 status combinations that no test
      // in the programmed branches matched.
      return "";
    }

    /// <summary>
    /// Maps mode numbers 0 to 3 to their texts; any other number, negatives included, gives
    /// unknown.
    /// </summary>
    public static string IkonMode(int mode)
    {
      switch (mode)
      {
        case 0: return strResources.stAuto;
        case 1: return strResources.stManual;
        case 2: return strResources.stNumbered;
        case 3: return strResources.stShotplusi;
        default: return strResources.stUnknown;
      }
    }
    /// <summary>
    /// Turns the codes from the Flag and ExtraFlag getters, or stored raw flag bytes, into text.
    /// Codes 17 and 48 both give the not-drilled text, and a code without a case gives unknown
    /// rather than an empty string.
    /// </summary>
    public static string IkonFlag(int flag)
    {
      switch (flag)
      {
        case 0: return "";
        case 32: return strResources.stExtraDet;
        case 33: return strResources.stExtraHole;
        case 16: return strResources.stBlockedHole;
        case 17: return strResources.stNotDrilled;
        case 18: return strResources.stMissingDet;
        case 19: return strResources.stNoLog;
        case 20: return strResources.stDetDeleted;
        case 255: return strResources.stNotLogged;
        case 254: return strResources.stNotProg;
        case 48: return strResources.stNotDrilled;
        case 49: return strResources.stCannotLog;
        default: return strResources.stUnknown;
      }
    }
    /// <summary>
    /// Returns exactly len bytes: the ASCII bytes of str, cut at len, followed by zeros. "A/7" with
    /// len 16 gives three text bytes and thirteen zeros. Encoding.ASCII turns characters outside
    /// ASCII into '?', and a null str throws.
    /// </summary>
    public static byte[] ASCIIString(string str, int len)
    {
      byte[] b = new byte[len];
      for (int i = 0; i < len; i++)
        b[i] = 0;

      byte[] s = Encoding.ASCII.GetBytes(str);
      for (int i = 0; i < Math.Min(len, s.Length); i++)
        b[i] = s[i];

      return b;
    }
    /// <summary>
    /// Puts whole seconds since the epoch into the first four bytes, low byte first, and leaves the
    /// last four zero, the layout GetDateTime reads. 100 seconds past the epoch gives 100, 0, 0, 0,
    /// and fractions of a second are dropped by the cast.
    /// </summary>
    public static byte[] TimeVal(DateTime datetime)
    {
      byte[] v = new byte[8];
      Array.Clear(v, 0, 8);
      uint i = (uint) (datetime.Subtract(new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds);
      v[0] = (byte) i; i >>= 8;
      v[1] = (byte)i; i >>= 8;
      v[2] = (byte)i; i >>= 8;
      v[3] = (byte)i;
      return v;
    }
    /// <summary>
    /// Decodes ASCII up to the first zero byte: the bytes of "A/7" followed by zeros give "A/7",
    /// and a leading zero gives an empty string. With no zero byte, the whole array is used.
    /// </summary>
    public static string GetString(byte[] b)
    {
      string g = "";
      int len = b.Length;
      for (var i = 0; i < b.Length; i++)
      {
        if (b[i] == 0)
        {
          len = i;
          break;
        }
      }
      if (len > 0)
        g = Encoding.ASCII.GetString(b, 0, len);
      return g;
    }
    #endregion
  }
}
