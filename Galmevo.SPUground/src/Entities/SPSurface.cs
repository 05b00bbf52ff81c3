using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Xml;
using OpenTK.Graphics.OpenGL;

using Galmevo.EVLibrary;
using Calnoza.WinForms;
using QuateLio;
using Calnoza.Utils.IO;
using C5;
using Galmevo.EVLibrary.Classes;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.ViewObjects;
using System.Linq;

namespace Galmevo.SPUground.Entities
{
    /// <summary>
    /// A blasting surface (rock profile)
    /// </summary>
    [XSerializable]
    public class SPSurfaceClass : BaseSurface, ISurface
    {
        protected string _IDString;
        protected SPSurfaceDisplayMode _DisplayMode;
        protected SPSurfaceType _SurfaceID = SPSurfaceType.Undefined;
        /// <summary>
        /// This value is saved to XML. When it is read back it is not clamped again and triangle
        /// visibility is not reapplied.
        /// </summary>
        protected int _Concavity = 10;  // How triangles concave together 10 is none 1 is all
        private bool _ColouredBurden;

        public bool SIMPLE_EXPORT = false;

        public SPSurfaceClass()
        {
            UseOwnStates = true; // Takes control of HighlightState and FreezeState from Layer
            Immobile = true; // Cannot be moved since it is constrained to the Delaunay
        }
        
        public SPSurfaceClass(ILayer alayer)
        {
            UseOwnStates = true; // Takes control of HighlightState and FreezeState from Layer
            Immobile = true; // Cannot be moved since it is constrained to the Delaunay
            Layer = alayer as BaseLayer; // Surfaces can be added to the drawing
        }
        
        ~SPSurfaceClass()
        {
            Dispose(false);
        }

        public SPSurfaceType ID
        {
            get { return _SurfaceID; }
            set { _SurfaceID = value; }
        }

        public string IDString
        {
            get { return _IDString; }
            set { _IDString = value; }
        }

        public SPSurfaceDisplayMode DisplayMode
        {
            get { return _DisplayMode; }
            set { _DisplayMode = value; }
        }

        public bool ColouredBurden
        {
            get { return _ColouredBurden; }
            set { _ColouredBurden = value; }
        }

        public int Concavity
        {
            get { return _Concavity; }
            set 
            {
                // Values outside 1..10 are clamped. Setting 0 gives 1, and 15 gives 10. Triangle
                // visibility is only recalculated when the clamped value changes, using a ratio
                // from 0.1 to 1.0.
                int clampedConcavity = Math.Min(Math.Max(value, 1), 10); // Clamp between 1 and 10
                if (_Concavity != clampedConcavity)
                {
                    _Concavity = clampedConcavity;
                    SetTriangleVisibility((double)_Concavity / 10); // Call method to set triangle visibility
                }
            }
        }
        
        public void CreateDisplayList(EVOpenGLControl openGLControl)
        {
            GL.Color3(openGLControl.GetColor(Layer.LayerColor));
            // Each valid triangle is drawn as three separate line pairs. An edge shared by two
            // triangles is therefore drawn twice.
            foreach (BaseTriangle tri in _Delaunay.Triangles)
            {
                if (tri.IsValid())
                {
                    T3DVector pt1 = _Delaunay.GetPt(tri.GetV(1));
                    T3DVector pt2 = _Delaunay.GetPt(tri.GetV(2));
                    T3DVector pt3 = _Delaunay.GetPt(tri.GetV(3));
                    GL.Begin(PrimitiveType.Lines);
                    GL.Vertex3(pt1.X, pt1.Y, pt1.Z);
                    GL.Vertex3(pt2.X, pt2.Y, pt2.Z);
                    GL.End();
                    GL.Begin(PrimitiveType.Lines);
                    GL.Vertex3(pt2.X, pt2.Y, pt2.Z);
                    GL.Vertex3(pt3.X, pt3.Y, pt3.Z);
                    GL.End();
                    GL.Begin(PrimitiveType.Lines);
                    GL.Vertex3(pt3.X, pt3.Y, pt3.Z);
                    GL.Vertex3(pt1.X, pt1.Y, pt1.Z);
                    GL.End();
                }
            }
        }

        public override bool Edit(ToolManager manager, List<BaseEntity> group, IViewObject editViewObj = null, int grip = 0)
        {

            return frmEditSurfaceDlg.Execute(AppUtils.MainForm, Owner, group);
        }

        public override bool Delete(bool withUndo, bool massive)
        {
            // Each surface is checked to see if it is incident with a Blast. If it is, it is
            // unregistered as one of its surfaces.

            if (_SurfaceID != SPSurfaceType.Undefined)
            {
                // There is a chance to undo if an undo is desired
                if (withUndo)
                    Owner.UndoManager.MarkForEditUndo((Owner as SPUGBlast).SurfaceMgr as IUndoDataObject);

                // The ID is saved here because RegisterSurface with Undefined clears _SurfaceID.
                // Restoring it afterwards means an undo of this delete can re-register the surface
                // under its original type.
                SPSurfaceType surfaceID = _SurfaceID;
                (Owner as SPUGBlast).SurfaceMgr.RegisterSurface(SPSurfaceType.Undefined, this, null);
                _SurfaceID = surfaceID; //this needs to be reset as the previous statement resets the _SurfaceID to Undefined (if Drawing===null)
            }

            return base.Delete(withUndo, massive);
        }

        protected override int GetRank()
        {
            return 10; // Just above Layer
        }

        public override IEnumerable<SimpleLineSegment> GetLineSegments()
        {
            foreach (var seg in _Delaunay.TriangleEdges())
            {
                yield return seg;
            }
        }

        public override object Clone()
        {
            SPSurfaceClass aSurface = new SPSurfaceClass();

            aSurface.AssignData(this);
            // This returns the ISurface view of the copy. Callers expecting the concrete type must
            // cast.
            return aSurface as ISurface;
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader aReader = reader as XmlExtendedReader;
            
            _SurfaceID = (SPSurfaceType)aReader.ReadInt("ID", (int)SPSurfaceType.Undefined);
            _IDString = aReader.ReadString("IDString");
            _Delaunay = (aReader.ReadObjectValue("Delaunay") as EVDelaunay);
            // A missing or null Delaunay entry is replaced with an empty triangulation, so later
            // drawing, export and UndoSize calls never meet a null.
            if (_Delaunay == null) // XSerailizable may return null
                _Delaunay = new EVDelaunay();
            _DisplayMode = (SPSurfaceDisplayMode)aReader.ReadEnum("DisplayMode", typeof(SPSurfaceDisplayMode));
            // Older files without a Concavity entry keep the default of 10.
            _Concavity = aReader.ReadInt("Concavity", _Concavity);
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter aWriter = writer as XmlExtendedWriter;
            
            aWriter.WriteValue("ID", _SurfaceID);
            aWriter.WriteValue("IDString", _IDString);
            aWriter.WriteValue("Delaunay", _Delaunay);
            aWriter.WriteValue("DisplayMode", _DisplayMode);
            aWriter.WriteValue("Concavity", _Concavity);
        }

        public override void AssignData(object anObj, UndoManager.AssignDataType assignType)
        {
            SPSurfaceClass o = anObj as SPSurfaceClass;
            if (o == null)
                throw new ArgumentException("Attempted AssignData from non SurfaceClass object");

            base.AssignData(anObj, assignType);
            _SurfaceID = o._SurfaceID;
            _IDString = o._IDString;
            // The triangulation is cloned rather than shared, so editing a copy or an undo
            // snapshot does not change the source surface.
            _Delaunay = o._Delaunay.Clone();
            _DisplayMode = o._DisplayMode;
            _Concavity = o._Concavity;
        }

        public override int UndoSize()
        {
            // This gives an estimate of three coordinates per vertex. For example, 1000 points
            // gives 3000.
            return _Delaunay.NumPoints * 3; // Space for XYZ for each vertex
        }

        public override IViewObject GetViewObject(IDataView viewer)
        {
            if (viewer is EVOpenGLControl)
                return new SPSurfaceViewObject(this, viewer);
            return null;
        }

        public override string GetStatusString()
        {
            return Properties.strResources.stSurfaceClass;
        }

        public override void AddInformation(List<string> info, int grip)
        {
            info.Add(Properties.strResources.stSurfaceClassInfo + " " + _IDString);
            base.AddInformation(info, grip);
        }

        public override string CopyText()
        {
            return Properties.strResources.stSurfaceClass;
        }

        public override void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint)
        {
            if (_DisplayMode == SPSurfaceDisplayMode.Contours)
                RenderContours(gr, rect, viewport);
            else
                RenderTriangles(gr, rect, viewport);
        }

        private void RenderTriangles(Graphics gr, Rectangle rect, IScalePrintViewport viewport)
        {
            // All vertices are projected once up front, so an edge shared by several triangles
            // does not reproject its endpoints.
            Point[] pts = new Point[_Delaunay.NumPoints];
            for(int i=0;i<_Delaunay.NumPoints;i++)
                pts[i] = viewport.WorldToRect(_Delaunay.GetPt(i) as T3DVector, rect);

            Color lc = viewport.BlackAndWhite ? Color.Black : Layer.LayerColor;
            using (Pen pen = new Pen(lc))
            {
                for (int i = 0; i < _Delaunay.Triangles.Count; i++)
                {
                    DelTriangle tri = _Delaunay.Triangles[i] as DelTriangle; 
                    if (tri.IsVisible()) 
                    {
                        for (int j = 1; j <= 3; j++)
                        {
                            // Each edge is shared by two triangles, so it is drawn only from the
                            // triangle whose index is lower than the neighbour across edge j. A
                            // hull edge is drawn when GetE(j) is larger than every valid index.
                            // Vertex indices below zero are skipped because pts only covers
                            // 0..NumPoints-1. j % 3 + 1 steps to the next corner, so j = 3 pairs
                            // with corner 1.
                            if ((tri.GetE(j) > i)  && (tri.GetV(j) >= 0) && (tri.GetV(j % 3 + 1) >= 0))
                                gr.DrawLine(pen, pts[tri.GetV(j)], pts[tri.GetV(j % 3 + 1)]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts a radian angle from standard Cartesian (0 at +X, CCW positive) 
        /// to the angle system used by Graphics.RotateTransform () (0 at -Y, CCW positive.)
        /// </summary>
        /// <param name="angle"> in Radians </param>
        /// <returns> angle in Radians suitable for Graphics.RotateTransform </returns>
        private double ConvertAngle(double angle)
        {
            // Angles within ±90° are only negated. Angles beyond that are flipped by π, so label
            // text is never drawn upside down. For example, 150° becomes 30° and -150° becomes
            // -30°.
            if (Math.Abs(angle) <= 0.5 * Math.PI)
            {
                return (-angle);
            }
            else
            {
                if (angle > 0)
                {
                    return (Math.PI - angle);
                }
                else
                {
                    return (-(Math.PI + angle));
                }
            }
        }
        private void RenderContours(Graphics gr, Rectangle rect, IScalePrintViewport viewport)
        {
            // Contours are recalculated on every print call, so printing reflects the current
            // triangulation even when no contours were cached.
            _Delaunay.CalcDefaultContours(); //This is slow but the only way for total project export
            List<ContourLevel> conts = _Delaunay.GetDefaultContours();

            Color lc = viewport.BlackAndWhite ? Color.Black : Layer.LayerColor;
            // labelSpacing is the number of print pixels per world unit at the viewport scale.
            // Multiplying a world length by it gives the length on the page.
            double labelSpacing = DefaultReportViewport.MMToPixel(1000 / (float)viewport.UserScale);
            // The original transform is saved so that each label's translate and rotate can be
            // undone after it is drawn.
            System.Drawing.Drawing2D.Matrix origMatrix = gr.Transform;

            using (Pen pen = EVOpenGLControl.CustomDashPen(lc, (float)Layer.LineWeight, Layer.LineStyle))
            {

                foreach (ContourLevel cont in conts)
                {
                    foreach (ContourPolyline cpoly in cont._Lines)
                    {
                        PointF[] cpts = new PointF[cpoly.Line.Count];
                        for (int i = 0; i < cpoly.Line.Count; i++)
                            cpts[i] = (PointF) viewport.WorldToRect(cpoly.Line[i], rect);
                        gr.DrawLines(pen, cpts);
                        if (Layer.ShowLabels)
                        {
                            EVPolyline epoly = new EVPolyline(false, cpoly.Line);
                            double length = epoly.LineLength();
                            double screenLength = length * labelSpacing;
                            StringFormat textfmt = new StringFormat() { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };
                            using (Brush brush = new SolidBrush(lc))
                            {
                                // A contour shorter than 200 pixels on paper gets a single label
                                // at its midpoint, rounded to a whole number. Longer contours get
                                // repeated labels with one decimal place.
                                if (screenLength < 200)
                                {
                                    double angle;
                                    T3DVector ipt = epoly.MidPoint(out angle);
                                    Point csPt = viewport.WorldToRect(ipt, rect);
                                    gr.TranslateTransform(csPt.X, csPt.Y);
                                    gr.RotateTransform((float)UnitsMgr.Convert(ConvertAngle(angle), UnitType.ANGLE));
                                    gr.DrawString(cont._Level.ToString("f0"), viewport.TextPrintFont, brush, new PointF(), textfmt);
                                    // The transform is restored after every label, so the next
                                    // translate and rotate start from the original matrix instead
                                    // of piling up.
                                    gr.Transform = origMatrix;
                                }
                                else // Work out how much space is availible and put labels in the free space
                                {
                                    // Labels start 50 along the line and repeat every 200 after
                                    // that. Positions are converted back to world distance with
                                    // labelSpacing. The loop ends when FindPointAlong returns
                                    // null, which happens once the position passes the end of the
                                    // line.
                                    double alength = 50; // in mm
                                    T3DVector ipt;
                                    do
                                    {
                                        double angle;
                                        ipt = epoly.FindPointAlong(alength/labelSpacing, out angle);
                                        if (ipt != null)
                                        {
                                            Point csPt = viewport.WorldToRect(ipt, rect);
                                            gr.TranslateTransform(csPt.X, csPt.Y);
                                            gr.RotateTransform((float)UnitsMgr.Convert(ConvertAngle(angle), UnitType.ANGLE));
                                            gr.DrawString(cont._Level.ToString("f1"), viewport.TextPrintFont, brush, new PointF(), textfmt);
                                            gr.Transform = origMatrix;
                                        }
                                        alength += 200;
                                    } while (ipt != null);
                                }
                            }
                        }
                    }
                }
            }
        }
        public SPSurfaceType SurfaceID
        {
            get { return _SurfaceID; }
            set { _SurfaceID = value; }
        }

        /// <summary>
        /// Finds the first location (starting at P1) where the Line intersects the Surface.
        /// If the line will not intersect the surface, the returned Triangle Index of the Dalaunay will be -1.
        /// </summary>
        /// <param name="Vec"></param>
        /// <param name="forwardOnly"> 
        ///     if forwardOnly is false, the first intersection of line with surface will be found, regardless
        ///     of the line's direction.  If forwardOnly is true, the first intersection of the surface will be found in
        ///     the line's forward direction.  If no such intersection is found, the values 
        ///     of intP and triFound are undefined.
        /// </param>
        /// <param name="intP">
        ///     The Vertex to the surface within the Delaunay Triangulation ( *** in world co-ords *** )
        /// </param>
        /// <param name="triFound"> the index of the triangle found, or -1 if no triangle is found </param>
        public int FindLineIntercept(PolarVector Vec, bool forwardOnly, out T3DVector intP, ref int triFound)
        {
            return _Delaunay.FindLineIntercept(Vec, forwardOnly, out intP, ref triFound);
        }

        /// <summary>
        /// Finds the world coordinate height of the surface at point p.
        /// </summary>
        /// <param name="p"> world point for the surface interception </param>
        /// <returns> true if p overlaps the surface, else false </returns>        
        public bool DrapePointOnSurface(T3DVector p)
        {
            int triIndex = -1;
            return _Delaunay.CalcElevation(p, ref triIndex);
        }

        /// <summary>
        /// Returns the shortest path between P1 and P2 that does not cross
        /// any buttons, that is entirely within the buttons, and that means 
        /// the direct line between points of the path do not intersect non-edge
        /// lines of the Delaunay triangulation.
        /// </summary>
        /// <param name="P1"></param>
        /// <param name="P2"></param>
        /// <param name="resultCol">the points along the path</param>
        /// <returns> -1 if a path is not found </returns>
        public int CreateSegment(T3DVector P1, T3DVector P2, out List<T3DVector> resultCol)
        {
            return _Delaunay.CreateSegment(P1, P2, out resultCol);
        }

        /// <summary>
        /// Clips the input polyline poly to the surface
        /// withough crossing buttons and not travelling outside
        /// the triangulation
        /// </summary>
        /// <param name="poly"></param>
        /// <param name="resultCol"></param>
        public void CreatePolySegment(List<T3DVector> poly, out List<T3DVector> resultCol, bool closePoly)
        {
            _Delaunay.CreatePolySegment(poly, out resultCol, closePoly);
        }
        public override bool WriteDXF(StringBuilder sb, int bestColor)
        {
            if (SIMPLE_EXPORT)
            {
                foreach (BaseTriangle tri in _Delaunay.Triangles)
                {
                    if (tri.IsValid())
                    {
                        // Simple export writes one 3DFACE per valid triangle, with corners in
                        // groups 10-12, 20-22 and 30-32. Shared vertices are repeated in every
                        // face that uses them.
                        EVDxfHelper.WriteGroup(sb, 0, "3DFACE");
                        EVDxfHelper.WriteGroup(sb, 8, EVDxfHelper.ValidDxfLayerName(this.Layer.Name));
                        for (int i = 0; i < 3; i++)
                        {
                            T3DVector v = _Delaunay.GetWorldPoint(tri.GetV(i + 1));
                            EVDxfHelper.WriteGroup(sb, 10 + i, UnitsMgr.Convert(v.X, UnitType.DISTANCE).ToString("f3"));
                            EVDxfHelper.WriteGroup(sb, 20 + i, UnitsMgr.Convert(v.Y, UnitType.DISTANCE).ToString("f3"));
                            // Z is multiplied by UnitsMgr.ZDirection before unit conversion, so
                            // the exported height follows the project's Z sign convention rather
                            // than the internal one.
                            EVDxfHelper.WriteGroup(sb, 30 + i, UnitsMgr.Convert(v.Z * UnitsMgr.ZDirection, UnitType.DISTANCE).ToString("f3"));
                        }
                    }
                }
            }
            else
            {
                EVDxfHelper.WriteGroup(sb, 0, "POLYLINE");
                EVDxfHelper.WriteGroup(sb, 8, EVDxfHelper.ValidDxfLayerName(this.Layer.Name));
                // Flag 64 marks the polyline as a polyface mesh. Group 71 gives the vertex count
                // and group 72 the face count, and both must agree with the records written below.
                EVDxfHelper.WriteGroup(sb, 70, 64);
                EVDxfHelper.WriteGroup(sb, 71, _Delaunay.NumPoints);
                EVDxfHelper.WriteGroup(sb, 72, _Delaunay.NumValidTri);
                for (int i = 0; i < _Delaunay.NumPoints; i++)
                {
                    T3DVector v = _Delaunay.GetWorldPoint(i);
                    EVDxfHelper.WriteGroup(sb, 0, "VERTEX");
                    EVDxfHelper.WriteGroup(sb, 8, EVDxfHelper.ValidDxfLayerName(this.Layer.Name));
                    EVDxfHelper.WriteGroup(sb, 10, UnitsMgr.Convert(v.X, UnitType.DISTANCE).ToString("f3"));
                    EVDxfHelper.WriteGroup(sb, 20, UnitsMgr.Convert(v.Y, UnitType.DISTANCE).ToString("f3"));
                    EVDxfHelper.WriteGroup(sb, 30, UnitsMgr.Convert(v.Z * UnitsMgr.ZDirection, UnitType.DISTANCE).ToString("f3"));
                    // Flag 192 marks each record as a polyface mesh vertex that carries a
                    // location, as opposed to the face records that follow.
                    EVDxfHelper.WriteGroup(sb, 70, 192);
                }
                foreach (BaseTriangle tri in _Delaunay.Triangles)
                {
                    if (tri.IsValid())
                    {
                        EVDxfHelper.WriteGroup(sb, 0, "VERTEX");
                        // Each face record follows the vertex list with a zero location and flag
                        // 128; DXF polyface face indices are 1-based, so the 0-based Delaunay
                        // vertex indices get 1 added here. Only valid triangles are written,
                        // matching the face count given in group 72.
                        EVDxfHelper.WriteGroup(sb, 10, 0);
                        EVDxfHelper.WriteGroup(sb, 20, 0);
                        EVDxfHelper.WriteGroup(sb, 30, 0);
                        EVDxfHelper.WriteGroup(sb, 70, 128);
                        EVDxfHelper.WriteGroup(sb, 71, tri.GetV(1) + 1);
                        EVDxfHelper.WriteGroup(sb, 72, tri.GetV(2) + 1);
                        EVDxfHelper.WriteGroup(sb, 73, tri.GetV(3) + 1);
                    }
                }
                EVDxfHelper.WriteGroup(sb, 0, "SEQEND");
            }

            return true;
        }


    }

    /// <summary>
    /// A blasting surface (rock profile)
    /// </summary>
    [XSerializable]
    public class SPTexturedSurfaceClass : SPSurfaceClass
    {
        private EVObjectMesh _ObjectMesh;
        private T3DVector _ManualTranslate = new T3DVector();
        private double _ManualAngle = 0;
        private double CLOSEST_POINT_TOLERANCE = 0.5;

        public SPTexturedSurfaceClass()
        {
        }

        public SPTexturedSurfaceClass(ILayer alayer) :
            base(alayer)
        {
        }

        ~SPTexturedSurfaceClass()
        {
            Dispose(false);
        }

        public EVObjectMesh Mesh
        {
            get { return _ObjectMesh; }
            set { SetMesh(value); }
        }

        private void SetMesh(EVObjectMesh mesh)
        {
            _ObjectMesh = mesh;
            // The triangulation is always rebuilt from the new mesh, using the current manual
            // angle and translation. Those values should be set before the mesh is assigned.
            DelaunayFromMesh(CLOSEST_POINT_TOLERANCE);

            // Texture mode is used only when the first texture image exists. Otherwise the display
            // falls back to points.
            if (mesh.TextureImages.Count > 0 && mesh.TextureImages[0] != null)
                _DisplayMode = SPSurfaceDisplayMode.Texture;
            else
                _DisplayMode = SPSurfaceDisplayMode.Points;
        }

        public EVObjectMesh ObjectMesh
        {
            get { return _ObjectMesh; }
        }

        public T3DVector ManualTranslate
        {
            get { return _ManualTranslate; }
            set { _ManualTranslate.AssignData(value); }
        }

        public double ManualAngle
        {
            get { return _ManualAngle; }
            set { _ManualAngle = value; }
        }

        private void DelaunayFromMesh(double tolerance)
        {
            T3DTransform alt = new T3DTransform();
            // The mesh is rotated about Z by the negated manual angle before it is translated, so
            // the rotation happens about the mesh origin rather than the translated position.
            alt.RotateAboutZ(-ManualAngle);
            alt.Translate(_ManualTranslate.X, _ManualTranslate.Y, _ManualTranslate.Z);
            alt.ReadyToUse();
            List<T3DVector> points = new List<T3DVector>();
            foreach (ObjVertex vertex in _ObjectMesh.Vertices)
            {
                points.Add(alt.Transform(new T3DVector(vertex.Vertex.X, vertex.Vertex.Y, vertex.Vertex.Z)));
            }

            // Points that lie within the tolerance of each other are handled by EVRotatedDelaunay.
            // The default tolerance is 0.5.
            _Delaunay = new EVRotatedDelaunay(points, tolerance);
        }

        public override object Clone()
        {
            SPTexturedSurfaceClass aSurface = new SPTexturedSurfaceClass();

            aSurface.AssignData(this);
            return aSurface as ISurface;
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader aReader = reader as XmlExtendedReader;

            // The triangulation is read by the base class and is not rebuilt from the mesh here.
            _ObjectMesh = aReader.ReadObjectValue(@"Mesh") as EVObjectMesh;
            // If ManualTranslate is missing from the file, an empty vector is used instead. The
            // ManualTranslate setter and AssignData both dereference it.
            _ManualTranslate = aReader.ReadObjectValue(@"ManualTranslate") as T3DVector;
            if (_ManualTranslate == null)
                _ManualTranslate = new T3DVector();
            _ManualAngle = aReader.ReadDouble(@"ManualAngle");
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter aWriter = writer as XmlExtendedWriter;
            
            aWriter.WriteValue(@"Mesh", _ObjectMesh);
            aWriter.WriteValue(@"ManualTranslate", _ManualTranslate);
            aWriter.WriteValue(@"ManualAngle", _ManualAngle);
        }

        public override void AssignData(object anObj, UndoManager.AssignDataType assignType)
        {
            SPTexturedSurfaceClass o = anObj as SPTexturedSurfaceClass;
            if (o == null)
                throw new ArgumentException(@"Attempted AssignData from non SPTexturedSurfaceClass object");

            base.AssignData(anObj, assignType);
            // A mesh is created when this instance has none, so AssignData has an object to copy
            // into. The source mesh is read without a null check.
            if (_ObjectMesh == null)
                _ObjectMesh = new EVObjectMesh();

            _ObjectMesh.AssignData(o._ObjectMesh);
            _ManualTranslate.AssignData(o._ManualTranslate);
            _ManualAngle = o._ManualAngle;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The mesh is disposed after the base class, and this happens on both the explicit
            // Dispose path and the finalizer path.
            if (_ObjectMesh != null)
                _ObjectMesh.Dispose();
        }
    }

}
