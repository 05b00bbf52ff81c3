using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace Galmevo.CommonDesign
    {
    /// <summary>
    /// Represents a series of points to be drawn. It could be a line chart or a set of points charts.
    /// </summary>
    public class XYSeries
        {
        /// <summary>
        /// Identifies the type of data series - this effects how the series is displayed.
        /// </summary>
        public enum XYSeriesType : int
            {
            /// <summary>
            /// Draw a point as part of a continuous, or implied continuous, line.
            /// </summary>
            Line,

            /// <summary>
            /// Mark the point with a 'Plus' glyph - when the plot is zoomed in this may
            /// not be discernable as a cross.
            /// </summary>
            Cross,

            /// <summary>
            /// Mark the point with a 'X' glyph - this is stlyistically the same as the
            /// Cross marker, only rotated 45 degrees clockwise.
            /// </summary>
            X,

            /// <summary>
            /// MAtr the point with a 'square' glpyh - when zoomed in this may not be
            /// discernable as a square.
            /// </summary>
            Square
            }

        /// <summary>
        /// Gets the series type
        /// </summary>
        public XYSeriesType SeriesType { get; set; }

        /// <summary>
        /// Gets or sets the points in the series
        /// </summary>
        public List<XYPoint> Points = new List<XYPoint>();

        /// <summary>
        /// Gets the series color
        /// </summary>
        public Color SeriesColor { get; set; }

        /// <summary>
        /// Drawn as a blue vertical line at this Y value. It is scaled together with the points by
        /// YScaleData.
        /// </summary>
        public double MaxLimit;

        /// <summary>
        /// Drawn as a red vertical line. When it equals MaxLimit, neither limit line is drawn.
        /// </summary>
        public double MinLimit;

        /// <summary>
        /// Initializes a new instance of <see cref="XYSeries"/>.
        /// </summary>
        /// <param name="seriesType">the type of the series</param>
        /// <param name="color">the color of the series</param>
        /// <param name="minLimit"> the minimum limit of the series</param>
        /// <param name="maxLimit"> the maximum limit of the series</param>
        public XYSeries( XYSeriesType seriesType, Color color, double minLimit, double maxLimit )
            {
            SeriesType = seriesType;
            SeriesColor = color;
            MinLimit = minLimit;
            MaxLimit = maxLimit;
            }

        /// <summary>
        /// Scales the Y values and both limits by the same factor, so the limit lines stay aligned
        /// with the data. For example, factor 1000 turns a limit of 0.5 into 500.
        /// </summary>
        public void YScaleData( double factor)
            {
            MinLimit *= factor;
            MaxLimit *= factor;
            foreach ( XYPoint xyp in Points)
                {
                xyp.Y *= factor;
                }
            }
        /// <summary>
        /// Gets the point given index
        /// </summary>
        /// <param name="i">the index</param>
        /// <param name="rect">the rectangle drawn</param>
        /// <param name="xStart">the x range start</param>
        /// <param name="xScale">the x range to be drawn</param>
        /// <param name="yStart">the y start</param>
        /// <param name="yScale">the y scale</param>
        /// <returns>the screen point</returns>
        private Point GetPoint( int i, Rectangle rect, double xStart, double xScale, double yStart, double yScale )
            {
            // The axes are swapped: data X becomes the screen offset down from rect.Top, and data
            // Y the offset right from rect.Left. For example, X=2, xStart=0, xScale=50 puts the
            // point 100 pixels below the top.
            int x = Convert.ToInt32((Points[i].X - xStart) * xScale);
            int y = Convert.ToInt32((Points[i].Y - yStart) * yScale);
            return new Point(rect.Left + y, rect.Top + x);
            }

        /// <summary>
        /// Draws the series within a rectangle region.
        /// </summary>
        /// <param name="g">The drawing graphics object.</param>
        /// <param name="rect">The rectangle region.</param>
        /// <param name="xStart">The start x value or the point to be plotted mapped to displayed.</param>
        /// <param name="xScale">The scale factor.</param>
        /// <param name="yStart">The start value for the X (which is VERTICAL)</param>
        /// <param name="yScale">THe scale factor for the Y (VERTICAL) axis.</param>
        public void Draw(Graphics g, Rectangle rect, double xStart, double xScale, double yStart, double yScale )
            {

            // The caller's clip is saved here and restored in finally, so clipping to rect does
            // not leak into later drawing.
            Region oldClip = g.Clip;
            Pen linePen = new Pen(SeriesColor, 2);
            Pen limitPen = new Pen(Color.Red, 2);
            Pen limitPenMax = new Pen(Color.Blue, 2);

            try
                {
                g.Clip = new Region(rect);
                switch ( SeriesType )
                     {
                    case XYSeriesType.Line :
                        {
                        // Joins each point to the next in list order, so the points must already
                        // be sorted along the line. With fewer than two points nothing is drawn.
                        for (int i = 0; i < Points.Count - 1; i++)
                            {
                            g.DrawLine(linePen, GetPoint(i, rect, xStart, xScale, yStart, yScale), GetPoint(i + 1, rect, xStart, xScale, yStart, yScale));
                            }
                        }
                        break;

                    case XYSeriesType.Square:
                        {
                        for (int i = 0; i < Points.Count; i++)
                            {
                            Point location = GetPoint(i, rect, xStart, xScale, yStart, yScale);
                            // An 8-pixel square outline centred on the point, drawn as four edges.
                            g.DrawLine(linePen, location.X - 4, location.Y - 4, location.X + 4, location.Y - 4);
                            g.DrawLine(linePen, location.X + 4, location.Y - 4, location.X + 4, location.Y + 4);
                            g.DrawLine(linePen, location.X + 4, location.Y + 4, location.X - 4, location.Y + 4);
                            g.DrawLine(linePen, location.X - 4, location.Y + 4, location.X - 4, location.Y - 4);
                            }
                        }
                        break;
                    case XYSeriesType.Cross:
                        {
                        for (int i = 0; i < Points.Count; i++)
                            {
                            Point location = GetPoint(i, rect, xStart, xScale, yStart, yScale);
                            // A plus of ±4 pixels. As the enum notes say, these shapes may be hard
                            // to make out when zoomed.
                            g.DrawLine(linePen, location.X - 4, location.Y, location.X + 4, location.Y);
                            g.DrawLine(linePen, location.X, location.Y - 4, location.X, location.Y + 4);
                            }
                        }
                        break;
                    case XYSeriesType.X:
                        {
                        for (int i = 0; i < Points.Count; i++)
                            {
                            Point location = GetPoint(i, rect, xStart, xScale, yStart, yScale);
                            // The same size as the plus but along the diagonals.
                            g.DrawLine(linePen, location.X - 4, location.Y - 4, location.X + 4, location.Y + 4);
                            g.DrawLine(linePen, location.X + 4, location.Y - 4, location.X - 4, location.Y + 4);
                            }
                        }
                        break;
                    }

                //Deal with Limits
                if (MinLimit != MaxLimit)
                    {
                    // Limits are Y values, and Y runs across the screen, so each limit is a
                    // vertical line over the full height of rect, mapped like GetPoint maps Y.
                    int x = Convert.ToInt32((MaxLimit - yStart) * yScale) + rect.Left;
                    g.DrawLine(limitPenMax, x, rect.Top, x, rect.Bottom);

                    x = Convert.ToInt32((MinLimit - yStart) * yScale) + rect.Left;
                    g.DrawLine(limitPen, x, rect.Top, x, rect.Bottom);

                    }
                }
            finally
                {
                // Runs even if drawing throws, so the clip is restored and the three pens are
                // released.
                g.Clip = oldClip;
                linePen.Dispose();
                limitPen.Dispose();
                limitPenMax.Dispose();
                }
            }
        }
    }
