/*
 * Keeps a flat, ordered list of timing items built from the owner's rings, and edits the timing
 * links and offsets between rings. Rings form chains through ParentTiming and ChildTiming.
 * FillSequenceList walks each chain from its head, derives each auto-timed child's start from its
 * parent, and wraps each ring in a TimeSequenceItem whose Parent is the previous item in the
 * chain. Each editing method that succeeds marks the rings it touches for undo when asked, changes
 * their links or timing fields, and ends by calling Update, which clears and rebuilds the whole
 * list. Item objects from before an edit are therefore replaced, and list positions can shift.
 */
using Calnoza.Utils;
using C5;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using QuateLio;
using System.Collections.Generic;
using System.Linq;

namespace Galmevo.SPUground.Calculations
{
    public class TimeSequenceMgr : ICalculation
    {
        /// <summary>
        /// Supplies the rings and the undo manager; it must be set before any edit or rebuild,
        /// since both dereference it.
        /// </summary>
        IRingOwner _Owner = null;
        /// <summary>
        /// Chain heads come first, sorted by ID and each followed by its auto-timed descendants;
        /// manual rings come last.
        /// </summary>
        HashedArrayList<TimeSequenceItem> _Sequence = null;

        /// <summary>
        /// The casts require the owner to be both an IRingOwner and an IEntityOwner; assigning a
        /// non-null value that is not an IRingOwner throws InvalidCastException.
        /// </summary>
        public IEntityOwner Owner
        {
            get { return (IEntityOwner)_Owner; }
            set { _Owner = (IRingOwner)value; }
        }

        /// <summary>
        /// Leaves the owner unset and the list empty; the list stays empty until Owner is set and
        /// an edit or Update(mask, problems) rebuilds it.
        /// </summary>
        public TimeSequenceMgr()
        {
            _Sequence = new HashedArrayList<TimeSequenceItem>();
        }

        public TimeSequenceMgr(IRingOwner owner)
        {
            _Owner = owner;
            _Sequence = new HashedArrayList<TimeSequenceItem>();
            // Builds the list at once, so Items and ItemAtIndex work right after construction.
            FillSequenceList();
        }

        /// <summary>
        /// Sets offset and mode together, and only for rings that have a timing parent. FixedStart
        /// is rejected here because SetRingFixedStart handles it. Manual turns AutoTiming off and
        /// every other accepted mode turns it on; Invalid leaves SequenceMode as it was.
        /// </summary>
        public bool UpdateRingOffsetData(TimeSequenceItem item, double newOffset, ItemTimingMode mode, bool withUndos)
        {
            if (item.Ring.ParentTiming == null || mode == ItemTimingMode.FixedStart)
                return false;

            // Undo marking comes before any field changes, so the mark is taken while the ring is
            // still unchanged.
            if (withUndos)
                _Owner.UndoManager.MarkForEditUndo(item.Ring);
            item.Ring.ProgOffsetDelay = newOffset;
            if (mode == ItemTimingMode.Manual)
                item.Ring.AutoTiming = false;
            else
                item.Ring.AutoTiming = true;
            // ItemTimingMode.OffsetFromStart and OffsetFromLast have the same ordinals as
            // RingTimingMode (2 and 3), so the cast keeps their meaning; for example,
            // OffsetFromLast (3) becomes RingTimingMode.OffsetFromLast (3).
            if (mode == ItemTimingMode.OffsetFromLast || mode == ItemTimingMode.OffsetFromStart)
                item.Ring.SequenceMode = (RingTimingMode)mode;

            Update();
            return true;
        }

        /// <summary>
        /// Changes only the offset of a ring that has a parent and forces AutoTiming on, leaving
        /// its SequenceMode as it is.
        /// </summary>
        public bool UpdateRingOffsetTime(TimeSequenceItem item, double newOffset, bool withUndos)
        {
            if (item.Ring.ParentTiming == null)
                return false;

            if (withUndos)
                _Owner.UndoManager.MarkForEditUndo(item.Ring);
            item.Ring.ProgOffsetDelay = newOffset;
            item.Ring.AutoTiming = true;

            Update();
            return true;
        }

        /// <summary>
        /// Uses the same checks and mode handling as UpdateRingOffsetData, but leaves
        /// ProgOffsetDelay unchanged.
        /// </summary>
        public bool UpdateRingOffsetMode(TimeSequenceItem item, ItemTimingMode mode, bool withUndos)
        {
            if (item.Ring.ParentTiming == null || mode == ItemTimingMode.FixedStart)
                return false;

            if (withUndos)
                _Owner.UndoManager.MarkForEditUndo(item.Ring);
            if (mode == ItemTimingMode.Manual)
                item.Ring.AutoTiming = false;
            else
                item.Ring.AutoTiming = true;
            if (mode == ItemTimingMode.OffsetFromLast || mode == ItemTimingMode.OffsetFromStart)
                item.Ring.SequenceMode = (RingTimingMode)mode;

            Update();
            return true;
        }

        /// <summary>
        /// Only chain heads carry a programmed start; a ring with a parent returns false, because
        /// FillSequenceList derives its start from the parent.
        /// </summary>
        public bool UpdateStartTime(TimeSequenceItem item, double newStart, bool withUndos)
        {
            if (item.Ring.ParentTiming != null)
                return false;

            if (withUndos)
                _Owner.UndoManager.MarkForEditUndo(item.Ring);
            item.Ring.ProgStartTime = newStart;
            item.Ring.AutoTiming = true;

            Update();
            return true;
        }

        /// <summary>
        /// Always returns true. A ring with a parent is cut from that parent but keeps its own
        /// child, so it becomes the head of the chain that starts at it, with the given start.
        /// </summary>
        public bool SetRingFixedStart(TimeSequenceItem item, double newStart, bool withUndos)
        {
            SPUGBasePlane ring = item.Ring;
            if (withUndos)
            {
                _Owner.UndoManager.MarkForEditUndo(item.Ring);
            }

            if (ring.ParentTiming != null)
            {
                //Unlink the ring from its parent.
                ring.ParentTiming.ChildTiming = null;
                ring.SetTimingLinks(null, ring.ChildTiming);
            }

            ring.AutoTiming = true;
            ring.ProgStartTime = newStart;
            Update();
            return true;
        }

        /// <summary>
        /// Inserts the ring right after parent, between parent and parent's former child. It
        /// returns false if parent is among the ring's descendants, since linking would close a
        /// loop; for A→B→C, making C the parent of A fails.
        /// </summary>
        public bool SetRingParent(TimeSequenceItem item, TimeSequenceItem parent, bool withUndos)
        {
            SPUGBasePlane ring = item.Ring;
            SPUGBasePlane newParent = parent.Ring;

            SPUGBasePlane child = ring.ChildTiming;
            while (child != null)
            {
                if (child == newParent)
                    return false;
                child = child.ChildTiming;
            }
            if (withUndos)
            {
                _Owner.UndoManager.MarkForEditUndo(ring);
            }

            ring.Unlink();
            //Make sure timing links are set before linking
            ring.SetTimingLinks(newParent, newParent.ChildTiming);
            ring.Link();
            ring.AutoTiming = true;

            Update();
            return true;
        }

        /// <summary>
        /// a,b,...,z,0,...,n: return a.ParentTiming = null (fixed start); a.ChildTiming = b.ParentTiming = parent;
        /// </summary>
        public bool AddTimingChain(TimeSequenceItem[] rings, TimeSequenceItem parent, bool withUndos)
        {
            // Links the items in array order into one chain, under parent if one is given;
            // otherwise the first item becomes a fixed-start head at its current StartTime. For
            // example, [A,B,C] with parent P gives P→A→B→C, and with no parent gives A→B→C. The
            // results of SetRingParent are not checked, and each call also rebuilds the list.
            if (rings.Length == 0)
                return false;

            TimeSequenceItem newParent = parent;
            int iStart = 0;
            if (parent == null)
            {
                SetRingFixedStart(rings[0], rings[0].Ring.StartTime, withUndos);
                newParent = rings[0];
                iStart = 1;
            }
            for (int i = iStart; i < rings.Length; i++)
            {
                SetRingParent(rings[i], newParent, withUndos);
                newParent = rings[i];
            }
            Update();
            return true;
        }

        public bool ReverseOrder(int startIndex, int lastIndex, bool withUndos)
        {
            // Indices are positions in _Sequence; at least two items are needed, and start must
            // come before last.
            if (startIndex < 0 || lastIndex < 0 || lastIndex > _Sequence.Count - 1 || startIndex >= lastIndex)
                return false;

            TimeSequenceItem start = _Sequence[startIndex];
            TimeSequenceItem end = _Sequence[lastIndex];

            // is this really a timing chain? _Sequence could be in the order: A, B, C; and exchange(A, C) should return false. 
            List<TimeSequenceItem> timingChain = new List<TimeSequenceItem>();
            // Walks Parent links upward from the last item; reaching null before start means the
            // two items are not in one chain. For X→A→B→C with start A and end C, timingChain
            // becomes [C, B, A].
            while (end != null)
            {
                timingChain.Add(end);
                if (end == start)
                    break;
                end = end.Parent;
            }
            if (end == null)
                return false;


            // Each collected ring except start is relinked between the growing new parent and
            // start, beginning under start's own parent. In the example, C goes between X and A,
            // then B goes between C and A, giving X→C→B→A.
            SPUGBasePlane parent = start.Ring.ParentTiming;
            for (int i = 0; i < timingChain.Count - 1; i++)
            {
                if (withUndos)
                    _Owner.UndoManager.MarkForEditUndo(timingChain[i].Ring);
                timingChain[i].Ring.Unlink();
                //Make sure timing links are set before linking
                timingChain[i].Ring.SetTimingLinks(parent, start.Ring);
                timingChain[i].Ring.Link();
                parent = timingChain[i].Ring;
            }

            Update();
            return true;
        }

        public bool MoveUpInSequence(TimeSequenceItem item, bool withUndos)
        {
            // Swaps the ring with its parent by relinking it between the grandparent and the
            // parent, so G→P→R becomes G→R→P. If P is a chain head, R is linked with a null
            // parent.
            if (item.Ring.ParentTiming == null)
                return false;

            SPUGBasePlane parent = item.Ring.ParentTiming;
            if (withUndos)
                _Owner.UndoManager.MarkForEditUndo(item.Ring);
            item.Ring.Unlink();
            //Make sure timing links are set before linking
            item.Ring.SetTimingLinks(parent.ParentTiming, parent);
            item.Ring.Link();
            item.Ring.AutoTiming = true;

            Update();
            return true;
        }

        public bool MoveDownInSequence(TimeSequenceItem item, bool withUndos)
        {
            // Swaps the ring with its child by relinking it between the child and the grandchild,
            // so R→C→D becomes C→R→D.
            if (item.Ring.ChildTiming == null)
                return false;

            SPUGBasePlane child = item.Ring.ChildTiming;
            if (withUndos)
                _Owner.UndoManager.MarkForEditUndo(item.Ring.ChildTiming);
            item.Ring.Unlink();
            //Make sure timing links are set before linking
            item.Ring.SetTimingLinks(child, child.ChildTiming);
            item.Ring.Link();
            item.Ring.AutoTiming = true;

            Update();
            return true;
        }

        /// <summary>
        /// Returns the live list, not a copy; it is cleared and refilled on every edit.
        /// </summary>
        public IEnumerable<TimeSequenceItem> Items()
        {
            return _Sequence;
        }

        public TimeSequenceItem ItemAtIndex(int index)
        {
            return _Sequence[index];
        }

        /// <summary>
        /// Lookup is deferred: indices are read only when the result is enumerated, so an edit made
        /// in between yields items from the rebuilt list.
        /// </summary>
        public IEnumerable<TimeSequenceItem> ItemsAtIndices(int[] indices)
        {
            foreach (int i in indices)
                yield return _Sequence[i];
        }

        /// <summary>
        /// Returns a snapshot copy that survives later rebuilds.
        /// </summary>
        public TimeSequenceItem[] ToArray()
        {
            return _Sequence.ToArray();
        }

        private void Update()
        {
            _Sequence.Clear();
            FillSequenceList();
        }

        private void FillSequenceList()
        {
            // Flips once per chain and once per manual ring, so neighbouring groups get opposite
            // flags.
            bool gray = false;
            List<SPUGBasePlane> ordered = new List<SPUGBasePlane>();
            List<SPUGBasePlane> manual = new List<SPUGBasePlane>();
            foreach (SPUGBasePlane ring in _Owner.Rings)
            {
                // Chain heads are auto rings with no parent, or manual rings whose child is auto;
                // other manual rings go to the manual list. Auto rings that have a parent are
                // skipped here and enter the list only through the chain walk from their head.
                if ((ring.ParentTiming == null && ring.AutoTiming) || (!ring.AutoTiming && ring.ChildTiming != null && ring.ChildTiming.AutoTiming))
                    ordered.Add(ring);
                else
                    if (!ring.AutoTiming)
                        manual.Add(ring);
            }
            // Heads and manual rings are each ordered by ID, so the list order does not depend on
            // the owner's ring order.
            ordered.Sort(new DynamicComparer<SPUGBasePlane>("ID ASC"));
            manual.Sort(new DynamicComparer<SPUGBasePlane>("ID ASC"));
            foreach (SPUGBasePlane ring in ordered)
            {
                // An auto head starts at its programmed start; a manual head keeps its current
                // StartTime.
                if (ring.AutoTiming)
                    ring.StartTime = ring.ProgStartTime;
                TimeSequenceItem item = new TimeSequenceItem(this, ring, null, gray, false);
                _Sequence.Add(item);
                SPUGBasePlane child = ring.ChildTiming;
                if (child == null || child.AutoTiming || ring.AutoTiming)
                {
                    SPUGBasePlane parent = ring;
                    TimeSequenceItem parentItem = item;
                    // The head's times are updated before its first child reads StartTime and
                    // TimeSpan.
                    parent.UpdateAutoTimes();
                    parent.UpdateInterval();
                    item.StartTime = ring.StartTime;
                    item.TimeSpan = ring.TimeSpan;
                    // A manual child ends the chain and is listed separately: as a head if its own
                    // child is auto, otherwise in the manual list.
                    if (child != null && !child.AutoTiming)
                        child = null;
                    while (child != null)
                    {
                        // A child's start is the parent's start plus the offset, plus the parent's
                        // span for OffsetFromLast. With parent start 100, span 40 and offset 10,
                        // this gives 110 for OffsetFromStart and 150 for OffsetFromLast.
                        child.StartTime = parent.StartTime + child.ProgOffsetDelay;
                        if (child.SequenceMode == RingTimingMode.OffsetFromLast)
                            child.StartTime += parent.TimeSpan;
                        item = new TimeSequenceItem(this, child, parentItem, gray, true);
                        _Sequence.Add(item);
                        parent = child;
                        parentItem = item;
                        child = child.ChildTiming;
                        if (child != null && !child.AutoTiming)
                            child = null;
                        // Updating this ring now means its times are current when its own child is
                        // placed in the next iteration.
                        parent.UpdateAutoTimes();
                        parent.UpdateInterval();
                    }
                    gray = !gray;
                }
            }

            // These rings keep their StartTime as it is; only their interval is refreshed.
            foreach (SPUGBasePlane ring in manual)
            {
                TimeSequenceItem item = new TimeSequenceItem(this, ring, null, gray, false);
                gray = !gray;
                ring.UpdateInterval();
                item.StartTime = ring.StartTime;
                item.TimeSpan = ring.TimeSpan;
                _Sequence.Add(item);
            }
        }

        public void Update(IInvalidationSet mask, List<string> problems)
        {
            // Only time-sequence or timing invalidations trigger a rebuild; other flags are
            // ignored.
            if (mask.IsInvalid(SPInvalidationSet.INVLD_TIMESEQUENCE) || mask.IsInvalid(SPInvalidationSet.INVLD_TIMING))
                this.Update();
        }
    }
}
