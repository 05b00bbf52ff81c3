using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using static QuateLio.UndoManager;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// A point of the firing network (a hole, a connection point): where it is, the ties that
    /// leave and reach it, and when it fires. The timing calculation sets its nominal and mean
    /// firing times and variance (MAX_FIRING_TIME until it is reached); the node's own delays
    /// (detonators tied in at the collar) build up in NodeNominal, NodeMean and NodeVariance, and
    /// electronic detonators take their program time per horizon.
    /// </summary>
    public abstract partial class BaseNode : BaseEntity
    {
        public const double MAX_FIRING_TIME = 1.0e9;

        protected T3DVector _Coords = new T3DVector();
        protected T3DVector _NotionalCoords = new T3DVector();
        protected Guid _Guid;
        protected List<BaseTie> _ForwardTies = new List<BaseTie>();
        protected List<BaseTie> _BackwardTies = new List<BaseTie>();
        protected double _NominalTime = MAX_FIRING_TIME;
        protected double _MeanTime = MAX_FIRING_TIME;
        protected double _Variance;
        protected double _NodeNominal;
        protected double _NodeMean;
        protected double _NodeVariance;
        protected double _ProgramTime = ISResource.EBS_UNDEF_TIME;
        private HoleProgramState[] _HorizonProgramState = new HoleProgramState[CDDefinitions.MAX_HORIZONS];
        internal BaseRow _Row;

        /// <summary>The collar (a hole) or position of the node.</summary>
        public T3DVector Coords
        {
            get { return _Coords; }
            set { _Coords.AssignData(value); }
        }

        /// <summary>Where the node stands in its row's notional layout (electronic initiation).</summary>
        public T3DVector NotionalCoords
        {
            get { return _NotionalCoords; }
            set { _NotionalCoords.AssignData(value); }
        }

        public Guid Guid { get => _Guid; set => _Guid = value; }
        public List<BaseTie> ForwardTies => _ForwardTies;
        public List<BaseTie> BackwardTies => _BackwardTies;
        public BaseRow Row => _Row;
        public int RowIndex => _Row?.Holes.IndexOf(this) ?? -1;

        /// <summary>The id of the node's row that no other row shares ("" without a row).</summary>
        public string UniqueRowId()
        {
            return _Row?.GlobalId ?? "";
        }

        public double NominalTime { get { return _NominalTime; } set { _NominalTime = value; } }
        public double MeanTime { get { return _MeanTime; } set { _MeanTime = value; } }
        public double Variance { get { return _Variance; } set { _Variance = value; } }
        public double NodeNominal { get { return _NodeNominal; } set { _NodeNominal = value; } }
        public double NodeMean { get { return _NodeMean; } set { _NodeMean = value; } }
        public double NodeVariance { get { return _NodeVariance; } set { _NodeVariance = value; } }
        public double ProgramTime { get { return _ProgramTime; } set { SetProgramTime(value); } }

        /// <summary>The timing calculation's marks: done with this node, and the node it was reached from.</summary>
        public bool ProcessedFlag { get; set; }
        public BaseNode OriginNode { get; set; }

        /// <summary>The logging exceptions of the node (LoggingExceptionType bits).</summary>
        public int LoggingException { get; set; }

        /// <summary>How the electronic detonators of each horizon (from 1) were timed.</summary>
        public HoleProgramState[] HorizonProgramState => _HorizonProgramState;

        protected BaseNode()
        {
            _Guid = Guid.NewGuid();
        }

        protected virtual void SetProgramTime(double time)
        {
            _ProgramTime = time;
        }

        /// <summary>
        /// The node's program time set by the timing for one horizon (below 1: all of them),
        /// which are then timed automatically.
        /// </summary>
        public virtual void SetHorizonProgramTime(double value, int iHorizon)
        {
            _ProgramTime = value;
            for (int i = 0; i < _HorizonProgramState.Length; i++)
                if (iHorizon < 1 || i == iHorizon - 1)
                    _HorizonProgramState[i] = HoleProgramState.Auto;
        }

        public void SetHorizonToManual(int horizon)
        {
            int i = Math.Max(horizon, 1) - 1;
            if (i < _HorizonProgramState.Length)
                _HorizonProgramState[i] = HoleProgramState.Manual;
        }

        public void ClearHorizonProgramState()
        {
            for (int i = 0; i < _HorizonProgramState.Length; i++)
                _HorizonProgramState[i] = HoleProgramState.Unprogrammed;
        }

        /// <summary>
        /// Puts the initiation points of a hole's loading in the horizons its intercepts bound.
        /// </summary>
        public virtual void SetInitPointHorizons()
        {
            if (this is IBlastHoleData hole && hole.Loading != null)
                hole.Loading.SetInitPointHorizons(Enumerable.Range(1, hole.NumIntercepts).Select(hole.GetIntercept).ToArray());
        }

        public void SetNotionalNodeCoords(T3DVector coords)
        {
            _NotionalCoords.AssignData(coords);
        }

        /// <summary>The node fires: reached by the timing, or holding programmed electronic detonators.</summary>
        public virtual bool HasFiringEvent()
        {
            return _NominalTime < MAX_FIRING_TIME || ContainsProgrammedEBS();
        }

        public virtual bool HasInHoleFiringEvent() { return false; }
        public virtual bool ContainsEBS() { return false; }
        public virtual bool ContainsProgrammedEBS() { return false; }
        public virtual bool ContainsUnProgrammedEBS() { return false; }
        public virtual bool ContainsMisfire() { return false; }
        public virtual bool IsLoaded() { return false; }
        public virtual bool IsPartiallyLoaded() { return false; }
        public virtual bool IsFocussed() { return false; }
        public virtual int GetHoleType() { return 0; }
        public virtual int GetMaterialType() { return 0; }
        public virtual HoleStateType GetHoleState() { return HoleStateType.Designed; }
        public virtual void ClearAssignedHoleData() { }
        public virtual void ApplyProductSubstitutions(RMProductSubstitutions substitutions) { }
        public virtual void FindProductSubstitutions(RMProductSubstitutions substitutions) { }
        /// <summary>Adds the products of the ties leaving this node (each tie is counted at its start).</summary>
        public virtual void UpdateConsumption(RMConsumption consumption)
        {
            foreach (BaseTie tie in _ForwardTies)
                tie.UpdateConsumption(consumption);
        }
        public virtual void UpdateProductLength() { }
        public virtual void DeleteSelector(RMISSelector selector) { }

        public override T3DVector GetOrigin()
        {
            return _Coords;
        }

        public override int GripCount()
        {
            return 1;
        }

        public override T3DVector GetGrip(int grip)
        {
            return _Coords;
        }

        public override void Move(T3DVector offset, int grip)
        {
            base.Move(offset, grip);
            _Coords.AddVector(offset);
            _NotionalCoords.AddVector(offset);
            MovedFlag = true;
        }

        public override void TransformMove(T3DTransform aMoveTrans, double scale, double angle, T3DTransform rotate, bool provUndo)
        {
            base.TransformMove(aMoveTrans, scale, angle, rotate, provUndo);
            aMoveTrans.ApplyTransform(_Coords);
            MovedFlag = true;
        }

        public override void AssignData(object anObj, AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            if (anObj is BaseNode node)
            {
                _Coords.AssignData(node._Coords);
                _NotionalCoords.AssignData(node._NotionalCoords);
                _NominalTime = node._NominalTime;
                _MeanTime = node._MeanTime;
                _Variance = node._Variance;
                _ProgramTime = node._ProgramTime;
                LoggingException = node.LoggingException;
                Array.Copy(node._HorizonProgramState, _HorizonProgramState, _HorizonProgramState.Length);
                if (assignType != AssignDataType.Clone)
                {
                    _Row = node._Row;
                    CalnozaUtils.CopyList(_ForwardTies, node._ForwardTies);
                    CalnozaUtils.CopyList(_BackwardTies, node._BackwardTies);
                }
            }
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader r = reader as XmlExtendedReader;
            r.ReadWrapper();
            _Coords = (T3DVector)r.ReadObjectValue("Coords") ?? new T3DVector();
            _NotionalCoords = (T3DVector)r.ReadObjectValue("NotionalCoords") ?? new T3DVector(_Coords);
            _ProgramTime = r.ReadDouble("ProgramTime", ISResource.EBS_UNDEF_TIME);
            LoggingException = r.ReadInt("LoggingException", 0);
            HoleProgramState[] states = null;
            r.ReadArray("HorizonProgramState", ref states);
            if (states != null)
                Array.Copy(states, _HorizonProgramState, Math.Min(states.Length, _HorizonProgramState.Length));
            r.EndWrapper();
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteWrapper("BaseNode");
            w.WriteValue("Coords", _Coords);
            w.WriteValue("NotionalCoords", _NotionalCoords);
            w.WriteValue("ProgramTime", _ProgramTime);
            w.WriteValue("LoggingException", LoggingException);
            w.WriteArray("HorizonProgramState", _HorizonProgramState);
            w.EndWrapper();
        }

        // Members that 009 (the underground blast) calls.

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

        // Members that 009's tools call.

        /// <summary>The ties that start or end at the node.</summary>
        public int CountTies() => _ForwardTies.Count + _BackwardTies.Count;

        // Members that 009's timing playback calls.

        /// <summary>True for a hole whose charges fire with no in-hole delay (an instantaneous detonator).</summary>
        public bool IsInstantaneous()
        {
            return this is BaseHole hole && hole.Charges != null
                && hole.Charges.Where(x => x.NomInholeTime < MAX_FIRING_TIME).All(x => x.NomInholeTime == 0);
        }
    }
}
