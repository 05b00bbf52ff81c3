/*
 * Holds small shared value types: four plane coefficients, polyline kinds with alias names, print
 * margin sides and a tessellation state.
 */
namespace Galmevo.EVLibrary {
    public struct PlaneEquation {
        public double a;
        public double b;
        public double c;
        public double d;
    }

    public enum PolylineClassType {
        Points,
        Polyline,
        Polygon,
        // The other names the callers use for the same three kinds.
        Point = Points, Dots = Points, plcPoints = Points,
        /// <summary>
        /// Each alias shares the value of its base member, so a switch that cases two aliases of
        /// the same member fails to compile.
        /// </summary>
        Line = Polyline, LineSegment = Polyline, OpenPolyline = Polyline, plcLine = Polyline, ptPolyline = Polyline, Verification = Polyline,
        ClosedPolyline = Polygon, Solid = Polygon, plcPolygon = Polygon, ptPolygon = Polygon
    }

    public enum PrintFreeSpace {
        Top,
        Left,
        Bottom,
        Right
    }

    internal enum TessellationState {
        NoTessellation,
        /// <summary>
        /// NotBuilt has the same value as NoTessellation, so the two cannot be told apart at run
        /// time.
        /// </summary>
        NotBuilt = NoTessellation,
        ValidTessellation,
        InvalidTessellation
    }
}
