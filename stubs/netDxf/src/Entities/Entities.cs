// Stand-ins for netDxf's entities: the DXF entities the parts read and write, in world coordinates
// (the reader and writer turn the object coordinates of circles, arcs and text into these).
using System.Collections.Generic;
using System.Linq;

namespace netDxf.Entities
{
    public class Point : EntityObject
    {
        public Vector3 Position { get; set; }
    }

    public class Line : EntityObject
    {
        public Vector3 StartPoint { get; set; }
        public Vector3 EndPoint { get; set; }
    }

    public class Circle : EntityObject
    {
        public Vector3 Center { get; set; }
        public Vector3 Normal { get; set; } = new Vector3(0, 0, 1);
        public double Radius { get; set; }
    }

    /// <summary>Angles in degrees, counter-clockwise about the normal.</summary>
    public class Arc : EntityObject
    {
        public Vector3 Center { get; set; }
        public Vector3 Normal { get; set; } = new Vector3(0, 0, 1);
        public double Radius { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
    }

    public enum TextAlignment
    {
        BaselineLeft,
        BottomCenter
    }

    /// <summary>Single-line text; Rotation in degrees; Position is the point the alignment names.</summary>
    public class Text : EntityObject
    {
        public Vector3 Position { get; set; }
        public Vector3 Normal { get; set; } = new Vector3(0, 0, 1);
        public string Value { get; set; } = string.Empty;
        public double Height { get; set; } = 1.0;
        public double Rotation { get; set; }
        public TextAlignment Alignment { get; set; }
    }

    public class PolylineVertex
    {
        public PolylineVertex(Vector3 position)
        {
            Position = position;
        }

        public Vector3 Position { get; set; }
    }

    /// <summary>A 3D polyline (POLYLINE with VERTEX records).</summary>
    public class Polyline : EntityObject
    {
        public bool IsClosed { get; set; }
        public List<PolylineVertex> Vertexes { get; } = new List<PolylineVertex>();
    }

    public class LwPolylineVertex
    {
        public LwPolylineVertex(Vector2 position)
        {
            Position = position;
        }

        public Vector2 Position { get; set; }
    }

    /// <summary>A flat polyline: its vertices lie at Elevation in its own plane.</summary>
    public class LwPolyline : EntityObject
    {
        public bool IsClosed { get; set; }
        public double Elevation { get; set; }
        public List<LwPolylineVertex> Vertexes { get; } = new List<LwPolylineVertex>();
    }

    /// <summary>A three- or four-sided face; made from three corners, the fourth repeats the third.</summary>
    public class Face3d : EntityObject
    {
        public Face3d()
        {
        }

        public Face3d(Vector3 first, Vector3 second, Vector3 third)
        {
            FirstVertex = first;
            SecondVertex = second;
            ThirdVertex = third;
            FourthVertex = third;
        }

        public Vector3 FirstVertex { get; set; }
        public Vector3 SecondVertex { get; set; }
        public Vector3 ThirdVertex { get; set; }
        public Vector3 FourthVertex { get; set; }
    }

    /// <summary>A filled flat shape of four corners at Elevation in its own plane.</summary>
    public class Solid : EntityObject
    {
        public Vector2 FirstVertex { get; set; }
        public Vector2 SecondVertex { get; set; }
        public Vector2 ThirdVertex { get; set; }
        public Vector2 FourthVertex { get; set; }
        public double Elevation { get; set; }
    }

    public class PolyfaceMeshVertex
    {
        public PolyfaceMeshVertex(Vector3 location)
        {
            Location = location;
        }

        public Vector3 Location { get; set; }
    }

    /// <summary>A face by the 1-based numbers of its vertices in the mesh.</summary>
    public class PolyfaceMeshFace
    {
        public PolyfaceMeshFace(short[] vertexIndexes)
        {
            VertexIndexes = vertexIndexes;
        }

        public short[] VertexIndexes { get; }
    }

    public class PolyfaceMesh : EntityObject
    {
        public PolyfaceMesh(IEnumerable<PolyfaceMeshVertex> vertexes, IEnumerable<PolyfaceMeshFace> faces)
        {
            Vertexes = vertexes.ToList();
            Faces = faces.ToList();
        }

        public List<PolyfaceMeshVertex> Vertexes { get; }
        public List<PolyfaceMeshFace> Faces { get; }
    }

    /// <summary>A MESH entity: its vertices and its faces as vertex numbers as the file holds them.</summary>
    public class Mesh : EntityObject
    {
        public List<Vector3> Vertexes { get; } = new List<Vector3>();
        public List<int[]> Faces { get; } = new List<int[]>();
    }

    // Entities the parts only count when they read a file.
    public class Dimension : EntityObject { }
    public class Ellipse : EntityObject { }
    public class MLine : EntityObject { }
    public class MText : EntityObject { }
    public class Shape : EntityObject { }
    public class Spline : EntityObject { }
}
