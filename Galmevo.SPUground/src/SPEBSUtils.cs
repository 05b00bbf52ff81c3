/*
 * Gives one blast owner its EBS hole commands: de-programming, clearing flags, time shifts, adding
 * initiators, finding an ID and spacing firing events. Each command walks the owner's nodes, keeps
 * only the BaseHole ones, and wraps its edits in one undo transaction on the owner's UndoManager.
 * Most commands then invalidate the owner's timing set so dependent timing is rebuilt. FiringEvent
 * holds the working copy of one charge's firing time while AdjustIntervals checks spacing, before
 * any initiation point is edited. SPReporting builds a shared report header from the project's
 * file and blast headers and passes it, with the caller's rows, to the reporting singleton.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Calnoza.WinForms;
using Calnoza.Utils;
using QuateLio;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.CommonDesign;
using Galmevo.SPReporting;
using Galmevo.SPReporting.Classes;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground
{
    /// <summary>
    /// Every command that edits holes calls MarkForEditUndo on a hole before changing it inside an
    /// open transaction, so that one undo step restores all holes the command touched.
    /// </summary>
    public class SPEBSUtils
    {
        /// <summary>
        /// The owner used for undo, selection and invalidation; it is the same object as
        /// _NodeOwner, seen through another type.
        /// </summary>
        private BaseEntityOwner _Owner;
        /// <summary>
        /// The node-enumerating view of the owner; every hole loop reads nodes through it.
        /// </summary>
        private INodeOwner _NodeOwner;

        /// <summary>
        /// The owner must also implement INodeOwner, because every command enumerates holes through
        /// that interface.
        /// </summary>
        public SPEBSUtils(BaseEntityOwner blast)
        {
            _Owner = blast;
            _NodeOwner = blast as INodeOwner;
            if (_NodeOwner == null)
            {
                // Failing here stops a wrongly typed owner at construction, rather than with a
                // null reference inside a later command.
                throw new Exception("Must have correct type to call this class");
            }
        }

        /// <summary>
        /// Removes EBS programming from all or only the selected holes; with all false, only holes
        /// programmed as Ikon are cleared.
        /// </summary>
        public void DeProgramEBS(IWin32Window mainWindow, bool all)
        {
            bool allholes, useManual;
            // The dialog chooses between all holes and the current selection; nothing happens when
            // it is cancelled.
            if (frmAllOrSelectedDlg.Execute(mainWindow, out allholes, out useManual, strResources.stDeProgEBS, strResources.stHoles, strResources.stApplyToManual, false))
            {
                _Owner.UndoManager.BeginTransaction(strResources.stUndoDeProgEBS);
                foreach (BaseNode node in _NodeOwner.Nodes())
                {
                    BaseHole hole = node as BaseHole;
                    if (hole != null)
                    {
                        if (allholes || hole.Selected)
                        {
                            // Each chosen hole is marked for undo whether or not it ends up being
                            // unprogrammed, so the transaction also covers holes that are left
                            // unchanged.
                            _Owner.UndoManager.MarkForEditUndo(hole);
                            // An active horizon below 1 means no single horizon is in focus, so
                            // the whole hole is tested and cleared across every horizon.
                            if (BlastContext.Context.ActiveHorizon < 1)
                            {
                                bool gotIkonProg = false;
                                foreach (HoleProgramState holeProg in hole.HorizonProgramState)
                                {
                                    if (holeProg == HoleProgramState.Ikon)
                                    {
                                        gotIkonProg = true;
                                        break;
                                    }
                                }
                                // Example: a hole whose horizon states are Unitronic and Ikon has
                                // gotIkonProg true and is cleared even with all false; a hole that
                                // is Unitronic only is left as it is.
                                if (all | gotIkonProg)
                                {
                                    hole.UnProgramEBS();
                                }
                            }
                            else
                            {
                                // Horizons are numbered from 1, while HorizonProgramState is
                                // zero-based, so active horizon 2 reads element 1.
                                if (all || hole.HorizonProgramState[BlastContext.Context.ActiveHorizon - 1] == HoleProgramState.Ikon)
                                {
                                    hole.UnProgramEBSHorizon(BlastContext.Context.ActiveHorizon);
                                }
                            }
                            hole.InvalidateDisplay();
                        }
                    }
                }
                // The commit comes before the timing invalidation so that the rebuild sees the
                // edited holes.
                _Owner.UndoManager.CommitTransaction();
                _Owner.Invalidate(SPInvalidationSet.INVLD_TIMING);
            }
        }

        /// <summary>
        /// Resets LoggingException to 0 on all or only the selected holes, as one undoable step.
        /// </summary>
        public void ClearIkonFlags(IWin32Window mainWindow, bool all)
        {
            bool allholes;
            if (frmAllOrSelectedDlg.Execute(mainWindow, out allholes, strResources.stClearIkonFlags, strResources.stHoles, false))
            {
                _Owner.UndoManager.BeginTransaction(strResources.stUndoClearflags);
                foreach (BaseNode node in _NodeOwner.Nodes())
                {
                    BaseHole hole = node as BaseHole;
                    if (hole != null)
                    {
                        if (allholes || hole.Selected)
                        {
                            _Owner.UndoManager.MarkForEditUndo(hole);
                            // Zero is written to every chosen hole whatever its earlier value, so
                            // running the command twice gives the same result.
                            hole.LoggingException = 0;
                            hole.InvalidateDisplay();
                        }
                    }
                }
                _Owner.UndoManager.CommitTransaction();
                _Owner.Invalidate(SPInvalidationSet.INVLD_TIMING);
            }
        }

        /// <summary>
        /// A single dialog setting (0 to 3) picks both which holes are visited and which of them
        /// are unprogrammed.
        /// </summary>
        public void DeProgramEBS2(IWin32Window mainWindow)
        {
            int setting;
            if (frmDeprogramEBSDlg.Execute(mainWindow, out setting))
            {
                _Owner.UndoManager.BeginTransaction(strResources.stUndoDeProgEBS);
                foreach (BaseNode node in _NodeOwner.Nodes())
                {
                    BaseHole hole = node as BaseHole;
                    if (hole != null)
                    {
                        // Only setting 2 limits the pass to selected holes; settings 0, 1 and 3
                        // visit every hole.
                        if (setting != 2 || hole.Selected)
                        {
                            _Owner.UndoManager.MarkForEditUndo(hole);
                            if (BlastContext.Context.ActiveHorizon < 1)
                            {
                                bool gotIkonProg = false;
                                foreach (HoleProgramState holeProg in hole.HorizonProgramState)
                                {
                                    if (holeProg == HoleProgramState.Ikon)
                                    {
                                        gotIkonProg = true;
                                        break;
                                    }
                                }
                                // Traced cases: settings 2 and 3 clear every visited hole; 0
                                // clears holes with an Ikon horizon; 1 clears holes that have no
                                // Ikon horizon.
                                if (setting == 2 || setting == 3 || (setting == 0 && gotIkonProg) || (setting == 1 && !gotIkonProg))
                                {
                                    hole.UnProgramEBS();
                                }
                            }
                            else if (setting == 2 || setting == 3 ||
                                     (setting == 0 && hole.HorizonProgramState[BlastContext.Context.ActiveHorizon - 1] == HoleProgramState.Ikon ||
                                         (setting == 1 && hole.HorizonProgramState[BlastContext.Context.ActiveHorizon - 1] == HoleProgramState.Unitronic)))
                            {
                                // At a specific horizon, setting 0 needs that horizon to be Ikon
                                // and setting 1 needs it to be Unitronic; settings 2 and 3 clear
                                // it unconditionally.
                                hole.UnProgramEBSHorizon(BlastContext.Context.ActiveHorizon);
                            }
                            hole.InvalidateDisplay();
                        }
                    }
                }
                _Owner.UndoManager.CommitTransaction();
                _Owner.Invalidate(SPInvalidationSet.INVLD_TIMING);
            }
        }

        /// <summary>
        /// Shifts the times of the selected holes through a dialog that edits the owner directly;
        /// the undo transaction is opened before the dialog runs.
        /// </summary>
        public void AddSubtractTime(IWin32Window mainWindow)
        {
            // With nothing selected the command stops before opening a transaction, so no empty
            // undo step is recorded.
            if (_Owner.SelectionCount == 0)
            {
                MessageBoxEnh.Show(strResources.stNoHolesSelected);
                return;
            }
            _Owner.UndoManager.BeginTransaction(strResources.stUndoAddSubTimes);
            foreach (BaseEntity entity in _Owner.Selected())
            {
                if (entity is BaseHole)
                {
                    // Holes are marked before the dialog runs because the dialog edits them in
                    // place, and the undo needs their prior state.
                    _Owner.UndoManager.MarkForEditUndo(entity);
                }
            }

            // The dialog gets the owner itself and works on its selection; its result decides
            // whether the edits are kept.
            bool isOK = frmEBSAddSubTimeDlg.Execute(mainWindow, _Owner);
            if (isOK)
            {
                _Owner.UndoManager.CommitTransaction();
            }
            else
            {
                // Cancelling aborts the transaction, which rolls back whatever the dialog had
                // already changed.
                _Owner.UndoManager.AbortTransaction();
            }
        }

        /// <summary>
        /// Only triggers the EBS timing-object invalidation; no hole is edited and no undo step is
        /// recorded.
        /// </summary>
        public void ReApplyTools(IWin32Window mainWindow)
        {
            _Owner.Invalidate(SPInvalidationSet.INVLD_EBSTIMINGOBJ);
        }

        public void EditEBSOptions(IWin32Window mainWindow)
        {
            // Opens the application settings editor on its "EBS" section; this class keeps none of
            // that state.
            AppSettingsMgr.EditData("EBS");
        }

        /// <summary>
        /// Adds one EBS initiation point, from the device picked in the dialog, to every hole that
        /// has no EBS yet.
        /// </summary>
        public void AddEbsToHoles(IWin32Window mainWindow)
        {
            string DeviceUsed;
            if (frmEBSPickDeviceDlg.Execute(mainWindow, out DeviceUsed))
            {
                // The selector is resolved once and shared by every initiation point created in
                // this pass.
                RMISSelector selector = BlastContext.Context.Resources.GetSelector(DeviceUsed, true);
                _Owner.UndoManager.BeginTransaction(strResources.stAddEbsInitiator);
                int NumAdded = 0;
                foreach (BaseNode node in _NodeOwner.Nodes())
                {
                    BaseHole hole = node as BaseHole;
                    // Holes that already contain EBS are skipped, so repeating the command adds
                    // nothing to them.
                    if (hole != null && !hole.ContainsEBS())
                    {
                        _Owner.UndoManager.MarkForEditUndo(node);
                        // The point sits at hole length minus one and carries the undefined EBS
                        // time, so it has no program time yet.
                        InitiationPoint initpt = new InitiationPoint(selector, hole.Length - 1, ISResource.EBS_UNDEF_TIME);
                        // It goes into the last deck, index NumDecks - 1.
                        hole.Loading.AddInitPt(initpt, hole.Loading.NumDecks - 1);
                        NumAdded++;
                        hole.Invalidate(QuateLio.UndoOperation.UndoOperationType.EditAndValidation);
                    }
                }
                // When no hole qualified, the empty transaction is aborted and the user is told
                // there was nothing to do.
                if (NumAdded == 0)
                {
                    _Owner.UndoManager.AbortTransaction();
                    MessageBoxEnh.Show(strResources.stAddEbsNothingToDo);
                }
                else
                {
                    _Owner.UndoManager.CommitTransaction();
                }
            }
        }

        /// <summary>
        /// Selects every hole that holds an initiation point whose IkonID matches a hexadecimal ID
        /// typed by the user.
        /// </summary>
        public void FindID(IWin32Window mainWindow)
        {
            ulong id = 0;

            string input;
            if (InputBoxEnh.Show(strResources.stFindIDPrompt, strResources.stFindIDCaption, out input) == DialogResult.OK)
            {

                // The input is read as hexadecimal, so "1A" finds ID 26; text that fails to parse
                // ends the command with the selection left unchanged.
                if (ulong.TryParse(input, System.Globalization.NumberStyles.HexNumber, null, out id) == false)
                    return;
                // The selection is cleared only after a valid ID is read; several holes can end up
                // selected if they share the ID.
                _Owner.SelectNone();
                foreach (BaseNode node in _NodeOwner.Nodes())
                {
                    if (node is BaseHole && node.ContainsEBS())
                    {
                        foreach (InitiationPoint pt in (node as BaseHole).Loading.InitPoints)
                        {
                            if (pt.IkonID == id)
                            {
                                node.Selected = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Spaces in-hole firing events at least IntvDelay apart, and may enforce a MIC limit.
        /// Everything is checked on FiringEvent copies first; initiation points change only when
        /// the whole check passes.
        /// </summary>
        public void AdjustIntervals(IWin32Window mainWindow)
        {
            bool ApplyMICsBetweenInitEvent = false;
            double IntvDelay = 8.0;
            double MICLimit = 0.0;
            double MaxMove = 0.0;
            // SelectBy is a small tolerance added to or taken from the window edges, so times that
            // fall exactly on the interval boundary count consistently.
            double SelectBy = 0.001;
            bool EDNormal = false;
            // The dialog overwrites the spacing, the MIC limit and both mode flags; cancelling
            // leaves the blast untouched.
            if (frmEBSIntervalAdjDlg.Execute(mainWindow, out ApplyMICsBetweenInitEvent, out IntvDelay, out MICLimit, out EDNormal))
            {
                // One event per charge of every hole with an in-hole firing event, later sorted by
                // time across all holes.
                List<FiringEvent> events = new List<FiringEvent>();
                foreach (BaseNode node in _NodeOwner.Nodes())
                {
                    if (node is BaseHole && node.HasInHoleFiringEvent())
                    {
                        BaseHole hole = node as BaseHole;
                        // In this mode the hole's earliest charge keeps its own time and the other
                        // charges are given that same earliest time.
                        if (EDNormal)
                        {
                            double lowestTime = double.MaxValue;
                            int ChgIndex = -1;
                            List<ChargeInfo> tcharges = new List<ChargeInfo>();
                            for (int i = 0; i < hole.Charges.Length; i++)
                            {
                                // The comparison is strict, so when several charges share the
                                // lowest mean time the first one found is used.
                                if (hole.Charges[i].MeanTime < lowestTime)
                                {
                                    lowestTime = hole.Charges[i].MeanTime;
                                    ChgIndex = i;
                                }
                            }
                            // A hole with no charges leaves ChgIndex at -1 and adds no events.
                            if (ChgIndex > -1)
                            {
                                FiringEvent evt = new FiringEvent();
                                evt.Hole = hole;
                                evt.SetCharge(hole.Charges[ChgIndex], hole.InitPoints);
                                events.Add(evt);
                                for (int i = 0; i < hole.Charges.Length; i++)
                                {
                                    if (i != ChgIndex)
                                    {
                                        tcharges.Add(hole.Charges[i]);
                                    }
                                }
                                for (int i = 0; i < tcharges.Count - 2; i++)
                                {
                                    for(int j = i+1; j < tcharges.Count - 1; j++)
                                    {
                                        ChargeInfo sTemp = tcharges[i];
                                        tcharges[i] = tcharges[j];
                                        tcharges[j] = sTemp;
                                    }
                                }
                                foreach (ChargeInfo chg in tcharges)
                                {
                                    evt = new FiringEvent();
                                    evt.Hole = hole;
                                    evt.SetCharge(chg, hole.InitPoints);
                                    // Setting Time after SetCharge leaves OriginalTime at the
                                    // charge's own mean time, so Displacement is measured from
                                    // that mean time.
                                    evt.Time = lowestTime;
                                    events.Add(evt);
                                }
                            }
                        }
                        else
                        {
                            // Otherwise every charge becomes an event at its own mean time.
                            foreach (ChargeInfo chg in hole.Charges)
                            {
                                FiringEvent evt = new FiringEvent();
                                evt.Hole = hole;
                                evt.SetCharge(chg, hole.InitPoints);
                                events.Add(evt);
                            }
                        }

                    }
                }
                // The comparer sorts by the Time property named in the string, ascending, so each
                // index i follows i-1 in firing order.
                events.Sort(new DynamicComparer<FiringEvent>("Time ASC"));
                for (int i = 0; i < events.Count; i++)
                {
                    // MIC starts at the event's own explosive weight and then adds the weight of
                    // earlier events inside the window.
                    events[i].MIC = events[i].Charge.ExplWeight;
                    if(i > 0)
                    {
                        events[i].Interval = events[i].Time - events[i-1].Time;
                        // get those other events within the interval
                        for (int j = i - 1; j >= 0 && events[j].Time > events[i].Time - IntvDelay - SelectBy; j--)
                        {
                            events[i].MIC += events[j].Charge.ExplWeight;
                        }
                    }
                    else
                    {
                        // The first event's interval is measured from time zero.
                        events[i].Interval = events[i].Time;
                    }
                }

                bool MICExceeded = false;
                bool InvalidateMove = false;
                bool CausedByBlocking = false;
                bool EBSCountExceeded = false;
                // Events are checked in order against the previous event's possibly moved time, so
                // one move can push every later event along.
                for (int i = 1; i < events.Count; i++)
                {
                    // If an earlier move has carried the previous event past this one, this event
                    // is raised to the same time with a zero interval.
                    if (events[i].Time < events[i - 1].Time)
                    {
                        events[i].Time = events[i - 1].Time;
                        events[i].Interval = 0.0;
                    }
                    events[i].MIC = events[i].Charge.ExplWeight;
                    // get those other events within the interval
                    for (int j = i - 1; j >= 0 && events[j].Time > events[i].Time - IntvDelay + SelectBy; j--)
                    {
                        events[i].MIC += events[j].Charge.ExplWeight;
                    }
                    bool overlapped = false;
                    // With the MIC mode on, an event that is too close only counts as overlapped
                    // when its MIC is over the limit; an event over the limit that is far enough
                    // apart cannot be helped by moving and is reported.
                    if (ApplyMICsBetweenInitEvent)
                    {
                        if (events[i].MIC > MICLimit)
                        {
                            if (events[i].Time < events[i - 1].Time + IntvDelay - SelectBy)
                            {
                                overlapped = true;
                            }
                            else
                            {
                                MICExceeded = true;
                            }
                        }
                    }
                    else if (events[i].Time < events[i - 1].Time + IntvDelay - SelectBy)
                    {
                        overlapped = true;
                    }
                    if (overlapped)
                    {
                        // Example: previous at 10, this at 14, IntvDelay 8, so the gap is 4 and
                        // movement is 4, giving a new time of 18.
                        double movement = IntvDelay - events[i].Time + events[i - 1].Time;
                        // The move is refused when the next event cannot move and this shift would
                        // carry this event past it, because their order could not then be kept.
                        if (i < events.Count - 1 && events[i+1].IsMoveable == false && (events[i].Time + movement) > events[i + 1].Time)
                        {
                            CausedByBlocking = true;
                            break;
                        }
                        if (events[i].IsMoveable)
                        {
                            // The event is placed exactly IntvDelay after the previous one, and
                            // its interval and MIC are then recomputed for the new time.
                            events[i].Time = events[i - 1].Time + IntvDelay;
                            // A new time above 30000 is flagged and reported, and the adjustment
                            // is not applied.
                            if (events[i].Time > 30000)
                            {
                                EBSCountExceeded = true;
                            }
                            events[i].Interval = events[i].Time - events[i - 1].Time;
                            events[i].MIC = events[i].Charge.ExplWeight;
                            // get those other events within the interval
                            for (int j = i - 1; j >= 0 && events[j].Time > events[i].Time - IntvDelay + SelectBy; j--)
                            {
                                events[i].MIC += events[j].Charge.ExplWeight;
                            }
                            if (MaxMove > 0 && events[i].Displacement > MaxMove)
                            {
                                InvalidateMove = true;
                            }
                        }
                        else
                        {
                            // An event with no programmable EBS points cannot be moved, so the
                            // overlap cannot be resolved and the check stops.
                            CausedByBlocking = true;
                            break;
                        }
                        // Even after moving, an event still over the MIC limit under the MIC mode
                        // ends the check.
                        if ((events[i].MIC > MICLimit) && ApplyMICsBetweenInitEvent)
                        {
                            MICExceeded = true;
                            break;
                        }
                    }

                }

                // Any flag cancels the whole adjustment; each flag that is set shows its own
                // message, so more than one may appear.
                if (CausedByBlocking || InvalidateMove || MICExceeded || EBSCountExceeded)
                {
                    if (CausedByBlocking)
                    {
                        MessageBoxEnh.Show(strResources.stNonEBSIntervalProb, strResources.stEBSIntervalAdj);
                    }
                    if (InvalidateMove)
                    {
                        MessageBoxEnh.Show(strResources.stIntervalAdjToBig, strResources.stEBSIntervalAdj);
                    }
                    if (MICExceeded)
                    {
                        MessageBoxEnh.Show(strResources.stIntervalMICTooBig, strResources.stEBSIntervalAdj);
                    }
                    if (EBSCountExceeded)
                    {
                        MessageBoxEnh.Show(strResources.stIntervalEBSTimeTooBig, strResources.stEBSIntervalAdj);
                    }
                    // Up to here only FiringEvent copies have changed, so returning leaves the
                    // blast as it was, with no transaction open.
                    return;
                }
                // The undo transaction opens only after validation passes, so a rejected
                // adjustment records no undo step.
                _Owner.UndoManager.BeginTransaction(strResources.stUndoIntervalAdj);
                foreach (BaseNode node in _NodeOwner.Nodes())
                {
                    if (node.HasInHoleFiringEvent())
                    {
                        // Every node with an in-hole firing event is marked, including those whose
                        // events did not move.
                        _Owner.UndoManager.MarkForEditUndo(node);
                    }
                }
                // The first event is never moved by the check, so applying starts at index 1.
                for (int i = 1; i < events.Count; i++)
                {
                    FiringEvent evt = events[i];
                    if (evt.IsMoveable)
                    {
                        // Only positive displacements are applied; a zero or negative displacement
                        // leaves the event's points untouched.
                        double move = evt.Displacement;
                        if (move > 0)
                        {
                            foreach (InitiationPoint pt in evt.InitPoints)
                            {
                                // Each EBS point of the moved charge gets the same shift, and its
                                // horizon is switched to manual.
                                pt.ProgramTime += move;
                                evt.Hole.SetHorizonToManual(pt.Horizon);
                            }
                        }
                    }
                }
                // In-hole timing is recalculated for every affected hole after all shifts are
                // applied, so each hole's charge times reflect its new program times.
                foreach (BaseNode node in _NodeOwner.Nodes())
                {
                    if (node is BaseHole && node.HasInHoleFiringEvent())
                    {
                        (node as BaseHole).CalcInholeTiming();
                    }
                }
                _Owner.UndoManager.CommitTransaction();
                _Owner.Invalidate(SPInvalidationSet.INVLD_TIMING);
            }
        }


    }

    /// <summary>
    /// Working copy of one charge's firing time, used while AdjustIntervals checks spacing; it
    /// records its starting time so the net shift can be applied later.
    /// </summary>
    public class FiringEvent
    {
        /// <summary>
        /// Fixed by SetCharge and not changed when Time is set, so it is the reference for
        /// Displacement.
        /// </summary>
        private double _OriginalTime;
        private double _Time;
        private double _Interval;
        private double _MIC;

        private ChargeInfo _Charge;
        public ChargeInfo Charge 
        {
            get { return _Charge; }
            set { _Charge = value; }
        }
        private List<InitiationPoint> _InitPoints = new List<InitiationPoint>();

        public List<InitiationPoint> InitPoints
        {
            get { return _InitPoints; }
        }

        public double Time
        {
            get { return _Time; }
            set { SetTime(value); }
        }

        public double OriginalTime
        {
            get { return _OriginalTime; }
        }

        /// <summary>
        /// Net shift since SetCharge, for example 18 - 14 = 4 for the earlier move.
        /// </summary>
        public double Displacement
        {
            get { return (_Time - _OriginalTime); }
        }

        /// <summary>
        /// An event can be shifted only if its charge has at least one EBS initiation point with a
        /// defined program time.
        /// </summary>
        public bool IsMoveable
        {
            get { return (_InitPoints.Count > 0); }
        }

        private BaseHole _Hole;

        public double Interval
        {
            get { return _Interval; }
            set { _Interval = value; }
        }

        public double MIC
        {
            get { return _MIC; }
            set { _MIC = value; }
        }

        public BaseHole Hole
        {
            get { return _Hole; }
            set { _Hole = value; }
        }

        public FiringEvent()
        {
        }

        /// <summary>
        /// Resets the event to the charge's mean time and gathers the charge's programmable EBS
        /// points from the hole's init point array.
        /// </summary>
        public void SetCharge(ChargeInfo charge, InitPointInfo[] initPts)
        {
            _Charge = charge;
            _Time = charge.MeanTime;
            _OriginalTime = charge.MeanTime;
            _InitPoints.Clear();
            // FirstInitPt of -1 means the charge has no initiation points, and the event is then
            // not moveable.
            if (charge.FirstInitPt > -1)
            {
                // The range FirstInitPt to LastInitPt is inclusive and indexes the hole's init
                // point array.
                for (int j = charge.FirstInitPt; j <= charge.LastInitPt; j++)
                {
                    // Non-EBS points, and EBS points still at the undefined time, are left out,
                    // because shifting their program time has no meaning.
                    if (initPts[j].InitPt.Selector.IsEBS() && initPts[j].InitPt.ProgramTime != ISResource.EBS_UNDEF_TIME)
                    {
                        _InitPoints.Add(initPts[j].InitPt);
                    }
                }
            }
            // The collected points are ordered by ascending program time.
            _InitPoints.Sort(new DynamicComparer<InitiationPoint>("ProgramTime ASC"));
        }

        private void SetTime(double time)
        {
            _Time = time;
        }
    }

    /// <summary>
    /// Builds the common report header from a blast project and hands it, together with the
    /// caller's rows, to the reporting singleton for each EBS report.
    /// </summary>
    public class SPReporting
    {
        /// <summary>
        /// Copies file and blast header fields, unit labels and firing time into a new RPTHeader;
        /// the logos and rock density are left null or zero.
        /// </summary>
        protected RPTHeader GetRPTHeader(SPUGBlast _project)
        {
            // Check date and time.
            string date = "";
            string time = "";
            // Without a firing time, the date and time text stay empty; otherwise they use the
            // current culture's short date ("d") and short time ("t") patterns.
            if (_project.BlastHeader.FiringTime.HasValue)
            {
                date = _project.BlastHeader.FiringTime.Value.ToString("d");
                time = _project.BlastHeader.FiringTime.Value.ToString("t");
            }

 
            // Only the file name part of the data file path is shown, and the version shown is the
            // running application's product version.
            RPTHeader header = new RPTHeader()
            {
                Title = _project.FileHeader.Title,
                Author = _project.FileHeader.Author,
                Description = _project.FileHeader.Description,
                Filename = System.IO.Path.GetFileName(_project.DataFileMgr.Filename),
                FileVersion = Application.ProductVersion,
                AppName = SPFeatures.AppDisplayName,
                Revision = _project.FileHeader.Revision,

                // Blast Header.
                MineName = _project.BlastHeader.Mine,
                Location = _project.BlastHeader.Location,
                Customer = _project.BlastHeader.Customer,
                Comment = _project.BlastHeader.Comment,
                ProfileComment = _project.BlastHeader.ProfileComment,
                Shotfirer = _project.BlastHeader.ShotFirer,
                Surveyor = _project.BlastHeader.Surveyer,
                Boretracker = _project.BlastHeader.Boretracker,
                BlastType = _project.BlastHeader.BlastType,
                RockType = _project.BlastHeader.RockType,
                OrderNumber = _project.BlastHeader.OrderNo,
                LengthUnit = UnitsMgr.UnitStr(UnitType.Length),
                DepthUnit = UnitsMgr.UnitStr(UnitType.Depth),
                DiameterUnit = UnitsMgr.UnitStr(UnitType.Diameter),
                DeckWeightUnit = UnitsMgr.UnitStr(UnitType.Weight),
                ProductWeightUnit = UnitsMgr.UnitStr(UnitType.ProductWeight),
                TemperatureUnit = UnitsMgr.UnitStr(UnitType.Temperature),
                AreaUnit = UnitsMgr.UnitStr(UnitType.Area),
                VolumeUnit = UnitsMgr.UnitStr(UnitType.Volume),
                BulkWeightUnit = UnitsMgr.UnitStr(UnitType.BulkWeight),
                PPVUnit = UnitsMgr.UnitStr(UnitType.PPV),
                AirblastUnit = UnitsMgr.UnitStr(UnitType.Airblast),


                FiringTime = _project.BlastHeader.FiringTime,
                BlastDate = date,
                BlastTime = time,
                MainLogo = null,
                SubLogo = null,
                RockDensity = 0,
                ProgramLogo = null,

                SurveyTime = _project.BlastHeader.SurveyTime,
                BoretrakTime = _project.BlastHeader.BoretrackTime,

                Descriptor1 = _project.BlastHeader.Descriptor1,
                Descriptor2 = _project.BlastHeader.Descriptor2,

            };

            return header;
        }

        /// <summary>
        /// Initiates the report
        /// </summary>
        public void DoEBSFieldReport(SPUGBlast _project, List<RPTEBSFieldReport> _reportdata)
        {
            // The defaults decide the layout: "EBSFieldReportUni" when IsUnitronic is true,
            // otherwise "EBSFieldReportIkon".
            if (_project.SPDefaultValues.IsUnitronic())
            {
                Reporting.Instance.PrintFieldReport(GetRPTHeader(_project), _reportdata, "EBSFieldReportUni");
            }
            else
            {
                Reporting.Instance.PrintFieldReport(GetRPTHeader(_project), _reportdata, "EBSFieldReportIkon");
            }
        }

        /// <summary>
        /// Initiates the report
        /// </summary>
        public void DoEBSLoggerReport(SPUGBlast project, RPTEBSLoggerHeader header, List<RPTEBSLogger> reportData, string reportName)
        {
            // The logger and status reports take their layout name from the caller and differ only
            // in which Reporting method receives the header.
            Reporting.Instance.ShowLoggerReport(GetRPTHeader(project), header, reportData, reportName);
        }

        /// <summary>
        /// Initiates the report
        /// </summary>
        public void PrintEBSLoggerReport(SPUGBlast project, RPTEBSLoggerHeader _header, List<RPTEBSLogger> _reportData, string _reportName)
        {
            Reporting.Instance.PrintLoggerReport(GetRPTHeader(project), _header, _reportData, _reportName);
        }

        /// <summary>
        /// Initiates the report
        /// </summary>
        public void DoEBSStatusReport(SPUGBlast project, List<RPTEBSBlasterStatus> reportData, string reportName)
        {
            Reporting.Instance.PrintStatusReport(GetRPTHeader(project), reportData, reportName);
        }
    }
}
