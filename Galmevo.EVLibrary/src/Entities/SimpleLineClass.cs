/*
 * Models a two-point line entity that the editor can grip, move, transform, copy, clone and save
 * as XML. Both ends are T3DVector fields that the line holds as its own objects. Move,
 * TransformMove and AssignData change those objects in place. The constructor, Clone and ReadXml
 * put new objects in their place. Move records undo state with the owner before anything changes,
 * and afterwards marks the entity moved and its display out of date.
 */
using Galmevo.EVLibrary.Classes;
using System.Xml;
using Calnoza.Utils.IO;
using QuateLio;

namespace Galmevo.EVLibrary.Entities
{
    /// <summary>
    /// A straight line between two points (grips 0 and 1).
    /// </summary>
    [XSerializable]
    public class SimpleLineClass : BaseEntity
    {
        /// <summary>
        /// GetGrip hands out these same objects, so whoever changes a returned grip vector changes
        /// the line itself.
        /// </summary>
        protected T3DVector _StartCoords = new T3DVector();
        protected T3DVector _EndCoords = new T3DVector();

        public SimpleLineClass()
        {
        }

        public SimpleLineClass(T3DVector start, T3DVector end, ILayer layer)
        {
            // Builds new vectors from the arguments rather than keeping the caller's objects.
            _StartCoords = new T3DVector(start);
            _EndCoords = new T3DVector(end);
            Layer = layer;
        }

        public T3DVector StartCoords => _StartCoords;
        public T3DVector EndCoords => _EndCoords;
        public double Length => T3DVector.Distance3D(_StartCoords, _EndCoords);

        /// <summary>
        /// The bearing from start to end, radians clockwise from north (the Y axis), 0 to 2 pi.
        /// </summary>
        public double Bearing
        {
            get
            {
                // Atan2 takes the east difference first and the north difference second, so the
                // angle runs from +Y towards +X: an end due east of the start (dx 1, dy 0) gives
                // pi/2.
                double b = System.Math.Atan2(_EndCoords.X - _StartCoords.X, _EndCoords.Y - _StartCoords.Y);
                // Atan2 returns -pi to pi, and adding 2 pi to negative results maps westward lines
                // into the range: dx -1, dy 0 gives -pi/2, which becomes 3 pi/2.
                return b < 0 ? b + 2 * System.Math.PI : b;
            }
        }

        public override int GripCount() => 2;
        /// <summary>
        /// Any grip number other than 0 or 1 yields null.
        /// </summary>
        public override T3DVector GetGrip(int grip) => grip == 0 ? _StartCoords : grip == 1 ? _EndCoords : null;

        /// <summary>
        /// Grip -1 moves the line, 0 or 1 one end.
        /// </summary>
        public override void Move(T3DVector offset, int grip)
        {
            // Undo state is taken before either end changes, so undo brings back the old line;
            // with no owner, nothing is recorded.
            Owner?.UndoManager.MarkForEditUndo(this);
            // Grip -1, or any value other than 0 and 1, passes both tests and moves both ends; 0
            // moves only the start and 1 only the end.
            if (grip != 1)
                _StartCoords.AddVector(offset);
            if (grip != 0)
                _EndCoords.AddVector(offset);
            MovedFlag = true;
            InvalidateDisplay();
        }

        public override void TransformMove(T3DTransform aMoveTrans, double scale, double angle, T3DTransform rotate, bool provUndo)
        {
            base.TransformMove(aMoveTrans, scale, angle, rotate, provUndo);
            aMoveTrans.ApplyTransform(_StartCoords);
            aMoveTrans.ApplyTransform(_EndCoords);
            InvalidateDisplay();
        }

        public override IViewObject GetViewObject(IDataView viewer) => new EVSimpleLineViewObj(this, viewer);

        public override System.Collections.Generic.IEnumerable<SimpleLineSegment> GetLineSegments()
        {
            yield return new SimpleLineSegment(_StartCoords, _EndCoords);
        }

        /// <summary>
        /// Two rows of tab-separated X, Y and Z, start then end, each ended by CRLF.
        /// </summary>
        public override string CopyText() => string.Format("{0}\t{1}\t{2}\r\n{3}\t{4}\t{5}",
            _StartCoords.X, _StartCoords.Y, _StartCoords.Z, _EndCoords.X, _EndCoords.Y, _EndCoords.Z);

        public override void AssignData(object anObj, UndoManager.AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            // The cast throws if the source is not a SimpleLineClass; values go into the existing
            // vectors, so grips handed out earlier still follow the line.
            SimpleLineClass other = (SimpleLineClass)anObj;
            _StartCoords.AssignData(other._StartCoords);
            _EndCoords.AssignData(other._EndCoords);
        }

        public override object Clone()
        {
            SimpleLineClass copy = (SimpleLineClass)base.Clone();
            // Gives the copy its own end vectors built from this line's values.
            copy._StartCoords = new T3DVector(_StartCoords);
            copy._EndCoords = new T3DVector(_EndCoords);
            return copy;
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader xreader = (XmlExtendedReader)reader;
            // Unlike AssignData, this replaces the vector objects, so vectors fetched through
            // GetGrip earlier are no longer the line's ends.
            _StartCoords = (T3DVector)xreader.ReadObjectValue("StartCoords");
            _EndCoords = (T3DVector)xreader.ReadObjectValue("EndCoords");
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter xwriter = (XmlExtendedWriter)writer;
            xwriter.WriteValue("StartCoords", _StartCoords);
            xwriter.WriteValue("EndCoords", _EndCoords);
        }
    }
}
