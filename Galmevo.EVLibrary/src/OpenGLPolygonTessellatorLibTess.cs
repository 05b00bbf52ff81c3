using System;
using System.Collections.Generic;
using OpenTK;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Splits a simple polygon (convex or not, in any plane; a hole joined to the outline by a
    /// two-way bridge counts as part of the outline) into triangles by ear clipping. After a
    /// successful Triangulate, Indices holds three indices into Vertices per triangle.
    /// </summary>
    public class OpenGLPolygonTessellatorLibTess
    {
        public Vector3[] Vertices { get; private set; }
        public List<int> Indices { get; private set; }

        /// <summary>False when the outline has no area or crosses itself so that no ear is left.</summary>
        public bool Triangulate(Vector3[] contour)
        {
            Vertices = contour;
            Indices = new List<int>();
            var ring = new List<int>();
            for (int i = 0; i < contour.Length; i++)
                if (ring.Count == 0 || contour[i] != contour[ring[ring.Count - 1]])
                    ring.Add(i);
            if (ring.Count > 1 && contour[ring[0]] == contour[ring[ring.Count - 1]])
                ring.RemoveAt(ring.Count - 1);
            if (ring.Count < 3)
                return false;

            // Newell's normal gives the polygon's plane; its largest axis is dropped to work in 2D,
            // with the sign chosen so that the outline runs anticlockwise there.
            Vector3 normal = Vector3.Zero;
            for (int i = 0; i < ring.Count; i++)
            {
                Vector3 a = contour[ring[i]], b = contour[ring[(i + 1) % ring.Count]];
                normal.X += (a.Y - b.Y) * (a.Z + b.Z);
                normal.Y += (a.Z - b.Z) * (a.X + b.X);
                normal.Z += (a.X - b.X) * (a.Y + b.Y);
            }
            float ax = Math.Abs(normal.X), ay = Math.Abs(normal.Y), az = Math.Abs(normal.Z);
            if (ax + ay + az < 1e-12f)
                return false;
            var pts = new Vector2[contour.Length];
            for (int i = 0; i < contour.Length; i++)
            {
                Vector3 p = contour[i];
                if (az >= ax && az >= ay) pts[i] = new Vector2(p.X, normal.Z > 0 ? p.Y : -p.Y);
                else if (ax >= ay) pts[i] = new Vector2(p.Y, normal.X > 0 ? p.Z : -p.Z);
                else pts[i] = new Vector2(p.Z, normal.Y > 0 ? p.X : -p.X);
            }

            while (ring.Count > 3)
            {
                int ear = FindEar(ring, pts);
                if (ear < 0)
                    return false;
                int prev = ring[(ear + ring.Count - 1) % ring.Count], cur = ring[ear], next = ring[(ear + 1) % ring.Count];
                if (Cross(pts[prev], pts[cur], pts[next]) > 0)
                    Indices.AddRange(new[] { prev, cur, next });
                ring.RemoveAt(ear);
            }
            if (Cross(pts[ring[0]], pts[ring[1]], pts[ring[2]]) > 0)
                Indices.AddRange(ring);
            return Indices.Count > 0;
        }

        /// <summary>
        /// A convex corner whose triangle holds no other corner of the outline (corners at the
        /// triangle's own points, as a bridge repeats them, don't count); failing that, a corner
        /// with no area, which can go without changing the shape.
        /// </summary>
        static int FindEar(List<int> ring, Vector2[] pts)
        {
            int n = ring.Count;
            for (int i = 0; i < n; i++)
            {
                Vector2 a = pts[ring[(i + n - 1) % n]], b = pts[ring[i]], c = pts[ring[(i + 1) % n]];
                if (Cross(a, b, c) <= 0)
                    continue;
                bool empty = true;
                for (int j = 0; j < n && empty; j++)
                {
                    Vector2 p = pts[ring[j]];
                    if (p == a || p == b || p == c)
                        continue;
                    empty = !(Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0);
                }
                if (empty)
                    return i;
            }
            for (int i = 0; i < n; i++)
                if (Math.Abs(Cross(pts[ring[(i + n - 1) % n]], pts[ring[i]], pts[ring[(i + 1) % n]])) < 1e-9f)
                    return i;
            return -1;
        }

        static float Cross(Vector2 a, Vector2 b, Vector2 c) => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
    }
}
