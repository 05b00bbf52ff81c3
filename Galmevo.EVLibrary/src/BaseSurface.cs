using System;
using System.Linq;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// A drawing entity held by a Delaunay triangulation of its points (a ground surface).
    /// </summary>
    public abstract class BaseSurface : BaseEntity, IDisposable
    {
        protected EVDelaunay _Delaunay = new EVDelaunay();

        public EVDelaunay Delaunay => _Delaunay;

        /// <summary>
        /// Shows every triangle, then hides the triangles on the outline whose outer edge is longer than ratio (0..1)
        /// times the longest edge, again and again until none is left: 1 keeps the convex hull, less cuts into it.
        /// </summary>
        public void SetTriangleVisibility(double ratio)
        {
            foreach (BaseTriangle tri in _Delaunay.Triangles)
                tri.Visible = true;
            double EdgeLength(BaseTriangle tri, int j) => T3DVector.Distance2D(_Delaunay.GetPt(tri.GetV(j)), _Delaunay.GetPt(tri.GetV(j % 3 + 1)));
            double limit = ratio * _Delaunay.Triangles.Select(t => Enumerable.Range(1, 3).Max(j => EdgeLength(t, j))).DefaultIfEmpty(0).Max();
            bool hidden = true;
            while (hidden)
            {
                hidden = false;
                foreach (DelTriangle tri in _Delaunay.Triangles.OfType<DelTriangle>().Where(t => t.Visible))
                    if (Enumerable.Range(1, 3).Any(j => tri.GetE(j) == int.MaxValue && EdgeLength(tri, j) > limit))
                    {
                        tri.Visible = false;
                        hidden = true;
                    }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
