/*
 * Exports application entities to a DXF file through the netDxf library. WriteDXF first builds one
 * DXF layer per distinct valid layer name. It then sends each entity through ToNetDxf, which
 * dispatches on the entity's type to a converter returning an array of DXF objects, and sets layer
 * and colour on them before adding them and saving. Positions are converted to display length
 * units through UnitsMgr, while direction normals pass through unscaled. The surface export mode
 * is held in a static field that WriteDXF sets and the surface and mesh converters read.
 */
using Calnoza.Utils;
using Calnoza.WinForms;
using netDxf;
using netDxf.Entities;
using netDxf.Tables;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Classes;
using Galmevo.EVLibrary.Entities;
using Galmevo.SPUground.Entities;
using QuateLio;
using Galmevo.WinForms;
using System;
using System.Collections.Generic;
using System.Linq;
using SPExport = Galmevo.SPUground.Exports.DXF.SPDxfWriter;

namespace Galmevo.SPUground.Exports.DXF
{
    internal static class SPnetDxfWriter
    {
        /// <summary>
        /// Set at the start of every WriteDXF call; a ToNetDxf call made outside WriteDXF sees
        /// whatever value was stored last.
        /// </summary>
        private static SPExport.SurfaceExportMode _SurfaceExportMode;

        public static void WriteDXF(string filename, List<BaseEntity> list, SPExport.DxfExportFormat dxfExportFormat, SPExport.SurfaceExportMode surfaceExportMode, out int numWritten)
        {
            // The target version comes from FromShotplusVersion, which resolves every export
            // format to AutoCad2000.
            netDxf.DxfDocument dxf = new netDxf.DxfDocument(FromShotplusVersion(dxfExportFormat));
            EVDxfHelper.Initialise();

            // When this setting is on, every exported object gets ByLayer colour, even if its own
            // colour differs from its layer's.
            bool useLayerColors = AppUtils.UserData.asBool("General/UseLayerColors", false);

            _SurfaceExportMode = surfaceExportMode;

            // create a dictionary with the DXF layers ready for the entities to assign themselves
            Dictionary<string, netDxf.Tables.Layer> dicLayers = new Dictionary<string, netDxf.Tables.Layer>();

            // The first pass gives each distinct sanitised name one DXF layer; if two application
            // layers sanitise to the same name, the colour of the first entity seen wins.
            foreach (var entity in list)
            {
                string layerName = EVDxfHelper.ValidDxfLayerName(entity.Layer.Name);

                if (!dicLayers.ContainsKey(layerName))
                {
                    var layer = new netDxf.Tables.Layer(layerName);
                    layer.Color.Index = (short)EVDxfHelper.GetBestColor(entity.Layer.LayerColor);
                    dicLayers.Add(layerName, layer);
                }
            }

            // Counts source entities that converted, not DXF objects; a hole yields three DXF
            // objects but adds one.
            numWritten = 0;
            foreach (BaseEntity entity in list)
            {
                // Unsupported types, zero-length dimensions and unhandled polyline types give null
                // and are skipped without being counted.
                IEnumerable<netDxf.Entities.EntityObject> dxfEntities = ToNetDxf(entity);


                if (dxfEntities != null)
                {
                    numWritten++;

                    // The lookup cannot miss, because the first pass used the same list and the
                    // same name sanitising.
                    var mylayer = dicLayers[EVDxfHelper.ValidDxfLayerName(entity.Layer.Name)];

                    // The converters return arrays, so the repeated loops here all act on the same
                    // objects that are later added.
                    foreach (var dxfEntity in dxfEntities)
                    {
                        dxfEntity.Layer = mylayer;
                    }

                    // An explicit ACI colour is written only when layer colours are not forced and
                    // the entity's drawing colour differs from its layer colour; otherwise the
                    // object follows its layer.
                    if (!useLayerColors && entity.DrawingColor != entity.Layer.LayerColor)
                    {
                        netDxf.AciColor color = new netDxf.AciColor(entity.DrawingColor);
                        foreach (var dxfEntity in dxfEntities)
                        {
                            dxfEntity.Color = color;
                        }
                    }
                    else
                    {
                        foreach (var dxfEntity in dxfEntities)
                        {
                            dxfEntity.Color = netDxf.AciColor.ByLayer;
                        }
                    }

                    dxf.AddEntity(dxfEntities);
                }
            }

            dxf.Save(filename);
        }

        public static void ReadDxf(string filename, BaseEntityOwner owner)
        {
            bool isBinary;
            var testFormat = netDxf.DxfDocument.CheckDxfFileVersion(filename, out isBinary);
            // Files reported as older than AutoCad2000 return before anything is loaded.
            if (testFormat < netDxf.Header.DxfVersion.AutoCad2000)
                return;

            netDxf.DxfDocument dxf = netDxf.DxfDocument.Load(filename);
        }

        private static netDxf.Header.DxfVersion FromShotplusVersion(SPExport.DxfExportFormat format)
        {
            switch (format)
            {
                case SPExport.DxfExportFormat.AutoCad2000:
                    return netDxf.Header.DxfVersion.AutoCad2000;
                case SPExport.DxfExportFormat.AutoCad2004:
                    return netDxf.Header.DxfVersion.AutoCad2000;
                case SPExport.DxfExportFormat.AutoCad2007:
                    return netDxf.Header.DxfVersion.AutoCad2000;
                case SPExport.DxfExportFormat.AutoCad2010:
                    return netDxf.Header.DxfVersion.AutoCad2000;
                case SPExport.DxfExportFormat.AutoCad2013:
                    return netDxf.Header.DxfVersion.AutoCad2000;
                case SPExport.DxfExportFormat.AutoCad2018:
                    return netDxf.Header.DxfVersion.AutoCad2000;
            }
            return netDxf.Header.DxfVersion.AutoCad2000;
        }

        // =============================================================================================== \\


        private static Vector3 ToVector3(T3DVector p)
        {
            // Used for positions, so each coordinate is converted as a length; ToVector3Raw below
            // is used for unit normals, which must keep their length of one.
            return new Vector3(UnitsMgr.Convert(p.X, UnitType.Length), UnitsMgr.Convert(p.Y, UnitType.Length), UnitsMgr.Convert(p.Z, UnitType.Length));
        }

        private static Vector3 ToVector3Raw(T3DVector p)
        {
            return new Vector3(p.X, p.Y, p.Z);
        }

        /// <summary>
        /// The type tests run in this order and the first match wins, so a type matching several
        /// tests gets the earlier converter; anything else returns null.
        /// </summary>
        public static IEnumerable<netDxf.Entities.EntityObject> ToNetDxf(this BaseEntity entity)
        {
            if (entity is SPUGHole hole) return SPHoleToNetDxf(hole);
            if (entity is PointClass point) return PointClassToNetDxf(point);
            if (entity is PolylineClass polyline) return PolylineClassToNetDxf(polyline);
            if (entity is CircleClass circle) return CircleClassToNetDxf(circle);
            if (entity is EVDimensionClass dimension) return DimensionClassToNetDxf(dimension);
            if (entity is SPSurfaceClass surface) return SurfaceClassToNetDxf(surface);
            if (entity is EVConnectedMesh mesh) return ConnectedMeshToNetDxf(mesh);
            if (entity is TextClass text) return TextClassToNetDxf(text);
            return null;
        }


        private static IEnumerable<netDxf.Entities.EntityObject> SPHoleToNetDxf(SPUGHole hole)
        {
            return new EntityObject[]
            {
                new netDxf.Entities.Text()
                {
                    // The hole ID label sits 0.3 along X from the collar, with a fixed height of
                    // 1.0 that is not unit-converted; a point marks the collar and a line runs
                    // from collar to toe.
                    Position = ToVector3(hole.Coords + new T3DVector(0.3, 0, 0)),
                    Value = hole.HoleID,
                    Height = 1.0,

                },
                new netDxf.Entities.Point()
                {
                    Position = ToVector3(hole.Coords)
                },
                new netDxf.Entities.Line()
                {
                    StartPoint = ToVector3(hole.Coords),
                    EndPoint = ToVector3(hole.ToePt)
                }
            };
        }

        private static IEnumerable<netDxf.Entities.EntityObject> PointClassToNetDxf(PointClass point)
        {
            return new EntityObject[]
            {
                new netDxf.Entities.Point()
                {
                    Position = ToVector3(point.Coords)
                }
            };
        }

        private static IEnumerable<netDxf.Entities.EntityObject> PolylineClassToNetDxf(PolylineClass polyline)
        {
            // LineSegment becomes an open polyline and Solid a closed one, both weighted from the
            // layer; Dots becomes separate points, and any other type returns null.
            switch (polyline.PolylineType)
            {
                case PolylineClassType.LineSegment:
                    Polyline line = new Polyline()
                    {
                        IsClosed = false,
                        Lineweight = GetLineweight(polyline.Layer.LineWeight)
                    };
                    line.Vertexes.AddRange(polyline.CoordsList.Select(x => new PolylineVertex(ToVector3(x))));
                    return new EntityObject[] { line };
                case PolylineClassType.Solid:
                    Polyline solid = new Polyline()
                    {
                        IsClosed = true,
                        Lineweight = GetLineweight(polyline.Layer.LineWeight)
                    };
                    solid.Vertexes.AddRange(polyline.CoordsList.Select(x => new PolylineVertex(ToVector3(x))));
                    return new EntityObject[] { solid };
                case PolylineClassType.Dots:
                    // The points are created once here, so every loop in WriteDXF sees the same
                    // objects.
                    return polyline.CoordsList.Select(x => new netDxf.Entities.Point() { Position = ToVector3(x) }).ToArray();
            }
            return null;
        }

        private static IEnumerable<netDxf.Entities.EntityObject> CircleClassToNetDxf(CircleClass circle)
        {
            // A start angle of 0 and an end angle within 0.001 of DEF_END_ANGLE count as a full
            // circle; anything else is written as an arc with its angles converted.
            if (circle.StartAngle == 0 && Math.Abs(circle.EndAngle - CircleClass.DEF_END_ANGLE) < 0.001)
            {
                return new EntityObject[]
                {
                    new netDxf.Entities.Circle()
                    {
                        Center = ToVector3(circle.Coords),
                        Normal = ToVector3Raw(circle.Normal.Normalized()),
                        Radius = UnitsMgr.Convert(circle.Radius,UnitType.Length)
                    }
                };
            }

            return new EntityObject[]
            {
                new netDxf.Entities.Arc()
                {
                    Center = ToVector3(circle.Coords),
                    Normal = ToVector3Raw(circle.Normal.Normalized()),
                    Radius = UnitsMgr.Convert(circle.Radius,UnitType.Length),
                    StartAngle = UnitsMgr.Convert(circle.StartAngle,UnitType.Angle),
                    EndAngle = UnitsMgr.Convert(circle.EndAngle,UnitType.Angle),
                }
            };
        }

        private static IEnumerable<netDxf.Entities.EntityObject> TextClassToNetDxf(TextClass text)
        {
            return new EntityObject[]
            {
                new netDxf.Entities.Text()
                {
                    // Rotation is 2π minus the bearing before conversion; for example a bearing of
                    // π/2 gives 3π/2. The height is not unit-converted, and the text is trimmed.
                    Position = ToVector3(text.Coords),
                    Normal = ToVector3Raw(text.Normal.Normalized()),
                    Height = text.TextSize,
                    Rotation = UnitsMgr.Convert(Math.PI*2-text.Bearing,UnitType.Angle),
                    Value = text.Text.Trim(),

                }
            };


        }

        private static IEnumerable<netDxf.Entities.EntityObject> DimensionClassToNetDxf(EVDimensionClass dimension)
        {
            // The arrowhead direction uses only the plan (X, Y) difference; a dimension whose ends
            // share X and Y has no direction and returns null.
            double Xdif = dimension.EndCoords.X - dimension.Coords.X, Ydif = dimension.EndCoords.Y - dimension.Coords.Y;

            //Find distance between the points (B1, B2) of the base line.
            double distanceBetweenPoints = Math.Sqrt(Xdif * Xdif + Ydif * Ydif);

            //Below are the equations needed to plot the arrow head on the base line

            if (distanceBetweenPoints == 0)
            {
                return null;
            }

            // Normalised to a unit direction; for example a difference of (3, 4) has length 5 and
            // becomes (0.6, 0.8).
            Xdif /= distanceBetweenPoints;
            Ydif /= distanceBetweenPoints;

            //Find the intermediate point
            T3DVector tempPoint = T3DVector.FindIntermediate(dimension.Coords, dimension.EndCoords, 0.5);

            // The label shows the 3D distance, while the arrowheads follow only the plan
            // direction.
            var distance = EVGeometricAlgor.Distance3D(dimension.Coords, dimension.EndCoords);

            // Imperial users with feet-and-inches enabled get that format; everyone else gets
            // ShowMeasure's format.
            var distanceStr = (!UnitsMgr.IsMetric && UnitsMgr.ImperialFeetAndInches) ? UnitsMgr.DisplayStrWithUnits(distance,UnitType.Length,"f2") : UIEditControlsMgr.ShowMeasure("{0}{1}", distance);

            // With unit direction (1, 0), head size S and rake R, the end barbs reach end + S*(-1,
            // R) and end + S*(-1, -R), pointing back toward the start. The start barbs reach start
            // + S*(1, R) and start + S*(1, -R), pointing toward the end. The text sits
            // bottom-centred at the midpoint.
            return new EntityObject[]
            {
                new netDxf.Entities.Line()
                {
                    StartPoint = ToVector3(dimension.Coords),
                    EndPoint = ToVector3(dimension.EndCoords),
                },
                new netDxf.Entities.Line()
                {
                    StartPoint = ToVector3(dimension.EndCoords),
                    EndPoint = ToVector3(dimension.EndCoords.Add(EVDimensionClass.DXF_HEAD_SIZE * ((-Xdif) - (Ydif * EVDimensionClass.DXF_HEAD_RAKE)), EVDimensionClass.DXF_HEAD_SIZE * ((Xdif * EVDimensionClass.DXF_HEAD_RAKE) - Ydif), 0)),
                },
                new netDxf.Entities.Line()
                {
                    StartPoint = ToVector3(dimension.EndCoords),
                    EndPoint = ToVector3(dimension.EndCoords.Add(EVDimensionClass.DXF_HEAD_SIZE * ((-Xdif) + (Ydif * EVDimensionClass.DXF_HEAD_RAKE)), EVDimensionClass.DXF_HEAD_SIZE * ((- Xdif) * EVDimensionClass.DXF_HEAD_RAKE - Ydif), 0)),
                },

                 new netDxf.Entities.Line()
                {
                    StartPoint = ToVector3(dimension.Coords),
                    EndPoint = ToVector3(dimension.Coords.Add(EVDimensionClass.DXF_HEAD_SIZE * ((Xdif) - (Ydif * EVDimensionClass.DXF_HEAD_RAKE)), EVDimensionClass.DXF_HEAD_SIZE * ((Xdif * EVDimensionClass.DXF_HEAD_RAKE) + Ydif), 0)),
                },
                new netDxf.Entities.Line()
                {
                    StartPoint = ToVector3(dimension.Coords),
                    EndPoint = ToVector3(dimension.Coords.Add(EVDimensionClass.DXF_HEAD_SIZE * ((Xdif) + (Ydif * EVDimensionClass.DXF_HEAD_RAKE)), EVDimensionClass.DXF_HEAD_SIZE * ((-Xdif) * EVDimensionClass.DXF_HEAD_RAKE + Ydif), 0)),
                },

                new netDxf.Entities.Text()
                {
                    Position = ToVector3(tempPoint),
                    Value = distanceStr,
                    Height = EVDimensionClass.DXF_TEXT_HEIGHT,
                    Rotation = UnitsMgr.Convert(Math.PI*2.5-dimension.Bearing,UnitType.Angle),
                    Alignment= TextAlignment.BottomCenter
                }
            };

        }

        private static IEnumerable<netDxf.Entities.EntityObject> SurfaceClassToNetDxf(SPSurfaceClass surface)
        {
            // Face indices are 16-bit and 1-based, hence the +1 (vertex 0 becomes 1) and the limit
            // of short.MaxValue, 32767, vertices. Invalid triangles are left out.
            if (_SurfaceExportMode == SPExport.SurfaceExportMode.PolyfaceMesh && surface.Delaunay.WorldPoints().Count() <= short.MaxValue)
            {
                return new EntityObject[]
                {
                    new netDxf.Entities.PolyfaceMesh(
                        surface.Delaunay.WorldPoints().Select(x=>new PolyfaceMeshVertex(ToVector3(x))),
                        surface.Delaunay.Triangles.Where(x=>x.IsValid()).Select(x=>new PolyfaceMeshFace(new short[] { (short)(x.GetV(1)+1), (short)(x.GetV(2)+1), (short)(x.GetV(3)+1) })))
                };
            }

            // Without PolyfaceMesh mode, or with more points than 16-bit face indices can address,
            // each valid triangle becomes a separate Face3d with its own copied corners.
            return surface.Delaunay.Triangles.Where(x => x.IsValid()).Select(x => new netDxf.Entities.Face3d(
                        ToVector3(surface.Delaunay.GetWorldPoint(x.GetV(1))),
                        ToVector3(surface.Delaunay.GetWorldPoint(x.GetV(2))),
                        ToVector3(surface.Delaunay.GetWorldPoint(x.GetV(3)))
)).ToArray();
        }


        private static IEnumerable<netDxf.Entities.EntityObject> ConnectedMeshToNetDxf(EVConnectedMesh mesh)
        {
            // Same rule as for surfaces, but every face is exported without a validity filter,
            // using its first three vertex indices.
            if (_SurfaceExportMode == SPExport.SurfaceExportMode.PolyfaceMesh && mesh.CoordsList.Count() <= short.MaxValue)
            {
                return new EntityObject[]
                {
                    new netDxf.Entities.PolyfaceMesh(
                        mesh.CoordsList.Select(x=>new PolyfaceMeshVertex(ToVector3(x))),
                        mesh.Faces.Select(x=>new PolyfaceMeshFace(new short[] { (short)(x._Vertices[0]+1), (short)(x._Vertices[1]+1), (short)(x._Vertices[2]+1) })))
                };
            }

            // Each face becomes a Face3d holding copies of its three corner points, taken from
            // CoordsList by index.
            return mesh.Faces.Select(x => new netDxf.Entities.Face3d(
                        ToVector3(mesh.CoordsList[x._Vertices[0]]),
                        ToVector3(mesh.CoordsList[x._Vertices[1]]),
                        ToVector3(mesh.CoordsList[x._Vertices[2]])
)).ToArray();
        }



        private static netDxf.Lineweight GetLineweight(int weight)
        {
            // Layer weights 0 to 3 map to W0, W50, W100 and W158; any other value falls back to
            // W50, the same as 1.
            switch (weight)
            {
                case 0:
                    return Lineweight.W0;
                case 1:
                    return Lineweight.W50;
                case 2:
                    return Lineweight.W100;
                case 3:
                    return Lineweight.W158;
            }
            return Lineweight.W50;
        }
    }
}
