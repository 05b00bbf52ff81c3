using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using Galmevo.EVLibrary.Classes;
using QuateLio;

namespace Galmevo.EVLibrary
{
    /// <summary>A triangle of a triangulation: three point indices (GetV(1) to GetV(3), anticlockwise in plan).</summary>
    public class BaseTriangle
    {
        protected readonly int[] _V;

        public BaseTriangle(int v1, int v2, int v3)
        {
            _V = new[] { v1, v2, v3 };
        }

        public int GetV(int i) => _V[i - 1];

        /// <summary>A hidden triangle stays in the list but is no longer valid (drawn, contoured or exported).</summary>
        public bool Visible { get; set; } = true;

        public bool IsValid() => Visible;

        public bool IsVisible() => Visible;
    }

    /// <summary>A triangle of an EVDelaunay, which can give its plane.</summary>
    public class DelTriangle : BaseTriangle
    {
        internal EVDelaunay Owner;

        public DelTriangle(EVDelaunay owner, int v1, int v2, int v3) : base(v1, v2, v3)
        {
            Owner = owner;
        }

        /// <summary>
        /// The index of the valid triangle across edge j (from GetV(j) to the next corner);
        /// int.MaxValue on the hull.
        /// </summary>
        public int GetE(int j) => Owner.Neighbour(this, _V[j - 1], _V[j % 3]);

        /// <summary>The plane n.p + np = 0 through the triangle in world coordinates, with the unit normal upward for an anticlockwise triangle.</summary>
        public void GetWorldPlaneEq(ref double nx, ref double ny, ref double nz, ref double np)
        {
            T3DVector a = Owner.GetWorldPoint(_V[0]), b = Owner.GetWorldPoint(_V[1]), c = Owner.GetWorldPoint(_V[2]);
            double ux = b.X - a.X, uy = b.Y - a.Y, uz = b.Z - a.Z, vx = c.X - a.X, vy = c.Y - a.Y, vz = c.Z - a.Z;
            nx = uy * vz - uz * vy;
            ny = uz * vx - ux * vz;
            nz = ux * vy - uy * vx;
            double len = Math.Sqrt(nx * nx + ny * ny + nz * nz);
            if (len > 0) { nx /= len; ny /= len; nz /= len; }
            np = -(nx * a.X + ny * a.Y + nz * a.Z);
        }
    }

    /// <summary>One contour line: its points at the level's height.</summary>
    public class ContourPolyline
    {
        public List<T3DVector> Line = new List<T3DVector>();
    }

    /// <summary>The contour lines of one level.</summary>
    public class ContourLevel
    {
        public double _Level;
        public List<ContourPolyline> _Lines = new List<ContourPolyline>();
    }

    /// <summary>
    /// The Delaunay triangulation in plan (XY) of a set of points (points at the same XY are
    /// kept once), with the surface measures taken from it: heights, contours, line intercepts,
    /// draped segments and its boundary.
    /// </summary>
    [XSerializable]
    public class EVDelaunay : IXmlSerializable
    {
        protected List<T3DVector> _Points = new List<T3DVector>();
        protected List<BaseTriangle> _Triangles = new List<BaseTriangle>();
        List<ContourLevel> _DefaultContours;
        Dictionary<(int, int), int> _Edges;
        List<BaseTriangle> _EdgesOf;

        public EVDelaunay() { }

        public EVDelaunay(IEnumerable<T3DVector> points) : this(points, false) { }

        /// <summary>With copyPoints the triangulation keeps copies, so later changes to the callers' vectors leave it alone.</summary>
        public EVDelaunay(IEnumerable<T3DVector> points, bool copyPoints)
        {
            Triangulate(copyPoints ? points.Select(p => new T3DVector(p.X, p.Y, p.Z)) : points, p => p);
        }

        public List<BaseTriangle> Triangles => _Triangles;
        public int NumPoints => _Points.Count;
        public int NumValidTri => _Triangles.Count(t => t.IsValid());

        public T3DVector GetPt(int i) => _Points[i];
        public virtual T3DVector GetWorldPoint(int i) => _Points[i];
        public IEnumerable<T3DVector> WorldPoints() => Enumerable.Range(0, NumPoints).Select(GetWorldPoint);

        /// <summary>
        /// Bowyer-Watson insertion: each point replaces the triangles whose circumcircle holds it
        /// by a fan from the point to the hole's edges. plan gives each point's triangulation
        /// position (its XY is used).
        /// </summary>
        protected void Triangulate(IEnumerable<T3DVector> points, Func<T3DVector, T3DVector> plan)
        {
            _Points = new List<T3DVector>();
            _Triangles = new List<BaseTriangle>();
            _DefaultContours = null;
            var xy = new List<(double x, double y)>();
            var seen = new HashSet<(double, double)>();
            foreach (var p in points)
            {
                var q = plan(p);
                if (seen.Add((q.X, q.Y)))
                {
                    _Points.Add(p);
                    xy.Add((q.X, q.Y));
                }
            }
            int n = xy.Count;
            if (n < 3)
                return;
            double minX = xy.Min(p => p.x), maxX = xy.Max(p => p.x), minY = xy.Min(p => p.y), maxY = xy.Max(p => p.y);
            double cx = (minX + maxX) / 2, cy = (minY + maxY) / 2, size = Math.Max(Math.Max(maxX - minX, maxY - minY), 1e-9) * 1000;
            var v = xy.Select(p => (x: p.x - cx, y: p.y - cy)).ToList();
            v.Add((-size, -size)); v.Add((size, -size)); v.Add((0, size));

            var tris = new List<(int a, int b, int c, double ox, double oy, double r2)>();
            Func<int, int, int, (int, int, int, double, double, double)> make = (a, b, c) =>
            {
                double ax = v[a].x, ay = v[a].y, bx = v[b].x, by = v[b].y, qx = v[c].x, qy = v[c].y;
                double d = 2 * (ax * (by - qy) + bx * (qy - ay) + qx * (ay - by));
                double a2 = ax * ax + ay * ay, b2 = bx * bx + by * by, c2 = qx * qx + qy * qy;
                double ox = (a2 * (by - qy) + b2 * (qy - ay) + c2 * (ay - by)) / d;
                double oy = (a2 * (qx - bx) + b2 * (ax - qx) + c2 * (bx - ax)) / d;
                if (d < 0) { int t = b; b = c; c = t; }
                return (a, b, c, ox, oy, (ax - ox) * (ax - ox) + (ay - oy) * (ay - oy));
            };
            tris.Add(make(n, n + 1, n + 2));
            for (int i = 0; i < n; i++)
            {
                double px = v[i].x, py = v[i].y;
                var edges = new Dictionary<(int, int), int>();
                var keep = new List<(int a, int b, int c, double ox, double oy, double r2)>(tris.Count + 2);
                foreach (var t in tris)
                {
                    double dx = px - t.ox, dy = py - t.oy;
                    if (dx * dx + dy * dy < t.r2 * (1 - 1e-12))
                    {
                        foreach (var e in new[] { (t.a, t.b), (t.b, t.c), (t.c, t.a) })
                        {
                            var key = e.Item1 < e.Item2 ? e : (e.Item2, e.Item1);
                            edges[key] = edges.TryGetValue(key, out int count) ? count + 1 : 1;
                        }
                        edges[(-1 - t.a, t.b)] = 0; // directed edges of the hole, kept below
                        edges[(-1 - t.b, t.c)] = 0;
                        edges[(-1 - t.c, t.a)] = 0;
                    }
                    else
                        keep.Add(t);
                }
                foreach (var e in edges.Keys.Where(k => k.Item1 < 0).ToList())
                {
                    int a = -1 - e.Item1, b = e.Item2;
                    if (edges[a < b ? (a, b) : (b, a)] == 1)
                        keep.Add(make(a, b, i));
                }
                tris = keep;
            }
            foreach (var t in tris)
                if (t.a < n && t.b < n && t.c < n)
                    _Triangles.Add(new DelTriangle(this, t.a, t.b, t.c));
        }

        /// <summary>The valid triangle that has the edge b to a (the other way round from tri's a to b), int.MaxValue when none.</summary>
        internal int Neighbour(BaseTriangle tri, int a, int b)
        {
            if (_EdgesOf != _Triangles)
            {
                _EdgesOf = _Triangles;
                _Edges = new Dictionary<(int, int), int>();
                for (int i = 0; i < _Triangles.Count; i++)
                    for (int j = 1; j <= 3; j++)
                        _Edges[(_Triangles[i].GetV(j), _Triangles[i].GetV(j % 3 + 1))] = i;
            }
            return _Edges.TryGetValue((b, a), out int n) && _Triangles[n].IsValid() ? n : int.MaxValue;
        }

        /// <summary>The index of the valid triangle holding p in plan, trying hint first; -1 when none does.</summary>
        int FindTriangle(double x, double y, int hint, out double w1, out double w2, out double w3)
        {
            w1 = w2 = w3 = 0;
            for (int k = -1; k < _Triangles.Count; k++)
            {
                int i = k < 0 ? hint : k;
                if (i < 0 || i >= _Triangles.Count || (k >= 0 && i == hint) || !_Triangles[i].IsValid())
                    continue;
                T3DVector a = GetWorldPoint(_Triangles[i].GetV(1)), b = GetWorldPoint(_Triangles[i].GetV(2)), c = GetWorldPoint(_Triangles[i].GetV(3));
                double d = (b.Y - c.Y) * (a.X - c.X) + (c.X - b.X) * (a.Y - c.Y);
                if (Math.Abs(d) < 1e-15)
                    continue;
                w1 = ((b.Y - c.Y) * (x - c.X) + (c.X - b.X) * (y - c.Y)) / d;
                w2 = ((c.Y - a.Y) * (x - c.X) + (a.X - c.X) * (y - c.Y)) / d;
                w3 = 1 - w1 - w2;
                const double eps = -1e-9;
                if (w1 >= eps && w2 >= eps && w3 >= eps)
                    return i;
            }
            return -1;
        }

        /// <summary>Sets p.Z to the surface height under p; false (p unchanged) when p is off the surface. triIndex is a hint in and the triangle out.</summary>
        public bool CalcElevation(T3DVector p, ref int triIndex)
        {
            int i = FindTriangle(p.X, p.Y, triIndex, out double w1, out double w2, out double w3);
            if (i < 0)
                return false;
            triIndex = i;
            p.Z = w1 * GetWorldPoint(_Triangles[i].GetV(1)).Z + w2 * GetWorldPoint(_Triangles[i].GetV(2)).Z + w3 * GetWorldPoint(_Triangles[i].GetV(3)).Z;
            return true;
        }

        /// <summary>Each edge of the valid triangles once.</summary>
        public IEnumerable<SimpleLineSegment> TriangleEdges()
        {
            var done = new HashSet<(int, int)>();
            foreach (var t in _Triangles.Where(t => t.IsValid()))
                for (int k = 1; k <= 3; k++)
                {
                    int a = t.GetV(k), b = t.GetV(k % 3 + 1);
                    if (done.Add(a < b ? (a, b) : (b, a)))
                        yield return new SimpleLineSegment(GetWorldPoint(a), GetWorldPoint(b));
                }
        }

        public void GetExtents(T3DRectPrism rect)
        {
            foreach (var p in WorldPoints())
                rect.Include(p);
        }

        /// <summary>The outline of the valid triangles (edges only one of them has), in order around it.</summary>
        public List<T3DVector> GetBoundaryPoints()
        {
            var count = new Dictionary<(int, int), int>();
            foreach (var t in _Triangles.Where(t => t.IsValid()))
                for (int k = 1; k <= 3; k++)
                {
                    int a = t.GetV(k), b = t.GetV(k % 3 + 1);
                    var key = a < b ? (a, b) : (b, a);
                    count[key] = count.TryGetValue(key, out int c) ? c + 1 : 1;
                }
            var next = new Dictionary<int, int>();
            foreach (var t in _Triangles.Where(t => t.IsValid()))
                for (int k = 1; k <= 3; k++)
                {
                    int a = t.GetV(k), b = t.GetV(k % 3 + 1);
                    if (count[a < b ? (a, b) : (b, a)] == 1)
                        next[a] = b;
                }
            var result = new List<T3DVector>();
            if (next.Count == 0)
                return result;
            int start = next.Keys.First(), cur = start;
            do
            {
                result.Add(GetWorldPoint(cur));
                if (!next.TryGetValue(cur, out cur))
                    break;
            } while (cur != start && result.Count <= next.Count);
            return result;
        }

        /// <summary>
        /// The contour lines at from, from + step, ... up to to (heights are world Z); found tells
        /// whether any line was made.
        /// </summary>
        public List<ContourLevel> CalcContours(double from, double to, double step, out bool found)
        {
            var levels = new List<ContourLevel>();
            found = false;
            if (step <= 0)
                return levels;
            for (double level = from; level <= to + step * 1e-9; level += step)
            {
                var cl = new ContourLevel { _Level = level };
                // Each crossing point is named by the edge it lies on; a segment joins the two
                // crossings of one triangle, and segments sharing an edge join into lines.
                var segments = new List<((int, int) e1, (int, int) e2)>();
                var points = new Dictionary<(int, int), T3DVector>();
                foreach (var t in _Triangles.Where(t => t.IsValid()))
                {
                    var cross = new List<(int, int)>();
                    for (int k = 1; k <= 3; k++)
                    {
                        int a = t.GetV(k), b = t.GetV(k % 3 + 1);
                        T3DVector pa = GetWorldPoint(a), pb = GetWorldPoint(b);
                        if ((pa.Z >= level) == (pb.Z >= level))
                            continue;
                        var key = a < b ? (a, b) : (b, a);
                        if (!points.ContainsKey(key))
                        {
                            double f = (level - pa.Z) / (pb.Z - pa.Z);
                            points[key] = new T3DVector(pa.X + f * (pb.X - pa.X), pa.Y + f * (pb.Y - pa.Y), level);
                        }
                        cross.Add(key);
                    }
                    if (cross.Count == 2)
                        segments.Add((cross[0], cross[1]));
                }
                var byEdge = new Dictionary<(int, int), List<int>>();
                for (int s = 0; s < segments.Count; s++)
                    foreach (var e in new[] { segments[s].e1, segments[s].e2 })
                    {
                        if (!byEdge.TryGetValue(e, out var list)) byEdge[e] = list = new List<int>();
                        list.Add(s);
                    }
                var used = new bool[segments.Count];
                // Open lines start at an edge only one segment has; closed loops at any segment left.
                var starts = byEdge.Where(kv => kv.Value.Count == 1).Select(kv => (edge: kv.Key, seg: kv.Value[0]))
                    .Concat(Enumerable.Range(0, segments.Count).Select(s => (edge: segments[s].e1, seg: s)));
                foreach (var (edge, seg) in starts)
                {
                    if (used[seg])
                        continue;
                    var line = new ContourPolyline();
                    line.Line.Add(points[edge]);
                    var e = edge;
                    int cur = seg;
                    while (cur >= 0 && !used[cur])
                    {
                        used[cur] = true;
                        e = segments[cur].e1.Equals(e) ? segments[cur].e2 : segments[cur].e1;
                        line.Line.Add(points[e]);
                        cur = byEdge[e].Where(s => !used[s]).DefaultIfEmpty(-1).First();
                    }
                    cl._Lines.Add(line);
                }
                found |= cl._Lines.Count > 0;
                levels.Add(cl);
            }
            return levels;
        }

        /// <summary>Contours at about ten rounded levels over the height range; kept until the points change unless forced.</summary>
        public void CalcDefaultContours(bool force = true)
        {
            if (_DefaultContours != null && !force)
                return;
            _DefaultContours = new List<ContourLevel>();
            if (NumPoints == 0)
                return;
            double min = WorldPoints().Min(p => p.Z), max = WorldPoints().Max(p => p.Z);
            if (max <= min)
                return;
            Utilities.ScaleData(min, max, 10, out double start, out double step, out int count, out int _);
            _DefaultContours = CalcContours(start, start + count * step, step, out bool _);
        }

        public List<ContourLevel> GetDefaultContours() => _DefaultContours ?? new List<ContourLevel>();

        /// <summary>
        /// Where the line of vec meets the surface (the first crossing ahead of its start when
        /// forwardOnly, else the nearest either way): the triangle's index (also in triFound), or -1.
        /// </summary>
        public int FindLineIntercept(PolarVector vec, bool forwardOnly, out T3DVector intP, ref int triFound)
        {
            intP = null;
            var end = new T3DVector();
            vec.GetEndPoint(end);
            T3DVector o = vec.StartPt;
            double dx = end.X - o.X, dy = end.Y - o.Y, dz = end.Z - o.Z, best = double.MaxValue;
            int found = -1;
            for (int i = 0; i < _Triangles.Count; i++)
            {
                if (!_Triangles[i].IsValid())
                    continue;
                T3DVector a = GetWorldPoint(_Triangles[i].GetV(1)), b = GetWorldPoint(_Triangles[i].GetV(2)), c = GetWorldPoint(_Triangles[i].GetV(3));
                double e1x = b.X - a.X, e1y = b.Y - a.Y, e1z = b.Z - a.Z, e2x = c.X - a.X, e2y = c.Y - a.Y, e2z = c.Z - a.Z;
                double px = dy * e2z - dz * e2y, py = dz * e2x - dx * e2z, pz = dx * e2y - dy * e2x;
                double det = e1x * px + e1y * py + e1z * pz;
                if (Math.Abs(det) < 1e-15)
                    continue;
                double sx = o.X - a.X, sy = o.Y - a.Y, sz = o.Z - a.Z;
                double u = (sx * px + sy * py + sz * pz) / det;
                double qx = sy * e1z - sz * e1y, qy = sz * e1x - sx * e1z, qz = sx * e1y - sy * e1x;
                double w = (dx * qx + dy * qy + dz * qz) / det;
                double t = (e2x * qx + e2y * qy + e2z * qz) / det;
                if (u < -1e-9 || w < -1e-9 || u + w > 1 + 1e-9 || (forwardOnly && t < 0))
                    continue;
                if (Math.Abs(t) < best)
                {
                    best = Math.Abs(t);
                    found = i;
                    intP = new T3DVector(o.X + t * dx, o.Y + t * dy, o.Z + t * dz);
                }
            }
            triFound = found;
            return found;
        }

        /// <summary>
        /// The segment P1-P2 draped on the surface: its ends and each crossing of a triangle edge
        /// in plan, at the surface's height. The number of points, or -1 when part of it is off the surface.
        /// </summary>
        public int CreateSegment(T3DVector P1, T3DVector P2, out List<T3DVector> resultCol)
        {
            resultCol = new List<T3DVector>();
            var ts = new List<double> { 0, 1 };
            foreach (var edge in TriangleEdges())
                if (SegmentParam(P1, P2, edge.Start, edge.End, out double t))
                    ts.Add(t);
            int tri = -1;
            foreach (double t in ts.Distinct().OrderBy(t => t))
            {
                var p = new T3DVector(P1.X + t * (P2.X - P1.X), P1.Y + t * (P2.Y - P1.Y), 0);
                if (!CalcElevation(p, ref tri))
                {
                    resultCol.Clear();
                    return -1;
                }
                if (resultCol.Count == 0 || T3DVector.Distance3D(resultCol[resultCol.Count - 1], p) > 1e-9)
                    resultCol.Add(p);
            }
            return resultCol.Count;
        }

        static bool SegmentParam(T3DVector p1, T3DVector p2, T3DVector q1, T3DVector q2, out double t)
        {
            t = 0;
            double rx = p2.X - p1.X, ry = p2.Y - p1.Y, sx = q2.X - q1.X, sy = q2.Y - q1.Y, d = rx * sy - ry * sx;
            if (Math.Abs(d) < 1e-15)
                return false;
            t = ((q1.X - p1.X) * sy - (q1.Y - p1.Y) * sx) / d;
            double u = ((q1.X - p1.X) * ry - (q1.Y - p1.Y) * rx) / d;
            return t > 0 && t < 1 && u >= 0 && u <= 1;
        }

        /// <summary>The polyline (closed back to its start when asked) draped on the surface; pieces off the surface are left out.</summary>
        public void CreatePolySegment(List<T3DVector> poly, out List<T3DVector> resultCol, bool closePoly)
        {
            resultCol = new List<T3DVector>();
            int count = closePoly ? poly.Count : poly.Count - 1;
            for (int i = 0; i < count; i++)
                if (CreateSegment(poly[i], poly[(i + 1) % poly.Count], out List<T3DVector> piece) > 0)
                    foreach (var p in piece)
                        if (resultCol.Count == 0 || T3DVector.Distance3D(resultCol[resultCol.Count - 1], p) > 1e-9)
                            resultCol.Add(p);
        }

        public virtual EVDelaunay Clone()
        {
            var copy = (EVDelaunay)MemberwiseClone();
            copy.CopyFrom(this);
            return copy;
        }

        protected void CopyFrom(EVDelaunay other)
        {
            _Points = other._Points.Select(p => new T3DVector(p.X, p.Y, p.Z)).ToList();
            _Triangles = other._Triangles.Select(t => (BaseTriangle)new DelTriangle(this, t.GetV(1), t.GetV(2), t.GetV(3)) { Visible = t.Visible }).ToList();
            _DefaultContours = null;
        }

        public XmlSchema GetSchema() => null;

        /// <summary>Points as "x y z" and triangles as "a b c" (a hidden one with a minus sign), each list in one value.</summary>
        public void ReadXml(XmlReader reader)
        {
            var x = (XmlExtendedReader)reader;
            x.ReadWrapper();
            _Points = Numbers(x.ReadString("Points"), 3).Select(v => new T3DVector(v[0], v[1], v[2])).ToList();
            _Triangles = Numbers(x.ReadString("Triangles"), 4)
                .Select(v => (BaseTriangle)new DelTriangle(this, (int)v[0], (int)v[1], (int)v[2]) { Visible = v[3] > 0 }).ToList();
            _DefaultContours = null;
            x.EndWrapper();
        }

        static IEnumerable<double[]> Numbers(string text, int size)
        {
            foreach (var item in (text ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var v = item.Split(' ').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                if (v.Length == size)
                    yield return v;
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            var x = (XmlExtendedWriter)writer;
            x.WriteWrapper("Delaunay");
            var sb = new StringBuilder();
            foreach (var p in _Points)
                sb.Append(string.Format(CultureInfo.InvariantCulture, "{0:R} {1:R} {2:R};", p.X, p.Y, p.Z));
            x.WriteValue("Points", sb.ToString());
            sb.Clear();
            foreach (var t in _Triangles)
                sb.Append($"{t.GetV(1)} {t.GetV(2)} {t.GetV(3)} {(t.Visible ? 1 : 0)};");
            x.WriteValue("Triangles", sb.ToString());
            x.EndWrapper();
        }
    }

    /// <summary>
    /// A triangulation of points that may stand steep or overhang: points closer than the
    /// tolerance are merged, and the points are triangulated in the frame of their best-fit
    /// plane, so the surface's triangles follow it; all points stay in world coordinates.
    /// </summary>
    [XSerializable]
    public class EVRotatedDelaunay : EVDelaunay
    {
        public EVRotatedDelaunay() { }

        public EVRotatedDelaunay(IEnumerable<T3DVector> points, double tolerance)
        {
            var merged = new List<T3DVector>();
            var cells = new Dictionary<(long, long, long), List<T3DVector>>();
            double size = tolerance > 0 ? tolerance : 1e-9;
            foreach (var p in points)
            {
                var key = ((long)Math.Floor(p.X / size), (long)Math.Floor(p.Y / size), (long)Math.Floor(p.Z / size));
                bool near = false;
                for (long i = -1; i <= 1 && !near; i++)
                    for (long j = -1; j <= 1 && !near; j++)
                        for (long k = -1; k <= 1 && !near; k++)
                            near = cells.TryGetValue((key.Item1 + i, key.Item2 + j, key.Item3 + k), out var list) &&
                                   list.Any(q => T3DVector.Distance3D(p, q) < tolerance);
                if (near)
                    continue;
                var copy = new T3DVector(p.X, p.Y, p.Z);
                if (!cells.TryGetValue(key, out var cell)) cells[key] = cell = new List<T3DVector>();
                cell.Add(copy);
                merged.Add(copy);
            }
            var frame = new T3DTransform();
            if (merged.Count >= 3)
            {
                EVGeometricAlgor.OrthogonalPlaneFit(merged, out T3DVector normal, out T3DVector centre);
                frame.Translate(-centre.X, -centre.Y, -centre.Z);
                frame.RotateAboutZ(normal.HorzAngle());
                frame.RotateAboutX(normal.VertAngle());
            }
            frame.ReadyToUse();
            Triangulate(merged, frame.Transform);
        }
    }
}
