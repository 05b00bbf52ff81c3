/*
 * Declares what a 3D edit view offers to tools and entities. It converts between world coordinates
 * and screen or GL screen coordinates, and controls zoom, pan and rotation of the eye. It also
 * covers grid and snapping switches, pick and grip hit tests, outline and 2D drawing, and the
 * Windows Forms mouse and keyboard events that callers subscribe to. Several conversions come as
 * overloads that differ only in how they return their result: a bool plus out values, a filled
 * vector, or a returned Point or vector.
 */
using System;
using Calnoza.Utils;
using System.Drawing;
using System.Windows.Forms;

namespace Galmevo.EVLibrary
{
    using PointCollector = System.Collections.Generic.IEnumerable<Point>;

    public interface IEditView
    {
        Cursor ViewCursor { get; set; } 
        void RefreshView();
        void RefreshViewImmediate();
        void  PushTransformer();
        /// <summary>
        /// The bool return sits alongside the out screen coordinates; C# requires any
        /// implementation to assign both out values before it returns normally.
        /// </summary>
        bool WorldToScreen(double x, double y, double z, out float xs, out float ys);
        bool WorldToScreen(T3DVector coords, out float xs, out float ys);
        /// <summary>
        /// This overload returns a Point and has no success flag, unlike the two overloads above.
        /// </summary>
        Point WorldToScreen(T3DVector coords);
        bool WorldToGLScreen(double x, double y, double z, out float xs, out float ys);
        bool ReverseDrawOrder { get; set; }
        void ScreenToWorld(int xs, int ys, out double x, out double y, out double z);
        /// <summary>
        /// This overload returns void and receives a T3DVector, so its result can only come back
        /// through that vector.
        /// </summary>
        void ScreenToWorld(int xs, int ys, T3DVector coords); 
        T3DVector ScreenToWorld(Point p);
        void GLScreenToWorld(int xs, int ys, out double x, out double y, out double z);
        void ZoomIn();
        void ZoomOut();
        void ZoomAll();
        void UndoZoom();
        void Pan(double deltaX, double deltaY);
        void Rotate(double deltaX, double deltaY);
        void RotateZ(double deltaX);
        void RotateViews();
        bool Focus();
        /// <summary>
        /// ViewMode is a Calnoza.Utils Set of ViewObjectMode values, the same type that
        /// IViewObject.Draw takes.
        /// </summary>
        Calnoza.Utils.Set<ViewObjectMode> ViewMode { get; }
        void ToggleGrid();
        bool ShowGrid { get; set; }
        bool ShowAxes { get; set; }
        bool SnapToGrid { get; set; }
        void SnapPointToGrid(T3DVector point);
        void ZoomToRect(Rectangle dragRect);
        /// <summary>
        /// Both out results are typed as Object, so callers must cast them; selectedOnly is passed
        /// through to the implementation.
        /// </summary>
        bool TestPickObject(int mouseX, int mouseY, out Object selectedObj, out Object data, bool selectedOnly);
        bool TestGripObject(int mouseX, int mouseY, out Object selectedObj, out int selectedGrip);
        void DrawDragOutlines(T3DVector offset);
        void DrawStretchOutlines(T3DVector offset, int grip);
        int ScreenHeight { get; }
        T3DVector ScreenNormal { get; }
        T3DVector UpVector { get; }
        T3DVector CentreView { get; }
        T3DVector EyeVector { get; }
        T3DVector WorldViewer { get; }
        T3DVector WorldCentre { get; }
        void SetEyeAngles(double bearing, double angle);
        /// <summary>
        /// The angles are ref rather than out, so callers must initialise both before the call.
        /// </summary>
        void GetEyeAngles(ref double bearing, ref double angle);
        void  DrawSelectRectangle(Rectangle rect);

        /// <summary>
        /// PointCollector is an alias for IEnumerable&lt;Point&gt;, so any sequence of screen
        /// points can be passed.
        /// </summary>
        void DrawPolyline(PointCollector coords, int mode);
        void DrawPolyline(PointCollector coords, int mode, Color color);
        void Prepare2DGraphics();
        void End2DGraphics();
        void SetCentreView(T3DVector centre);
        void SetCentreView(T3DVector centre, T3DVector normal);
        bool SetMouseRefPoint(T3DVector refPoint);
        bool SetMouseRefPoint(T3DVector refPoint, bool moveMouse);
        void FlashMouseLocation(T3DVector refPoint);
        bool CheckPointInClipBox(T3DVector pt);

        bool HasFocusedView();
        double WorldToClipZ(T3DVector v);
        /// <summary>
        /// These events use the standard Windows Forms handler types, so existing control event
        /// handlers fit them directly.
        /// </summary>
        event MouseEventHandler MouseDown;
        event MouseEventHandler MouseMove;
        event MouseEventHandler MouseWheel;
        event EventHandler MouseLeave;
        event MouseEventHandler MouseUp;
        event MouseEventHandler MouseClick;
        event EventHandler DoubleClick;
        event KeyPressEventHandler KeyPress;
        event KeyEventHandler KeyDown;
        event KeyEventHandler KeyUp;
        void DrawPrintPreview(Rectangle printArea, Rectangle[] boxes, string caption);
        double PixelsPerMetre();
        /// <summary>
        /// T3DTransform is also the type that IViewInformation.AddInformation receives.
        /// </summary>
        T3DTransform GetTransform();
    }
}
