//Display and editing of a polygon
using System;
using System.Drawing;
using System.Collections.Generic;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Calnoza.Utils;


using Galmevo.EVLibrary.TextPrinter.Graphics;


namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Draws one polyline entity in OpenGL as a point set, an open polyline or a closed polygon,
    /// and also handles picking, selection grips, stretch and drag previews, extents and snapping.
    /// </summary>
    public class EVPolylineViewObj : EVBaseViewObject, IViewObject
    {

        /// <summary>
        /// When true, the polygon fill uses the entity colour at alpha 32 with alpha blending
        /// instead of the polygon mode and stipple chosen from layer opacity; the same flag decides
        /// which capability is turned off once the fill is drawn.
        /// </summary>
        bool USE_BLENDING = false;

        /// <summary>
        /// Typed view of the base Entity; the cast runs on every access, so Entity must hold a
        /// PolylineClass whenever any member here is used.
        /// </summary>
        Entities.PolylineClass _Polyline => (Entities.PolylineClass)Entity;
        /// <summary>
        /// Chooses the fill path in DrawEntity: convex polygons go straight to OpenGL, the others
        /// go through the cached tessellation.
        /// </summary>
        private bool _PolygonConvex = true;
        /// <summary>
        /// NotBuilt makes the next fill of a non-convex polygon call MakeTessellation;
        /// InvalidTessellation makes DrawEntity skip the fill and draw the outline display list
        /// instead.
        /// </summary>
        TessellationState _TessellationState;
        /// <summary>
        /// After a successful tessellation this holds the tessellator's vertices, and
        /// _TessellationIndices indexes into it three at a time as triangles, so both must come
        /// from the same Triangulate call.
        /// </summary>
        private Vector3[] _TessellationVertices;
        private List<int> _TessellationIndices;
        /// <summary>
        /// Outline display list id, -1 while not compiled; it is compiled on first draw and set
        /// back to -1 by FreeGlResources.
        /// </summary>
        private int _DisplayList = -1;
        /// <summary>
        /// Picking display list id with the same -1 convention, compiled on the first
        /// DrawForPicking.
        /// </summary>
        private int _SelectDisplayList = -1;

        public EVPolylineViewObj()
        {
        }

        public EVPolylineViewObj(Entities.PolylineClass line, IDataView viewer)
        {
            Entity = line;
            Viewer = viewer;
            if (_Polyline.PolylineType == PolylineClassType.Polygon)
            {
                // Convexity is worked out once here, only for polygons, and cached; other types
                // keep the default true, which DrawEntity never reads for them.
                _PolygonConvex = EVGeometricAlgor.PolygonIsConvex(_Polyline.CoordsList);
            }
        }

        /// <summary>
        /// Converts the coordinates to GL vectors, runs the tessellator and stores its output and
        /// state; DrawEntity calls it only for a non-convex polygon fill while the state is
        /// NotBuilt.
        /// </summary>
        void MakeTessellation()
        {
            //Tessellate pointslist
            _TessellationVertices = new Vector3[_Polyline.CoordsList.Count];
            //with standard algoritm produce mistake when polygon is clockwise

            if(EVGeometricAlgor.PoylgonIsClockwise(_Polyline.CoordsList))
            {
                // Clockwise input is written in reverse so the tessellator gets the other winding:
                // with four coordinates, coordinate 0 goes to slot 3, coordinate 1 to slot 2, and
                // so on.
                for(int i = 0; i < _Polyline.CoordsList.Count; i++)
                {
                    _TessellationVertices[_Polyline.CoordsList.Count - i - 1] = glControl.WorldToVector3(_Polyline.CoordsList[i]);
                }
            }
            else
            {
                for(int i = 0; i < _Polyline.CoordsList.Count; i++)
                {
                    _TessellationVertices[i] = glControl.WorldToVector3(_Polyline.CoordsList[i]);
                }
            }

            OpenGLPolygonTessellatorLibTess opg = new OpenGLPolygonTessellatorLibTess();
            // On success the tessellator's own vertex array replaces the input array, because its
            // indices refer to it; on failure only the state records it, so later draws do not try
            // again.
            if (opg.Triangulate(_TessellationVertices))
                {
                    _TessellationState = TessellationState.ValidTessellation;
                    _TessellationIndices = opg.Indices;
                    _TessellationVertices = opg.Vertices;
                }
                else
                {
                    _TessellationState = TessellationState.InvalidTessellation;
                }

            EVOpenGLControl.CheckError("after MakeTessellation");
        }

        /// <summary>
        /// Dispatches on the polyline type: points are drawn in the layer point style, polygons get
        /// an optional fill, an outline and a centroid label, and polylines use the cached display
        /// list with a label at the first coordinate; the current colour is set by the caller.
        /// </summary>
        protected virtual void DrawEntity(Set<ViewObjectMode> mode)
        {
            switch (_Polyline.PolylineType)
            {
                //Draw node's connect
                case PolylineClassType.Points:
                    // Dot style draws GL points in world space; the other styles draw marker
                    // shapes in 2D screen mode, which must be closed with End2DGraphics.
                    if (Layer.PointStyle == BaseLayer.LayerPointStyle.Dot)
                    {
                        //Set dot size
                        GL.PointSize(2.0f);

                        GL.Begin(PrimitiveType.Points);
                        foreach (T3DVector point in _Polyline.CoordsList)
                            GL.Vertex3(glControl.WorldToVector3(point));
                        GL.End();
                    }
                    else
                    {
                        glControl.Prepare2DGraphics();
                        switch (Layer.PointStyle)
                        {
                            case BaseLayer.LayerPointStyle.Cross:
                                foreach (T3DVector point in _Polyline.CoordsList)
                                    glControl.DrawStandardCrossRaw(point);
                                break;
                            case BaseLayer.LayerPointStyle.Square:
                                foreach (T3DVector point in _Polyline.CoordsList)
                                    glControl.DrawStandardSquareRaw(point);
                                break;
                            case BaseLayer.LayerPointStyle.Triangle:
                                foreach (T3DVector point in _Polyline.CoordsList)
                                    glControl.DrawStandardTriangleRaw(point);
                                break;
                        }

                        glControl.End2DGraphics();
                    }
                    break;
                //Draw polygon
                case PolylineClassType.Polygon:
                    // Filling needs the layer setting and a tessellation that has not failed;
                    // otherwise control falls to the outline display list below.
                    if (Layer.InFillPolygons && _TessellationState != TessellationState.InvalidTessellation)
                    {
                        double opacity = (_Polyline.Layer as BaseLayer).Opacity;
                        // Opacity picks the fill look: at 50 both flags are true and the fill is
                        // stippled, at 90 only stippInFill is true and the fill is solid, and at
                        // 10 neither is true, so the polygon mode is set to lines with no stipple.
                        bool stipp = opacity >= 20 && opacity < 80;
                        bool stippInFill = opacity >= 20;
                        Color col = glControl.GetColor(Entity.GetColor(glControl.BlackAndWhite, glControl.UseLayerColor));

                        if (USE_BLENDING)
                        {
                            Color col2 = Color.FromArgb(32, col);
                            GL.Color4(col2);
                            GL.Enable(EnableCap.Blend);
                            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
                        }
                        else
                        {
                            GL.Color3(col);
                            if (stippInFill)
                            {
                                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
                            }
                            else
                            {
                                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
                            }

                            if (stipp) { glControl.SetStipple(opacity); }
                        }
                        // Convex polygons skip tessellation; the positive polygon offset pushes
                        // the filled faces back in depth, so the outline drawn later with a
                        // negative offset stays visible on top.
                        if (_PolygonConvex)
                        {
                            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
                            GL.Enable(EnableCap.PolygonOffsetFill);
                            GL.PolygonOffset(1.0f, 1.0f);
                            // A triangle gets a normal from its three coordinates and is drawn
                            // lit; larger convex polygons are drawn unlit as one GL polygon.
                            if (_Polyline.Count == 3)
                            {
                                glControl.EnableLighting(col);
                                Classes.SimpleTriangle tr = new Classes.SimpleTriangle(_Polyline.CoordsList[0], _Polyline.CoordsList[1], _Polyline.CoordsList[2]);
                                T3DVector normal = tr.Normal;
                                GL.Normal3(normal.X, normal.Y, normal.Z);
                                GL.Begin(PrimitiveType.Triangles);
                                foreach (T3DVector point in _Polyline.CoordsList)
                                    GL.Vertex3(glControl.WorldToVector3(point));
                                GL.End();
                                glControl.DisableLighting();
                            }
                            else
                            {
                                GL.Begin(PrimitiveType.Polygon);
                                foreach (T3DVector point in _Polyline.CoordsList)
                                    GL.Vertex3(glControl.WorldToVector3(point));
                                GL.End();
                            }

                            GL.Disable(EnableCap.PolygonOffsetFill);
                            if (USE_BLENDING) { GL.Disable(EnableCap.Blend); }
                            else if (stipp) { GL.Disable(EnableCap.PolygonStipple); }
                        }
                        else
                        {
                            // The tessellation is built on the first fill of a non-convex polygon
                            // and reused on later draws.
                            if (_TessellationState == TessellationState.NotBuilt)
                                MakeTessellation();
                            if (_TessellationState == TessellationState.ValidTessellation)
                            {
                                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
                                GL.Enable(EnableCap.PolygonOffsetFill);
                                GL.PolygonOffset(1.0f, 1.0f);
                                GL.Begin(PrimitiveType.Triangles);
                                // Each index sends one vertex, so every consecutive three indices
                                // form one triangle.
                                foreach (int ind in _TessellationIndices)
                                    GL.Vertex3(_TessellationVertices[ind]);
                                GL.End();
                                GL.Disable(EnableCap.PolygonOffsetFill);
                                if (USE_BLENDING) { GL.Disable(EnableCap.Blend); }
                                else { GL.Disable(EnableCap.PolygonStipple); }
                            }
                        }

                        // The outline is drawn as a polygon in line mode, pulled forward by the
                        // negative offset, with the layer style and weight and the entity colour;
                        // width, style and fill mode are restored afterwards so later drawing
                        // starts from defaults.
                        GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);

                        GL.Enable(EnableCap.PolygonOffsetLine);
                        GL.PolygonOffset(-1.0f, -1.0f);
                        glControl.SetLineStyle(Layer.LineStyle);
                        GL.LineWidth(Layer.LineWeight);
                        GL.Color3(glControl.GetColor(Entity.GetColor(glControl.BlackAndWhite, glControl.UseLayerColor)));
                        GL.Begin(PrimitiveType.Polygon);
                        foreach (T3DVector point in _Polyline.CoordsList)
                            GL.Vertex3(glControl.WorldToVector3(point));
                        GL.End();

                        GL.Disable(EnableCap.PolygonOffsetLine);
                        GL.LineWidth(1f);
                        glControl.SetLineStyle(BaseLayer.LayerLineStyle.Solid);

                        GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);

                    }
                    else
                    {
                        // Without a fill, the outline comes from the compiled display list, which
                        // is built on first use.
                        if (_DisplayList == -1)
                            MakeDisplayList();
                        GL.CallList(_DisplayList);
                    }

                    //Draw labels
                    if (Layer.ShowLabels && !string.IsNullOrWhiteSpace(_Polyline.DisplayText) &&
                        !mode.Contains(ViewObjectMode.Overview) &&
                        _Polyline.CoordsList.Count > 0)
                    {
                        // The label is centred on the centre of mass; the count check above keeps
                        // this from running on an empty coordinate list.
                        T3DVector pnt = EVGeometricAlgor.CentreOfMass(_Polyline.CoordsList);

                        glControl.DrawString(_Polyline.DisplayText, pnt, glControl.GetColor(Layer.LayerColor),
                            null, 0, TextAlignment.Center, TextAlignment.Center);
                    }
                    break;
                //Draw polyline
                case PolylineClassType.Polyline:
                    // An open polyline always draws from the display list, and its label sits at
                    // the first coordinate in the layer colour.
                    if (_DisplayList == -1)
                        MakeDisplayList();
                    GL.CallList(_DisplayList);
                    //Draw labels
                    if (Layer.ShowLabels && !string.IsNullOrWhiteSpace(_Polyline.DisplayText) &&
                        !mode.Contains(ViewObjectMode.Overview))
                    {
                        glControl.DrawString(_Polyline.DisplayText, _Polyline.CoordsList[0].X,
                            _Polyline.CoordsList[0].Y, _Polyline.CoordsList[0].Z, glControl.GetColor(Layer.LayerColor));
                    }
                    break;
            }
        }

        /// <summary>
        /// Compiles the picking geometry once: points, a closed loop for polygons so that clicks on
        /// the closing edge hit, or an open strip for polylines; the id is kept until
        /// FreeGlResources deletes it.
        /// </summary>
        void MakeSelectDisplayList()
        {
            _SelectDisplayList = GL.GenLists(1);
            GL.NewList(_SelectDisplayList, ListMode.Compile);
            switch (_Polyline.PolylineType)
            {
                case PolylineClassType.Points:
                    GL.Begin(PrimitiveType.Points);
                    break;
                case PolylineClassType.Polygon:
                    GL.Begin(PrimitiveType.LineLoop);
                    break;
                case PolylineClassType.Polyline:
                    GL.Begin(PrimitiveType.LineStrip);
                    break;
            }
            foreach (T3DVector cd in _Polyline.CoordsList)
                GL.Vertex3(glControl.WorldToVector3(cd));
            GL.End();
            GL.EndList();
            EVOpenGLControl.CheckError("after MakeSelectDisplayList");
        }

        /// <summary>
        /// Records the line style, width and primitive into the list together with the vertices,
        /// and records the restoring calls as well, so calling the list leaves width 1, the reset
        /// style and fill polygon mode behind it.
        /// </summary>
        void MakeDisplayList()
        {
            _DisplayList = GL.GenLists(1);
            GL.NewList(_DisplayList, ListMode.Compile);

            glControl.SetLineStyle(Layer.LineStyle);
            GL.LineWidth(Layer.LineWeight);

            switch (_Polyline.PolylineType)
            {
                case PolylineClassType.Polyline:
                    GL.Begin(PrimitiveType.LineStrip);
                    break;
                case PolylineClassType.Polygon:
                    GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
                    GL.Begin(PrimitiveType.LineLoop);
                    break;
                case PolylineClassType.Points:
                    break;
            }

            foreach (T3DVector cd in _Polyline.CoordsList)
                GL.Vertex3(glControl.WorldToVector3(cd));
            GL.End();
            glControl.ResetLineStyle();
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.LineWidth(1.0f);
            GL.EndList();
            EVOpenGLControl.CheckError("after MakeDisplayList");
        }

        #region ViewObject implementation
        //Draw for picking
        public override void DrawForPicking() 
        {
            // Objects on frozen layers draw nothing for picking and so cannot be picked.
            if (!Layer.Frozen)
            {
                if (_SelectDisplayList == -1)
                    MakeSelectDisplayList();
                // The select name is set before the geometry so that hits on these primitives map
                // back to this object.
                glControl.AddSelectName(this);
                GL.CallList(_SelectDisplayList);
            }
        }

        public override void Draw(Set<ViewObjectMode> mode)
        {
            // The entity colour is set first because the point and display-list paths in
            // DrawEntity draw with whatever colour is current.
            GL.Color3(glControl.GetColor(Entity.GetColor(glControl.BlackAndWhite, glControl.UseLayerColor)));

            DrawEntity(mode);

            //Draw selection
            if (_Polyline.Selected)
            {
                // Grips are drawn in 2D screen coordinates with depth testing off so they show
                // over other geometry; depth testing is turned back on afterwards.
                GL.Disable(EnableCap.DepthTest);
                glControl.Prepare2DGraphics();
                ShowSelection();
                glControl.End2DGraphics();
                GL.Enable(EnableCap.DepthTest);
            }
        }
        public override void ShowSelection()
        {
            //Draw grips
            foreach (T3DVector point in _Polyline.CoordsList)
            {
                glControl.DrawGrip(point, Layer.Locked);
            }

            T3DVector dp;
            // A FocusedGrip of -1 means none; otherwise a 24-pixel square, 12 pixels each side, is
            // drawn around that vertex's screen point, but only if WorldToGLScreen succeeds.
            if(_Polyline.FocusedGrip > -1)
            {
                GL.Color3(Color.Blue);
                GL.LineWidth(1.0f);
                Point scrPoint;
                if(glControl.WorldToGLScreen(_Polyline.CoordsList[_Polyline.FocusedGrip].X, _Polyline.CoordsList[_Polyline.FocusedGrip].Y,
                    _Polyline.CoordsList[_Polyline.FocusedGrip].Z, out scrPoint))
                {
                    GL.Begin(PrimitiveType.LineLoop);
                    GL.Vertex2(scrPoint.X - 12, scrPoint.Y - 12);
                    GL.Vertex2(scrPoint.X + 12, scrPoint.Y - 12);
                    GL.Vertex2(scrPoint.X + 12, scrPoint.Y + 12);
                    GL.Vertex2(scrPoint.X - 12, scrPoint.Y + 12);
                    GL.End();
                    GL.LineWidth(2.0f);
                    //Rotation invariant grip 
                    if (_Polyline.PolylineType == PolylineClassType.Polygon ||
                        (_Polyline.PolylineType == PolylineClassType.Polyline &&
                        _Polyline.FocusedGrip < _Polyline.CoordsList.Count - 1))
                    {
                        // The depth range is narrowed while this line is drawn and set back to
                        // 0..1 right after it.
                        GL.DepthRange(0, 0.9);
                        dp = _Polyline.CoordsList[(_Polyline.FocusedGrip + 1) % _Polyline.CoordsList.Count];
                        Point scrPoint2;
                        glControl.WorldToGLScreen(dp.X, dp.Y, dp.Z, out scrPoint2);
                        GL.Begin(PrimitiveType.Lines);
                        GL.Vertex2(scrPoint.X, scrPoint.Y);
                        GL.Vertex2(scrPoint2.X, scrPoint2.Y);
                        GL.End();
                        GL.DepthRange(0, 1);
                    }
                    GL.LineWidth(1.0f);
                }
            }
        }

        /// <summary>
        /// Draws a dashed preview with only the vertex at gripIndex moved by offset: gripIndex 2
        /// with offset (1,0,0) shifts only the third vertex one unit along X, and an index that
        /// matches no vertex, such as -1, draws the shape unchanged.
        /// </summary>
        public override void DrawStretchOutline(int gripIndex, T3DVector offset) //Draw outline for stretching
        {
            GL.Color3(glControl.GetColor(Entity.GetColor(glControl.BlackAndWhite, glControl.UseLayerColor)));
            GL.LineWidth(1.0f);
            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Dashed);

            switch(_Polyline.PolylineType)
            {
                case PolylineClassType.Points:
                    GL.Begin(PrimitiveType.Points);
                    for (int i = 0; i < _Polyline.CoordsList.Count; i++)
                    {
                        T3DVector pnt = _Polyline.CoordsList[i];
                        if (i == gripIndex)
                        {
                            GL.Vertex3(glControl.WorldToVector3(pnt + offset));
                        }
                        else
                        {
                            GL.Vertex3(glControl.WorldToVector3(pnt));
                        }
                    }
                    GL.End();
                    break;
                case PolylineClassType.Polygon:
                    GL.Begin(PrimitiveType.LineLoop);
                    for (int i = 0; i < _Polyline.CoordsList.Count; i++)
                    {
                        T3DVector pnt = _Polyline.CoordsList[i];
                        if (i == gripIndex)
                        {
                            GL.Vertex3(glControl.WorldToVector3(pnt + offset));
                        }
                        else
                        {
                            GL.Vertex3(glControl.WorldToVector3(pnt));
                        }
                    }
                    GL.End();
                    break;
                case PolylineClassType.Polyline:
                    GL.Begin(PrimitiveType.LineStrip);
                    for (int i = 0; i < _Polyline.CoordsList.Count; i++)
                    {
                        T3DVector pnt = _Polyline.CoordsList[i];
                        if (i == gripIndex)
                        {
                            GL.Vertex3(glControl.WorldToVector3(pnt + offset));
                        }
                        else
                        {
                            GL.Vertex3(glControl.WorldToVector3(pnt));
                        }
                    }
                    GL.End();
                    break;
            }

            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Solid);
        }

        /// <summary>
        /// Draws the whole shape moved by offset as a dashed preview; each point is sent in its own
        /// Begin/End pair, and the line style goes back to Solid at the end.
        /// </summary>
        public override void DrawDragOutline(T3DVector offset) //Draw outline for dragging
        {
            GL.Color3(glControl.GetColor(Entity.GetColor(glControl.BlackAndWhite, glControl.UseLayerColor)));
            GL.LineWidth(1.0f);
            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Dashed);

            switch (_Polyline.PolylineType)
            {
                case PolylineClassType.Points:
                    foreach (T3DVector pnt in _Polyline.CoordsList)
                    {
                        GL.Begin(PrimitiveType.Points);
                        GL.Vertex3(glControl.WorldToVector3(pnt + offset));
                        GL.End();
                    }
                    break;
                case PolylineClassType.Polygon:
                    GL.Begin(PrimitiveType.LineLoop);
                    foreach (T3DVector pnt in _Polyline.CoordsList)
                    {
                        GL.Vertex3(glControl.WorldToVector3(pnt + offset));
                    }
                    GL.End();
                    break;
                case PolylineClassType.Polyline:
                    GL.Begin(PrimitiveType.LineStrip);
                    foreach (T3DVector pnt in _Polyline.CoordsList)
                    {
                        GL.Vertex3(glControl.WorldToVector3(pnt + offset));
                    }
                    GL.End();
                    break;
            }

            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Solid);
        }

        /// <summary>
        /// Grows rect to include each coordinate; an empty list leaves rect as it was.
        /// </summary>
        public override void GetExtents(T3DRectPrism rect)
        {
            foreach (T3DVector cd in _Polyline.CoordsList)
                rect.Include(cd);
        }

        /// <summary>
        /// Snaps to a coordinate. A grip index of 0 or more returns that vertex exactly. Otherwise
        /// it finds the segment nearest the mouse in screen space and maps the parameter t back
        /// onto the world segment. It returns false when no grip is given and the entity is a point
        /// set or has fewer than two coordinates.
        /// </summary>
        public override bool Join(int mouseX, int mouseY, int targetGrip, ref T3DVector coords)
        {
            if (targetGrip > -1)
            {
                coords.AssignData(_Polyline.CoordsList[targetGrip]);
                return true;
            }
            else
            {
                //Can only join for Polygon / Polyline
                if (_Polyline.PolylineType != PolylineClassType.Points && _Polyline.CoordsList.Count > 1)
                {
                    T3DVector inScreenCoords = new T3DVector(mouseX, mouseY, 0);
                    T3DVector sc0 = new T3DVector(0, 0, 0), sc1 = new T3DVector(0, 0, 0), shortest_pnt = new T3DVector(0, 0, 0);
                    // Starting at 1e16 means the first segment tested becomes the best, and a
                    // later segment replaces it only when it is strictly closer.
                    double closestApproach = 1e16, t;
                    for (int i = 0; i < _Polyline.CoordsList.Count; i++)
                    {
                        // An open polyline has no segment after its last vertex, so that index is
                        // skipped; for a polygon the last index pairs with vertex 0 to test the
                        // closing edge, giving four segments for four vertices instead of three.
                        if (i == _Polyline.CoordsList.Count - 1 && _Polyline.PolylineType != PolylineClassType.Polygon)
                        {
                            continue;
                        }
                        Point pnt;
                        glControl.WorldToScreen(_Polyline.CoordsList[i].X, _Polyline.CoordsList[i].Y, _Polyline.CoordsList[i].Z, out pnt);
                        int k = i + 1;
                        if (i == _Polyline.CoordsList.Count - 1)
                            k = 0;
                        Point pnt2;
                        glControl.WorldToScreen(_Polyline.CoordsList[k].X, _Polyline.CoordsList[k].Y, _Polyline.CoordsList[k].Z, out pnt2);
                        sc0.AssignValues(pnt.X, pnt.Y, 0);
                        sc1.AssignValues(pnt2.X, pnt2.Y, 0);
                        // Distance and the parameter t are measured between screen points, so the
                        // chosen segment is the one nearest the mouse on screen.
                        double dist = EVGeometricAlgor.FindClosestApproachSegment(inScreenCoords, sc0, sc1, shortest_pnt, out t);
                        if (dist < closestApproach)
                        {
                            closestApproach = dist;

                            // The screen-space t is applied to the world endpoints: t = 0.25 on a
                            // segment from (0,0,0) to (8,4,0) gives (2,1,0).
                            coords.X = _Polyline.CoordsList[i].X +
                                t * (_Polyline.CoordsList[k].X - _Polyline.CoordsList[i].X);
                            coords.Y = _Polyline.CoordsList[i].Y +
                                t * (_Polyline.CoordsList[k].Y - _Polyline.CoordsList[i].Y);
                            coords.Z = _Polyline.CoordsList[i].Z +
                                t * (_Polyline.CoordsList[k].Z - _Polyline.CoordsList[i].Z);
                        }
                    }

                    return true;
                }
            }
            return false;
        }

        public override bool CanJoin(int grip, EVBaseViewObject movingObject)
        {
            // An open polyline accepts joins only at a grip, and grip indices past the last vertex
            // are rejected; every other case, including a polygon with no grip, is accepted.
            if (_Polyline.PolylineType == PolylineClassType.Polyline && grip < 0)
                return false;

            if (grip > _Polyline.CoordsList.Count - 1)
                return false;

            return true;
        }

        /// <summary>
        /// Deletes only the lists that were compiled, and resets their ids so that they are
        /// compiled again when next drawn.
        /// </summary>
        public override void FreeGlResources()
        {
            if (_DisplayList != -1)
                GL.DeleteLists(_DisplayList, 1);
            _DisplayList = -1;
            if (_SelectDisplayList != -1)
                GL.DeleteLists(_SelectDisplayList, 1);
            _SelectDisplayList = -1;
        }

        #endregion
    }
}
