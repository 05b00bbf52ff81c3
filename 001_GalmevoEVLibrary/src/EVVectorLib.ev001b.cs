namespace Galmevo.EVLibrary
{
    // Piece of ev001c's EVVectorLib (plane segment helpers) that ev001b's files need before that
    // class lands; drop this file once it has.
    public static partial class EVVectorLib
    {
        /// <summary>
        /// Whether segment 1-2 crosses segment 3-4 (within tolerance of their ends); t is where,
        /// as the fraction along 1-2.
        /// </summary>
        public static bool LineIntersection(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4,
            double tolerance, ref double t)
        {
            double dx1 = x2 - x1, dy1 = y2 - y1, dx2 = x4 - x3, dy2 = y4 - y3;
            double denom = dx1 * dy2 - dy1 * dx2;
            if (System.Math.Abs(denom) < 1e-12)
                return false;
            double s = ((x3 - x1) * dy2 - (y3 - y1) * dx2) / denom;
            double u = ((x3 - x1) * dy1 - (y3 - y1) * dx1) / denom;
            if (s < -tolerance || s > 1 + tolerance || u < -tolerance || u > 1 + tolerance)
                return false;
            t = s;
            return true;
        }
    }
}
