/*
 * Wraps one ring for display in a timing-sequence list. At construction it copies the ring's
 * display name, start time, offset delay and time span, and classifies how the ring is triggered.
 * The copied values are not read from the ring again: StartTime and TimeSpan can be changed on the
 * item, while OffsetTime and the trigger type stay as captured. DisplayId and Mode turn this state
 * into row text, with optional indentation and a highlight flag.
 */
using System;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Calculations;

namespace Galmevo.SPUground.Classes
{
    public class TimeSequenceItem
    {
        TimeSequenceMgr _SequenceMgr = null;
        SPUGBasePlane _Ring = null;
        string _Id = null;
        double _OffsetTime = 0.0;   // in seconds
        double _TimeSpan = 0.0;   // in seconds
        double _StartTime = 0.0;    // Start time.
        ItemTimingMode _Type = ItemTimingMode.Manual;
        TimeSequenceItem _Parent = null;
        public string Id { get { return _Id; } }
        public double OffsetTime { get { return _OffsetTime; } }
        public double StartTime { get { return _StartTime; } set { _StartTime = value; } }
        public double TimeSpan { get { return _TimeSpan; } set { _TimeSpan = value; } }
        public ItemTimingMode ItemType { get { return _Type; } }
        public TimeSequenceItem Parent { get { return _Parent; } }

        /// <summary>
        /// Linked ring.
        /// </summary>
        internal SPUGBasePlane Ring { get { return _Ring; } }

        /// <summary>
        /// Display ring as indent or not?
        /// </summary>
        public bool Indent { get; set; }

        /// <summary>
        /// Display ring id with or without some indentation
        /// </summary>
        public string DisplayId
        {
            get
            {
                // An indented item gets three leading spaces, so an Id of "R5" is shown as "
                // R5".
                if (Indent)
                    return "   " + Id;

                return Id;
            }
        }

        /// <summary>
        /// Highlite with red color?
        /// </summary>
        public bool HighLite { get; set; }

        /// <summary>
        /// The ring must not be null, because its display name and timing are read immediately. The
        /// trigger checks run in order. A ring without AutoTiming is Manual whatever its parent. An
        /// auto-timed ring with no ParentTiming is FixedStart. Otherwise a SequenceMode of
        /// OffsetFromLast gives OffsetFromLast, and any other mode gives OffsetFromStart.
        /// </summary>
        public TimeSequenceItem(TimeSequenceMgr mgr, SPUGBasePlane ring, TimeSequenceItem parent, bool highLite, bool indent)
        {
            _SequenceMgr = mgr;
            _Ring = ring;
            _Id = ring.GetDisplayName();
            _Parent = parent;
            // determine trigger type
            if (!ring.AutoTiming)
                _Type = ItemTimingMode.Manual;
            else if (ring.ParentTiming == null)
                _Type = ItemTimingMode.FixedStart;
            else if (ring.SequenceMode == RingTimingMode.OffsetFromLast)
                _Type = ItemTimingMode.OffsetFromLast;
            else
                _Type = ItemTimingMode.OffsetFromStart;

            // The ring's timing values are copied as numbers at this point. Later changes to the
            // ring do not reach this item unless StartTime or TimeSpan is set on it.
            _StartTime = _Ring.StartTime;
            _OffsetTime = _Ring.ProgOffsetDelay;
            _TimeSpan = _Ring.TimeSpan;
            HighLite = highLite;
            Indent = indent;
        }

        public override string ToString()
        {
            return String.Format("Ring {0} starts at {1} offset time {2} type {3}", Id, StartTime, OffsetTime, _Type);
        }

        public string Mode {
            get
            {
                // For the two offset modes, the offset is appended with an "ms" suffix. An
                // OffsetTime of 25 under OffsetFromLast yields the stOffsetFromEnd text followed
                // by " 25ms". Any enum value not listed falls back to the manual label.
                switch (ItemType)
                {
                    case ItemTimingMode.FixedStart:
                        return Properties.strResources.stFixedStart;
                    case ItemTimingMode.Manual:
                        return Properties.strResources.stManual;
                    case ItemTimingMode.OffsetFromStart:
                        return Properties.strResources.stOffsetFromStart + String.Format(" {0}ms", OffsetTime);
                    case ItemTimingMode.OffsetFromLast:
                        return Properties.strResources.stOffsetFromEnd + String.Format(" {0}ms", OffsetTime);
                }
                return Properties.strResources.stManual;
            }
        }

    }
}
