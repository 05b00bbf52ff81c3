/*
 * Models a circle or arc as a centre, a plane normal, a radius and start and end angles, and turns
 * these into points. GetAxes builds the plane's two directions, PointAt places one angle on them,
 * and ArcPoints samples the arc; drawing, line segments, extents and the vertex list all use that
 * sampling. Two grips let the user move the centre or drag the start point to change the radius,
 * and the entity is marked for undo before either change. The view object draws the same sampled
 * arc as an OpenGL line strip and swaps the radius temporarily to preview a stretch.
 */
using Galmevo.EVLibrary.Classes;
using System;
using System.Collections.Generic;
using System.Xml;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using OpenTK.Graphics.OpenGL;
using QuateLio;

namespace Galmevo.EVLibrary.Entities
{
    /// <summary>
    /// A circle or arc about Coords in the plane square to Normal. Angles run anticlockwise
    /// (seen from the normal) from the plane's X direction, which is the world X for a flat
    /// circle. Grip 0 is the centre, grip 1 the start of the arc (dragging it sets the radius).
    /// </summary>
    [XSerializable]
    public class CircleClass : BaseEntity, ICoordinate, ICoordinateList
    {
        public const double MIN_RADIUS = 0.01;
        public const double MAX_RADIUS = 100000;
        public const double DEF_END_ANGLE = 2 * Math.PI;
        /// <summary>
        /// Segments per arc. ArcPoints gives one more point than this, so a plain arc has 37 points
        /// and a fine one 181.
        /// </summary>
        const int SEGMENTS = 36, FINE_SEGMENTS = 180;

        T3DVector _Coords = new T3DVector();
        T3DVector _Normal = T3DVector.ZUnitVector;

        public CircleClass()
        {
        }

        public CircleClass(T3DVector centre, T3DVector normal, double radius, ILayer layer) : this(centre, normal, radius, layer, false)
        {
        }

        public CircleClass(T3DVector centre, T3DVector normal, double radius, ILayer layer, bool fineMode)
        {
            _Coords = new T3DVector(centre);
            _Normal = new T3DVector(normal);
            Radius = radius;
            Layer = layer;
            FineMode = fineMode;
        }

        public T3DVector Coords => _Coords;
        public T3DVector Normal => _Normal;
        public double Radius { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; } = DEF_END_ANGLE;
        /// <summary>
        /// Draws with more segments, for large circles.
        /// </summary>
        public bool FineMode { get; set; }

        /// <summary>
        /// The plane's X and Y directions.
        /// </summary>
        public void GetAxes(out T3DVector xAxis, out T3DVector yAxis)
        {
            T3DVector n = _Normal.Normalized();
            // The reference must not lie near the normal, or the cross product collapses towards
            // zero, so world Y is used for a normal mostly along Z. With normal (0, 0, 1) this
            // gives X = Y × Z = (1, 0, 0) and Y = Z × X = (0, 1, 0).
            T3DVector reference = Math.Abs(n.Z) > 0.9 ? T3DVector.YUnitVector : T3DVector.ZUnitVector;
            xAxis = T3DVector.CrossProduct(reference, n);
            xAxis.Normalize();
            // No normalising is needed here: n and xAxis are unit length and perpendicular, so
            // their cross product is already unit length.
            yAxis = T3DVector.CrossProduct(n, xAxis);
        }

        public T3DVector PointAt(double angle)
        {
            GetAxes(out T3DVector x, out T3DVector y);
            // With radius 2 at angle π/2, the point is the centre plus 2 along the plane's Y
            // direction.
            return _Coords + x * (Radius * Math.Cos(angle)) + y * (Radius * Math.Sin(angle));
        }

        /// <summary>
        /// The points along the arc from StartAngle to EndAngle.
        /// </summary>
        public IEnumerable<T3DVector> ArcPoints()
        {
            int count = FineMode ? FINE_SEGMENTS : SEGMENTS;
            double sweep = EndAngle - StartAngle;
            // Both ends are included, so the points span the whole sweep. If EndAngle is below
            // StartAngle, the sweep is negative and the points run the other way round.
            for (int i = 0; i <= count; i++)
                yield return PointAt(StartAngle + sweep * i / count);
        }

        /// <summary>
        /// The vertices the circle is drawn with (a full circle's end is not repeated).
        /// </summary>
        public List<T3DVector> CoordsList
        {
            get
            {
                List<T3DVector> points = new List<T3DVector>(ArcPoints());
                // A full turn ends where it starts, so the last point duplicates the first and is
                // dropped; 36 segments then give 36 distinct vertices. The 1e-9 tolerance absorbs
                // rounding in the stored angles.
                if (Math.Abs(EndAngle - StartAngle - DEF_END_ANGLE) < 1e-9)
                    points.RemoveAt(points.Count - 1);
                return points;
            }
        }

        public override IEnumerable<SimpleLineSegment> GetLineSegments()
        {
            T3DVector last = null;
            foreach (T3DVector p in ArcPoints())
            {
                // The first point only seeds last, and each later point closes one segment, giving
                // count segments in all.
                if (last != null)
                    yield return new SimpleLineSegment(last, p);
                last = p;
            }
        }

        public override int GripCount() => 2;
        /// <summary>
        /// Grip 0 returns the centre vector itself rather than a copy. Any grip other than 0 or 1
        /// gives null.
        /// </summary>
        public override T3DVector GetGrip(int grip) => grip == 0 ? _Coords : grip == 1 ? PointAt(StartAngle) : null;

        /// <summary>
        /// Grip 1 sets the radius to the moved grip's distance from the centre; any other grip
        /// moves the circle.
        /// </summary>
        public override void Move(T3DVector offset, int grip)
        {
            // The entity is marked before anything changes, so undo can restore the earlier state.
            Owner?.UndoManager.MarkForEditUndo(this);
            if (grip == 1)
                Radius = Math.Min(MAX_RADIUS, Math.Max(MIN_RADIUS, T3DVector.Distance3D(_Coords, PointAt(StartAngle) + offset)));
            else
                _Coords.AddVector(offset);
            MovedFlag = true;
            InvalidateDisplay();
        }

        public override void TransformMove(T3DTransform aMoveTrans, double scale, double angle, T3DTransform rotate, bool provUndo)
        {
            base.TransformMove(aMoveTrans, scale, angle, rotate, provUndo);
            aMoveTrans.ApplyTransform(_Coords);
            // The normal is turned only when a rotation is given, keeping the plane's orientation
            // in step with the moved centre.
            rotate?.ApplyTransform(_Normal);
            InvalidateDisplay();
        }

        public override void GetExtents(T3DRectPrism rect)
        {
            // Uses the sampled points, so a partial arc's extents cover only the part that is
            // drawn.
            foreach (T3DVector p in ArcPoints())
                rect.Include(p);
        }

        public override IViewObject GetViewObject(IDataView viewer) => new EVCircleViewObj(this, viewer);

        public override void AssignData(object anObj, UndoManager.AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            CircleClass other = (CircleClass)anObj;
            // Assigns into the existing centre and normal vectors rather than replacing them.
            _Coords.AssignData(other._Coords);
            _Normal.AssignData(other._Normal);
            Radius = other.Radius;
            StartAngle = other.StartAngle;
            EndAngle = other.EndAngle;
            FineMode = other.FineMode;
        }

        public override object Clone()
        {
            CircleClass copy = (CircleClass)base.Clone();
            // Gives the copy its own centre and normal, so moving one circle doesn't move the
            // other.
            copy._Coords = new T3DVector(_Coords);
            copy._Normal = new T3DVector(_Normal);
            return copy;
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader xreader = (XmlExtendedReader)reader;
            _Coords = (T3DVector)xreader.ReadObjectValue("Coords");
            _Normal = (T3DVector)xreader.ReadObjectValue("Normal");
            Radius = xreader.ReadDouble("Radius", 1);
            StartAngle = xreader.ReadDouble("StartAngle", 0);
            // The fallbacks passed for the angles and FineMode match the defaults of a newly made
            // circle.
            EndAngle = xreader.ReadDouble("EndAngle", DEF_END_ANGLE);
            FineMode = xreader.ReadBool("FineMode", false);
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter xwriter = (XmlExtendedWriter)writer;
            // Values are written in the same order ReadXml reads them.
            xwriter.WriteValue("Coords", _Coords);
            xwriter.WriteValue("Normal", _Normal);
            xwriter.WriteValue("Radius", Radius);
            xwriter.WriteValue("StartAngle", StartAngle);
            xwriter.WriteValue("EndAngle", EndAngle);
            xwriter.WriteValue("FineMode", FineMode);
        }
    }
}

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Draws a CircleClass as a line strip along its arc.
    /// </summary>
    public class EVCircleViewObj : EVBaseViewObject
    {
        Entities.CircleClass _Circle => (Entities.CircleClass)Entity;

        public EVCircleViewObj(Entities.CircleClass circle, IDataView viewer)
        {
            Entity = circle;
            Viewer = viewer;
        }

        /// <summary>
        /// Draws the circle's own ArcPoints at a different radius by setting that radius on the
        /// entity for the duration and restoring it afterwards, so a stretch preview needs no
        /// second copy of the arc maths. When offset is not null, it shifts every point.
        /// </summary>
        void DrawArc(T3DVector offset, double radius)
        {
            Entities.CircleClass c = _Circle;
            double saved = c.Radius;
            c.Radius = radius;
            GL.Begin(PrimitiveType.LineStrip);
            foreach (T3DVector p in c.ArcPoints())
                GL.Vertex3(glControl.WorldToVector3(offset == null ? p : p + offset));
            GL.End();
            c.Radius = saved;
        }

        public override void Draw(Set<ViewObjectMode> mode)
        {
            GL.Color3(glControl.GetColor(Layer.LayerColor));
            glControl.SetLineStyle(Layer.LineStyle);
            GL.LineWidth(Layer.LineWeight);
            DrawArc(null, _Circle.Radius);
            // Resets to solid lines of width 1 so the layer's style doesn't carry over to whatever
            // is drawn next.
            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Solid);
            GL.LineWidth(1);
        }

        public override void DrawForPicking()
        {
            // Circles on frozen layers are left out of the pick pass, so they can't be selected.
            if (Layer.Frozen)
                return;
            glControl.AddSelectName(this);
            // A wider line than normal makes the thin arc easier to hit.
            GL.LineWidth(5);
            DrawArc(null, _Circle.Radius);
            GL.LineWidth(1);
        }

        public override void DrawDragOutline(T3DVector offset)
        {
            GL.Color3(glControl.GetColor(Layer.LayerColor));
            DrawArc(offset, _Circle.Radius);
        }

        public override void DrawStretchOutline(int gripIndex, T3DVector offset)
        {
            GL.Color3(glControl.GetColor(Layer.LayerColor));
            if (gripIndex == 1)
                DrawArc(null, T3DVector.Distance3D(_Circle.Coords, _Circle.GetGrip(1) + offset));
            else
                DrawArc(offset, _Circle.Radius);
        }

        /// <summary>
        /// Only the centre grip accepts joins.
        /// </summary>
        public override bool CanJoin(int grip, EVBaseViewObject movingObject) => grip == 0;
    }
}
