/*
 * Declares queries on a surface: intersecting a line with it, draping a point onto it, and
 * building point lists between two points or along a polyline.
 */
using System.Collections.Generic;

namespace Galmevo.EVLibrary {

    public interface ISurface {

        SPSurfaceType SurfaceID { get; set; }

        /// <summary>
        /// triFound is passed by ref, so callers must initialise it before the call.
        /// </summary>
        int FindLineIntercept(PolarVector Vec, bool forwardOnly, out T3DVector intP, ref int triFound);

        bool DrapePointOnSurface(T3DVector p);

        int CreateSegment(T3DVector P1, T3DVector P2, out List<T3DVector> resultCol);

        void CreatePolySegment(List<T3DVector> poly, out List<T3DVector> resultCol, bool closePoly);
    }

}
