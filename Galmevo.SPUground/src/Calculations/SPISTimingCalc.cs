/*
 * Calculates firing times for the nodes of a blast by walking its tie graph, builds the detonator
 * records each logger uploads, numbers holes and charges in firing order, and reports layout
 * problems as messages. DoCalculation drives a fixed order: it resets node times and runs
 * HarnessSetup from each SPUGIkonLeadin to orient connector ties and mark harness origins. It then
 * runs HarnessTraverse for each logger leadin to fill logger DetData and counts, resets times
 * again, and runs TraverseTies from each EBS tie that has a programmed delay. The three walks
 * share one node stack and the nodes' MeanTime, OriginNode and ProcessedFlag, so each walk depends
 * on the state left by the steps before it. Problems are gathered in boolean flag fields plus the
 * ID of the last offending item, and turned into messages at the end.
 */
using Calnoza.Utils;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Classes;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;
using C5;
using CD = Galmevo.CommonDesign;
using SPCClasses = Galmevo.SPUground.Classes;
using SPRClasses = Galmevo.SPReporting.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static Galmevo.SPUground.Classes.EncoderData;

namespace Galmevo.SPUground.Calculations
{
    /// <summary>
    /// Timing calculation plugged in through ICalculation. The blast arrives through Owner, and the
    /// results of a run are held in instance fields, most of which DoCalculation resets at its
    /// start.
    /// </summary>
    public class SPISTimingCalc : ICalculation
    {
        /// <summary>
        /// Blast whose nodes, ties, leadins and loggers are read and updated. It is set through
        /// Owner, so it is null until Owner is assigned.
        /// </summary>
        protected SPUGBlast _Blast;
        /// <summary>
        /// Work stack shared by TraverseTies, HarnessSetup and HarnessTraverse. Each clears it on
        /// entry, so the walks are depth-first and must not run nested.
        /// </summary>
        private Stack<BaseNode> _NodeStack = new Stack<BaseNode>();
        /// <summary>
        /// Small increment added to each relative hop so that a child fires strictly after its
        /// parent even across a zero delay. It is also used as slack when comparing times for
        /// backward ties.
        /// </summary>
        const double TIME_EPS = 0.0001;
        /// <summary>
        /// SL5-family and OrepaxTube ties longer than this set _LongTie during TraverseTies.
        /// </summary>
        const double LONG_TIE = 100.0; //Length in meters

        /// <summary>
        /// Maximum allowed EBS delay. It is set from design data in DoCalculation, then overwritten
        /// from the logger type for each harness, and compared with each hole's last EBS time.
        /// </summary>
        private double _MaxEBSTime;
        /// <summary>
        /// Limits taken from the current logger type for each harness. A value of zero or below
        /// disables the dets check and the dets-plus-missing check in DoCalculation.
        /// </summary>
        private int _MaxEBSDetsPerHarness;
        private int _MaxEBSDetsIncMissingPerHarness;
        /// <summary>
        /// Upper limit for the dets summed over one logger's harnesses, taken from the blaster
        /// model.
        /// </summary>
        private int _MaxEBSDets;
        private bool _TooManyBlastDets;
        private int _MaxDetsPerHole;
        /// <summary>
        /// When true, TraverseTies may retime through any backward tie; when false, only through
        /// bidirectional ones. It is reloaded from the defaults on each run.
        /// </summary>
        private bool _AutoFlip = true;
        private bool _LongTie;
        /// <summary>
        /// Set when a timing walk reaches a node carrying an SPUGIkonLeadin. It makes DoCalculation
        /// clear every node time at the end.
        /// </summary>
        private bool _HarnessShared;
        private bool _BadHoleID;
        /// <summary>
        /// Set when the harness walk from one leadin reaches a node that has its own
        /// SPUGIkonLeadin.
        /// </summary>
        private bool _Wirescrossed;
        /// <summary>
        /// The _Last fields keep the ID of the most recent offender for each check and are used
        /// only to fill the problem messages.
        /// </summary>
        private string _LastDuplicateID = "";
        private string _LastBadID = "";
        private string _LastBadTimeID = "";
        private string _LastFullID = "";
        private string _LastLoggerID = "";
        /// <summary>
        /// When set, nominal times are copied into MeanTime at the end of the run.
        /// </summary>
        private bool _ShowNominals;
        private bool _Branched;
        private bool _DetDelayTooLong;
        private bool _TooManyDets;
        private bool _TooManyDetsAndMissing;
        private bool _TooManyDetsPerHole;
        private bool _DuplicateHoleID;
        /// <summary>
        /// Hole IDs met on the current harness. The list is rebuilt by each HarnessTraverse call
        /// and checked for duplicates after the walk.
        /// </summary>
        private List<string> _HoleIdsOnHarness;
        public SPISTimingCalc()
        {
        }

        /// <summary>
        /// Propagates firing times outwards from startNode, keeping for each node the earliest time
        /// it can be reached. It returns at once when startNode is null or already has an earlier
        /// time, so repeated calls from several EBS ties only reprocess starts they improve. For
        /// example, a node at 50 is redone from a tie delaying 30 but skipped for one delaying 80.
        /// NominalTime and Variance follow the winning path, but only MeanTime decides which path
        /// wins.
        /// </summary>
        private void TraverseTies(BaseNode startNode, double startTime, double startVariance)
        {
            // No causes no calc (first rm & mortarboard on ctra with no ties)
            //
            if (startNode == null || startNode.MeanTime < startTime)
                return;

            // The start node gets its origin and statistics from the caller's tie, overwriting
            // anything left by earlier walks.
            startNode.OriginNode = startNode;
            startNode.MeanTime = startTime;
            startNode.NominalTime = startTime;
            startNode.Variance = startVariance;
            _NodeStack.Clear();
            _NodeStack.Push(startNode);

            BaseNode pParent = startNode;
            // ProgramTime is only filled for nodes without EBS content; nodes that contain EBS
            // keep their programmed value.
            if (!startNode.ContainsEBS())
                pParent.ProgramTime = pParent.MeanTime;
            pParent.ProcessedFlag = true;
            BaseTie pFromTie;
            double dChildTime;
            do
            {
                pParent = _NodeStack.Pop();
                // Any node popped here with an SPUGIkonLeadin, including the start node itself,
                // marks the harness as shared.
                if (pParent.Leadin != null)
                    if (pParent.Leadin is SPUGIkonLeadin)
                        _HarnessShared = true;

                foreach (BaseTie tie in pParent.ForwardTies)
                {
                    if (tie is SPTie)
                    {
                        SPTie t = tie as SPTie;
                        // Only SPTie carries a selector, so other BaseTie kinds skip these checks
                        // and are always followed.
                        if (t.Selector.ItemType == SelectorType.DigitalDetM1 || t.Selector.ItemType == SelectorType.EBSPointM)
                           continue; //Connector ties don't get programmed at points
                        else if (t.Selector.ItemType == SelectorType.SL5 || t.Selector.ItemType == SelectorType.SL5_Det || t.Selector.ItemType == SelectorType.SL5_Dr || t.Selector.ItemType == SelectorType.SL5_NonDet || t.Selector.ItemType == SelectorType.OrepaxTube)
                            if (tie.Length > LONG_TIE)
                                _LongTie = true;
                    }

                    BaseNode pChild = tie.Node2;
                    // An EBS tie carries an absolute time, so the child time ignores the parent.
                    // Other ties add the parent time, node delay, tie delay and TIME_EPS: a parent
                    // at 100 with NodeMean 0 and a 25 delay gives 125.0001.
                    if (tie.IsEBS())    //Absolute?
                        dChildTime = tie.MeanDelay();
                    else
                        dChildTime = pParent.MeanTime + pParent.NodeMean + tie.MeanDelay() + TIME_EPS;
                    // Strict comparison: an equal or later arrival leaves the child, and
                    // everything beyond it, untouched.
                    if (dChildTime < pChild.MeanTime)
                    {
                        // OriginNode records the start of the walk, not the direct parent.
                        pChild.OriginNode = startNode;
                        pChild.MeanTime = dChildTime;
                        if (!pChild.ContainsEBS())
                            pChild.ProgramTime = dChildTime;
                        if (tie.IsEBS())    //Absolute?
                        {
                            pChild.NominalTime = tie.NomDelay();
                            pChild.Variance = tie.Variance();
                        }
                        else
                        {
                            // Relative ties accumulate nominal time and variance along the path.
                            // Variances add, so three hops with tie variance 4 each give 12 plus
                            // the node variances.
                            pChild.NominalTime = pParent.NominalTime + pParent.NodeNominal + tie.NomDelay();
                            pChild.Variance = pParent.Variance + pParent.NodeVariance + tie.Variance();
                        }
                        pChild.ProcessedFlag = true;
                        _NodeStack.Push(pChild);
                    }
                }

                // Backward ties are timed as if they ran from this node to their source, which
                // lets a path reach nodes wired in the other direction.
                for (int i = pParent.BackwardTies.Count - 1; i >= 0; i--)
                {
                    pFromTie = pParent.BackwardTies[i];
                    BaseNode pSource = pFromTie.Node1;
                    // Without auto-flip, only bidirectional ties may be walked backwards.
                    if (_AutoFlip || pFromTie.IsBidirectional())
                    {
                        // EBS ties and SL5_NonDet ties are never walked backwards.
                        if (!pFromTie.IsEBS() && (pFromTie as SPTie).Selector.ItemType != SelectorType.SL5_NonDet)
                        {
                            dChildTime = pParent.MeanTime + pParent.NodeMean + pFromTie.MeanDelay() + TIME_EPS;
                            // Uses <= with TIME_EPS slack, unlike the forward check, so a source
                            // already at almost the same time is still retimed through this tie.
                            if (dChildTime <= pSource.MeanTime + TIME_EPS)
                            {
                                pSource.OriginNode = startNode;
                                pSource.MeanTime = dChildTime;
                                if (!pSource.ContainsEBS())
                                    pSource.ProgramTime = dChildTime;
                                pSource.NominalTime = pParent.NominalTime + pParent.NodeNominal + pFromTie.NomDelay();
                                pSource.Variance = pParent.Variance + pParent.NodeVariance + pFromTie.Variance();
                                pSource.ProcessedFlag = true;
                                _NodeStack.Push(pSource);
                                // Flip is applied only when the source was retimed through this
                                // tie.
                                pFromTie.Flip();
                            }
                        }
                    }
                }
            } while (_NodeStack.Count > 0);
        }

        /// <summary>
        /// Walks the connector wiring (DigitalDetM1 and EBSPointM ties) out from a leadin's node in
        /// both directions, using MeanTime as a hop count: the leadin node is 0, its neighbours 1,
        /// and theirs 2. Every node reached gets the leadin node as OriginNode, which the
        /// delay-limit check in DoCalculation reads back. The walk needs all MeanTimes set to
        /// MAX_FIRING_TIME beforehand, or nodes would look as if they were already reached.
        /// </summary>
        private void HarnessSetup(BaseNode startNode)
        {
            // No causes no calc (first rm & mortarboard on ctra with no ties)
            //
            if (startNode == null)
              return;

            _NodeStack.Clear();
            BaseNode pParent = startNode;
            pParent.OriginNode = startNode;
            // Hop counting starts at zero here, whereas TraverseTies starts from a tie's delay.
            pParent.MeanTime = 0;
            _NodeStack.Push(pParent);
            pParent.ProcessedFlag = true;
            SPTie pFromTie;
            do
            {
                pParent = _NodeStack.Pop();
                // Only SPTie ties are considered in the forward direction; other tie kinds end the
                // wiring walk.
                foreach (SPTie tie in pParent.ForwardTies.OfType<SPTie>())
                {
                    if (tie.Selector.ItemType == SelectorType.DigitalDetM1 || tie.Selector.ItemType == SelectorType.EBSPointM)
                    {
                        BaseNode pChild = tie.Node2;
                        double dChildTime = pParent.MeanTime + 1;
                        // A node already at the same or a smaller hop count, from this leadin or
                        // another, keeps its count and origin.
                        if (dChildTime < pChild.MeanTime)
                        {
                            pChild.OriginNode = startNode;
                            pChild.MeanTime = dChildTime;
                            pChild.ProcessedFlag = true;
                            _NodeStack.Push(pChild);
                            // Reaching a node that has its own SPUGIkonLeadin marks the wires as
                            // crossed.
                            if (pChild.Leadin != null)
                                if (pChild.Leadin is SPUGIkonLeadin)
                                    _Wirescrossed = true;
                        }
                    }
                }

                // As in TraverseTies, this loop runs backwards because Flip may change BackwardTies.
                for (int i = pParent.BackwardTies.Count - 1; i >= 0; i--)
                {
                    pFromTie = pParent.BackwardTies[i] as SPTie;
                    // Backward connector ties are walked too and flipped when they give the source
                    // its count. HarnessTraverse later follows forward ties only.
                    if (pFromTie.Selector.ItemType == SelectorType.DigitalDetM1 || pFromTie.Selector.ItemType == SelectorType.EBSPointM)
                    {
                        BaseNode pSource = pFromTie.Node1;
                        double dChildTime = pParent.MeanTime + 1;
                        // Uses the same <= with slack as TraverseTies; with whole-number hop
                        // counts this amounts to "not farther than before".
                        if (dChildTime <= pSource.MeanTime + TIME_EPS)
                        {
                            pSource.OriginNode = startNode;
                            pSource.MeanTime = dChildTime;
                            pSource.ProcessedFlag = true;
                            if (pSource.Leadin != null)
                                if (pSource.Leadin is SPUGIkonLeadin)
                                    _Wirescrossed = true;
                            _NodeStack.Push(pSource);
                            pFromTie.Flip();
                        }
                    }
                }
            } while (_NodeStack.Count > 0);
        }

        /// <summary>
        /// Walks one harness from its leadin along forward connector ties. It writes an
        /// SPIkonDetUpData record to the logger for every EBS init point in each hole and for every
        /// EBSDetM tie, and returns counts through the out parameters. There is no visited check,
        /// so a node is processed once for each forward path that reaches it. harnessLength sums
        /// the connector tie lengths, and leadLength sums the unit lengths of the det leads.
        /// </summary>
        private void HarnessTraverse(SPUGIkonLeadin leadin, out int nholes, out int ndets, out double harnessLength, out double leadLength, out int nMissing, out int logCount, out int drxCount)
        {
            // Outputs are zeroed first so that the early returns report an empty harness.
            nholes = 0;
            ndets = 0;
            nMissing = 0;
            harnessLength = 0.0d;
            leadLength = 0.0d;
            logCount = 0;
            drxCount = 0;

            if (leadin == null || leadin.Node == null)
                return;
           
            BaseNode pStart = leadin.Node;  //Start at CP
            BaseNode pParent = pStart;
            _HoleIdsOnHarness = new List<string>();
            _NodeStack.Clear();
            _NodeStack.Push(pParent);
            pParent.ProcessedFlag = true;
            // Without a logger the walk stops after seeding the stack; the next walk clears the
            // stack.
            if (leadin.Logger == null)
                return;
            SPUGLogger logger = leadin.Logger;
            logger.ConfirmLoggerType();

            // The delay limit comes from the logger type and replaces the value that DoCalculation
            // set.
            _MaxEBSTime = CD.BlastContext.Context.SPDefaultValues.EBSMaxDelayTime(logger.LoggerType);
            int nDetsInHole = 0;

            do
            {
                pParent = _NodeStack.Pop();
                var hole = pParent as SPUGHole;
                nDetsInHole = 0;
                pParent.OriginNode = pStart;
               
                if (hole != null)
                {
                    nholes++;
                    // A hole whose last EBS time exceeds the logger limit flags the delay, and its
                    // ID is remembered for the message.
                    if(hole.GetLastEBSTime() > _MaxEBSTime)
                    {
                        _DetDelayTooLong = true;
                        _LastBadTimeID = hole.FullHoleID;
                    }

                    // Also records the hole ID in _HoleIdsOnHarness for the duplicate check.
                    int holeID = ValidateHoleName(logger, hole);

                    var initPoints = hole.Loading.GetSortedInitPoints(true);
                    // Sorted init points are read from last to first. The record number is Count
                    // minus the index, so with three points the last one gets 1 and the first gets
                    // 3.
                    for (int initPointInx = initPoints.Count - 1; initPointInx >= 0; initPointInx--)
                    {
                        InitiationPoint initPoint = initPoints[initPointInx];

                        if (initPoint.Selector.ItemType == SelectorType.EBSDetM || initPoint.Selector.ItemType == SelectorType.EBSPointM)
                        {
                            // These flag values, plus the raw value 255, count the det as missing
                            // rather than present. In either case it still gets a record below.
                            if (initPoint.IkonFlag == CDResource.IKON_RECORD_EMPTY_HOLE
                                || initPoint.IkonFlag == CDResource.IKON_RECORD_MISFIRE
                                || initPoint.IkonFlag == CDResource.IKON_RECORD_MISSING
                                || initPoint.IkonFlag == CDResource.IKON_RECORD_VOID 
                                || initPoint.IkonFlag == 255
                                || initPoint.IkonFlag == CDResource.IKON_RECORD_DEFAULT
                                || initPoint.IkonFlag == CDResource.IKON_RECORD_DISARMED
                                || initPoint.IkonFlag == CDResource.IKON_RECORD_LEAD
                                || initPoint.IkonFlag == CDResource.IKON_RECORD_VOID_SAME_HOLE)
                                nMissing++;
                            else
                                ndets++;

                            // A det counts as logged when it has a defined ID and is not flagged
                            // void.
                            if (initPoint.IkonID != ISResource.EBS_UNDEF_ID && initPoint.IkonFlag != CDResource.IKON_RECORD_VOID)
                                logCount++;

                            if (initPoint.Drx != null)
                                drxCount++;

                            UInt16 flag = (UInt16)initPoint.IkonFlag;

                            // The LoggerII-only fields default to empty, null, Item3 and false for
                            // every other logger type.
                            string detStatus = logger.LoggerType == CD.CDDefinitions.EBSLoggerType.LoggerII ? ((InitiationPoint)initPoint).LoggerIIDetStatus : string.Empty;
                            rootPatternBlasterLoggerHoleDetFlags flags = logger.LoggerType == CD.CDDefinitions.EBSLoggerType.LoggerII ? ((InitiationPoint)initPoint).LoggerIIDetFlags : null;
                            rootPatternBlasterLoggerHoleDetTestResult detTestResult = logger.LoggerType == CD.CDDefinitions.EBSLoggerType.LoggerII ? ((InitiationPoint)initPoint).LoggerIIDetTestResult : rootPatternBlasterLoggerHoleDetTestResult.Item3;
                            bool extraDet = logger.LoggerType == CD.CDDefinitions.EBSLoggerType.LoggerII ? ((InitiationPoint)initPoint).LoggerIIDetExtraHole : false;
                            bool missingDet = logger.LoggerType == CD.CDDefinitions.EBSLoggerType.LoggerII ? ((InitiationPoint)initPoint).LoggerIIDetDeletedHole : false;

                            // An undefined program time is sent as time 0.
                            if (((InitiationPoint)initPoint).ProgramTime == ISResource.EBS_UNDEF_TIME)
                            {
                                logger.DetData.Add(new SPIkonDetUpData(flag, hole.RingID, holeID, initPoints.Count - initPointInx, 0, ((InitiationPoint)initPoint).IkonID, 0, Convert.ToByte(((InitiationPoint)initPoint).DetData[0]), Convert.ToByte(((InitiationPoint)initPoint).DetData[1]), 0, 0, ((InitiationPoint)initPoint).DetData[2], ((InitiationPoint)initPoint).DetData[3], hole.FullHoleID, 0, 0, logger.LoggerType, null, hole.Guid, detStatus, flags, detTestResult, extraDet, missingDet, ((InitiationPoint)initPoint).Drx?.Abbrev, ((InitiationPoint)initPoint).DrxID, ((InitiationPoint)initPoint).BoosterID, ((InitiationPoint)initPoint).DeckInx, ((InitiationPoint)initPoint).Position, ((InitiationPoint)initPoint).Depth, 0, (string)((InitiationPoint)initPoint).WgExceptionComment, (string)((InitiationPoint)initPoint).WgExceptionReason, (string)((InitiationPoint)initPoint).WgExceptionType, WebGenTestResultType.OK));
                            }
                            else
                            {
                                // Outside sub-millisecond mode the time is rounded with
                                // Convert.ToInt32, which rounds halves to even: 12.5 becomes 12
                                // and 13.5 becomes 14.
                                double time = logger.IsSubMSMode ? initPoint.ProgramTime : Convert.ToInt32(initPoint.ProgramTime);
                                logger.DetData.Add(new SPIkonDetUpData(flag, hole.RingID, holeID, initPoints.Count - initPointInx, 0, ((InitiationPoint)initPoint).IkonID, time, Convert.ToByte(((InitiationPoint)initPoint).DetData[0]), Convert.ToByte(((InitiationPoint)initPoint).DetData[1]), 0, 0, ((InitiationPoint)initPoint).DetData[2], ((InitiationPoint)initPoint).DetData[3], hole.FullHoleID, 0, 0, logger.LoggerType, null, hole.Guid, detStatus, flags, detTestResult, extraDet, missingDet, ((InitiationPoint)initPoint).Drx?.Abbrev, ((InitiationPoint)initPoint).DrxID, ((InitiationPoint)initPoint).BoosterID, ((InitiationPoint)initPoint).DeckInx, ((InitiationPoint)initPoint).Position, ((InitiationPoint)initPoint).Depth, 0, (string)((InitiationPoint)initPoint).WgExceptionComment, (string)((InitiationPoint)initPoint).WgExceptionReason, (string)((InitiationPoint)initPoint).WgExceptionType, WebGenTestResultType.OK));
                            }
                            nDetsInHole++;

                            // A negative length index means no length was chosen, so the longest
                            // available lead length is added instead.
                            if (initPoint.ISLengthInx < 0)
                                leadLength += ((InitiationPoint)initPoint).Selector[((InitiationPoint)initPoint).Selector.LongestAvailable()].UnitLength;
                            else
                                leadLength += ((InitiationPoint)initPoint).Selector[((InitiationPoint)initPoint).ISLengthInx].UnitLength;
                        }
                    }
                    // Checked per hole against the logger type's maximum. The message later
                    // reports that limit and the last hole that exceeded it.
                    if (nDetsInHole > CD.BlastContext.Context.SPDefaultValues.EBSMaxDetsInHole(logger.LoggerType))
                    {
                        _TooManyDetsPerHole = true;
                        _LastFullID = hole.FullHoleID;
                    }
                }

                // nTies counts the connector ties leaving this node; more than one means the
                // harness branches.
                int nTies = 0;
                foreach (var tie in pParent.ForwardTies)
                {
                    SPTie simpleTie = tie as SPTie;
                    // An EBSDetM tie counts as a det and gets a path-det record placed at the tie
                    // middle, with no det ID.
                    if (simpleTie != null && simpleTie.Selector.ItemType == SelectorType.EBSDetM)
                    {
                        ndets++;
                        // hole is null when this node is not a hole, and the row ID then becomes
                        // ConnPt.
                        int tieHoleId = ValidateHoleNameForForwardTies(logger, hole, tie, out string rowID);

                        ushort flag = CDResource.IKON_RECORD_PATH_DET;

                        if (simpleTie.ProgramDelay == ISResource.EBS_UNDEF_TIME)
                        {
                            logger.DetData.Add(new SPIkonDetUpData(flag, rowID, tieHoleId, 0, 0, ISResource.EBS_UNDEF_ID, ISResource.EBS_UNDEF_TIME, Convert.ToByte(0), Convert.ToByte(0), 0, 0, 0, 1, hole?.FullHoleID, 0, 0, logger.LoggerType, null, hole?.Guid, null, null, null, null, null, null, null, null, -1, InitPointPosition.TieMiddle, 0, 0, "", "", "", WebGenTestResultType.OK));
                        }
                        else
                        {
                            if (hole != null)
                            {
                                double time = logger.IsSubMSMode ? simpleTie.ProgramDelay : Convert.ToInt32(simpleTie.ProgramDelay);
                                logger.DetData.Add(new SPIkonDetUpData(flag, rowID, tieHoleId, 0, 0, ISResource.EBS_UNDEF_ID, time, Convert.ToByte(0), Convert.ToByte(0), 0, 0, 0, 1, hole?.FullHoleID, 0, 0, logger.LoggerType, null, hole?.Guid, null, null, null, null, null, null, null, null, -1, InitPointPosition.TieMiddle, 0, 0, "", "", "", WebGenTestResultType.OK));
                            }
                            else
                            {
                                // Without a hole, the record is labelled with the node's Handle
                                // instead of a hole ID.
                                double time = logger.IsSubMSMode ? simpleTie.ProgramDelay : Convert.ToInt32(simpleTie.ProgramDelay);
                                logger.DetData.Add(new SPIkonDetUpData(flag, rowID, tieHoleId, 0, 0, ISResource.EBS_UNDEF_ID, time, Convert.ToByte(0), Convert.ToByte(0), 0, 0, 0, 1, pParent.Handle.ToString(), 0, 0, logger.LoggerType, null, hole?.Guid, null, null, null, null, null, null, null, null, -1, InitPointPosition.TieMiddle, 0, 0, "", "", "", WebGenTestResultType.OK));
                            }
                        }
                    }
                    // Only connector ties continue the walk and add to the wire length.
                    if (simpleTie.Selector.ItemType == SelectorType.DigitalDetM1 || simpleTie.Selector.ItemType == SelectorType.EBSPointM)
                    {
                        nTies++;
                        harnessLength += tie.Length;
                        _NodeStack.Push(tie.Node2);
                    }
                }
                if (nTies > 1)
                    _Branched = true;
            } while (_NodeStack.Count > 0);

            // The leadin's count includes missing dets.
            leadin.Count = ndets + nMissing;

            // Sorting places equal IDs next to each other, so only neighbours need comparing. The
            // comparison ignores case for adjacent entries, and the first match found ends the
            // check.
            _HoleIdsOnHarness.Sort();

            for (int i = 0; i < _HoleIdsOnHarness.Count - 1; i++)
                if (_HoleIdsOnHarness[i].ToLower() == _HoleIdsOnHarness[i + 1].ToLower())
                {
                    _DuplicateHoleID = true;
                    _LastDuplicateID = _HoleIdsOnHarness[i];
                    return;
                }
        }

        /// <summary>
        /// Works out the hole number and row ID for a det on a tie. The number comes from the hole
        /// at the tie's far end (Node2), and the row comes from the hole the tie leaves. It returns
        /// 1 when the far end is not a hole or its HoleID does not parse. Rejected names set
        /// _BadHoleID, reported as the "tie to" text plus the far hole's ID.
        /// </summary>
        private int ValidateHoleNameForForwardTies(SPUGLogger logger, BaseHole hole, BaseTie tie, out string rowID)
        {
            int holeId = 1;
            rowID = (hole as SPUGHole)?.RingID ?? "ConnPt";

            BaseHole nextHole = tie.Node2 as BaseHole;
            string nextHoleId = nextHole?.FullHoleID;

            if (nextHole != null)
                int.TryParse(nextHole.HoleID, out holeId);

            // For these two logger types the number comes from IsValidLoggerIIHoleName and
            // replaces the parsed value, even when the name is rejected.
            if (logger.LoggerType == CD.CDDefinitions.EBSLoggerType.LoggerII || logger.LoggerType == CD.CDDefinitions.EBSLoggerType.WebGenIkonII)
            {
                if (!SPUGHole.IsValidLoggerIIHoleName(ref nextHoleId, out string rowIDHold, out uint holeIDHold, logger.LoggerType == CD.CDDefinitions.EBSLoggerType.LoggerII))
                {
                    _BadHoleID = true;
                    _LastBadID = strResources.stTieTo + " " + nextHole?.FullHoleID;
                }
                holeId = (int)holeIDHold;
            }
            else
            {
                // Other logger types wrap numbers above 65536 modulo 10000 and flag them: 123456
                // becomes 3456.
                if (holeId > 65536)
                {
                    holeId %= 10000;
                    _BadHoleID = true;
                    _LastBadID = strResources.stTieTo + " " + nextHole?.FullHoleID;
                }

                // Row IDs longer than four characters are only rejected when IDs and delays are
                // applied from uploads.
                if (rowID.Length > 4 && BlastContext.Context.SPDesignData.EBSApplyIDsAndDelaysFromUploads)
                {
                    _BadHoleID = true;
                    _LastBadID = strResources.stTieTo + " " + nextHole?.FullHoleID;
                }
            }

            return holeId;
        }

        /// <summary>
        /// WebGen and WebGenDrx share the WebGen naming rules and the WebGen message text.
        /// </summary>
        private bool IsWebGen(SPUGLogger logger) => logger.LoggerType == CDDefinitions.EBSLoggerType.WebGen || logger.LoggerType == CDDefinitions.EBSLoggerType.WebGenDrx;

        /// <summary>
        /// Checks a hole's name against the rules for the logger type, records the ID in
        /// _HoleIdsOnHarness, and returns the number used in the det records. WebGen loggers always
        /// get 1 back, the LoggerII group takes the number from the name check, and the rest parse
        /// HoleID. A null logger returns 1 without recording anything.
        /// </summary>
        private int ValidateHoleName(SPUGLogger logger, BaseHole hole)
        {
            int holeID = 1;

            if (logger == null)
                return holeID;

            string rowID = (hole as SPUGHole).RingID;
            string holeIDStr = hole.HoleID;

            if (IsWebGen(logger))
            {
                holeIDStr = hole.FullHoleID;

                if (!SPUGHole.IsValidWebGenHoleName(holeIDStr, out string rowIDHold, out string holeIDStrHold))
                {
                    _BadHoleID = true;
                    _LastBadID = hole.FullHoleID;
                }

                _HoleIdsOnHarness.Add(hole.FullHoleID);
            }
            else if (logger.LoggerType == CD.CDDefinitions.EBSLoggerType.LoggerII|| logger.LoggerType == CD.CDDefinitions.EBSLoggerType.WebGenIkonII || logger.LoggerType == CD.CDDefinitions.EBSLoggerType.StandardLogger)
            {
                holeIDStr = hole.FullHoleID;

                if (!SPUGHole.IsValidLoggerIIHoleName(ref holeIDStr, out string rowIDHold, out uint holeIDHold, logger.LoggerType == CD.CDDefinitions.EBSLoggerType.LoggerII))
                {
                    _BadHoleID = true;
                    _LastBadID = hole.FullHoleID;
                }

                // The returned number is whatever the name check produced, even when it rejected
                // the name.
                holeID = (int)holeIDHold;

                _HoleIdsOnHarness.Add(hole.FullHoleID);
            }
            else
            {
                // When HoleID does not parse, 1 is used and the bare HoleID is recorded; when it
                // parses, the full ID is recorded instead.
                if (!int.TryParse(holeIDStr, out holeID))
                    holeID = 1;
                else
                    holeIDStr = hole.FullHoleID;
                _HoleIdsOnHarness.Add(holeIDStr);
                // Numbers above 65536 wrap modulo 65536 and are flagged: 65540 becomes 4, while
                // 65536 itself passes unchanged.
                if (holeID > 65536)
                {
                    holeID %= 65536;
                    _BadHoleID = true;
                    _LastBadID = hole.FullHoleID;
                }

                if (rowID.Length > 4 && BlastContext.Context.SPDesignData.EBSApplyIDsAndDelaysFromUploads)
                {
                    _BadHoleID = true;
                    _LastBadID = hole.FullHoleID;
                }
            }

            return holeID;
        }


        /// <summary>
        /// Runs the whole timing pass and appends one message per detected problem to problems; it
        /// never clears that list. Settings and flags are reloaded first. The harness walks, the
        /// EBS timing walk and the sequencing then run in that order, because each step reads node
        /// state left by the one before.
        /// </summary>
        public virtual void DoCalculation(List<string> problems)
        {
            _AutoFlip = BlastContext.Context.SPDefaultValues.AutoFlipTies;
            _ShowNominals = BlastContext.Context.SPDesignData.UseNomTimesOnly;
            _MaxEBSTime = BlastContext.Context.SPDesignData.EBSMaxFiringTime;
            _MaxEBSDets = DefaultValues.MaxEBSDets(BlastContext.Context.SPDefaultValues.EBSBlasterModel);
            _HarnessShared = false;
            _BadHoleID = false;
            _Wirescrossed = false;
            _Branched = false;
            _DetDelayTooLong = false;
            _TooManyDetsPerHole = false;
            _TooManyDets = false;
            _TooManyDetsAndMissing = false;
            _TooManyBlastDets = false;
            _LongTie = false;
            _DuplicateHoleID = false;
            _LastFullID = "?";
            _LastBadID = "";

            List<BaseHole> fhHoles;
            int nHoleSeq;

            List<ChargeInfo> fhChrgs;
            int nChrgSeq;

            // All times start at MAX_FIRING_TIME so that any reached node compares as earlier.
            // OriginNode is cleared so that only the walks below set it.
            foreach (BaseNode n in _Blast.Nodes)
            {
                n.MeanTime = BaseNode.MAX_FIRING_TIME;
                n.NominalTime = BaseNode.MAX_FIRING_TIME;
                n.OriginNode = null;
                n.ProcessedFlag = false;
            }

            // Orients the connector wiring and tags harness origins before any det record is
            // built.
            foreach (BaseLeadin leadin in _Blast.Leadins)
                if (leadin is SPUGIkonLeadin)
                    HarnessSetup(leadin.Node);


            // Det records are rebuilt from scratch on every run.
            foreach (var logger in _Blast.Loggers)
                logger.DetData.Clear();

            int nMissing = 0;
            int lTh;
            double leadThSum;
            int nlogs;
            int nDrx;
            int ddThTS;
            double lh_max = 0;
            foreach (SPUGLogger logger in _Blast.Loggers)
            {
                if (logger != null)
                {
                    int nDetsPerLogger = 0;
                    
                    foreach (SPUGIkonLeadin leadin in logger.Leadins)
                    {
                        // The limits depend on the logger type, so they are re-read for each
                        // leadin.
                        _MaxEBSDetsPerHarness = BlastContext.Context.SPDefaultValues.EBSMaxDetsPerLogger(logger.LoggerType);
                        _MaxEBSDetsIncMissingPerHarness = BlastContext.Context.SPDefaultValues.EBSMaxDetsPerLoggerWithMissing(logger.LoggerType);
                        _MaxEBSTime = BlastContext.Context.SPDefaultValues.EBSMaxDelayTime(logger.LoggerType);
                        _MaxDetsPerHole = BlastContext.Context.SPDefaultValues.EBSMaxDetsInHole(logger.LoggerType);

                        HarnessTraverse(leadin, out lTh, out ddThTS, out lh_max, out leadThSum, out nMissing, out nlogs, out nDrx);
                        logger.NumHoles = lTh;
                        logger.HarnessWireLength = lh_max;
                        logger.HarnessLogCount = nlogs;
                        logger.DrxUnitsCount = nDrx;

                        // Zero limits switch the check off. The message names the last logger that
                        // exceeded either limit.
                        if (_MaxEBSDetsPerHarness > 0 && ddThTS > _MaxEBSDetsPerHarness)
                        {
                            _TooManyDets = true;
                            _LastLoggerID = _Blast.SPDefaultValues.EBSLoggerAbbrev(logger.ID);
                        }
                        if ((_MaxEBSDetsIncMissingPerHarness > 0) && ddThTS + nMissing > _MaxEBSDetsIncMissingPerHarness)
                        {
                            _TooManyDetsAndMissing = true;
                            _LastLoggerID = _Blast.SPDefaultValues.EBSLoggerAbbrev(logger.ID);
                        }
                        nDetsPerLogger += ddThTS;
                    }
                    // The dets of all of a logger's harnesses are summed and compared with the
                    // blaster model's maximum.
                    if (nDetsPerLogger > _MaxEBSDets)
                        _TooManyBlastDets = true;
                }
            }

            // Times are reset again because HarnessSetup left hop counts in MeanTime. OriginNode
            // is kept, so the harness origins are still readable in the loop below.
            foreach (BaseNode n in _Blast.Nodes)
            {   
                n.MeanTime = BaseNode.MAX_FIRING_TIME;
                n.NominalTime = BaseNode.MAX_FIRING_TIME;
                n.ProcessedFlag = false;
            }

            foreach (BaseTie tie in _Blast.Ties)
            {
                // Only EBS ties with a defined program delay start a timing walk. Each walk starts
                // at the tie's far node, with the tie's delay as an absolute time.
                if (tie.IsEBS() && (tie as SPTie).ProgramDelay != ISResource.EBS_UNDEF_TIME)
                {
                    TraverseTies(tie.Node2, tie.MeanDelay(), tie.Variance());
                    // Default delay limits, used when the tie's near node does not lead back to a
                    // harness leadin with a logger.
                    double dDax = 30000;
                    if (CD.BlastContext.Context.SPDefaultValues.IsUnitronic())
                        dDax = 10000;
                    // The near node's origin, set by a harness walk or a timing walk, leads to the
                    // leadin whose logger type gives the limit.
                    if (tie.Node1.OriginNode != null && tie.Node1.OriginNode.Leadin != null)
                        if (tie.Node1.OriginNode.Leadin is SPUGIkonLeadin && (tie.Node1.OriginNode.Leadin as SPUGIkonLeadin).Logger != null)
                        {
                            dDax = CD.BlastContext.Context.SPDefaultValues.EBSMaxDelayTime((tie.Node1.OriginNode.Leadin as SPUGIkonLeadin).Logger.LoggerType);
                        }

                    if ((tie as SPTie).ProgramDelay > dDax)
                    {
                        _DetDelayTooLong = true;
                        if (tie.Node2 is BaseHole)
                            _LastBadTimeID = strResources.stTieTo + " " + (tie.Node2 as BaseHole).FullHoleID;
                        else
                            _LastBadTimeID = strResources.stTieTo + " ConnPt";
                    }

                    // A connection point with nothing feeding it is put back to zero time and no
                    // origin once its tie has been walked.
                    if (tie.Node1 is SPConnectionPoint && tie.Node1.BackwardTies.Count == 0)
                    {
                        //NEED TO REVERT BACK INCASE WE NEED TO RE-CALC
                        tie.Node1.OriginNode = null;
                        tie.Node1.NominalTime = 0;
                        tie.Node1.MeanTime = 0;
                        tie.Node1.Variance = 0;
                    }
                }
            }

            fhHoles = new List<BaseHole>();

            foreach (BaseNode n in _Blast.Nodes)
            {
                if (n is BaseHole)
                {
                    // Charge firing times are refreshed from the new node times, and the hole
                    // sequence is reset to -1 before ordering.
                    fhHoles.Add((BaseHole)n);
                    (n as BaseHole).UpdateChargeFiringTimes();
                    n.HoleFiringSequence = -1;
                }
            }
            // Holes are ranked by FirstFiringTime, and only those below MAX_FIRING_TIME get the
            // numbers 1, 2, 3 and so on. For example, first times of 40, 10 and unreached give
            // sequences 2, 1 and -1.
            fhHoles.Sort(new DynamicComparer<BaseHole>("FirstFiringTime ASC"));
            nHoleSeq = 1;
            foreach (BaseHole h in fhHoles)
            {
                if ((h.FirstFiringTime < BaseNode.MAX_FIRING_TIME))
                {
                    h.HoleFiringSequence = nHoleSeq;
                    nHoleSeq++;
                }
            }

            fhChrgs = new List<ChargeInfo>();
            foreach (BaseNode n in _Blast.Nodes)
            {
                if (n is BaseHole)
                {
                    foreach (ChargeInfo c in (n as BaseHole).Charges)
                    {
                        fhChrgs.Add(c);
                        c.Sequence = -1;
                    }
                }
            }
            // Charges are ranked the same way by MeanTime, also skipping negative times.
            fhChrgs.Sort(new DynamicComparer<ChargeInfo>("MeanTime ASC"));
            nChrgSeq = 1;
            foreach (ChargeInfo c in fhChrgs)
            {
                if (c.MeanTime >= 0 && c.MeanTime < BaseNode.MAX_FIRING_TIME)
                {
                    c.Sequence = nChrgSeq;
                    nChrgSeq++;
                }
            }

            // A shared harness wipes all times so that no timing is shown. With nominals selected,
            // MeanTime is then replaced by NominalTime.
            foreach (BaseNode n in _Blast.Nodes)
            {
                if (_HarnessShared)
                {
                    n.MeanTime = BaseNode.MAX_FIRING_TIME;
                    n.NominalTime = BaseNode.MAX_FIRING_TIME;
                    n.ProcessedFlag = false;
                }
                if (_ShowNominals)
                    n.MeanTime = n.NominalTime;
            }

            if (_HarnessShared)
                problems.Add(strResources.stHarnessShared2 + Environment.NewLine);

            // The message text is chosen by whether the first logger is a WebGen type.
            if (_BadHoleID)
                problems.Add(string.Format(IsWebGen(_Blast.Loggers.FirstOrDefault()) ? strResources.stWebGenInvalidHoleId : strResources.stEBSIDMustBeNum, _LastBadID) + Environment.NewLine);

            if (_Wirescrossed)
                problems.Add(strResources.stHarnessShared + Environment.NewLine);

            if (_Branched)
                problems.Add(strResources.stHarnessBranched + Environment.NewLine);

            if (_DetDelayTooLong)
                problems.Add(string.Format(strResources.stDelayTooLong, _LastBadTimeID) + Environment.NewLine);

            if (_TooManyDets)
                problems.Add(string.Format(strResources.stTooManyDets, _LastLoggerID) + Environment.NewLine);

            if (_TooManyDetsAndMissing)
                problems.Add(string.Format(strResources.stTooManyDetsMissing, _LastLoggerID) + Environment.NewLine);

            // Besides the hole ID, this message reports _MaxDetsPerHole, the limit for the last
            // logger type read.
            if (_TooManyDetsPerHole)
                problems.Add(string.Format(strResources.stTooManyDetsInHole, _MaxDetsPerHole, _LastFullID) + Environment.NewLine);

            if (_TooManyBlastDets)
                problems.Add(string.Format(strResources.stTooManyBlastDets, DefaultValues.EBSBlasterModelNames(_Blast.SPDefaultValues.EBSBlasterModel)) + Environment.NewLine);

            if (_LongTie)
                problems.Add(string.Format(strResources.stTieTooLong) + Environment.NewLine);

            if (_DuplicateHoleID)
                problems.Add(string.Format(strResources.stDuplicateId, _LastDuplicateID) + Environment.NewLine);
        }

        /// <summary>
        /// Recalculates only when the timing bit of the mask is invalid; otherwise problems is left
        /// untouched.
        /// </summary>
        public void Update(IInvalidationSet mask, List<string> problems)
        {
            if (mask.IsInvalid(SPInvalidationSet.INVLD_TIMING))
                DoCalculation(problems);
        }

        /// <summary>
        /// Assigning anything other than an SPUGBlast throws an InvalidCastException, while null is
        /// stored as is.
        /// </summary>
        public IEntityOwner Owner
        {
            get { return _Blast; }
            set { _Blast = (SPUGBlast)value; }
        }
    }
}
