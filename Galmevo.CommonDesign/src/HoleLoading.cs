/*
 * Models the charge in one blast hole as an ordered list of decks running from the collar (index
 * 0, depth 0) down to the toe. Initiation points refer to their deck by index, and each segment
 * has a loading table. Strata-tagged decks below the top split the decks into segments. In a
 * non-Actual loading, each segment keeps one variable deck that absorbs length changes so that
 * deck lengths still add up to the hole length. Most edits change lengths or the deck list, then
 * call UpdatePositions to recompute depths and indexes and re-place the points, then
 * DesignHasChanged, which moves the design time that DesignVersion turns into a version number.
 * AssignTemplate rebuilds the hole from a template segment by segment, and Clone, AssignData and
 * the XML methods copy or persist the whole state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using Galmevo.RMLibrary;
using Galmevo.RMLibrary.Classes;
using QuateLio;
using static QuateLio.UndoManager;
using VDResultType = Galmevo.CommonDesign.Classes.DensityFunctionWrapper.VariableDensityCalcResult;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// Loading of a blast hole: decks, initiation points and loading tables.
    /// </summary>
    [XSerializable]
    public class HoleLoading : IXmlSerializable, ICloneable, IComparable, IUndoDataObject
    {
        /// <summary>
        /// Used in two ways: ScaledDepthOfBurial treats it as a number of hole diameters (127 mm ×
        /// 10 / 1000 = 1.27 m of charge), and AssignTemplate adds it as metres past the truncate
        /// depth for a segment that is not the template's last.
        /// </summary>
        private const double BUFFER_DIST = 10;

        /// <summary>
        /// Step, in metres, between profile samples taken down a deck by ApplyMWDRules.
        /// </summary>
        private double PROFILE_INC = 0.01;

        #region Member variables

        //Along hole loading
        private List<HoleLoadingDeck> _Decks;
        /// <summary>
        /// Each point names its deck by DeckInx, so any insert or removal in _Decks must shift
        /// these indexes, as AddDeck, SplitDecksAt and DeleteDeck do.
        /// </summary>
        private List<InitiationPoint> _InitPoints;

        //Borehole details
        private double _LoadingFactor;      //kg/mm per metre
        /// <summary>
        /// Copied into every deck by DeckVolumeUpdate when the diameter is set or a loading is
        /// assigned.
        /// </summary>
        private double _Diameter;           //mm
        private double _Angle;              //Deg, Angle of the hole to the horizontal (2.10)
        private double _Grade;              //m, Length below grade (surface) where bench holes are loaded from (2.10)
        /// <summary>
        /// For Design and Actual loadings, UpdatePositions overwrites this with the sum of the deck
        /// lengths, so the two stay equal there.
        /// </summary>
        private double _Length;             //m

        /// <summary>
        /// Strata number that RenumberStrata gives the first strata deck; a strata deck's loading
        /// table index is Strata - _FirstIntercept + 1, so with 2 here the deck tagged 3 uses table
        /// 2.
        /// </summary>
        private int _FirstIntercept;

        /// <summary>
        /// Actual loadings have no variable or strata decks (VerifyDecking clears them), and many
        /// edit methods skip Actual loadings or treat them differently.
        /// </summary>
        private HoleLoadingType _LoadingType;

        /// <summary>
        /// Cleared by ClearTemplate after almost every edit, and set to a resource string only by
        /// SetManualLoading.
        /// </summary>
        private string _TemplateName;

        private CollarTieMethod _CollarTieUp;

        private bool _UseUplines;                   // Propagate main firing times back up stemming tube to emulsion boundary
                                                    // This replaces the use of a delay product and obviates the need for including its length when calculating toe loads
        private List<HoleLoadingTable> _LoadingTables;
        //Cord tracing
        private ISResource _CordTracing;

        // Stated weight of dipped product - used in Weight Profile (SHOTPlus v. >= 5.14) only
        private double? _DippedLength;

        /// <summary>
        /// Set true only by SetManualLoading; Clear, EmptyHole, AssignLoading and AssignTemplate
        /// reset it to false.
        /// </summary>
        private bool _ManualEdit;

        /// <summary>
        /// DesignVersion compares _DesignTime with _DesignVersionLastUpdated. When the design time
        /// has moved on, it raises _Version once and aligns the two, so any number of edits between
        /// two reads counts as a single version step.
        /// </summary>
        private DateTime _DesignTime;      //Last time the design information changed that will
        private DateTime _DesignVersionLastUpdated;  //affect the _DesignVersion of the hole
        private int _Version;                       //current version that itteratively changes

        #endregion

        #region Properties

        /// <summary>
        /// Returns the live list; code that adds or removes decks through it must call
        /// UpdatePositions afterwards so the starts, ends and indexes match.
        /// </summary>
        public List<HoleLoadingDeck> Decks { get { return _Decks; } }
        public List<InitiationPoint> InitPoints { get { return _InitPoints; } }
        /// <summary>
        /// The setter pushes the new factor to every deck through SetLoadingFactor.
        /// </summary>
        public double LoadingFactor { get { return _LoadingFactor; } set { SetLoadingFactor(value); } }
        public double Diameter { get { return _Diameter; } set { SetDiameter(value); } }
        public double Angle { get { return _Angle; } set { SetAngle(value); } }   //Deg, Angle of the hole to the horizontal
        public double Grade { get { return _Grade; } set { SetGrade(value); } }    //m, Length below grade (surface) where bench holes are loaded from 
        /// <summary>
        /// The setter goes through SetLength, which moves the difference into a variable deck
        /// rather than just storing the number.
        /// </summary>
        public double Length { get { return _Length; } set { SetLength(value); } }  //m
        /// <summary>
        /// The setter renumbers the strata decks from the new first intercept.
        /// </summary>
        public int FirstIntercept { get { return _FirstIntercept; } set { SetFirstIntercept(value); } }
        public HoleLoadingType LoadingType { get { return _LoadingType; } set { _LoadingType = value; } }
        public string TemplateName { get { return _TemplateName; } set { _TemplateName = value; } }

        public CollarTieMethod CollarTieUp { get { return _CollarTieUp; } set { SetCollarTieUp(value); } }
        public bool UseUplines { get { return _UseUplines; } set { _UseUplines = value; } }
        public List<HoleLoadingTable> LoadingTables { get { return _LoadingTables; } }

        /// <summary>
        /// Counts include every deck and point, including stemming, air and surface delays.
        /// </summary>
        public int NumDecks { get { return _Decks.Count; } }
        public int NumInitPoints { get { return _InitPoints.Count; } }
        /// <summary>
        /// True only when the hole holds exactly one deck and it is air; initiation points are not
        /// considered.
        /// </summary>
        public bool IsEmpty { get { return IsHoleEmpty(); } }
        public int StrataCount { get { return GetStrataCount(); } }
        /// <summary>
        /// Each strata-tagged deck below the top opens a new segment, so decks tagged at indexes 3
        /// and 6 give three segments.
        /// </summary>
        public int SegmentCount { get { return GetSegmentCount(); } }
        public ISResource CordTracing { get { return _CordTracing; } set { SetCordTracing(value); } }
        public double? DippedLength { get { return _DippedLength; } set { _DippedLength = value; } }
        public bool ManuallyEditted { get { return _ManualEdit; } }

        /// <summary>
        /// A new Guid for each constructed loading; AssignData copies it, so an assigned copy
        /// shares its source's ID.
        /// </summary>
        public Guid DesignID { get; set; }

        public int Version { get { return _Version; } set { _Version = value; } }

        public DateTime DesignTime
        {
            get { return _DesignTime; }
            set
            {
                // Setting both fields together means that assigning a design time never counts as
                // a pending version change.
                _DesignTime = _DesignVersionLastUpdated = value;
            }
        }

        public int DesignVersion
        {
            get
            {
                // This getter has a side effect: it folds a pending design change into the
                // version, so a later read returns the same number until the design time moves
                // again.
                if (_DesignTime > _DesignVersionLastUpdated)
                {
                    _DesignVersionLastUpdated = _DesignTime;
                    _Version++;
                }
                return _Version;
            }
        }

        /// <summary>
        /// Gets the total physical length of the charge (i.e. EXCLUDES Stemming, Air, Pillow, and Inferred Decks))
        /// </summary>
        public double ChargeLength
        {
            // Sums only the decks that are not IsNonExplosive; a hole with no decks gives 0.
            get { return _Decks.Where(x => !x.IsNonExplosive).Select(x => x.Length).DefaultIfEmpty(0).Sum(); }
        }
        #endregion

        /// <summary>
        /// Defaults describe a 20 m, 127 mm vertical hole in a Design loading with one intercept
        /// number of 1.
        /// </summary>
        public HoleLoading()
        {
            _LoadingFactor = 1d;   //kg/mm per metre
            _Diameter = 127;                    //mm
            _Angle = 0.0;                       //Deg
            _Grade = -1;                        //m, Earlier version held the real hole depth as -1 for some reason here 
            _Length = 20.0;                     //m
            _FirstIntercept = 1;
            _LoadingType = HoleLoadingType.Design;
            _TemplateName = "";
            _ManualEdit = false;

            // A new loading carries no cord tracing, so GetUplineLength returns 0 and no cord
            // weight is added until CordTracing is set.
            _CollarTieUp = CollarTieMethod.BottomUp;
            _UseUplines = false;

            _Decks = new List<HoleLoadingDeck>();
            _InitPoints = new List<InitiationPoint>();
            _LoadingTables = new List<HoleLoadingTable>();

            _CordTracing = null;

            // Setting DesignTime through the property sets the last-updated time too, so the
            // version starts at 1 with no change pending.
            DesignID = Guid.NewGuid();
            DesignTime = DateTime.Now;
            _Version = 1;

            // Only with a blast context does the hole start as one air deck covering the full 20 m
            // with one loading table. Without a context the deck list stays empty, and members
            // that read Decks[0] will fail on such an instance.
            if (BlastContext.Context != null)
            {
                _Decks.Add(new HoleLoadingDeck(this, (ExplResource)BlastContext.Context.Resources.GetResource(ExplResource.GRID_AIR),
                  _Length, HoleDeckType.Standard, true));
                _Decks[0].UpdateDeckWeightNitems();
                AddLoadingTable(0);
                UpdatePositions();
            }
        }

        #region Public functions

        /// <summary>
        /// Replace non Cosmos or restricted explosives with alternative choice
        /// </summary>
        /// <param name="substitutions"></param>
        public void ApplyProductSubstitutions(RMProductSubstitutions substitutions)
        {
            // Each deck explosive, primer and Drx whose GRID is a key in substitutions is replaced
            // with the mapped resource from the current blast context's resources; resources with
            // no entry stay unchanged.
            string gridSub;

            foreach (HoleLoadingDeck deck in _Decks)
            {
                if (substitutions.ContainsKey(deck.Explosive.GetGRID(), out gridSub))
                {
                    deck.Explosive = (ExplResource)BlastContext.Context.Resources.GetResource(gridSub);
                }
            }

            foreach (InitiationPoint pt in _InitPoints)
            {
                if (pt.Primer != null && substitutions.ContainsKey(pt.Primer.GetGRID(), out gridSub))
                {
                    pt.Primer = ((ExplResource)BlastContext.Context.Resources.GetResource(gridSub));
                }

                if (pt.Drx != null && substitutions.ContainsKey(pt.Drx.GetGRID(), out gridSub))
                {
                    pt.Drx = ((ISResource)BlastContext.Context.Resources.GetResource(gridSub));
                }

                // Runs for every point, whether or not anything was swapped, so each point's
                // product length reflects its current primer and Drx.
                pt.UpdateProductLength();
            }
        }

        /// <summary>
        /// Find all explosives not available in Cosmos or restricted and flag so that
        /// alternatives can be found later
        /// </summary>
        /// <param name="substitutions"></param>
        public void FindProductSubstitutions(RMProductSubstitutions substitutions)
        {
            // Collects every deck explosive, primer and Drx whose IsValidCosmos is false into
            // substitutions, ready for ApplyProductSubstitutions; the loading itself is not
            // changed.
            foreach (HoleLoadingDeck deck in _Decks)
            {
                if (!deck.Explosive.IsValidCosmos)
                {
                    substitutions.AddResource(deck.Explosive);
                }
            }

            foreach (InitiationPoint pt in _InitPoints)
            {
                if (pt.Primer != null && !pt.Primer.IsValidCosmos)
                {
                    substitutions.AddResource(pt.Primer);
                }

                if (pt.Drx != null && !pt.Drx.IsValidCosmos)
                {
                    substitutions.AddResource(pt.Drx);
                }
            }
        }

        /// <summary>
        /// applies an uncharged collar to the hole
        /// for bml deck-first lengths, subtract this new length from the hole first
        /// keep removing from above until the whole value is introduced to the hole
        /// </summary>
        /// <param name="value"></param>
        public void ApplyUnchargedCollar(double? value)
        {
            //only do this when a value is loaded. 
            if (!value.HasValue || Decks.Count < 2 || value.Value < 0)
                return;

            // Nothing happens for a missing or negative value, or for a hole with fewer than two
            // decks. The scan below sums non-explosive decks from the collar and stops at the
            // first explosive deck, whose index goes into charge; it stays -1 when no deck is
            // explosive.
            int charge = -1;
            double unChargedSpace = 0;

            //find the charge, and add up the length of any uncharged decks up the hole
            for (int i = 0; i < Decks.Count; i++)
            {
                if (Decks[i].IsNonExplosive)
                    unChargedSpace += Decks[i].Length;
                else
                {
                    charge = i;
                    break;
                }
            }

            //work out the remaining space
            double space = unChargedSpace - value.Value;

            //is the charge the first one in the hole. We dont want to go re-ordering BMLs
            bool isFirstChargeInHole = Decks[0].Explosive.GetRID().Equals(ExplResource.RID_AIR);

            // After the decrement, charge is 0 only when the first explosive deck sits at index 1,
            // and then deck 0 alone forms the collar and simply takes the requested length.
            // Otherwise a shortfall grows deck 0: 5 m uncharged and a 6 m request give space -1,
            // so deck 0 gains 1 m.
            charge -= 1;
            //work from the top of the hole up
            if (charge == 0)
            {
                //the first deck is either a charge(our edge case here) or AIR and should be a direct replacement
                Decks[0].Length = value.Value;
            }
            else if (space < 0)
            {
                //we need more space. This will make the gap bigger but still produce the proper space. 
                Decks[0].Length += -space;
            }
            else
            {
                //we need less space. Could use some optimisation, but the basic gist is to remove the
                //first one, and then remove subsequent ones until the space is ok - could be negative
                //if this happens and there is more hole, toss the extra on the 'top

                while (Decks[0].Length <= space && Decks.Count > 1)
                {
                    double length = Decks[0].Length;
                    Decks[0].Length = 0;
                    Decks[0].Length += length;
                }
                // Shortens deck 0 by the surplus; with 5 m uncharged and a 4 m request, space is
                // 1, so deck 0 loses 1 m.
                Decks[0].Length += -space;
            }
        }

        /// <summary>
        /// gets the current uncharged collar length. 
        /// </summary>
        /// <returns></returns>
        public double? GetUnchargedCollar()
        {
            //get out naughty data sets
            if (Decks.Count < 1)
                return null;

            // Sums the non-explosive decks above the first explosive deck. A result comes back
            // only when that explosive deck is below index 0; if deck 0 is explosive, or no deck
            // is, charge ends at -1 or -2 and the method returns null.
            int charge = -1;
            double unChargedSpace = 0;

            //find the charge, and add up the length of any uncharged decks up the hole
            for (int i = 0; i < Decks.Count; i++)
            {
                if (Decks[i].IsNonExplosive)
                    unChargedSpace += Decks[i].Length;
                else
                {
                    charge = i;
                    break;
                }
            }

            //subtract the charge away from the nonexplosive distance
            charge -= 1;

            //if we have uncharged collar, then bob's your uncle!. return that length
            if (charge > -1)
                return unChargedSpace;

            return null;
        }

        /// <summary>
        /// Call when data changes that affect the design time
        /// </summary>
        public void DesignHasChanged()
        {
            // Only Design loadings move the design time, so edits to other loading types never
            // raise DesignVersion.
            if (LoadingType == HoleLoadingType.Design)
            {
                //if a design element changes then the design time is updated
                _DesignTime = DateTime.Now;
            }
        }

        public void IgnoreDesignChanges()
        {
            // Rolls the design time back to the last version update so that the changes made since
            // then do not raise the version at the next DesignVersion read; VerifyDecking relies
            // on this while it repairs flags after loading.
            if (LoadingType == HoleLoadingType.Design)
            {
                _DesignTime = _DesignVersionLastUpdated;
            }
        }

        public void AddInitPt(InitiationPoint aInitPt, int aDeck = 0)
        {
            // The point is linked to this loading and given its deck index before UpdatePosition
            // runs, so it is placed against this hole's decks. The default index 0 is the collar
            // deck.
            aInitPt.Loading = this;
            _InitPoints.Add(aInitPt);
            aInitPt.DeckInx = aDeck;
            aInitPt.UpdatePosition();
            ClearTemplate();
            DesignHasChanged();
        }

        public HoleLoadingDeck AddDeck(int insertAt, HoleDeckType deckType)
        {
            // The new deck gets its type before it joins the list, as the existing note requires.
            HoleLoadingDeck lDeck = new HoleLoadingDeck(this);

            lDeck.DeckType = deckType;       //must be first line

            _Decks.Insert(insertAt, lDeck);

            // Same position pass as UpdatePositions, but it does not reposition the points or
            // reset the hole length.
            double lastPos = 0.0;
            int deckInx = 0;
            foreach (HoleLoadingDeck tmpDeck in _Decks)
            {
                tmpDeck.DeckStart = lastPos;
                tmpDeck.DeckEnd = lastPos + tmpDeck.Length;
                tmpDeck.DeckInx = deckInx;
                lastPos = tmpDeck.DeckEnd;
                deckInx++;
            }

            // Points on the deck at insertAt or below follow their deck down one index; inserting
            // at 2 moves a point on deck 2 to deck 3.
            foreach (InitiationPoint initPt in _InitPoints)
            {
                if (initPt.DeckInx >= insertAt)
                {
                    initPt.DeckInx++;
                }
            }
            // The template name is cleared and the design marked changed because the deck layout
            // no longer matches any template.
            ClearTemplate();
            DesignHasChanged();
            return lDeck;
        }

        /// <summary>
        /// Splits decks at a depth
        /// - Returns deck that the split occurs in
        /// </summary>
        /// <param name="depth"></param>
        /// <returns></returns>
        public HoleLoadingDeck SplitDecksAt(double depth)
        {
            // GetDeckAtDepth returns the first deck whose end is at or below depth, so a depth
            // exactly on a boundary splits the upper deck; a negative depth or one past the toe
            // returns null and nothing changes.
            HoleLoadingDeck deck = GetDeckAtDepth(depth);
            if (deck == null)
            {
                return null;
            }
            // Point depths are saved by list position because the length changes below can move
            // the points; no point is added or removed, so the positions still match when they are
            // restored.
            List<double> depths = new List<double>();

            foreach (InitiationPoint initPt in _InitPoints)
            {
                //store initPt depths
                depths.Add(initPt.Depth);
            }

            //add a new Deck
            HoleLoadingDeck lNewDeck = new HoleLoadingDeck(this);
            lNewDeck.DeckType = deck.DeckType;
            // The new deck goes directly below the one being split and takes the lower part.
            _Decks.Insert(deck.DeckInx + 1, lNewDeck);

            //copy properties
            lNewDeck.ExplosiveGRID = deck.ExplosiveGRID;
            lNewDeck.Decoupled = deck.Decoupled;
            lNewDeck.IsPillow = deck.IsPillow;
            // The pillow flag moves to the lower part only, so a split pillow leaves one pillow
            // deck rather than two.
            deck.IsPillow = false;
            lNewDeck.LoadingFactor = deck.LoadingFactor;
            lNewDeck.Tolerance = deck.Tolerance;
            lNewDeck.Upline = deck.Upline;

            double lastPos = 0.0;
            int deckInx = 0;
            foreach (HoleLoadingDeck tmpDeck in _Decks)
            {
                tmpDeck.DeckStart = lastPos;
                tmpDeck.DeckEnd = lastPos + tmpDeck.Length;
                tmpDeck.DeckInx = deckInx;
                lastPos = tmpDeck.DeckEnd;
                deckInx++;
            }

            // Points on decks below the split shift one index down; points on the split deck
            // itself stay with its upper part.
            foreach (InitiationPoint initPt in _InitPoints)
            {
                if (initPt.DeckInx >= (deck.DeckInx + 1))
                {
                    initPt.DeckInx++;
                }
            }

            //Copy variable without bothering about capping
            lNewDeck.Variable = deck.Variable;
            ClearTemplate();

            //Now set the lengths
            double origTotalLength = deck.DeckEnd;
            // With a deck spanning 4–10 m split at 7 m, the upper part becomes 3 m, and a
            // non-variable lower part gets 10 - 7 = 3 m.
            deck.Length = depth - deck.DeckStart;
            if (!lNewDeck.Variable)
            {
                lNewDeck.Length = origTotalLength - depth;
            }

            //Must restore all iniPt depths
            for (int i = 0; i < _InitPoints.Count; i++)
            {
                // Writes the saved depths back so that the points keep their absolute depths after
                // the decks move.
                _InitPoints[i].Depth = depths[i];
            }

            DesignHasChanged();
            return lNewDeck;
        }

        public HoleLoadingDeck DeleteDeck(HoleLoadingDeck deck)
        {
            // The deck must already have an index from UpdatePositions or AddDeck; a negative
            // index throws.
            int deckInx = deck.DeckInx;
            if (deckInx < 0)
            {
                throw new InternalError("Delete deck index not valid");
            }

            // The last remaining deck is never deleted; it is returned as the receiver instead.
            if (NumDecks < 2)
            {
                return Decks[0];
            }

            int top, bottom, varInx;
            // Records the deleted deck's segment bounds and variable deck while the indexes are
            // still those from before the deletion.
            GetSegmentFromIndex(deckInx, out top, out bottom, out varInx);

            HoleLoadingDeck deckReciever = null;
            // The segment's variable deck is the default receiver of the removed length; Actual
            // loadings have no receiver and return null.
            if (_LoadingType != HoleLoadingType.Actual)
            {
                deckReciever = Decks[varInx]; //always the variable deck
            }

            //Traverse backwards so indexes are consistent before further deletions
            for (int init = NumInitPoints - 1; init >= 0; init--)
            {
                if (InitPoints[init].DeckInx == deckInx)
                {
                    InitPoints.RemoveAt(init);
                }
                else if (InitPoints[init].DeckInx > deckInx)
                {
                    InitPoints[init].DeckInx--;
                }
            }

            // From here on, indexes at or below deckInx refer to the decks that followed the
            // deleted one.
            Decks.RemoveAt(deckInx);

            if (_LoadingType == HoleLoadingType.Design)
            {
                // A variable non-strata deck in a multi-deck segment hands its role to the deck
                // now at the segment's bottom. Removing deck 6 from segment 3..6 shifts bottom to
                // 5, which becomes variable.
                if (deck.Variable && top != bottom)
                {
                    if (deck.Strata == 0)
                    {
                        // Case 1: Move Varying down
                        if (bottom > 0)
                        {
                            bottom--;
                        }
                        deckReciever = Decks[bottom];
                        deckReciever._Variable = true;
                        deckReciever.PFAdjusted = false;
                    }
                    //else Case 2 "Move VAR Up", we're already on it
                }
                else if (deck.Strata != 0 && deckInx < NumDecks - 1)
                {
                    // The deck now at deckInx is the one that followed the deleted strata deck. If
                    // it is not a strata deck, it inherits the tag, so the segment boundary moves
                    // down one deck.
                    if (Decks[deckInx].Strata == 0)
                    {
                        //if we're deleting a Strata deck (not the top) and the next is not, we just move the Strata tag down
                        Decks[deckInx].Strata = deck.Strata;
                    }
                    else
                    {
                        // The deleted strata deck formed a segment of its own, so its length goes
                        // to the variable deck of the segment that now contains deckInx.
                        deckReciever._Variable = false;
                        deckReciever = GetVaryingFromIndex(deckInx);
                    }
                }
                else
                {
                    // Top Case or other naughty: We want to get the top varying and make sure it's set
                    if (deckInx > NumDecks - 1)
                    {
                        // Deleting the toe deck leaves deckInx past the end, so it is pulled back
                        // to the new last deck.
                        deckInx = NumDecks - 1;
                    }
                    deckReciever = GetVaryingFromIndex(deckInx);
                }

                // Special Case: If we're removing the last Strata from the hole, we need to make sure the first deck is non-Strata (anti top float stemming)
                if (Decks[0].Strata != 0)
                {
                    Decks[0].Strata = 0;
                }
            }
            else if (_LoadingType != HoleLoadingType.Actual)
            {
                // Simplified logic here, without any Varying jiggerypoky business
                if (deck.Strata != 0)
                {
                    // For other non-Actual loadings, the table of a deleted strata deck is
                    // removed: with first intercept 2, a deck tagged 3 drops table 2. Deleting the
                    // first strata raises _FirstIntercept, capped at MAX_STRATA.
                    DeleteLoadingTable(deck.Strata - _FirstIntercept + 1);
                    
                    if (deck.Strata == _FirstIntercept && _FirstIntercept < CDDefinitions.MAX_STRATA)
                    {
                        _FirstIntercept++;
                    }
                    deckReciever._Variable = false;

                    if (deckInx > NumDecks - 1)
                    {
                        deckInx = NumDecks - 1;
                    }
                    deckReciever = GetVaryingFromIndex(deckInx);
                    RenumberStrata();
                }
                else if (deck.Variable)
                {
                    // A deleted variable deck hands its role to the deck now at the segment's
                    // bottom, as in the Design case.
                    if (bottom > 0)
                    {
                        bottom--;
                    }
                    deckReciever = Decks[bottom];
                    deckReciever._Variable = true;
                }
                // Special Case: If we're removing the last Strata from the hole, we need to make sure the first deck is non-Strata (anti top float stemming)
                if (Decks[0].Strata != 0)
                {
                    Decks[0].Strata = 0;
                    if (_FirstIntercept < CDDefinitions.MAX_STRATA)
                    {
                        _FirstIntercept++;
                    }
                }
            }

            // Only Design loadings move the deleted length into the receiver, which keeps the deck
            // lengths adding up to the hole length; Actual holes instead shorten when
            // UpdatePositions sums the remaining decks.
            if (_LoadingType == HoleLoadingType.Design)
            {
                deckReciever._Length += deck.Length;
                deckReciever.UpdateDeckWeightNitems();
            }
            UpdatePositions();
            DesignHasChanged();

            // Callers such as SetDeckLength, MakeSlack and ConcatenateDecks continue from this
            // receiver, which is null for Actual loadings.
            return deckReciever;
        }

        public void DeleteZeroDecks(double tol)
        {
            // Scans from the toe upward so that each deletion only shifts decks that have already
            // been checked; DeleteDeck never removes the last remaining deck.
            for (int i = Decks.Count - 1; i >= 0; i--)
            {
                if (Decks[i].Length < tol)
                {
                    DeleteDeck(Decks[i]);
                }
            }
            UpdatePositions();
        }

        public HoleLoadingDeck ZeroDeck(HoleLoadingDeck deck)
        {
            // Used by the drawing code to avoid adding or removing decks in rubberband situations
            // returns the deck that's left variable

            int deckInx = deck.DeckInx;
            if (deckInx < 0)
            {
                throw new InternalError("Delete deck index not valid");
            }

            if (NumDecks < 2)
            {
                return Decks[0];
            }

            int top, bottom, deckReiverInx;
            // Segment bounds and the variable deck's index for the deck being zeroed.
            GetSegmentFromIndex(deckInx, out top, out bottom, out deckReiverInx);

            // Case 1: Stemming, no vary - not allowed here
            if (top == bottom)
            {
                // A deck alone in its segment is left alone and returned.
                return Decks[top];
            }

            HoleLoadingDeck deckReciever = null;
            if (_LoadingType != HoleLoadingType.Actual)
            {
                deckReciever = Decks[deckReiverInx]; //always the variable deck
            }

            // Case 2: User zeroes the Variable deck; we have to move back up the segment until we find a non-zero deck (Top, Air, or Pillow), or stop at the first stemming deck)
            if (_LoadingType != HoleLoadingType.Actual && deckReciever == deck)
            {
                // The search runs from the segment's bottom upward and takes the first other deck
                // with length. The role moves there, and the zeroed deck's length is added to it,
                // so the segment total is unchanged. A deck that is not variable is not changed at
                // all; only the positions are refreshed.
                for (int i = bottom; i >= top; i--)
                {
                    if (i != deckInx && Decks[i].Length > 0)
                    {
                        deck._Variable = false;
                        Decks[i]._Variable = true;
                        deckReciever = Decks[i];
                        deck.PFAdjusted = false;
                        deckReciever.PFAdjusted = false;
                        break;
                    }
                }
                deckReciever._Length += deck._Length;
                deck._Length = 0;
            }

            UpdatePositions();
            return deckReciever;
        }

        public void DeleteInitPt(InitiationPoint point)
        {
            // The design counts as changed only when the point was actually in the list, but the
            // template name is cleared either way.
            if (_InitPoints.Remove(point))
            {
                DesignHasChanged();
            }
            ClearTemplate();
        }
        
        
        public void SetVariableDeck(HoleLoadingDeck deck)
        {
            // The segment's current variable deck is cleared before this deck is set, so calling
            // this on the deck that is already variable leaves it variable. The deck's PF
            // adjustment is reset on both decks.
            HoleLoadingDeck varDeck = GetVaryingFromIndex(deck.DeckInx);
            varDeck._Variable = false;
            varDeck.PFAdjusted = false;
            deck._Variable = true;
            deck.PFAdjusted = false;
        }

        public void SetNotVariableDeck(HoleLoadingDeck deck)
        {
            // Hands the variable role to the lowest other deck in the same segment; a single-deck
            // segment keeps its variable deck.
            if (!deck.Variable) { return; }
            int top, bottom, varInx;
            GetSegmentFromIndex(deck.DeckInx, out top, out bottom, out varInx);

            if (top == bottom)
            {
                return;
            }

            for (int i = bottom; i >= top; i--)
            {
                if (i != deck.DeckInx)  //Find a different deck
                {
                    SetVariableDeck(_Decks[i]);
                    return;
                }
            }
        }

        public void SetDeckLength(HoleLoadingDeck deck, double alen)
        {
            // Actual loadings have no variable deck to balance against, so lengths cannot be set
            // here.
            if (LoadingType == HoleLoadingType.Actual)
            {
                return;
            }

            int top, bottom, varInx, spDeckInx, adjDeckInx;
            HoleLoadingDeck deckReciever;
            // The requested length is clamped to at least 0 and, for Design loadings, to the hole
            // length; anything under SMALL_DIFF deletes the deck instead.
            double len = alen;
            if (len < 0)
            {
                len = 0;
            }
            if (len > Length && LoadingType == HoleLoadingType.Design)
            {
                len = Length;
            }
            double dl = len - deck.Length;

            if (len < CDDefinitions.SMALL_DIFF)
            {
                DeleteDeck(deck);
                return;
            }

            // Setting a variable deck in a Design loading trades length with its neighbour: the
            // deck above when the variable deck is at the segment bottom, otherwise the deck
            // below. This keeps the hole length fixed.
            if (LoadingType == HoleLoadingType.Design && deck.Variable)
            {
                if (NumDecks == 1)
                {
                    return; //must be
                }
                deckReciever = deck;

                spDeckInx = deckReciever.DeckInx;
                GetSegmentFromIndex(spDeckInx, out top, out bottom, out varInx);

                while (bottom > top)
                {
                    deckReciever = Decks[varInx];
                    if (bottom == varInx)
                    {
                        adjDeckInx = spDeckInx - 1;    //delete/adjust deck above
                    }
                    else
                    {
                        adjDeckInx = spDeckInx + 1;    //delete/adjust deck below
                    }
                    // A neighbour longer than the change gives it up directly; for example,
                    // growing a 5 m variable deck to 7 m against a 3 m neighbour leaves the
                    // neighbour at 1 m.
                    if (Decks[adjDeckInx]._Length > dl)
                    {
                        Decks[adjDeckInx]._Length -= dl;
                        Decks[adjDeckInx].UpdateDeckWeightNitems();
                        Decks[adjDeckInx].PFAdjusted = false;

                        Decks[spDeckInx]._Length += dl;
                        Decks[spDeckInx].UpdateDeckWeightNitems();
                        Decks[spDeckInx].PFAdjusted = false;

                        UpdatePositions();
                        return;
                    }
                    else
                    {
                        // A neighbour too short to cover the change is deleted, which passes its
                        // length to the variable deck. The segment is then looked up again; if
                        // only one deck remains, the loop ends without a further change.
                        deckReciever = DeleteDeck(Decks[adjDeckInx]);
                        spDeckInx = deckReciever.DeckInx;
                        GetSegmentFromIndex(spDeckInx, out top, out bottom, out varInx);

                    }
                }
            }
            else
            {
                // Covers non-variable decks and loadings that are not Design; the edited deck's
                // segment variable deck is the receiver.
                spDeckInx = deck.DeckInx;
                if (spDeckInx < 0 || spDeckInx > NumDecks - 1)
                {
                    throw new InternalError("Invalid deck index in SetDeckLength()");
                }

                GetSegmentFromIndex(spDeckInx, out top, out bottom, out varInx);

                deckReciever = Decks[varInx];
                // A None loading (decks built one by one, as the text import does) takes no
                // length from the variable deck, so none is deleted for it.
                while (bottom > top && LoadingType != HoleLoadingType.None)
                {
                    // While the receiver cannot give up the increase, it is deleted, which passes
                    // its length on to the next receiver. If the role lands on the edited deck
                    // itself, another deck in the segment takes over: the one above when the
                    // edited deck is at the bottom, otherwise the bottom deck.
                    if (deckReciever.Length - CDDefinitions.SMALL_DIFF < dl)
                    {

                        deckReciever = DeleteDeck(deckReciever);
                        spDeckInx = deckReciever.DeckInx;

                        GetSegmentFromIndex(spDeckInx, out top, out bottom, out varInx);

                        if (deckReciever == deck && bottom > top)    //variable deck removed so must find another
                        {
                            dl = len - deck.Length;
                            if (spDeckInx == bottom)
                            {
                                spDeckInx = bottom - 1;
                            }
                            else
                            {
                                spDeckInx = bottom;
                            }
                            deckReciever = Decks[spDeckInx];
                            deck.Variable = false;
                            deckReciever.Variable = true;
                            deckReciever.PFAdjusted = false;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                // Only Design loadings take the change from the receiver, and only when it has
                // enough length; a 4 m receiver gives 1 m when a deck grows from 2 m to 3 m,
                // leaving 3 m.
                deck._Length = len;
                if (LoadingType == HoleLoadingType.Design && (deckReciever.Length >= dl) && deckReciever != deck)
                {
                    deckReciever._Length -= dl;
                    deckReciever.UpdateDeckWeightNitems();
                }
                deck.UpdateDeckWeightNitems();
                UpdatePositions();
                deck.PFAdjusted = false;
            }
        }

        public double GetUplineLength()
        {
            // Without cord tracing there is no upline and the length is 0.
            double uplength = 0;
            if (_CordTracing == null)
            {
                return uplength;
            }

            // Full lengths of decks flagged as uplines come first.
            foreach (HoleLoadingDeck deck in Decks)
            {
                if (deck.Upline)
                {
                    uplength += deck.Length;
                }
            }

            bool hasGeometry = false;
            foreach (InitiationPoint pt in InitPoints)
            {
                // A surface delay point outside an upline deck adds the distance up to its nearest
                // upline, but only when GetNearestUpline returns a positive position.
                if (pt.Selector.ItemType == SelectorType.SurfaceDelay && !Decks[pt.DeckInx].Upline)
                {
                    double upPos = pt.GetNearestUpline();
                    if (upPos > 0)
                    {
                        uplength += Math.Abs(upPos - pt.Depth);
                    }
                }

                // Any point other than a surface delay counts as in-hole initiation.
                if (pt.Selector.ItemType != SelectorType.SurfaceDelay)
                {
                    hasGeometry = true;
                }
            }

            // If there's no geometry, that would take care of surface delay
            // we add surface tail.
            if (!hasGeometry)
            {
                // When every point is a surface delay, or there are no points at all, the design's
                // surface tail is added once.
                if (BlastContext.Context.SPDesignData != null)
                {
                    uplength += BlastContext.Context.SPDesignData.SurfaceTail;
                }
            }

            return uplength;
        }

        public bool HasVariableDensity()
        {
            // True as soon as any deck's variable density result is not Ok; a hole with no decks
            // gives false.
            for (int i = 0; i < Decks.Count; i++)
            {
                if (Decks[i].VariableDensityCalcResult != VDResultType.Ok)
                    return true;
            }
            return false;
        }

        public override string ToString()
        {
            return base.ToString();
        }

        //Must be used in context of last drill hole.
        public void AddInformation(List<string> info)
        {
            // Lists decks from the toe (highest number) up to the collar (deck 1), each with its
            // explosive and formatted length.
            info.Add("Loading-->");
            for (int i = _Decks.Count - 1; i >= 0; i--)
            {
                info.Add(string.Format("Deck [{0:d}]: {1}, {2}", i + 1,
                  _Decks[i].Explosive.Name, UnitsMgr.DisplayStrWithUnits(_Decks[i].Length, UnitType.Length, "f1")));
            }
        }

        public void SetNewManager(RMSelectorMgr mgr)
        {
            // Re-points every deck, point and cord resource to its match in mgr, as needed after
            // resources are merged on load.
            foreach (HoleLoadingDeck deck in _Decks)
            {
                deck.SetNewManager(mgr);
            }

            foreach (InitiationPoint pt in _InitPoints)
            {
                pt.SetNewManager(mgr);
            }

            // The cord tracing is resolved through the manager too, so it refers to mgr's copy.
            _CordTracing = (ISResource)mgr.GetResource(_CordTracing);

        }

        public void SaveToFile(string fileName, RMSelectorMgr mgr)
        {
            // FileMode.Create truncates any existing file; write failures go to
            // CheckWritingException rather than propagating here.
            try
            {
                using (Stream stream = new FileStream(fileName, FileMode.Create))
                {
                    SaveToStream(stream, mgr);
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                IOExceptionCheck.CheckWritingException(ex, fileName);
            }
        }

        public void SaveToStream(Stream s, RMSelectorMgr mgr)
        {
            // Writes the resource manager before the loading, under the root name and item names
            // that LoadFromStream reads back.
            XmlExtendedWriter writer = new XmlExtendedWriter(s, Encoding.UTF8);
            writer.XmlRootName = "HoleLoading";
            writer.Description = "Hole loading template";
            writer.BeginDoc();
            writer.WriteValue("Resources", mgr);
            writer.WriteValue("Loading", this);
            writer.EndDoc();
            // The stream is flushed but not closed, leaving its lifetime to the caller.
            writer.Flush();
        }

        public void LoadFromStream(Stream s, RMSelectorMgr mgr)
        {
            // Type resolution is limited to assemblies accepted by CheckAssemblyForLoad plus the
            // resource library's own assembly.
            XmlExtendedReader reader = new XmlExtendedReader(s);
            reader.AddDefaultClasses(new OnCheckAssemblyDelegate(CheckAssemblyForLoad));
            reader.AddDefaultClasses(typeof(RMResourceMgr).Assembly);
            reader.XmlRootName = "HoleLoading";
            reader.BeginDoc();
            // Items are read in the order SaveToStream wrote them: the resources, then the
            // loading.
            RMSelectorMgr newMgr = (RMSelectorMgr)reader.ReadObjectValue("Resources");
            HoleLoading newLoad = (HoleLoading)reader.ReadObjectValue("Loading");
            reader.EndDoc();
            // The loaded resources are packed and merged into the caller's manager, then the
            // loaded decks and points are re-pointed at that manager's resources, so the result
            // shares resources with the rest of the blast.
            newMgr.Pack();
            mgr.MergeSelectorsAndResources(newMgr);
            newLoad.SetNewManager(mgr);
            newLoad.ClearTemplate();
            // Copying through AssignLoading keeps this hole's diameter, grade and loading factor,
            // and keeps its length for Design and Actual loadings.
            AssignLoading(newLoad);
        }

        private bool CheckAssemblyForLoad(Assembly asm)
        {
            // Takes the simple name before the first comma of the full assembly name, lower-cased,
            // and accepts it when it contains one of three fixed fragments or equals one of four
            // fixed names.
            string[] cell = asm.FullName.Split(',');
            string asmname = cell[0].ToLower();

            return (asmname.Contains("shotplus") ||
              asmname.Contains("calnoza") ||
              asmname.Contains("galmevo") ||
              asmname == "rmlibrary" ||
              asmname == "evlibrary" ||
              asmname == "commondesign" ||
              asmname == "spuground");
        }

        public void LoadFromFile(string fileName, RMSelectorMgr mgr)
        {
            try
            {
                // FileShare.Read lets other readers open the file while it loads; read failures go
                // to CheckReadingException.
                using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    LoadFromStream(stream, mgr);
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                IOExceptionCheck.CheckReadingException(ex, fileName);
            }
        }

        /// <summary>
        /// This function can be used by the unit tests project to load test designs for regression testing
        /// </summary>
        public void LoadFromFileForTests(string fileName, RMSelectorMgr mgr)
        {
            // Same as LoadFromFile but without exception handling, so any failure reaches the
            // calling test unchanged.
            using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                LoadFromStream(stream, mgr);
                stream.Close();
            }
        }

        #endregion

        #region Private functions

        private void Clear()
        {
            // Leaves the hole with no decks or points; the loading tables are kept. Callers such
            // as AssignTemplate must then build the decks back up.
            _Decks.Clear();
            _InitPoints.Clear();
            ClearTemplate();
            DesignHasChanged();
            _ManualEdit = false;
        }

        public void ClearTemplate()
        {
            // Called after almost every edit so that the loading no longer claims to match a named
            // template.
            _TemplateName = "";
        }

        public IList<InitiationPoint> GetSortedInitPoints(bool depthsort = true)
        {
            // Sorting a copy leaves _InitPoints in its stored order. The default sort uses the
            // points' own comparison, and the other uses a descending Depth comparer.
            List<InitiationPoint> list = new List<InitiationPoint>(_InitPoints);
            if (depthsort)
                list.Sort();
            else
                list.Sort(new DynamicComparer<InitiationPoint>("Depth desc"));
            // As a side effect, DisplayIndex on the shared point objects is set to count down
            // along the sorted order; with three points the first gets 3 and the last 1.
            int idx = list.Count;
            foreach (InitiationPoint pt in list)
            {
                pt.DisplayIndex = idx--;
            }
            return list;
        }

        //uses yield to provide an iterator for the list
        public IEnumerable<InitiationPoint> InitPointsByDepth()
        {
            // Each enumeration builds and sorts a fresh list, which also resets DisplayIndex on
            // every point.
            foreach (var x in GetSortedInitPoints(true))
                yield return x;
        }

        //provides index functionality
        public int InitPointsByDepthIndexOf(InitiationPoint pt)
        {
            // Sorts afresh on every call and returns -1 for a point not in this loading.
            IList<InitiationPoint> list = GetSortedInitPoints(true);
            return list.IndexOf(pt);    //works for >2 objects apparently 
        }

        //provides direct access by position
        public InitiationPoint InitPointsByDepth(int i)
        {
            // Sorts again on every call, so loops that call this per index, as ContainsIkonDet and
            // GetNumberIkon do, sort once per step.
            IList<InitiationPoint> list = GetSortedInitPoints(true);
            return list[i];
        }

        public void UpdateLoading()
        {
            // Actual loadings keep their recorded weights and positions.
            if (_LoadingType == HoleLoadingType.Actual) { return; }

            foreach (HoleLoadingDeck deck in Decks)
            {
                deck.UpdateDeckWeightNitems();
            }
            UpdatePositions();
        }

        public bool IsHoleEmpty()
        {
            // NumDecks is checked first, so a hole with no decks returns false instead of failing
            // on Decks[0].
            return (NumDecks == 1 && Decks[0].Explosive.IsAir());
        }

        public bool IsHoleEmptyNoInit()
        {
            // Same test as IsHoleEmpty, and also requires that no initiation points remain.
            return NumDecks == 1 && Decks[0].Explosive.IsAir() && _InitPoints.Count == 0;
        }

        public bool IsHoleLoaded()
        {
            // Loaded means not the single air deck and carrying a nonzero explosive weight, which
            // may include the cord weight.
            return (!IsHoleEmpty() && ExplosiveWeight != 0);
        }

        public void EmptyHole()
        {
            // Decks are deleted from the collar until one remains; in Design loadings each
            // deletion passes length to a variable deck.
            while (NumDecks > 1)
            {
                DeleteDeck(Decks[0]);
            }

            // Removes points one at a time through DeleteInitPt so each removal is recorded as a
            // design change.
            while (NumInitPoints > 0)
            {
                DeleteInitPt(InitPoints[0]);
            }

            if (BlastContext.Context != null)
            {
                // No deck remains only when the hole started empty; it then gets the same single
                // air deck and table as a new loading.
                if (Decks.Count == 0)
                {
                    _Decks.Add(new HoleLoadingDeck(this, (ExplResource)BlastContext.Context.Resources.GetResource(ExplResource.GRID_AIR),
                      _Length, HoleDeckType.Standard, true));
                    _Decks[0].UpdateDeckWeightNitems();
                    if (LoadingType == HoleLoadingType.Actual)
                    {
                        _Decks[0]._Variable = false;
                    }
                    AddLoadingTable(0);
                    UpdatePositions();
                }
                else
                {
                    // The surviving deck is reset to a full-length air deck with no strata or PF
                    // adjustment.
                    Decks[0].Explosive = (ExplResource)BlastContext.Context.Resources.GetResource(ExplResource.GRID_AIR);
                    Decks[0].DeckType = HoleDeckType.Standard;
                    Decks[0].Strata = 0;
                    Decks[0].PFAdjusted = false;
                    Decks[0]._Length = _Length;
                    Decks[0]._Variable = true; // as a new deck is: DeleteDeck hands the role on in design loadings only
                    if (LoadingType == HoleLoadingType.Actual)
                    {
                        _Decks[0]._Variable = false;
                    }
                }
            }
            ClearTemplate();
            DesignHasChanged();
            _ManualEdit = false;
        }

        public double ExplosiveWeight
        {
            get
            {
                // Sums every deck's ExplWeight; the decks decide what they contribute, and
                // stemming is not skipped here.
                double weight = 0;
                foreach (HoleLoadingDeck lHDeck in Decks)
                {
                    weight += lHDeck.ExplWeight();
                }

                if (BlastContext.Context == null) return weight;

                // Cord weight is added when tracing is set and the design includes primer weight:
                // upline metres × Cordwt / 1000, so 30 m at Cordwt 10 adds 0.3.
                if (_CordTracing != null && BlastContext.Context.BaseDesignData.InclPrimerWeight)
                {
                    weight += (GetUplineLength() * _CordTracing.Cordwt / 1000);
                }

                return weight;
            }
        }

        public double HorizonWeight(double start, double stop)
        {
            // Find start and end decks and weights

            int start_deck = 0;
            // start_deck is the deepest deck whose start lies above start, with a 1 mm allowance;
            // it stays 0 when none does.
            for (int i = _Decks.Count - 1; i > -1; i--)
            {
                if (_Decks[i].DeckStart - 0.001 < start)
                {
                    start_deck = i;
                    break;
                }
            }
            // end_deck is the first deck whose end reaches stop within 1 mm, defaulting to the toe
            // deck.
            int end_deck = _Decks.Count - 1;
            for (int i = 0; i < _Decks.Count; i++)
            {
                if (_Decks[i].DeckEnd + 0.001 > stop)
                {
                    end_deck = i;
                    break;
                }
            }
            double weight = 0;

            // Stemming decks and zero-length decks add nothing to the weight.
            if (!_Decks[start_deck].Explosive.Stemming && _Decks[start_deck].Length > 0)
            {
                // A partial deck adds its weight pro rata: a 40 kg deck spanning 2–6 m with start
                // at 4 m adds 40 × (6 - 4) / 4 = 20 kg. When both limits fall in one deck, only
                // this start fraction applies, measured to the deck's end.
                if (start > _Decks[start_deck].DeckStart)
                {
                    weight = _Decks[start_deck].ExplWeight() * (_Decks[start_deck].DeckEnd - start) / _Decks[start_deck].Length;
                }
                else
                {
                    weight = Decks[start_deck].ExplWeight();
                }
            }
            // The end deck adds the part above stop: the same 40 kg deck with stop at 3 m adds 40
            // × (3 - 2) / 4 = 10 kg.
            if (start_deck != end_deck && !_Decks[end_deck].Explosive.Stemming && _Decks[end_deck].Length > 0)
            {
                if (stop < _Decks[end_deck].DeckEnd)
                {
                    weight += _Decks[end_deck].ExplWeight() * (stop - _Decks[end_deck].DeckStart) / _Decks[end_deck].Length;
                }
                else
                {
                    weight += _Decks[end_deck].ExplWeight();
                }
            }
            // Decks strictly between the two ends add their full weight unless they are stemming.
            for (int i = start_deck + 1; i < end_deck; i++)
            {
                if (!_Decks[i].Explosive.Stemming)
                {
                    weight += _Decks[i].ExplWeight();
                }
            }
            return weight;
        }

        public double ExplosiveEnergy
        {
            get
            {
                // Sums deck energy, skipping decks with no explosive and stemming decks.
                double energy = 0.0;
                foreach (HoleLoadingDeck deck in Decks)
                {
                    if (deck.Explosive != null && !deck.Explosive.Stemming)
                    {
                        energy += deck.Energy;
                    }
                }
                return energy;
            }
        }

        public double ScaledDepthOfBurial
        {
            get
            {
                // Only defined for a hole with a stemming collar deck and an explosive deck
                // directly below it; any other layout gives 0.
                if (_Decks.Count < 2) { return 0; }

                if (!_Decks[0].Explosive.Stemming) { return 0; }

                if (_Decks[1].Explosive.Stemming) { return 0; }

                // The charge length considered is ten diameters, or the whole second deck if it is
                // shorter; for 127 mm that is 1.27 m.
                double hLeng = Math.Min((_Diameter * BUFFER_DIST / 1000.0), _Decks[1].Length);
                // Charge mass is π × length × radius² × density × 1000, with the radius in metres
                // (diameter / 2000). For 127 mm, 1.27 m and density 1.2 this gives about 19.3.
                double vol = Math.PI * hLeng * Math.Pow(_Diameter / 2000.0, 2) * _Decks[1].Explosive.Density * 1000;

                // Depth to the middle of that charge: the stemming length plus half the charge
                // length, such as 3 + 0.635 = 3.635 m.
                double depth = _Decks[0].Length + hLeng / 2.0;

                if (vol == 0) { return 0; }

                // Depth divided by the cube root of the mass; the example gives 3.635 / 2.683 ≈
                // 1.355.
                return depth / Math.Pow(vol, 1.0 / 3.0);
            }
        }

        public int GetStrataCount()
        {
            // Counts every strata-tagged deck, including deck 0, unlike GetSegmentCount.
            int count = 0;
            foreach (HoleLoadingDeck deck in Decks)
            {
                if (deck.Strata != 0)
                {
                    count++;
                }
            }
            return count;
        }

        public bool ContainsStrata()
        {
            return (GetStrataCount() > 0);
        }

        public int GetSegmentCount()
        {
            // Deck 0 is skipped because a tag there cannot open a segment; strata on decks 3 and 6
            // give 3.
            int count = 1;

            for (int deckInx = 1; deckInx < Decks.Count; deckInx++)
            {
                if (Decks[deckInx].Strata != 0)
                {
                    count++;
                }
            }
            return count;
        }

        public void SetStrata(HoleLoadingDeck deck, bool value)                    
        {
            HoleLoadingDeck varDeck;

            // Tagging a deck splits its segment at that deck, and each half then needs its own
            // variable deck.
            if (value)
            {
                HoleLoadingDeck topDeck = Decks[0];
                if (topDeck != deck && deck.Strata == 0)
                {
                    int deckInx = deck.DeckInx;
                    varDeck = GetVaryingFromIndex(deckInx);
                    // If the new strata deck is at or above the current variable deck, that deck
                    // stays in the lower half and the deck just above becomes variable for the
                    // upper half. Otherwise the new strata deck itself becomes variable for the
                    // lower half.
                    if (deckInx <= varDeck.DeckInx)
                    {
                        Decks[deckInx - 1]._Variable = true;
                        Decks[deckInx - 1].PFAdjusted = false;
                    }
                    else
                    {
                        deck._Variable = true;
                        deck.PFAdjusted = false;
                    }
                    // 1 is only a placeholder; RenumberStrata gives Design loadings their real
                    // number.
                    deck.Strata = 1;
                }
                RenumberStrata();
                // The table is inserted at the strata's segment index; with first intercept 1 and
                // the new deck numbered 1, it goes in at index 1.
                AddLoadingTable(deck.Strata - _FirstIntercept + 1);
            }
            else if (deck.Strata != 0)
            {
                // Untagging merges the segment into the one above, which keeps its own variable
                // deck, so this segment's variable flag and table are dropped.
                varDeck = GetVaryingFromIndex(deck.DeckInx);
                varDeck._Variable = false;
                DeleteLoadingTable(deck.Strata - _FirstIntercept + 1);
                deck.Strata = 0;
                RenumberStrata();
            }
        }

        public void VerifyDecking()
        {
            // Repairs flags after reading from XML; the strata are renumbered first so the checks
            // below see consistent numbers.
            RenumberStrata();

            // Actual loadings carry neither variable nor strata decks.
            if (_LoadingType == HoleLoadingType.Actual)
            {
                foreach (HoleLoadingDeck deck in _Decks)
                {
                    deck._Variable = false;
                    deck.Strata = 0;
                }
            }
            else
            {
                // Walking from the collar, varCount counts variable decks in the segment so far.
                // At each strata deck a segment that had none gets the deck just above marked
                // variable, and a strata tag on deck 0 is removed.
                int varCount = 0;
                for (int deckInx = 0; deckInx < _Decks.Count; deckInx++)
                {
                    HoleLoadingDeck deck = _Decks[deckInx];
                    if (deck.Strata > 0)
                    {
                        if (varCount == 0)
                        {
                            if (deckInx == 0)
                            {
                                //Set first Intercept decks to non Strata if no preceding stemming deck
                                deck.Strata = 0;
                            }
                            else
                            {
                                _Decks[deckInx - 1]._Variable = true;       //insurance
                            }
                        }
                        varCount = 0;
                    }

                    if (deck.Variable)
                    {
                        varCount++;
                    }
                    // Keeps these repairs from counting as a design change when DesignVersion is
                    // next read.
                    IgnoreDesignChanges();

                }
                // The last segment gets the toe deck as its variable deck when it has none.
                if (varCount == 0)
                {
                    _Decks[_Decks.Count - 1]._Variable = true;    //insurance
                }
            }
        }

        public bool VerifyLoading(bool isVerifyRule, out string errorMsg)
        {
            // Stops at the first deck that fails, and errorMsg then holds that deck's message.
            errorMsg = "";
            // Verifies the integrity of the loading data to allow/help fix rules
            foreach (HoleLoadingDeck deck in Decks)
            {
                if (!deck.VerifyLoading(isVerifyRule, out errorMsg)) return false;
            }
            return true;
        }

        public void SetInitPointHorizons(double[] intercepts)
        {
            // Assigns horizons based on depth and horizon depths

            foreach (InitiationPoint point in _InitPoints)
            {
                // Horizon is 1 plus the number of intercepts at or above the point's depth; with
                // intercepts [5, 12], depth 3 gives horizon 1 and depth 8 gives horizon 2,
                // assuming ascending intercepts.
                double depth = point.Depth;
                int horiz = 0;
                for (; horiz < intercepts.Length; horiz++)
                {
                    if (depth < intercepts[horiz])
                    {
                        break;
                    }
                }
                point.Horizon = horiz + 1;
            }

            // Walking the sorted list from its last entry, the first point met in each run of
            // equal horizons records its deck, and every point in that run gets HorizonIndex =
            // recorded deck - own deck.
            int lastdeck = 0;
            int lasthoriz = -1;
            // Go from collar to toe
            IList<InitiationPoint> points = GetSortedInitPoints(true);
            for (int i = points.Count - 1; i >= 0; i--)
            {
                // Cope with non-ordered list of points
                if (lasthoriz != points[i].Horizon)
                {
                    lasthoriz = points[i].Horizon;
                    lastdeck = points[i].DeckInx;
                }
                points[i].HorizonIndex = lastdeck - points[i].DeckInx;
            }
            DesignHasChanged();
        }

        public void AssignData(object anObj)
        {
            AssignData(anObj, AssignDataType.Other);
        }

        public void AssignLoading(HoleLoading loading)
        {
            // We don't want to copy these properties, so save them before and
            // restore after copying
            double savedLoadingFactor = _LoadingFactor;
            // Saved values are restored after the copy, so assigning a loading never changes this
            // hole's diameter, grade or factor.
            double savedDiameter = _Diameter;
            double savedGrade = _Grade;
            double savedLength = _Length;
            HoleLoadingType savedLoadingType = _LoadingType;

            AssignData(loading);
            _ManualEdit = false;

            // Design and Actual holes keep their length; restoring it through the setter moves the
            // difference into a variable deck or, for Actual, into deck 0.
            if (savedLoadingType == HoleLoadingType.Design || savedLoadingType == HoleLoadingType.Actual)
            {
                Length = savedLength;
            }

            _LoadingFactor = savedLoadingFactor;
            _Diameter = savedDiameter;
            _Grade = savedGrade;
            // Copied decks take this hole's diameter again.
            DeckVolumeUpdate();

            // Points placed relative to grade are re-placed because the restored grade may differ
            // from the copied one.
            foreach (InitiationPoint point in _InitPoints)
            {
                if (point.Position == InitPointPosition.Grade)
                {
                    point.UpdatePosition();
                }
            }

            ClearTemplate();
        }

        public void UnProgramEBS()
        {
            // Every point's program time goes back to the undefined time, whatever its selector
            // type.
            foreach (InitiationPoint point in InitPoints)
            {
                point.ProgramTime = ISResource.EBS_UNDEF_TIME;
            }
            DesignHasChanged();
        }

        public void UnProgramEBSHorizon(int ihorizon)
        {
            // A horizon below 1 means the whole hole.
            if (ihorizon < 1)
            {
                UnProgramEBS();
            }
            else
            {
                foreach (InitiationPoint point in InitPoints)
                {
                    if (point.Horizon == ihorizon)
                    {
                        point.ProgramTime = ISResource.EBS_UNDEF_TIME;
                    }
                }
            }
            DesignHasChanged();
        }

        public bool ContainsEBS()
        {
            // True at the first point whose selector reports EBS.
            foreach (InitiationPoint pt in InitPoints)
            {
                if (pt.Selector.IsEBS())
                    return true;
            }

            return false;
        }

        public bool ContainsWireless()
        {
            foreach (InitiationPoint pt in InitPoints)
            {
                if (pt.Selector.IsWireless())
                    return true;
            }

            return false;
        }

        public InitiationPoint ContainsDetId(uint detid)
        {
            foreach (InitiationPoint pt in InitPoints)
            {
                // Only EBS points with a matching IkonID and an IkonFlag other than 20 are
                // returned.
                if (pt.Selector.IsEBS() && pt.IkonID == detid && pt.IkonFlag != 20)
                    return pt;
            }

            return null;
        }

        public InitiationPoint ContainsIkonDet(int detPos)
        {
            // detcount counts every point from the last sorted index down, whatever its type, and
            // the point at position detPos is returned only if it is EBS.
            int detcount = 1;
            for (int i = NumInitPoints - 1; i >= 0; i--)
            {
                InitiationPoint pt = InitPointsByDepth(i);
                if (pt.Selector.IsEBS() && detcount == detPos)
                {
                    return pt;
                }
                detcount++;
            }

            return null;
        }

        public bool ContainsGoldDet()
        {
            // Any point with a gold detonator selector.
            return InitPoints.Any(x => x.Selector.IsGoldDet());
        }

        public bool ContainsOnlyEBS()
        {
            // True also when there are no points at all.
            return !InitPoints.Any(x => !x.Selector.IsEBS());
        }

        public bool ContainsCompatEBS()
        {
            // Every point must be EBS or cord-initiated; an empty list counts as compatible.
            foreach (InitiationPoint pt in InitPoints)
            {
                if (!pt.Selector.IsEBS() && !pt.Selector.IsCordInit())
                    return false;
            }

            return true;
        }

        public bool ContainsProgrammedEBS()
        {
            // True when any EBS point has a program time set.
            foreach (InitiationPoint pt in _InitPoints)
            {
                if (pt.Selector.IsEBS())
                {
                    if (pt.ProgramTime != ISResource.EBS_UNDEF_TIME)
                        return true;
                }
            }

            return false;
        }

        public bool ContainsUnProgrammedEBS()
        {
            foreach (InitiationPoint pt in _InitPoints)
            {
                if (pt.Selector.IsEBS())
                {
                    if (pt.ProgramTime == ISResource.EBS_UNDEF_TIME)
                        return true;
                }
            }

            return false;
        }

        public bool ContainsMixedInitModes()
        {
            // Surface delays are ignored; any other selector that is not EBS or an extension
            // counts as cord.
            int ebs = 0;
            int cord = 0;
            int ext = 0;

            foreach (InitiationPoint pt in _InitPoints)
            {
                if (pt.Selector.ItemType == SelectorType.EBS)
                    ebs++;
                else if (pt.Selector.ItemType == SelectorType.Extension)
                    ext++;
                else if (pt.Selector.ItemType != SelectorType.SurfaceDelay)
                    cord++;
            }

            // Mixed means at least two of the three groups are present.
            return (ebs > 0 && cord > 0) || (ebs > 0 && ext > 0) || (cord > 0 && ext > 0);
        }

        public bool ContainsMisfire()
        {
            //create array of flags for if explosive is connected
            bool[] misFire = new bool[_Decks.Count];
            // A flag per deck records whether some initiation point reaches it.
            Array.Clear(misFire, 0, _Decks.Count);

            //loop through init pts and fill in flags for all explosives
            //in continuous array after initiators
            foreach (InitiationPoint pt in _InitPoints)
            {
                // Each point marks its own deck, then the run of explosive decks above and below
                // it until a non-explosive deck stops the spread.
                int inx = pt.DeckInx;
                misFire[inx] = true;
                while (inx > 0 && !_Decks[inx - 1].IsNonExplosive)
                {
                    inx--;
                    misFire[inx] = true;
                }
                inx = pt.DeckInx;
                while (inx < _Decks.Count - 1 && !_Decks[inx + 1].IsNonExplosive)
                {
                    inx++;
                    misFire[inx] = true;
                }

                // At the first EBS point met, the method returns at once whether that point is
                // unprogrammed, and the deck checks below do not run.
                if (pt.Selector.IsEBS())
                {
                    return pt.ProgramTime == ISResource.EBS_UNDEF_TIME;
                }
            }

            //Check Decks now for empty flag
            for (int i = 0; i < _Decks.Count; i++)
            {
                //if is explosive not in list of connected
                if (!_Decks[i].IsNonExplosive && !misFire[i])
                {
                    // An explosive deck that no point reaches would not fire.
                    return true;
                }
                //if is non-explosive in the list of connected
                if (!_Decks[i].IsEmpty && _Decks[i].IsNonExplosive && misFire[i])
                {
                    // A non-empty, non-explosive deck is marked only when a point sits in it
                    // directly.
                    return true;
                }
            }

            return false;
        }

        public bool ContainsOnlyCordInit(InitiationPoint initPt)
        {
            foreach (InitiationPoint pt in InitPoints)
            {
                // The given point is excluded, so the question is whether all the other points are
                // cord-initiated.
                if (initPt != pt && !pt.Selector.IsCordInit())
                    return false;
            }

            return true;
        }

        public double GetLastEBSTime()
        {
            // Stays at EBS_UNDEF_TIME unless some EBS point's program time is larger.
            double lastEBSTime = ISResource.EBS_UNDEF_TIME;
            foreach (InitiationPoint pt in InitPoints)
            {
                if (pt.Selector.IsEBS() && pt.ProgramTime > lastEBSTime)
                    lastEBSTime = pt.ProgramTime;
            }
            return lastEBSTime;
        }

        public double GetHorizonEBSFirstTime(int ihorizon)
        {
            // MAX_FIRING_TIME is the starting value; if no point on the horizon has a set time, it
            // becomes EBS_UNDEF_TIME.
            double firstEBSTime = BaseNode.MAX_FIRING_TIME;
            foreach (InitiationPoint pt in _InitPoints)
            {
                if (pt.Horizon == ihorizon)
                {
                    if (pt.ProgramTime != ISResource.EBS_UNDEF_TIME && pt.ProgramTime < firstEBSTime)
                        firstEBSTime = pt.ProgramTime;
                }
            }
            if (firstEBSTime == BaseNode.MAX_FIRING_TIME)
            {
                firstEBSTime = ISResource.EBS_UNDEF_TIME;
            }
            return firstEBSTime;
        }

        public bool GetEBSFirstTime(int ihorizon, out double time, out double offset)
        {
            // A horizon below 1 takes every point. The offset returned comes from the same point
            // that gave the earliest time.
            time = BaseNode.MAX_FIRING_TIME;
            offset = 0.0;

            foreach (InitiationPoint pt in _InitPoints)
            {
                if ((ihorizon < 1 || pt.Horizon == ihorizon))
                {
                    if (pt.ProgramTime != ISResource.EBS_UNDEF_TIME && pt.ProgramTime < time)
                    {
                        time = pt.ProgramTime;
                        offset = pt.DesignOffset;
                    }
                }
            }

            if (time == BaseNode.MAX_FIRING_TIME)
            {
                time = ISResource.EBS_UNDEF_TIME;
            }
            // True only when some point had a program time set.
            return time != ISResource.EBS_UNDEF_TIME;
        }

        public void UpdateConsumption(RMConsumption consumption)
        {
            // Update initiation point consumption

            foreach (InitiationPoint point in _InitPoints)
            {
                // Points add their products first, then decks add theirs.
                point.UpdateConsumption(consumption);
            }

            // Update deck consumption

            foreach (HoleLoadingDeck deck in _Decks)
            {
                deck.UpdateConsumption(consumption);
            }

            // If a uplines, add the length

            if (_CordTracing != null)
            {
                // The cord tracing is counted over the whole upline length.
                consumption.Add(_CordTracing, GetUplineLength(), RMConsumptionType.Upline, false, null);
            }
        }

        public void MinimiseTableDeckLengths()
        {
            // This function is used in design rules to achieve the correct design weight for a hole.
            // For BMLs containing decks with table loadings (BMLs/FIs), we've tried to keep the decks
            // the minimum required length so that we can achieve the design weight using only the deck length. 

            for (int seg = 0; seg < SegmentCount; seg++)
            {
                // Loading table index equals segment index here.
                int top, bottom, varInx;
                GetSegment(seg, out top, out bottom, out varInx);

                if (seg < _LoadingTables.Count && _LoadingTables[seg].IsActive)
                {
                    for (int deckInx = top; deckInx <= bottom; deckInx++)
                    {
                        // Each deck in an active table's segment takes its length from row 0 of
                        // that table, by position within the segment.
                        _Decks[deckInx].Length = _LoadingTables[seg][0][deckInx - top];
                    }
                }
            }

        }

        public void UpdateProductLength()
        {
            // Refreshes each point's product length from its current products.
            foreach (InitiationPoint pt in _InitPoints)
            {
                pt.UpdateProductLength();
            }
        }

        /// <summary>
        /// Clears segments setting all decks to non variable and only one varying deck which is the pillow deck
        /// </summary>
        public void RemoveSegments()
        {
            // Working from the toe, all strata tags are cleared and only the lowest variable deck
            // keeps its flag; if no deck was variable, none becomes variable.
            bool notBottom = false;
            for (int i = _Decks.Count - 1; i >= 0; i--)
            {
                _Decks[i].Strata = 0;
                if (_Decks[i].Variable)
                {
                    if (notBottom)
                    {
                        _Decks[i]._Variable = false;
                    }
                    else
                    {
                        notBottom = true;
                    }
                }
            }

            // With segments gone, a single empty table covers the whole hole.
            _LoadingTables.Clear();
            AddLoadingTable(0);
        }

        /// <summary>
        /// Concatenates decks of the same explosive and updates limits
        /// GRD-5819 modified for BML as we already know where our explosive ends
        /// should pretty up BML hole slightly
        /// </summary>
        public void ConcatenateDecks(bool bmlMode = false)
        {
            // Reads the pillow setting from the blast context, which must be present.
            bool allowPillows = BlastContext.Context.BaseDesignData.UsePillowDecks;

            //each time the positions change after concatenating we have to 'incrementally' try catting the hole
            //after removing segments (so ALL decks are Explosive) from BML we can just loop twice not over the whole hole.
            //decks may need to be optimized into one but with diff segments to calc segment weight profile
            if (!bmlMode)
                RemoveSegments();

            // i advances only when decks i and i + 1 stay apart; after a merge the same i is tried
            // again against the next deck.
            int i = 0;
            while (i < _Decks.Count - 1)
            {
                HoleLoadingDeck lastDeck = _Decks[i];
                HoleLoadingDeck newDeck = _Decks[i + 1];
                // Neighbours merge only when they share the same explosive object and their
                // loading factors are within 0.1.
                if (lastDeck.Explosive == newDeck.Explosive && Math.Abs(lastDeck.LoadingFactor - newDeck.LoadingFactor) < 0.1)
                {
                    // A pillow below is kept apart when pillows are in use.
                    if (newDeck.DeckType == HoleDeckType.Pillow && allowPillows)
                    {
                        //we neeed to do this here to protect our pillow decks from being smeared into a pizza
                        i++;
                        continue;
                    }

                    // With cord tracing, an upline deck is never merged with a non-upline deck.
                    if (_CordTracing != null)
                    {
                        if (lastDeck.Upline != newDeck.Upline)
                        {
                            //GRD-5819 if we are here as part of our concat for pills the top
                            //deck already happpend so if upline or not should be fine
                            i++;
                            continue;
                        }
                    }

                    double lastLength = lastDeck.Length;
                    // Points on the upper deck move to the lower deck first, so DeleteDeck keeps
                    // them. Its index shift then brings them back to i, the merged deck.
                    for (int j = 0; j < NumInitPoints; j++)
                    {
                        if (_InitPoints[j].DeckInx == i)
                        {
                            _InitPoints[j].DeckInx = _InitPoints[j].DeckInx + 1;
                        }
                    }

                    // Deleting the upper deck sends its length to the segment's variable deck in
                    // Design loadings and returns that receiver; for Actual loadings it returns
                    // null.
                    HoleLoadingDeck newDeckToUse = DeleteDeck(lastDeck);

                    // The removed deck object can still be read, so its limits are captured for
                    // merging.
                    double lastDeckMinLimit = lastDeck.MinLimit;
                    double lastDeckMaxLimit = lastDeck.MaxLimit;
                    bool lastDeckAutoLimit = lastDeck.AutoLimit;

                    //if either deck is variable make the new deck variable
                    //GRD-5804 BML should always varible when concatting for segments
                    if (bmlMode)
                    {
                        if (lastDeck.Variable)
                            _Decks[i].ForceVariable();
                    }
                    else if (lastDeck.Variable && !_Decks[i].Variable)
                    {
                        _Decks[i].Variable = true;
                    }

                    if (newDeckToUse != null)
                    {
                        lastDeck = _Decks[i];
                        // newLength is the merged deck's length before it receives the upper
                        // deck's length.
                        double newLength = lastDeck.Length;

                        // Moves the removed length from the receiver into the merged deck. A 2 m
                        // upper deck over a 3 m deck leaves a 5 m merged deck, with the receiver
                        // back where it started.
                        lastDeck._Length = lastDeck._Length + lastLength;
                        lastDeck.UpdateDeckWeightNitems();
                        newDeckToUse._Length = newDeckToUse._Length - lastLength;
                        newDeckToUse.UpdateDeckWeightNitems();

                        // Fix limits
                        if (lastDeck.MinLimit >= 0 && lastDeckMinLimit >= 0
                          && !lastDeckAutoLimit && !lastDeck.AutoLimit)
                        {
                            // When both decks have manual minimums, they add: 2 m and 1 m give 3
                            // m.
                            lastDeck.MinLimit = lastDeck.MinLimit + lastDeckMinLimit;
                        }
                        else if (lastDeck.MinLimit >= 0 && !lastDeck.AutoLimit
                          && (lastDeckMinLimit < 0 || lastDeckAutoLimit))
                        {
                            // When only the merged deck has a manual minimum, it grows by the
                            // removed deck's length.
                            lastDeck.MinLimit = lastDeck.MinLimit + lastLength;
                        }
                        else if (lastDeck.MinLimit < 0 || lastDeck.AutoLimit)
                        {
                            if (lastDeckMinLimit >= 0 && !lastDeckAutoLimit)
                            {
                                // When only the removed deck had a manual minimum, the merged
                                // deck's earlier length is added to it; a 3 m deck under a minimum
                                // of 1 gives 4.
                                lastDeck.MinLimit = newLength + lastDeckMinLimit;
                            }
                        }

                        if (lastDeck.MaxLimit >= 0 && lastDeckMaxLimit >= 0
                          && !lastDeckAutoLimit && !lastDeck.AutoLimit)
                        {
                            lastDeck.MaxLimit = lastDeck.MaxLimit + lastDeckMaxLimit;
                        }
                        else if (lastDeck.MaxLimit >= 0 && !lastDeck.AutoLimit
                          && (lastDeckMaxLimit < 0 || lastDeckAutoLimit))
                        {
                            lastDeck.MaxLimit = lastDeck.MaxLimit + lastLength;
                        }
                        else if (lastDeck.MaxLimit < 0 || lastDeck.AutoLimit)
                        {
                            if (lastDeckMaxLimit >= 0 && !lastDeckAutoLimit)
                            {
                                lastDeck.MaxLimit = newLength + lastDeckMaxLimit;
                            }
                        }
                        // The merged deck keeps auto limits only when both decks had them; the
                        // maximums follow the same three rules.
                        lastDeck.AutoLimit = lastDeck.AutoLimit && lastDeckAutoLimit;
                    }
                }
                else
                {
                    i++;
                }
            }
            // In BML mode, positions are refreshed without raising the design change.
            UpdatePositions(bmlMode);
            if (!bmlMode)
                DesignHasChanged();
            //quick fix for gd-698 (10s of metres too deep from toe rounding of depths)
            ConfirmLimits();
        }

        public HoleLoadingDeck GetExplosiveDeck(int deck)
        {
            // Deck numbers count non-stemming decks from the toe, starting at 1. With [stemming,
            // A, stemming, B], 1 returns B and 2 returns A, while 3, 0 or a negative number
            // returns null.
            int i = _Decks.Count - 1;
            while (i >= 0 && _Decks[i].Explosive.Stemming) { i--; }
            if (i < 0)
            {
                return null; //exception
            }
            int ct = 0;
            while (ct < deck)
            {
                ct++;
                if (ct == deck)
                {
                    return _Decks[i];
                }
                i--;
                while (i >= 0 && _Decks[i].Explosive.Stemming) { i--; }
                if (i < 0) { return null; } //exception
            }
            return null;
        }

        public int GetDeckInitPt(int ideck)
        {
            //Find top of column
            int ptside = ideck;
            // Walks up to the stemming deck or collar that bounds the column, so the range
            // includes that bounding deck.
            while (ptside > 0 && _Decks[ptside].Explosive != null && !_Decks[ptside].Explosive.Stemming)
            {
                ptside--;
            }

            // The column runs from that deck's start to the end of the deck that bounds it below.
            double top = _Decks[ptside].DeckStart;
            ptside = ideck;

            //Find bottom of column
            while (ptside < (_Decks.Count - 1) && _Decks[ptside].Explosive != null && (!_Decks[ptside].Explosive.Stemming))
            {
                ptside++;
            }

            double bot = Decks[ptside].DeckEnd;

            // Returns the position in _InitPoints, not in sorted order, of the first point whose
            // depth falls in the column, or -1.
            for (int i = 0; i < NumInitPoints; i++)
            {
                if (_InitPoints[i].Depth >= top && _InitPoints[i].Depth <= bot)
                {
                    return i;   //There's so much wrong here,
                }                    //InitPoint should be an efficient reference not an index
            }
            return -1;
        }

        public void EnforceDepthOrdering()
        {
            // Depths are forced to rise strictly along the sorted order, starting from no less
            // than 0.
            IList<InitiationPoint> list = GetSortedInitPoints(true);
            if (list.Count > 0 && list[0].Depth < 0)
            {
                list[0].Depth = 0;
            }
            // A point that is not deeper than the one before it is moved 1 cm below it; 5.00, 5.00
            // and 4.99 become 5.00, 5.01 and 5.02.
            for (int i = 1; i < list.Count; i++)
            {
                if (list[i].Depth <= list[i - 1].Depth)
                {
                    list[i].Depth = list[i - 1].Depth + 0.01;
                }
            }
        }

        public InitiationPoint GetIkonDetByNum(int detNum)
        {
            // Positions are numbered from the last sorted entry, counting points of every type,
            // and only an EBS point at position detNum is returned.
            int ct = 1;
            IList<InitiationPoint> list = GetSortedInitPoints(true);
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].Selector.IsEBS() && detNum == ct)
                {
                    return list[i];
                }
                ct++;
            }

            return null;
        }

        public InitiationPoint GetIkonDetById(uint id)
        {
            foreach (InitiationPoint pt in _InitPoints)
            {
                // An id of 0 never matches.
                if (pt.IkonID == id && id > 0)
                    return pt;
            }

            return null;
        }

        public int GetNumberIkon()
        {
            int ikonCount = 0;
            // Counts EBS points; the list is sorted again for each index.
            for (int i = NumInitPoints - 1; i >= 0; i--)
            {
                if (InitPointsByDepth(i).Selector.IsEBS())
                {
                    ikonCount++;
                }
            }
            return ikonCount;
        }

        /// <summary>
        /// Returns true if there are no stemming decks between the detonators
        /// </summary>
        private bool SameExplColumn(IList<InitiationPoint> initPts, int FirstDet, int LastDet)
        {
            // Sorts the points when the caller passes no list; SetEBSTimes passes its own.
            if (initPts == null)
                initPts = GetSortedInitPoints(true);

            int fromDec;
            int toDec;

            // The two deck indexes are put in order so the range runs from the smaller index to
            // the larger.
            if (initPts[FirstDet].DeckInx > initPts[LastDet].DeckInx)
            {
                fromDec = initPts[LastDet].DeckInx;
                toDec = initPts[FirstDet].DeckInx;
            }
            else
            {
                fromDec = initPts[FirstDet].DeckInx;
                toDec = initPts[LastDet].DeckInx;
            }

            // Two points in the same explosive deck belong to the same column.
            if (fromDec == toDec && !Decks[fromDec].IsNonExplosive)
            {
                return true;
            }
            else
            {
                // Otherwise the result is true only when every deck in the range is non-explosive,
                // so two different explosive decks give false.
                bool allStemming = true;
                for (int i = fromDec; i <= toDec; i++)
                {
                    if (!Decks[i].IsNonExplosive)
                    {
                        allStemming = false;
                    }
                }
                return allStemming;
            }
        }

        public void SetManualFlags(int ihorizon)
        {
            // A horizon of 0 or below takes every point; matching points are switched to manual
            // timing.
            foreach (InitiationPoint point in _InitPoints)
            {
                if (ihorizon > 0 && point.Horizon != ihorizon)
                {
                    continue;
                }
                point.AutoTime = false;
            }
        }

        public void ClearLimits()
        {
            // -1 marks a limit as unset, and auto limits are switched off.
            for (int deckInx = Decks.Count - 1; deckInx >= 0; deckInx--)
            {
                Decks[deckInx].AutoLimit = false;
                Decks[deckInx].MinLimit = -1;
                Decks[deckInx].MaxLimit = -1;
            }
        }

        public void ConfirmLimits()
        {
            // From the toe upward, earlier auto limits are cleared first, and then explosiveFound
            // decides which decks get fresh ones.
            bool explosiveFound = false;
            for (int deckInx = Decks.Count - 1; deckInx >= 0; deckInx--)
            {
                if (Decks[deckInx].AutoLimit)
                {
                    Decks[deckInx].MinLimit = -1;
                    Decks[deckInx].MaxLimit = -1;
                }

                // A deck with any set manual limit, or one below -1, switches the flag on for the
                // decks above it.
                if (Decks[deckInx].MinLimit >= 0 || Decks[deckInx].MaxLimit >= 0
                  || Decks[deckInx].MinLimit < -1 || Decks[deckInx].MaxLimit < -1)
                {
                    explosiveFound = true;
                }
                else if (Decks[deckInx].Variable)
                {
                    // A variable deck without limits switches the flag off for the decks above it.
                    explosiveFound = false;
                }

                Decks[deckInx].AutoLimit = false;
                // Decks with no limits while the flag is on are pinned at their current length as
                // auto limits.
                if ((Decks[deckInx].MinLimit == -1 && Decks[deckInx].MaxLimit == -1) && explosiveFound)
                {
                    Decks[deckInx].AutoLimit = true;
                    Decks[deckInx].MinLimit = Decks[deckInx].Length;
                    Decks[deckInx].MaxLimit = Decks[deckInx].Length;
                }
            }
            // From the collar down to the first variable deck, auto limits are removed again.
            for (int deckInx = 0; deckInx < Decks.Count; deckInx++)
            {
                if (Decks[deckInx].Variable)
                {
                    break;
                }
                if (Decks[deckInx].AutoLimit)
                {
                    Decks[deckInx].AutoLimit = false;
                    Decks[deckInx].MinLimit = -1;
                    Decks[deckInx].MaxLimit = -1;
                }
            }
        }

        public void SetEBSTimes(double value, bool useOffsets, double interDeckInc, double intraDeckInc, int horizon)
        {
            // With offsets, each point on the horizon either takes the undefined time or sets its
            // own time from value through SetAutoTime.
            if (useOffsets)
            {
                foreach (InitiationPoint point in _InitPoints)
                {
                    if (horizon < 1 || horizon == point.Horizon)
                    {
                        // Don't auto set sporadic dets etc
                        if (value == ISResource.EBS_UNDEF_TIME)
                        {
                            point.ProgramTime = value;
                        }
                        else
                        {
                            point.SetAutoTime(value);
                        }
                    }
                }
                return;
            }

            // Not using Offsets (Skip points above EBS_UNDEF_TIME which are done queueing in preview)
            if (value == ISResource.EBS_UNDEF_TIME)
            {
                // Without offsets, an undefined value un-programs every point in the hole,
                // whatever horizon was asked for.
                UnProgramEBS();
                return;
            }

            double dtime = value;
            // Points are grouped into columns by SameExplColumn, each column gets a base time, and
            // the base rises by |interDeckInc| per column containing an EBS point.
            IList<InitiationPoint> tmpList = GetSortedInitPoints(true);

            // Scan the properly sorted initPts and set the times based on deck inc
            double time;
            int next;
            // A negative interDeckInc scans the sorted list from index 0; otherwise the scan
            // starts from the last entry.
            if (interDeckInc < 0)
            {
                for (int start = 0; start < tmpList.Count; start = next)
                {
                    // A group grows while each next point shares a column with the group's first
                    // point; ie tracks the last EBS point inside it, and non-EBS points only
                    // extend the group.
                    next = start + 1;

                    if (tmpList[start].Selector.IsEBS())
                    {
                        int ie = start;
                        for (; next < tmpList.Count && SameExplColumn(tmpList, start, next); next++)
                        {
                            if (tmpList[next].Selector.IsEBS())
                            {
                                ie = next;
                            }
                        }
                        time = dtime;
                        // A negative intraDeckInc times the group in scan order, otherwise in
                        // reverse. With value 100, inter -25 and intra -5, a first group holding
                        // two EBS points gets 100 and 105, and the next group starts at 125.
                        if (intraDeckInc < 0)
                        {
                            for (int i = start; i <= ie; i++)
                            {
                                if (tmpList[i].Selector.IsEBS())
                                {
                                    tmpList[i].ProgramTime = time;
                                    time += Math.Abs(intraDeckInc);
                                }
                            }
                        }
                        else
                        {
                            for (int i = ie; i >= start; i--)
                            {
                                if (tmpList[i].Selector.IsEBS())
                                {
                                    tmpList[i].ProgramTime = time;
                                    time += Math.Abs(intraDeckInc);
                                }
                            }
                        }
                        dtime += Math.Abs(interDeckInc);
                    }
                }
            }
            else
            {
                // Mirror of the scan above, starting from the last sorted entry and moving towards
                // index 0.
                for (int start = tmpList.Count - 1; start > -1; start = next)
                {
                    next = start - 1;
                    if (tmpList[start].Selector.IsEBS())
                    {
                        int ie = start;
                        for (; next > -1 && SameExplColumn(tmpList, start, next); next--)
                        {
                            if (tmpList[next].Selector.IsEBS())
                            {
                                ie = next;
                            }
                        }
                        time = dtime;
                        if (intraDeckInc < 0)
                        {
                            for (int i = ie; i <= start; i++)
                            {
                                if (tmpList[i].Selector.IsEBS())
                                {
                                    tmpList[i].ProgramTime = time;
                                    time += Math.Abs(intraDeckInc);
                                }
                            }
                        }
                        else
                        {
                            for (int i = start; i >= ie; i--)
                            {
                                if (tmpList[i].Selector.IsEBS())
                                {
                                    tmpList[i].ProgramTime = time;
                                    time += Math.Abs(intraDeckInc);
                                }
                            }
                        }
                        dtime += Math.Abs(interDeckInc);
                    }
                }
            }
            DesignHasChanged();
        }

        public void AddEBSTimes(double value, int ihorizon)
        {
            // Shifts set program times by value on one horizon, or on all when horizon is 0;
            // unprogrammed points are skipped.
            foreach (InitiationPoint point in InitPoints)
            {
                if (ihorizon != 0 && ihorizon != point.Horizon)
                {
                    continue;
                }
                if (point.ProgramTime != ISResource.EBS_UNDEF_TIME)
                {
                    point.ProgramTime = point.ProgramTime + value;
                    // A shift that would go below zero stops at 0.
                    if (point.ProgramTime < 0)
                    {
                        point.ProgramTime = 0;
                    }
                }
            }
            DesignHasChanged();
        }

        private void AddSegment(HoleLoading loading, int iseg)
        {
            int n, top, bottom, varInx;
            // Index of this hole's last deck before the append, or -1 when it has none.
            int tableInx = Decks.Count - 1;

            // Cloned decks from template segment iseg are appended at the toe, take this hole's
            // diameter and point back to this loading.
            loading.GetSegment(iseg, out top, out bottom, out varInx);
            n = NumDecks;

            double tableLength = 0;
            for (int deckInx = top; deckInx <= bottom; deckInx++)
            {
                HoleLoadingDeck lDeck = (HoleLoadingDeck)loading.Decks[deckInx].Clone();
                lDeck.Loading = this;
                lDeck.Diameter = Diameter;

                Decks.Add(lDeck);
                tableLength += lDeck.Length;
            }

            // The new hole length is the old last deck's end plus the added length, so positions
            // must be current when this is called.
            if (tableInx >= 0)
            {
                _Length = Decks[tableInx].DeckEnd + tableLength;
            }
            else
            {
                _Length = tableLength;
            }

            // Only points on the copied decks are cloned, re-indexed by offset: with template
            // segment 4..6 and 3 existing decks, a point on deck 5 goes to 5 - 4 + 3 = 4.
            for (int initInx = 0; initInx < loading.NumInitPoints; initInx++)
            {
                InitiationPoint point = (InitiationPoint)loading.InitPoints[initInx].Clone();
                if (point.DeckInx >= top && point.DeckInx <= bottom)
                {
                    AddInitPt(point, point.DeckInx - top + n);
                }
            }

            // Indexes are renumbered, but starts and ends wait for the next UpdatePositions.
            for (int deckInx = 0; deckInx < Decks.Count; deckInx++)
            {
                Decks[deckInx].DeckInx = deckInx;
            }
        }

        private bool GetSpecialCase2(HoleLoading loading, int iseg, int itemplate, int ivar, int nDecks,
          double holeDepth, out double specialOffset)
        {
            // Returns false, with a zero offset, when the template index is out of range or its
            // table is inactive.
            specialOffset = 0;
            //IN LoadSegmentFromActual
            if (itemplate < 0 || itemplate > loading.LoadingTables.Count - 1 || !loading.LoadingTables[itemplate].IsActive)
            {
                return false;
            }

            double[] lengths;
            double surface = 0;

            // Makes the template's table count and per-table deck counts match its segments before
            // interpolating.
            loading.CheckTableDecks();

            int seg_top, seg_bottom, seg_varInx;
            GetSegment(iseg, out seg_top, out seg_bottom, out seg_varInx);

            // The segment's depth is measured from the end of the deck above it, or from the
            // collar for segment 0.
            if (seg_top > 0)
            {
                surface = Decks[seg_top - 1].DeckEnd;
            }

            double toDepth = holeDepth - surface;

            int top, bottom, varInx;
            loading.GetSegment(itemplate, out top, out bottom, out varInx);

            // Interpolates the template table at the depth left between the segment's top and
            // holeDepth.
            loading.LoadingTables[itemplate].Interpolate(toDepth, ivar - seg_top, nDecks, out lengths);

            // The offset is the total table length for decks past the first nDecks, which
            // AssignTemplate treats as the trailing stemming.
            for (int inx = nDecks; inx < lengths.Length; inx++)
            {
                specialOffset += lengths[inx];
            }

            return true;
        }

        private bool ApplyLoadingTables(HoleLoading loading, int iseg, int itemplate, int ivar, int nDecks)
        {
            //IN LoadSegmentFromActual
            if (itemplate < 0 || itemplate > loading.LoadingTables.Count - 1 || !loading.LoadingTables[itemplate].IsActive)
            {
                // Returns false when the template index is out of range or its table is inactive,
                // which lets callers fall back to CheckTargetPF.
                return false;
            }

            loading.CheckTableDecks();

            double[] lengths;
            // Only the first nDecks decks of the segment count towards the length used to read the
            // table.
            double segmentLength = GetSegmentLength(iseg, nDecks);

            int top, bottom, varInx;
            GetSegment(iseg, out top, out bottom, out varInx);

            int srctop, srcbottom, srcvarInx;
            loading.GetSegment(itemplate, out srctop, out srcbottom, out srcvarInx);


            // The template table is interpolated at that length to give one length per template
            // deck.
            loading.LoadingTables[itemplate].Interpolate(segmentLength, ivar - top, nDecks, out lengths);

            //if there are extra decks than what is in the template, just
            //assume that the template deck lengths are zero to the depth
            //of the hole
            if (bottom - top + 1 > lengths.Length)
            {
                // A segment with more decks than the table gives zero length to the extras.
                double[] ttables = lengths;
                lengths = new double[bottom - top + 1];

                ttables.CopyTo(lengths, 0);

                for (int i = ttables.Length; i < lengths.Length; i++)
                {
                    lengths[i] = 0.0;
                }
            }

            double lastPos = 0.0;

            // Starts are laid out from the end of the deck above the segment.
            if (top > 0)
            {
                lastPos = _Decks[top - 1].DeckEnd;
            }

            for (int deckInx = top; deckInx <= bottom; deckInx++)
            {
                if (deckInx < NumDecks)
                {
                    //Allow legacy templates with less explosive decks than hole to copy properly.
                    if (deckInx - top < nDecks)
                    {
                        // Decks beyond the first nDecks get zero length, whatever the table says.
                        _Decks[deckInx]._Length = lengths[deckInx - top];
                    }
                    else
                    {
                        _Decks[deckInx]._Length = 0.0;
                    }

                    _Decks[deckInx].DeckStart = lastPos;
                    _Decks[deckInx].DeckEnd = lastPos + _Decks[deckInx].Length;
                    lastPos = _Decks[deckInx].DeckEnd;
                }
                // Variable flags are copied from the template deck at the same position in its
                // segment.
                _Decks[deckInx]._Variable = loading.Decks[deckInx - top + srctop].Variable;


            }
            return true;
        }

        /// <summary>
        /// Truncates the variable deck to make the loading height equal to the level specified.
        /// No distance limits (below hole level) are applied.
        /// This version is only valid if the hole already has one variable deck
        /// </summary>
        /// <param name="aLevel"></param>
        private void Truncate(double aLevel)
        {
            // A level past the toe grows the hole through the Length setter; a level at or above
            // the collar is ignored.
            if (aLevel > _Length)
            {
                Length = aLevel;
                return;
            }
            if (aLevel <= 0)
            {
                return;
            }

            double oldPos;
            int loadingInx = -1;
            oldPos = 0;
            // loadingInx is the first deck whose end passes the level.
            for (int deckInx = 0; deckInx < Decks.Count; deckInx++)
            {
                oldPos = Decks[deckInx].DeckEnd;

                if (Decks[deckInx].DeckEnd > aLevel)
                {
                    loadingInx = deckInx;
                    break;
                }
            }

            if (loadingInx == -1)
            {
                return;
            }

            // A variable explosive deck with a pillow directly below shares the space above the
            // level with it. If the pillow is longer than half that space, each gets half: decks
            // 10–14 and 14–16 cut at 13 m give 1.5 m each. Otherwise the variable deck loses the
            // overshoot.
            if (!Decks[loadingInx].IsStemming && Decks[loadingInx].Variable
              && loadingInx < Decks.Count - 1 && Decks[loadingInx + 1].IsPillow && !Decks[loadingInx + 1].IsStemming)
            {
                // We assume if above pillow is in user profile lengths, this is too
                double totlen = aLevel - Decks[loadingInx].DeckStart;
                if (Decks[loadingInx + 1].Length > totlen / 2.0)
                {
                    _Decks[loadingInx]._Length = totlen / 2.0;
                    _Decks[loadingInx + 1]._Length = totlen / 2.0;
                }
                else
                {
                    Decks[loadingInx]._Length -= (Decks[loadingInx + 1].DeckEnd - aLevel);
                }
                // Moves on to the lower deck of the pair, which the cut below then trims to end at
                // the level.
                loadingInx++;
                UpdatePositions();
            }
            else if (!Decks[loadingInx].IsStemming && Decks[loadingInx].IsPillow
              && loadingInx > 0 && Decks[loadingInx - 1].Variable && !Decks[loadingInx - 1].IsStemming)
            {
                // We assume if above pillow is in user profile lengths, this is too
                double totlen = aLevel - Decks[loadingInx - 1].DeckStart;
                // Same sharing when the cut deck is itself the pillow and the variable deck is
                // directly above it.
                if (Decks[loadingInx].Length > totlen / 2.0)
                {
                    _Decks[loadingInx - 1]._Length = totlen / 2.0;
                    _Decks[loadingInx]._Length = totlen / 2.0;
                }
                else
                {
                    Decks[loadingInx - 1]._Length -= (Decks[loadingInx].DeckEnd - aLevel);
                }
                loadingInx++;
                UpdatePositions();
            }

            // When no deck is left below the pair, only the stored length changes.
            if (loadingInx > _Decks.Count - 1)
            {
                _Length = aLevel;  //need this to add a hole level deck if necessary
                return;
            }

            // The cut deck is trimmed to end exactly at the level.
            Decks[loadingInx]._Length = aLevel - Decks[loadingInx].DeckStart;
            Decks[loadingInx].UpdateDeckWeightNitems();

            // While removing the decks below, the first variable deck found before a strata deck
            // passes its role to the cut deck, so the segment keeps a variable deck.
            bool setvarInx = true;
            while (Decks.Count > loadingInx + 1)
            {
                if (setvarInx && Decks[loadingInx + 1].Strata > 0)
                {
                    setvarInx = false;
                }
                if (setvarInx && Decks[loadingInx + 1].Variable)
                {
                    Decks[loadingInx]._Variable = true;
                    setvarInx = false;
                }
                _Decks.RemoveAt(loadingInx + 1);
            }


            // Points on the removed decks are dropped.
            for (int initInx = InitPoints.Count - 1; initInx >= 0; initInx--)
            {
                if (_InitPoints[initInx].DeckInx > loadingInx)
                {
                    _InitPoints.RemoveAt(initInx);
                }
            }

            _Length = aLevel;    //this IS necessary may be overwritten by update positions
            UpdatePositions();
            DesignHasChanged();
        }

        /// <summary>
        /// Merges two loadings above the depth 'downToLevel'. 
        /// The mergeLoading is placed above 'downToLevel' so that it doesnt
        /// overwrite this object.
        /// Only one varying deck is allowed to remain in the new loading.
        /// The original (this) varying deck is retained.
        /// This version is only valid if the hole already has one variable deck.
        /// </summary>
        /// <param name="downToLevel"></param>
        /// <param name="mergeLoading"></param>
        public void MergeLoadings(double downToLevel, HoleLoading mergeLoading)
        {
            // A level past the toe replaces the whole loading; a level at or above the collar
            // changes nothing.
            if (downToLevel > _Length)
            {
                AssignLoading(mergeLoading);
                ClearTemplate();
                return;
            }
            if (downToLevel <= 0)
            {
                return;
            }
            // Works on a clone so that mergeLoading is not changed.
            HoleLoading newLoad = (HoleLoading)mergeLoading.Clone();

            // Points below the level are dropped from the upper loading before it is truncated.
            for (int i = newLoad.InitPoints.Count - 1; i >= 0; i--)
            {
                newLoad.InitPoints[i].Depth = newLoad.InitPoints[i].Depth;
                newLoad.InitPoints[i].FixedCustomDepth();
                if (newLoad.InitPoints[i].Depth > downToLevel)
                {
                    newLoad.InitPoints.RemoveAt(i);
                }
            }

            newLoad.Truncate(downToLevel);

            int startInx = -1;
            double oldPos = 0;
            // startInx is this hole's first deck that crosses the level.
            for (int deckInx = 0; deckInx < Decks.Count; deckInx++)
            {
                oldPos = Decks[deckInx].DeckEnd;
                if (Decks[deckInx].DeckEnd > downToLevel)
                {
                    startInx = deckInx;
                    break;
                }
            }
            if (startInx == -1)
            {
                return;
            }
            HoleLoadingDeck deck = (HoleLoadingDeck)Decks[startInx].Clone();
            // The clone of that deck keeps only its part below the level and becomes the join with
            // the upper loading.
            deck._Length = deck.DeckEnd - downToLevel;
            deck.Loading = newLoad;
            newLoad.Decks.Add(deck);

            // Every deck below it is appended as a clone.
            for (int deckInx = startInx + 1; deckInx < Decks.Count; deckInx++)
            {
                deck = (HoleLoadingDeck)Decks[deckInx].Clone();
                newLoad.Decks.Add(deck);
            }

            // The merged loading keeps this hole's total length.
            newLoad._Length = _Length;

            newLoad.UpdatePositions();
            // This hole's points below the level are cloned into the merged loading.
            for (int initInx = 0; initInx < InitPoints.Count; initInx++)
            {
                if (InitPoints[initInx].Depth > downToLevel)
                {
                    InitiationPoint point = (InitiationPoint)InitPoints[initInx].Clone();
                    point.Loading = newLoad;
                    point.Depth = point.Depth;
                    point.FixedCustomDepth();
                    newLoad.InitPoints.Add(point);
                }
            }

            // Each half can bring a variable deck into the joined segment, so only the lowest is
            // kept.
            newLoad.FixupExtraVariableDecks();

            // Copies the result in through AssignLoading, which keeps this hole's diameter, grade,
            // factor and, for Design or Actual, length.
            AssignLoading(newLoad);
            UpdatePositions();
            ClearTemplate();
            DesignHasChanged();
        }

        private int GetSection(List<double> values, double f)
        {
            // Returns how many sorted thresholds lie strictly below f: with [2, 5], f = 1 gives 0,
            // f = 3 or 5 gives 1, and f = 6 gives 2.
            int res = 0;
            while (res < values.Count && f > values[res])
            {
                res++;
            }
            return res;
        }

        private ExplResource GetAltResource(HoleLoadingDeck deck, double value, ExplResource defaultExpl)
        {
            // The first alternate whose condition matches wins, in list order; a less-than
            // condition also matches equality. With no match, the default explosive is returned.
            foreach (ProfileAlternate alt in deck.AlternateRuleLoadings)
            {
                if (alt.Condition == RuleCondition.rcLessThan && value <= alt.ProfileValue)
                {
                    return alt.Explosive;
                }
                else if (alt.Condition == RuleCondition.rcGreaterThan && value > alt.ProfileValue)
                {
                    return alt.Explosive;
                }
            }
            return defaultExpl;
        }

        public void ApplyMWDRules(ILoadingRulesHoleData dataSource, HoleLoadingDeck deck)
        {
            // Distinct profile thresholds, sorted, define the bands that GetSection numbers.
            List<double> checkValues = new List<double>();
            foreach (ProfileAlternate alt in deck.AlternateRuleLoadings)
            {
                if (!checkValues.Contains(alt.ProfileValue))
                {
                    checkValues.Add(alt.ProfileValue);
                }
            }
            checkValues.Sort();
            // The first sample is taken 1 cm below the deck's start, and later samples follow
            // every PROFILE_INC.
            double inc = 0.01;

            // Sections are measured from the deck's start; the first one spans the whole deck
            // until a band change splits it.
            DeckSection ds = new DeckSection();

            ds.startpos = 0.0;
            ds.endpos = deck._Length; //need quite accurate depth
            ds.range = GetSection(checkValues, dataSource.GetProfile(deck.DeckStart + inc));

            List<DeckSection> sections = new List<DeckSection>();
            sections.Add(ds);
            //start from 0.01 inc
            while (inc < deck.Length)
            {
                // A change of band closes the current section at this offset and opens a new one
                // down to the deck's end.
                int newRange = GetSection(checkValues, dataSource.GetProfile(deck.DeckStart + inc));
                if (newRange != ds.range)
                {
                    DeckSection ds2 = new DeckSection();
                    ds2.startpos = inc;
                    ds2.endpos = ds.endpos;
                    ds2.range = newRange;
                    ds.endpos = inc;
                    ds = ds2;
                    sections.Add(ds2);
                }
                inc += PROFILE_INC;
            }
            for (int i = 0; i < sections.Count; i++)
            {
                // A short first run is absorbed by the next run and the scan restarts. A short
                // last run is absorbed by the one above. A short middle run is split at its
                // midpoint between its neighbours. A single remaining run is kept even when it
                // is short.
                if (sections[i].endpos - sections[i].startpos < deck.TriggerDist && sections.Count > 1)
                {
                    if (i == 0)
                    {
                        sections[1].startpos = sections[0].startpos;
                        sections.RemoveAt(0);
                        i = -1; //restart check
                    }
                    else if (i == sections.Count - 1)
                    {
                        sections[i - 1].endpos = sections[i].endpos;
                        sections.RemoveAt(sections.Count - 1);
                    }
                    else
                    {
                        double newpos = (sections[i].startpos + sections[i].endpos) / 2.0;
                        sections[i + 1].startpos = newpos;
                        sections[i - 1].endpos = newpos;
                        sections.RemoveAt(i);
                        i--; //restart check
                    }
                }
            }
            int[] sortinc = new int[sections.Count];
            for (int i = 0; i < sections.Count; i++)
            {
                sortinc[i] = i;
            }

            if (deck.AlternateRuleLoadings[0].Condition == RuleCondition.rcLessThan)
            {
                //sort desending
                for (int i = 0; i < sections.Count - 1; i++)
                {
                    for (int j = i + 1; j < sections.Count; j++)
                    {
                        if (sections[sortinc[i]].range < sections[sortinc[j]].range)
                        {
                            int tmp = sortinc[i];
                            sortinc[i] = sortinc[j];
                            sortinc[j] = tmp;
                        }
                    }
                }
            }
            else
            {
                //sort acending
                for (int i = 0; i < sections.Count - 1; i++)
                {
                    for (int j = i + 1; j < sections.Count; j++)
                    {
                        if (sections[sortinc[i]].range > sections[sortinc[j]].range)
                        {
                            int tmp = sortinc[i];
                            sortinc[i] = sortinc[j];
                            sortinc[j] = tmp;
                        }
                    }
                }
            }

            // Reduce sections to minimum
            int section = sections[sections.Count - 1].range;
            // Working from the bottom, neighbouring sections in the same band are joined into one.
            int lastindex = sections.Count - 1;
            // From the bottom, if section is the same as previous, then join together
            for (int i = sections.Count - 2; i >= 0; i--)
            {
                if (sections[i].range == section)
                {
                    sections[i].endpos = sections[lastindex].endpos;

                    // Remove crrent decks
                    for (int j = lastindex; j > i; j--)
                    {
                        sections.RemoveAt(j);
                    }
                }
                section = sections[i].range;
                lastindex = i;
            }

            // Alternates are chosen against the deck's explosive as it was before any change.
            ExplResource defExpl = deck.Explosive;

            // With a single section, the deck keeps its length and only its explosive changes.
            if (sections.Count == 1)
            {
                double testValue = GetTestValue(checkValues, sections[0].range);
                deck.Explosive = GetAltResource(deck, testValue, defExpl);
                return;
            }

            // Otherwise the deck keeps the first section, and each further section becomes a new
            // deck.
            deck._Length = sections[0].endpos;
            double testValue2 = GetTestValue(checkValues, sections[0].range);
            deck.Explosive = GetAltResource(deck, testValue2, defExpl);

            // Inserting from the last section back, each at deck.DeckInx + 1, which stays fixed
            // until UpdatePositions, leaves the new decks in top-to-bottom order.
            for (int deckInx = sections.Count - 1; deckInx > 0; deckInx--)
            {
                HoleLoadingDeck addeck = new HoleLoadingDeck(this);
                addeck._Length = sections[deckInx].endpos - sections[deckInx].startpos;
                testValue2 = GetTestValue(checkValues, sections[deckInx].range);
                addeck.Explosive = GetAltResource(deck, testValue2, defExpl);

                Decks.Insert(deck.DeckInx + 1, addeck);
            }
            UpdatePositions();
        }

        private double GetTestValue(List<double> checkValues, int irange)
        {
            // Picks a value inside a band: 1 below the lowest threshold, 1 above the highest, or
            // the midpoint between neighbours, so [2, 5] gives 1, 3.5 and 6.
            if (irange == 0)
            {
                return checkValues[0] - 1;
            }
            else if (irange >= checkValues.Count)
            {
                return checkValues[checkValues.Count - 1] + 1;
            }
            else
            {
                return (checkValues[irange - 1] + checkValues[irange]) / 2.0;
            }
        }

        private void FixupExtraVariableDecks()
        {
            // seg is a deck index, stepped to the deck after each segment's bottom.
            int seg = 0;
            while (seg < NumDecks)
            {
                int top, bottom, varInx;
                GetSegmentFromIndex(seg, out top, out bottom, out varInx);
                // The variable deck index found by GetSegmentFromIndex is ignored here, and the
                // segment is rescanned.
                varInx = -1;
                for (int deckInx = bottom; deckInx >= top; deckInx--)
                {
                    if (Decks[deckInx].Variable)
                    {
                        if (varInx == -1)
                        {
                            varInx = deckInx;
                        }
                        else
                        {
                            Decks[deckInx]._Variable = false;
                        }
                    }
                }
                // Scanning each segment from the bottom, the lowest variable deck keeps its flag
                // and the rest lose it.
                seg = bottom + 1;
            }
        }

        private void CheckTargetPF(int iseg, ILoadingRulesHoleData dataSource)
        {
            int top, bottom, varInx;
            GetSegment(iseg, out top, out bottom, out varInx);

            HoleLoadingDeck deck = _Decks[varInx];
            // Nothing is done without a target PF, for a non-explosive variable deck, with no rule
            // data, or with zero kg per metre.
            if (deck.TargetPF < 0.001 || deck.IsNonExplosive || dataSource == null) { return; }

            double kgsPerMetre = deck.KGSperMetre;
            if (kgsPerMetre == 0) { return; }

            // Segment top and bottom depths, where the horizon areas are sampled.
            double top1 = _Decks[top].DeckStart;
            double bottom1 = _Decks[bottom].DeckEnd;

            // Segment volume is cos(angle) × height × average horizon area; the next value, named
            // in kg, holds the metres of charge needed: PF × volume / kg per metre.
            double burden = dataSource.Burden;
            double spacing = dataSource.Spacing;
            double areaTop = dataSource.HorizonArea(top1);
            double areaBot = dataSource.HorizonArea(bottom1);
            double angle = dataSource.Angle;

            //Approximate segment area
            double area = Math.Cos(angle) * (bottom1 - top1) * (areaTop + areaBot) / 2;

            //Kgs in hole based on PF
            double wholeKgs = deck.TargetPF * area / kgsPerMetre;

            // A deck already too short for the target is left alone.
            if (wholeKgs > deck.Length)
            {
                return;
            }

            // Slack is the surplus length. For a 0–10 m segment with 20 m² areas, angle 0, PF 0.8
            // and 20 kg/m, 8 m is needed, so a 9 m deck has 1 m of slack.
            double slack = deck.Length - wholeKgs;

            // A deck between two non-explosive decks gives each of them half the slack.
            if (varInx > top && varInx < bottom
              && _Decks[varInx - 1].IsNonExplosive && _Decks[varInx + 1].IsNonExplosive)
            {
                _Decks[varInx + 1].Length += slack / 2.0;
                _Decks[varInx - 1].Length += slack / 2.0;
                _Decks[varInx].PFAdjusted = true;
            }
            else if (varInx == top && _Decks[varInx + 1].IsNonExplosive)
            {
                // A deck at the segment's top gives all the slack to the non-explosive deck below,
                // and one at the bottom to the deck above; PFAdjusted records that the PF rule was
                // applied.
                _Decks[varInx + 1].Length += slack;
                _Decks[varInx].PFAdjusted = true;
            }
            else if (varInx == bottom && _Decks[varInx - 1].IsNonExplosive)
            {
                _Decks[varInx - 1].Length += slack;
                _Decks[varInx].PFAdjusted = true;
            }
        }
        
        public void AssignTemplate(HoleLoading loading, ILoadingRulesHoleData dataSource, double zeroTolerance)
        {
            // With no rule data, the template is copied as it is and no rules are applied.
            if (dataSource == null)
            {
                // We don't want to try applying design rules if there's no rule system

                AssignData(loading);
                ClearTemplate();
                _ManualEdit = false;
                return;
            }

            // The backfill is capped at the hole length, and the loaded part of the hole ends
            // backfill metres above the toe.
            double totalTruncate = Length;
            double totalLength = Length;
            double backfill = dataSource.Backfill;
            double top = 0.0;
            double bottom = -1;
            bool intercept = false;
            // One intercept depth per possible strata, as supplied by the rule data.
            double[] loadinglengths = new double[CDDefinitions.MAX_STRATA];

            if (backfill > totalTruncate)
            {
                backfill = totalTruncate;
            }
            totalTruncate -= backfill;

            // The hole is cleared to zero length and then rebuilt from template segments.
            Clear();
            Length = 0;

            FirstIntercept = loading.FirstIntercept;
            CollarTieUp = loading.CollarTieUp;
            UseUplines = loading.UseUplines;
            CordTracing = loading.CordTracing;

            // A missing intercept depth after a real one becomes 1000, and so do all later ones,
            // so the depths never fall back to zero further down.
            double holeValue = 0;
            for (int i = 0; i < CDDefinitions.MAX_STRATA; i++)
            {
                holeValue = dataSource.GetIntercept(i + 1);
                if (i > 0 && holeValue <= 0 && (loadinglengths[i - 1]) > 0)
                {
                    //GD-9997 patch case of strata intercept hole not deep enough
                    loadinglengths[i] = 1000;
                }
                else
                {
                    loadinglengths[i] = holeValue;
                }
            }
            // From the deepest up, each depth is capped at the one below it, so the list is
            // non-decreasing. intercept records whether any depth falls inside the hole.
            for (int i = CDDefinitions.MAX_STRATA - 1; i >= 0; i--)
            {
                if (i > 0 && loadinglengths[i - 1] > loadinglengths[i])
                {
                    loadinglengths[i - 1] = loadinglengths[i];
                }
                if (loadinglengths[i] <= totalLength && loadinglengths[i] >= 0)
                {
                    intercept = true;
                }
            }

            // A template without strata is copied as one segment, sized to the truncate depth with
            // decks zeroed rather than deleted, laid out from its table or else adjusted to the
            // target PF, and then stripped of near-zero decks.
            if (loading.StrataCount == 0)
            {
                AddSegment(loading, 0);

                int seg_top, seg_bottom, seg_varInx;
                GetSegment(0, out seg_top, out seg_bottom, out seg_varInx);

                SetLengthNoDelete(totalTruncate);
                //Will not succeed because there are no table options
                if (!ApplyLoadingTables(loading, 0, 0, seg_varInx, seg_bottom - seg_top + 1))
                {
                    //apply target PF here
                    CheckTargetPF(0, dataSource);
                }

                DeleteZeroDecks(zeroTolerance);
            }
            else
            {
                // Skips unset, negative intercepts, then advances to the template's first
                // intercept. count is the template segment to start from: with first intercept 2
                // and all depths set, intercCount reaches 1 and count is 0.
                int intercCount = 0;
                while (intercCount < CDDefinitions.MAX_STRATA && loadinglengths[intercCount] < 0)
                {
                    intercCount++;
                }

                while (intercCount < CDDefinitions.MAX_STRATA - 1 && intercCount < loading.FirstIntercept - 1)
                {
                    intercCount++;
                }
                int count = intercCount - loading.FirstIntercept + 1;
                int lastSegmentIndex = loading.SegmentCount - 1;

                // When no intercept or template segment lines up, only the template's last segment
                // is used.
                if (intercCount > CDDefinitions.MAX_STRATA - 1 || count > lastSegmentIndex)
                {
                    //loading contains no stratas so just copy loading and assign to segment
                    AddSegment(loading, loading.SegmentCount - 1);

                    int seg_top, seg_bottom, seg_varInx;
                    GetSegment(0, out seg_top, out seg_bottom, out seg_varInx);

                    SetLengthNoDelete(totalTruncate);
                    if (!ApplyLoadingTables(loading, 0, loading.SegmentCount - 1, seg_varInx, seg_bottom - seg_top + 1))
                    {
                        //loading is not useful so user first stemming template if exists
                        //and if template depth is less than truncate depth just copy
                        //apply target PF here
                        CheckTargetPF(0, dataSource);
                    }
                    DeleteZeroDecks(zeroTolerance);
                }
                else
                {
                    // Each pass appends template segment count and sizes it to reach the next
                    // intercept depth.
                    do
                    {
                        if (bottom > 0)
                        {
                            top = bottom; //==empty hole space up to bottom of empty hole
                        }

                        // The segment ends at the intercept if that depth is usable and more
                        // template segments remain; a non-final segment past usable intercepts
                        // gets truncate + BUFFER_DIST; the final segment stops at the truncate
                        // depth.
                        if (intercCount < CDDefinitions.MAX_STRATA && count < lastSegmentIndex && loadinglengths[intercCount] < 999)
                        {
                            bottom = loadinglengths[intercCount];
                        }
                        else if (count < lastSegmentIndex)
                        {
                            bottom = totalTruncate + BUFFER_DIST;
                        }
                        else
                        {
                            bottom = totalTruncate;
                        }

                        AddSegment(loading, count);

                        int seg_top, seg_bottom, seg_varInx;
                        // The segment just added is the hole's last one.
                        GetSegment(SegmentCount - 1, out seg_top, out seg_bottom, out seg_varInx);

                        double specialOffset;
                        // When the segment ends in non-variable stemming decks, their combined
                        // length is the trailing stemming. A template table can give that length
                        // instead through GetSpecialCase2.
                        double unusedslack = Decks[seg_bottom].Length;
                        if (seg_bottom - seg_top > 1 && Decks[seg_bottom].IsStemming
                          && !Decks[seg_bottom].Variable)
                        {
                            int seg_nondeck = seg_bottom;
                            while (seg_nondeck > seg_top && Decks[seg_nondeck - 1].IsStemming
                              && !Decks[seg_nondeck - 1].Variable)
                            {
                                seg_nondeck -= 1;
                                unusedslack += Decks[seg_nondeck].Length;
                            }
                            if (GetSpecialCase2(loading, SegmentCount - 1, count, seg_varInx,
                              seg_nondeck - seg_top, totalTruncate, out specialOffset))
                            {
                                unusedslack = specialOffset;
                            }
                        }


                        // If the segment would run past the truncate depth plus that stemming, it
                        // is sized to exactly that, so the table gives the stemming its full
                        // length, and the stored length is then set back to the truncate depth.
                        if (seg_bottom - seg_top > 1 && Decks[seg_bottom].IsStemming &&
                              !Decks[seg_bottom].Variable && bottom > totalTruncate + unusedslack)
                        {
                            SetLengthNoDelete(totalTruncate + unusedslack);
                            ApplyLoadingTables(loading, SegmentCount - 1, count, seg_varInx, seg_bottom - seg_top + 1);
                            _Length = totalTruncate;
                        }
                        else
                        {
                            SetLengthNoDelete(bottom);
                            ApplyLoadingTables(loading, SegmentCount - 1, count, seg_varInx, seg_bottom - seg_top + 1);
                        }

                        // An overshoot past the truncate depth is cut back.
                        if (bottom > totalTruncate + 0.00001)
                        {
                            Truncate(totalTruncate);
                        }

                        if (count < SegmentCount)
                        {
                            CheckTargetPF(count, dataSource);
                        }
                        // Moves on to the next template segment and the next intercept.
                        count++;   //next strata
                        intercCount++;
                    } while (bottom < totalTruncate - 0.00001 && count <= lastSegmentIndex);
                    DeleteZeroDecks(zeroTolerance);
                }
            }
            // The final length goes through the setter so the variable deck absorbs any
            // difference.
            Length = totalTruncate;

            if (backfill > 0)
            {
                if (BlastContext.Context != null)
                {
                    // Backfill resource IDs that no longer resolve are blanked in the shared
                    // design settings.
                    if (!BlastContext.Context.Resources.CheckResource(BlastContext.Context.BaseDesignData.BackfillRID))
                    {
                        BlastContext.Context.BaseDesignData.BackfillRID = "";
                    }

                    if (!BlastContext.Context.Resources.CheckResource(BlastContext.Context.BaseDesignData.AltBackfillRID))
                    {
                        BlastContext.Context.BaseDesignData.AltBackfillRID = "";
                    }
                }

                // A single backfill deck fills the bottom unless intercepts exist, alternate
                // backfill is enabled and both IDs are set.
                if (!intercept || !BlastContext.Context.BaseDesignData.UseAltBackfill ||
                  BlastContext.Context.BaseDesignData.BackfillRID == "" ||
                  BlastContext.Context.BaseDesignData.AltBackfillRID == "")
                {
                    AddDeck(NumDecks, HoleDeckType.BackFill);
                    if (BlastContext.Context.BaseDesignData.BackfillRID != "")
                    {
                        Decks[NumDecks - 1].Explosive = BlastContext.Context.Resources.GetResource(BlastContext.Context.BaseDesignData.BackfillRID) as ExplResource;
                    }
                    Length = totalTruncate + backfill;
                    Decks[NumDecks - 1].Length = backfill;
                }
                else
                {
                    //GD-9996 This ugly block of code has to deal with backfill
                    // and how it looks when there is an stratas and Alternamte backfill

                    // GD-9998 Patch this special case for the top of the hole
                    int i = 0;
                    // Skips intercepts above the truncate depth; each intercept inside the
                    // backfill zone then ends a backfill deck.
                    while (i < CDDefinitions.MAX_STRATA && loadinglengths[i] < totalTruncate && loadinglengths[i] > 0)
                    {
                        i++;
                    }

                    double last_start = totalTruncate;
                    while (i < CDDefinitions.MAX_STRATA && loadinglengths[i] < totalTruncate + backfill
                      && loadinglengths[i] > 0)
                    {
                        AddDeck(NumDecks, HoleDeckType.BackFill);

                        // Even intercept positions get the normal backfill, and odd ones the
                        // alternate backfill with the coal backfill type.
                        if (i % 2 == 0)
                        {
                            Decks[NumDecks - 1].Explosive = BlastContext.Context.Resources.GetResource(BlastContext.Context.BaseDesignData.BackfillRID) as ExplResource;                            
                        }
                        else
                        {
                            Decks[NumDecks - 1].Explosive = BlastContext.Context.Resources.GetResource(BlastContext.Context.BaseDesignData.AltBackfillRID) as ExplResource;
                            Decks[NumDecks - 1].DeckType = HoleDeckType.CoalBackFill;
                        }

                        // Each deck runs from the previous boundary to this intercept.
                        Length = Length + loadinglengths[i] - last_start;
                        Decks[NumDecks - 1].Length = loadinglengths[i] - last_start;
                        last_start = loadinglengths[i];

                        i++;
                    }
                    // The last deck runs to the toe. With truncate 15, backfill 5 and intercepts
                    // [4, 10, 17, 1000…], this gives 15–17 m of backfill and 17–20 m of alternate
                    // backfill.
                    AddDeck(NumDecks, HoleDeckType.BackFill);
                    if (i % 2 == 0)
                    {
                        Decks[NumDecks - 1].Explosive = BlastContext.Context.Resources.GetResource(BlastContext.Context.BaseDesignData.BackfillRID) as ExplResource;
                    }
                    else
                    {
                        Decks[NumDecks - 1].Explosive = BlastContext.Context.Resources.GetResource(BlastContext.Context.BaseDesignData.AltBackfillRID) as ExplResource;
                        Decks[NumDecks - 1].DeckType = HoleDeckType.CoalBackFill;
                    }
                    Length = Length + totalTruncate + backfill - last_start;
                    Decks[NumDecks - 1].Length = totalTruncate + backfill - last_start;
                }

            }
            // After rebuilding, weights are recomputed, EBS times cleared, the template name
            // cleared and the manual flag reset.
            UpdateLoading();
            UnProgramEBS();
            DesignHasChanged();
            ClearTemplate();
            _ManualEdit = false;
        }

        public void SetManualLoading()
        {
            // An empty hole is not marked as manually loaded.
            if (IsEmpty)
            {
                ClearTemplate();
                _ManualEdit = false;
            }
            else
            {
                _TemplateName = Properties.StrResources.stManualLoading;
                _ManualEdit = true;
            }
        }

        public void RemoveExcessBackfill(double tol)
        {
            // Looks for a run of stemming decks at the toe.
            int i = NumDecks - 1;

            if (Decks[i].IsStemming)
            {
                // i walks up to the top deck of that stemming run.
                for (; i > 0 && Decks[i - 1].IsStemming; i--) { }
                // If the whole run is shorter than tol, its decks are deleted from the toe upward.
                if (Decks[NumDecks - 1].DeckEnd - Decks[i].DeckStart < tol)
                {
                    for (int j = NumDecks - 1; j >= i; j--)
                    {
                        DeleteDeck(Decks[j]);
                    }
                }
            }
        }

        public int NumberOfCharges()
        {
            // Counts runs of adjacent explosive decks as one charge each, and an empty
            // non-explosive deck holding an initiator as a charge of its own; [stemming,
            // explosive, explosive, empty air with a detonator, stemming, explosive] gives 3.
            int numChrgs = 0;
            //Count number of charges = connected explosive segments
            int i = 0;
            while (i < _Decks.Count)
            {
                if (!(_Decks[i].IsNonExplosive) || (_Decks[i].HasInitiator() && _Decks[i].IsEmpty))
                {
                    i++;
                    numChrgs++;
                    if (!_Decks[i-1].IsNonExplosive)//if not explosive deck then stay
                    {
                        for (; i < _Decks.Count && !_Decks[i].IsNonExplosive; i++) { }
                    }
                }
                else
                {
                    i++;
                }
            }
            return numChrgs;
        }
        public void DisablePFOnTables()
        {
            // A variable deck whose segment has an active loading table gets TargetPF 0, so that
            // CheckTargetPF leaves it alone.
            for (int i = 0; i < NumDecks; i++)
            {
                if (_Decks[i].Variable)
                {
                    int table = GetSegment(i);
                    if (table > -1 && table < LoadingTables.Count && LoadingTables[table].IsActive)
                    {

                        _Decks[i].TargetPF = 0;
                    }
                }
            }
        }
        public bool Verify(List<string> messages, string id)
        {
            // Checks run on to the end, adding one message per problem; the result is false if any
            // check failed.
            bool noErrors = true;
            int deckNum = 1;
            int numStratas = 0;
            int numRegular = 0;
            int lastStrata = -1;

            //Lots of ifs but doesnt care about least pass on first detection
            //this is primarily useful for corrupt data or esoteric software bugs
            foreach (HoleLoadingDeck deck in _Decks)
            {
                if (deck.Loading != this)
                {
                    messages.Add(string.Format("Loading for {0} has invalid deck link {1}", id, deckNum));
                    noErrors = false;
                }
                if (deck.Explosive == null)
                {
                    messages.Add(string.Format("Loading for {0} has null explosive in deck {1}", id, deckNum));
                    noErrors = false;
                }
                if (deck.Weight < 0)
                {
                    messages.Add(string.Format("Loading for {0} has invalid explosive weight in deck {1}", id, deckNum));
                    noErrors = false;
                }
                if (deck.Length < 0)
                {
                    messages.Add(string.Format("Loading for {0} has invalid deck length in deck {1}", id, deckNum));
                    noErrors = false;
                }
                if (deck.NItems < 0)
                {
                    messages.Add(string.Format("Loading for {0} has invalid Nitems in deck {1}", id, deckNum));
                    noErrors = false;
                }
                if (deck.Tolerance < 0)
                {
                    messages.Add(string.Format("Loading for {0} has invalid tolerance in deck {1}", id, deckNum));
                    noErrors = false;
                }
                if (deck.LoadingFactor < CDDefinitions.MIN_LOADING_FACTOR && deck.LoadingFactor > CDDefinitions.MAX_LOADING_FACTOR)
                {
                    messages.Add(string.Format("Loading for {0} has invalid loading factor in deck {1}", id, deckNum));
                    noErrors = false;
                }
                if (deck.Diameter < CDDefinitions.MIN_DIAMETER && deck.Diameter > CDDefinitions.MAX_DIAMETER)
                {
                    messages.Add(string.Format("Loading for {0} has invalid diameter in deck {1}", id, deckNum));
                    noErrors = false;
                }
                if (deck.TargetPF < 0)
                {
                    messages.Add(string.Format("Loading for {0} has invalid target PF in deck {1}", id, deckNum));
                    noErrors = false;
                }
                if (deck.DeckStart < 0 && deck.DeckStart > _Length)
                {
                    messages.Add(string.Format("Loading for {0} has invalid deck start in deck {1}", id, deckNum));
                    noErrors = false;
                }
                if (deck.DeckEnd < deck.DeckStart && deck.DeckEnd > Length)
                {
                    messages.Add(string.Format("Loading for {0} has invalid deck end in deck {1}", id, deckNum));
                    noErrors = false;
                }
                if (deck.DeckInx < 0 && deck.DeckInx >= _Decks.Count)
                {
                    messages.Add(string.Format("Loading for {0} has invalid deck index in deck {1}", id, deckNum));
                    noErrors = false;
                }
                if (deck.Strata < 0 && deck.Strata > CDDefinitions.MAX_STRATA)
                {
                    messages.Add(string.Format("Loading for {0} has invalid strata id in deck {1}", id, deckNum));
                    noErrors = false;
                }
                // In Design loadings, the first strata must carry the first intercept number, and
                // each later one must be higher than the one before.
                if (deck.Strata > 0)
                {
                    if (lastStrata == -1 && deck.Strata != _FirstIntercept && _LoadingType == HoleLoadingType.Design)
                    {
                        messages.Add(string.Format("Loading for {0} has invalid first strata id in deck {1}", id, deckNum));
                        noErrors = false;
                    }

                    if (lastStrata > 0 && deck.Strata <= lastStrata)
                    {
                        messages.Add(string.Format("Loading for {0} has invalid strata order in deck {1}", id, deckNum));
                        noErrors = false;
                    }

                    lastStrata = deck.Strata;
                }
                deckNum++;
                if (deck.Variable)
                {
                    numRegular++;
                }
                if (deck.Strata > 0)
                {
                    numStratas++;
                }
            }

            // Actual loadings must have no variable and no strata decks; other loadings need one
            // more variable deck than strata decks, one per segment.
            if (_LoadingType == HoleLoadingType.Actual)
            {
                if (numRegular + numStratas != 0)
                {
                    messages.Add(string.Format("Loading for {0} has invalid num strata and variable decks for actual loading", id));
                    noErrors = false;
                }
            }
            else if (numRegular != numStratas + 1)
            {
                messages.Add(string.Format("Loading for {0} has invalid num strata and variable decks for loading", id));
                noErrors = false;
            }

            int point = 0;
            foreach (InitiationPoint pt in _InitPoints)
            {
                if (pt.Loading != this)
                {
                    messages.Add(string.Format("Loading for {0} has invalid deck link {1}", id, point));
                    noErrors = false;
                }
                if (pt.Selector == null)
                {
                    messages.Add(string.Format("Loading for {0} has null selector in init point {1}", id, point));
                    noErrors = false;
                }
                if (pt.DLineExt != null && pt.DLineExt.InitiationPt != pt)
                {
                    messages.Add(string.Format("Loading for {0} has invalid extension link in init point {1}", id, point));
                    noErrors = false;
                }
                // A point depth may go up to 1 cm past the hole length.
                if (pt.Depth < 0 || pt.Depth >= Length + 0.01)
                {
                    messages.Add(string.Format("Loading for {0} has invalid depth in init point {1}", id, point));
                    noErrors = false;
                }
                if (pt.ProgramTime != ISResource.EBS_UNDEF_TIME && pt.ProgramTime < 0)
                {
                    messages.Add(string.Format("Loading for {0} has invalid program time in init point {1}", id, point));
                    noErrors = false;
                }
                if (pt.Horizon < 0 || pt.Horizon > CDDefinitions.MAX_HORIZONS)
                {
                    messages.Add(string.Format("Loading for {0} has invalid horizon in init point {1}", id, point));
                    noErrors = false;
                }
                if (pt.Selector != null && pt.ISLengthInx > pt.Selector.Resources.Count - 1)
                {
                    messages.Add(string.Format("Loading for {0} has invalid IS length index in init point {1}", id, point));
                    noErrors = false;
                }
                if (pt.PrimerCount < 0 || pt.PrimerCount > CDDefinitions.MAX_PRIMERS)
                {
                    messages.Add(string.Format("Loading for {0} has invalid num primers in init point {1}", id, point));
                    noErrors = false;
                }
                if (pt.DeckInx < 0 && pt.DeckInx >= _Decks.Count)
                {
                    messages.Add(string.Format("Loading for {0} has invalid deck index in init point {1}", id, point));
                    noErrors = false;
                }
                if (pt.DesignOffset < CDDefinitions.MIN_DESIGN_OFFSET && pt.DesignOffset >= CDDefinitions.MAX_DESIGN_OFFSET)
                {
                    messages.Add(string.Format("Loading for {0} has invalid design offset in init point {1}", id, point));
                    noErrors = false;
                }
            }
            if (_LoadingFactor < CDDefinitions.MIN_LOADING_FACTOR || _LoadingFactor > CDDefinitions.MAX_LOADING_FACTOR)
            {
                messages.Add(string.Format("Loading for {0} has invalid loading factor {1}", id, _LoadingFactor));
                noErrors = false;
            }
            if (_Diameter < CDDefinitions.MIN_DIAMETER || _Diameter > CDDefinitions.MAX_DIAMETER)
            {
                messages.Add(string.Format("Loading for {0} has invalid diameter {1}", id, _Diameter));
                noErrors = false;
            }
            if (_Grade < -CDDefinitions.MAX_HOLE_LENGTH || _Grade > CDDefinitions.MAX_HOLE_LENGTH)
            {
                messages.Add(string.Format("Loading for {0} has invalid grade {1}", id, _Grade));
                noErrors = false;
            }
            if (_Length < 0 || _Length > CDDefinitions.MAX_HOLE_LENGTH)
            {
                messages.Add(string.Format("Loading for {0} has invalid length {1}", id, _Length));
                noErrors = false;
            }
            if (_FirstIntercept < 1 || _FirstIntercept > CDDefinitions.MAX_INTERCEPTS)
            {
                messages.Add(string.Format("Loading for {0} has invalid first intercept {1}", id, _FirstIntercept));
                noErrors = false;
            }
            if (_LoadingType == HoleLoadingType.Design)
            {
                // Design loadings need one table per segment, each sized to its segment's deck
                // count.
                int segCount = GetSegmentCount();
                if (segCount != _LoadingTables.Count)
                {
                    messages.Add(string.Format("Loading for {0} has invalid num of loading tables {1}", id, _LoadingTables.Count));
                    noErrors = false;
                }
                else
                {
                    int segInx = 0;

                    foreach (HoleLoadingTable table in _LoadingTables)
                    {
                        int top, bottom, varInx;
                        GetSegment(segInx, out top, out bottom, out varInx);
                        if (table.NumDecks != bottom - top + 1)
                        {
                            messages.Add(string.Format("Loading for {0} has invalid num decks in loading table {1}", id, segInx));
                            noErrors = false;
                        }
                        segInx++;
                    }
                }
            }
            return noErrors;
        }

        public void SwapProducts(string fromGRID, BaseResource toResource, RMISSelector selector)
        {
            // Decks are swapped only when toResource is an explosive, matched by the deck's
            // explosive GRID.
            ExplResource explosive = toResource as ExplResource;

            if (explosive != null)
            {
                foreach (HoleLoadingDeck deck in Decks)
                {
                    if (deck.ExplosiveGRID == fromGRID)
                    {                        
                            deck.Explosive = explosive;
                    }
                }
            }

            // Selectors are matched by XRID and primers and Drx by GRID, and each swap marks the
            // design changed.
            foreach (InitiationPoint pt in InitPoints)
            {
                if (pt.Selector.XRID == fromGRID)
                {
                    pt.Selector = selector;
                    DesignHasChanged();
                }

                if (pt.Primer?.GetGRID() == fromGRID)
                {
                    pt.Primer = explosive;
                    DesignHasChanged();
                }

                if (pt.Drx?.GetGRID() == fromGRID)
                {
                    pt.Drx = toResource as ISResource;
                    DesignHasChanged();
                }
            }
        }
        #endregion
        
        #region ICloneable Members

        public object Clone()
        {
            // MemberwiseClone copies the field values, including the cord tracing reference, the
            // DesignID and the version.
            HoleLoading lObj = (HoleLoading)MemberwiseClone();

            // Decks, points and tables are deep-cloned, and their back-references are pointed at
            // the copy, so edits to the copy do not reach this loading.
            lObj._Decks = CalnozaUtils.DeepCloneList<HoleLoadingDeck>(_Decks);

            foreach (HoleLoadingDeck deck in lObj._Decks)
            {
                deck.Loading = lObj;
            }

            lObj._InitPoints = CalnozaUtils.DeepCloneList<InitiationPoint>(_InitPoints);

            foreach (InitiationPoint point in lObj._InitPoints)
            {
                point.Loading = lObj;
            }

            lObj._LoadingTables = CalnozaUtils.DeepCloneList<HoleLoadingTable>(_LoadingTables);

            return lObj;
        }
        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            // No schema is provided; reading and writing are done by ReadXml and WriteXml.
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // The `as` cast gives null for any reader that is not the library's extended reader,
            // so only that reader works.
            XmlExtendedReader rdr = reader as XmlExtendedReader;

            _LoadingFactor = rdr.ReadDouble("LoadF");
            _Diameter = rdr.ReadDouble("Dia");
            _Grade = rdr.ReadDouble("Grade");
            _Length = rdr.ReadDouble("Leng");
            _FirstIntercept = rdr.ReadInt("FirstInc");
            _LoadingType = (HoleLoadingType)rdr.ReadEnum("Type", typeof(HoleLoadingType));
            _TemplateName = rdr.ReadString("Template");
            _CollarTieUp = (CollarTieMethod)rdr.ReadEnum("TieUp", typeof(CollarTieMethod));
            _UseUplines = rdr.ReadBool("Upline");
            rdr.ReadList("Tables", _LoadingTables);
            rdr.ReadList("Decks", _Decks);
            rdr.ReadList("InitPts", _InitPoints);
            _CordTracing = (ISResource)rdr.ReadObjectValue("CordTracing");
            // The cord tracing resource read from the file gets a reference added.
            BaseResource.AddRef(_CordTracing);
            _DippedLength = rdr.ReadNullableDouble("DipLength");
            // Fields from older files fall back to defaults: the angle keeps its current value,
            // ManualEdit false, Version 1 and DesignTime MinValue.
            _Angle = rdr.ReadDouble("Angle", _Angle);
            _ManualEdit = rdr.ReadBool("ManualEdit", false);
            _Version = rdr.ReadInt("Version", 1); 
            DesignID = rdr.ReadGuid("DesignID");
            // The DesignTime setter also sets the last-updated time, so a freshly read loading has
            // no pending change.
            DesignTime = rdr.ReadDateTime("DesignTime", DateTime.MinValue);


            // Fixes up variable and strata flags that the file may leave inconsistent, without
            // raising the version.
            VerifyDecking();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Same cast as ReadXml; items are written under the names ReadXml expects.
            XmlExtendedWriter wtr = writer as XmlExtendedWriter;
            wtr.WriteValue("LoadF", _LoadingFactor);
            wtr.WriteValue("Dia", _Diameter);
            wtr.WriteValue("Grade", _Grade);
            wtr.WriteValue("Leng", _Length);
            wtr.WriteValue("FirstInc", _FirstIntercept);
            wtr.WriteValue("Type", _LoadingType);
            wtr.WriteValue("Template", _TemplateName);
            wtr.WriteValue("TieUp", _CollarTieUp);
            wtr.WriteValue("Upline", _UseUplines);
            wtr.WriteList("Tables", _LoadingTables);
            wtr.WriteList("Decks", _Decks);
            wtr.WriteList("InitPts", _InitPoints);
            wtr.WriteObjectRef("CordTracing", _CordTracing);
            wtr.WriteValue("DipLength", _DippedLength);
            wtr.WriteValue("Angle", _Angle);
            wtr.WriteValue("ManualEdit", _ManualEdit);
            // Writing DesignVersion rather than _Version folds any pending design change into the
            // saved number.
            wtr.WriteValue("Version", DesignVersion);
            wtr.WriteValue("DesignID", DesignID);
            wtr.WriteValue("DesignTime", DesignTime);
        }
        #endregion

        public int CompareTo(object obj)
        {
            // Any attempt to sort HoleLoading objects through IComparable throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// given a explosive deck index, it will return the change index. 
        /// if it is negative, or greater than the number of charges
        /// then it will return -1, else its value will be returned. 
        /// </summary>
        /// <param name="explDeckIndex"></param>
        /// <returns></returns>
        public int SpIndexExplDeck(int explDeckIndex)
        {
            // Deck index of the given explosive deck, counted from the toe, or -1 when there is
            // none.
            return GetExplosiveDeck(explDeckIndex)?.DeckInx ?? -1;
        }

        /// <summary>
        /// same as SpIndex but reversed. The BML order is from the collar down, while the
        /// SP values are from the toe up
        /// </summary>
        /// <param name="explDeckIndex"></param>
        /// <returns></returns>
        public int BmlIndexExplDeck(int explDeckIndex)
        {
            //we need -1 so we dont trigger - 1 == NumDecks within
            //BmlSelectorHelper (this is returned index is used there)
            int num = SpIndexExplDeck(explDeckIndex);
            if (num != -1)
            {
                // With 5 decks, index 3 maps to 5 - 3 = 2.
                return NumDecks - num;
            }
            else
                return num;
        }

        /// <summary>
        /// gets the charge number for this deck. 
        /// returns -1 if its an invalid chg number
        /// </summary>
        /// <returns></returns>
        public int GetChargeNumber(int deckInx)
        {
            //exit out
            if (_Decks[deckInx].IsNonExplosive)
                return -1;

            //reverse loop
            int chrgnum = 0;
            // Counting explosive decks from the toe, the one at the toe is charge 1; non-explosive
            // decks return -1.
            for (int n = _Decks.Count - 1; n >= 0; --n)
            {
                //skip if its non explosive
                if (!_Decks[n].IsNonExplosive)
                {
                    chrgnum++;
                    if (deckInx == n)
                    {
                        return chrgnum;
                    }
                }
            }

            //return 
            return -1;
        }

        private void SetCordTracing(ISResource cord)
        {
            // The template name is cleared only when the cord actually changes.
            if (_CordTracing != cord)
            {
                ClearTemplate();
            }
            _CordTracing = cord;
        }

        internal HoleLoadingDeck GetDeckAtDepth(double depth)
        {
            // A depth exactly on a boundary belongs to the upper deck; a negative depth, or one
            // past the toe, gives null.
            if (depth < 0)
            {
                return null;
            }

            foreach (HoleLoadingDeck deck in Decks)
            {
                if (depth <= deck.DeckEnd)
                {
                    return deck;
                }
            }
            return null;
        }

        public HoleLoadingDeck GetNearestDeckAtDepth(double depth)
        {
            // Unlike GetDeckAtDepth, out-of-range depths clamp to the collar deck or the toe deck.
            if (depth < 0)
                return Decks[0];
            foreach (HoleLoadingDeck deck in Decks)
            {
                if (depth <= deck.DeckEnd)
                {
                    return deck;
                }
            }
            return Decks[Decks.Count - 1]; //last deck
        }

        public void UpdatePositions(bool bmlMode = false)
        {
            // Starts, ends and indexes are rebuilt from the lengths, working down from the collar
            // at depth 0.
            double lastPos = 0.0;

            int deckInx = 0;
            foreach (HoleLoadingDeck tmpDeck in _Decks)
            {
                tmpDeck.DeckStart = lastPos;
                tmpDeck.DeckEnd = lastPos + tmpDeck.Length;
                tmpDeck.DeckInx = deckInx;
                lastPos = tmpDeck.DeckEnd;
                deckInx++;
            }
            //must be aligned for table interpolation
            if (LoadingType == HoleLoadingType.Design || LoadingType == HoleLoadingType.Actual)
            {
                _Length = lastPos;
            }

            // Points are placed after the decks, since they are positioned relative to the updated
            // decks.
            foreach (InitiationPoint initPt in _InitPoints)
            {
                initPt.UpdatePosition();
            }

            // BML mode refreshes positions without marking a design change.
            if(!bmlMode)
                DesignHasChanged();
        }

        private void SetLength(double length)
        {
            // Negative lengths beyond the tolerance are ignored.
            if (length < -CDDefinitions.SMALL_DIFF)
            {
                return; //exception
            }

            // An empty hole's single air deck is set directly; the balancing below still runs
            // after it.
            if (IsEmpty)
            {
                _Decks[0].Length = length;
            }

            // Actual loadings put the whole change into deck 0.
            if (_LoadingType == HoleLoadingType.Actual)
            {
                double dl = length - Length;
                Decks[0]._Length = Decks[0].Length + dl;
            }
            else if (NumDecks > 0)
            {
                double dl = length - Length;
                // To shorten the hole, MakeSlack first deletes decks until the bottom segment's
                // variable deck has enough length to give up.
                if (dl < 0)
                {
                    MakeSlack(Decks[NumDecks - 1], -dl);
                }
                // The bottom segment's variable deck takes the change; taking 2 m off a 20 m hole
                // shrinks a 5 m variable deck to 3 m.
                HoleLoadingDeck var = GetVaryingFromIndex(NumDecks - 1);
                var._Length = var.Length + dl;
                var.UpdateDeckWeightNitems();
            }
            _Length = length;

            UpdatePositions();
            DesignHasChanged();
        }

        /// <summary>
        /// Same as SetLength, but decks are zeroed rather than deleted, so AssignTemplate keeps the
        /// template's deck structure.
        /// </summary>
        private void SetLengthNoDelete(double length)
        {
            if (length < -CDDefinitions.SMALL_DIFF)
            {
                return; //exception
            }

            // Here the empty air deck is set directly only for Actual loadings, and only
            // non-Actual loadings balance against a variable deck.
            if (IsEmpty && _LoadingType == HoleLoadingType.Actual)
            {
                _Decks[0].Length = length;
            }

            if (NumDecks > 0 && _LoadingType != HoleLoadingType.Actual)
            {
                double dl = length - Length;
                if (dl < 0)
                {
                    MakeSlackNoDelete(Decks[NumDecks - 1], -dl);
                }
                HoleLoadingDeck var = GetVaryingFromIndex(NumDecks - 1);
                var._Length = var.Length + dl;
                var.UpdateDeckWeightNitems();
            }
            _Length = length;
            UpdatePositions();
            DesignHasChanged();
        }

        private double GetSlack(HoleLoadingDeck deck)
        {
            // Slack is the length of the variable deck in the deck's segment.
            return GetVaryingFromIndex(deck.DeckInx).Length;
        }

        private void MakeSlack(HoleLoadingDeck deck, double alen)
        {
            // The shortening is capped at the hole length; nothing happens when the variable deck
            // already exceeds it by SMALL_DIFF.
            if (NumDecks == 0)
            {
                return;
            }

            double len = alen;

            if (len > Length)
            {
                len = Length;
            }

            if (GetSlack(deck) - CDDefinitions.SMALL_DIFF > len)
            {
                return;
            }

            HoleLoadingDeck lVarDeck = GetVaryingFromIndex(deck.DeckInx);

            // Each deletion passes length to the next variable deck, and the loop stops once that
            // deck is long enough or one deck remains.
            while (NumDecks > 1)
            {
                lVarDeck = DeleteDeck(lVarDeck);
                // Test done by checking variable deck above deleted deck, not sure why its handled differently
                if (GetSlack(lVarDeck) - CDDefinitions.SMALL_DIFF > len)
                {
                    break;
                }
            }
        }
        
        private void MakeSlackNoDelete(HoleLoadingDeck deck, double alen)
        {
            if (NumDecks == 0)
            {
                return;
            }

            // The shortening is capped at the length of the deck's own segment.
            double len = alen;
            int topSegInx = GetSegment(deck.DeckInx);
            int tckn, tckb, tckv;
            GetSegment(topSegInx, out tckn, out tckb, out tckv);
            double topSeglen = GetSegmentLength(topSegInx);

            if (len > topSeglen)
            {
                len = topSeglen;
            }

            if (GetSlack(deck) - CDDefinitions.SMALL_DIFF > len)
            {
                return;
            }

            HoleLoadingDeck lVarDeck = GetVaryingFromIndex(deck.DeckInx);

            // Zeroes variable decks one after another, stopping when the slack is enough or only
            // one non-zero deck remains in the segment.
            while (NumNonZeroDecks(tckn, tckb) > 0)
            {
                lVarDeck = ZeroDeck(lVarDeck);
                // Test done by checking variable deck above deleted deck, not sure why its handled differently
                if (GetSlack(lVarDeck) - CDDefinitions.SMALL_DIFF > len || NumNonZeroDecks(tckn, tckb) == 1)
                {
                    break;
                }
            }
        }

        private int NumNonZeroDecks(int itop, int ibot)
        {
            int counter = 0;
            for (int i = itop; i <= ibot; i++)
            {
                // Uses an exact test against zero, which matches the exact 0 that ZeroDeck writes.
                if (_Decks[i].Length != 0) counter++;
            }
            return counter;
        }

        private void SetGrade(double grade)
        {
            // Points placed relative to grade are re-placed, and the design is marked changed only
            // when at least one such point exists.
            _Grade = grade;
            foreach (InitiationPoint initPt in _InitPoints)
            {
                if (initPt.Position == InitPointPosition.Grade)
                {
                    initPt.UpdatePosition();
                    DesignHasChanged();
                }
            }
        }

        private void SetCollarTieUp(CollarTieMethod method)
        {
            // The template name is cleared only on a real change.
            if (_CollarTieUp != method)
            {
                ClearTemplate();
            }
            _CollarTieUp = method;
        }

        private void SetDiameter(double diameter)
        {
            // The new diameter is pushed into every deck.
            _Diameter = diameter;
            DeckVolumeUpdate();
            DesignHasChanged();
        }

        private void SetAngle(double angle)
        {
            // Deck weights and item counts are recomputed for the new angle.
            _Angle = angle;
            DeckAngleUpdate();
            DesignHasChanged();
        }

        private void SetLoadingFactor(double loadingFactor)
        {
            // Every deck is overwritten with the hole's factor, including decks that had their
            // own.
            _LoadingFactor = loadingFactor;
            foreach (HoleLoadingDeck deck in _Decks)
            {
                deck.LoadingFactor = _LoadingFactor;
            }
        }

        private void SetFirstIntercept(int value)
        {
            // Strata numbers follow the new first intercept.
            _FirstIntercept = value;
            RenumberStrata();
        }

        private void DeckVolumeUpdate()
        {
            foreach (HoleLoadingDeck deck in _Decks)
            {
                deck.Diameter = _Diameter;
                // The self-assignment sends each deck's loading factor back through its setter
                // after the diameter changes; the value itself stays the same.
                deck.LoadingFactor = deck.LoadingFactor;
            }
        }

        private void DeckAngleUpdate()
        {
            foreach (HoleLoadingDeck deck in _Decks)
            {
                deck.UpdateDeckWeightNitems();
            }
        }

        private double GetSegmentLength(int iseg)
        {
            int top, bottom, varInx;
            // Total length of every deck in the segment.
            double len = 0.0;
            GetSegment(iseg, out top, out bottom, out varInx);
            for (int deckInx = top; deckInx <= bottom; deckInx++)
            {
                len += Decks[deckInx].Length;
            }
            return len;
        }

        private double GetSegmentLength(int iseg, int nDecks)
        {
            int top, bottom, varInx;
            double len = 0.0;
            GetSegment(iseg, out top, out bottom, out varInx);
            // Length of only the first nDecks decks in the segment.
            for (int deckInx = top; deckInx < top + nDecks; deckInx++)
            {
                len += Decks[deckInx].Length;
            }
            return len;
        }

        /// <summary>
        /// Gets the collar (top), toe (bottom), and varying deck indxs for the kth segment
        /// </summary>
        /// <param name="iseg"></param>
        /// <param name="itop"></param>
        /// <param name="ibottom"></param>
        /// <param name="ivar"></param>
        private void GetSegment(int iseg, out int itop, out int ibottom, out int ivar)
        {
            // A segment number past the end throws.
            if (iseg > SegmentCount - 1)
            {
                throw new InternalError("HoleLoading.GetSegment The segment doesnt exist");
            }

            // Walks segment by segment from deck 0, each step starting at the deck after the
            // previous segment's bottom.
            int i = 0;
            int j = 0;
            GetSegmentFromIndex(i, out itop, out ibottom, out ivar);

            while (j < iseg)
            {
                i = ibottom + 1;
                j++;
                GetSegmentFromIndex(i, out itop, out ibottom, out ivar);
            }
        }

        public int GetSegment(int ideck)
        {
            // Counts strata decks from index 1 to ideck; with strata on decks 3 and 6, deck 4 is
            // in segment 1 and deck 6 in segment 2.
            int segInx = 0;
            for (int i = 1; i <= ideck; i++)
            {
                if (Decks[i].Strata != 0)
                {
                    segInx++;
                }
            }
            return segInx;
        }

        /// <summary>
        /// Gets the collar (top), toe (bottom), and varying deck indxs for the segment where deckInx appears
        /// </summary>
        /// <param name="ideck"></param>
        /// <param name="itop"></param>
        /// <param name="ibottom"></param>
        /// <param name="ivar"></param>
        private void GetSegmentFromIndex(int ideck, out int itop, out int ibottom, out int ivar)
        {
            // An index outside the deck list throws.
            if (ideck < 0 || ideck > NumDecks - 1)
            {
                throw new ArgumentException("Invalid deck index in GetSegmentByIndex()");
            }

            // The top is the nearest deck at or above ideck that is strata-tagged, or deck 0.
            itop = ideck;
            while (itop > 0 && Decks[itop].Strata == 0)
            {
                itop = itop - 1;
            }

            // The bottom is the deck just above the next strata deck, or the toe; with strata on
            // decks 3 and 6 of 8, deck 4 lies in 3..5.
            ibottom = ideck;
            while (ibottom < NumDecks - 1 && Decks[ibottom + 1].Strata == 0)
            {
                ibottom = ibottom + 1;
            }

            // ivar ends as the lowest variable deck in the range.
            ivar = -1;
            for (int deckInx = itop; deckInx <= ibottom; deckInx++)
            {
                if (Decks[deckInx].Variable)
                {
                    ivar = deckInx;
                }
            }

            // Outside Actual loadings, a segment without a variable deck is an internal error.
            if (ivar == -1 && _LoadingType != HoleLoadingType.Actual)
            {
                throw new InternalError("Variable deck missing from segment");
            }
        }

        private HoleLoadingDeck GetVaryingFromIndex(int ideck)
        {
            if (ideck < 0 || ideck > NumDecks - 1)
            {
                throw new ArgumentException("Invalid deck index in GetVaryingByIndex");
            }
            int ibottom, ivar;
            int itop;

            // ibottom receives the segment top and itop its bottom, so the loop runs from the
            // collar and returns the highest variable deck, whereas GetSegmentFromIndex reports
            // the lowest.
            GetSegmentFromIndex(ideck, out ibottom, out itop, out ivar);

            for (int deckInx = ibottom; deckInx <= itop; deckInx++)
            {
                if (Decks[deckInx].Variable)
                {
                    return Decks[deckInx];
                }
            }

            // Only Actual loadings may return null here.
            if (_LoadingType != HoleLoadingType.Actual)
            {
                throw new InternalError("Variable deck missing from segment");
            }
            return null;
        }

        private void AddLoadingTable(int iseg)
        {
            // Pads with empty tables up to iseg, then inserts one there; with 1 table and iseg 3
            // the list grows to 4.
            while (_LoadingTables.Count < iseg)
            {
                _LoadingTables.Add(new HoleLoadingTable());
            }
            _LoadingTables.Insert(iseg, new HoleLoadingTable());
        }

        private void DeleteLoadingTable(int itable)
        {
            // Indexes out of range are ignored.
            if (itable > -1 && itable < _LoadingTables.Count)
            {
                _LoadingTables.RemoveAt(itable);
            }
        }

        private void RenumberStrata()
        {
            // Only Design loadings renumber; other types keep the numbers they have.
            if (_LoadingType != HoleLoadingType.Design)
            {
                return;
            }

            int strataCnt = _FirstIntercept;

            if (NumDecks > 0)
            {
                // Deck 0 can never be strata, and the remaining strata decks are numbered upward
                // from the first intercept, so tags on decks 3 and 7 with first intercept 2 become
                // 2 and 3.
                Decks[0].Strata = 0;
                foreach (HoleLoadingDeck deck in Decks)
                {
                    if (deck.Strata != 0)
                    {
                        deck.Strata = strataCnt;
                        strataCnt++;
                    }
                }
            }
        }

        public void CheckTableDecks()
        {
            // Tables are added or trimmed until there is one per segment: strata count plus 1.
            while (_LoadingTables.Count < (GetStrataCount() + 1))
            {
                _LoadingTables.Add(new HoleLoadingTable());
            }

            while (_LoadingTables.Count > (GetStrataCount() + 1))
            {
                _LoadingTables.RemoveAt(_LoadingTables.Count - 1);
            }

            int top, bottom, varInx;

            // Each table is told the deck count of its segment, in segment order.
            int deckInx = 0;
            int i = 0;
            while (deckInx < Decks.Count)
            {
                GetSegmentFromIndex(deckInx, out top, out bottom, out varInx);

                int ndecks = bottom - top + 1;

                _LoadingTables[i].SetNDecks(ndecks);
                deckInx = bottom + 1;
                i++;
            }
        }

        #region IUndoDataObject Members

        public IList Collection
        {
            get
            {
                // No child collection is exposed to the undo system.
                return null;
            }
        }

        /// <summary>
        /// Copies object fields
        /// </summary>
        /// <param name="anObj"></param>
        /// <param name="assignType"></param>
        public void AssignData(object anObj, AssignDataType assignType)
        {
            // Assumes already cloned

            HoleLoading aobj = anObj as HoleLoading;

            // Anything other than a HoleLoading throws.
            if (aobj == null)
            {
                throw new ArgumentException("Attempted AssignData from non HoleLoading object");
            }
            _LoadingFactor = aobj._LoadingFactor;
            _Diameter = aobj._Diameter;
            _Angle = aobj._Angle;
            _Grade = aobj._Grade;
            _Length = aobj._Length;
            _FirstIntercept = aobj._FirstIntercept;
            _LoadingType = aobj._LoadingType;
            _TemplateName = aobj._TemplateName;
            _CollarTieUp = aobj._CollarTieUp;
            _UseUplines = aobj._UseUplines;
            // The cord tracing is shared with the source, not cloned.
            _CordTracing = aobj._CordTracing;
            _DippedLength = aobj._DippedLength;
            _ManualEdit = aobj._ManualEdit;
            DesignID = aobj.DesignID;

            // If the source had a pending design change, the copy takes the last-updated time and
            // version + 1, folding that change into the copy's version.
            if (aobj.DesignTime > aobj._DesignVersionLastUpdated)
            {
                DesignTime = aobj._DesignVersionLastUpdated;
                _Version = aobj._Version + 1;
            }
            else
            {
                DesignTime = aobj.DesignTime;
                _Version = aobj._Version;
            }


            // Decks, points and tables are deep-cloned from the source, and their back-references
            // point at this loading.
            _Decks = CalnozaUtils.DeepCloneList<HoleLoadingDeck>(aobj._Decks);

            foreach (HoleLoadingDeck deck in _Decks)
            {
                deck.Loading = this;
            }

            _InitPoints = CalnozaUtils.DeepCloneList<InitiationPoint>(aobj._InitPoints);
            foreach (InitiationPoint point in _InitPoints)
            {
                point.Loading = this;

                // For a copy, each point's extension is re-linked to the cloned point.
                if (assignType == AssignDataType.Copy && point.DLineExt != null)
                {
                    point.DLineExt.InitiationPt = point;
                }
            }

            _LoadingTables = CalnozaUtils.DeepCloneList<HoleLoadingTable>(aobj._LoadingTables);
        }

        public void Link()
        {
        }

        public void Unlink()
        {
        }

        public void MarkEdit()
        {
        }

        public void Invalidate(UndoOperation.UndoOperationType utype)
        {
        }

        /// <summary>
        /// Each undo step counts as a single unit.
        /// </summary>
        public int UndoSize()
        {
            return 1;
        }
        #endregion


        //ItemCount functions are a bit of a hack
        //Defaults are no longer correct due to setting being declared
        public static double ItemCount(double itemCount)
        {
            // Uses the rounding mode from the blast context's design settings.
            return ItemCount(itemCount,
                BlastContext.Context.BaseDesignData.ItemCountRounding);
        }

        public static double ItemCount(double itemCount, ItemCountRounding rounding)
        {
            switch (rounding)
            {
                case ItemCountRounding.Truncate:
                    // Adding 0.05 before truncating lets near-whole counts round up: 2.96 gives 3
                    // and 2.94 gives 2.
                    return Math.Truncate(itemCount + 0.05);

                case ItemCountRounding.RoundNearest:
                    // Math.Round defaults to rounding halves to even, so 2.5 gives 2 and 3.5 gives
                    // 4.
                    return Math.Round(itemCount);

                case ItemCountRounding.RoundToHalf:
                    // Rounds to the nearest half: 2.3 → round(4.6) / 2 = 2.5, and 2.2 → round(4.4)
                    // / 2 = 2.
                    return (Math.Round(itemCount * 2)) / 2;

                // Any other mode returns the count unchanged.
                default:
                    return itemCount;
            }
        }

        public static string ItemCountFormat()
        {
            return ItemCountFormat(BlastContext.Context.BaseDesignData.ItemCountRounding);
        }

        public static string ItemCountFormat(ItemCountRounding rounding)
        {
            switch (rounding)
            {
                case ItemCountRounding.Truncate:
                    return "{0:f0}";

                case ItemCountRounding.RoundNearest:
                    return "{0:f0}";

                case ItemCountRounding.RoundToHalf:
                    // Only half-step rounding shows one decimal place.
                    return "{0:f1}";

                default:
                    return "{0:f0}";
            }
        }

        public static string ItemCountString(double itemCount)
        {
            // Formats with the current context's rounding mode.
            return string.Format(ItemCountFormat(), itemCount);
        }

        /// <summary>
        /// One run of a deck in which the rule profile stays in a single band, used by
        /// ApplyMWDRules.
        /// </summary>
        private class DeckSection
        {
            /// <summary>
            /// Start and end are offsets in metres from the deck's start.
            /// </summary>
            public double startpos { get; set; }
            public double endpos { get; set; }
            /// <summary>
            /// range is the band number from GetSection.
            /// </summary>
            public int range { get; set; }

            public override string ToString()
            {
                return string.Format("Section {0:f1} to {1:f1} value {2}", startpos, endpos, range);
            }
        }
    }
}
