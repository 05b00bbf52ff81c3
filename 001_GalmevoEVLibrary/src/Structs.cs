namespace Galmevo.EVLibrary {
    public struct PlaneEquation {
        public double a;
        public double b;
        public double c;
        public double d;
    }

    /// <summary>
    /// Points, open Polyline, or closed Polygon.
    /// </summary>
    public enum PolylineClassType {
        Points,
        Polyline,
        Polygon
    }

    public enum PrintFreeSpace {
        Top,
        Left,
        Bottom,
        Right
    }

    /// <summary>
    /// InvalidTessellation is distinct from NoTessellation, so a stale result can be told apart
    /// from one never built.
    /// </summary>
    internal enum TessellationState {
        NoTessellation,
        ValidTessellation,
        InvalidTessellation
    }
}
