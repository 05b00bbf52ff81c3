// Stand-in for netDxf's DxfDocument: a drawing's layers and entities, loaded from and saved to ASCII
// DXF (see IO/DxfReader.cs and IO/DxfWriter.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using netDxf.Entities;
using netDxf.Header;
using netDxf.Tables;

namespace netDxf
{
    public class DxfDocument
    {
        readonly List<EntityObject> _Entities = new List<EntityObject>();
        readonly Dictionary<string, Layer> _Layers = new Dictionary<string, Layer>(StringComparer.OrdinalIgnoreCase);

        public DxfDocument() : this(DxfVersion.AutoCad2000)
        {
        }

        public DxfDocument(DxfVersion version)
        {
            Version = version;
            LayerNamed("0");
        }

        internal DxfVersion Version { get; }

        internal IEnumerable<EntityObject> Entities => _Entities;

        /// <summary>Every layer of the drawing: its layer table and the layers its entities name.</summary>
        public IEnumerable<Layer> Layers => _Layers.Values;

        public IEnumerable<Point> Points => _Entities.OfType<Point>();
        public IEnumerable<Line> Lines => _Entities.OfType<Line>();
        public IEnumerable<Circle> Circles => _Entities.OfType<Circle>();
        public IEnumerable<Arc> Arcs => _Entities.OfType<Arc>();
        public IEnumerable<Text> Texts => _Entities.OfType<Text>();
        public IEnumerable<Polyline> Polylines => _Entities.OfType<Polyline>();
        public IEnumerable<LwPolyline> LwPolylines => _Entities.OfType<LwPolyline>();
        public IEnumerable<Face3d> Faces3d => _Entities.OfType<Face3d>();
        public IEnumerable<Solid> Solids => _Entities.OfType<Solid>();
        public IEnumerable<PolyfaceMesh> PolyfaceMeshes => _Entities.OfType<PolyfaceMesh>();
        public IEnumerable<Mesh> Meshes => _Entities.OfType<Mesh>();
        public IEnumerable<Dimension> Dimensions => _Entities.OfType<Dimension>();
        public IEnumerable<Ellipse> Ellipses => _Entities.OfType<Ellipse>();
        public IEnumerable<MLine> MLines => _Entities.OfType<MLine>();
        public IEnumerable<MText> MTexts => _Entities.OfType<MText>();
        public IEnumerable<Shape> Shapes => _Entities.OfType<Shape>();
        public IEnumerable<Spline> Splines => _Entities.OfType<Spline>();

        /// <summary>Adds the entity, and its layer to the layers unless one of that name is there; no layer means "0".</summary>
        public void AddEntity(EntityObject entity)
        {
            if (entity.Layer == null)
                entity.Layer = LayerNamed("0");
            else if (!_Layers.ContainsKey(entity.Layer.Name))
                _Layers.Add(entity.Layer.Name, entity.Layer);
            _Entities.Add(entity);
        }

        public void AddEntity(IEnumerable<EntityObject> entities)
        {
            foreach (var entity in entities)
                AddEntity(entity);
        }

        /// <summary>Writes the drawing as an ASCII DXF file of AutoCAD 2000 (AC1015).</summary>
        public bool Save(string file)
        {
            IO.DxfWriter.Write(this, file);
            return true;
        }

        /// <summary>Reads an ASCII DXF file; null when the file is binary DXF or not DXF.</summary>
        public static DxfDocument Load(string file)
        {
            return IO.DxfReader.Read(file);
        }

        /// <summary>The $ACADVER of an ASCII DXF file; Unknown for a binary DXF file or one without it.</summary>
        public static DxfVersion CheckDxfFileVersion(string file, out bool isBinary)
        {
            byte[] bytes = File.ReadAllBytes(file);
            isBinary = IO.DxfReader.IsBinary(bytes);
            if (isBinary)
                return DxfVersion.Unknown;
            return IO.DxfReader.ReadVersion(bytes);
        }

        internal Layer LayerNamed(string name)
        {
            if (!_Layers.TryGetValue(name, out Layer layer))
            {
                layer = new Layer(name);
                _Layers.Add(name, layer);
            }
            return layer;
        }
    }
}
