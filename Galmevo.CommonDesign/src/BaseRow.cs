using System;
using System.Collections.Generic;
using System.Xml;
using static QuateLio.UndoManager;
using Calnoza.Utils;
using Calnoza.Utils.IO;

using Galmevo.EVLibrary;

namespace Galmevo.CommonDesign
{
	/// <summary>
	/// A list of <see cref="BaseHole">BaseHole</see> objects, representing a row in the blast.
	/// </summary>
    [XSerializable]
	public class BaseRow : BaseLineObj
	{
        /// <summary>
        /// Placed above the tie rank (64), so a depth-first walk of the object tree normally
        /// reaches rows last.
        /// </summary>
        private const int ROW_RANK = 80;

        /// <summary>
        /// <see cref="GlobalId">GlobalId</see>.
        /// </summary>
        private string _GlobalId = Guid.NewGuid().ToString();

        internal BaseBaseline _Baseline;

        /// <summary>
        /// <see cref="ID">ID</see>.
        /// </summary>
		private string _ID = "";

        /// <summary>
        /// List of holes in the row.
        /// </summary>
        protected List<BaseNode> _Holes = new List<BaseNode>();

        /// <summary>
        /// Remembers the row's slot in its baseline between Unlink and Link, so relinking puts the
        /// row back at the same position. -1 means append at the end.
        /// </summary>
        private int _Index;

        /// <summary>
        /// The list of holes in the row.
        /// </summary>
        public List<BaseNode> Holes
        {
            get { return _Holes; }
        }

        /// <summary>
        /// The baseline assigned to this row.
        /// </summary>
        public BaseBaseline Baseline
        {
            get
            {
                return _Baseline;
            }
            set
            {
                SetBaseline(value);
            }
        }

        /// <summary>
        /// The row's name.
        /// </summary>
        /// <remarks>
        /// 	<para>Unless it's getting, this method should never be called directly from code.  Assign data, so the undo will work.  Use GetRowNum to get a number by which rows can be references.</para>
        /// </remarks>
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// A globally unique id for this row
        /// </summary>
        public string GlobalId
        {
            get { return _GlobalId; }
            set { _GlobalId = value; }
        }

        /// <summary>
        /// The number of holes in the row.
        /// </summary>
        public int Count
		{
			get { return _Holes.Count; }
		}

		/// <summary>
		/// A class to hold the information used by the row position calculations.
		/// </summary>
		private class CalRowPosData
		{
			/// <summary>
			/// The list of holes.
			/// </summary>
			public List<BaseNode> Nodes;

			/// <summary>
			/// General points for calculations.
			/// </summary>
			public T3DVector Pt1 = new T3DVector();

			/// <summary>
			/// General points for calculations.
			/// </summary>
			public T3DVector Pt2 = new T3DVector();

			/// <summary>
			/// The row's centre point.
			/// </summary>
			public T3DVector CentrePt = new T3DVector();
		}

        /// <summary>
        /// Check if any holes in the row are selected.
        /// </summary>
        /// <returns>True if any holes are selected.</returns>
        public bool HasSelected()
        {
            foreach (BaseNode _node in _Holes)
                if (_node.Selected)
                    return true;
            return false;
        }

        /// <summary>
        /// Add a hole to the row.
        /// </summary>
        /// <param name="ahole">The hole to be added.</param>
        public void AddHole(BaseNode ahole)
        {
            ahole._Row = this;
            _Holes.Add(ahole);
        }

        /// <summary>
        /// Clears all holes from the row.
        /// </summary>
        public void ClearHoles()
        {
            _Holes.Clear();
        }

		/// <summary>
		/// Calculate the placement of this row.
		/// </summary>
		/// <remarks>
		/// The row is ordered first and it's horizontal angle is derived next.<br />
		/// After that coordinates for the start and end as well as all hole notional points are calculated.<br />
		/// The holes are then reordered based on their notional position.
		/// </remarks>
		public void CalculatePosition()
		{
			// With fewer than two holes there is no direction to fit. Start, end and notional
			// coordinates are then left exactly as they were.
			if (Count < 2)
				return;

			// data block for row position calculation
			CalRowPosData data = new CalRowPosData();
			data.Nodes = _Holes;            
			// just use the sum of all hole coords for now
			data.CentrePt.Zero();

			// The centre is the plain mean of the hole coordinates, including Z. For holes at
			// (0,0), (4,0) and (8,3) it is (4,1).
			foreach (BaseNode node in _Holes) data.CentrePt.AddVector(node.Coords);
			data.CentrePt.Scale(1.0 / Convert.ToDouble(Count));			

			// find the radial maximum from the centre point
			double maxmag = 0.0; int maxi = 0;
			// Only the horizontal distance counts. The hole farthest from the centre in plan gives
			// the first guess for the row direction. When distances tie, the first such hole is
			// kept.
			for (int i = 0; i < this.Count; i++)
			{
				data.Pt1.AssignData(_Holes[i].Coords);
				data.Pt1.SubVector(data.CentrePt);
				data.Pt1.Z = 0.0;
				if (data.Pt1.Magnitude() > maxmag)
				{ 
					maxi = i;
					maxmag = data.Pt1.Magnitude(); 
				}
			}

			// horizontal angle of the furthest away hole
			data.Pt1.AssignData(_Holes[maxi].Coords);
			data.Pt1.SubVector(data.CentrePt);
			// This angle is measured from the centre to the outermost hole, while Z is still
			// present. It only seeds the search, so the leftover Z makes no difference.
			double theta = data.Pt1.HorzAngle();

			// now bracket and minimize the horizontal angle to find a normal to the row
			double min = theta; 
			// The search starts as a 0.05 rad interval at the seed. BracketData may widen or shift
			// it until it encloses a minimum of CalRowPosFtn.
			double max = min + 0.05; 
			double tpeak = 0.0;
			CalnozaUtils.BracketData(ref min, ref max, ref tpeak, new FunctionOfX(CalRowPosFtn), data);
			// Refines theta to a 0.0001 tolerance. The result is the horizontal direction that
			// minimises the summed squared perpendicular offsets of the holes, which is a
			// least-squares line through the centre.
			CalnozaUtils.FunctionMin(min, max, tpeak, 0.0001, new FunctionOfX(CalRowPosFtn), ref theta, data);

			// calculate a projection vector axis based on the functional minimized horizontal angle 
			// then calculate the min and maximum projection dot products
			double maxValue = 0.0;
			double minValue = 0.0;
			// The axis unit vector is (sin θ, cos θ, 0), so θ is measured from +Y toward +X.
			// CalRowPosFtn uses the same convention.
			data.Pt1.AssignValues(Math.Sin(theta), Math.Cos(theta), 0.0);
			foreach (BaseNode node in _Holes)
			{
				data.Pt2.AssignData(node.Coords);
				data.Pt2.Z = 0.0;
				// Z is cleared before the centre is subtracted, so the centre's Z goes into the
				// offset. The projected value still only uses X and Y, because the axis has no Z
				// component.
				data.Pt2.SubVector(data.CentrePt);

				// Gives the signed distance along the axis from the centre. Holes on opposite
				// sides of the centre get opposite signs.
				double value = data.Pt2.DotProduct(data.Pt1);

				data.Pt2.AssignData(data.Pt1);

				data.Pt2.Scale(value);
				data.Pt2.AddVector(data.CentrePt);
				
				// Each hole's notional point is its foot on the fitted axis, at the centre's
				// height.
				node.NotionalCoords = data.Pt2;

				// find min and maximum intercepts of the axis and the normals
				if (value > maxValue)
					maxValue = value;

				// Both extremes start at 0 and the centre is the mean, so minValue ≤ 0 ≤ maxValue
				// always holds. The row ends therefore lie on either side of the centre.
				if (value < minValue)
					minValue = value;
			}

			// define start and end tie point based on intercepts

			data.Pt2.AssignData(data.Pt1);
			data.Pt2.Scale(minValue);
			data.Pt2.AddVector(data.CentrePt);			
			// StartCoords and EndCoords are the outermost projections. Which end counts as the
			// start is decided by the sign of the fitted axis, not by the old hole order.
			StartCoords.AssignData(data.Pt2);

			data.Pt2.AssignData(data.Pt1);
			data.Pt2.Scale(maxValue);
			data.Pt2.AddVector(data.CentrePt);
			EndCoords.AssignData(data.Pt2);

			// derive a local axis coorinate system for the calculated axis.
			// find axis coordinates of the holes. 
			// sort order based on the axis coordinates  

			T3DTransform lcs = MakeLCSTransform();

			// Hole coordinates are expressed in the row's local frame, built from the new start
			// and end, so that local X orders the holes along the row.
			T3DVector[] values = new T3DVector[Count];
			for (int i = 0; i < Count; i++)
				values[i] = lcs.Invert(_Holes[i].Coords);

			// This is an in-place exchange sort that swaps holes and their local coordinates
			// together, so the two arrays stay aligned. Holes with equal X keep no guaranteed
			// order. The cost is O(n²) in the number of holes.
			for (int i = 0; i < Count - 1; i++)
			{
				for (int j = i + 1; j < Count; j++)
				{
					if (values[i].X > values[j].X)
					{
						BaseNode node = _Holes[i];
						_Holes[i] = _Holes[j];
						_Holes[j] = node;
						T3DVector val = values[i];
						values[i] = values[j];
						values[j] = val;
					}
				}
			}
		}

        /// <summary>
        /// Returns the index of this row in its <see cref="Baseline" />.
        /// </summary>
        /// <returns>The row's index or -1.</returns>
        public int RowIndex()
        {
            if (Baseline == null)
            {
                return -1;
            }
            return (Baseline.Rows.IndexOf(this));
        }

        /// <summary>
        /// Returns the reversed number of the row based on the current status of the <see cref="Baseline" />.
        /// </summary>
        /// <returns>The row's number or -1.</returns>
        public int GetRevRowNum()
        {
            if (_Baseline != null)
            {
                int index = Baseline.Rows.IndexOf(this);
                // Numbering is 1-based and counted from the far end. With 5 rows, the first row
                // gets 5 and the last gets 1.
                return (index > -1) ? Baseline.Rows.Count - index : -1;
            }
            return -1;
        }

        /// <summary>
        /// Returns the number of the row based on the current status of the <see cref="Baseline" />.
        /// </summary>
        /// <returns>The row's number or -1.</returns>
        public int GetRowNum()
        {
            if (_Baseline != null)
            {
                int index = Baseline.Rows.IndexOf(this);
                // Numbering is 1-based, so the first row in the baseline is 1. A row not found in
                // its baseline's list gives -1.
                return (index > -1) ? index + 1 : -1;
            }
            return -1;
        }

        /// <summary>
        /// Sets the notional coordinates of every hole in the row to its actual coordinates.
        /// </summary>
        public void SetNotionalNodeCoords()
        {
            foreach (BaseNode node in _Holes)
            {
                node.SetNotionalNodeCoords(node.Coords);
            }
        }

        /// <summary>
        /// Sets the row's baseline without creating an undo event.
        /// </summary>
        /// <param name="baseline">The baseline.</param>
        /// <remarks>To set a row baseline with undo support, use <see cref="BaseBaseline.AddRow">BaseBaseline.AddRow</see>.</remarks>
        private void SetBaseline(BaseBaseline baseline)
        {
            // Unlink has to run while the old baseline is still set, so the row is removed from
            // that baseline's Rows.
            Unlink();

            _Baseline = baseline;
            // Clearing the remembered index makes Link append the row to the end of the new
            // baseline instead of inserting it at the old slot.
            _Index = -1;

            Link();
        }
        /// <summary>
        /// This is the objective for the angle search. It sums the squared magnitude of each hole's
        /// horizontal offset crossed with the unit axis, which is the squared perpendicular
        /// distance to the axis. The value is smallest when the axis runs along the row.
        /// </summary>
        private double CalRowPosFtn(double theta, object dataBlock)
        {
            double rotSum = 0.0;
            CalRowPosData data = dataBlock as CalRowPosData;

            data.Pt1.AssignValues(Math.Sin(theta), Math.Cos(theta), 0.0);

            foreach (BaseNode node in data.Nodes)
            {
                data.Pt2.AssignData(node.Coords);
                data.Pt2.Z = 0.0;
                data.Pt2.SubVector(data.CentrePt);

                // Pt2 is replaced by a new vector here, so Pt2 ends up as a different object from
                // the one created in CalRowPosData.
                data.Pt2 = data.Pt2.CrossProduct(data.Pt1);
                rotSum += data.Pt2.MagnitudeSqr();
            }
            return rotSum;
        }

        /// <summary>
        /// Returns a string the characterizes the row.
        /// </summary>
        /// <returns>The row's text.</returns>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Returns false because BaseRows cannot be grouped, because it's defining aspect is its existance in a BaseLine.
        /// </summary>
        /// <returns>Always false.</returns>
        public override bool CanGroup()
        {
            return false;
        }

        /// <summary>
        /// Returns the top rank value for this type of object, since the row is usually the last object in the tree for a given depth-first search of the DOM.
        /// </summary>
        /// <returns>The rank.</returns>
        protected override int GetRank()
        {
            return ROW_RANK;
        }

        /// <summary>
        /// Deletes the row <em>and also all BaseHoles it contains</em>.  Unlinks everything from the DOM and the hole/row graph.
        /// </summary>
        /// <param name="withUndo">true to generate undo events.</param>
        /// <returns>true if the row was deleted.</returns>
        public override bool Delete(bool withUndo, bool massive)
        {
            // Holes are deleted from the end backwards, in case a hole's Delete removes it from
            // this list while the loop runs.
            for (int i = Count - 1; i >= 0; --i)
                Holes[i].Delete(withUndo, massive);
            // The index has to be captured before base.Delete unlinks the row, because RowIndex
            // returns -1 once the row has left its baseline.
            _Index = RowIndex();
            BaseBaseline baseLine = Baseline;
            bool result = base.Delete(withUndo, massive);
            // The rows after the deleted one are renumbered only when the deleted row was not the
            // last one. A row that was not in its baseline's list leaves _Index at -1, which still
            // passes this check.
            if (baseLine != null && _Index < baseLine.Count)
            {
                if (withUndo)
                {
                    baseLine.ClearUndoSnapShotFlags();
                    baseLine.TakeUndoSnapShot(_Index);
                }
                baseLine.UpdateRowPositions(_Index, false, true);
            }
            return result;
        }

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        public override void InvalidateCalculations()
        {
            base.InvalidateCalculations();
        }

        /// <summary>
        /// Assign the data from one <see cref="BaseRow" /> object to another.
        /// </summary>
        /// <param name="anObj">The object to assign from.</param>
        /// <param name="assignType">The assign type for internal undo event generation.</param>
        public override void AssignData(object anObj, AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            BaseRow otherBaseRow = anObj as BaseRow;
            if (otherBaseRow == null)
                throw new Exception("BaseRow.AssignData anObj is not a BaseRow");
            else
            {
                _ID = otherBaseRow._ID;
                if (assignType == AssignDataType.AssignAll)
                {
                    // The baseline, holes and GlobalId are copied only for AssignAll. Other assign
                    // types copy just the ID on top of the base data.
                    _Baseline = otherBaseRow._Baseline;
                    CalnozaUtils.CopyList(_Holes, otherBaseRow._Holes);
                    _GlobalId = otherBaseRow._GlobalId;
                }
            }
        }

        /// <summary>
        /// Sets up the object from an XML reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void ReadXml(XmlReader reader)
        {
            XmlExtendedReader extReader = reader as XmlExtendedReader;
            base.ReadXml(reader);
            // This reads the nested "BaseRow" block that WriteXml writes after the base class
            // data. The order of fields has to match WriteXml.
            extReader.ReadWrapper();
            _ID = extReader.ReadString("ID");
            extReader.ReadList("Holes", _Holes);
	        // When GlobalId is missing from the file, the current value is kept as the default.
	        _GlobalId = extReader.ReadString("GlobalId", _GlobalId);
	        
            extReader.EndWrapper();
            // Hole references that could not be resolved come back as null and are dropped. Every
            // remaining hole is then pointed back at this row.
            for (int i = (_Holes.Count - 1); i >= 0; --i)
            {
                BaseNode node = _Holes[i];
                if (node == null)
                    _Holes.RemoveAt(i);
                else
                {
                    node._Row = this;
                }
            }
        }

        /// <summary>
        /// Write the object to XML.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter extWriter = writer as XmlExtendedWriter;
            base.WriteXml(writer);
            extWriter.WriteWrapper("BaseRow");
            extWriter.WriteValue("ID", _ID);
            extWriter.WriteList("Holes", _Holes);
            extWriter.WriteValue("GlobalId", _GlobalId);
            extWriter.EndWrapper();
        }

        /// <summary>
        /// Connects this row into the DOM graph.  Reimplements <see cref="BaseLineObj.Link">BaseLineObj.Link</see>.
        /// </summary>
        public override void Link()
        {
            base.Link();
            if (Baseline != null)
            {
                if (_Index > -1)
                {
                    // Reinserts the row at the index saved by Unlink, which keeps undo and redo
                    // from changing the row order. That saved index must still be within the
                    // current row count.
                    Baseline.Rows.Insert(_Index, this);
                }
                else
                {
                    Baseline.Rows.Add(this);
                }
            }
            foreach (BaseHole hole in _Holes)
            {
                hole._Row = this;
            }
        }

        /// <summary>
        /// Disconnects this row from the DOM graph.  Reimplements <see cref="BaseLineObj.Unlink">BaseLineObj.Unlink</see>.
        /// </summary>
        public override void Unlink()
        {
            base.Unlink();
            if (Baseline != null)
            {
                // Saves the position before removal so that the next Link can restore it. If the
                // row was not in the list, this leaves -1, meaning append.
                _Index = Baseline.Rows.IndexOf(this);
                if (_Index >= 0)
                {
                    Baseline.Rows.Remove(this);
                }
            }
            foreach (BaseHole hole in _Holes)
            {
                hole._Row = null;
            }
        }

        /// <summary>
        /// Move the row using either a gripping system [normal] or by simple translation [tap on selected object].  Reimplements <see cref="BaseLineObj.Move">BaseLineObj.Move</see>.
        /// </summary>
        /// <param name="offset">The vector to move by.</param>
        /// <param name="grip">The grip to be moved by, or -1 for simple translation.</param>
        /// <remarks>
        /// 	<para>When a single row is selected and one of the two end grips is dragged out from the screen, the entire row is rotated the appropriate amont about the other end to move the dragged end to the correct location.<br />A tap on the selected row with no grip active translates the row to the correct spot.</para>
        /// 	<para>This function calls <see cref="BaseNode.TransformMove">TransformMove</see> on all the holes in the row.</para>
        /// </remarks>
        public override void Move(T3DVector offset, int grip)
        {
            T3DTransform aTrans = new T3DTransform();	// the transformation
            T3DVector pivotPoint = new T3DVector();	// a centre of rotation
            T3DVector movingVector = new T3DVector();	// the move vector

            // The end points are copied before StartMove and the transform, because the originals
            // may change once the move starts.
            T3DVector startCoordsClone = new T3DVector(StartCoords);
            T3DVector endCoordsClone = new T3DVector(EndCoords);

            StartMove();

            if (grip < 0)
            {
                aTrans.Translate(offset.X, offset.Y, offset.Z);
            }
            else
            {
                double hAngleInit;
                double hAngleEnd;

                if (grip == 0)	// hooking on the first coords
                {
                    pivotPoint.AssignData(EndCoords);
                    movingVector.AssignData(StartCoords);
                    movingVector.AddVector(offset);
                    movingVector.SubVector(pivotPoint);
                    // Dragging the start grip pivots the row about its end. The direction from the
                    // pivot to the start is the row's heading plus π.
                    hAngleInit = HorizontalAngle + Math.PI;
                    hAngleEnd = movingVector.HorzAngle();
                    startCoordsClone.AddVector(offset);
                }
                else	// hooking on the end coords
                {
                    pivotPoint.AssignData(StartCoords);
                    movingVector.AssignData(EndCoords);
                    movingVector.AddVector(offset);
                    movingVector.SubVector(pivotPoint);
                    hAngleInit = HorizontalAngle;
                    hAngleEnd = movingVector.HorzAngle();
                    endCoordsClone.AddVector(offset);
                }

                // trick is to make the change along a global Z axis and a rotation line 
                aTrans.Translate(-pivotPoint.X, -pivotPoint.Y, -pivotPoint.Z);
                // Rotations by zero are skipped. This only avoids doing no-op work.
                if (hAngleInit != 0.0)
                    aTrans.RotateAboutZ(hAngleInit);
                aTrans.RotateAboutY(Math.PI / 2.0 - movingVector.VertAngle());
                if (hAngleEnd != 0.0)
                    aTrans.RotateAboutZ(-hAngleEnd);
                aTrans.Translate(pivotPoint.X, pivotPoint.Y, pivotPoint.Z);
            }
            aTrans.ReadyToUse();

            // Holes are moved through TransformMove with scale 1 and angle 0, so a simple
            // translation and a grip rotation take the same path.
            TransformMove(aTrans, 1.0, 0.0, null, true);
        }

        /// <summary>
        /// Move the baseline by a  matrix transform.
        /// </summary>
        /// <param name="aMoveTrans">The 4D transform to move the baseline by.  See <see cref="T3DTransform" />.</param>
        /// <param name="scale">For future use - in transform usage, this should be 1.</param>
        /// <param name="angle">For future use - in transform usage, this should be 0.</param>
        /// <param name="provUndo">Generate undo events if set to true.</param>
        /// <remarks><p>This calls <see cref="BaseNode.TransformMove">TransformMove</see> on each <see cref="BaseHole">BaseHole</see> in the row.</p></remarks>
        public override void TransformMove(T3DTransform aMoveTrans, double scale, double angle, T3DTransform rotate, bool provUndo)
        {
            base.TransformMove(aMoveTrans, scale, angle, rotate, provUndo);
            foreach (BaseHole hole in _Holes)
            {
                hole.TransformMove(aMoveTrans, scale, angle, rotate, provUndo);
                hole.AfterMove();
            }
            MovedFlag = true;
        }

        /// <summary>
        /// Verifies the integrity of the row and all of its children.
        /// </summary>
        public override bool Verify(List<string> messages)
        {
            bool isOk = base.Verify(messages);
            // check my children
            for (int i = 0; i < _Holes.Count; ++i)
            {
                if (_Holes[i]._Row != this)
                {
                    messages.Add(string.Format("Row {0} hole {1} not connected", this._ID, i));
                    isOk = false;
                }
                // When an owner is set, every hole must belong to it. A hole that is missing is
                // reported as an orphan once for each such hole.
                if ((Owner != null) && (!(Owner.Contains(_Holes[i]))))
                {
                    messages.Add(string.Format("Row {0} orphan hole", this.GetID()));
                    isOk = false;
                }
            }
            // check my parent
            if (_Baseline != null && !(_Baseline.Rows.Contains(this)))
            {
                messages.Add(string.Format("Row {0} invalid baseline link", this._ID));
                isOk = false;
            }
            if ((Owner != null) && (_Baseline != null) && (!(Owner.Contains(_Baseline))))
            {
                messages.Add(string.Format("Row {0} orphan baseline link", this.GetID()));
                isOk = false;
            }
            return isOk;
        }

        ///<summary>
        /// Overridden GetID
        ///</summary>
        public override string GetID()
        {
            return _ID;
        }

        /// <summary>
        /// Drops the links to a baseline and to holes that are not in the owner.
        /// </summary>
        public override void AfterPaste()
        {
            // A pasted row keeps only the links that point into its new owner. With no owner,
            // every link is dropped.
            if (Owner == null || (_Baseline != null && !Owner.Contains(_Baseline)))
            {
                _Baseline = null;
            }
            for (int i = (_Holes.Count - 1); i >= 0; --i)
            {
                if (Owner == null || !Owner.Contains(_Holes[i]))
                {
                    _Holes.RemoveAt(i);
                }
            }
        }
    }
}
