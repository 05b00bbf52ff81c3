/*
 * Holds a set of polylines as one entity. Moving, transforming, measuring and segmenting all loop
 * over every vertex of every line, and the copies made by Clone or AssignData build new polylines
 * with new vertex vectors. Each line is saved as a wrapper holding its closed flag, ARGB colour
 * and vertices, after an overall count. The view object draws each line as a strip, or as a loop
 * when it is closed, in the line's own colour, falling back to the layer colour when that colour
 * is fully transparent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using OpenTK.Graphics.OpenGL;
using QuateLio;
using Galmevo.EVLibrary.Classes;

namespace Galmevo.EVLibrary.Entities
{
    /// <summary>
    /// Several polylines kept as one entity (e.g. all the lines of a DXF layer), each with its own colour. It moves,
    /// copies and is deleted as a whole; it can be split back into polylines.
    /// </summary>
    [XSerializable]
    public class CompositePolyline : BaseEntity
    {
        /// <summary>
        /// Each entry keeps its own Closed flag and DrawingColor.
        /// </summary>
        List<EVPolyline> _Lines = new List<EVPolyline>();

        public CompositePolyline()
        {
        }

        public CompositePolyline(ILayer layer, IEnumerable<EVPolyline> lines)
        {
            Layer = layer;
            _Lines.AddRange(lines);
        }

        public List<EVPolyline> Lines => _Lines;

        public override void Move(T3DVector offset, int grip)
        {
            Owner?.UndoManager.MarkForEditUndo(this);
            // The grip is ignored: every vertex shifts by the offset, so the whole set moves
            // together.
            foreach (T3DVector p in _Lines.SelectMany(x => x.CoordsList))
                p.AddVector(offset);
            MovedFlag = true;
            InvalidateDisplay();
        }

        public override void TransformMove(T3DTransform aMoveTrans, double scale, double angle, T3DTransform rotate, bool provUndo)
        {
            base.TransformMove(aMoveTrans, scale, angle, rotate, provUndo);
            foreach (T3DVector p in _Lines.SelectMany(x => x.CoordsList))
                aMoveTrans.ApplyTransform(p);
            InvalidateDisplay();
        }

        public override void GetExtents(T3DRectPrism extents)
        {
            foreach (T3DVector p in _Lines.SelectMany(x => x.CoordsList))
                extents.Include(p);
        }

        public override IViewObject GetViewObject(IDataView viewer) => new CompositePolylineViewObj(this, viewer);

        public override IEnumerable<SimpleLineSegment> GetLineSegments()
        {
            foreach (EVPolyline line in _Lines)
            {
                for (int i = 1; i < line.CoordsList.Count; i++)
                    yield return new SimpleLineSegment(line.CoordsList[i - 1], line.CoordsList[i]);
                // Closed lines add a last-to-first segment, but only when they have more than two
                // points. A closed four-point line gives 3 + 1 = 4 segments, while a closed
                // two-point line gives just 1.
                if (line.Closed && line.CoordsList.Count > 2)
                    yield return new SimpleLineSegment(line.CoordsList[line.CoordsList.Count - 1], line.CoordsList[0]);
            }
        }

        public override void AssignData(object anObj, UndoManager.AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            // Builds a fresh list rather than sharing the source's, so later edits to either one
            // don't reach the other.
            _Lines = CopyLines(((CompositePolyline)anObj)._Lines);
        }

        public override object Clone()
        {
            CompositePolyline copy = (CompositePolyline)base.Clone();
            copy._Lines = CopyLines(_Lines);
            return copy;
        }

        static List<EVPolyline> CopyLines(IEnumerable<EVPolyline> lines)
        {
            // Each copy keeps the source line's Closed flag and colour but gets new vertex
            // vectors.
            return lines.Select(x => new EVPolyline(x.Closed, x.CoordsList.Select(p => new T3DVector(p))) { DrawingColor = x.DrawingColor }).ToList();
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader xreader = (XmlExtendedReader)reader;
            _Lines = new List<EVPolyline>();
            // The count comes first and says how many Line wrappers follow. The elements inside
            // each wrapper are read in the order WriteXml writes them.
            int count = xreader.ReadInt("LineCount", 0);
            for (int i = 0; i < count; i++)
            {
                xreader.ReadWrapper();
                EVPolyline line = new EVPolyline { Closed = xreader.ReadBool("Closed", false) };
                // Colour is stored as an ARGB integer. A fallback of 0 gives alpha 0, which the
                // view object treats as having no colour of its own and replaces with the layer's
                // colour.
                line.DrawingColor = System.Drawing.Color.FromArgb(xreader.ReadInt("Color", 0));
                xreader.ReadList("Coords", line.CoordsList);
                xreader.EndWrapper();
                _Lines.Add(line);
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter xwriter = (XmlExtendedWriter)writer;
            xwriter.WriteValue("LineCount", _Lines.Count);
            foreach (EVPolyline line in _Lines)
            {
                xwriter.WriteWrapper("Line");
                xwriter.WriteValue("Closed", line.Closed);
                xwriter.WriteValue("Color", line.DrawingColor.ToArgb());
                xwriter.WriteList("Coords", line.CoordsList);
                xwriter.EndWrapper();
            }
        }
    }

    /// <summary>Draws each line of a composite polyline in its own colour (the layer's when it has none).</summary>
    public class CompositePolylineViewObj : EVBaseViewObject, IViewObject
    {
        CompositePolyline Composite => (CompositePolyline)Entity;

        public CompositePolylineViewObj(CompositePolyline composite, IDataView viewer)
        {
            Entity = composite;
            Viewer = viewer;
        }

        void DrawLines(T3DVector offset, bool ownColours)
        {
            foreach (EVPolyline line in Composite.Lines)
            {
                // When ownColours is false, every line uses the colour the caller has already set.
                if (ownColours)
                    GL.Color3(glControl.GetColor(line.DrawingColor.A == 0 ? Layer.LayerColor : line.DrawingColor));
                // For closed lines, LineLoop joins the last vertex back to the first.
                GL.Begin(line.Closed ? PrimitiveType.LineLoop : PrimitiveType.LineStrip);
                foreach (T3DVector p in line.CoordsList)
                    GL.Vertex3(glControl.WorldToVector3(offset == null ? p : p + offset));
                GL.End();
            }
        }

        public override void DrawForPicking()
        {
            // Lines on frozen layers are not drawn in the pick pass, so they can't be selected.
            if (!Layer.Frozen)
            {
                glControl.AddSelectName(this);
                DrawLines(null, false);
            }
        }

        public override void Draw(Set<ViewObjectMode> mode)
        {
            GL.LineWidth(1.0f);
            DrawLines(null, true);
        }

        public override void DrawDragOutline(T3DVector offset)
        {
            GL.Color3(glControl.GetColor(Layer.LayerColor));
            GL.LineWidth(1.0f);
            DrawLines(offset, false);
        }

        public override void GetExtents(T3DRectPrism rect)
        {
            Composite.GetExtents(rect);
        }
    }
}
