/*
 * Callback signatures for gathering view objects for a view, supplying a coordinate origin, and
 * running code after an OpenGL render or a brick paint.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Galmevo.EVLibrary
{
	public delegate IEnumerable<EVBaseViewObject> GetViewObjectsDelegate(IDataView view);
	public delegate T3DVector CoordinateOriginDelegate();
	public delegate void AfterRenderDelegate(EVOpenGLControl glControl);
	public delegate void AfterBrickPaint(Graphics gr, RectangleF rect, IScalePrintViewport viewport);
}
