/*
 * Holds one firing event (its node, event type, time, weight and deck values) and a list of such
 * events. The time is set when the event is created and can be changed later. ToString labels the
 * event by the node's ID for display.
 */
using System.Collections.Generic;
using QuateLio;
using Galmevo.EVLibrary;
using Galmevo.CommonDesign;

namespace Galmevo.SPUground
{
    public class SPFiringEvent
    {
        private double _Time;

        public double Weight;
        public BaseNode Node;
        public FiringEventType EventType;
        public int DeckTop;
        public int DeckBottom;
        public int DeckPos;
        public T3DVector DeckLoc;
        public int Charge;

        public SPFiringEvent(FiringEventType eventType, double time)
        {
            EventType = eventType;
            _Time = time;
        }

        public double Time
        {
            get { return _Time; }
            set { _Time = value; }
        }

        public double WeightInDisplayUnits
        {
            // The weight is converted on every read, so a change of display units alters this
            // result without touching Weight.
            get { return UnitsMgr.Convert(Weight, UnitType.Weight); }
        }

       public override string ToString()
        {
            // Holes are labelled by HoleID and other nodes by GetID; "f0" drops the decimals of
            // the time, e.g. 1234.6 becomes "1235".
            string id = Node is BaseHole ? ((Node as BaseHole).HoleID) : Node.GetID();

            return id + ": " + EventType.ToString() + ": " + Time.ToString("f0");
        }
    }

    public class SPFiringEvents
    {
        /// <summary>
        /// Events hands out this same list, so callers add and remove events through it.
        /// </summary>
        private List<SPFiringEvent> _Events = new List<SPFiringEvent>(); 

        public List<SPFiringEvent> Events 
        {
            get { return _Events; }
        }
    }
}
