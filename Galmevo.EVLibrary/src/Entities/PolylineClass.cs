/*
 * Keeps an ordered list of vertices that make up a set of points, an open polyline or a closed
 * polygon, as chosen by PolylineType. The same type decides how the vertices become line segments
 * and DXF entities. Moving by grip shifts one vertex or all of them, and transforms change each
 * vertex in place. Clone and AssignData build a fresh list of copied vectors, so two entities
 * never share vertex objects. The XML form holds the type, the optional label and the vertex list.
 */
using Galmevo.EVLibrary.Classes;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Calnoza.Utils.IO;
using QuateLio;

namespace Galmevo.EVLibrary.Entities
{
    /// <summary>
    /// A set of points, an open polyline or a closed polygon (PolylineType); each vertex is a
    /// grip.
    /// </summary>
    [XSerializable]
    public class PolylineClass : BaseEntity, ICoordinateList
    {
        /// <summary>
        /// The list order is the drawing order; for a polygon the last vertex joins back to the
        /// first.
        /// </summary>
        List<T3DVector> _CoordsList = new List<T3DVector>();

        public PolylineClass()
        {
        }

        public PolylineClass(PolylineClassType type)
        {
            PolylineType = type;
        }

        public PolylineClass(PolylineClassType type, ILayer layer) : this(type)
        {
            Layer = layer;
        }

        /// <summary>
        /// A polygon or polyline with the helper polyline's points.
        /// </summary>
        public PolylineClass(ILayer layer, EVPolyline polyline) : this(polyline.Closed ? PolylineClassType.Polygon : PolylineClassType.Polyline, layer)
        {
            // Each vertex is copied so that the new entity does not share vectors with the helper
            // polyline.
            foreach (T3DVector p in polyline.CoordsList)
                _CoordsList.Add(new T3DVector(p));
        }

        public PolylineClassType PolylineType { get; set; } = PolylineClassType.Polyline;
        public List<T3DVector> CoordsList
        {
            get { return _CoordsList; }
            // Setting null gives an empty list; any other list is kept as it is, not copied.
            set { _CoordsList = value ?? new List<T3DVector>(); }
        }
        public int Count => _CoordsList.Count;
        /// <summary>
        /// Only the Polygon type counts as closed; a Points type is neither open nor closed.
        /// </summary>
        public bool IsClosed => PolylineType == PolylineClassType.Polygon;
        /// <summary>
        /// A label drawn at the first vertex when the layer shows labels.
        /// </summary>
        public string DisplayText { get; set; }
        /// <summary>
        /// The vertex whose neighbouring segment lengths are shown while it is stretched; -1 for
        /// none.
        /// </summary>
        public int FocusedGrip { get; set; } = -1;

        public override int GripCount() => _CoordsList.Count;
        /// <summary>
        /// Each vertex is a grip; an index outside the list gives null.
        /// </summary>
        public override T3DVector GetGrip(int grip) => grip >= 0 && grip < _CoordsList.Count ? _CoordsList[grip] : null;

        /// <summary>
        /// Grip -1 moves every vertex, otherwise the one vertex.
        /// </summary>
        public override void Move(T3DVector offset, int grip)
        {
            Owner?.UndoManager.MarkForEditUndo(this);
            // A grip at or beyond Count moves no vertex, yet the entity is still flagged as moved
            // and redrawn.
            for (int i = 0; i < _CoordsList.Count; i++)
                if (grip < 0 || grip == i)
                    _CoordsList[i].AddVector(offset);
            MovedFlag = true;
            InvalidateDisplay();
        }

        public override void TransformMove(T3DTransform aMoveTrans, double scale, double angle, T3DTransform rotate, bool provUndo)
        {
            base.TransformMove(aMoveTrans, scale, angle, rotate, provUndo);
            // Each vertex vector is changed in place, so references already held to vertices see
            // the new positions.
            foreach (T3DVector p in _CoordsList)
                aMoveTrans.ApplyTransform(p);
            InvalidateDisplay();
        }

        public override IViewObject GetViewObject(IDataView viewer) => new EVPolylineViewObj(this, viewer);

        public override IEnumerable<SimpleLineSegment> GetLineSegments()
        {
            // A Points type has no segments.
            if (PolylineType == PolylineClassType.Points)
                yield break;
            // n vertices give n - 1 segments, and a polygon adds a closing one. A 4-vertex polygon
            // gives 4 segments; a 2-vertex polygon gives only 1, since the closing segment would
            // repeat the first.
            for (int i = 1; i < _CoordsList.Count; i++)
                yield return new SimpleLineSegment(_CoordsList[i - 1], _CoordsList[i]);
            if (IsClosed && _CoordsList.Count > 2)
                yield return new SimpleLineSegment(_CoordsList[_CoordsList.Count - 1], _CoordsList[0]);
        }

        /// <summary>A POINT for each point of a points type; else a 3D POLYLINE (closed for a polygon) of VERTEXes.</summary>
        public override bool WriteDXF(StringBuilder sb, int bestColor)
        {
            if (PolylineType == PolylineClassType.Points)
            {
                foreach (T3DVector p in _CoordsList)
                    EVDxfHelper.WriteEntityAt(sb, "POINT", this, bestColor, p);
                // Reports false when there are no points, so nothing was written.
                return _CoordsList.Count > 0;
            }
            // A polyline or polygon with fewer than two vertices writes nothing and reports false.
            if (_CoordsList.Count < 2)
                return false;
            EVDxfHelper.WriteGroup(sb, 0, "POLYLINE");
            EVDxfHelper.WriteGroup(sb, 8, EVDxfHelper.ValidDxfLayerName(Layer?.Name));
            EVDxfHelper.WriteGroup(sb, 62, bestColor);
            // In DXF, flag 8 marks a 3D polyline and flag 1 marks it closed, so a polygon writes 9
            // and an open polyline writes 8.
            EVDxfHelper.WriteGroup(sb, 70, IsClosed ? 9 : 8);
            // Group 66 set to 1 tells the reader that VERTEX entities follow.
            EVDxfHelper.WriteGroup(sb, 66, 1);
            foreach (T3DVector p in _CoordsList)
            {
                EVDxfHelper.WriteEntityAt(sb, "VERTEX", this, bestColor, p);
                // Vertex flag 32 marks each vertex as belonging to a 3D polyline.
                EVDxfHelper.WriteGroup(sb, 70, 32);
            }
            // SEQEND ends the vertex sequence that the POLYLINE header opened.
            EVDxfHelper.WriteGroup(sb, 0, "SEQEND");
            return true;
        }

        public override string CopyText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (T3DVector p in _CoordsList)
                sb.AppendFormat("{0}\t{1}\t{2}\r\n", p.X, p.Y, p.Z);
            return sb.ToString();
        }

        public override bool Verify(List<string> messages)
        {
            bool ok = base.Verify(messages);
            // An empty list fails verification with a message naming the class and handle.
            if (_CoordsList.Count == 0)
            {
                messages.Add(string.Format("{0} {1} has no points", ClassName, Handle));
                ok = false;
            }
            return ok;
        }

        public override void AssignData(object anObj, UndoManager.AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            PolylineClass other = (PolylineClass)anObj;
            PolylineType = other.PolylineType;
            DisplayText = other.DisplayText;
            // A new list of copied vectors replaces the old one, so the source and this entity do
            // not share vertices.
            _CoordsList = new List<T3DVector>();
            foreach (T3DVector p in other._CoordsList)
                _CoordsList.Add(new T3DVector(p));
        }

        public override object Clone()
        {
            PolylineClass copy = (PolylineClass)base.Clone();
            // Copying every vertex keeps later edits to the clone from changing the original.
            copy._CoordsList = new List<T3DVector>();
            foreach (T3DVector p in _CoordsList)
                copy._CoordsList.Add(new T3DVector(p));
            return copy;
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader xreader = (XmlExtendedReader)reader;
            PolylineType = (PolylineClassType)xreader.ReadEnum("PolylineType", typeof(PolylineClassType));
            DisplayText = xreader.ReadString("DisplayText", null);
            // A fresh list is filled from the Coords element, replacing any vertices held before.
            _CoordsList = new List<T3DVector>();
            xreader.ReadList("Coords", _CoordsList);
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter xwriter = (XmlExtendedWriter)writer;
            xwriter.WriteValue("PolylineType", PolylineType);
            // DisplayText is left out when null, and ReadXml reads a missing value back as null.
            if (DisplayText != null)
                xwriter.WriteValue("DisplayText", DisplayText);
            xwriter.WriteList("Coords", _CoordsList);
        }
    }
}
