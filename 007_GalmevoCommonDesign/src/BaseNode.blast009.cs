using Galmevo.EVLibrary;

namespace Galmevo.CommonDesign
{
    // Members of BaseNode that 009 (the underground blast) calls; piece written by blast009 until 007 holds them.
    public abstract partial class BaseNode
    {
        // Detonator flags a logger II upload reports for a position (SPIkonDetUpData.Flag), besides the FLAG_ values.
        public const byte IED_HOLE_NOT_DRILLED = 0x40;
        public const byte IED_DEFECTIVE = 0x41;
        public const byte IED_DHOLE = 0x42;
        public const byte IED_INPUT_INVALID = 0x43;
        public const byte IED_LOGGER_II_UNUSED_DET = 0x44;

        /// <summary>A node at the given point, on the given layer.</summary>
        protected BaseNode(T3DVector coords, ILayer layer) : this()
        {
            _Coords.AssignData(coords);
            _NotionalCoords.AssignData(coords);
            Layer = layer;
        }

        /// <summary>The ties and the lead-in at the node follow it (after it moved).</summary>
        public void UpdateTies()
        {
            foreach (BaseTie tie in _ForwardTies)
                tie.UpdatePosition();
            foreach (BaseTie tie in _BackwardTies)
                tie.UpdatePosition();
            Leadin?.UpdatePosition();
        }

        /// <summary>Puts the node into a row at the given place (appended when the place is past the end).</summary>
        public void SetPlaceInRow(BaseRow row, int index)
        {
            _Row?.Holes.Remove(this);
            _Row = row;
            if (row == null)
                return;
            if (index >= 0 && index < row.Holes.Count)
                row.Holes.Insert(index, this);
            else
                row.Holes.Add(this);
        }

        /// <summary>The lead-in that ties this node to a logger, if any; set when the lead-in is linked.</summary>
        public BaseLeadin Leadin { get; set; }

        /// <summary>1-based position of the node in the timing list written for a blaster (0 when not listed).</summary>
        public int IndexValue { get; set; }

        /// <summary>IndexValue of the next electronic node in the delay sequence (0 for the last).</summary>
        public int NextValue { get; set; }

        /// <summary>Order in which the hole fires, from the timing calculation (-1 when it does not fire).</summary>
        public int HoleFiringSequence { get; set; } = -1;

        /// <summary>Start of a move by a grip: the node is marked as moved.</summary>
        protected void StartMove()
        {
            MovedFlag = true;
        }

        /// <summary>The node's collar is reached by the firing (its nominal time is set).</summary>
        public bool IsCollarIsFiring()
        {
            return _NominalTime < MAX_FIRING_TIME;
        }
    }
}
