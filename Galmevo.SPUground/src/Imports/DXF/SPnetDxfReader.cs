/*
 * Imports a DXF file, loaded through netDxf, into a BaseEntityOwner as native entities placed on
 * matching layers. The static ReadDXF builds a reader, loads the document and passes it to the
 * instance ReadDXF. That method first records each DXF layer's colour and line style, then
 * converts the supported entity kinds in a fixed order inside one undo transaction. Every
 * converted entity gets its layer from SetLayer, which finds or creates the layer and styles new
 * ones from the recorded table. Coordinates pass through FromVector3 or FromVector2 for scaling
 * and unit conversion. Counters of new entities, points and layers, plus a list of entity kinds
 * left out, are handed back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using netDxf;
using netDxf.Entities;
using netDxf.Tables;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Classes;
using Galmevo.EVLibrary.Entities;
using QuateLio;

namespace Galmevo.SPUground.Imports.DXF
{
    public class SPnetDxfReader
    {
        /// <summary>
        /// Multiplier applied to every DXF coordinate, radius and text height before
        /// UnitsMgr.Convert; the static ReadDXF overwrites it before any conversion runs.
        /// </summary>
        double _ScaleFactor = 1.0;

        /// <summary>
        /// Model receiving the imported entities; it is set at the start of the instance ReadDXF,
        /// and SetLayer and every Add method depend on it, so nothing may convert entities before
        /// that assignment.
        /// </summary>
        BaseEntityOwner _Owner = null;
        /// <summary>
        /// Colour and line style of each DXF layer, keyed by the trimmed, space-encoded layer name;
        /// it is filled by ReadLayerTable and read by SetLayer when a layer is created.
        /// </summary>
        Dictionary<string, EVDxfHelper.DXFLayerDef> _LayerTable = new Dictionary<string, EVDxfHelper.DXFLayerDef>();
        /// <summary>
        /// Counts layers created by SetLayer; it is also used as the rotating index into
        /// EVDxfHelper.LAYER_COLORS.
        /// </summary>
        int _NewLayers;
        /// <summary>
        /// Incremented only by AddPoint, so points imported as one grouped entity per layer are
        /// counted in _NewEntities instead.
        /// </summary>
        int _NewPoints;
        int _NewEntities;
        bool _ProcessPointsAsGroup = false;
        bool _ProcessLinesAsGroup = false;
        /// <summary>
        /// One line of text for each entity kind the document contains but the import leaves out,
        /// such as "3 Arcs not imported".
        /// </summary>
        List<string> _Missing = new List<string>();

        /// <summary>
        /// Not public, so instances come only from the static ReadDXF; EVDxfHelper.Initialise runs
        /// before any layer name is encoded or decoded.
        /// </summary>
        SPnetDxfReader()
        {
            EVDxfHelper.Initialise();
        }

        public static void ReadDXF(string filename, 
                                   BaseEntityOwner owner, 
                                   bool processPointsAsGroup, 
                                   bool processLinesAsGroup,
                                   SPDxfReader.DxfPointFilter filter, 
                                   out int nEntities, 
                                   out int nPoints, 
                                   out int nLayers, 
                                   out string missing,
                                   double scaleFactor=1.0)
        {
            // A fresh reader is created per call, so counters, the layer table and the missing
            // list start empty for each file.
            SPnetDxfReader reader = new SPnetDxfReader();

            reader._ProcessPointsAsGroup = processPointsAsGroup;
            reader._ProcessLinesAsGroup = processLinesAsGroup;
            reader._ScaleFactor = scaleFactor;

            DxfDocument dxf = netDxf.DxfDocument.Load(filename);

            // When loading yields no document, every count is zero and the message is returned in
            // place of the missing list; the owner is not touched.
            if (dxf==null)
            {
                nEntities = 0;
                nPoints = 0;
                nLayers = 0;
                missing = "Not a supported DXF format";
                return;
            }

            reader.ReadDXF(dxf, owner);

            nEntities = reader._NewEntities;
            nPoints = reader._NewPoints;
            nLayers = reader._NewLayers;
            missing = String.Empty;
            // missing stays empty when everything was converted; otherwise it holds a resource
            // heading followed by one line for each left-out kind.
            if (reader._Missing.Count > 0)
            {
                missing = SPUground.Properties.strResources.stDxfImportNotSupported + System.Environment.NewLine +
                          String.Join(System.Environment.NewLine, reader._Missing);
            }
        }

        private void ReadDXF(DxfDocument doc, BaseEntityOwner owner)
        {
            _Owner = owner;

            // The layer table is built before the transaction opens, so SetLayer can style layers
            // from the first entity onward.
            ReadLayerTable(doc);

            _Owner.UndoManager.BeginTransaction(SPUground.Properties.strResources.stDXFUndoImport);
            try
            {
                // Conversion order fixes the order in which new layers are created, and that order
                // decides which colour each new layer takes from the rotating palette.
                ProcessPolylines(doc.Polylines);
                ProcessPoints(doc.Points);
                ProcessFace3d(doc.Faces3d);

                foreach (Circle circle in doc.Circles)
                {
                    AddCircle(circle);
                }

                foreach (netDxf.Entities.Text txt in doc.Texts)
                {
                    AddText(txt);
                }

                foreach (PolyfaceMesh polyfaceMesh in doc.PolyfaceMeshes)
                {
                    AddPolyfaceMesh(polyfaceMesh);
                }

                foreach (Mesh mesh in doc.Meshes)
                {
                    AddMesh(mesh);
                }

                foreach (Line line in doc.Lines)
                {
                    AddLine(line);
                }

                foreach (LwPolyline polyline in doc.LwPolylines)
                {
                    AddLwPolyline(polyline);
                }

                foreach (Solid solid in doc.Solids)
                {
                    AddSolid(solid);
                }

                // Everything added above becomes one undo step; the unsupported kinds below are
                // only counted, not converted.
                _Owner.UndoManager.CommitTransaction();

                // list unsupported
                if (doc.Arcs.Any())
                {
                    _Missing.Add(String.Format("{0} Arcs not imported", doc.Arcs.Count()));
                }

                if (doc.Dimensions.Any())
                {
                    _Missing.Add(String.Format("{0} Dimensions not imported", doc.Dimensions.Count()));
                }

                if (doc.Ellipses.Any())
                {
                    _Missing.Add(String.Format("{0} Ellipses not imported", doc.Ellipses.Count()));
                }

                if (doc.MLines.Any())
                {
                    _Missing.Add(String.Format("{0} MLines not imported", doc.MLines.Count()));
                }

                if (doc.MTexts.Any())
                {
                    _Missing.Add(String.Format("{0} MTexts not imported", doc.MTexts.Count()));
                }

                if (doc.Shapes.Any())
                {
                    _Missing.Add(String.Format("{0} Shapes not imported", doc.Shapes.Count()));
                }

                if (doc.Splines.Any())
                {
                    _Missing.Add(String.Format("{0} Splines not imported", doc.Splines.Count()));
                }
            }
            catch (Exception)
            {
                // Any failure during conversion aborts the transaction and rethrows, so the caller
                // sees the original exception.
                _Owner.UndoManager.AbortTransaction();
                throw;
            }
        }

        private void ProcessPolylines(IEnumerable<netDxf.Entities.Polyline> polylines)
        {
            // With grouping on, all polylines on one DXF layer become a single CompositePolyline;
            // otherwise each becomes its own PolylineClass through AddPolyline.
            if (_ProcessLinesAsGroup)
            {
                // group them by layer
                Dictionary<string, List<EVPolyline>> dict = new Dictionary<string, List<EVPolyline>>();

                foreach (netDxf.Entities.Polyline polyline in polylines)
                {
                    if (!dict.ContainsKey(polyline.Layer.Name))
                    {
                        dict.Add(polyline.Layer.Name, new List<EVPolyline>());
                    }

                    // Each member keeps its own open/closed state and its own DXF colour inside
                    // the composite.
                    var pl = new EVPolyline(polyline.IsClosed, polyline.Vertexes.Select(x => FromVector3(x.Position)));
                    pl.DrawingColor = polyline.Color.ToColor();

                    dict[polyline.Layer.Name].Add(pl);
                }

                // turn into composite polylines
                foreach (var item in dict)
                {
                    // The dictionary key is the raw DXF layer name; SetLayer trims and decodes it
                    // when it looks up or creates the layer.
                    var layer = SetLayer(item.Key);

                    CompositePolyline cpl = new CompositePolyline(layer, item.Value);

                    _Owner.AddEntity(cpl, true);
                    _Owner.UndoManager.MarkForAddUndo(cpl);
                    _NewEntities++;
                }
            }
            else
            {
                foreach (netDxf.Entities.Polyline polyline in polylines)
                {
                    AddPolyline(polyline);
                }
            }
        }

        private void ProcessPoints(IEnumerable<netDxf.Entities.Point> points)
        {
            // With grouping on, all points on one layer become one plcPoints PolylineClass and
            // count once in _NewEntities; otherwise each point is a PointClass counted in
            // _NewPoints.
            if (_ProcessPointsAsGroup)
            {
                // group them by layer
                Dictionary<string, List<T3DVector>> dict = new Dictionary<string, List<T3DVector>>();

                foreach (netDxf.Entities.Point pt in points)
                {
                    if (!dict.ContainsKey(pt.Layer.Name))
                    {
                        dict.Add(pt.Layer.Name, new List<T3DVector>());
                    }

                    dict[pt.Layer.Name].Add(FromVector3(pt.Position));
                }

                // one entity per layer
                foreach (var item in dict)
                {
                    var layer = SetLayer(item.Key);

                    PolylineClass plc = new PolylineClass(PolylineClassType.plcPoints, layer);
                    plc.CoordsList.AddRange(item.Value);

                    _Owner.AddEntity(plc, true);
                    _Owner.UndoManager.MarkForAddUndo(plc);
                    _NewEntities++;
                }
            }
            else
            {
                foreach (netDxf.Entities.Point pt in points)
                {
                    AddPoint(pt);
                }
            }
        }

        /// <summary>
        /// 3D faces are always grouped by layer, whatever the grouping flags, into one
        /// CompositePolyline per layer.
        /// </summary>
        private void ProcessFace3d(IEnumerable<Face3d> faces)
        {
            // group them by layer
            Dictionary<string, List<EVPolyline>> dict = new Dictionary<string, List<EVPolyline>>();

            foreach (Face3d face in faces)
            {
                if (!dict.ContainsKey(face.Layer.Name))
                {
                    dict.Add(face.Layer.Name, new List<EVPolyline>());
                }

                // Each face is a closed polyline built from three vertices, with the fourth
                // appended afterwards, so every face carries four coordinates.
                var pl = new EVPolyline(true, new[] 
                { 
                    FromVector3(face.FirstVertex),
                    FromVector3(face.SecondVertex),
                    FromVector3(face.ThirdVertex)
                });
                pl.CoordsList.Add(FromVector3(face.FourthVertex));

                dict[face.Layer.Name].Add(pl);
            }

            // turn into composite polylines
            foreach (var item in dict)
            {
                var layer = SetLayer(item.Key);

                CompositePolyline cpl = new CompositePolyline(layer, item.Value);
                // Unlike grouped polylines, the members' DXF colours are not used; the composite
                // is drawn in its layer's colour.
                cpl.DrawingColor = cpl.Layer.LayerColor; // force layer colour

                _Owner.AddEntity(cpl, true);
                _Owner.UndoManager.MarkForAddUndo(cpl);
                _NewEntities++;
            }
        }

        private void AddPolyfaceMesh(PolyfaceMesh polyfaceMesh)
        {
            List<T3DVector> vertices = polyfaceMesh.Vertexes.Select(x => FromVector3(x.Location)).ToList();
            // Only the first three indices of each face are used, shifted down by one to
            // zero-based positions in the vertex list.
            List<EVMeshTriRef> faces = polyfaceMesh.Faces.Select(x => new EVMeshTriRef(
                                                                                        x.VertexIndexes[0] - 1,  // index from 1
                                                                                        x.VertexIndexes[1] - 1, 
                                                                                        x.VertexIndexes[2] - 1)).ToList();

            // The vertex list is shared by index, so faces refer to entries of vertices rather
            // than holding their own coordinates.
            EVConnectedMesh mesh = new EVConnectedMesh(vertices, faces, false);
            mesh.Layer = SetLayer(polyfaceMesh.Layer.Name);

            _Owner.AddEntity(mesh, true);
            _Owner.UndoManager.MarkForAddUndo(mesh);
            _NewEntities++;
        }

        private void AddMesh(Mesh mesh)
        {
            List<T3DVector> vertices = mesh.Vertexes.Select(x => FromVector3(x)).ToList();

            List<EVMeshTriRef> faces = new List<EVMeshTriRef>();
            // split into triangles
            foreach (int[] face in mesh.Faces)
            {
                // Triangles map directly and quads are split along the 0–2 diagonal; for example
                // face {1,2,3,4} gives triangles (0,1,2) and (0,2,3). Faces of any other size are
                // dropped without notice.
                if (face.Length == 3)
                {
                    faces.Add(new EVMeshTriRef(face[0] - 1, face[1] - 1, face[2] - 1));
                }
                else if (face.Length == 4)
                {
                    faces.Add(new EVMeshTriRef(face[0] - 1, face[1] - 1, face[2] - 1));
                    faces.Add(new EVMeshTriRef(face[0] - 1, face[2] - 1, face[3] - 1));
                }
            }
            EVConnectedMesh emesh = new EVConnectedMesh(vertices, faces, false);
            emesh.Layer = SetLayer(mesh.Layer.Name);

            _Owner.AddEntity(emesh, true);
            _Owner.UndoManager.MarkForAddUndo(emesh);
            _NewEntities++;
        }

        private void AddText(netDxf.Entities.Text text)
        {
            TextClass entity = new TextClass(FromVector3(text.Position), SetLayer(text.Layer.Name));
            entity.Text = text.Value;
            // Height is scaled and converted like a coordinate; for example height 2.5 with scale
            // factor 0.001 passes 0.0025 to UnitsMgr.Convert.
            entity.TextSize = UnitsMgr.Convert(text.Height * _ScaleFactor);
            entity.Normal = new T3DVector(0, 0, 1);

            double angle = UnitsMgr.ConvertExternal(text.Rotation, UnitType.Angle);
            // The converted angle is treated as radians by Math.Sin and Math.Cos; rotation 0 gives
            // up vector (0,1,0), and a quarter turn gives (-1,0,0).
            entity.UpVector = new T3DVector(Math.Sin(-angle), Math.Cos(-angle), 0);

            _Owner.AddEntity(entity, true);
            _Owner.UndoManager.MarkForAddUndo(entity);
            _NewEntities++;
        }

        private void AddCircle(Circle circle)
        {
            // The normal goes through FromVector3 like a position, so it is scaled and converted
            // too.
            CircleClass entity = new CircleClass(FromVector3(circle.Center),
                                                 FromVector3(circle.Normal),
                                                 UnitsMgr.Convert(circle.Radius * _ScaleFactor),
                                                 SetLayer(circle.Layer.Name));

            _Owner.AddEntity(entity, true);
            _Owner.UndoManager.MarkForAddUndo(entity);
            _NewEntities++;
        }

        private void AddPoint(netDxf.Entities.Point point)
        {
            PointClass entity = new PointClass(FromVector3(point.Position),
                                               SetLayer(point.Layer.Name));

            _Owner.AddEntity(entity, true);
            _Owner.UndoManager.MarkForAddUndo(entity);
            _NewPoints++;
        }

        private void AddLine(Line line)
        {
            // A DXF line becomes a two-point open plcLine polyline.
            PolylineClass entity = new PolylineClass(PolylineClassType.plcLine, SetLayer(line.Layer.Name));
            entity.CoordsList.Add(FromVector3(line.StartPoint));
            entity.CoordsList.Add(FromVector3(line.EndPoint));

            _Owner.AddEntity(entity, true);
            _Owner.UndoManager.MarkForAddUndo(entity);
            _NewEntities++;
        }

        private void AddPolyline(netDxf.Entities.Polyline polyline)
        {
            // A closed DXF polyline becomes a plcPolygon and an open one a plcLine, with vertices
            // copied in order.
            PolylineClass entity = new PolylineClass(polyline.IsClosed ? PolylineClassType.plcPolygon : PolylineClassType.plcLine, SetLayer(polyline.Layer.Name));
            entity.CoordsList.AddRange(polyline.Vertexes.Select(x=> FromVector3(x.Position)));

            _Owner.AddEntity(entity, true);
            _Owner.UndoManager.MarkForAddUndo(entity);
            _NewEntities++;
        }

        private void AddLwPolyline(LwPolyline polyline)
        {
            PolylineClass entity = new PolylineClass(polyline.IsClosed ? PolylineClassType.plcPolygon : PolylineClassType.plcLine, SetLayer(polyline.Layer.Name));
            // Lightweight polylines hold 2D vertices, so each gets the polyline's single elevation
            // as its Z.
            entity.CoordsList.AddRange(polyline.Vertexes.Select(x => FromVector2(x.Position, polyline.Elevation)));

            _Owner.AddEntity(entity, true);
            _Owner.UndoManager.MarkForAddUndo(entity);
            _NewEntities++;
        }

        private void AddSolid(Solid solid)
        {
            // A solid always becomes a four-point polygon at the solid's elevation, taking its
            // vertices in DXF order.
            PolylineClass entity = new PolylineClass(PolylineClassType.plcPolygon, SetLayer(solid.Layer.Name));
            entity.CoordsList.Add(FromVector2(solid.FirstVertex, solid.Elevation));
            entity.CoordsList.Add(FromVector2(solid.SecondVertex, solid.Elevation));
            entity.CoordsList.Add(FromVector2(solid.ThirdVertex, solid.Elevation));
            entity.CoordsList.Add(FromVector2(solid.FourthVertex, solid.Elevation));

            _Owner.AddEntity(entity, true);
            _Owner.UndoManager.MarkForAddUndo(entity);
            _NewEntities++;
        }

        void AddFace3d(Face3d face)
        {
        }

        private T3DVector FromVector3(Vector3 p)
        {
            // Each axis is scaled and then converted; for example X = 1500 with scale factor 0.001
            // passes 1.5 to UnitsMgr.Convert.
            return new T3DVector(UnitsMgr.Convert(p.X * _ScaleFactor), UnitsMgr.Convert(p.Y * _ScaleFactor), UnitsMgr.Convert(p.Z * _ScaleFactor));
        }

        private T3DVector FromVector2(Vector2 p, double elevation)
        {
            // Same as FromVector3, except that Z comes from the supplied elevation, which is
            // scaled and converted the same way.
            return new T3DVector(UnitsMgr.Convert(p.X * _ScaleFactor), UnitsMgr.Convert(p.Y * _ScaleFactor), UnitsMgr.Convert(elevation * _ScaleFactor));
        }

        private T3DVector ToVector3Raw(Vector3 p)
        {
            // Copies coordinates as they are, with neither the scale factor nor unit conversion
            // applied.
            return new T3DVector(p.X, p.Y, p.Z);
        }
        
        // add the layer if it doesnt exist
        private ILayer SetLayer(string layerName)
        {
            // Lookup uses the trimmed, space-decoded name, so " Road " and "Road" resolve to the
            // same layer; layers that already exist are returned unchanged.
            ILayer res = _Owner.LayerManager.LayerByName(EVDxfHelper.DecodeSpaces(layerName.Trim()));

            if (res == null)
            {
                // Captured before EnsureGroupExists runs, so it tells whether the import group
                // existed beforehand or is being created by this call.
                bool layerExists = _Owner.LayerManager.GroupByID(101) != null;

                var group = _Owner.LayerManager.EnsureGroupExists(101, SPUground.Properties.strResources.stImportLayerGroupName, 800);

                res = group.CreateLayer(0, EVDxfHelper.DecodeSpaces(layerName.Trim()));
                res.PointStyle = BaseLayer.LayerPointStyle.lpsNone; // default is hole
                res.ShowLabels = false;                             // new layers do not have labels

                // Incremented before the palette lookup, so the first new layer takes
                // LAYER_COLORS[1]; with eight palette colours the eighth new layer wraps to index
                // 0.
                _NewLayers++;

                // look it up after we add it
                EVDxfHelper.DXFLayerDef rec;
                // A DXF layer whose colour is white takes a palette colour instead of keeping
                // white.
                if (_LayerTable.TryGetValue(layerName, out rec))
                {
                    res.LineStyle = rec.LineStyle;

                    if (rec.Color.ToArgb() != Color.White.ToArgb())
                    {
                        res.LayerColor = rec.Color;
                    }
                    else
                    {
                        res.LayerColor = EVDxfHelper.LAYER_COLORS[_NewLayers % EVDxfHelper.LAYER_COLORS.Length];
                    }
                }
                else
                {
                    res.LayerColor = EVDxfHelper.LAYER_COLORS[_NewLayers % EVDxfHelper.LAYER_COLORS.Length];
                }

                // check the colour for black/white conflict
                res.LayerColor = this.CheckColor(res.LayerColor);

                res.Visible = true;

                // group was already visible - force the group visible if we create it
                if (layerExists == false)
                {
                    res.Group.Visible = true;
                }
            }

            return res;
        }

        // color check
        private Color CheckColor(Color color)
        {
            // check the colour for black/white conflict
            if (color.ToArgb() == Color.Black.ToArgb() && Calnoza.WinForms.AppUtils.UserData.asBool("General/BlackBackground", false))
            {
                return Color.White;
            }

            if (color.ToArgb() == Color.White.ToArgb() && !Calnoza.WinForms.AppUtils.UserData.asBool("General/BlackBackground", false))
            {
                return Color.Black;
            }

            return color;
        }

        // build a table of layers
        private void ReadLayerTable(DxfDocument doc)
        {
            // Only the first definition of each trimmed, encoded name is kept; later layers with
            // the same name are ignored.
            foreach (var layer in doc.Layers)
            {
                string name = EVDxfHelper.EncodeSpaces(layer.Name.Trim());
                Color color = layer.Color.ToColor();
                BaseLayer.LayerLineStyle linestyle = BaseLayer.LayerLineStyle.lineSolid;

                // DashDot maps to lineDash, Dot to lineDot and Dashed to lineGap; every other
                // linetype stays lineSolid.
                if (layer.Linetype == Linetype.DashDot)
                {
                    linestyle = BaseLayer.LayerLineStyle.lineDash;
                }
                else if (layer.Linetype == Linetype.Dot)
                {
                    linestyle = BaseLayer.LayerLineStyle.lineDot;
                }
                else if (layer.Linetype == Linetype.Dashed)
                {
                    linestyle = BaseLayer.LayerLineStyle.lineGap;
                }

                if (!_LayerTable.ContainsKey(name))
                {
                    _LayerTable.Add(name, new EVDxfHelper.DXFLayerDef(linestyle, color));
                }
            }
        }
    }
}
