using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Galmevo.EVLibrary
{
    /// <summary>Plane segment and image helpers.</summary>
    public static class EVVectorLib
    {
        /// <summary>
        /// Whether segment 1-2 crosses segment 3-4 (within tolerance of their ends); t is where,
        /// as the fraction along 1-2. Parallel segments do not cross.
        /// </summary>
        public static bool LineIntersection(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4,
            double tolerance, ref double t)
        {
            double dx1 = x2 - x1, dy1 = y2 - y1, dx2 = x4 - x3, dy2 = y4 - y3;
            double denom = dx1 * dy2 - dy1 * dx2;
            if (Math.Abs(denom) < 1e-12)
                return false;
            double s = ((x3 - x1) * dy2 - (y3 - y1) * dx2) / denom;
            double u = ((x3 - x1) * dy1 - (y3 - y1) * dx1) / denom;
            if (s < -tolerance || s > 1 + tolerance || u < -tolerance || u > 1 + tolerance)
                return false;
            t = s;
            return true;
        }

        /// <summary>A grey copy of the image (luminance weights 0.3, 0.59, 0.11).</summary>
        public static Bitmap ConvertToGreyScale(Bitmap image)
        {
            var grey = new Bitmap(image.Width, image.Height);
            var matrix = new ColorMatrix(new[]
            {
                new[] { .3f, .3f, .3f, 0, 0 }, new[] { .59f, .59f, .59f, 0, 0 }, new[] { .11f, .11f, .11f, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 }, new float[] { 0, 0, 0, 0, 1 }
            });
            using (var g = Graphics.FromImage(grey))
            using (var attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(matrix);
                g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
            return grey;
        }
    }

    /// <summary>Sizes in pixels scaled to the screen's resolution (named by their size at 96 dpi).</summary>
    public static class EVSize
    {
        static readonly float _Scale = ScreenScale();

        static float ScreenScale()
        {
            using (var g = Graphics.FromHwnd(IntPtr.Zero))
                return g.DpiX / 96f;
        }

        public static int _8 => (int)Math.Round(8 * _Scale);
    }

    /// <summary>The plan (XY) convex hull of a set of points.</summary>
    public static class EV2DConvexHull
    {
        /// <summary>The hull as a closed polyline, anticlockwise (Andrew's monotone chain).</summary>
        public static EVPolyline Get2DConvexHull(System.Collections.Generic.IEnumerable<T3DVector> points)
        {
            var pts = new System.Collections.Generic.List<T3DVector>(points);
            pts.Sort((a, b) => a.X != b.X ? a.X.CompareTo(b.X) : a.Y.CompareTo(b.Y));
            var hull = new T3DVector[2 * pts.Count];
            int k = 0;
            Func<T3DVector, T3DVector, T3DVector, double> cross = (o, a, b) => (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
            for (int i = 0; i < pts.Count; i++)
            {
                while (k >= 2 && cross(hull[k - 2], hull[k - 1], pts[i]) <= 0) k--;
                hull[k++] = pts[i];
            }
            for (int i = pts.Count - 2, lower = k + 1; i >= 0; i--)
            {
                while (k >= lower && cross(hull[k - 2], hull[k - 1], pts[i]) <= 0) k--;
                hull[k++] = pts[i];
            }
            var result = new EVPolyline { Closed = true };
            for (int i = 0; i < Math.Max(0, k - 1); i++)
                result.CoordsList.Add(hull[i]);
            if (pts.Count == 1)
                result.CoordsList.Add(pts[0]);
            return result;
        }
    }
}
