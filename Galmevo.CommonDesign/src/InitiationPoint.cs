/*
 * Holds one in-hole initiation device of a hole loading: its selector, primer, downhole system,
 * depth and firing time, plus status data logged from electronic firing equipment. Depth follows a
 * position rule (top, middle, bottom, grade, custom, from toe or percent). UpdatePosition
 * recomputes depth against the deck at DeckInx, clamps it to the hole, then calls
 * UpdateProductLength to choose a selector length that covers the depth plus waste and surface
 * allowances. Setters that change placement or products also call ClearTemplate on the owning
 * loading. Cost, weight and consumption methods read allowances from BlastContext, and ReadXml and
 * WriteXml persist state under matching element names.
 */
using System;

using System.Text;

using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Galmevo.RMLibrary;
using QuateLio;
using Calnoza.Utils.IO;
using Galmevo.CommonDesign.Properties;
using Calnoza.WinForms;
using Galmevo.CommonDesign.Classes;
using Galmevo.CommonDesign.Extensions;
using System.Linq;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// Initiation point class
    /// </summary>
   
    [XSerializable]
    public class InitiationPoint : IXmlSerializable, ICloneable,  IComparable
    {
        /// <summary>
        /// Read only in UpdateConsumption, where it chooses between giving every cord-delay point
        /// its own cord and giving the cord only to the deepest point that shares the selector.
        /// </summary>
        private bool MultipleCords;
        /// <summary>
        /// Owning loading; it supplies the decks, hole length and grade that UpdatePosition works
        /// against, and it receives ClearTemplate calls whenever placement or products change.
        /// </summary>
        private HoleLoading _Loading;
        private RMISSelector _Selector;
        private ExplResource _Primer;
        private BaseTie _DLineExt;
        private double _Depth;
        private double _Percent;
        /// <summary>
        /// Deck start and length recorded when a custom depth was last fixed; UpdatePosition
        /// compares them with the current deck to rescale the depth. A length of zero switches that
        /// rescaling off.
        /// </summary>
        private double _OldDeckStart;
        private double _OldDeckLength;
        private double _ProgramTime;
        private int _Horizon;
        /// <summary>
        /// Index into the selector's available lengths, chosen by UpdateProductLength; a negative
        /// value makes UpdateConsumption fall back to the longest available length.
        /// </summary>
        private int _ISLengthInx;
        private int _PrimerCount;
        private int _DeckInx;
        private uint _IkonID;
        private double _DesignOffset;
        private InitPointPosition _Position;
        private bool _AutoTime;
        private bool _Editted;
        /// <summary>
        /// Four slots: status1, status2, program and format, in the order SetIkonData fills them
        /// and the XML elements Status1 to Format store them.
        /// </summary>
        private int[] _DetData;
        private int _IkonFlag;
        private ISResource _Drx;
        private string _DrxID;
        private string _BoosterID;
        private double _DistanceFromToe;
        private bool _IsExtraDet;
        private bool _isPartOfExtraHole;
        private CDDefinitions.EBSLoggerType _loggerType;
        private rootPatternBlasterLoggerHoleDetFlags _loggerIIDetFlags;
        private rootPatternBlasterLoggerHoleDetTestResult _loggerIIDetTestResult;
        private string _loggerIIDetStatus;
        private bool _loggerIIDetExtraHole;
        private bool _loggerIIDetDeletedHole;
        private string _WgExceptionType = string.Empty;
        private string _WgExceptionComment = string.Empty;
        private string _WgExceptionReason = string.Empty;

        public HoleLoading Loading
        {
            get { return _Loading; }
            internal set { _Loading = value; }
        }
        
        /// <summary>
        /// Selector object applicatble to this initiation point.
        /// </summary>
        public RMISSelector Selector
        {
            get { return _Selector; }
            set { SetSelector( value ); }
        }
        /// <summary>
        /// Explosive Resource used as the primer.
        /// </summary>
        public ExplResource Primer
        {
            get { return _Primer; }
            set { SetPrimer( value ); }
        }
        
        /// <summary>
        /// Downline extension object, if any.
        /// </summary>
        public BaseTie DLineExt
        {
            get { return _DLineExt; }
            set { _DLineExt = value; }
        }

        /// <summary>
        /// Depth of the point measured from the top of the hole.
        /// </summary>
        public double Depth
        {
            get { return _Depth; }
            set { SetDepth( value ); }
        }

        /// <summary>
        /// Attempted Program Time.
        /// </summary>
        public double ProgramTime
        {
            get { return _ProgramTime; }
            set { SetProgTime( value ); }
        }
        /// <summary>
        /// Horizon number basically user define the horizon.
        /// </summary>
        public int Horizon
        {
            get { return _Horizon; }
            set { _Horizon = value; }
        }
        /// <summary>
        /// Legth Index of Surface system for this initiation point.
        /// </summary>
        public int ISLengthInx
        {
            get { return _ISLengthInx; }
        }
        /// <summary>
        /// Number of Primers used in this explosive deployment.
        /// </summary>
        public int PrimerCount
        {
            get { return _PrimerCount; }
            set { _PrimerCount = value; }
        }
        /// <summary>
        /// Index of deck in which InitiationPoin lies.
        /// </summary>
        public int DeckInx
        {
            get { return _DeckInx; }
            internal set { _DeckInx = value; }
        }
        /// <summary>
        /// Ikon ID of attempted detonator
        /// </summary>
        public uint IkonID
        {
            get { return _IkonID; }
            set { _IkonID = value; }
        }
        /// <summary>
        /// Data in the firing record device packets.
        /// </summary>
        public int[] DetData
        {
            get { return _DetData; }
            set { _DetData = value; }
        }
        /// <summary>
        /// Setting this moves an automatic program time by the change in offset; see
        /// SetDesignOffset.
        /// </summary>
        public double DesignOffset
        {
            get { return _DesignOffset; }
            set { SetDesignOffset( value ); }
        }
        /// <summary>
        /// Positon of the InitiationPoint.
        /// </summary>
        public InitPointPosition Position
        {
            get { return _Position; }
            set { SetPosition( value ); }
        }
        /// <summary>
        /// Position of this InitiationPoint for displaying puposes only.
        /// </summary>
        public int DisplayPosition
        {
            // The enum is exposed as an int so grid editors can bind to it; the setter still runs
            // the full repositioning in SetPosition.
            get { return (int)_Position; }
            set { SetPosition( (InitPointPosition)value ); }
        }
        /// <summary>
        /// True is the programmed time is a designed time, which will be automatically
        /// adjusted for any change in design offset. Default after construction is false
        /// </summary>
        public bool AutoTime
        {
            get { return _AutoTime; }
            set { _AutoTime = value; }
        }

        public int DisplayIndex { get; set; }
        public int HorizonIndex { get; set; }
        public int IkonFlag
        {
            get { return _IkonFlag; }
            set { _IkonFlag = value; }
        }
        /// <summary>
        /// If not null the associated downhole system.
        /// </summary>
        public ISResource Drx
        {
            get { return _Drx; }
            set { _Drx = value; }
        }
        /// <summary>
        /// Drx ID for an exceptional wg det
        /// </summary>
        public string DrxID
        {
            get { return _DrxID; }
            set { _DrxID = value; }
        }

        ///<summary>
        /// The booster device id
        /// </summary>
        public string BoosterID
        {
            get { return _BoosterID; }
            set { _BoosterID = value; }
        }

        /// <summary>
        /// The depth of the initiation point from the toe of the hole
        /// </summary>
        public double DistanceFromToe
        {
            get { return _DistanceFromToe; }
            set { SetDistanceFromToe(value); }
        }

        public bool IsPartOfExtraHole
        {
            get { return _isPartOfExtraHole; }
            set { _isPartOfExtraHole = value; }
        }

        /// <summary>
        /// Marks if this det is based on an extra detonator
        /// </summary>
        public bool IsExtraDet
        {
            get { return _IsExtraDet; }
            set { _IsExtraDet = value; }
        }

        //============ Interfaces for Data grid and custom editors ===============
        //============ Simple display properties ================
        public string DisplayInitiator
        {
            // The setter takes a selector id string and resolves it through the resource list; a
            // failed lookup shows a message instead of throwing.
            get { return _Selector.XRID; }
            set { SetSelector( value ); }
        }
        public string DisplayDrx
        {
            get { return _Drx?.GetGRID() ?? string.Empty; }
            set { SetDrx( value ); }
        }
        public string DisplayPrimer
        {
            get
            {
                return _Primer?.GetGRID() ?? "";
            }
            set { SetPrimer( value ); }
        }
        public double DisplayDepth
        {
            get
            {
                return UnitsMgr.Convert( _Depth, UnitType.Length );
            }
            set
            {
                // Routes through Depth, so editing depth in display units also switches the point
                // to a custom position and snaps it into the nearest deck.
                Depth = UnitsMgr.ConvertExternal( value, UnitType.Length );
            }
        }

        public double? DisplayDistanceFromToe
        {
            get
            {
                // Returns null unless the point is in from-toe mode, so the grid shows a blank
                // cell for the other position rules.
                if (_Position != InitPointPosition.FromToe)
                    return null;

                return UnitsMgr.Convert(_DistanceFromToe, UnitType.Length);
            }
            set
            {
                if (value == null)
                    return;

                // Converts from display units, then derives depth from hole length: a 20 m hole
                // with 3 m from the toe gives a depth of 17 m.
                _DistanceFromToe = UnitsMgr.ConvertExternal(value.Value, UnitType.Length);
                _Depth = _Loading.Length - _DistanceFromToe;
                Position = InitPointPosition.FromToe;
                UpdatePosition();
                if (_Loading != null)
                {
                    _Loading.ClearTemplate();
                }

                // update load length
                UpdateProductLength();
            }
        }

        public double DisplayDepthX
        {
            get { return UnitsMgr.Convert( _Depth, UnitType.Length ); }
            set { 
                // Unlike DisplayDepth, this writes the raw fields only; the position rule, deck
                // index and product length stay as they were.
                _Depth = UnitsMgr.ConvertExternal( value, UnitType.Length );
                // Keeps the toe distance consistent with the new depth without repositioning.
                _DistanceFromToe = _Loading.Length - _Depth; 
            }
        }
        public double? DisplayPercent
        {
            get
            {
                if (Position != InitPointPosition.Percent)
                    return null;
                return _Percent;
            }
            set
            {
                if (value == null)
                    return;
                // Clamped to 0..100, so an entry of 120 is stored as 100 and -5 as 0.
                _Percent = Math.Max(Math.Min(value.Value, 100), 0);
                Position = InitPointPosition.Percent;
                UpdatePosition();
                if (_Loading != null)
                {
                    _Loading.ClearTemplate();
                }

                // update load length
                UpdateProductLength();
            }
        }
        public bool Editted
        {
            get { return _Editted; }
            set { _Editted = value; }
        }

        public CDDefinitions.EBSLoggerType LoggerType
        {
            get { return _loggerType; }
            set { _loggerType = value; }
        }

        public string LoggerIIDetStatus
        {
            get { return _loggerIIDetStatus; }
            set { _loggerIIDetStatus = value; }
        }

        public rootPatternBlasterLoggerHoleDetFlags LoggerIIDetFlags
        {
            get { return _loggerIIDetFlags; }
            set { _loggerIIDetFlags = value; }
        }

        public rootPatternBlasterLoggerHoleDetTestResult LoggerIIDetTestResult
        {
            get { return _loggerIIDetTestResult; }
            set { _loggerIIDetTestResult = value; }
        }

        public bool LoggerIIDetExtraHole
        {
            get { return _loggerIIDetExtraHole; }
            set { _loggerIIDetExtraHole = value; }
        }

        public bool LoggerIIDetDeletedHole
        {
            get { return _loggerIIDetDeletedHole; }
            set { _loggerIIDetDeletedHole = value; }
        }

        public string WgExceptionType
        {
            get { return _WgExceptionType; }
            set { _WgExceptionType = value; }
        }

        public string WgExceptionComment
        {
            get { return _WgExceptionComment; }
            set { _WgExceptionComment = value; }
        }

        public string WgExceptionReason
        {
            get { return _WgExceptionReason; }
            set { _WgExceptionReason = value; }
        }

        /// <summary>
        /// Defaults: undefined program time and Ikon id, one primer, bottom position, and detector
        /// data with only the format slot set to 1, matching the defaults ReadXml uses for missing
        /// elements.
        /// </summary>
        public InitiationPoint()
        {
            _Loading = null;
            _Selector = null;
            _Primer = null;
            _DLineExt = null;
            _Depth = 0;
            _Percent = 0;
            _OldDeckStart = 0;
            _OldDeckLength = 0;
            // The undefined-time marker makes ToStringX show "(?)ms" and stops SetDesignOffset
            // from shifting the time.
            _ProgramTime = ISResource.EBS_UNDEF_TIME;
            _Horizon = 0;
            _ISLengthInx = 0;
            _PrimerCount = 1;
            _DeckInx = 0;
            _IkonID = ISResource.EBS_UNDEF_ID;
            _DesignOffset = 0;
            _Position = InitPointPosition.Bottom;
            _AutoTime = false;
            _DetData = new int[] { 0, 0, 0, 1 };
            _IkonFlag = 255;
            _loggerIIDetTestResult = rootPatternBlasterLoggerHoleDetTestResult.NotTested;
        }

        public InitiationPoint(HoleLoading loading, RMISSelector selector) : this()
        {
            _Loading = loading;
            _Selector = selector;
        }

        public InitiationPoint(RMISSelector selector, InitPointPosition position) : this()
        {
            _Selector = selector;
            _Position = position;
        }

        /// <summary>
        /// An explicit depth always means a custom position; no deck lookup happens here, so the
        /// deck index stays at 0 until the point is repositioned.
        /// </summary>
        public InitiationPoint(RMISSelector selector, double depth) : this()
        {
            _Selector = selector;
            _Depth = depth;
            _Position = InitPointPosition.Custom;
        }

        public InitiationPoint(RMISSelector selector, double depth, double programTime) : this(selector, depth)
        {
            // Goes through the property, so a defined time here turns AutoTime off and marks the
            // point as edited.
            ProgramTime = programTime;
        }

        /// <summary>
        /// Recalculates the depth from the position rule and the deck the point lies in.
        /// </summary>
        public void UpdatePosition()
        {
            // The primer offset keeps Top, Bottom, Grade, Custom and Percent depths back from deck
            // boundaries, but never beyond the deck centre.
            double primerOffset = BlastContext.Context.BaseDesignData.MaxPrimerOffset;
            // With no loading or a deck index outside the deck list, the point is detached: the
            // index becomes -1, depth is left unchanged and no product length is recalculated.
            if (_Loading == null || _DeckInx < 0 || _DeckInx > _Loading.Decks.Count - 1)
            {
                _OldDeckLength = 0;
                _DeckInx = -1;
                return;
            }

            var deck = _Loading.Decks[_DeckInx];
            switch (_Position)
            {
                case InitPointPosition.Top:
                    // Example: deck 5..15 m, centre 10 m, offset 0.5 m gives 5.5 m; for a 5..5.6 m
                    // deck the 5.5 m result passes the 5.3 m centre, so the centre is used.
                    _Depth = deck.DeckStart + primerOffset;
                    if (_Depth > deck.DeckCentre)
                        _Depth = deck.DeckCentre;
                    break;

                case InitPointPosition.Middle:
                    _Depth = deck.DeckCentre;
                    break;

                case InitPointPosition.Bottom:
                    // Mirror of Top: offset up from the deck end, but never shallower than the
                    // centre.
                    _Depth = deck.DeckEnd - primerOffset;
                    if (_Depth < deck.DeckCentre)
                        _Depth = deck.DeckCentre;
                    break;

                case InitPointPosition.Grade:
                    // Grade lies above this deck, so prime near the deck top; below it, near the
                    // deck bottom; inside the deck, exactly at grade.
                    if (_Loading.Grade < deck.DeckStart)
                    {
                        if (deck.DeckStart + primerOffset > deck.DeckCentre)
                            _Depth = deck.DeckCentre;
                        else
                            _Depth = deck.DeckStart + primerOffset;
                    }
                    else if (_Loading.Grade > deck.DeckEnd)
                    {
                        if (deck.DeckEnd - primerOffset < deck.DeckCentre)
                            _Depth = deck.DeckCentre;
                        else
                            _Depth = deck.DeckEnd - primerOffset;
                    }
                    else
                    {
                        _Depth = _Loading.Grade;
                    }
                    break;

                case InitPointPosition.Custom:
                case InitPointPosition.FromToe:
                    // The two modes share the deck logic below; they differ only in which of depth
                    // and toe distance is the input and which is derived.
                    if (_Position == InitPointPosition.FromToe)
                        _Depth = _Loading.Length - _DistanceFromToe;
                    else
                        _DistanceFromToe = _Loading.Length - _Depth;

                    // keep the relative position within a deck that has moved or changed size
                    if (Math.Abs(_OldDeckStart - deck.DeckStart) > CDDefinitions.SMALL_DIFF
                        || Math.Abs(_OldDeckLength - deck.Length) > CDDefinitions.SMALL_DIFF)
                    {
                        // A zero old length means the depth was fixed (see FixedCustomDepth) or
                        // never recorded, so the absolute depth is kept and only clamped below.
                        if (_OldDeckLength != 0)
                        {
                            // Example: old deck 10 m start, 4 m long, depth 12 m gives a fraction
                            // of 0.5; if the deck now starts at 11 m and is 6 m long, the depth
                            // becomes 14 m.
                            double fraction = (_Depth - _OldDeckStart) / _OldDeckLength;
                            _Depth = deck.DeckStart + fraction * deck.Length;
                            _OldDeckLength = deck.Length;
                            _OldDeckStart = deck.DeckStart;
                        }
                    }

                    if (_Depth < deck.DeckStart)
                    {
                        // When the deck is shorter than two primer offsets there is no room on
                        // either side, so the centre is used.
                        if (deck.DeckStart + primerOffset > deck.DeckEnd - primerOffset)
                            _Depth = deck.DeckCentre;
                        else
                            _Depth = deck.DeckStart + primerOffset;
                    }
                    else if (_Depth > deck.DeckEnd)
                    {
                        if (deck.DeckEnd - primerOffset < deck.DeckStart + primerOffset)
                            _Depth = deck.DeckCentre;
                        else
                            _Depth = deck.DeckEnd - primerOffset;
                    }
                    // Recomputed after clamping so a FromToe point stores the distance it actually
                    // ended up at.
                    _DistanceFromToe = _Loading.Length - _Depth;
                    break;

                case InitPointPosition.Percent:
                    // Percent is measured up from the deck bottom: a 10 m deck at 80% gives an
                    // offset of 2 m below the deck start, 100% puts it at the start and 0% at the
                    // end, before the primer-offset limits.
                    double offsetInDeck = deck.Length * (100 - _Percent) / 100;
                    if (offsetInDeck < primerOffset)
                    {
                        offsetInDeck = primerOffset;
                        if (offsetInDeck > deck.Length / 2)
                            offsetInDeck = deck.Length / 2;
                    }
                    else if (offsetInDeck > deck.Length - primerOffset)
                    {
                        offsetInDeck = deck.Length - primerOffset;
                        if (offsetInDeck < deck.Length / 2)
                            offsetInDeck = deck.Length / 2;
                    }
                    _Depth = deck.DeckStart + offsetInDeck;
                    break;
            }

            // Final clamp to the hole: a depth past the hole length is pulled just inside it, and
            // a negative depth becomes 0.
            if (_Depth > _Loading.Length)
                _Depth = _Loading.Length - 0.0001;
            if (_Depth < 0)
                _Depth = 0;

            // Depth has changed, so the selector length must be chosen again to cover it.
            UpdateProductLength();
        }

        public void FixedCustomDepth()
        {
            // Zeroing the baseline makes later UpdatePosition calls keep the current custom depth
            // instead of scaling it with deck changes; SetDepth and SetDistanceFromToe set a new
            // baseline.
            _OldDeckLength = 0;
        }

        /// <summary>
        /// Each of these one-step helpers sets a position rule, recomputes depth and clears the
        /// loading's template, the same sequence as the Position setter.
        /// </summary>
        public void TopPrime()
        {
            _Position = InitPointPosition.Top;
            UpdatePosition();
            if (_Loading != null)
                _Loading.ClearTemplate();
        }

        public void BottomPrime()
        {
            _Position = InitPointPosition.Bottom;
            UpdatePosition();
            if (_Loading != null)
                _Loading.ClearTemplate();
        }

        public void MidPrime()
        {
            _Position = InitPointPosition.Middle;
            UpdatePosition();
            if (_Loading != null)
                _Loading.ClearTemplate();
        }

        public void GradePrime()
        {
            _Position = InitPointPosition.Grade;
            UpdatePosition();
            if (_Loading != null)
                _Loading.ClearTemplate();
        }

        public void CustomPrime()
        {
            _Position = InitPointPosition.Custom;
            UpdatePosition();
            if (_Loading != null)
                _Loading.ClearTemplate();
        }

        public void PercentPrime()
        {
            _Position = InitPointPosition.Percent;
            UpdatePosition();
            if (_Loading != null)
                _Loading.ClearTemplate();
        }

        /// <summary>
        /// The toe distance already stored is the input here; it is recomputed only after clamping
        /// inside UpdatePosition.
        /// </summary>
        public void FromToe()
        {
            _Position = InitPointPosition.FromToe;
            UpdatePosition();
            if (_Loading != null)
                _Loading.ClearTemplate();
        }

        /// <summary>
        /// Single-line debug summary; a missing selector shows as "Unknown".
        /// </summary>
        public override string ToString()
        {
            string selectorId = "Unknown";
            if (_Selector != null)
                selectorId = _Selector.XRID;

            return string.Format("{0} depth {1:F1} deck {2}, position {3}, persent {7}, ISlength {4}, horizon {5}, prog Time {6:F0} ",
                selectorId, _Depth, _DeckInx, _Position, _ISLengthInx, _Horizon, _ProgramTime, _Percent);
        }

        /// <summary>
        /// Multi-line description of the device, its position and primer.
        /// </summary>
        public string ToStringX()
        {
            string text;
            // The first line depends on device kind: EBS devices show the program time, gold dets
            // the second nominal value, other delay devices the first, and the rest just the
            // abbreviation.
            if (Selector.IsEBS())
            {
                if (ProgramTime != ISResource.EBS_UNDEF_TIME)
                    text = string.Format("{0} {1:F1}ms", Selector.DeviceResource.Abbrev, ProgramTime);
                else
                    text = string.Format("{0} (?)ms", Selector.DeviceResource.Abbrev);
            }
            else if (Selector.IsGoldDet())
            {
                text = string.Format("{0} {1:F0}ms", Selector.DeviceResource.Abbrev, Selector.DeviceResource.Nom2);
            }
            else if (Selector.HasDelay())
            {
                text = string.Format("{0} {1:F0}ms", Selector.DeviceResource.Abbrev, Selector.DeviceResource.Nom1);
            }
            else
            {
                text = string.Format("{0}", Selector.Abbreviation);
            }

            // Devices sold in lengths also show the length chosen by ISLengthInx, in distance
            // units.
            if (Selector.SoldInLengths())
            {
                text += string.Format(" {0:F0}{1}",
                    UnitsMgr.Convert(Selector.GetLengthUsed(ISLengthInx), UnitType.Distance),
                    UnitsMgr.UnitStr(UnitType.Distance));
            }

            text += Environment.NewLine + string.Format("Positioned at {0:f1}{1} in horizon {2}",
                UnitsMgr.Convert(_Depth, UnitType.Distance),
                UnitsMgr.UnitStr(UnitType.Distance),
                _Horizon);

            if (Primer != null)
            {
                // Primer line shows total primer weight, pack weight times primer count.
                text += Environment.NewLine + string.Format("{0} {1:F1}{2}",
                    Primer.Abbrev,
                    UnitsMgr.Convert(Primer.PackWght * PrimerCount, UnitType.Weight),
                    UnitsMgr.UnitStr(UnitType.Weight));
            }
            return text;
        }

        /// <summary>
        /// Stores the requested time shifted by the design offset and marks it automatic. Example:
        /// time 100 with offset -20 stores 80 and returns true; a shifted time below zero leaves
        /// the time unchanged, clears AutoTime and returns false.
        /// </summary>
        public bool SetAutoTime(double time)
        {
            if (time + _DesignOffset >= 0)
            {
                _ProgramTime = time + _DesignOffset;
                _AutoTime = true;
                return true;
            }
            _AutoTime = false;
            return false;
        }

        /// <summary>
        /// Replaces all logged detector state in one call. Nullable arguments fall back to not
        /// tested and false, and the wg arguments overwrite the booster, downhole-system and
        /// exception fields.
        /// </summary>
        public void SetIkonData(uint id, byte status1, byte status2, int program, int format, int ikonFlag,
            CDDefinitions.EBSLoggerType loggerType, bool isPartOfExtraHole = false, string loggerIIDetStatus = null,
            rootPatternBlasterLoggerHoleDetFlags loggerIIDetFlags = null,
            rootPatternBlasterLoggerHoleDetTestResult? loggerIIDetTestResult = null,
            bool? loggerIIDetExtraHole = null, bool? loggerIIDetDeletedHole = null,
            string wgBoosterId = null, string wgDrxId = null,
            string wgExceptionComment = "", string wgExceptionReason = "", string wgExceptionType = "")
        {
            IkonID = id;
            // A new array is built, so any array previously returned by DetData is no longer this
            // point's data.
            DetData = new int[4];
            // Status bytes are kept only when status1 is non-zero; otherwise both status slots
            // stay 0 whatever status2 holds.
            if (status1 != 0)
            {
                DetData[0] = status1;
                DetData[1] = status2;
            }
            DetData[2] = program;
            DetData[3] = format;
            _IkonFlag = ikonFlag;
            _isPartOfExtraHole = isPartOfExtraHole;
            _loggerType = loggerType;
            _loggerIIDetStatus = loggerIIDetStatus;
            _loggerIIDetFlags = loggerIIDetFlags;
            _loggerIIDetTestResult = loggerIIDetTestResult ?? rootPatternBlasterLoggerHoleDetTestResult.NotTested;
            _loggerIIDetExtraHole = loggerIIDetExtraHole ?? false;
            _loggerIIDetDeletedHole = loggerIIDetDeletedHole ?? false;
            _BoosterID = wgBoosterId;
            _DrxID = wgDrxId;
            _WgExceptionComment = wgExceptionComment;
            _WgExceptionReason = wgExceptionReason;
            _WgExceptionType = wgExceptionType;
        }

        /// <summary>
        /// Explosive weight carried in the hole by the initiation system itself; zero with no
        /// selector.
        /// </summary>
        public double ExplWeight()
        {
            if (_Selector == null)
                return 0;
            if (_Selector.SoldInLengths())
                return _Selector.ExplWieght();
            // Cord weight per unit is divided by 1000 and then scaled by one plus the in-hole
            // waste percentage over the depth.
            return _Selector.CordResource.Cordwt / 1000 * (1 + BlastContext.Context.BaseDesignData.InholeWastePC / 100) * _Depth;
        }

        /// <summary>
        /// Cord cost scaled by depth and the in-hole waste percentage; zero with no selector.
        /// </summary>
        public double CordCost()
        {
            double cost = 0;
            if (_Selector != null)
                cost += _Selector.CordCost * BlastContext.Context.BaseDesignData.InholeWastePC / 100 * _Depth;
            return cost;
        }

        /// <summary>
        /// Device cost at the chosen length index plus one primer cost per primer.
        /// </summary>
        public double DeviceCost()
        {
            double cost = 0;
            if (_Selector != null)
                cost += _Selector.DeviceCost(_ISLengthInx);
            if (_Primer != null)
                cost += _Primer.Cost * _PrimerCount;
            return cost;
        }

        /// <summary>
        /// Same product as the primer line in ToStringX: pack weight times primer count.
        /// </summary>
        public double PrimerWeight()
        {
            if (_Primer == null)
                return 0;
            return _Primer.PackWght * _PrimerCount;
        }

        /// <summary>
        /// Rebinds the selector and resources to those held by another manager.
        /// </summary>
        public void SetNewManager(RMSelectorMgr mgr)
        {
            // Selector is found again by XRID in the new manager; primer and downhole system are
            // passed to GetResource, which returns the matching resource from that manager.
            if (_Selector != null)
                _Selector = mgr.GetSelector(_Selector.XRID, true);
            _Primer = (ExplResource)mgr.GetResource(_Primer);
            _Drx = (ISResource)mgr.GetResource(_Drx);
        }

        /// <summary>
        /// Depth of the nearest neighbouring upline deck boundary, or -1 if there is none.
        /// </summary>
        public double GetNearestUpline()
        {
            // No cord tracing, or the point's own deck is an upline deck, gives -1 with no further
            // search.
            if (_Loading.CordTracing == null || _Loading.Decks[_DeckInx].Upline)
                return -1;

            bool hasUplineAbove = _DeckInx > 0 && _Loading.Decks[_DeckInx - 1].Upline;
            bool hasUplineBelow = _DeckInx < _Loading.NumDecks - 1 && _Loading.Decks[_DeckInx + 1].Upline;

            // A point above its deck centre looks first to the deck above, one below the centre to
            // the deck below, each falling back to the other side.
            if (Depth < _Loading.Decks[_DeckInx].DeckCentre)
            {
                if (hasUplineAbove)
                    return _Loading.Decks[_DeckInx - 1].DeckEnd;
                if (hasUplineBelow)
                    return _Loading.Decks[_DeckInx + 1].DeckStart;
            }
            else
            {
                if (hasUplineBelow)
                    return _Loading.Decks[_DeckInx + 1].DeckStart;
                if (hasUplineAbove)
                    return _Loading.Decks[_DeckInx - 1].DeckEnd;
            }
            return -1;
        }

        /// <summary>
        /// Adds the devices, cord, primer and downhole system used by this point to the consumption.
        /// </summary>
        public void UpdateConsumption(RMConsumption consumption)
        {
            if (_Selector != null)
            {
                var design = BlastContext.Context.BaseDesignData;
                switch (_Selector.ItemType)
                {
                    case SelectorType.NonElectric:
                    case SelectorType.Electric:
                    case SelectorType.Electronic:
                    case SelectorType.Wireless:
                    case SelectorType.Hybrid:
                        // A negative length index means no length was chosen, so the longest
                        // available length is counted and the fourth argument is passed as true.
                        if (ISLengthInx < 0)
                            consumption.Add(_Selector[_Selector.LongestAvailable()], 1, RMConsumptionType.Units, true, null);
                        else
                            consumption.Add(_Selector[_ISLengthInx], 1, RMConsumptionType.Units, false, null);
                        break;

                    case SelectorType.DetCord:
                    case SelectorType.LowEnergyCord:
                        // Cord products are counted by length: depth plus in-hole waste, plus the
                        // surface tail. Example: 10 m deep, 5% waste, 3 m tail gives 13.5.
                        consumption.Add(_Selector[0],
                            _Depth * (1 + design.InholeWastePC / 100) + design.SurfaceTail,
                            RMConsumptionType.Length, false, null);
                        break;

                    case SelectorType.CordDelay:
                        consumption.Add(_Selector.CordDelayResource, 1, RMConsumptionType.Units, false, null);
                        // Position of this point in the loading's by-depth ordering; -1 if it is
                        // not found there.
                        int depthIndex = _Loading.InitPointsByDepthIndexOf(this);
                        if (_Loading.UseUplines)
                        {
                            // With uplines, the cord length is taken from the next point in the
                            // by-depth ordering, so the last point in that ordering adds no cord.
                            if (depthIndex > -1 && depthIndex < _Loading.NumInitPoints - 1)
                            {
                                consumption.Add(_Selector.CordResource,
                                    _Loading.InitPointsByDepth(depthIndex + 1)._Depth * (1 + design.InholeWastePC / 100) + design.SurfaceTail,
                                    RMConsumptionType.Units, false, null);
                            }
                        }
                        else if (MultipleCords)
                        {
                            consumption.Add(_Selector.CordResource,
                                _Depth * (1 + design.InholeWastePC / 100) + design.SurfaceTail,
                                RMConsumptionType.Units, false, null);
                        }
                        else
                        {
                            // only the deepest point sharing this selector carries the cord
                            double deepest = _Depth;
                            // Stays -1 only when no other point with the same selector is deeper,
                            // or equally deep with an earlier by-depth index.
                            int deepestIndex = -1;
                            for (int i = 0; i < _Loading.NumInitPoints; i++)
                            {
                                var other = _Loading.InitPoints[i];
                                // Ties on depth go to the lower by-depth index, so each shared
                                // cord is added once. Example: two points at 12 m with indices 2
                                // and 3; point 3 finds point 2 and adds nothing, while point 2
                                // finds no match and adds the cord.
                                if (other != this
                                    && other.Selector == _Selector
                                    && (other.Depth > deepest
                                        || (other.Depth == deepest && _Loading.InitPointsByDepthIndexOf(other) < depthIndex)))
                                {
                                    deepest = other.Depth;
                                    deepestIndex = i;
                                }
                            }
                            if (deepestIndex == -1)
                            {
                                consumption.Add(_Selector.CordResource,
                                    _Depth * (1 + design.InholeWastePC / 100) + design.SurfaceTail,
                                    RMConsumptionType.Units, false, null);
                            }
                        }
                        break;
                }
            }

            // Primer is counted as a weight consumption of PrimerCount packs of PackWght each.
            if (_Primer != null)
                consumption.Add(_Primer, _PrimerCount, RMConsumptionType.Weight, false, _Primer.PackWght, null);
            if (_Drx != null)
                consumption.Add(_Drx, 1, RMConsumptionType.Units, false, null);
        }

        /// <summary>
        /// Picks the best selector length for the required in-hole and surface length.
        /// </summary>
        public void UpdateProductLength()
        {
            // Without a selector there is no product length to pick, and ISLengthInx keeps its
            // previous value.
            if (_Selector == null)
                return;

            var design = BlastContext.Context.BaseDesignData;
            double requiredLength;
            // A downline extension replaces the fixed surface tail with its own length plus the
            // surface waste percentage.
            if (_DLineExt != null)
                requiredLength = _Depth * (1 + design.InholeWastePC / 100) + _DLineExt.Length * (1 + design.SurfaceWastePC / 100);
            else
                requiredLength = _Depth * (1 + design.InholeWastePC / 100) + design.SurfaceTail;

            // Example: 10 m deep, 5% in-hole waste, 3 m tail needs 13.5 m; the selector returns
            // the index of the length it judges best for that.
            _ISLengthInx = _Selector.GetBestLength(requiredLength);
        }

        /// <summary>
        /// Shallow copy: the clone shares the loading, selector, primer, downhole system, extension
        /// and the DetData array with the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Expects the reader to be an XmlExtendedReader; the object-valued elements are read
            // as references through it.
            XmlExtendedReader xr = reader as XmlExtendedReader;
            _Loading = (HoleLoading)xr.ReadObjectValue("Loading");
            _Selector = (RMISSelector)xr.ReadObjectValue("Selector");
            // Each resource read back is registered through AddRef, as is done for the selector,
            // primer and downhole system.
            RMISSelector.AddRef(_Selector);
            _Primer = (ExplResource)xr.ReadObjectValue("Primer");
            BaseResource.AddRef(_Primer);
            _Depth = xr.ReadDouble("Depth");
            // DeckS and DeckE hold the custom-depth baseline start and length, not a deck start
            // and end.
            _OldDeckStart = xr.ReadDouble("DeckS");
            _OldDeckLength = xr.ReadDouble("DeckE");
            _ProgramTime = xr.ReadDouble("Time");
            _Horizon = xr.ReadInt("Horiz");
            _ISLengthInx = xr.ReadInt("LengInx");
            _PrimerCount = xr.ReadInt("NumPrim");
            _DeckInx = xr.ReadInt("Deck");
            _IkonID = xr.ReadUInt32("IkonID");
            _DesignOffset = xr.ReadDouble("Offset");
            _Position = (InitPointPosition)xr.ReadEnum("Position", typeof(InitPointPosition));
            _AutoTime = xr.ReadBool("AutoTime");
            // Defaults match the constructor's, so files without these elements restore the same
            // detector data as a new point.
            _DetData[0] = xr.ReadInt("Status1", 0);
            _DetData[1] = xr.ReadInt("Status2", 0);
            _DetData[2] = xr.ReadInt("Program", 0);
            _DetData[3] = xr.ReadInt("Format", 1);
            _IkonFlag = xr.ReadInt("IkonFlag", 255);
            _isPartOfExtraHole = xr.ReadBool("IsPartOfExtraHole");

            // The stored integer is parsed back by name through its string form, so it must match
            // a defined value of the enum.
            int loggerType = xr.ReadInt("LoggerType", 4);
            _loggerType = (CDDefinitions.EBSLoggerType)Enum.Parse(typeof(CDDefinitions.EBSLoggerType), loggerType.ToString(), true);
            _loggerIIDetStatus = xr.ReadString("LoggerIIDetStatus", "");
            string flags = xr.ReadString("LoggerIIDetFlags", "");
            if (!string.IsNullOrEmpty(flags))
                _loggerIIDetFlags = SP_ExtensionMethods.Deserialise<rootPatternBlasterLoggerHoleDetFlags>(flags);
            int testResult = xr.ReadInt("LoggerIIDetTestResult", 3);
            _loggerIIDetTestResult = (rootPatternBlasterLoggerHoleDetTestResult)Enum.Parse(typeof(rootPatternBlasterLoggerHoleDetTestResult), testResult.ToString(), true);
            _loggerIIDetExtraHole = xr.ReadBool("LoggerIIDetExtraHole", false);

            // Elements from here on fall back to the value already in the field when missing.
            _Percent = xr.ReadDouble("Percent", _Percent);
            _Drx = (ISResource)xr.ReadObjectValue("Drx");
            BaseResource.AddRef(_Drx);
            _DrxID = xr.ReadString("DrxID", null);
            _BoosterID = xr.ReadString("BoosterID", null);
            _DistanceFromToe = xr.ReadDouble("DistanceFromToe", _DistanceFromToe);
            // A zero or missing toe distance is derived from the loading: a 20 m hole with depth
            // 17 m gives 3 m.
            if (_DistanceFromToe == 0)
                _DistanceFromToe = _Loading.Length - _Depth;
            _IsExtraDet = xr.ReadBool("IsExtraDet", _IsExtraDet);
            _WgExceptionComment = xr.ReadString("WgExceptionComment", _WgExceptionComment);
            _WgExceptionReason = xr.ReadString("WgExceptionReason", _WgExceptionReason);
            _WgExceptionType = xr.ReadString("WgExceptionType", _WgExceptionType);
        }

        /// <summary>
        /// Element names must stay the same as those ReadXml looks up; a renamed element reads back
        /// as its default.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter xw = writer as XmlExtendedWriter;
            xw.WriteObjectRef("Loading", _Loading);
            xw.WriteObjectRef("Selector", _Selector);
            xw.WriteObjectRef("Primer", _Primer);
            xw.WriteValue("Depth", _Depth);
            xw.WriteValue("DeckS", _OldDeckStart);
            xw.WriteValue("DeckE", _OldDeckLength);
            xw.WriteValue("Time", _ProgramTime);
            xw.WriteValue("Horiz", _Horizon);
            xw.WriteValue("LengInx", _ISLengthInx);
            xw.WriteValue("NumPrim", _PrimerCount);
            xw.WriteValue("Deck", _DeckInx);
            xw.WriteValue("IkonID", _IkonID);
            xw.WriteValue("Offset", _DesignOffset);
            xw.WriteValue("Position", _Position);
            xw.WriteValue("AutoTime", _AutoTime);
            xw.WriteValue("Status1", _DetData[0]);
            xw.WriteValue("Status2", _DetData[1]);
            xw.WriteValue("Program", _DetData[2]);
            xw.WriteValue("Format", _DetData[3]);
            xw.WriteValue("IkonFlag", _IkonFlag);
            xw.WriteValue("IsPartOfExtraHole", _isPartOfExtraHole);
            // Enums are written as integers to match the integer reads in ReadXml.
            xw.WriteValue("LoggerType", (int)_loggerType);
            xw.WriteValue("LoggerIIDetStatus", _loggerIIDetStatus);
            // Flags are stored as a serialised string; an empty string means none, and ReadXml
            // then leaves the field unset.
            xw.WriteValue("LoggerIIDetFlags", _loggerIIDetFlags != null
                ? SP_ExtensionMethods.Serialise<rootPatternBlasterLoggerHoleDetFlags>(_loggerIIDetFlags)
                : string.Empty);
            xw.WriteValue("LoggerIIDetTestResult", (int)_loggerIIDetTestResult);
            xw.WriteValue("LoggerIIDetExtraHole", _loggerIIDetExtraHole);
            xw.WriteValue("Percent", _Percent);
            xw.WriteObjectRef("Drx", _Drx);
            xw.WriteValue("DrxID", _DrxID);
            xw.WriteValue("BoosterID", _BoosterID);
            xw.WriteValue("DistanceFromToe", _DistanceFromToe);
            xw.WriteValue("IsExtraDet", _IsExtraDet);
            xw.WriteValue("WgExceptionComment", _WgExceptionComment);
            xw.WriteValue("WgExceptionReason", _WgExceptionReason);
            xw.WriteValue("WgExceptionType", _WgExceptionType);
        }

        /// <summary>
        /// Orders points by depth, shallowest first.
        /// </summary>
        public int CompareTo(object obj)
        {
            return Depth.CompareTo((obj as InitiationPoint).Depth);
        }

        private void SetSelector(RMISSelector selector)
        {
            // The template is cleared only when the selector actually changes, but the downline
            // extension is always dropped and the length chosen again.
            if (_Loading != null && _Selector != selector)
                _Loading.ClearTemplate();
            _Selector = selector;
            _DLineExt = null;
            UpdateProductLength();
        }

        /// <summary>
        /// An explicit depth switches to a custom position, snaps into the nearest deck's bounds
        /// and records that deck as the baseline for later rescaling. Example: deck 10..14 m and
        /// depth 15 m gives 14 m.
        /// </summary>
        private void SetDepth(double depth)
        {
            _Position = InitPointPosition.Custom;
            _Depth = depth;
            _OldDeckLength = 0;
            if (_Loading != null)
            {
                HoleLoadingDeck deck = _Loading.GetNearestDeckAtDepth(_Depth);
                _DeckInx = deck.DeckInx;
                if (_Depth < deck.DeckStart)
                    _Depth = deck.DeckStart;
                if (_Depth > deck.DeckEnd)
                    _Depth = deck.DeckEnd;
                _OldDeckStart = deck.DeckStart;
                _OldDeckLength = deck.Length;
                _Loading.ClearTemplate();
            }
            else
            {
                // With no loading the point is detached; UpdatePosition will then return early
                // until a deck index is set again.
                _DeckInx = -1;
            }
            UpdateProductLength();
        }

        /// <summary>
        /// Same as SetDepth, but the input is measured up from the toe and converted using the hole
        /// length before snapping into the deck.
        /// </summary>
        private void SetDistanceFromToe(double value)
        {
            _DistanceFromToe = value;
            _Position = InitPointPosition.FromToe;
            _OldDeckLength = 0;
            if (_Loading != null)
            {
                _Depth = _Loading.Length - _DistanceFromToe;
                HoleLoadingDeck deck = _Loading.GetNearestDeckAtDepth(_Depth);
                _DeckInx = deck.DeckInx;
                if (_Depth < deck.DeckStart)
                    _Depth = deck.DeckStart;
                if (_Depth > deck.DeckEnd)
                    _Depth = deck.DeckEnd;
                _OldDeckStart = deck.DeckStart;
                _OldDeckLength = deck.Length;
                _Loading.ClearTemplate();
            }
            else
            {
                _DeckInx = -1;
            }
            UpdateProductLength();
        }

        private void SetPrimer(ExplResource primer)
        {
            _Primer = primer;
            if (_Loading != null)
                _Loading.ClearTemplate();
        }

        /// <summary>
        /// Every change of rule goes through UpdatePosition, so setting the same rule again still
        /// recomputes depth and clears the template.
        /// </summary>
        private void SetPosition(InitPointPosition position)
        {
            _Position = position;
            UpdatePosition();
            if (_Loading != null)
                _Loading.ClearTemplate();
        }

        /// <summary>
        /// An automatic time moves with the offset. Example: time 80, offset -20 changed to 10
        /// gives 110; if the shift would make the time negative, the time is kept and AutoTime is
        /// cleared.
        /// </summary>
        private void SetDesignOffset(double offset)
        {
            if (_AutoTime && _ProgramTime != ISResource.EBS_UNDEF_TIME)
            {
                double change = offset - _DesignOffset;
                if (_ProgramTime + change >= 0)
                    _ProgramTime += change;
                else
                    _AutoTime = false;
            }
            // The new offset is stored in every case, even when the time was not shifted.
            _DesignOffset = offset;
        }

        private void SetProgTime(double time)
        {
            _ProgramTime = time;
            // Setting an undefined time leaves AutoTime and Editted as they were; any defined time
            // counts as a manual edit.
            if (time != ISResource.EBS_UNDEF_TIME)
            {
                _AutoTime = false;
                _Editted = true;
            }
        }

        private void SetPrimer(string xrid)
        {
            // An empty id clears the primer; any other id is looked up in the current context's
            // resources.
            _Primer = xrid == ""
                ? null
                : (ExplResource)BlastContext.Context.Resources.GetResource(xrid);
        }

        private void SetSelector(string selectorxrid)
        {
            try
            {
                // Assigns through the Selector property, so the template clearing and length
                // update of the other overload also run.
                Selector = BlastContext.Context.Resources.GetSelector(selectorxrid, true);
            }
            catch
            {
                // On failure the user is told and the previous selector stays in place.
                MessageBoxEnh.Show(StrResources.stBadSelector);
            }
        }

        private void SetDrx(string drxxrid)
        {
            // Null or empty clears the downhole system; otherwise it is looked up by id in the
            // current context's resources.
            _Drx = string.IsNullOrEmpty(drxxrid)
                ? null
                : (ISResource)BlastContext.Context.Resources.GetResource(drxxrid);
        }
    }
}
