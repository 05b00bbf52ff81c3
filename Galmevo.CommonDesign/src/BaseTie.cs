using System;
using System.Collections.Generic;
using System.Xml;
using static QuateLio.UndoManager;

using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Calnoza.Utils;
using Calnoza.Utils.IO;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// The base class for inter-hole ties representing either normal inhole ties or double ended ties.
    /// </summary>
    [XSerializable]
	public class BaseTie : BaseEntity
    {
        /// <summary>
        /// Ranked below rows (80).
        /// </summary>
        private const int TIE_RANK = 64;

        /// <summary>
        /// <see cref="Length">Length</see>.
        /// </summary>
        private double _Length;
        /// <summary>
        /// <see cref="Node1">Node1</see>.
        /// </summary>
        private BaseNode _Node1;
        /// <summary>
        /// <see cref="Node2">Node2</see>.
        /// </summary>
        private BaseNode _Node2;
        /// <summary>
        /// <see cref="TieType">TieType</see>.
        /// </summary>
        private InholeTieType _TieType;
        /// <summary>
        /// <see cref="InitiationPt">InitiationPt</see>.
        /// </summary>
        private InitiationPoint _InitiationPt;

        /// <summary>
        /// The <see cref="InholeTieType">tie type</see>.
        /// </summary>
        public enum InholeTieType
        {
            /// <summary>
            /// A normal inhole tie.
            /// </summary>
            Normal = 0,
            /// <summary>
            /// A double ended inhole tie.
            /// </summary>
            DoubleEnded = 1,
            /// <summary>
            /// A dowline extension initiation tie.
            /// </summary>
            Downline = 2,
            // The underground blast's names: a surface tie between collars is a normal one.
            Standard = Normal,
            Surface = Normal,
            DetToCollar = 3,
            DetToSurface = 4,
            PowerTube = 5,
            Primer = 6,
            ToePuck = 7,
            InholeCrossBased = 8,
            InholeReverseCrossBased = 9
        }

        /// <summary>
        /// The length of the tie.
        /// </summary>
        public double Length
        {
            get { return _Length; }
            set { _Length = value; }
        }

        /// <summary>
        /// The first node of the tie.
        /// </summary>
        public BaseNode Node1
        {
            get { return _Node1; }
            set { _Node1 = value; }
        }

        /// <summary>
        /// The second node of the tie.
        /// </summary>
        public BaseNode Node2
        {
            get { return _Node2; }
            set { _Node2 = value; }
        }

        /// <summary>
        /// The tie type.
        /// </summary>
        public InholeTieType TieType
        {
            get { return _TieType; }
            set { _TieType = value; }
        }

        /// <summary>
        /// An initiation point if this an initiation tie.
        /// </summary>
        public InitiationPoint InitiationPt
        {
            get { return _InitiationPt; }
            set { SetInitiationPt(value); }
        }

		/// <summary>
		/// Default Constructor
		/// </summary>
        public BaseTie()
			: base()
		{
			_Length = 0.0;
			_Node1 = null;
			_Node2 = null;
			_TieType = InholeTieType.Normal;
			_InitiationPt = null;
		}

		/// <summary>
		/// Constructor given two holes.  Automatically links the hierarchy.
		/// </summary>
		/// <param name="node1">The hole from which the tie starts.</param>
		/// <param name="node2">The hole at which th etie ends.</param>
		public BaseTie (BaseNode node1, BaseNode node2)
		{
			_Node1 = node1;
			_Node2 = node2;
            // node1 must be non-null, since the owner is taken from it. This constructor does not
            // link the tie into the nodes' tie lists.
            Owner = node1.Owner;
		}

        /// <summary>
        /// Move this object.
        /// </summary>
        public void UpdatePosition()
        {
            MovedFlag = true;
            // The length is recomputed from the current node coordinates before the product
            // lengths that rely on it. Both nodes must be set.
            CalcLength();
            UpdateProductLength();
            if (_InitiationPt != null)
                _InitiationPt.UpdateProductLength();
            InvalidateDisplay();
        }

        /// <summary>
        /// Calculates and returns the middle of all three axes.
        /// </summary>
        /// <returns>The tie's mid point.</returns>
        public T3DVector Get3DMidPoint()
        {
            return T3DVector.FindIntermediate(_Node1.Coords, _Node2.Coords, 0.5);
        }

        /// <summary>
        /// Flips a normal inhole tie.
        /// </summary>
        public void Flip()
        {
            if (_TieType == InholeTieType.Normal)
            {
                // Unlink comes before the swap so that the tie leaves the old nodes' forward and
                // backward lists. Link then adds it to the swapped lists. Unlink also detaches any
                // initiation point.
                Unlink();
                BaseNode node = _Node1;
                _Node1 = _Node2;
                _Node2 = node;
                Link();
                InvalidateDisplay();
                InvalidateCalculations();
            }
        }

		/// <summary>
		/// A placeholder for reimplementation in the various overriden classes.
		/// </summary>
		/// <returns>Subclass-dependent.</returns>
		public virtual string GetRID()
		{
			return "";
		}

        /// <summary>
        /// A placeholder for reimplementation in the various overriden classes.
        /// </summary>
        /// <returns>Subclass-dependent.</returns>
        public virtual RMISSelector GetSelector()
		{
			return null;
		}
        /// <summary>
        /// Gets a string reprsentation of the object.
        /// </summary>
        /// <returns>A string reprsentation of the object.</returns>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Makes a deep copy of the object, but does not link it into the DOM graph.
        /// </summary>
        /// <returns>A clone.</returns>
        public override object Clone()
        {
            // The node and initiation point references are shared with the source, not copied. The
            // clone is not linked into the graph.
            BaseTie tie = new BaseTie();
            tie.AssignData(this, AssignDataType.Clone);
            return tie;
        }

        /// <summary>
        /// Always returns false because this object cannot be grouped.
        /// </summary>
        /// <returns>false.</returns>
        public override bool CanGroup()
        {
            return false;
        }

        /// <summary>
        /// Assing the data from one object to this one.
        /// </summary>
        /// <param name="anObj">The object to copy from.</param>
        /// <param name="assignType">The assgin type.</param>
        public override void AssignData(object anObj, AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            BaseTie otherBaseTie = anObj as BaseTie;

            if (otherBaseTie == null)
                throw new Exception("BaseTie.AssignData anObj is not a BaseTie");
            else
            {
                _TieType = otherBaseTie._TieType;
                _Node1 = otherBaseTie._Node1;
                _Node2 = otherBaseTie._Node2;
                _InitiationPt = otherBaseTie._InitiationPt;
                _Length = otherBaseTie._Length;
            }
        }

        /// <summary>
        /// Links the gaph into the DOM.
        /// </summary>
        public override void Link()
        {
            base.Link();
            if (_Node1 != null && !_Node1.ForwardTies.Contains(this))
                _Node1.ForwardTies.Add(this);

            if (_Node2 != null && !_Node2.BackwardTies.Contains(this))
                _Node2.BackwardTies.Add(this);

            // Only non-normal ties starting on a hole refresh that hole's detonator data.
            if ((_TieType != InholeTieType.Normal) && (_Node1 is BaseHole))
                (_Node1 as BaseHole).UpdateGolddetsAfterEdit(false);
        }

        /// <summary>
        /// UnLinks the gaph from the DOM.
        /// </summary>
        public override void Unlink()
        {
            base.Unlink();

            if ((_Node1 != null) && (_Node1.ForwardTies.Contains(this)))
                _Node1.ForwardTies.Remove(this);

            if ((_Node2 != null) && (_Node2.BackwardTies.Contains(this)))
                _Node2.BackwardTies.Remove(this);

            // Unlinking clears both sides of the initiation point link. A later Link does not
            // restore it.
            if (_InitiationPt != null)
            {
                _InitiationPt.DLineExt = null;
                _InitiationPt = null;
            }
        }

        /// <summary>
        /// Sets up an object from an input XML reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader extReader = reader as XmlExtendedReader;
            extReader.ReadWrapper();
            _Node1 = extReader.ReadObjectValue("Hole1") as BaseNode;
            _Node2 = extReader.ReadObjectValue("Hole2") as BaseNode;
            // Hole1, Hole2, TieType and InitPoint are read inside the "BaseTie" block in the same
            // order WriteXml writes them.
            _TieType = (InholeTieType) extReader.ReadEnum("TieType", typeof(InholeTieType));
            _InitiationPt = extReader.ReadObjectValue("InitPoint") as InitiationPoint;
            extReader.EndWrapper();

            if (_InitiationPt != null)
            {
                _InitiationPt.DLineExt = this;
            }
            // These calls assume both holes were resolved. Unlike the rest of the class, a missing
            // node is not guarded against here.
            if (!_Node1.ForwardTies.Contains(this))
                _Node1.ForwardTies.Add(this);
            if (!_Node2.BackwardTies.Contains(this))
                _Node2.BackwardTies.Add(this);
            // The length is not stored in the XML. It is always recomputed from the node
            // coordinates when the tie is loaded.
            UpdatePosition();
        }

        /// <summary>
        /// Writes an object to an output XML writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter extWriter = writer as XmlExtendedWriter;
            extWriter.WriteWrapper("BaseTie");
            extWriter.WriteObjectRef("Hole1", _Node1);
            extWriter.WriteObjectRef("Hole2", _Node2);
            extWriter.WriteValue("TieType", _TieType);
            extWriter.WriteObjectRef("InitPoint", _InitiationPt);
            extWriter.EndWrapper();
        }
        /// <summary>
        /// Not used.  Here for the interface implementation.
        /// </summary>
        /// <param name="offset">The offset vector.</param>
        /// <param name="grip">The grip number.</param>
        public override void Move(T3DVector offset, int grip)
        {
        }

        /// <summary>
        /// Deletes this oibject.
        /// </summary>
        /// <param name="withUndo">Whether or not to generate an undo event.</param>
        /// <returns>true if the tie was deleted.</returns>
        public override bool Delete(bool withUndo = true, bool massive = false)
        {
            return base.Delete(withUndo, massive);
        }

        /// <summary>
        /// Invalidates calculations.
        /// </summary>
        public override void InvalidateCalculations()
        {
            base.InvalidateCalculations();
            // Owner must be non-null here. Changing a tie invalidates both the timing and the
            // hookup.
            Owner.Invalidate(SPInvalidationSet.INVLD_TIMING);
            Owner.Invalidate(SPInvalidationSet.INVLD_HOOKUP);
        }

        /// <summary>
        /// Returns the midpoint.
        /// </summary>
        /// <returns>The midpoint.</returns>
        public override T3DVector GetOrigin()
        {
            return Get3DMidPoint();
        }

        /// <summary>
        /// Applies an extended matrix transform to the tie.
        /// </summary>
        /// <param name="aMoveTrans">The <see cref="T3DTransform">transformation</see> transformation matrix.</param>
        /// <param name="scale">Currently unused (1.0).</param>
        /// <param name="angle">Currently unused (0.0).</param>
        /// <param name="provUndo">True to generate undo events.</param>
        public override void TransformMove(T3DTransform aMoveTrans, double scale, double angle, T3DTransform rotate, bool provUndo)
        {
            // Ties follow their nodes, so no geometry is changed here. The tie is only flagged as
            // moved.
            MovedFlag = true;
        }

        /// <summary>
        /// Iterable through a collection of all the grips, which at present is a single grips at the midpoint.
        /// </summary>
        /// <returns>An iterator that return all the grip points.</returns>
        public override IEnumerable<T3DVector> Grips()
        {
            yield return Get3DMidPoint();
        }

        /// <summary>
        /// Returns the grip.
        /// </summary>
        /// <param name="grip">The grip number.  Ignored because it always returns the midpoint.</param>
        /// <returns>The midpoint.</returns>
        public override T3DVector GetGrip(int grip)
        {
            return Get3DMidPoint();
        }

        /// <summary>
        /// Returns one, which eventually will be changed to the number of grips.
        /// </summary>
        /// <returns>Always returns 1.</returns>
        public override int GripCount()
        {
            return 1;
        }

        /// <summary>
        /// Includes the two node points.
        /// </summary>
        /// <param name="extents">The extents to add to.</param>
        public override void GetExtents(T3DRectPrism extents)
        {
            if (_Node1 != null) extents.Include(_Node1.Coords);
            if (_Node2 != null) extents.Include(_Node2.Coords);
        }

        /// <summary>
        /// Returns the top rank of tie type objects, since a tie is usually the last item in a depth-first search of the graph.
        /// </summary>
        /// <returns>The rank.</returns>
        protected override int GetRank()
        {
            return TIE_RANK;
        }
        /// <summary>
        /// Check the tie hooks up.
        /// </summary>
        /// <returns>false if the hook up is invalid.</returns>
        public override bool  Verify(List<string> messages)
        {
        	// The ID is looked up only when both nodes are present. Otherwise the messages use an
        	// empty ID.
        	string tieID = "";
            bool isOk = base.Verify(messages);
            if (_Node1 != null && _Node2 != null)
            	tieID = GetID ();
            if (_Node1 == null)
            {
                messages.Add(string.Format("Null Node1 in tie {0}", tieID));
                isOk = false;
            }
            if ((_Node1 != null) && (!(_Node1.ForwardTies.Contains(this))))
            {
                messages.Add(string.Format("Tie originating {0} not in forward links", _Node1.GetID()));
                isOk = false;
            }
            if (_Node2 == null)
            {
                messages.Add(string.Format("Null Node2 in tie {0}", tieID));
                isOk = false;
            }
            if ((_Node2 != null) && (!(_Node2.BackwardTies.Contains(this))))
            {
                messages.Add(string.Format("Tie ending on {0} not in backward links", _Node2.GetID()));
                isOk = false;
            }
            if (_InitiationPt != null)
            {
                if (_InitiationPt.DLineExt != this)
                {
                    messages.Add(string.Format("Initiation point extension not connected in tie {0}", tieID));
                    isOk = false;
                }
                // An initiation point requires a DoubleEnded or Downline tie. DoubleEnded must
                // start on a hole that owns the point, and Downline must end on such a hole.
                if (_TieType == InholeTieType.Normal)
                {
                    messages.Add(string.Format("Tie {0} type invalid with attached initiation point", tieID));
                    isOk = false;
                }
                else if (_TieType == InholeTieType.DoubleEnded)
                {
                    if (!(_Node1 is BaseHole))
                    {
                        messages.Add(string.Format("Tie {0} DoubleEnded type not starting on Basehole", tieID));
                        isOk = false;
                    }
                    else if (!((_Node1 as BaseHole).Loading.InitPoints.Contains(_InitiationPt)))
                    {
                        messages.Add(string.Format("Tie {0} DoubleEnded init point not found in node1", tieID));
                        isOk = false;
                    }
                }
                else
                {
                    if (!(_Node2 is BaseHole))
                    {
                        messages.Add(string.Format("Tie {0} Downline ext type not ending on Basehole", tieID));
                        isOk = false;
                    }
                    else if (!((_Node2 as BaseHole).Loading.InitPoints.Contains(_InitiationPt)))
                    {
                        messages.Add(string.Format("Tie {0} DownlineExt init point not found in node1", tieID));
                        isOk = false;
                    }
                }
            }
            if (_Length < 0.0)
            {
                messages.Add(string.Format("Tie {0} invalid length ", GetID()));
                isOk = false;
            }
            return isOk;
        }

        /// <summary>
        /// Determines whether the tie can be culled from the view.
        /// </summary>
        /// <param name="editor">The current view.</param>
        /// <returns>True if neither node is in view.</returns>
        public override bool CheckForViewCulling(IEditView editor)
        {
            // Null coordinates are passed to the clip test when a node is missing.
            return !editor.CheckPointInClipBox(Node1?.Coords) && !editor.CheckPointInClipBox(Node2?.Coords);
        }

        /// <summary>
        /// An interface for subclass reimplementation.
        /// </summary>
        public virtual void UpdateConsumption(RMConsumption consumption)
		{
		}

        /// <summary>
        /// An interface for subclass reimplementation.
        /// </summary>
        public virtual void UpdateProductLength ()
        {
        }

        /// <summary>
        /// An interface for subclass reimplementation.
        /// </summary>
        /// <returns>False.</returns>
        public virtual bool IsEBS()
        {
            return false;
        }
        /// <summary>
        /// An interface for subclass reimplementation.
        /// </summary>
        /// <returns>0.</returns>
        public virtual double NomDelay()
        {
            return 0.0;
        }
        /// <summary>
        /// An interface for subclass reimplementation.
        /// </summary>
        /// <returns>0.</returns>
        public virtual double MeanDelay()
        {
            return 0.0;
        }
        /// <summary>
        /// An interface for subclass reimplementation.
        /// </summary>
        /// <returns>0.</returns>
        public virtual double Variance()
        {
            return 0.0;
        }

        /// <summary>
        /// The name is a bit of a misnomer.  Firing modes wewre used on general loads and being bidirectional was a validation requirement.  Now general loads are gone and so is this.
        /// </summary>
        /// <returns>Always true.</returns>
        public virtual bool IsBidirectional()
        {
            return true;
        }

        private void CalcLength()
        {
            var dx = _Node1.Coords.X - _Node2.Coords.X;
            var dy = _Node1.Coords.Y - _Node2.Coords.Y;
            var dz = _Node1.Coords.Z - _Node2.Coords.Z;

            // This is the straight 3D distance. For nodes at (0,0,0) and (3,4,12), the length is
            // 13.
            _Length = Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        private void SetInitiationPt(InitiationPoint initPt)
        {
            _InitiationPt = initPt;
            if (_InitiationPt != null)
            {
                // Keeps the back-reference DLineExt pointing at this tie. A null point leaves the
                // previous point's DLineExt unchanged.
                _InitiationPt.DLineExt = this;
            }
        }
    }
}
