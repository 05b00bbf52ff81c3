/*
 * Holds the settings of a reference grid for a 3D scene in an EVOpenGLControl (visibility,
 * snapping, mode, spacing and preset) and uses them to draw, print, snap, copy and serialise that
 * grid. DisplayGrid picks a renderer by mode and draws in immediate-mode OpenGL: a screen-space
 * simple grid, a labelled planar grid for axis-aligned views, a box grid around the data extents,
 * or a base plane under the data. PrintPlanar lays out the same planar grid on a System.Drawing
 * Graphics through an IScalePrintViewport. It reuses the spacing that the last on-screen planar
 * draw stored in _LastGridSpacing, so a planar display pass must run before printing for the two
 * to agree. SnapPointToGrid moves a point onto the planar grid in place, stepping by the
 * configured spacing rather than the zoom-dependent display spacing, while AssignData, Clone,
 * ReadXml and WriteXml carry the five persistent settings but not that last display spacing.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml;
using OpenTK;
using System.Drawing.Drawing2D;
using System.Drawing;
using static QuateLio.Utilities;
using QuateLio;
using OpenTK.Graphics.OpenGL;
using Calnoza.Utils.IO;
namespace Galmevo.EVLibrary
{
    #region EVGridObject

    //We can't make EVGridObject a component becuse it cannot be deserialised as a component
    //in newer versions of the the .NET Framework.
    [XSerializable()]
    public class EVGridObject : IXmlSerializable, ICloneable
    {
        #region Constants

        public static double TUN_DEFAULT_GRID_SPACING = 1;
        public static double UG_DEFAULT_GRID_SPACING = 5;
        /// <summary>
        /// Used both as the step between base-plane lines and as the gap left below the lowest data
        /// point; it is a public static field that is not readonly, so assigning it changes the
        /// base plane of every instance.
        /// </summary>
        public static double DEFAULT_BASEPLANE_SPACING = 10;

        #endregion

        #region Private fields

        /// <summary>
        /// Master switch: when false, SnapPointToGrid, DisplayGrid and Print all return at once
        /// without touching the point or the control.
        /// </summary>
        bool _ShowGrid;
        /// <summary>
        /// Spacing in internal units computed by the most recent DisplayPlanarGrid call and read
        /// back by PrintPlanar. It is runtime-only: AssignData does not copy it and the XML methods
        /// do not persist it, so a fresh or cloned object holds the default 0 until its first
        /// planar draw.
        /// </summary>
        double _LastGridSpacing;
        /// <summary>
        /// Consulted only together with _ShowGrid, so a hidden grid never snaps even when this flag
        /// is true.
        /// </summary>
        bool _SnapToGrid;

        // Grid parameters
        EVGridMode _Mode = EVGridMode.Full;
        /// <summary>
        /// Serves three roles: the smallest step the planar grid may use (in display units), the
        /// snapping step, and the step of the simple screen grid. Its default of 2.0 matches the
        /// Grid2 default below.
        /// </summary>
        double _SimpleGridSpacing = 2.0;
        /// <summary>
        /// Preset chosen through GridDimension; assigning it through the property also overwrites
        /// _SimpleGridSpacing.
        /// </summary>
        EVGridDimension _GridDimension = EVGridDimension.Grid2;

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Leaves every setting at its field initialiser: grid hidden, snapping off, Full mode,
        /// spacing 2.0, preset Grid2.
        /// </summary>
        public EVGridObject()
        {
        }

        #endregion

        #region Public properties

        public bool ShowGrid
        {
            get
            {
                return _ShowGrid;
            }
            set
            {
                _ShowGrid = value;
            }
        }

        public bool SnapToGrid
        {
            get
            {
                return _SnapToGrid;
            }
            set
            {
                _SnapToGrid = value;
            }
        }

        public EVGridMode GridMode
        {
            get
            {
                return _Mode;
            }
            set
            {
                _Mode = value;
            }
        }

        public double SimpleGridSpacing
        {
            get
            {
                return _SimpleGridSpacing;
            }
            set
            {
                // Clamps to at least 0.1, so assigning 0.05 or a negative number stores 0.1; this
                // keeps the step that the drawing and snapping loops add each pass above zero when
                // set through this property.
                _SimpleGridSpacing = Math.Max(0.1, value);
            }
        }

        public EVGridDimension GridDimension
        {
            get
            {
                return _GridDimension;
            }
            set
            {
                _GridDimension = value;
                // Choosing a preset replaces any custom spacing, so setting Grid5 leaves
                // SimpleGridSpacing at 5.0 even if 3.7 was assigned before. The preset value
                // bypasses the 0.1 clamp, which every preset already exceeds. An undefined enum
                // value makes GetGridDimension throw ArgumentException after _GridDimension has
                // already been stored.
                _SimpleGridSpacing = GetGridDimension(value);
            }
        }

        #endregion

        #region Public methods

        #region Snap to grid

        /// <summary>
        /// Possibly snap a 3D point to the grid. Only the planar grid snaps points.
        /// </summary>
        /// <param name="point">Point to snap</param>
        public void SnapPointToGrid(EVOpenGLControl glControl, T3DVector point)
        {
            // Snapping needs both flags; with either one off the caller's point is returned
            // unchanged.
            if (!_ShowGrid || !_SnapToGrid) 
                return;

            // Only Planar mode snaps. Full mode leaves points alone even in an axis-aligned view,
            // where DisplayGrid shows the planar grid for it.
            switch (_Mode)
            {
                case EVGridMode.Planar:
                    SnapToGridPlanar(glControl, point);
                    break;

                default:
                    break;
            }
        }

        #endregion

        #region Display grid

        /// <summary>
        /// Display the grid on the control
        /// </summary>
        public void DisplayGrid(EVOpenGLControl glControl)
        {
            // Perspective projection gets no grid in any mode.
            if (!_ShowGrid || glControl.Perspective)
                return;

            // Save the existing print font size
            float printFontSize = glControl.PrintFontSize;

            // Set a small print font size for the grid text
            glControl.PrintFontSize = 7.0f;

            // Planar and full grids send vertices with glControl.Origin subtracted, while the
            // simple grid switches to 2D screen pixels itself. All of them draw with whatever GL
            // state the caller has set up.
            switch (_Mode)
            {
                case EVGridMode.Simple:
                    DisplaySimpleGrid(glControl);
                    break;

                case EVGridMode.Planar:
                    DisplayPlanarGrid(glControl);
                    break;

                // Full mode shows the labelled planar grid whenever the view looks straight down
                // an axis, and draws the 3D box grid only in oblique views.
                case EVGridMode.Full:
                    if (glControl.AxisAlignment() == ViewAlignmentType.None)
                        DisplayFullGrid(glControl);
                    else
                        DisplayPlanarGrid(glControl);
                    break;

                case EVGridMode.BasePlane:
                    DisplayBasePlane(glControl);
                    break;
            }

            // Restore print font size
            glControl.PrintFontSize = printFontSize;
        }

        #endregion

        #region Printing

        /// <summary>
        /// Print the grid as part of the scene
        /// </summary>
        public void Print(Graphics gr, RectangleF rect, IScalePrintViewport viewport, EVOpenGLControl glControl)
        {
            if (!_ShowGrid || glControl.Viewport.Perspective)
                return;

            // Save the existing print font size and set a smaller size for printing the grid text
            float printFontSize = glControl.PrintFontSize;

            // The finally block restores the caller's font size even if a drawing call throws
            // partway through.
            try
            {
                // Set a small print font size for the grid text
                glControl.PrintFontSize = 7.0f;

                // Grid extents might not have been recalculated
                glControl.UpdateExtents();

                // Only planar output reaches the printout: Simple and BasePlane modes, and Full
                // mode in an oblique view, print nothing.
                switch (_Mode)
                {
                    case EVGridMode.Planar:
                        PrintPlanar(gr, rect, viewport, glControl);
                        break;

                    case EVGridMode.Full:
                        if (glControl.AxisAlignment() != ViewAlignmentType.None)
                            PrintPlanar(gr, rect, viewport, glControl);
                        break;
                }
            }
            finally
            {
                // Restore print font size
                glControl.PrintFontSize = printFontSize;
            }
        }

        /// <summary>
        /// Print the planar grid as part of the scene
        /// </summary>
        public void PrintPlanar(Graphics gr, RectangleF rect, IScalePrintViewport viewport, EVOpenGLControl glControl)
        {
            // Same axis test as the on-screen planar grid; an oblique view prints nothing.
            var alignment = glControl.AxisAlignment();
            if (alignment == ViewAlignmentType.None)
                return;

            // Coordinates here stay in world space with no Origin subtraction, and every point is
            // mapped through viewport.WorldToRect into the print rectangle.
            T3DVector worldCentre = new T3DVector(glControl.WorldCentre);
            // One decimal place while the configured spacing is below 10, none from 10 up: a label
            // value of 12 prints as "12.0" with spacing 2 and as "12" with spacing 20. The test
            // reads _SimpleGridSpacing, not the spacing actually used for the lines.
            string format = _SimpleGridSpacing < 10.0 ? "F1" : "F0";

            // Calculate size of grid
            float pixPerMetre = (float)glControl.PixelsPerMetre();
            // Side of the square grid in world units, taken from the longer side of the print
            // rectangle at the screen's scale: an 800 by 600 rectangle at 4 pixels per unit gives
            // max(200, 150) = 200, centred on the world centre.
            float gridSizeWorld = Math.Max(rect.Width / pixPerMetre, rect.Height / pixPerMetre);

            RectangleF mats; // Stores the displayed grid area

            // Factor from internal units to display units; each label shows its coordinate
            // multiplied by this value.
            double multiplier = UnitsMgr.Convert(1.0);
            // Takes the spacing from the last on-screen planar draw instead of computing it again,
            // so printed lines fall on the same values the screen showed.
            double gridSpacing = _LastGridSpacing;

            Color gridColour = Color.Gray;
            Brush fontBrush = Brushes.Gray;
            // Integer version of the print area, passed to WorldToRect for every point drawn.
            Rectangle outrect = Rectangle.Truncate(rect);

            // Define a dashed pen for the grid
            using (Pen dashed_pen = new Pen(gridColour))
            {
                // Printed grid lines are dashed, in place of the dotted line style used on screen.
                dashed_pen.DashStyle = DashStyle.Dash;

                switch (alignment)
                {
                    // Looking along X: the grid lies in the Y–Z plane at x equal to the world
                    // centre, and mats holds the Y range horizontally and the Z range vertically.
                    case ViewAlignmentType.XAxis:

                        double xloc = worldCentre.X;
                        // Rounds the origin's Y down to a multiple of the spacing so that every
                        // line sits on a whole multiple: origin Y 1003 with spacing 5 gives 1000.
                        double yloc = (Math.Floor(glControl.Origin.Y / gridSpacing) * gridSpacing);
                        double zloc = (Math.Floor(glControl.Origin.Z / gridSpacing) * gridSpacing);

                        mats = new RectangleF((float)(worldCentre.Y - gridSizeWorld / 2.0f),
                                              (float)(worldCentre.Z - gridSizeWorld / 2.0f),
                                              (float)gridSizeWorld, (float)gridSizeWorld);

                        // Drops the whole grid when the anchor line is more than 100 spacings from
                        // the near edge of the area. With spacing 5 and a distance of 600 the
                        // ratio is 120, so nothing is printed. This also caps how many passes the
                        // loops below can make.
                        if (Math.Abs(yloc - mats.Left) / gridSpacing > 100 || Math.Abs(zloc - mats.Top) / gridSpacing > 100)
                            return;

                        double l = mats.Left;
                        double r = mats.Right;
                        double t = mats.Top;
                        double b = mats.Bottom;
                        double delta = 0;
                        double metricL = yloc;
                        double metricR = yloc;
                        double metricT = zloc;
                        double metricB = zloc;

                        // Draws the line through the anchor first; the loop then adds lines in
                        // pairs at plus and minus delta.
                        DrawLine(gr, outrect, viewport, dashed_pen, xloc, yloc, t, xloc, yloc, b);
                        // Keeps stepping while either side is still inside the area, so the lines
                        // run past each edge by up to one spacing. Trace with anchor −3, left
                        // −100, right 100 and spacing 5: at delta 100 the test 97 < 100 still
                        // holds, so delta 105 draws −108 and 102, and then both tests fail.
                        while (yloc - delta > mats.Left || yloc + delta < mats.Right)
                        {
                            delta += gridSpacing;

                            metricL = yloc - delta;
                            DrawLine(gr, outrect, viewport, dashed_pen, xloc, metricL, t, xloc, metricL, b);

                            metricR = yloc + delta;
                            DrawLine(gr, outrect, viewport, dashed_pen, xloc, metricR, t, xloc, metricR, b);
                        }

                        delta = 0;
                        metricT = zloc;
                        DrawLine(gr, outrect, viewport, dashed_pen, xloc, l, zloc, xloc, r, zloc);
                        // Same stepping for the lines of constant Z, which run the full Y width
                        // from l to r.
                        while (zloc - delta > mats.Top || zloc + delta < mats.Bottom)
                        {
                            delta += gridSpacing;

                            metricT = zloc - delta;
                            DrawLine(gr, outrect, viewport, dashed_pen, xloc, l, metricT, xloc, r, metricT);

                            metricB = zloc + delta;
                            DrawLine(gr, outrect, viewport, dashed_pen, xloc, l, metricB, xloc, r, metricB);
                        }

                        Point pt;
                        // When the world origin projects strictly inside the control, every label
                        // anchor resets to 0 so the labels count out from the true origin;
                        // otherwise they stay on the snapped anchor. The test uses the control's
                        // screen size, not the print rectangle.
                        if (glControl.WorldToScreen(0.0, 0.0, 0.0, out pt))
                        {
                            if (pt.X > 0 && pt.X < glControl.Width && pt.Y > 0 && pt.Y < glControl.Height)
                            {
                                xloc = yloc = zloc = 0.0;
                            }
                        }


                        delta = 0;
                        metricL = yloc;
                        metricT = zloc;
                        // The corner label at the anchor carries the Z value. The loops that
                        // follow label Y positions along z = zloc and Z positions along y = yloc.
                        DrawString(gr, outrect, viewport, fontBrush, glControl.TextPrintFont, (zloc * multiplier).ToString(format), xloc, yloc, zloc);
                        while (yloc - delta > mats.Left || yloc + delta < mats.Right)
                        {
                            delta += gridSpacing;

                            DrawString(gr, outrect, viewport, fontBrush, glControl.TextPrintFont, ((yloc - delta) * multiplier).ToString(format), xloc, yloc - delta, zloc);
                            DrawString(gr, outrect, viewport, fontBrush, glControl.TextPrintFont, ((yloc + delta) * multiplier).ToString(format), xloc, yloc + delta, zloc);
                        }

                        delta = 0;
                        while (zloc - delta > mats.Top || zloc + delta < mats.Bottom)
                        {
                            delta += gridSpacing;

                            // Z labels are also multiplied by UnitsMgr.ZDirection before
                            // formatting; X and Y labels are not.
                            DrawString(gr, outrect, viewport, fontBrush, glControl.TextPrintFont, ((zloc - delta) * multiplier * UnitsMgr.ZDirection).ToString(format), xloc, yloc, zloc - delta);
                            DrawString(gr, outrect, viewport, fontBrush, glControl.TextPrintFont, ((zloc + delta) * multiplier * UnitsMgr.ZDirection).ToString(format), xloc, yloc, zloc + delta);
                        }
                        break;

                    // Looking along Y: the grid lies in the X–Z plane at the world centre's Y, and
                    // mats holds the X range horizontally and the Z range vertically.
                    case ViewAlignmentType.YAxis:

                        xloc = (Math.Floor(glControl.Origin.X / gridSpacing) * gridSpacing);
                        yloc = worldCentre.Y;
                        zloc = (Math.Floor(glControl.Origin.Z / gridSpacing) * gridSpacing);

                        mats = new RectangleF((float)(worldCentre.X - gridSizeWorld / 2.0f),
                                              (float)(worldCentre.Z - gridSizeWorld / 2.0f),
                                              (float)gridSizeWorld, (float)gridSizeWorld);

                        // Same 100-spacing limit, measured on X and Z.
                        if (Math.Abs(xloc - mats.Left) / gridSpacing > 100 || Math.Abs(zloc - mats.Top) / gridSpacing > 100)
                            return;

                        double left = mats.Left;
                        double right = mats.Right;
                        t = mats.Top;
                        b = mats.Bottom;
                        delta = 0;
                        double metricX = xloc;
                        double metricZ = zloc;

                        DrawLine(gr, outrect, viewport, dashed_pen, xloc, yloc, t, xloc, yloc, b);
                        while (xloc - delta > mats.Left || xloc + delta < mats.Right)
                        {
                            delta += gridSpacing;

                            metricX = xloc - delta;
                            DrawLine(gr, outrect, viewport, dashed_pen, metricX, yloc, t, metricX, yloc, b);

                            metricX = xloc + delta;
                            DrawLine(gr, outrect, viewport, dashed_pen, metricX, yloc, t, metricX, yloc, b);
                        }

                        delta = 0;
                        metricT = zloc;
                        DrawLine(gr, outrect, viewport, dashed_pen, left, yloc, zloc, right, yloc, zloc);
                        while (zloc - delta > mats.Top || zloc + delta < mats.Bottom)
                        {
                            delta += gridSpacing;

                            metricT = zloc - delta;
                            DrawLine(gr, outrect, viewport, dashed_pen, left, yloc, metricT, right, yloc, metricT);

                            metricB = zloc + delta;
                            DrawLine(gr, outrect, viewport, dashed_pen, left, yloc, metricB, right, yloc, metricB);
                        }

                        // Same rule as the X-axis case: a visible world origin moves every label
                        // anchor to 0.
                        if (glControl.WorldToScreen(0.0, 0.0, 0.0, out pt))
                        {
                            if (pt.X > 0 && pt.X < glControl.Width && pt.Y > 0 && pt.Y < glControl.Height)
                            {
                                xloc = yloc = zloc = 0.0;
                            }
                        }


                        delta = 0;
                        metricX = xloc;
                        metricT = zloc;
                        // The corner label shows the X value here, followed by labels along X and
                        // then along Z.
                        DrawString(gr, outrect, viewport, fontBrush, glControl.TextPrintFont, (xloc * multiplier).ToString(format), xloc, yloc, zloc);
                        while (xloc - delta > mats.Left || xloc + delta < mats.Right)
                        {
                            delta += gridSpacing;

                            DrawString(gr, outrect, viewport, fontBrush, glControl.TextPrintFont,
                                ((xloc - delta) * multiplier).ToString(format), xloc - delta, yloc, zloc);
                            DrawString(gr, outrect, viewport, fontBrush, glControl.TextPrintFont,
                                ((xloc + delta) * multiplier).ToString(format), xloc + delta, yloc, zloc);
                        }

                        delta = 0;
                        while (zloc - delta > mats.Top || zloc + delta < mats.Bottom)
                        {
                            delta += gridSpacing;

                            DrawString(gr, outrect, viewport, fontBrush, glControl.TextPrintFont,
                                ((zloc - delta) * multiplier * UnitsMgr.ZDirection).ToString(format), xloc, yloc, zloc - delta);
                            DrawString(gr, outrect, viewport, fontBrush, glControl.TextPrintFont,
                                ((zloc + delta) * multiplier * UnitsMgr.ZDirection).ToString(format), xloc, yloc, zloc + delta);
                        }
                        break;

                    // Looking along Z: the grid lies in the X–Y plane at the world centre's Z, and
                    // mats holds X horizontally, with Top and Bottom bounding Y.
                    case ViewAlignmentType.ZAxis:

                        xloc = (Math.Floor(glControl.Origin.X / gridSpacing) * gridSpacing);
                        yloc = (Math.Floor(glControl.Origin.Y / gridSpacing) * gridSpacing);
                        zloc = worldCentre.Z;

                        mats = new RectangleF((float)(worldCentre.X - gridSizeWorld / 2.0f),
                                              (float)(worldCentre.Y - gridSizeWorld / 2.0f),
                                              (float)gridSizeWorld, (float)gridSizeWorld);

                        if (Math.Abs(xloc - mats.Left) / gridSpacing > 100 || Math.Abs(yloc - mats.Top) / gridSpacing > 100)
                            return;

                        left = mats.Left;
                        right = mats.Right;
                        t = mats.Top;
                        b = mats.Bottom;
                        delta = 0;
                        metricX = xloc;
                        double metricY = yloc;

                        DrawLine(gr, outrect, viewport, dashed_pen, xloc, t, zloc, xloc, b, zloc);
                        while (xloc - delta > mats.Left || xloc + delta < mats.Right)
                        {
                            delta += gridSpacing;

                            metricX = xloc - delta;
                            DrawLine(gr, outrect, viewport, dashed_pen, metricX, t, zloc, metricX, b, zloc);

                            metricX = xloc + delta;
                            DrawLine(gr, outrect, viewport, dashed_pen, metricX, t, zloc, metricX, b, zloc);
                        }

                        delta = 0;
                        metricY = yloc;
                        DrawLine(gr, outrect, viewport, dashed_pen, left, yloc, zloc, right, yloc, zloc);
                        // Y takes the place of Z as the second axis, so this loop tests against
                        // mats.Top and mats.Bottom.
                        while (yloc - delta > mats.Top || yloc + delta < mats.Bottom)
                        {
                            delta += gridSpacing;

                            metricY = yloc - delta;
                            DrawLine(gr, outrect, viewport, dashed_pen, left, metricY, zloc, right, metricY, zloc);

                            metricY = yloc + delta;
                            DrawLine(gr, outrect, viewport, dashed_pen, left, metricY, zloc, right, metricY, zloc);
                        }

                        if (glControl.WorldToScreen(0.0, 0.0, 0.0, out pt))
                        {
                            if (pt.X > 0 && pt.X < glControl.Width && pt.Y > 0 && pt.Y < glControl.Height)
                            {
                                xloc = yloc = zloc = 0.0;
                            }
                        }


                        delta = 0;
                        metricX = xloc;
                        // Corner label shows X; the second loop labels Y without applying
                        // UnitsMgr.ZDirection.
                        DrawString(gr, outrect, viewport, fontBrush, glControl.TextPrintFont, (xloc * multiplier).ToString(format), xloc, yloc, zloc);
                        while (xloc - delta > mats.Left || xloc + delta < mats.Right)
                        {
                            delta += gridSpacing;

                            DrawString(gr, outrect, viewport, fontBrush, glControl.TextPrintFont,
                                ((xloc - delta) * multiplier).ToString(format), xloc - delta, yloc, zloc);
                            DrawString(gr, outrect, viewport, fontBrush, glControl.TextPrintFont,
                                ((xloc + delta) * multiplier).ToString(format), xloc + delta, yloc, zloc);
                        }

                        delta = 0;
                        metricY = yloc;
                        while (yloc - delta > mats.Top || yloc + delta < mats.Bottom)
                        {
                            delta += gridSpacing;

                            DrawString(gr, outrect, viewport, fontBrush, glControl.TextPrintFont,
                                ((yloc - delta) * multiplier).ToString(format), xloc, yloc - delta, zloc);
                            DrawString(gr, outrect, viewport, fontBrush, glControl.TextPrintFont,
                                ((yloc + delta) * multiplier).ToString(format), xloc, yloc + delta, zloc);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Projects both world endpoints into the print rectangle through the viewport and draws
        /// one straight segment between them.
        /// </summary>
        private void DrawLine(Graphics gr, Rectangle rect, IScalePrintViewport viewport, Pen pen, T3DVector p1, T3DVector p2)
        {
            gr.DrawLine(pen, viewport.WorldToRect(p1, rect), viewport.WorldToRect(p2, rect));
        }

        /// <summary>
        /// Same as the vector overload, but builds each endpoint from three coordinates so the
        /// callers can pass plain doubles.
        /// </summary>
        private void DrawLine(Graphics gr, Rectangle rect, IScalePrintViewport viewport, Pen pen, double x1, double y1, double z1, double x2, double y2, double z2)
        {
            gr.DrawLine(pen, viewport.WorldToRect(new T3DVector(x1, y1, z1), rect), viewport.WorldToRect(new T3DVector(x2, y2, z2), rect));
        }

        /// <summary>
        /// Draws the label at the projected position of the given world point.
        /// </summary>
        private void DrawString(Graphics gr, Rectangle rect, IScalePrintViewport viewport, Brush brush, DevExpress.Drawing.DXFont font, string s, double x1, double y1, double z1)
        {
            gr.DrawString(s, font, brush, viewport.WorldToRect(new T3DVector(x1, y1, z1), rect));
        }

        #endregion

        #endregion

        #region Private methods

        /// <summary>
        /// Moves, in place, the two coordinates that lie in the view plane to the nearest grid
        /// line; the coordinate along the view axis is left untouched. The grid step is
        /// _SimpleGridSpacing, not the spacing the planar display uses, so when zoomed out a point
        /// can land between drawn lines.
        /// </summary>
        private void SnapToGridPlanar(EVOpenGLControl glControl, T3DVector point)
        {
            ViewAlignmentType alignment = glControl.AxisAlignment();
            if (alignment == ViewAlignmentType.None)
                return;

            switch (alignment)
            {
                case ViewAlignmentType.XAxis:
                    // Trace for Y: origin Y 7.3 with spacing 2 gives yorigin 6, and point Y 10.9
                    // gives (10.9 − 6) / 2 = 2.45, which rounds to 2, so Y becomes 10. Math.Round
                    // sends an exact half to the even integer, so 2.5 steps rounds to 2.
                    double yorigin = (Math.Floor(glControl.Origin.Y / _SimpleGridSpacing) * _SimpleGridSpacing);
                    double zorigin = (Math.Floor(glControl.Origin.Z / _SimpleGridSpacing) * _SimpleGridSpacing);

                    point.Y = Math.Round((point.Y - yorigin) / _SimpleGridSpacing) * _SimpleGridSpacing + yorigin;
                    point.Z = Math.Round((point.Z - zorigin) / _SimpleGridSpacing) * _SimpleGridSpacing + zorigin;
                    break;

                // Looking along Y, snaps X and Z and leaves Y unchanged.
                case ViewAlignmentType.YAxis:
                    double xorigin = (Math.Floor(glControl.Origin.X / _SimpleGridSpacing) * _SimpleGridSpacing);
                    zorigin = (Math.Floor(glControl.Origin.Z / _SimpleGridSpacing) * _SimpleGridSpacing);

                    point.X = Math.Round((point.X - xorigin) / _SimpleGridSpacing) * _SimpleGridSpacing + xorigin;
                    point.Z = Math.Round((point.Z - zorigin) / _SimpleGridSpacing) * _SimpleGridSpacing + zorigin;
                    break;

                // Looking along Z, snaps X and Y and leaves Z unchanged.
                case ViewAlignmentType.ZAxis:
                    xorigin = (Math.Floor(glControl.Origin.X / _SimpleGridSpacing) * _SimpleGridSpacing);
                    yorigin = (Math.Floor(glControl.Origin.Y / _SimpleGridSpacing) * _SimpleGridSpacing);

                    point.X = Math.Round((point.X - xorigin) / _SimpleGridSpacing) * _SimpleGridSpacing + xorigin;
                    point.Y = Math.Round((point.Y - yorigin) / _SimpleGridSpacing) * _SimpleGridSpacing + yorigin;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Draws a grid fixed to screen pixels that ignores world position: lines start at pixel 0
        /// and step by the spacing converted to pixels.
        /// </summary>
        private void DisplaySimpleGrid(EVOpenGLControl glControl)
        {
            // Step in pixels: at 10 pixels per unit and spacing 2, lines fall every 20 pixels, so
            // an 800-pixel-wide control gets verticals at 0, 20, …, 780.
            double ratio = glControl.PixelsPerMetre() *_SimpleGridSpacing;

            // Switches to 2D pixel coordinates; End2DGraphics below must pair with it before any
            // 3D drawing continues.
            glControl.Prepare2DGraphics();

            GL.Color3(Color.Silver);
            GL.LineWidth(1.0f);

            // Between Begin(Lines) and End each two vertices form one segment, so each loop pass
            // emits exactly one pair.
            GL.Begin(PrimitiveType.Lines);

            // Vertical lines
            double pos = 0;
            while (pos < glControl.Width)
            {
                GL.Vertex2(pos, 0);
                GL.Vertex2(pos, glControl.Height);
                pos += ratio;
            }

            // Horizontal lines
            pos = 0;
            while (pos < glControl.Height)
            {
                GL.Vertex2(0, pos);
                GL.Vertex2(glControl.Width, pos);
                pos += ratio;
            }

            GL.End();

            glControl.End2DGraphics();
        }

        /// <summary>
        /// Draws a zoom-adaptive, labelled grid in the plane that faces the camera when the view
        /// looks straight down an axis. Lines use vertices relative to glControl.Origin, while
        /// labels are placed from an anchor chosen after the lines are drawn.
        /// </summary>
        private void DisplayPlanarGrid(EVOpenGLControl glControl)
        {
            var alignment = glControl.AxisAlignment();
            if (alignment == ViewAlignmentType.None)
                return;

            T3DVector worldCentre = new T3DVector(glControl.WorldCentre);
            string format = _SimpleGridSpacing < 10.0 ? "F1" : "F0";

            // Calculate size of grid
            float pixPerMetre = (float)glControl.PixelsPerMetre();
            // Grid side in world units from the control's pixel size, so the grid always covers
            // the whole view.
            float gridSizeWorld = Math.Max(glControl.Width / pixPerMetre, glControl.Height / pixPerMetre);

            RectangleF mats; // Stores the displayed grid area

            float multiplier = (float)UnitsMgr.Convert(1.0);
            // Display-unit spacing is the larger of the configured spacing and the round number at
            // or above one fiftieth of the view, then converted back to internal units. A view 200
            // units across with factor 1 gives 200 / 50 = 4, NiceNum gives 5, and max(2, 5) = 5.
            // Zooming to 60 units gives 1.2, then 2, and the configured 2 still applies.
            double gridSpacing = Math.Max(_SimpleGridSpacing, NiceNum((gridSizeWorld * multiplier) / 50.0f, false)) / multiplier;
            // Stored here so that PrintPlanar later prints the same spacing.
            _LastGridSpacing = gridSpacing;
            Color gridColour = glControl.GetColor(Color.Gray);

            GL.Color3(gridColour);
            GL.LineWidth(1.0f);
            // Dotted style stays on until the reset to solid at the end of this method.
            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Dotted);

            switch (alignment)
            {
                case ViewAlignmentType.XAxis:

                    // Vertices here are relative to glControl.Origin. For the snapped axes the
                    // anchor is the rounded multiple minus the origin: origin Y 1003 with spacing
                    // 5 gives 1000 − 1003 = −3.
                    double xloc = worldCentre.X - glControl.Origin.X;
                    double yloc = (Math.Floor(glControl.Origin.Y / gridSpacing) * gridSpacing) - glControl.Origin.Y;
                    double zloc = (Math.Floor(glControl.Origin.Z / gridSpacing) * gridSpacing) - glControl.Origin.Z;

                    // The visible area is made origin-relative as well, so the loop bounds compare
                    // like with like.
                    mats = new RectangleF((float)(worldCentre.Y - glControl.Origin.Y - gridSizeWorld / 2.0f),
                                          (float)(worldCentre.Z - glControl.Origin.Z - gridSizeWorld / 2.0f),
                                          (float)gridSizeWorld, (float)gridSizeWorld);

                    // Same 100-spacing limit used when printing.
                    if (Math.Abs(yloc - mats.Left) / gridSpacing > 100 || Math.Abs(zloc - mats.Top) / gridSpacing > 100)
                        return;

                    double l = mats.Left;
                    double r = mats.Right;
                    double t = mats.Top;
                    double b = mats.Bottom;
                    double delta = 0;
                    double metricL = yloc;
                    double metricR = yloc;
                    double metricT = zloc;
                    double metricB = zloc;


                    GL.Begin(PrimitiveType.Lines);
                    GL.Vertex3(xloc, yloc, t);
                    GL.Vertex3(xloc, yloc, b);
                    while (yloc - delta > mats.Left || yloc + delta < mats.Right)
                    {
                        delta += gridSpacing;

                        metricL = yloc - delta;
                        GL.Vertex3(xloc, metricL, t);
                        GL.Vertex3(xloc, metricL, b);

                        metricR = yloc + delta;
                        GL.Vertex3(xloc, metricR, t);
                        GL.Vertex3(xloc, metricR, b);
                    }

                    delta = 0;
                    metricT = zloc;
                    GL.Vertex3(xloc, l, zloc);
                    GL.Vertex3(xloc, r, zloc);
                    while (zloc - delta > mats.Top || zloc + delta < mats.Bottom)
                    {
                        delta += gridSpacing;

                        metricT = zloc - delta;
                        GL.Vertex3(xloc, l, metricT);
                        GL.Vertex3(xloc, r, metricT);

                        metricB = zloc + delta;
                        GL.Vertex3(xloc, l, metricB);
                        GL.Vertex3(xloc, r, metricB);
                    }

                    GL.End();

                    Point pt;
                    // Chooses where the labels go. A visible world origin moves the anchors to 0;
                    // otherwise the origin is added back to return to world coordinates, and mats
                    // is shifted by the same amount so the label loops stop at the same edges.
                    if (glControl.WorldToScreen(0.0, 0.0, 0.0, out pt) &&
                        pt.X > 0 && pt.X < glControl.Width && pt.Y > 0 && pt.Y < glControl.Height)
                    {
                        xloc = yloc = zloc = 0.0;
                    }
                    else
                    {
                        xloc += glControl.Origin.X;
                        yloc += glControl.Origin.Y;
                        zloc += glControl.Origin.Z;
                        mats.Offset((float)glControl.Origin.Y, (float)glControl.Origin.Z);
                    }


                    delta = 0;
                    metricL = yloc;
                    metricT = zloc;
                    // Corner label carries the Z value, then Y labels run along z = zloc and Z
                    // labels along y = yloc; Z labels are also multiplied by UnitsMgr.ZDirection.
                    glControl.DrawString((zloc * multiplier).ToString(format), xloc, yloc, zloc, gridColour);
                    while (yloc - delta > mats.Left || yloc + delta < mats.Right)
                    {
                        delta += gridSpacing;
                       
                        glControl.DrawString(((yloc - delta) * multiplier).ToString(format), xloc, yloc - delta, zloc, gridColour);
                        glControl.DrawString(((yloc + delta) * multiplier).ToString(format), xloc, yloc + delta, zloc, gridColour);
                    }

                    delta = 0;
                    while (zloc - delta > mats.Top || zloc + delta < mats.Bottom)
                    {
                        delta += gridSpacing;

                        glControl.DrawString(((zloc - delta) * multiplier * UnitsMgr.ZDirection).ToString(format), xloc, yloc, zloc - delta, gridColour);
                        glControl.DrawString(((zloc + delta) * multiplier * UnitsMgr.ZDirection).ToString(format), xloc, yloc, zloc + delta, gridColour);
                    }
                    break;

                case ViewAlignmentType.YAxis:

                    // Looking along Y: X and Z are snapped and the plane passes through the world
                    // centre's Y, all relative to the origin.
                    xloc = (Math.Floor(glControl.Origin.X / gridSpacing) * gridSpacing) - glControl.Origin.X;
                    yloc = worldCentre.Y - glControl.Origin.Y;
                    zloc = (Math.Floor(glControl.Origin.Z / gridSpacing) * gridSpacing) - glControl.Origin.Z;

                    mats = new RectangleF((float)(worldCentre.X - glControl.Origin.X - gridSizeWorld / 2.0f),
                                          (float)(worldCentre.Z - glControl.Origin.Z - gridSizeWorld / 2.0f),
                                          (float)gridSizeWorld, (float)gridSizeWorld);

                    if (Math.Abs(xloc - mats.Left) / gridSpacing > 100 || Math.Abs(zloc - mats.Top) / gridSpacing > 100)
                        return;

                    double left = mats.Left;
                    double right = mats.Right;
                    t = mats.Top;
                    b = mats.Bottom;
                    delta = 0;
                    double metricX = xloc;


                    GL.Begin(PrimitiveType.Lines);
                    GL.Vertex3(xloc, yloc, t);
                    GL.Vertex3(xloc, yloc, b);
                    while (xloc - delta > mats.Left || xloc + delta < mats.Right)
                    {
                        delta += gridSpacing;

                        metricX = xloc - delta;
                        GL.Vertex3(metricX, yloc, t);
                        GL.Vertex3(metricX, yloc, b);

                        metricX = xloc + delta;
                        GL.Vertex3(metricX, yloc, t);
                        GL.Vertex3(metricX, yloc, b);
                    }

                    delta = 0;
                    metricT = zloc;
                    GL.Vertex3(left, yloc, zloc);
                    GL.Vertex3(right, yloc, zloc);
                    while (zloc - delta > mats.Top || zloc + delta < mats.Bottom)
                    {
                        delta += gridSpacing;

                        metricT = zloc - delta;
                        GL.Vertex3(left, yloc, metricT);
                        GL.Vertex3(right, yloc, metricT);

                        metricB = zloc + delta;
                        GL.Vertex3(left, yloc, metricB);
                        GL.Vertex3(right, yloc, metricB);
                    }

                    GL.End();

                    if (glControl.WorldToScreen(0.0, 0.0, 0.0, out pt) &&
                        pt.X > 0 && pt.X < glControl.Width && pt.Y > 0 && pt.Y < glControl.Height)
                    {
                        xloc = yloc = zloc = 0.0;
                    }
                    else
                    {
                        xloc += glControl.Origin.X;
                        yloc += glControl.Origin.Y;
                        zloc += glControl.Origin.Z;
                        // Shifts the X and Z bounds back to world coordinates to match the labels.
                        mats.Offset((float)glControl.Origin.X, (float)glControl.Origin.Z);
                    }


                    delta = 0;
                    metricX = xloc;
                    metricT = zloc;
                    glControl.DrawString((xloc * multiplier).ToString(format), xloc, yloc, zloc, gridColour);

                    while (xloc - delta > mats.Left || xloc + delta < mats.Right)
                    {
                        delta += gridSpacing;

                        glControl.DrawString(((xloc - delta) * multiplier).ToString(format), xloc - delta, yloc, zloc, gridColour);
                        glControl.DrawString(((xloc + delta) * multiplier).ToString(format), xloc + delta, yloc, zloc, gridColour);
                    }

                    delta = 0;
                    while (zloc - delta > mats.Top || zloc + delta < mats.Bottom)
                    {
                        delta += gridSpacing;

                        glControl.DrawString(((zloc - delta) * multiplier * UnitsMgr.ZDirection).ToString(format), xloc, yloc, zloc - delta, gridColour);
                        glControl.DrawString(((zloc + delta) * multiplier * UnitsMgr.ZDirection).ToString(format), xloc, yloc, zloc + delta, gridColour);
                    }
                    break;

                case ViewAlignmentType.ZAxis:

                    // Looking along Z: X and Y are snapped and the plane passes through the world
                    // centre's Z.
                    xloc = (Math.Floor(glControl.Origin.X / gridSpacing) * gridSpacing) - glControl.Origin.X;
                    yloc = (Math.Floor(glControl.Origin.Y / gridSpacing) * gridSpacing) - glControl.Origin.Y;
                    zloc = worldCentre.Z - glControl.Origin.Z;

                    mats = new RectangleF((float)(worldCentre.X - glControl.Origin.X - gridSizeWorld / 2.0f),
                                          (float)(worldCentre.Y - glControl.Origin.Y - gridSizeWorld / 2.0f),
                                          (float)gridSizeWorld, (float)gridSizeWorld);

                    if (Math.Abs(xloc - mats.Left) / gridSpacing > 100 || Math.Abs(yloc - mats.Top) / gridSpacing > 100)
                        return;

                    left = mats.Left;
                    right = mats.Right;
                    t = mats.Top;
                    b = mats.Bottom;
                    delta = 0;
                    metricX = xloc;
                    double metricY = yloc;


                    GL.Begin(PrimitiveType.Lines);
                    GL.Vertex3(xloc, t, zloc);
                    GL.Vertex3(xloc, b, zloc);
                    while (xloc - delta > mats.Left || xloc + delta < mats.Right)
                    {
                        delta += gridSpacing;

                        metricX = xloc - delta;
                        GL.Vertex3(metricX, t, zloc);
                        GL.Vertex3(metricX, b, zloc);

                        metricX = xloc + delta;
                        GL.Vertex3(metricX, t, zloc);
                        GL.Vertex3(metricX, b, zloc);
                    }

                    delta = 0;
                    metricY = yloc;
                    GL.Vertex3(left, yloc, zloc);
                    GL.Vertex3(right, yloc, zloc);
                    while (yloc - delta > mats.Top || yloc + delta < mats.Bottom)
                    {
                        delta += gridSpacing;

                        metricY = yloc - delta;
                        GL.Vertex3(left, metricY, zloc);
                        GL.Vertex3(right, metricY, zloc);

                        metricY = yloc + delta;
                        GL.Vertex3(left, metricY, zloc);
                        GL.Vertex3(right, metricY, zloc);
                    }

                    GL.End();

                    if (glControl.WorldToScreen(0.0, 0.0, 0.0, out pt) &&
                        pt.X > 0 && pt.X < glControl.Width && pt.Y > 0 && pt.Y < glControl.Height)
                    {
                        xloc = yloc = zloc = 0.0;
                    }
                    else
                    {
                        xloc += glControl.Origin.X;
                        yloc += glControl.Origin.Y;
                        zloc += glControl.Origin.Z;
                        // Shifts the X and Y bounds back to world coordinates to match the labels.
                        mats.Offset((float)glControl.Origin.X, (float)glControl.Origin.Y);
                    }

                    delta = 0;
                    metricX = xloc;
                    glControl.DrawString((xloc * multiplier).ToString(format), xloc, yloc, zloc, gridColour);
                    while (xloc - delta > mats.Left || xloc + delta < mats.Right)
                    {
                        delta += gridSpacing;

                        glControl.DrawString(((xloc - delta) * multiplier).ToString(format), xloc - delta, yloc, zloc, gridColour);
                        glControl.DrawString(((xloc + delta) * multiplier).ToString(format), xloc + delta, yloc, zloc, gridColour);
                    }

                    delta = 0;
                    metricY = yloc;
                    while (yloc - delta > mats.Top || yloc + delta < mats.Bottom)
                    {
                        delta += gridSpacing;

                        glControl.DrawString(((yloc - delta) * multiplier).ToString(format), xloc, yloc - delta, zloc, gridColour);
                        glControl.DrawString(((yloc + delta) * multiplier).ToString(format), xloc, yloc + delta, zloc, gridColour);
                    }
                    break;
            }
            // Returns the line style to solid for later drawing.
            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Solid);
        }

        /// <summary>
        /// Draws a wire grid on all six faces of a box around the data extents, stepping by the
        /// value Utilities.ScaleData derives from the longest side, and labels one edge per axis
        /// unless that axis points along the view.
        /// </summary>
        private void DisplayFullGrid(EVOpenGLControl glControl)
        {
            // Extents must be current before the box is measured.
            glControl.UpdateExtents();

            double minimumZoomSize = glControl.MinimumZoomSize;
            double width, depth, height;
            T3DVector minPt, maxPt;

            // Missing or tiny data falls back to a cube minimumZoomSize wide, centred on the
            // extents' centre.
            if (!glControl.DataExtents.Valid || glControl.DataExtents.Range() < minimumZoomSize)
            {
                width = minimumZoomSize;
                depth = minimumZoomSize;
                height = minimumZoomSize;
                minPt = glControl.DataExtents.Centre().Add(-minimumZoomSize / 2.0, -minimumZoomSize / 2.0, -minimumZoomSize / 2.0);
                maxPt = glControl.DataExtents.Centre().Add(minimumZoomSize / 2.0, minimumZoomSize / 2.0, minimumZoomSize / 2.0);
            }
            else
            {
                // Each side is at least minimumZoomSize; these sizes are used only to choose the
                // longest axis below.
                width = Math.Max(glControl.DataExtents.MaxX - glControl.DataExtents.MinX, minimumZoomSize);
                depth = Math.Max(glControl.DataExtents.MaxY - glControl.DataExtents.MinY, minimumZoomSize);
                height = Math.Max(glControl.DataExtents.MaxZ - glControl.DataExtents.MinZ, minimumZoomSize);
                minPt = glControl.DataExtents.MinPt;
                maxPt = glControl.DataExtents.MaxPt;
            }

            int decimalPlaces, spacing;
            double low, high;

            // Calculate stats
            double xstart1 = UnitsMgr.Convert(minPt.X);
            double ystart1 = UnitsMgr.Convert(minPt.Y);
            double zstart1 = UnitsMgr.Convert(minPt.Z);

            double xend1 = UnitsMgr.Convert(maxPt.X);
            double yend1 = UnitsMgr.Convert(maxPt.Y);
            double zend1 = UnitsMgr.Convert(maxPt.Z);

            // Bounds are in display units here, so the steps land on round display values.
            // ScaleData runs on the longest side's bounds with 50 as its count argument, and only
            // its high output is used afterwards, as the step.
            if ((width >= depth) && (width >= height))
                Utilities.ScaleData(xstart1, xend1, 50, out low, out high, out decimalPlaces, out spacing);
            else if ((depth >= width) && (depth >= height))
                Utilities.ScaleData(ystart1, yend1, 50, out low, out high, out decimalPlaces, out spacing);
            else
                Utilities.ScaleData(zstart1, zend1, 50, out low, out high, out decimalPlaces, out spacing);

            // Each start rounds down to a multiple of the step after backing off 1 display unit,
            // so a bound lying exactly on a multiple gains one step of margin: a minimum of 23
            // with step 10 gives 20, and a minimum of 20 gives 10. The result is converted back to
            // internal units and made origin-relative.
            double xstart = UnitsMgr.ConvertExternal(Math.Round(Math.Floor((xstart1 - 1) / high) * high)) - glControl.Origin.X;
            double ystart = UnitsMgr.ConvertExternal(Math.Round(Math.Floor((ystart1 - 1) / high) * high)) - glControl.Origin.Y;
            double zstart = UnitsMgr.ConvertExternal(Math.Round(Math.Floor((zstart1 - 1) / high) * high)) - glControl.Origin.Z;

            // Each end mirrors this upward: a maximum of 87 gives 90, and a maximum of exactly 90
            // gives 100.
            double xend = UnitsMgr.ConvertExternal(Math.Round(Math.Ceiling((xend1 + 1) / high) * high)) - glControl.Origin.X;
            double yend = UnitsMgr.ConvertExternal(Math.Round(Math.Ceiling((yend1 + 1) / high) * high)) - glControl.Origin.Y;
            double zend = UnitsMgr.ConvertExternal(Math.Round(Math.Ceiling((zend1 + 1) / high) * high)) - glControl.Origin.Z;

            GL.Color3(Color.Silver);
            GL.LineWidth(1.0f);

            GL.Begin(PrimitiveType.Lines);

            // An axis parallel to the view direction, within 0.001, gets no labels, since they
            // would all project onto one spot.
            bool calcX = glControl.IsParallel(Vector3.UnitX, glControl.Viewport.EyeLine, 0.001);
            bool calcY = glControl.IsParallel(Vector3.UnitY, glControl.Viewport.EyeLine, 0.001);
            bool calcZ = glControl.IsParallel(Vector3.UnitZ, glControl.Viewport.EyeLine, 0.001);

            // The step is converted to internal units only now, after the bounds were computed in
            // display units; the loops below step in internal units.
            high = UnitsMgr.ConvertExternal(high);

            // Comparing with end + 1 lets the line at the end bound survive drift from repeated
            // addition. This pair of loops covers the two faces at x = xstart and x = xend.
            for (double y = ystart; y < (yend + 1); y += high)
            {
                for (double z = zstart; z < (zend + 1); z += high)
                {
                    GL.Vertex3(xstart, y, zstart);
                    GL.Vertex3(xstart, y, zend);

                    GL.Vertex3(xstart, ystart, z);
                    GL.Vertex3(xstart, yend, z);

                    GL.Vertex3(xend, y, zstart);
                    GL.Vertex3(xend, y, zend);

                    GL.Vertex3(xend, ystart, z);
                    GL.Vertex3(xend, yend, z);
                }
            }

            // Covers the faces at y = ystart and y = yend.
            for (double x = xstart; x < (xend + 1); x += high)
            {
                for (double z = zstart; z < (zend + 1); z += high)
                {
                    GL.Vertex3(x, ystart, zstart);
                    GL.Vertex3(x, ystart, zend);

                    GL.Vertex3(xstart, ystart, z);
                    GL.Vertex3(xend, ystart, z);

                    GL.Vertex3(x, yend, zstart);
                    GL.Vertex3(x, yend, zend);

                    GL.Vertex3(xstart, yend, z);
                    GL.Vertex3(xend, yend, z);
                }
            }

            // Covers the faces at z = zstart and z = zend.
            for (double x = xstart; x < (xend + 1); x += high)
            {
                for (double y = ystart; y < (yend + 1); y += high)
                {
                    GL.Vertex3(x, ystart, zstart);
                    GL.Vertex3(x, yend, zstart);

                    GL.Vertex3(xstart, y, zstart);
                    GL.Vertex3(xend, y, zstart);

                    GL.Vertex3(x, ystart, zend);
                    GL.Vertex3(x, yend, zend);

                    GL.Vertex3(xstart, y, zend);
                    GL.Vertex3(xend, y, zend);
                }
            }

            GL.End();

            // Decimal places depend on the step in internal units: below 10 shows one decimal,
            // otherwise none.
            string format = high < 10 ? "F1" : "F0";
            // X labels run along the edge at ystart, zstart. The origin is added back so positions
            // and values are world coordinates, and values are shown in display units.
            if (!calcX)
            {
                for (double x = xstart; x < (xend + 1); x += high)
                    glControl.DrawString(UnitsMgr.Convert(x + glControl.Origin.X).ToString(format),
                        x + glControl.Origin.X, ystart + glControl.Origin.Y, zstart + glControl.Origin.Z, Color.Black);

            }

            if (!calcY)
            {
                // Y labels run along the edge at x = xend, z = zstart.
                for (double y = ystart; y < (yend + 1); y += high)
                    glControl.DrawString(UnitsMgr.Convert(y + glControl.Origin.Y).ToString(format),
                        xend + glControl.Origin.X, y + glControl.Origin.Y, zstart + glControl.Origin.Z, Color.Black);
            }

            if (!calcZ)
            {
                // Z labels run along the edge at xstart, ystart, with values multiplied by
                // UnitsMgr.ZDirection.
                for (double z = zstart; z < (zend + 1); z += high)
                    glControl.DrawString(UnitsMgr.Convert((z + glControl.Origin.Z) * UnitsMgr.ZDirection).ToString(format),
                        xstart + glControl.Origin.X, ystart + glControl.Origin.Y, z + glControl.Origin.Z, Color.Black);
            }
        }

        /// <summary>
        /// Draws a square mesh one spacing below the data, with a fixed step that ignores zoom and
        /// SimpleGridSpacing, using origin-relative vertices.
        /// </summary>
        public void DisplayBasePlane(EVOpenGLControl glControl)
        {
            glControl.UpdateExtents();

            // The plane's height follows the lowest data Z and is not rounded to a multiple of the
            // spacing.
            double bpZ = glControl.DataExtents.MinZ - DEFAULT_BASEPLANE_SPACING - glControl.Origin.Z;

            // X and Y bounds snap outward to multiples of the spacing: MinX 23 becomes 20 and MaxX
            // 87 becomes 90. The <= tests then draw lines at 20, 30, …, 90, eight in all.
            double bpMinX = Math.Floor(glControl.DataExtents.MinX / DEFAULT_BASEPLANE_SPACING) * DEFAULT_BASEPLANE_SPACING - glControl.Origin.X;
            double bpMaxX = Math.Ceiling(glControl.DataExtents.MaxX / DEFAULT_BASEPLANE_SPACING) * DEFAULT_BASEPLANE_SPACING - glControl.Origin.X;
            double bpMinY = Math.Floor(glControl.DataExtents.MinY / DEFAULT_BASEPLANE_SPACING) * DEFAULT_BASEPLANE_SPACING - glControl.Origin.Y;
            double bpMaxY = Math.Ceiling(glControl.DataExtents.MaxY / DEFAULT_BASEPLANE_SPACING) * DEFAULT_BASEPLANE_SPACING - glControl.Origin.Y;

            GL.Color3(Color.Silver);
            GL.LineWidth(1.0f);

            GL.Begin(PrimitiveType.Lines);

            for (double x = bpMinX; x <= bpMaxX; x += DEFAULT_BASEPLANE_SPACING)
            {
                GL.Vertex3(x, bpMinY, bpZ);
                GL.Vertex3(x, bpMaxY, bpZ);
            }

            for (double y = bpMinY; y <= bpMaxY; y += DEFAULT_BASEPLANE_SPACING)
            {
                GL.Vertex3(bpMinX, y, bpZ);
                GL.Vertex3(bpMaxX, y, bpZ);
            }

            GL.End();
        }

        #endregion

        #region ICloneable methods

        /// <summary>
        /// Copies the five persistent settings straight into the fields, bypassing the property
        /// setters. The spacing is therefore not clamped and not recomputed from the preset, so a
        /// custom spacing stored alongside a preset survives the copy. _LastGridSpacing is not
        /// copied.
        /// </summary>
        public void AssignData (Object anObj, UndoManager.AssignDataType assignType)
        {
            EVGridObject anEVGridObject = anObj as EVGridObject;
            // Null or any other type fails this cast and throws ArgumentException before any field
            // changes.
            if (anEVGridObject == null)
                throw new ArgumentException ("Attempted AssignData from non EVGridObject object");

            _ShowGrid  = anEVGridObject._ShowGrid;
            _Mode = anEVGridObject._Mode;
            _SimpleGridSpacing = anEVGridObject._SimpleGridSpacing;
            _SnapToGrid = anEVGridObject._SnapToGrid;
            _GridDimension = anEVGridObject._GridDimension;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Spacing for the preset currently stored in _GridDimension.
        /// </summary>
        private double GetGridDimension()
        {
            return GetGridDimension(_GridDimension);
        }

        /// <summary>
        /// Maps each preset to its spacing, from Grid1 giving 1.0 up to Grid50 giving 50.0; any
        /// other value throws ArgumentException.
        /// </summary>
        private static double GetGridDimension(EVGridDimension gridDimension)
        {
            switch (gridDimension)
            {
                case EVGridDimension.Grid1:
                    return 1.0;
                case EVGridDimension.Grid2:
                    return 2.0;
                case EVGridDimension.Grid5:
                    return 5.0;
                case EVGridDimension.Grid10:
                    return 10.0;
                case EVGridDimension.Grid20:
                    return 20.0;
                case EVGridDimension.Grid50:
                    return 50.0;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // Starts from constructor defaults and then copies the settings, so the clone's
            // _LastGridSpacing stays 0 until it draws a planar grid.
            EVGridObject clone = new EVGridObject();
            clone.AssignData(this, UndoManager.AssignDataType.DataOnly);
            return clone;
        }

        // Required for IXmlSerializable
        public XmlSchema GetSchema()
        {
            // Returning null is the usual IXmlSerializable answer when no schema is supplied.
            return null;
        }

        /// <summary>
        /// Reads the attributes and members of this instance
        /// from its XML representation.
        /// </summary>
        /// <param name="reader">XmlReader containing the XML representation
        /// of this instance</param>
        public void ReadXml(XmlReader reader)
        {
            // Expects the reader to be an XmlExtendedReader and reads values by name, in the same
            // order WriteXml writes them.
            XmlExtendedReader xReader = reader as XmlExtendedReader;

            // Boolean and double reads fall back to the current field value; the two enum reads
            // pass no fallback.
            _ShowGrid = xReader.ReadBool("ShowGrid", _ShowGrid);
            _Mode = (EVGridMode)xReader.ReadEnum("Mode", typeof(EVGridMode));
            _SimpleGridSpacing = xReader.ReadDouble("SimpleGridSpacing", _SimpleGridSpacing);
            _SnapToGrid = xReader.ReadBool("SnapToGrid", _SnapToGrid);
            // Because fields are set directly, a loaded GridDimension does not overwrite the
            // loaded SimpleGridSpacing, and that spacing is not clamped to 0.1.
            _GridDimension = (EVGridDimension)xReader.ReadEnum("GridDimension", typeof(EVGridDimension));
        }

        /// <summary>
        /// Writes the attributes and members of this instance to an Xml representation
        /// </summary>
        /// <param name="writer">XmlWriter to recieve the Xml representation of this instance</param>
        public void WriteXml(XmlWriter writer)
        {
            // Writes the same five names ReadXml looks for; _LastGridSpacing is never written.
            XmlExtendedWriter xWriter = writer as XmlExtendedWriter;

            xWriter.WriteValue("ShowGrid", _ShowGrid);
            xWriter.WriteValue("Mode", _Mode);
            xWriter.WriteValue("SimpleGridSpacing", _SimpleGridSpacing);
            xWriter.WriteValue("SnapToGrid", _SnapToGrid);
            xWriter.WriteValue("GridDimension", _GridDimension);
        }

        #endregion

        /// <summary>
        /// A round number (1, 2 or 5 times a power of ten) near range: the nearest when round,
        /// otherwise the next one up.
        /// </summary>
        static double NiceNum(double range, bool round)
        {
            // Zero or negative input gives 0; in DisplayPlanarGrid the max with _SimpleGridSpacing
            // then decides the spacing.
            if (range <= 0)
                return 0;
            // Splits the range into a power of ten and a fraction from 1 up to below 10: 0.37
            // gives exponent −1 and fraction 3.7.
            double exponent = Math.Floor(Math.Log10(range));
            double fraction = range / Math.Pow(10, exponent);
            double nice;
            // With round the nearest of 1, 2, 5 or 10 is picked, otherwise the smallest one not
            // below the fraction. For 23 (fraction 2.3) that gives 20 when rounding and 50 when
            // not, while 0.37 gives 0.5 either way.
            if (round)
                nice = fraction < 1.5 ? 1 : fraction < 3 ? 2 : fraction < 7 ? 5 : 10;
            else
                nice = fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10;
            // Scales the chosen value back by the power of ten: 5 × 10^−1 = 0.5.
            return nice * Math.Pow(10, exponent);
        }
    }
    #endregion
}
