using System.Drawing;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Cohen-Sutherland clipping of a segment to a rectangle (Top is the rectangle's smaller y,
    /// as in System.Drawing).
    /// </summary>
    public static class CohenSutherland
    {
        /// <summary>Where a point lies against the rectangle; for a clip, the side the segment leaves by.</summary>
        public enum Region
        {
            INSIDE = 0,
            CENTER = INSIDE,
            LEFT = 1,
            RIGHT = 2,
            BOTTOM = 4,
            TOP = 8
        }

        static Region Code(RectangleF r, PointF p)
        {
            Region code = Region.INSIDE;
            if (p.X < r.Left) code |= Region.LEFT;
            else if (p.X > r.Right) code |= Region.RIGHT;
            if (p.Y < r.Top) code |= Region.TOP;
            else if (p.Y > r.Bottom) code |= Region.BOTTOM;
            return code;
        }

        /// <summary>
        /// Clips p0-p1 to the rectangle: c0 and c1 are the ends of the part inside (c0 on p0's side),
        /// exit the side the segment leaves through toward p1 (INSIDE when p1 is inside). False when no part is inside.
        /// </summary>
        public static bool CohenSutherlandLineClip(RectangleF rect, PointF p0, PointF p1, out PointF c0, out PointF c1, out Region exit)
        {
            c0 = p0;
            c1 = p1;
            Region code0 = Code(rect, c0), code1 = Code(rect, c1);
            exit = Region.INSIDE;
            while (true)
            {
                if ((code0 | code1) == Region.INSIDE)
                    return true;
                if ((code0 & code1) != Region.INSIDE)
                    return false;
                bool first = code0 != Region.INSIDE;
                Region code = first ? code0 : code1;
                float x, y, dx = c1.X - c0.X, dy = c1.Y - c0.Y;
                Region side;
                if ((code & Region.TOP) != 0) { side = Region.TOP; y = rect.Top; x = c0.X + dx * (y - c0.Y) / dy; }
                else if ((code & Region.BOTTOM) != 0) { side = Region.BOTTOM; y = rect.Bottom; x = c0.X + dx * (y - c0.Y) / dy; }
                else if ((code & Region.RIGHT) != 0) { side = Region.RIGHT; x = rect.Right; y = c0.Y + dy * (x - c0.X) / dx; }
                else { side = Region.LEFT; x = rect.Left; y = c0.Y + dy * (x - c0.X) / dx; }
                if (first)
                {
                    c0 = new PointF(x, y);
                    code0 = Code(rect, c0);
                }
                else
                {
                    c1 = new PointF(x, y);
                    code1 = Code(rect, c1);
                    exit = side;
                }
            }
        }
    }
}
