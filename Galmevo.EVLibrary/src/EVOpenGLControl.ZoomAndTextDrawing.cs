/*
 * Camera navigation and on-screen text drawing for the OpenGL view control, all working on the
 * shared _Viewport state. The rotate and zoom methods change the eye point, up vector, centre, eye
 * distance or ortho scale. Most zoom paths first save a clone of _Viewport on _ViewportStack
 * through PushTransformer, so UndoZoom can pop it back. They then call SetupViewport (orthographic
 * only), ProjectionChanged, Invalidate and the _ViewportChanged callback in that order. ZoomAll
 * and the reset methods rebuild _DataExtents from every view object before fitting the view to it.
 * The text methods project a world point to window pixels, flip Y to a top-left origin, then draw
 * between _TextPrinter.Begin and End, optionally over a filled background quad.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using OpenTK;
using OpenTK.Graphics.OpenGL;

using Galmevo.EVLibrary.TextPrinter.Graphics;
using QuateLio;


namespace Galmevo.EVLibrary
{
    public partial class EVOpenGLControl : OpenTK.GLControl, IEditView, IDataView, IScalePrintViewport, DevExpress.XtraPrinting.IPrintable
    {
        #region Class Public methods

        /// <summary>
        /// Rotates the camera position around the centre of view. No transformers are stored with Rotations.
        /// </summary>
        public void RotateConstrained(double deltaX, double deltaY)
        {
            // 500 pixels of mouse movement give one radian: deltaY drives the pitch about the
            // screen x axis and deltaX the yaw about world Z, so a 250 pixel drag turns 0.5
            // radians.
            int precision = 500;
            Vector3 xAxis, eyeLine;
            float rotX = (float)(deltaY / precision);
            float rotY = (float)(deltaX / precision);

            // eyeLine runs from the centre of view to the eye; its length is kept in distance so
            // the eye can be put back at the same range when it is snapped to a pole.
            eyeLine = Vector3.Subtract(_Viewport.EyePoint, _Viewport.CentreView);
            float distance = eyeLine.Length;
            // True when the eye line lies within about 2.6 degrees of world Z (cos 2.6° ≈ 0.999).
            // There, crossing with Z would give an unstable x axis, so the up vector is used to
            // build it instead.
            if (Math.Abs(Vector3.Dot(Vector3.UnitZ, eyeLine)) > (0.999 * eyeLine.Length))
            {
                bool bAbove;

                // Above of below...
                xAxis = Vector3.Cross(_Viewport.EyeUpVector, eyeLine);
                xAxis.Normalize();

                // Records which side of the XY plane the eye started on, so a snap after
                // overshooting returns it to the same pole.
                bAbove = eyeLine.Z > 0;

                // The eye is pitched about the screen x axis first; the x axis itself is then
                // yawed about world Z so the new up vector follows the horizontal drag.
                eyeLine = Vector3.Transform(eyeLine, Quaternion.FromAxisAngle(xAxis, -rotX));
                _Viewport.EyePoint = Vector3.Add(_Viewport.CentreView, eyeLine);

                Matrix4 RotationMatrix_Y = Matrix4.CreateRotationZ(-rotY);
                xAxis = Vector3.Transform(xAxis, RotationMatrix_Y.ExtractRotation(true));

                // A negative Z on eyeLine × xAxis means the pitch carried the eye over the pole,
                // so the eye is clamped straight above or below the centre at its old distance.
                if (Vector3.Cross(eyeLine, xAxis).Z < 0)
                {
                    //  Rotated world x? reset to the top.
                    if (bAbove)
                    {
                        eyeLine = Vector3.Multiply(Vector3.UnitZ, distance);
                        _Viewport.EyeUpVector = Vector3.Cross(eyeLine, xAxis);
                    }
                    else
                    {
                        eyeLine = Vector3.Multiply(Vector3.UnitZ, -distance);
                        _Viewport.EyeUpVector = Vector3.Cross(eyeLine, xAxis);
                    }
                    _Viewport.EyePoint = Vector3.Add(_Viewport.CentreView, eyeLine);
                }
                else
                {
                    // Near a pole the yaw is carried by the up vector built from the turned x
                    // axis, since the eye line itself stays close to Z.
                    _Viewport.EyeUpVector = Vector3.Cross(eyeLine, xAxis);
                }
                return;
            }

            // Not above or below...
            xAxis = Vector3.Cross(Vector3.UnitZ, eyeLine);
            xAxis.Normalize();

            // Pitch about xAxis and yaw about world Z are combined into one matrix, and only its
            // rotation part is applied to eyeLine.
            Matrix4 RotationMatrix = Matrix4.Mult(Matrix4.CreateFromAxisAngle(xAxis, -rotX),
                                                  Matrix4.CreateFromAxisAngle(Vector3.UnitZ, -rotY));
            eyeLine = Vector3.Transform(eyeLine, RotationMatrix.ExtractRotation(true));


            // Same overshoot test as the near-pole branch: if the pitch carried the eye past
            // vertical, it is parked on the pole at its old distance and the up vector is left
            // unchanged.
            if (Vector3.Cross(eyeLine, xAxis).Z < 0)
            {
                // Have rotated past the x axis, reset to the top
                if (eyeLine.Z > 0)
                {
                    eyeLine = Vector3.Multiply(Vector3.UnitZ, distance);
                }
                else
                {
                    eyeLine = Vector3.Multiply(Vector3.UnitZ, -distance);
                }

                _Viewport.EyePoint = Vector3.Add(_Viewport.CentreView, eyeLine);
            }
            else
            {
                _Viewport.EyePoint = Vector3.Add(_Viewport.CentreView, eyeLine);
                // The up vector is rebuilt from the new eye line so it stays perpendicular to it.
                _Viewport.EyeUpVector = Vector3.Cross(eyeLine, xAxis);
            }
            // Neither branch pushes state for undo or calls ProjectionChanged, Invalidate or
            // _ViewportChanged.
            return;
        }

        /// <summary>
        /// Rotates the camera position around the vertical axis. No transformers are stored with Rotations.
        /// </summary>
        public void RotateZ(double deltaX)
        {
            // deltaX is used directly as a length along the side axis, so 0.1 added to a unit up
            // vector tilts it by about atan(0.1) ≈ 5.7 degrees, rolling the view about the eye
            // line.
            int precision = 1;
            Vector3 eyeLine = Vector3.Subtract(_Viewport.EyePoint, _Viewport.CentreView);
            double distance = eyeLine.Length;
            // Side axis perpendicular to both the eye line and the up vector; distance is not used
            // further.
            Vector3 xAxis = Vector3.Cross(eyeLine, _Viewport.EyeUpVector);
            xAxis.Normalize();
            xAxis = Vector3.Multiply(xAxis, (float)(deltaX / precision));
            _Viewport.EyeUpVector = Vector3.Add(_Viewport.EyeUpVector, xAxis);
            _Viewport.EyeUpVector.Normalize();

            // After the roll the projection is rebuilt, the control repainted and listeners told,
            // the same tail the zoom methods use.
            ProjectionChanged();
            Invalidate();

            _ViewportChanged?.Invoke(this);
        }

        /// <summary>
        /// Rebuilds _DataExtents in place from every view object, so an empty _ViewObjects leaves
        /// it cleared. The same object is then passed to the _UpdateExtents callback when one is
        /// set.
        /// </summary>
        public void UpdateExtents()
        {
            // 1.0b1 Use local _DataExtents member which is updated in UpdateExtents.
            _DataExtents.Clear();
            foreach (EVBaseViewObject Entity in _ViewObjects)
            {
                Entity.GetExtents(_DataExtents);
            }

            // 1.0b3 Call the UpdateExtents Parent delegate where set (in the Container)
            _UpdateExtents?.Invoke(_DataExtents);
        }

        /// <summary>
        /// Reports the smallest and largest clip-space Z over every grip of the given entities,
        /// using the current matrices through WorldToClipZ. With no grips minZ stays
        /// double.MaxValue and maxZ double.MinValue, so callers see minZ &gt; maxZ.
        /// </summary>
        public void GetZExtents(IEnumerable<EVBaseViewObject> entities, out double minZ, out double maxZ)
        {
            minZ = double.MaxValue;
            maxZ = double.MinValue;

            foreach (EVBaseViewObject entity in entities)
            {
                foreach (T3DVector grip in entity.Entity.Grips())
                {
                    double z = WorldToClipZ(grip);
                    minZ = Math.Min(minZ, z);
                    maxZ = Math.Max(maxZ, z);
                }
            }
        }

        /// <summary>
        /// Same scan as the overload above, over all of _ViewObjects.
        /// </summary>
        public void GetZExtents(out double minZ, out double maxZ)
        {
            minZ = double.MaxValue;
            maxZ = double.MinValue;

            foreach (EVBaseViewObject entity in _ViewObjects)
            {
                foreach (T3DVector grip in entity.Entity.Grips())
                {
                    double z = WorldToClipZ(grip);
                    minZ = Math.Min(minZ, z);
                    maxZ = Math.Max(maxZ, z);
                }
            }
        }

        /// <summary>
        /// Scales the view by amount (below 1 moves in, above 1 moves out) and pulls the view
        /// centre toward the point under the mouse.
        /// </summary>
        public void Zoom(double amount, Point mouseLocation)
        {
            // The state before the zoom is saved so UndoZoom can restore it.
            PushTransformer();
            if (_Viewport.Perspective)
            {
                T3DVector ZoomPoint = new T3DVector();
                ScreenToWorld(mouseLocation.X, mouseLocation.Y, ZoomPoint);
                // The new centre blends the old centre with the picked point: with amount 0.8,
                // centre x 0 and picked x 100, the new x is 0.8·0 + 0.2·100 = 20.
                double cAmount = 1d - amount;
                _Viewport.WorldCentre.AssignValues((float)((amount * _Viewport.WorldCentre.X) + (cAmount * ZoomPoint.X)),
                    (float)((amount * _Viewport.WorldCentre.Y) + (cAmount * ZoomPoint.Y)),
                    (float)((amount * _Viewport.WorldCentre.Z) + (cAmount * ZoomPoint.Z)));
                // The eye distance is scaled from the current eye line length, so 0.8 brings the
                // eye 20 percent closer.
                _Viewport.EyeDistance = (float)(_Viewport.EyeLine.Length * amount);
            }
            else
            {
                // Only in Roaming mode does the orthographic zoom shift the centre; otherwise the
                // scale changes about the current centre.
                if (_Zoomable == ZoomMode.Roaming)
                {
                    T3DVector ZoomPoint = new T3DVector();
                    // In orthographic mode the mouse point is taken on the view plane rather than
                    // through ScreenToWorld.
                    ScreenToViewPlane(mouseLocation.X, mouseLocation.Y, ZoomPoint);
                    double cAmount = 1d - amount;
                    _Viewport.WorldCentre.AssignValues((float)((amount * _Viewport.WorldCentre.X) + (cAmount * ZoomPoint.X)),
                        (float)((amount * _Viewport.WorldCentre.Y) + (cAmount * ZoomPoint.Y)),
                        (float)((amount * _Viewport.WorldCentre.Z) + (cAmount * ZoomPoint.Z)));
                    // Assigning WorldOrigin to itself runs its setter again now that WorldCentre
                    // has moved.
                    _Viewport.WorldOrigin = _Viewport.WorldOrigin;
                }
                // OrthoScale is the world size across the shorter screen side (see
                // ViewportXScale), so multiplying it by amount changes the visible area directly;
                // SetupViewport then applies it.
                _Viewport.OrthoScale = _Viewport.OrthoScale * amount;
                SetupViewport();
            }
            ProjectionChanged();
            Invalidate();
            _ViewportChanged?.Invoke(this);
        }

        /// <summary>
        /// Centres the view on a point. In perspective mode the eye distance is set to a fixed 200,
        /// while in orthographic mode the current OrthoScale is kept.
        /// </summary>
        public void ZoomTo(T3DVector centre)
        {
            PushTransformer();
            _Viewport.WorldCentre = centre;
            _Viewport.WorldOrigin = _Viewport.WorldOrigin;
            if (Perspective)
            {
                _Viewport.EyeDistance = 200;
            }
            else
            {
                SetupViewport();
            }
            ProjectionChanged();
            Invalidate();
            _ViewportChanged?.Invoke(this);
        }

        /// <summary>
        /// Zooms about the current centre by a factor, scaling the eye distance in perspective or
        /// OrthoScale in orthographic mode.
        /// </summary>
        public void Zoom(double amount)
        {
            PushTransformer();
            if (_Viewport.Perspective)
            {
                _Viewport.EyeDistance = _Viewport.EyeDistance * amount;
            }
            else
            {
                _Viewport.OrthoScale = _Viewport.OrthoScale * amount;
                SetupViewport();
            }
            ProjectionChanged();
            Invalidate();
            _ViewportChanged?.Invoke(this);
        }

        /// <summary>
        /// Fixed 0.8 step. ZoomIn then ZoomOut gives 0.8 × 1.2 = 0.96 of the starting size, while
        /// UndoZoom returns it exactly.
        /// </summary>
        public void ZoomIn()
        {
            PushTransformer();
            if (_Viewport.Perspective)
            {
                _Viewport.EyeDistance = _Viewport.EyeDistance * 0.8;
            }
            else
            {
                _Viewport.OrthoScale = _Viewport.OrthoScale * 0.8;
                SetupViewport();
            }
            ProjectionChanged();
            Invalidate();
            _ViewportChanged?.Invoke(this);
        }

        /// <summary>
        /// Fixed 1.2 step, the counterpart of ZoomIn.
        /// </summary>
        public void ZoomOut()
        {
            PushTransformer();
            if (_Viewport.Perspective)
            {
                _Viewport.EyeDistance = _Viewport.EyeDistance * 1.2;
            }
            else
            {
                _Viewport.OrthoScale = _Viewport.OrthoScale * 1.2;
                SetupViewport();
            }
            ProjectionChanged();
            Invalidate();
            _ViewportChanged?.Invoke(this);
        }

        /// <summary>
        /// Fits the whole model. _DataExtents is refreshed, the current view saved for undo and the
        /// centre moved to the midpoint of the extents; X from 10 to 50 gives centre X 30.
        /// </summary>
        public void ZoomAll()
        {
            UpdateExtents();

            PushTransformer();

            _Viewport.WorldCentre = new T3DVector((_DataExtents.MinX + _DataExtents.MaxX) / 2, (_DataExtents.MinY + _DataExtents.MaxY) / 2,
                (_DataExtents.MinZ + _DataExtents.MaxZ) / 2);
            _Viewport.WorldOrigin = _Viewport.WorldOrigin;

            // Perspective fitting moves the eye back along its line; orthographic fitting sets
            // OrthoScale from the extents as seen in view coordinates.
            if (_Viewport.Perspective)
            {
                ZoomAllPerspective();
            }
            else
            {
                // An eye point with NaN X cannot feed LookAt, so the eye is placed one unit above
                // the centre along +Z before the matrix is built.
                if (float.IsNaN(_Viewport.EyePoint.X))
                {
                    _Viewport.EyePoint = Vector3.Add(new Vector3(0, 0, 1), _Viewport.CentreView);
                }
                // A fixed distance of 5000 with clip planes 1 to 9999 sets the depth range used
                // for orthographic drawing.
                _Viewport.EyeDistance = 5000;
                _Viewport.NearClipOrtho = 1;
                _Viewport.FarClipOrtho = 9999;
                // The model-view matrix must be rebuilt before the corner checks, because
                // CheckExtent reads it to move each corner into view coordinates.
                _ModelViewMatrix = Matrix4.LookAt(_Viewport.EyePoint, _Viewport.CentreView, _Viewport.EyeUpVector);
                // Extents in grid coords     
                T3DRectPrism viewExtent = new T3DRectPrism();
                // All eight corners of the box are transformed, since in a rotated view any corner
                // can be the outermost on screen.
                CheckExtent(viewExtent, _DataExtents.MaxX, _DataExtents.MaxY, _DataExtents.MaxZ);
                CheckExtent(viewExtent, _DataExtents.MaxX, _DataExtents.MinY, _DataExtents.MaxZ);
                CheckExtent(viewExtent, _DataExtents.MinX, _DataExtents.MaxY, _DataExtents.MaxZ);
                CheckExtent(viewExtent, _DataExtents.MinX, _DataExtents.MinY, _DataExtents.MaxZ);
                CheckExtent(viewExtent, _DataExtents.MaxX, _DataExtents.MaxY, _DataExtents.MinZ);
                CheckExtent(viewExtent, _DataExtents.MaxX, _DataExtents.MinY, _DataExtents.MinZ);
                CheckExtent(viewExtent, _DataExtents.MinX, _DataExtents.MaxY, _DataExtents.MinZ);
                CheckExtent(viewExtent, _DataExtents.MinX, _DataExtents.MinY, _DataExtents.MinZ);
                // ZoomAllOrtho works from the view-space box, and SetupViewport must follow it to
                // apply the new OrthoScale.
                ZoomAllOrtho(viewExtent);
                SetupViewport();
            }
            ProjectionChanged();
            Invalidate();
            _ViewportChanged?.Invoke(this);
        }

        /// <summary>
        /// Copy of ZoomAll allowing a defined rect prism rather than _DataExtents
        /// </summary>
        /// <param name="dataExtents"></param>
        public void ZoomAll(T3DRectPrism dataExtents)
        {
            // Fits the view to the given box instead of _DataExtents, though _DataExtents is still
            // refreshed and sent to the callback.
            UpdateExtents();

            if (_DataExtents.XExtent < 1 || _DataExtents.YExtent < 1)
                _DataExtents.Inflate(0.5);

            PushTransformer();

            _Viewport.WorldCentre = dataExtents.Centre();
            _Viewport.WorldOrigin = _Viewport.WorldOrigin;

            // In perspective mode only the centre moves: there is no fitting, no
            // ProjectionChanged, no repaint and no _ViewportChanged call, though the state has
            // already been pushed.
            if (_Viewport.Perspective)
            {
                return;
            }

            if (float.IsNaN(_Viewport.EyePoint.X))
            {
                _Viewport.EyePoint = Vector3.Add(new Vector3(0, 0, 1), _Viewport.CentreView);
            }
            _Viewport.EyeDistance = 5000;
            _Viewport.NearClipOrtho = 1;
            _Viewport.FarClipOrtho = 9999;
            _ModelViewMatrix = Matrix4.LookAt(_Viewport.EyePoint, _Viewport.CentreView, _Viewport.EyeUpVector);
            
            // Same eight-corner pass as ZoomAll, over the supplied box.
            T3DRectPrism viewExtent = new T3DRectPrism();
            CheckExtent(viewExtent, dataExtents.MaxX, dataExtents.MaxY, dataExtents.MaxZ);
            CheckExtent(viewExtent, dataExtents.MaxX, dataExtents.MinY, dataExtents.MaxZ);
            CheckExtent(viewExtent, dataExtents.MinX, dataExtents.MaxY, dataExtents.MaxZ);
            CheckExtent(viewExtent, dataExtents.MinX, dataExtents.MinY, dataExtents.MaxZ);
            CheckExtent(viewExtent, dataExtents.MaxX, dataExtents.MaxY, dataExtents.MinZ);
            CheckExtent(viewExtent, dataExtents.MaxX, dataExtents.MinY, dataExtents.MinZ);
            CheckExtent(viewExtent, dataExtents.MinX, dataExtents.MaxY, dataExtents.MinZ);
            CheckExtent(viewExtent, dataExtents.MinX, dataExtents.MinY, dataExtents.MinZ);
            ZoomAllOrtho(viewExtent);
            SetupViewport();

            ProjectionChanged();
            Invalidate();
            _ViewportChanged?.Invoke(this);
        }

        /// <summary>
        /// Moves one world corner into view coordinates and grows viewExtent to include it. The
        /// point is taken relative to WorldOrigin before the float transform, which keeps the
        /// values small for large world coordinates. The origin is added back afterwards.
        /// </summary>
        private void CheckExtent(T3DRectPrism viewExtent, double x, double y, double z)
        {
            Vector4 Temp;
            Temp = new Vector4((float)(x - _Viewport.WorldOrigin.X), (float)(y - _Viewport.WorldOrigin.Y), (float)(z - _Viewport.WorldOrigin.Z), 1.0f);
            Temp = Vector4.Transform(Temp, _ModelViewMatrix);

            viewExtent.Include(new T3DVector(Convert.ToDouble(Temp.X) + _Viewport.WorldOrigin.X, Convert.ToDouble(Temp.Y) + _Viewport.WorldOrigin.Y, Convert.ToDouble(Temp.Z) + _Viewport.WorldOrigin.Z));
        }
        
        /// <summary>
        /// Screen diagonal in pixels divided by the world distance between the points under the
        /// top-left and bottom-right corners. For 800×600 pixels the diagonal is 1000; if those
        /// points are 50 units apart the result is 20. A near-zero distance returns 5 instead of
        /// dividing by it.
        /// </summary>
        public double PixelsPerMetre()
        {
            T3DVector ptMin = ScreenToWorld(0, 0);
            T3DVector ptMax = ScreenToWorld(Width, Height);         
            double dwidth = T3DVector.Distance3D(ptMin, ptMax);

            return Math.Abs(dwidth - 0) < 0.0001 ? 5 : Math.Sqrt((Width*Width) + (Height*Height))/dwidth;
        }

        /// <summary>
        /// OrthoScale spans the shorter side of the control, so the longer side scales by the
        /// aspect ratio. With Width 800, Height 400 and OrthoScale 10, X spans 20 and Y spans 10.
        /// </summary>
        public double ViewportXScale()
        {
            return (Width <= Height) ? _Viewport.OrthoScale : _Viewport.OrthoScale * Width / Height;
        }

        /// <summary>
        /// Counterpart for Y; for a control 400 wide by 800 high the Y span is twice OrthoScale.
        /// </summary>
        public double ViewportYScale()
        {
            return (Width <= Height) ? _Viewport.OrthoScale * Height / Width : _Viewport.OrthoScale;
        }
        #endregion

        #region Class private methods

        /// <summary>
        /// Picks OrthoScale so the box plus a 10 percent margin fits, never going below
        /// _MinimumZoomSize. It compares world units per pixel in each direction to find the
        /// limiting one. With Width 800, Height 400 and a box 100 by 20: 100/800 = 0.125 beats
        /// 20/400 = 0.05, so OrthoScale = 100 × 1.1 × 400/800 = 55, and ViewportXScale gives 110
        /// across.
        /// </summary>
        void ZoomAllOrtho(T3DRectPrism extents)
        {
            if (Width > Height)
            {
                if ((extents.MaxX - extents.MinX) / Width > (extents.MaxY - extents.MinY) / Height)
                {
                    _Viewport.OrthoScale = Math.Max(_MinimumZoomSize, (extents.MaxX - extents.MinX) * 1.1 * Height / Width);
                }
                else
                {
                    _Viewport.OrthoScale = Math.Max(_MinimumZoomSize, (extents.MaxY - extents.MinY) * 1.1);
                }
            }               
            else
            {           
                // For a tall or square control OrthoScale spans the width. A width-limited box
                // therefore uses its X size directly, and a height-limited one is scaled by
                // Width/Height.
                if ((extents.MaxX - extents.MinX) / Width > (extents.MaxY - extents.MinY) / Height)
                {
                    _Viewport.OrthoScale = Math.Max(_MinimumZoomSize, (extents.MaxX - extents.MinX) * 1.1);
                }
                else
                {
                    _Viewport.OrthoScale = Math.Max(_MinimumZoomSize, (extents.MaxY - extents.MinY) * 1.1 * Width / Height);
                }
            }
        }

        /// <summary>
        /// Returns the eye distance at which one extreme point fits inside the half view angle.
        /// DotPoint is |offset·EyeLine| / EyeDistance, the point's depth along the eye line when
        /// EyeLine has length EyeDistance. CentrePoint becomes the point's sideways offset from
        /// that line, and projDist is its part along axisToProject. Backing off projDist /
        /// tan(ViewAngle/2), with ViewAngle in radians, fits it. With a 90 degree view angle,
        /// EyeDistance 100, depth 30 and projDist 10, the result is 100 - 30 + 10 = 80.
        /// </summary>
        double CalculateNewEyePoint(T3DVector candidate, Vector3 axisToProject)
        {
            Vector3 WorldOffset = _Viewport.ConvertToLocal(candidate);
            Vector3 ViewPlanePoint = _Viewport.ProjectToViewPlane(WorldOffset);
            Vector3 pointOffset = Vector3.Subtract(WorldOffset, _Viewport.EyePoint);
            double DotPoint = Math.Abs(Vector3.Dot(pointOffset, _Viewport.EyeLine)) / _Viewport.EyeDistance;
            Vector3 CentrePoint = Vector3.Add(_Viewport.EyePoint, Vector3.Multiply(Vector3.Normalize(_Viewport.EyeLine), -(float)DotPoint));
            CentrePoint = Vector3.Subtract(WorldOffset, CentrePoint);
            double projDist = Vector3.Dot(axisToProject, CentrePoint);
            double dim = projDist / Math.Tan(_Viewport.ViewAngle / 2);
            return _Viewport.EyeDistance - (DotPoint) + dim;
        }

        /// <summary>
        /// Test and find position to ensure all geometry is displayed.
        /// </summary>
        void ZoomAllPerspective()
        {
            // Each of the four screen-extreme grips gives a required eye distance, and the largest
            // wins so all of them fit. Every one is measured along the same horizontal screen
            // axis.
            Vector3 axisToProject;
            axisToProject = Vector3.Cross(_Viewport.EyeLine, _Viewport.EyeUpVector);
            axisToProject.Normalize();
            T3DVector[] extents = GetProjectedExtents();
            // With no grips all entries are null and the eye distance is left unchanged.
            if (extents[0] == null)
                return;
            double result;
            result = CalculateNewEyePoint(extents[0], axisToProject);
            result = Math.Max(result, CalculateNewEyePoint(extents[1], axisToProject));
            result = Math.Max(result, CalculateNewEyePoint(extents[2], axisToProject));
            result = Math.Max(result, CalculateNewEyePoint(extents[3], axisToProject));
            _Viewport.EyeDistance = result;
        }

        /// <summary>
        /// Finds in each extent direction the point
        /// which has the greatest spread on the screen from
        /// its current projected point. In the case of multiple
        /// points matching this criterion the furthest point
        /// is selected.
        /// </summary>
        T3DVector[] GetProjectedExtents()
        {
            // Entries 0 to 3 hold the grips with the smallest screen X, largest X, smallest Y and
            // largest Y. Each grip is compared with the screen box of the grips before it and only
            // then added to the box. A later grip therefore replaces an entry only when strictly
            // beyond that box, so on a tie the earlier grip stays. The first non-null grip seeds
            // all four entries with new vectors built from it, and AssignData later overwrites
            // those. Null grips are skipped; with none, every entry stays null.
            T3DVector[] extents = new T3DVector[4];
            T3DRectPrism projectedExtent = new T3DRectPrism();
            int count = 0;
            Point ScreenPoint;

            foreach (EVBaseViewObject entity in _ViewObjects)
            {
                foreach (T3DVector grip in entity.Entity.Grips())
                {
                    if (grip != null)
                    {
                        WorldToScreen(grip.X, grip.Y, grip.Z, out ScreenPoint);
                        if (count == 0)
                        {
                            extents[0] = new T3DVector(grip);
                            extents[1] = new T3DVector(grip);
                            extents[2] = new T3DVector(grip);
                            extents[3] = new T3DVector(grip);
                        }
                        else
                        {
                            if (ScreenPoint.X < projectedExtent.MinX)
                                extents[0].AssignData((object)grip);
                            if (ScreenPoint.X > projectedExtent.MaxX)
                                extents[1].AssignData((object)grip);

                            if (ScreenPoint.Y < projectedExtent.MinY)
                                extents[2].AssignData((object)grip);
                            if (ScreenPoint.Y > projectedExtent.MaxY)
                                extents[3].AssignData((object)grip);
                        }
                        projectedExtent.Include(ScreenPoint);
                        ++count;
                    }
                }
            }

            return extents;
        }
        #endregion

        #region 1.0b1 Undo Zoom code added.

        /// <summary>
        /// Empties the undo history without changing the current view.
        /// </summary>
        public void ClearViewportStack()
        {
            _ViewportStack.Clear();
        }

        /// <summary>
        /// Saves a clone of the current state. Each zoom method calls this before changing
        /// anything, so one UndoZoom reverses one zoom.
        /// </summary>
        public void PushTransformer()
        {
            _ViewportStack.Push((EVOpenGLControlState) _Viewport.Clone());
        }

        /// <summary>
        /// Restores the latest saved state by copying its data into the existing _Viewport object
        /// rather than swapping the reference; an empty stack does nothing. Orthographic states
        /// need SetupViewport to reapply OrthoScale before the projection is rebuilt.
        /// </summary>
        public void UndoZoom()
        {
            if (_ViewportStack.Count == 0)
            {
                return;
            }
            _Viewport.AssignData(_ViewportStack.Pop(), UndoManager.AssignDataType.CopyMembers);
            if (!_Viewport.Perspective)
            {
                SetupViewport();
            }
            ProjectionChanged();
            Invalidate();
            _ViewportChanged?.Invoke(this);
        }
        #endregion

        #region 1.0b1 ResetView and ResetViewYAxis methods added and called by ZoomContainer and MenuClickHandler

        /// <summary>
        /// ResetView. Sets default view location. Is always looking down the z axis by default
        /// with the x axis to the right and the y up.
        /// </summary>
        public void ResetView(bool perspective)
        {
            // Reset all stored states
            _ViewportStack.Clear();

            // Update the extent (_DataExtents) and the callback to update the parent
            UpdateExtents();

            // Only data spanning more than 1 unit in both X and Y is framed. Anything thinner
            // falls back to a fresh default state built with the perspective flag, the only place
            // that flag is used.
            if (_DataExtents.MaxX - _DataExtents.MinX > 1 && _DataExtents.MaxY - _DataExtents.MinY > 1)
            {
                _Viewport.CentreView = new Vector3((float)(_DataExtents.MinX + _DataExtents.MaxX) / 2, (float)(_DataExtents.MinY + _DataExtents.MaxY) / 2, (float)(_DataExtents.MinZ + _DataExtents.MaxZ) / 2);
                // Z of both corner points is zeroed so the eye distance below is the plan
                // diagonal; X 0 to 300 and Y 0 to 400 give 500.
                _DataExtents.MinPt.Z = _DataExtents.MaxPt.Z = 0;
                _Viewport.EyeUpVector = Vector3.UnitY;

                // 1.0b2 Fixed view distance calculation as per above.
                _Viewport.EyeDistance = EVGeometricAlgor.Distance3D(_DataExtents.MinPt, _DataExtents.MaxPt);
                _Viewport.UpdateEyePosition(Math.PI / 2, 0);
                // The reset view is pushed, so the just-cleared stack holds this one state; unlike
                // the zoom methods, no Invalidate follows.
                PushTransformer();
            }
            else
            {
                _Viewport = new EVOpenGLControlState(perspective);
                PushTransformer();
            }
            ProjectionChanged();
            _ViewportChanged?.Invoke(this);
        }

        /// <summary>
        /// Reset the Viewport to Show the data extents 
        /// in front of the screen with Zaxis up the screen.
        /// </summary>
        public void ResetViewYAxis()
        {
            // Needs an owner; without one nothing changes. The view looks at the extents' centre
            // with world Z as the up vector, from at least 5000 units or three times the extents'
            // diagonal; a 2000 diagonal gives 6000.
            if (_Owner == null) return;


            // The stack is cleared and nothing is pushed, so UndoZoom has no state to return to
            // afterwards.
            _ViewportStack.Clear();

            // Update the extent (_DataExtents) and the callback to update the parent
            UpdateExtents();

            _Viewport.CentreView = new Vector3((float)(_DataExtents.MinX + _DataExtents.MaxX) / 2, (float)(_DataExtents.MinY + _DataExtents.MaxY) / 2, (float)(_DataExtents.MinZ + _DataExtents.MaxZ) / 2);
            _Viewport.EyeUpVector = Vector3.UnitZ;

            // 1.0b2 Fixed view distance calculation as per above.            
            _Viewport.EyeDistance = Math.Max(5000, EVGeometricAlgor.Distance3D(_DataExtents.MinPt, _DataExtents.MaxPt) * 3);
            // The two angles are in the opposite order to ResetView's (PI/2, 0) call.
            _Viewport.UpdateEyePosition(0, Math.PI / 2);

            ProjectionChanged();
        }

        /// <summary>
        /// Overloaded to support bearings.
        /// </summary>
        public void ResetViewYAxis(double bearing)
        {
            // Same as the overload above, except the bearing takes the place of the fixed PI/2 as
            // the second UpdateEyePosition argument.
            if (_Owner == null) return;


            _ViewportStack.Clear();

            // Update the extent (_DataExtents) and the callback to update the parent
            UpdateExtents();

            _Viewport.CentreView = new Vector3((float)(_DataExtents.MinX + _DataExtents.MaxX) / 2, (float)(_DataExtents.MinY + _DataExtents.MaxY) / 2, (float)(_DataExtents.MinZ + _DataExtents.MaxZ) / 2);
            _Viewport.EyeUpVector = Vector3.UnitZ;

            // 1.0b2 Fixed view distance calculation as per above.            
            _Viewport.EyeDistance = Math.Max(5000, EVGeometricAlgor.Distance3D(_DataExtents.MinPt, _DataExtents.MaxPt) * 3);
            _Viewport.UpdateEyePosition(0, bearing);

            ProjectionChanged();
        }
        #endregion

        #region Text printing methods.
        /// <summary>
        /// Draws unrotated text anchored at a world point taken relative to _CoordinateOrigin.
        /// gluProject returns window coordinates counted up from the bottom, so Y is flipped to
        /// Height - Y for a top-left origin.
        /// </summary>
        public void DrawString(string s, double x, double y, double z, Color color)
        {
            OpenGLHelperClass.gluProject(new Vector3((float)(x - _CoordinateOrigin.X), (float)(y - _CoordinateOrigin.Y),
                                            (float)(z - _CoordinateOrigin.Z)), _ModelViewMatrix, _ProjectionMatrix, _ViewportMatrix,
                                            out Vector3 Screen);
            Screen.Y = Height - Screen.Y;

            // The translation is issued after Begin so it applies inside the printer's drawing
            // state, and End closes it. Every text method keeps this Begin, translate, print, End
            // order.
            _TextPrinter.Begin();
            GL.Translate(Screen);
            _TextPrinter.Print(s, _TextPrintFont, color, RectangleF.Empty, _TextPrinterOptions);
            _TextPrinter.End();
        }


        /// <summary>
        /// Same as the overload above but over a filled background.
        /// </summary>
        public void DrawString(string s, double x, double y, double z, Color color, Color background)
        {
            OpenGLHelperClass.gluProject(new Vector3((float)(x - _CoordinateOrigin.X), (float)(y - _CoordinateOrigin.Y),
                                (float)(z - _CoordinateOrigin.Z)), _ModelViewMatrix, _ProjectionMatrix, _ViewportMatrix,
                                out Vector3 Screen);
            Screen.Y = Height - Screen.Y;

            _TextPrinter.Begin();
            GL.Translate(Screen);
            
            // The text is measured first so its bounding box can be filled in the background
            // colour at the same origin. The quad is drawn before the text so the text lands on
            // top.
            TextExtents LExtents = _TextPrinter.Measure(s, _TextPrintFont);

            GL.Color3(background);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.Begin(PrimitiveType.Quads);
            GL.Vertex2(LExtents.BoundingBox.Left, LExtents.BoundingBox.Top);
            GL.Vertex2(LExtents.BoundingBox.Left, LExtents.BoundingBox.Bottom);
            GL.Vertex2(LExtents.BoundingBox.Right, LExtents.BoundingBox.Bottom);
            GL.Vertex2(LExtents.BoundingBox.Right, LExtents.BoundingBox.Top);
            GL.End();

            _TextPrinter.Print(s, _TextPrintFont, color, RectangleF.Empty, _TextPrinterOptions);
            _TextPrinter.End();
        }


        /// <summary>
        /// Anchors text at a world point with an angle relative to the model: the screen overload
        /// subtracts the view's Z rotation before drawing.
        /// </summary>
        public void DrawString(string s, T3DVector p, Color color, Color? background, double angle,
                        TextAlignment horizAlignment, TextAlignment vertAlignment)
        {
            OpenGLHelperClass.gluProject(WorldToVector3(p), _ModelViewMatrix, _ProjectionMatrix, _ViewportMatrix,
                                            out Vector3 screen);
            screen.Y = Height - screen.Y;

            DrawString(s, screen, color, background, angle, horizAlignment, vertAlignment);
        }

        /// <summary>
        /// Same projection, but angle is used as a screen angle with no allowance for the view's
        /// rotation.
        /// </summary>
        public void DrawStringTrue(string s, T3DVector p, Color color, Color? background, double angle,
                        TextAlignment horizAlignment, TextAlignment vertAlignment)
        {
            OpenGLHelperClass.gluProject(WorldToVector3(p), _ModelViewMatrix, _ProjectionMatrix, _ViewportMatrix,
                                            out Vector3 screen);
            screen.Y = Height - screen.Y;

            DrawStringTrue(s, screen, color, background, angle, horizAlignment, vertAlignment);
        }

        /// <summary>
        /// Coordinate form of the model-relative overload, converting through WorldToVector3 before
        /// projecting.
        /// </summary>
        private void DrawString(string s, double x, double y, double z, Color color, Color? background, double angle,
                        TextAlignment horizAlignment, TextAlignment vertAlignment)
        {
            OpenGLHelperClass.gluProject(WorldToVector3(x, y, z), _ModelViewMatrix, _ProjectionMatrix, _ViewportMatrix,
                                            out Vector3 screen);
            screen.Y = Height - screen.Y;

            DrawString(s, screen, color, background, angle, horizAlignment, vertAlignment);
        }

        /// <summary>
        /// Turns a model-relative angle into a screen angle by removing the viewport's rotation
        /// about Z, so such text stays aligned with the model as the view rolls; angles are in
        /// radians.
        /// </summary>
        public void DrawString(string s, Vector3 screen, Color color, Color? background, double angle,
                    TextAlignment horizAlignment, TextAlignment vertAlignment)
        {
            double zAngle = _Viewport.GetZRotateAngle();
            angle -= zAngle;
            DrawStringTrue(s, screen, color, background, angle, horizAlignment, vertAlignment);
        }

        /// <summary>
        /// Draws text at a window point rotated by angle radians. The anchor is first shifted for
        /// alignment, then translated and rotated so the background quad and text share the rotated
        /// frame. At angle 0 the local sine is 1 and cosine 0: horizontal Center with width 40
        /// moves X back 20, and vertical Center with height 12 moves Y back 6.
        /// </summary>
        public void DrawStringTrue(string s, Vector3 screen, Color color, Color? background, double angle,
                                    TextAlignment horizAlignment, TextAlignment vertAlignment)
        {
            float cosine = (float)Math.Sin(angle);
            float sine = (float)Math.Cos(angle);
            _TextPrinter.Begin();
            TextExtents TheseExtents = _TextPrinter.Measure(s, _TextPrintFont);
            switch (horizAlignment)
            {
                // Near adds a one-pixel nudge; Far steps back the full width plus one pixel so the
                // text ends at the anchor.
                case TextAlignment.Near:
                    screen.X += sine;
                    screen.Y += cosine;
                    break;
                case TextAlignment.Center:
                    screen.X -= (TheseExtents.BoundingBox.Width * sine) / 2;
                    screen.Y -= (TheseExtents.BoundingBox.Width * cosine) / 2;
                    break;
                case TextAlignment.Far:
                    screen.X -= ((TheseExtents.BoundingBox.Width * sine) + 1);
                    screen.Y -= ((TheseExtents.BoundingBox.Width * cosine) + 1);
                    break;
            }

            switch (vertAlignment)
            {
                case TextAlignment.Near:
                    screen.X += cosine;
                    screen.Y += sine;
                    break;
                case TextAlignment.Center:
                    screen.X += (TheseExtents.BoundingBox.Height * cosine) / 2;
                    screen.Y -= (TheseExtents.BoundingBox.Height * sine) / 2;
                    break;
                case TextAlignment.Far:
                    screen.X += ((TheseExtents.BoundingBox.Height * cosine) + 1);
                    screen.Y -= ((TheseExtents.BoundingBox.Height * sine) + 1);
                    break;
            }

            GL.Translate(screen);
            // GL.Rotate takes degrees, so the radians are converted; PI/2 becomes 90.
            GL.Rotate((float)((angle * 180) / Math.PI), Vector3.UnitZ);

            // A null background draws the text only.
            if (background.HasValue)
            {
                GL.Color3(background.Value);
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
                GL.Begin(PrimitiveType.Quads);
                GL.Vertex2(TheseExtents.BoundingBox.Left, TheseExtents.BoundingBox.Top);
                GL.Vertex2(TheseExtents.BoundingBox.Left, TheseExtents.BoundingBox.Bottom);
                GL.Vertex2(TheseExtents.BoundingBox.Right, TheseExtents.BoundingBox.Bottom);
                GL.Vertex2(TheseExtents.BoundingBox.Right, TheseExtents.BoundingBox.Top);
                GL.End();
            }

            _TextPrinter.Print(s, _TextPrintFont, color, RectangleF.Empty, _TextPrinterOptions);
            _TextPrinter.End();
        }


        /// <summary>
        /// Centres text on the projected world point and draws it over a background quad, rotated
        /// by angle less the view's Z rotation. The half-size offset is applied in screen axes
        /// before the rotation.
        /// </summary>
        public void DrawStringCentred(string s, double x, double y, double z, Color color, Color background, double angle)
        {
            OpenGLHelperClass.gluProject(new Vector3((float)(x - _CoordinateOrigin.X), (float)(y - _CoordinateOrigin.Y),
                                (float)(z - _CoordinateOrigin.Z)), _ModelViewMatrix, _ProjectionMatrix, _ViewportMatrix,
                                out Vector3 Screen);
            Screen.Y = Height - Screen.Y;

            // Calculate the rotation due to the z rotation of the current viewport.
            double zAngle = _Viewport.GetZRotateAngle();

            _TextPrinter.Begin();

            TextExtents LExtents = _TextPrinter.Measure(s, _TextPrintFont);
            Screen.X -= LExtents.BoundingBox.Width / 2;
            Screen.Y -= LExtents.BoundingBox.Height / 2;

            GL.Translate(Screen);


            GL.Rotate(((angle - zAngle) * 180) / Math.PI, 0, 0, 1);

            GL.Color3(background);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.Begin(PrimitiveType.Quads);
            GL.Vertex2(LExtents.BoundingBox.Left, LExtents.BoundingBox.Top);
            GL.Vertex2(LExtents.BoundingBox.Left, LExtents.BoundingBox.Bottom);
            GL.Vertex2(LExtents.BoundingBox.Right, LExtents.BoundingBox.Bottom);
            GL.Vertex2(LExtents.BoundingBox.Right, LExtents.BoundingBox.Top);
            GL.End();

            _TextPrinter.Print(s, _TextPrintFont, color, RectangleF.Empty, _TextPrinterOptions);
            _TextPrinter.End();
        }

        /// <summary>
        /// Takes a window point with a top-left origin rather than a world point, so nothing is
        /// projected and the view's Z rotation is ignored. y is flipped with Height - y, and the
        /// text is centred by half its measured size before rotating.
        /// </summary>
        public void DrawStringCentredAbsAngle(string s, float x, float y, Color color, Color background, double angle)
        {
            _TextPrinter.Begin();
            TextExtents LExtents = _TextPrinter.Measure(s, _TextPrintFont);
            GL.Translate(x - (LExtents.BoundingBox.Width / 2), (Height - y) - (LExtents.BoundingBox.Height / 2), 0);
            GL.Rotate((angle * 180) / Math.PI, 0, 0, 1);

            // If the print method was to support multiple lines, this function would need revising.
            _TextPrinter.Print(s, _TextPrintFont, color, RectangleF.Empty, _TextPrinterOptions);
            _TextPrinter.End();
        }

        #endregion

    }

}
