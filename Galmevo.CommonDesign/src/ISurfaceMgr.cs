/*
 * Manages surfaces by SPSurfaceType ID and places points on them. It can drape onto the bench or a
 * numbered floor, project along an angle and bearing, and find the collar height at an x, y
 * position.
 */
using System.Collections.Generic;
using Galmevo.EVLibrary;
using QuateLio;

namespace Galmevo.CommonDesign {
	public interface ISurfaceMgr {
		IEnumerable<ISurface> Surfaces();
		ISurface SurfaceByID(SPSurfaceType id);
		bool BenchSurfaceAvailable {get;}
        bool FloorSurfaceAvailable(int floor);
		bool DrapePointOnBench(T3DVector point);
		/// <summary>
		/// These methods return a bool and give the resulting point or height through an out
		/// parameter.
		/// </summary>
		bool ProjectPointOnBench(T3DVector point, double angle, double bearing, out T3DVector result);
        bool DrapePointOnFloor(T3DVector point,double angle, double bearing, out T3DVector result, int floor);
        bool DrapePointOnFloor(PolarVector vec, out T3DVector result, int floor);
        bool FindCollarZ(double x, double y, out double z);
        /// <summary>
        /// Registration takes the undo manager along with the surface.
        /// </summary>
        void RegisterSurface(SPSurfaceType id, ISurface surface, IUndoManager undoMgr);
	}
}
