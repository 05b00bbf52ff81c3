/*
 * Stores a triangle mesh as a vertex list plus triangles that hold three indices into it, and
 * answers geometric questions by building an edge-to-faces map. An edge used by one face lies on
 * the boundary, while an edge used by two faces joins neighbours. GetEdges uses the map to find
 * each triangle's neighbours, and GetBoundary uses it to chain boundary edges into loops.
 * GetPlaneIntercept cuts each triangle against a plane separately, using the signs of its vertex
 * distances. Moving shifts every vertex, and the copies made by Clone and AssignData get new
 * vertex vectors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using Galmevo.EVLibrary.Classes;
using Galmevo.EVLibrary.ViewObjects;
using QuateLio;

namespace Galmevo.EVLibrary.Entities
{
    /// <summary>
    /// One triangle of a mesh: the indices of its three vertices.
    /// </summary>
    [XSerializable]
    public class EVMeshTriRef : IXmlSerializable
    {
        /// <summary>
        /// Indices into the owning mesh's vertex list, in winding order; the XML stores them as A,
        /// B and C.
        /// </summary>
        public int[] _Vertices = new int[3];

        public EVMeshTriRef()
        {
        }

        public EVMeshTriRef(int v1, int v2, int v3)
        {
            _Vertices = new[] { v1, v2, v3 };
        }

        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader xreader = (XmlExtendedReader)reader;
            _Vertices = new[] { xreader.ReadInt("A"), xreader.ReadInt("B"), xreader.ReadInt("C") };
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter xwriter = (XmlExtendedWriter)writer;
            xwriter.WriteValue("A", _Vertices[0]);
            xwriter.WriteValue("B", _Vertices[1]);
            xwriter.WriteValue("C", _Vertices[2]);
        }
    }

    /// <summary>
    /// Texture coordinates of a world point on a textured mesh; false when it has none.
    /// </summary>
    public delegate bool MeshTextureFunction(T3DVector point, out float u, out float v);

    /// <summary>
    /// A triangulated surface (e.g. an imported DXF mesh): shared vertices and triangles that
    /// index them. Neighbouring triangles share an edge.
    /// </summary>
    [XSerializable]
    public class EVConnectedMesh : BaseEntity, ICoordinateList
    {
        public enum MeshDisplayMode { Triangles, Rendered, Texture }

        /// <summary>
        /// Shared by all faces: a vertex's position in this list is the number that faces refer to
        /// it by.
        /// </summary>
        List<T3DVector> _CoordsList = new List<T3DVector>();
        List<EVMeshTriRef> _Faces = new List<EVMeshTriRef>();

        public EVConnectedMesh()
        {
        }

        /// <summary>
        /// rendered draws the mesh lit and filled rather than as its triangles' edges.
        /// </summary>
        public EVConnectedMesh(List<T3DVector> vertices, List<EVMeshTriRef> faces, bool rendered)
        {
            // The given lists are kept rather than copied, so the caller's later changes to them
            // show in the mesh.
            _CoordsList = vertices;
            _Faces = faces;
            DisplayMode = rendered ? MeshDisplayMode.Rendered : MeshDisplayMode.Triangles;
        }

        public List<T3DVector> CoordsList => _CoordsList;
        public List<EVMeshTriRef> Faces => _Faces;
        public int TriCount => _Faces.Count;
        public MeshDisplayMode DisplayMode { get; set; }
        public Bitmap TextureImage { get; set; }
        public MeshTextureFunction GetTextureFunction { get; set; }

        public void GetVertices(int face, out T3DVector p1, out T3DVector p2, out T3DVector p3)
        {
            int[] v = _Faces[face]._Vertices;
            p1 = _CoordsList[v[0]];
            p2 = _CoordsList[v[1]];
            p3 = _CoordsList[v[2]];
        }

        public T3DVector GetFaceMidPoint(int face)
        {
            GetVertices(face, out T3DVector p1, out T3DVector p2, out T3DVector p3);
            return (p1 + p2 + p3) / 3;
        }

        /// <summary>
        /// Gives the same key for both directions of an edge, with the smaller index in the high 32
        /// bits and the larger in the low 32 bits. (7, 3) and (3, 7) both give (3 &lt;&lt; 32) | 7.
        /// The uint cast keeps b from spreading sign bits over the high half.
        /// </summary>
        static long EdgeKey(int a, int b) => a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;

        /// <summary>
        /// The faces that share each edge (keyed by its two vertex indices).
        /// </summary>
        Dictionary<long, List<int>> EdgeFaces()
        {
            Dictionary<long, List<int>> edges = new Dictionary<long, List<int>>();
            for (int f = 0; f < _Faces.Count; f++)
                for (int i = 0; i < 3; i++)
                {
                    // The edges are v0–v1, v1–v2 and v2–v0. Each face lists itself under all
                    // three, so an interior edge ends up with two faces and a boundary edge with
                    // one.
                    long key = EdgeKey(_Faces[f]._Vertices[i], _Faces[f]._Vertices[(i + 1) % 3]);
                    if (!edges.TryGetValue(key, out List<int> list))
                        edges[key] = list = new List<int>();
                    list.Add(f);
                }
            return edges;
        }

        /// <summary>
        /// The faces across the face's three edges, -1 where the edge is on the boundary.
        /// </summary>
        public void GetEdges(int face, out int adjacent1, out int adjacent2, out int adjacent3)
        {
            Dictionary<long, List<int>> edges = EdgeFaces();
            int[] v = _Faces[face]._Vertices;
            // Returns the first face on edge i other than this one, or -1 when the edge has only
            // this face. adjacent1 lies across v0–v1, adjacent2 across v1–v2 and adjacent3 across
            // v2–v0.
            int Across(int i)
            {
                foreach (int other in edges[EdgeKey(v[i], v[(i + 1) % 3])])
                    if (other != face)
                        return other;
                return -1;
            }
            adjacent1 = Across(0);
            adjacent2 = Across(1);
            adjacent3 = Across(2);
        }

        /// <summary>
        /// The outer edge of the mesh (its longest loop of edges used by one face), in order.
        /// </summary>
        public IList<T3DVector> GetBoundary()
        {
            Dictionary<long, List<int>> edges = EdgeFaces();
            Dictionary<int, List<int>> next = new Dictionary<int, List<int>>();
            foreach (EVMeshTriRef face in _Faces)
                for (int i = 0; i < 3; i++)
                {
                    int a = face._Vertices[i], b = face._Vertices[(i + 1) % 3];
                    // Only edges that belong to a single face are boundary edges. They are kept in
                    // the face's winding direction, from a to b, so loops can be followed head to
                    // tail.
                    if (edges[EdgeKey(a, b)].Count != 1)
                        continue;
                    if (!next.TryGetValue(a, out List<int> list))
                        next[a] = list = new List<int>();
                    list.Add(b);
                }
            List<T3DVector> best = new List<T3DVector>();
            HashSet<int> used = new HashSet<int>();
            foreach (int start in next.Keys)
            {
                if (used.Contains(start))
                    continue;
                List<T3DVector> loop = new List<T3DVector>();
                int at = start;
                // The walk always takes the first outgoing edge. HashSet.Add returns false for a
                // vertex already visited, which ends the walk when it comes back round or reaches
                // another walk's vertices.
                while (used.Add(at))
                {
                    loop.Add(_CoordsList[at]);
                    // A vertex with no outgoing boundary edge ends the walk as an open chain.
                    if (!next.TryGetValue(at, out List<int> outs) || outs.Count == 0)
                        break;
                    at = outs[0];
                }
                // The longest loop by vertex count wins, and on a tie the earlier loop is kept.
                // The returned loop doesn't repeat its first vertex, and a mesh with no boundary
                // edges gives an empty list.
                if (loop.Count > best.Count)
                    best = loop;
            }
            return best;
        }

        public IList<T3DVector> GetConvexHull()
        {
            // The hull covers all vertices, including any that no face uses.
            return EV2DConvexHull.Get2DConvexHull(_CoordsList).CoordsList;
        }

        /// <summary>
        /// The mesh's cut through a plane: one segment for each triangle the plane crosses.
        /// </summary>
        public List<SimpleLineSegment> GetPlaneIntercept(SimplePlane plane)
        {
            List<SimpleLineSegment> result = new List<SimpleLineSegment>();
            for (int f = 0; f < _Faces.Count; f++)
            {
                GetVertices(f, out T3DVector p1, out T3DVector p2, out T3DVector p3);
                T3DVector[] p = { p1, p2, p3 };
                double[] d = p.Select(plane.DistancePointToPlane).ToArray();
                List<T3DVector> cuts = new List<T3DVector>();
                for (int i = 0; i < 3; i++)
                {
                    int j = (i + 1) % 3;
                    // An edge is cut where the distances at its two ends differ in sign; a
                    // distance of exactly zero counts as positive.
                    if ((d[i] < 0) != (d[j] < 0))
                        cuts.Add(T3DVector.FindIntermediateFull(p[i], p[j], d[i] / (d[i] - d[j])));
                }
                // A triangle the plane misses gives no cuts, and one it crosses gives two, which
                // form that triangle's piece of the section. The pieces are not joined into longer
                // lines.
                if (cuts.Count == 2)
                    result.Add(new SimpleLineSegment(cuts[0], cuts[1]));
            }
            return result;
        }

        public override void GetExtents(T3DRectPrism rect)
        {
            foreach (T3DVector p in _CoordsList)
                rect.Include(p);
        }

        /// <summary>
        /// Returns the first vertex, or null for an empty mesh.
        /// </summary>
        public override T3DVector GetOrigin() => _CoordsList.Count > 0 ? _CoordsList[0] : null;

        public override void Move(T3DVector offset, int grip)
        {
            Owner?.UndoManager.MarkForEditUndo(this);
            // The face indices need no change, since only vertex positions move.
            foreach (T3DVector p in _CoordsList)
                p.AddVector(offset);
            MovedFlag = true;
            InvalidateDisplay();
        }

        public override IViewObject GetViewObject(IDataView viewer) => new EVConnectedMeshViewObj(this, viewer);

        public override void AssignData(object anObj, UndoManager.AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            EVConnectedMesh other = (EVConnectedMesh)anObj;
            // Vertices are copied into new vectors, so editing one mesh doesn't move the other
            // mesh's points.
            _CoordsList = other._CoordsList.Select(p => new T3DVector(p)).ToList();
            _Faces = other._Faces;
            DisplayMode = other.DisplayMode;
        }

        public override object Clone()
        {
            EVConnectedMesh copy = (EVConnectedMesh)base.Clone();
            copy._CoordsList = _CoordsList.Select(p => new T3DVector(p)).ToList();
            return copy;
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader xreader = (XmlExtendedReader)reader;
            // Read in the order WriteXml writes them: display mode, then vertices, then faces.
            DisplayMode = (MeshDisplayMode)xreader.ReadEnum("DisplayMode", typeof(MeshDisplayMode));
            _CoordsList = new List<T3DVector>();
            xreader.ReadList("Vertices", _CoordsList);
            _Faces = new List<EVMeshTriRef>();
            xreader.ReadList("Faces", _Faces);
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter xwriter = (XmlExtendedWriter)writer;
            xwriter.WriteValue("DisplayMode", DisplayMode);
            xwriter.WriteList("Vertices", _CoordsList);
            xwriter.WriteList("Faces", _Faces);
        }
    }
}
