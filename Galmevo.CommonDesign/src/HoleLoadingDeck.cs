/*
 * Models one block of a blasthole's loading: explosive, stemming or air, with its length, weight,
 * item count, position, limits and variable-density result. When a deck belongs to a HoleLoading
 * whose type is not Actual, setting the length goes through that loading, and the weight and
 * item-count setters end there too. Detached decks, or decks in an Actual loading, store the value
 * directly. UpdateDeckWeightNitems works forward from the length to get weight and items, while
 * SetWeight, SetNItems and InferDeckProperties work backward from weight or items. The deck shares
 * its owning loading's initiation points, decks list and loading tables, and calls
 * DesignHasChanged on it after edits. ReadXml and WriteXml use the same tag sequence.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

using QuateLio;
using Galmevo.RMLibrary;
using Calnoza.Utils.IO;
using Galmevo.CommonDesign.Classes;
using Galmevo.CommonDesign.Properties;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// A HoleLoadingDeck contains information about a block of explosive and the initiation in a HoleLoading
    /// </summary>
    [XSerializableAttribute()]
    public class HoleLoadingDeck : IXmlSerializable, ICloneable, IComparable
    {
        /// <summary>
        /// Quarter pi, so that PIdiv4 * d² is a circle's area. Diameters are divided by 1000 first,
        /// so a 127 mm hole gives 0.785398 * 0.127² ≈ 0.012668 m².
        /// </summary>
        private const double PIdiv4 = Math.PI / 4d;

        #region DATA

        private HoleLoading _Loading;
        private ExplResource _Explosive;
        
        private double _Weight;
        /// <summary>
        /// Internal, unlike its siblings, and written directly by SetHorizon on the neighbouring
        /// deck so that the SetLength route through the loading is not taken.
        /// </summary>
        internal double _Length;
        private double _NItems;
        
        private double _Tolerance;
        private double _LoadingFactor;
        private double _Diameter;
        private double _TargetPF;
        
        private double _DeckStart;      // Distance (along hole centre axis) to mid point of base of block    
        private double _DeckEnd;        // Start + length
        private int _DeckInx;           // From 0 at bottom

        internal bool _Variable;           // If true, do not modify the length during table creation
        private bool _PFAdjusted;       // If true, the single deck has had its length adusted so that is has correct PF at first rock
        private bool _Decoupled;
        private int _Strata;

        private HoleDeckType _DeckType;
        private bool _Upline;
        private string _Comment;

        /// <summary>
        /// Held by reference and exposed as-is through AlternateRuleLoadings, so callers that
        /// change the returned list change this deck. SetNewManager remaps each entry's explosive,
        /// and the XML methods persist the list.
        /// </summary>
        private List<ProfileAlternate> _AlternateRuleLoadings;
        private double _TriggerDist;
        private double _MinDeckLength;
        private DeckProperties _ActualsEnteredForProperties;

        private double _MinLimit; //minimum pf limit for a deck,
        private double _MaxLimit; //maximum pf limit for a deck,
        private double _MinLimitPC; //minimum pf limit PC
        private double _MaxLimitPC; //maximum pf limit PC,
        private bool _AutoLimit; //flag if calcualted based on deck explosive energy and device product type (SD1+/EZlite)
        private double _UnGassedLength; //length calcualted with density 1 for explosive
        /// <summary>
        /// Set by UpdateDeckWeightNitems from the density function and read by VerifyLoading.
        /// Persisted as an int.
        /// </summary>
        private DensityFunctionWrapper.VariableDensityCalcResult _VariableDensityCalcResult;
        #endregion

        #region Properties

        #region Properties

        /// <summary>
        /// Null for a detached deck. Most setters then skip the loading round-trip and write their
        /// fields directly.
        /// </summary>
        public HoleLoading Loading
        {
            get { return _Loading; }
            internal set { _Loading = value; }
        }

        public List<ProfileAlternate> AlternateRuleLoadings => _AlternateRuleLoadings;

        /// <summary>
        /// Assigning null is ignored by SetExplosive. Any other value recomputes weight and items
        /// even if the explosive is unchanged.
        /// </summary>
        public ExplResource Explosive
        {
            get { return _Explosive; }
            set { SetExplosive(value); }
        }

        public double Weight
        {
            get { return _Weight; }
            set { SetWeight(value); }
        }

        /// <summary>
        /// When attached to a non-Actual loading, the new length is handed to the loading's
        /// SetDeckLength rather than stored here.
        /// </summary>
        public double Length
        {
            get { return _Length; }
            set { SetLength(value); }
        }

        public double NItems
        {
            get { return _NItems; }
            set { SetNItems(value); }
        }

        public double Tolerance
        {
            get { return _Tolerance; }
            set { _Tolerance = value; }
        }

        public double LoadingFactor
        {
            get { return _LoadingFactor; }
            set { SetLoadingFactor(value); }
        }

        /// <summary>
        /// Taken in millimetres, as every formula divides it by 1000. Defaults to 127 and is copied
        /// from the loading by the constructors that take one.
        /// </summary>
        public double Diameter
        {
            get { return _Diameter; }
            internal set { _Diameter = value; }
        }

        public double TargetPF
        {
            get { return _TargetPF; }
            set { _TargetPF = value; }
        }

        public double DeckStart
        {
            get { return _DeckStart; }
            internal set { _DeckStart = value; }
        }

        public double DeckEnd
        {
            get { return _DeckEnd; }
            internal set { _DeckEnd = value;}
        }

        public int DeckInx
        {
            get { return _DeckInx; }
            internal set {_DeckInx = value;}
        }

        /// <summary>
        /// When attached, only true reaches the loading; assigning false is ignored, and
        /// NotVariable is the route for clearing it.
        /// </summary>
        public bool Variable
        {
            get { return _Variable; }
            internal set { SetVariable(value); }
        }

        public bool PFAdjusted
        {
            get { return _PFAdjusted; }
            internal set { _PFAdjusted = value; }
        }
    
        public bool Decoupled
        {
            get { return GetDecoupled(); }
            set { SetDecoupled(value); }
        }

        public int Strata
        {
            get { return _Strata; }
            internal set { _Strata = value; }
        }

        /// <summary>
        /// Write-only. Unlike Strata, it has a public setter, so it can set the stratum from
        /// outside the assembly.
        /// </summary>
        public int TestStrata
        {
            set { _Strata = value; }
        }

        public HoleDeckType DeckType
        {
            get { return _DeckType; }
            set { _DeckType = value; }
        }

        public double DeckCentre
        {
            get { return (DeckEnd + DeckStart) / 2d; }
        }

        /// <summary>
        /// Returns 0 rather than dividing when the length is zero or negative. For example, 50 kg
        /// over 2 m gives 25.
        /// </summary>
        public double KGSperMetre
        {
            get
            {
                if (_Length > 0)
                {
                    return Weight / _Length;
                }
                return 0d;
            }
            
        }

        public double Cost
        {
            get { return GetCost(); }
        }

        public string DisplayIndex
        {
            get { return GetDisplayIndex(); }
        }

        public int DisplayStrata
        {
            get
            {
                return _Strata;
            }
        }

        /// <summary>
        /// To allow serialise of DB Ids, don't care about singatories
        /// </summary>
        public string ExplosiveRID
        {
            get { return _Explosive.GetRID(); }
            set { SetExplosiveRID(value); }
        }

        public string ExplosiveGRID
        {
            get { return _Explosive.GetGRID(); }
            set { SetExplosiveGRID(value); }
        }

        /// <summary>
        /// Meaningless for export loading but must serialise for blast serialise
        /// </summary>
        public bool Upline
        {
            get { return _Upline; }
            set { _Upline = value; }
        }

        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; }
        }
        public DeckProperties ActualsEnteredForProperties
        {
            get { return _ActualsEnteredForProperties; }
            set { _ActualsEnteredForProperties = value; }
        }

        #endregion

        #region Secondary properties

        /// <summary>
        /// Converts between stored depth units and display units. The setter goes through Length,
        /// so the loading's length handling applies, whereas DisplayTolerance writes its field
        /// directly.
        /// </summary>
        public double DisplayLength
        {
            get { return UnitsMgr.Convert(_Length, UnitType.Depth); }
            set { Length = UnitsMgr.ConvertExternal(value, UnitType.Depth); }
        }

        public double DisplayTolerance
        {
            get { return UnitsMgr.Convert(_Tolerance, UnitType.Depth); }
            set { _Tolerance = UnitsMgr.ConvertExternal(value, UnitType.Depth); }
        }

        public double DisplayWeight
        {
            get { return UnitsMgr.Convert(Weight, UnitType.Weight); }
            set { Weight = UnitsMgr.ConvertExternal(value, UnitType.Weight); }
        }

        /// <summary>
        /// Setting true only promotes a Standard or default-valued deck type; any other type is
        /// left alone. Setting false only turns Pillow back into Standard.
        /// </summary>
        public bool IsPillow
        {
            get
            {
                return DeckType == HoleDeckType.Pillow;
            }
            set
            {
                if (value)
                {
                    if (DeckType == HoleDeckType.Standard || DeckType == default(HoleDeckType))
                    {
                        DeckType = HoleDeckType.Pillow;
                    }
                }
                if (!value)
                {
                    if (DeckType == HoleDeckType.Pillow)
                    {
                        DeckType = HoleDeckType.Standard;
                    }
                }
            }
        }

        /// <summary>
        /// Is there any stemming here?
        /// </summary>
        public bool IsStemming
        {
            get { return _Explosive.Stemming; }
        }

        /// <summary>
        /// Is the explosive a non explosive?
        /// </summary>
        public bool IsNonExplosive
        {
            // Wider than IsStemming because it also counts the air resource, matched by RID.
            // IsEmpty instead asks the explosive whether it is air.
            get { return _Explosive.Stemming || _Explosive.GetRID() == ExplResource.RID_AIR; }
        }

        public bool IsEmpty => _Explosive.IsAir();

        public bool HasAlternateLoading
        {
            get { return _AlternateRuleLoadings.Count > 0; }
        }

        public double TriggerDist
        {
            get { return _TriggerDist; }
            set { _TriggerDist = value; }
        }

        public double MinDeckLength
        {
            get { return _MinDeckLength; }
            set { _MinDeckLength = value; }
        }

        /// <summary>
        /// Return deck Energy in MJ
        /// </summary>
        public double Energy
        {
            // EffEnergy is divided by 100 and scaled by ANFO's MJ per kg. For example, 100 kg with
            // EffEnergy 100 gives 100 times the ANFO constant.
            get { return Weight * _Explosive.EffEnergy * BaseResource.ANFO_MJperKG / 100d; }
        }

        public double Density
        {
            get { return GetDensity(); }
        }

        public double MinLimit
        {
            get { return _MinLimit; }
            set { _MinLimit = value; }
        }

        public double MaxLimit
        {
            get { return _MaxLimit; }
            set { _MaxLimit = value; }
        }

        public double MinLimitPC
        {
            get { return _MinLimitPC; }
            set { _MinLimitPC = value; }
        }

        public double MaxLimitPC
        {
            get { return _MaxLimitPC; }
            set { _MaxLimitPC = value; }
        }

        public bool AutoLimit
        {
            get { return _AutoLimit; }
            set { _AutoLimit = value; }
        }

        public double UngassedLength => _UnGassedLength;

        public DensityFunctionWrapper.VariableDensityCalcResult VariableDensityCalcResult => _VariableDensityCalcResult;

        #endregion

        #endregion

        #region Ctor and dtors

        /// <summary>
        /// The explosive and tolerance are only set when a BlastContext exists. Without one,
        /// _Explosive stays null, and members such as IsStemming, SetWeight and
        /// UpdateDeckWeightNitems dereference it.
        /// </summary>
        public HoleLoadingDeck()
        {
            _DeckType = HoleDeckType.Unknown;

            _Loading = null;
            if (BlastContext.Context != null)
            {
                _Explosive = BlastContext.Context.Resources.GetAirResource();
                _Tolerance = BlastContext.Context.BaseDesignData.NewDeckTolerance;
            }
            _Weight = 0d;
            _Length = 0d;
            _NItems = 0d;

            _LoadingFactor = 1d;
            _Diameter = 127d;
            _TargetPF = 0d;

            _DeckStart = 0d;
            _DeckEnd = 0d;
            _DeckInx = -1;

            _Variable = false;
            _PFAdjusted = false;
            _Decoupled = false;
            _Strata = 0;
            _Upline = false;
            _Comment = "";

            _AlternateRuleLoadings = new List<ProfileAlternate>();
            _TriggerDist = 0.1d;
            _MinDeckLength = 0.1d;
            _ActualsEnteredForProperties = DeckProperties.None;

            // A limit of -1 counts as unset. GetDisplayIndex only flags limits above 0 or below
            // -1.
            _MaxLimit = -1;
            _MinLimit = -1;
            _MaxLimitPC = 10;
            _MinLimitPC = 10;
            _AutoLimit = false;
        }

        /// <summary>
        /// The loading must be non-null, because its diameter and loading factor are copied
        /// immediately.
        /// </summary>
        public HoleLoadingDeck(HoleLoading loading) : this()
        {
            _Loading = loading;
            _Diameter = _Loading.Diameter;
            _LoadingFactor = _Loading.LoadingFactor;            
        }

        /// <summary>
        /// Fields are assigned directly, so weight and item count stay zero until
        /// UpdateDeckWeightNitems or a setter runs.
        /// </summary>
        public HoleLoadingDeck(HoleLoading loading, ExplResource expl, double length, HoleDeckType deckType) : this()
        {
            _Loading = loading;
            _DeckType = deckType;
            _Length = length;
            _Explosive = expl;
            _Diameter = _Loading.Diameter;
            _LoadingFactor = _Loading.LoadingFactor;
        }

        /// <summary>
        /// Same as the four-argument constructor, but it also sets _Variable directly without
        /// involving the loading's SetVariableDeck.
        /// </summary>
        public HoleLoadingDeck(HoleLoading loading, ExplResource expl, double length, HoleDeckType deckType, bool variable) : this()
        {
            _Loading = loading;
            _DeckType = deckType;
            _Length = length;
            _Explosive = expl;
            _Diameter = _Loading.Diameter;
            _LoadingFactor = _Loading.LoadingFactor;
            _Variable = variable;
        }

        /// <summary>
        /// Classifies using the deck's own Decoupled flag as well as the explosive's, and ignores
        /// the Primer flag. Tests run in order, and the first match wins. Air counts as stemming,
        /// is excluded from bulk stemming, and then falls through to Empty.
        /// </summary>
        public DeckExplosiveType ExplosiveType()
        {
            var expl = Explosive;

            if (expl == null)
            {
                return DeckExplosiveType.Empty;
            }
            else if (expl.Stemming && !expl.Packaged && expl.GetRID() != ExplResource.RID_AIR)                          // bulk stemming
            {
                return DeckExplosiveType.BulkStemming;
            }
            else if (expl.Stemming && expl.Packaged && expl.Decoupled)                                                              // airbag deck
            {
                return DeckExplosiveType.AirBagDeck;
            }
            else if (!expl.Stemming && expl.Packaged && (expl.Decoupled || Decoupled))                                              // decoupled packaged
            {
                return DeckExplosiveType.DecoupledPackaged;
            }
            else if (!expl.Stemming && expl.Packaged && !expl.Decoupled && !Decoupled)                                              // coupled packaged
            {
                return DeckExplosiveType.CoupledPackaged;
            }
            else if (!expl.Stemming && !expl.Packaged && expl.Decoupled)                                                            // decoupled bulk
            {
                return DeckExplosiveType.DecoupledBulk;
            }
            else if (!expl.Stemming && !expl.Packaged && !expl.Decoupled)                                                           // bulk
            {
                return DeckExplosiveType.Bulk;
            }

            return DeckExplosiveType.Empty;
        }

        /// <summary>
        /// Needs an exact combination of the four flags, including Primer, and any unlisted
        /// combination maps to Empty. It cannot see deck-level decoupling, and unlike the instance
        /// overload it distinguishes primers and stemming devices.
        /// </summary>
        public static DeckExplosiveType ExplosiveType(ExplResource expl)
        {
            if (expl == null || expl.GetRID() == ExplResource.RID_AIR)
            {
                return DeckExplosiveType.Empty;
            }
            else if (!expl.Decoupled && !expl.Packaged && !expl.Primer && !expl.Stemming)
            {
                return DeckExplosiveType.Bulk;                
            }
            else if (expl.Decoupled && !expl.Packaged && !expl.Primer && !expl.Stemming)
            {
                return DeckExplosiveType.DecoupledBulk;                
            }
            else if (!expl.Decoupled && expl.Packaged && !expl.Primer && !expl.Stemming)
            {
                return DeckExplosiveType.CoupledPackaged;                
            }
            else if (expl.Decoupled && expl.Packaged && !expl.Primer && !expl.Stemming)
            {
                return DeckExplosiveType.DecoupledPackaged;                
            }
            else if (!expl.Decoupled && !expl.Packaged && expl.Primer && !expl.Stemming)
            {
                return DeckExplosiveType.Primer;                
            }
            else if (!expl.Decoupled && expl.Packaged && expl.Primer && !expl.Stemming)
            {
                return DeckExplosiveType.PackagedPrimer;                
            }
            else if (expl.Decoupled && expl.Packaged && !expl.Primer && expl.Stemming)
            {
                return DeckExplosiveType.AirBagDeck;                
            }
            else if (!expl.Decoupled && !expl.Packaged && !expl.Primer && expl.Stemming)
            {
                return DeckExplosiveType.BulkStemming;                
            }
            else if(!expl.Decoupled && expl.Packaged && !expl.Primer && expl.Stemming)
            {
                return DeckExplosiveType.StemmingDevice;
            }
            return DeckExplosiveType.Empty;
        }

        #endregion
 
        #region Utility functions

        /// <summary>
        /// Falls back to the default object name when no explosive is set, so it can be used on a
        /// context-free deck.
        /// </summary>
        public override string ToString()
        {
            if (_Explosive == null)
            {
                return base.ToString();
            }

            return string.Format("{0} length {1:F1} weight {2:F1} items {3} var {4} strata {5}",
                                 _Explosive.ToString(), _Length, _Weight, _NItems, _Variable, _Strata); 
        }

        /// <summary>
        /// In actual mode, each figure shows "?" unless its DeckProperties flag says an actual
        /// value was entered; the horizon shown is DeckStart. Otherwise the planned length and
        /// weight are printed. The item count appears only for packaged explosive, and the comment
        /// only when non-empty.
        /// </summary>
        public string ToStringX(bool actual)
        {
            string ret = _Explosive.PackName;
            if (actual)
            {
                string hz = ActualsEnteredForProperties.HasFlag(DeckProperties.Horizon) ? UnitsMgr.DisplayStr(_DeckStart, UnitType.Distance, "F1") : "?";
                string wt = ActualsEnteredForProperties.HasFlag(DeckProperties.Weight) ? UnitsMgr.DisplayStr(_Weight, UnitType.Weight, "F1") : "?";

                ret += Environment.NewLine + string.Format("Horizon {0}{2} weight {1}{3}", hz, wt, UnitsMgr.UnitStr(UnitType.Distance), UnitsMgr.UnitStr(UnitType.Weight));
                if (Explosive.Packaged)
                {
                    string items = ActualsEnteredForProperties.HasFlag(DeckProperties.NItems) ? _NItems.ToString() : "?";
                    ret += (Environment.NewLine + string.Format("Number of items {0}", items));
                }
                if (_Comment != "")
                {
                    ret += (Environment.NewLine + _Comment);
                }
            }
            else
            {
                ret += Environment.NewLine + string.Format("Length {0:F1}{2} weight {1:F1}{3}",
                                                            UnitsMgr.Convert(_Length, UnitType.Distance),
                                                            UnitsMgr.Convert(_Weight, UnitType.Weight),
                                                            UnitsMgr.UnitStr(UnitType.Distance),
                                                            UnitsMgr.UnitStr(UnitType.Weight));

                if (Explosive.Packaged)
                {
                    ret += (Environment.NewLine + string.Format("Number of items {0:F2}", _NItems));
                }
                if (_Comment != "")
                {
                    ret += (Environment.NewLine + _Comment);
                }
            }

            return ret;
        }

        /// <summary>
        /// Should call only for first deck in a segment to allow deletion of contiguous initial points.
        /// Make it air for consistency. An emply deck may be temporary (between deaths) in which case 
        /// return to previous practice of null. 
        /// </summary>
        public void Empty()
        {
            // Cleared before the explosive is assigned, because SetExplosive recalculates weight
            // and items and that calculation reads the deck-level decoupling.
            _Decoupled = false;
            // Requires BlastContext.Context, unlike the constructor, which checks it.
            Explosive = BlastContext.Context.Resources.GetAirResource();
            if (_Loading != null)
            {
                _Loading.ClearTemplate();
                // Iterates backwards so that RemoveAt does not shift the indices of points still
                // to be checked.
                for (int i = _Loading.NumInitPoints - 1; i >= 0; i--)
                {
                    if (_Loading.InitPoints[i].DeckInx == DeckInx)
                    {
                        _Loading.InitPoints.RemoveAt(i);
                    }
                }
                _Loading.DesignHasChanged();
            }
        }

        /// <summary>
        /// A linear scan of the loading's initiation points for one whose DeckInx matches this
        /// deck's index. A detached deck never has an initiator.
        /// </summary>
        public bool HasInitiator()
        {
            if (_Loading == null) return false;
            foreach (InitiationPoint initPt in _Loading.InitPoints)
            {
                if (initPt.DeckInx == DeckInx)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts from the deck weight. When the design data enables primer weight, it adds each
        /// matching initiation point's explosive and primer weight. It returns the bare weight when
        /// detached or when no context exists.
        /// </summary>
        public double ExplWeight()
        {
            double ret = Weight;
            if ((_Loading == null) || (BlastContext.Context == null))
            {
                return ret;
            }
            if (BlastContext.Context.BaseDesignData.InclPrimerWeight)
            {
                foreach (InitiationPoint initPt in _Loading.InitPoints)
                {
                    if (initPt.DeckInx == DeckInx)
                    {
                        ret += (initPt.ExplWeight() + initPt.PrimerWeight());
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// When reformatting, explosive is not tidied up with new manager
        /// </summary>
        /// <param name="mgr"></param>
        public void SetNewManager(RMSelectorMgr mgr)
        {
            _Explosive = (ExplResource)mgr.GetResource(_Explosive);
            foreach (ProfileAlternate rule in _AlternateRuleLoadings)
            {
                // Every alternate rule keeps its own explosive, remapped to the new manager.
                rule.Explosive = (ExplResource)mgr.GetResource(rule.Explosive);
            }
        }

        public void UpdateConsumption(RMConsumption consumption)
        {
            if (_Explosive != null)
            {
                // Packaged and primer products are counted in whole items; for example, 3.6 rounds
                // to 4, giving a weight of 4 × PackWght. Math.Round defaults to banker's rounding,
                // so 2.5 becomes 2.
                if (_Explosive.Primer || _Explosive.Packaged)
                {
                    double nitems = Convert.ToInt32(Math.Round(_NItems));
                    consumption.Add(_Explosive, nitems, RMConsumptionType.Items, false, nitems * _Explosive.PackWght);
                }
                else if (_Explosive.Stemming)
                {
                    // Stemming is consumed by volume and bulk explosive by weight.
                    consumption.Add(_Explosive, DeckVolume(), RMConsumptionType.Volume, false);
                }
                else
                {
                    consumption.Add(_Explosive, _Weight, RMConsumptionType.Weight, false);
                }
            }
        }

        public double DeckVolume()
        {
            // Uses the hole diameter, not the pack diameter. For example, 5 m at loading factor 1
            // in a 127 mm hole gives 5 × 0.012668 ≈ 0.0633.
            return _Length * LoadingFactor * PIdiv4 * Math.Pow(_Diameter / 1000d, 2d);
        }

        public void NotVariable()
        {
            // Only an attached deck that is currently variable is passed to the loading. Otherwise
            // nothing happens.
            if (Variable && _Loading != null)
            {
                _Loading.SetNotVariableDeck(this);
            }
        }

        /// <summary>
        /// Fails only for non-rule checks, and only when variable density is enabled and the
        /// explosive is compressible. The result checked is the one stored by the last
        /// UpdateDeckWeightNitems. Critical and Invalid produce a message and false, and every
        /// other result passes.
        /// </summary>
        public bool VerifyLoading(bool isVerifyRule, out string errorMsg)
        {
            errorMsg = "";
            if (!isVerifyRule)
            {
                //verify variable density for non rule
                if (BlastContext.Context.SPDefaultValues.VariableDensitySettings.EnableVariableDensity && _Explosive.IsCompressible())
                {
                    switch (_VariableDensityCalcResult)
                    {
                        case DensityFunctionWrapper.VariableDensityCalcResult.Critical:
                            errorMsg = string.Format(StrResources.stCriticalVarDensity, _DeckInx, _Explosive.Name);
                            return false;
                        case DensityFunctionWrapper.VariableDensityCalcResult.Invalid:
                            errorMsg = string.Format(StrResources.stInvalidVarDensity, _DeckInx, _Explosive.Name);
                            return false;
                    }
                }
            }
            return true;
        }
        public object Clone()
        {
            // A shallow copy, so the clone shares this deck's loading, explosive and
            // alternate-rule list.
            return MemberwiseClone();
        }

        #endregion

        #region XML serialisation method
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Assumes the reader is an XmlExtendedReader. Tags must be read in the order WriteXml
            // emits them.
            XmlExtendedReader xr = reader as XmlExtendedReader;

            _DeckType = (HoleDeckType)xr.ReadEnum("Type", typeof(HoleDeckType));
            _Loading = (HoleLoading)xr.ReadObjectValue("Loading");   
            _Explosive = (ExplResource)xr.ReadObjectValue("Expl");
            if (_Explosive == null) // stops a breakage for absent or modified explosive file
            {
                _Explosive = BlastContext.Context.Resources.GetAirResource();
            }
            // Runs on the air fallback too, so every read-in deck adds a reference to whichever
            // explosive it ends up with.
            BaseResource.AddRef(_Explosive);

            _Weight = xr.ReadDouble("Wght");
            _Length = xr.ReadDouble("Leng");
            _NItems = xr.ReadDouble("NItems");

            _Tolerance = xr.ReadDouble("Tol");
            _LoadingFactor = xr.ReadDouble("LoadF");
            _Diameter = xr.ReadDouble("Dia");
            _TargetPF = xr.ReadDouble("TarPF");

            _DeckStart = xr.ReadDouble("Start");
            _DeckEnd = xr.ReadDouble("End");
            _DeckInx = xr.ReadInt("Inx");

            _Variable = xr.ReadBool("Vary");
            _PFAdjusted = xr.ReadBool("PFAdj");
            _Decoupled = xr.ReadBool("Decoup");
            _Strata = xr.ReadInt("Strata");
            _Upline = xr.ReadBool("UseTracing");
            _Comment = xr.ReadString("Comment");
            // These three values are read and discarded, only to keep the reader in step with the
            // stored tags.
            xr.ReadNullableDouble("ActualHorizon");
            xr.ReadNullableDouble("ActualWeight");
            xr.ReadNullableDouble("ActualNItems");

            xr.ReadList("ProfileLoading", _AlternateRuleLoadings);
            // From here on, each read is given a default, so a missing tag keeps the constructor
            // value.
            _TriggerDist = xr.ReadDouble("TriggerDist", _TriggerDist);
            _MinDeckLength = xr.ReadDouble("MinDeckLen", _MinDeckLength);
            xr.ReadBool("ActualsEntered");

            _MaxLimit = xr.ReadDouble("MaxLimit", _MaxLimit);
            _MinLimit = xr.ReadDouble("MinLimit", _MinLimit);
            _AutoLimit = xr.ReadBool("AutoLimit", _AutoLimit);
            _MaxLimitPC = xr.ReadDouble("MaxLimitPC", _MaxLimitPC);
            _MinLimitPC = xr.ReadDouble("MinLimitPC", _MinLimitPC);
            _ActualsEnteredForProperties =  (DeckProperties)xr.ReadInt("ActualsEnteredForProperties", (int)DeckProperties.None);
            // Defaults to the length just read, matching UpdateDeckWeightNitems' non-bulk
            // behaviour.
            _UnGassedLength = xr.ReadDouble("UngassedLength", _Length);
            _VariableDensityCalcResult =  (DensityFunctionWrapper.VariableDensityCalcResult)xr.ReadInt("VarDensityCalc", 0);
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            XmlExtendedWriter xw = writer as XmlExtendedWriter;

            xw.WriteValue("Type", _DeckType);
            xw.WriteObjectRef("Loading", _Loading);
            xw.WriteObjectRef("Expl", _Explosive);

            xw.WriteValue("Wght", _Weight);
            xw.WriteValue("Leng", _Length);
            xw.WriteValue("NItems", _NItems);

            xw.WriteValue("Tol", _Tolerance);
            xw.WriteValue("LoadF", _LoadingFactor);
            xw.WriteValue("Dia", _Diameter);
            xw.WriteValue("TarPF", _TargetPF);

            xw.WriteValue("Start", _DeckStart);
            xw.WriteValue("End", _DeckEnd);
            xw.WriteValue("Inx", _DeckInx);

            xw.WriteValue("Vary", _Variable);
            xw.WriteValue("PFAdj", _PFAdjusted);
            xw.WriteValue("Decoup", _Decoupled);
            xw.WriteValue("Strata", _Strata);
            xw.WriteValue("UseTracing", _Upline);
            xw.WriteValue("Comment", _Comment);

            // Nulls and the false below are written only so that the stream keeps the tag sequence
            // ReadXml consumes.
            xw.WriteValue("ActualHorizon", null);
            xw.WriteValue("ActualWeight", null);
            xw.WriteValue("ActualNItems", null);

            xw.WriteList("ProfileLoading", _AlternateRuleLoadings);
            xw.WriteValue("TriggerDist", _TriggerDist);
            xw.WriteValue("MinDeckLen", _MinDeckLength);
            xw.WriteValue("ActualsEntered", false);
            xw.WriteValue("MaxLimit", _MaxLimit);
            xw.WriteValue("MinLimit", _MinLimit);
            xw.WriteValue("AutoLimit", _AutoLimit);
            xw.WriteValue("MaxLimitPC", _MaxLimitPC);
            xw.WriteValue("MinLimitPC", _MinLimitPC);
            xw.WriteValue("ActualsEnteredForProperties",(int) _ActualsEnteredForProperties);
            xw.WriteValue("UngassedLength",_UnGassedLength);
            xw.WriteValue("VarDensityCalc",(int) _VariableDensityCalcResult);

        }
        #endregion

        #region IComparable

        /// <summary>
        /// Any sort relying on the default comparer over decks will throw here.
        /// </summary>
        public int CompareTo(object obj)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Numbers decks from the top. With 4 decks, bottom deck 0 shows "4" and deck 3 shows "1".
        /// "T" is added when the deck's segment has an active loading table. "L" is added when a
        /// limit is set, or "L*" when the limit is automatic. Detached decks show the raw index.
        /// </summary>
        private string GetDisplayIndex()
        {
            if (_Loading != null)
            {
                string dispInx = (_Loading.Decks.Count - _DeckInx).ToString();
                if (InTable())
                {
                    dispInx += "T";
                }
                if (MinLimit > 0 || MaxLimit > 0 || MinLimit < -1 || MaxLimit < -1)
                    if (AutoLimit)
                        dispInx += "L*";
                    else
                        dispInx += "L";
                return dispInx;
            }
            return _DeckInx.ToString();
        }

        /// <summary>
        /// Look to see if the segment to which this deck belongs is involved in a table
        /// </summary>
        private bool InTable()
        {
            if (_Loading != null)
            {
                // A segment index outside the loading's table list, including a negative one,
                // means no table.
                int seg = _Loading.GetSegment(_DeckInx);
                if (seg < 0 || seg >= _Loading.LoadingTables.Count)
                {
                    return false;
                }
                return _Loading.LoadingTables[seg].IsActive;
            }
            return false;
        }

        private void SetExplosive(ExplResource expl)
        {
            if (expl == null)
            {
                return;
            }
            if (_Loading != null)
            {
                // Reference comparison, so the template is cleared and a change is reported only
                // for a different explosive object.
                if (_Explosive != expl)
                {
                    _Loading.ClearTemplate();
                    _Loading.DesignHasChanged();
                }
            }
            _Explosive = expl;
            UpdateDeckWeightNitems();
        }

        private void SetExplosiveRID(string xrid)
        {
            Explosive = (ExplResource)BlastContext.Context.Resources.GetResourceFromRID(xrid) ??
                        (ExplResource)BlastContext.Context.Resources.GetResource(ExplResource.GRID_AIR);
        }

        private void SetExplosiveGRID(string grid)
        {
            Explosive = (ExplResource)BlastContext.Context.Resources.GetResource(grid) ??
                        (ExplResource)BlastContext.Context.Resources.GetResource(ExplResource.GRID_AIR);
        }

        /// <summary>
        /// Actual loadings keep what the user entered, so they bypass SetDeckLength and just
        /// restack positions.
        /// </summary>
        private void SetLength(double length)
        {
            if (_Loading != null && Loading.LoadingType != HoleLoadingType.Actual)
            {
                _Loading.SetDeckLength(this, length);
            }
            else
            {
                _Length = length;
                _Loading?.UpdatePositions();
                _Loading?.DesignHasChanged();
            }
        }

        // Length of this deck is adjusted so that bottom of previous deck is "horizon"
        // Is for decked explosive only. Only works for actuals - ignores PF
        public void SetHorizon(double horizon)
        {
            // The bottom deck has no lower neighbour to trade length with, and a negative index
            // has none either.
            if (_DeckInx < 1)
            {
                return;
            }
            HoleLoadingDeck prev = _Loading.Decks[_DeckInx - 1];
            double start = prev.DeckStart;
            double end = DeckEnd;
            // The boundary is clamped between the previous deck's start and this deck's end. With
            // the previous deck starting at 2 and this one ending at 6, a horizon of 4.5 gives
            // lengths 2.5 and 1.5. A horizon of 7 clamps to 6 and leaves this deck with length 0.
            if (horizon < start)
            {
                horizon = start;
            }
            if (horizon > end)
            {
                horizon = end;
            }
            // Lengths are written to the fields directly, so SetLength's loading handling is
            // skipped. Both decks are then recalculated, and positions are rebuilt once.
            prev._Length = horizon - prev.DeckStart;
            _Length = DeckEnd - horizon;
            prev.UpdateDeckWeightNitems();
            UpdateDeckWeightNitems();

            _Loading.UpdatePositions();
            _Loading.DesignHasChanged();
        }

        /// <summary>
        /// The vertical extent of the deck. Math.Cos takes the angle in radians, and with angle 0 a
        /// 10 m deck is 10 m deep.
        /// </summary>
        public double Depth
        {
            get
            {
                if (_Loading == null) return _Length;
                return Math.Abs(Math.Cos(Loading.Angle)) * _Length;
            }
        }

        /// <summary>
        /// Infer length, nitems, and weight when the actuals entered for properties flags has been used
        /// </summary>
        public void InferDeckProperties()
        {
            // HasFlag with a combined mask is true only when all three flags are set, so fully
            // entered actuals are left untouched.
            if (ActualsEnteredForProperties.HasFlag(DeckProperties.Horizon | DeckProperties.NItems | DeckProperties.Weight)) return;
            //Need the averageDensity before doing any calculatioins
            double dummy;
            double density = _Explosive.AverageDensity(Depth, out dummy);
            if (ActualsEnteredForProperties.HasFlag(DeckProperties.NItems) && !ActualsEnteredForProperties.HasFlag(DeckProperties.Weight))
            {
                // infer weight as Nitems * packweight
                if (_Explosive.Packaged && (_Explosive.Decoupled || _Decoupled))
                {
                    _Weight = _NItems * Explosive.PackWght;
                }
                else if (_Explosive.Packaged)
                {
                    _Weight = _NItems * Explosive.PackWght;
                }
            }

            // Pack length is in millimetres: 4 items of 500 mm give 2 m. This uses neither the
            // loading factor nor the decoupled/coupled split, since both branches compute the same
            // value.
            if (ActualsEnteredForProperties.HasFlag(DeckProperties.NItems) && !ActualsEnteredForProperties.HasFlag(DeckProperties.Horizon))
            {
                //infer length as Nitems *packlength
                if (_Explosive.Packaged && (_Explosive.Decoupled || _Decoupled))
                {
                    _Length = _NItems * (Explosive.PackLen / 1000);
                }
                else if (_Explosive.Packaged)
                {
                    _Length = _NItems * (Explosive.PackLen / 1000);
                }


            }
            // When item count was entered, the weight and length inferences above are final.
            if(ActualsEnteredForProperties.HasFlag(DeckProperties.NItems)) return;

            // Only weight was entered. Item count and length are derived from it, and the factor
            // 1000 turns density into kg per cubic metre.
            if (!ActualsEnteredForProperties.HasFlag(DeckProperties.Horizon) && ActualsEnteredForProperties.HasFlag(DeckProperties.Weight))
            {
                //infer itmes and length using weight
                if (_Explosive.Packaged)
                {
                    if (_Explosive.Decoupled || _Decoupled)
                    {
                        if (_Explosive.PackWght > 0)
                        {
                            if (!ActualsEnteredForProperties.HasFlag(DeckProperties.NItems))
                                _NItems = _Weight / _Explosive.PackWght;
                            if (_LoadingFactor > 0)
                            {
                                _Length = _NItems * (_Explosive.PackLen / 1000) / _LoadingFactor;
                            }
                            else
                            {
                                _Length = _NItems * (_Explosive.PackLen / 1000);
                            }
                        }

                    }
                    else
                    {
                        // Coupled packaged length comes from the volume the weight fills in the
                        // hole. For example, 100 kg at density 1.2 is 0.0833 m³, which over
                        // 0.012668 m² is about 6.58 m at loading factor 1.
                        if (_Explosive.PackWght > 0 && density > 0 && _Diameter > 0)
                        {
                            _NItems = _Weight / _Explosive.PackWght;
                            _Length = (_Weight / density / 1000) / (PIdiv4 * Math.Pow(_Diameter / 1000, 2)) / _LoadingFactor;

                        }
                    }
                }
                else if (_Explosive.Decoupled)
                {
                    //no NItems
                    //calculate length
                    if (density > 0 && _Explosive.PackDiam > 0)
                    {
                        // Decoupled bulk fills the pack diameter, not the hole diameter.
                        _Length = (_Weight / density / 1000) / PIdiv4 / Math.Pow(_Explosive.PackDiam / 1000, 2) / _LoadingFactor;
                    }
                }
                else // bulk
                {
                    //no NItems
                    //calculate length
                    if (density > 0 && _Diameter > 0)
                    {
                        _Length = (_Weight / density / 1000) / PIdiv4 / Math.Pow(_Diameter / 1000, 2) / _LoadingFactor;
                    }


                }

            }
            else if (ActualsEnteredForProperties.HasFlag(DeckProperties.Horizon) && !ActualsEnteredForProperties.HasFlag(DeckProperties.Weight))
            {
                //infer weight and items using length
                if (_Explosive.Packaged)
                {
                    if (_Explosive.Decoupled || _Decoupled)
                    {
                        if (_Explosive.PackLen > 0)
                        {
                            // Without a positive pack length the previous item count is kept, and
                            // the weight is still rebuilt from it.
                            _NItems = _Length / (Explosive.PackLen / 1000);
                        }
                        _Weight = _NItems * Explosive.PackWght;

                    }
                    else
                    {
                        _NItems = _Length / (Explosive.PackLen / 1000);
                        _Weight = _NItems * Explosive.PackWght;
                    }
                }
                else if (_Explosive.Decoupled)
                {
                    //calculate weight by explosive density
                    _Weight = _Length * density * 1000 * PIdiv4 * Math.Pow(_Explosive.PackDiam / 1000, 2) * _LoadingFactor;

                }
                else // bulk
                {

                    //calculate weight by explosive density
                    _Weight = _Length * density * 1000 * PIdiv4 * Math.Pow(_Diameter / 1000, 2) * _LoadingFactor;
                }
            }
        }

        private void SetWeight(double weight)
        {
            // The explosive's nominal density is used as the starting point. For compressible bulk
            // it is refined below.
            double packDensity = _Explosive.Density;
            //don't do calculation if the hole is actual loading (i.e. inferred from hole explosive)
            if (_Loading != null && Loading.LoadingType != HoleLoadingType.Actual)
            {
                // The combined condition reduces to any stemming, so every stemming product
                // returns without change.
                if (_Explosive.Stemming && _Explosive.Decoupled && _Explosive.Packaged || _Explosive.Stemming && _Explosive.Packaged || _Explosive.Stemming)
                    return;     // done elsewhere

                // On this path _Weight is never assigned here; only _NItems and the length, via
                // SetLength, are set.
                if (_Explosive.Packaged)
                {
                    if (_Explosive.Decoupled || _Decoupled)
                    {
                        if (_Explosive.PackWght > 0)
                        {

                            _NItems = weight / _Explosive.PackWght;

                            // A non-positive loading factor is treated as 1 to avoid dividing by
                            // zero.
                            if (_LoadingFactor > 0)
                            {
                                SetLength(_NItems * (_Explosive.PackLen / 1000) / _LoadingFactor);
                            }
                            else
                            {
                                SetLength(_NItems * (_Explosive.PackLen / 1000));
                            }
                        }

                    }
                    else
                    {
                        if (_Explosive.PackWght > 0 && packDensity > 0 && _Diameter > 0)
                        {
                            _NItems = weight / _Explosive.PackWght;
                            SetLength((weight / packDensity / 1000) / (PIdiv4 * Math.Pow(_Diameter / 1000, 2)) / _LoadingFactor);

                        }
                    }
                }
                else if (_Explosive.Decoupled)
                {
                    if (packDensity > 0 && _Explosive.PackDiam > 0)
                    {
                        SetLength((weight / packDensity / 1000) / PIdiv4 / Math.Pow(_Explosive.PackDiam / 1000, 2) / _LoadingFactor);
                    }
                }
                else // bulk
                {
                    // Compressible bulk has a density that depends on the column, so length and
                    // density are solved together.
                    if (_Explosive.IsCompressible())
                    {
                        //calculate length first
                        SetLength((weight / packDensity / 1000) / PIdiv4 / Math.Pow(_Diameter / 1000, 2) / _LoadingFactor);
                        double dummy;
                        DensityFunctionWrapper.VariableDensityCalcResult var;
                        packDensity = DensityFunctionWrapper.AverageDensity(this, _Loading?.Angle ?? 0d, out dummy, out var);
                        //iterate untill result stabilises to accurate value
                        double prevDensity = 0;
                        int repeatCount = 0;
                        // Repeats at most 10 times, and stops early once the density changes by
                        // 0.01 or less or the density function stops returning Ok. For example,
                        // 100 kg at 1.2 gives about 6.58 m; if the average density then comes back
                        // 1.1, the length becomes about 7.18 m and is checked again.
                        while (repeatCount < 10 && Math.Abs(packDensity - prevDensity) > 0.01 && var == DensityFunctionWrapper.VariableDensityCalcResult.Ok)
                        {
                            prevDensity = packDensity;
                            SetLength((weight / packDensity / 1000) / PIdiv4 / Math.Pow(_Diameter / 1000, 2) / _LoadingFactor);
                            packDensity = DensityFunctionWrapper.AverageDensity(this, _Loading?.Angle ?? 0d, out dummy, out var);
                            repeatCount++;
                        }

                        // Uses the last out value from the density function together with the
                        // final average density.
                        _UnGassedLength = _Length / dummy * packDensity;
                    }
                    else
                    {
                        if (packDensity > 0 && _Diameter > 0)
                        {
                            SetLength((weight / packDensity / 1000) / PIdiv4 / Math.Pow(_Diameter / 1000, 2) / _LoadingFactor);

                        }
                    }
                }
            }
            else
            {
                _Weight = weight;
            }

        }

        /// <summary>
        /// On the designed path, what an item count does depends on the product. Airbags, plain
        /// stemming, decoupled bulk and bulk ignore it. Packaged stemming and decoupled packaged
        /// products turn it into a length. Coupled packaged products turn it into a weight through
        /// SetWeight.
        /// </summary>
        private void SetNItems(double nItems)
        {
            if (_Loading != null && Loading.LoadingType != HoleLoadingType.Actual)
            {
                if (_Explosive.Stemming && _Explosive.Decoupled && _Explosive.Packaged)
                    return;     // done elsewhere
                if (_Explosive.Stemming && _Explosive.Packaged)
                {
                    _NItems = nItems;
                    if (_LoadingFactor > 0)
                    {
                        // 3 items of 400 mm give 1.2 m at loading factor 1, or 1.5 m at 0.8.
                        SetLength(System.Convert.ToDouble(_NItems) * (_Explosive.PackLen / 1000) / _LoadingFactor);
                    }
                    else
                    {
                        SetLength(System.Convert.ToDouble(_NItems) * (_Explosive.PackLen / 1000));
                    }
                    return;
                }
                if (_Explosive.Stemming)
                    return;     // done elsewhere
                if (_Explosive.Packaged)
                {
                    if (_Explosive.Decoupled || _Decoupled)
                    {
                        _NItems = nItems;

                        if (_LoadingFactor > 0)
                        {
                            SetLength(System.Convert.ToDouble(_NItems) * (_Explosive.PackLen / 1000) / _LoadingFactor);
                        }
                        else
                        {
                            SetLength(System.Convert.ToDouble(_NItems) * (_Explosive.PackLen / 1000));
                        }
                    }
                    else
                    {
                        _NItems = nItems;
                        SetWeight(System.Convert.ToDouble(_NItems) * _Explosive.PackWght);

                    }
                }
                else if (_Explosive.Decoupled)
                {
                    return;
                }
                else // bulk
                {
                    return;
                }
            }
            else
            {
                _NItems = nItems;
            }
        }

        /// <summary>
        /// The density of explosive. Accounts for variable density using the angle of inclination and the Depth.
        /// </summary>
        /// <returns></returns>
        private double GetDensity()
        {
            double dummy;
            // Evaluated at the deck's vertical depth, so the hole angle affects the result.
            return _Explosive.AverageDensity(Depth, out dummy);
        }

        private void SetLoadingFactor(double loadingFactor)
        {
            // Length driven design but SetLength sets Weight.
            _LoadingFactor = loadingFactor;
            // The template is not cleared and no change is reported here beyond what
            // UpdateDeckWeightNitems does.
            UpdateDeckWeightNitems();
        }

        private void SetVariable(bool variable)
        {
            if (_Loading != null)
            {
                if (variable)
                {
                    // Only true is forwarded to the loading. Assigning false while attached does
                    // nothing.
                    _Loading.SetVariableDeck(this);
                }
            }
            else
            {
                _Variable = variable;
            }
        }

        /// <summary>
        /// Sets the flag without the loading's SetVariableDeck bookkeeping and without the
        /// attached-deck checks in SetVariable.
        /// </summary>
        public void ForceVariable()
        {
            _Variable = true;
        }

        private bool GetDecoupled()
        {
            return _Decoupled;
        }

        private void SetDecoupled(bool decoupled)
        {
            
            // The template is cleared only when the flag actually changes on an attached deck, but
            // weight and items are recalculated either way.
            if (_Loading != null && _Decoupled != decoupled)    
            {
                _Loading.ClearTemplate();
            }
            _Decoupled = decoupled;
            UpdateDeckWeightNitems();
        }

        private double GetCost()
        {
            if (_Explosive == null)
            {
                return 0;
            }
            return _Explosive.Cost;
        }

        //Recalculates Weight and NItems based on length, explosive type and packaged, decoupled status of deck
        public void UpdateDeckWeightNitems()
        {
            double dummy1;
            DensityFunctionWrapper.VariableDensityCalcResult var;
            double density = DensityFunctionWrapper.AverageDensity(this, _Loading?.Angle ?? 0d, out dummy1, out var);
            _UnGassedLength = _Length;
            _VariableDensityCalcResult = var;
            if (_Explosive.Stemming && _Explosive.Decoupled && _Explosive.Packaged)
            {
                // for airbags, weight set to 0 and 1 item. Depth is the gas rise
                _Weight = 0;
                _NItems = 1;    // yes
                _Loading?.DesignHasChanged();
            }
            else if (_Explosive.Stemming && _Explosive.Packaged)
            {
                // packaged stemming not decoupled - no weight no items
                _Weight = 0;
                _Loading?.DesignHasChanged();
            }
            else if (_Explosive.Stemming)
            {
                // for stemming - Weight = 0, NItems = 0
                _Weight = 0;
                _NItems = 0;
                _Loading?.DesignHasChanged();
            }
            else if (_Explosive.Packaged)
            {
                if (_Explosive.Decoupled || _Decoupled)
                {                    
                    //the decoupl;ed, packaged explosives can have many hemispherical item stack on top each other to fill a deck
                    //the weight is number of items * packwight
                    //nitems = number of items
                    //start and end depth also update based on number of items and their position in the stack

                    if (_Explosive.PackLen > 0)
                    {
                        // Items are the length over the pack length, times the loading factor. For
                        // example, 2 m with 500 mm packs gives 4 items at loading factor 1. A
                        // non-positive pack length counts as one item.
                        _NItems = (_Length / _Explosive.PackLen * 1000) * _LoadingFactor;
                    }
                    else {
                        _NItems = 1;
                    }
                    _Weight = _NItems * _Explosive.PackWght;
                    _Loading?.DesignHasChanged();
                }
                else
                {
                    //coupled packaged has weight = density of explosive * cylinder volume of product
                    _Weight = PIdiv4 * Math.Pow(_Diameter / 1000, 2) * density * _Length * 1000 * _LoadingFactor;
                    // The item count here is derived from the weight, and falls back to 1 when the
                    // pack weight is not positive.
                    if (_Explosive.PackWght > 0)
                    {
                        _NItems = _Weight / _Explosive.PackWght;
                    }
                    else
                    {
                        _NItems = 1;
                    }
                    _Loading?.DesignHasChanged();
                }
            }
            else if (_Explosive.Decoupled)
            {
                //decoupled bulk has weight = density of explosive * cylinder volume of explosive
                //nitems is ot applicatble
                _NItems = 0;
                _Weight = PIdiv4 * Math.Pow(_Explosive.PackDiam / 1000, 2) * density * _Length * 1000 * _LoadingFactor;
                _Loading?.DesignHasChanged();
            }
            else
            {
                //bulk has weight = density of explosive * cylinder volume of hole
                //nitems is ot applicatble
                _NItems = 0;
                // The hole cross-section times density × 1000 × length × loading factor gives kg.
                // For example, 6.58 m at 1.2 in a 127 mm hole gives about 100 kg.
                _Weight = PIdiv4 * Math.Pow(_Diameter / 1000, 2) * density * _Length * 1000 * _LoadingFactor;
                //Calculate ungassed length : weight/Ungassed Density, according to pre-v77 behaviour, non-ungassed weight can't be changed by density.
                _UnGassedLength = _Length / dummy1 * density;


                _Loading?.DesignHasChanged();
            }

        }
        #endregion
    }
}
