using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Galmevo.CommonDesign
    {
    /// <summary>
    /// Hotspot data handling the movement of a point in an axis direction
    /// </summary>
    public class BaseHotspot
        {
        /// <summary>
        /// Get or sets the limits
        /// </summary>
        public Rectangle Limits { get; set; }

        /// <summary>
        /// Gets or sets the movement direction
        /// </summary>
        public HotSpotMovementDir Direction { get; set; }

        /// <summary>
        /// Gets or sets the target structured hole/point/array associated with this hotspot item.
        /// </summary>
        public Object Target { get; set; }

        /// <summary>
        /// Gets or sets the information data associated with this hotspot item.
        /// </summary>
        public String Info { get; set; }

        /// <summary>
        /// Identifies the z-order of this hotspot.
        /// </summary>
        public int Rank { get; set; }

        /// <summary>
        /// Gets the cursor based on the hotspot movement direction
        /// </summary>
        /// <param name="editor">the editor, to access the current cursors</param>
        /// <returns>relevant cursor</returns>
        public virtual Cursor MoveCursor( ucLoadingEditor editor )
        {
            return Cursors.Default;
        }

        public virtual void Draw( Graphics g, Point loc, double value, int margin, Font font )
            {

            }

        /// <summary>
        /// The base hotspot is never hit. Subclasses supply a hit area.
        /// </summary>
        public virtual bool HitTest( Point pt )
            {
            return false;
            }

        public bool HasInfo()
        {
            // Both null and the empty string count as no information.
            return Info != null && Info != "";
        }

        /// <summary>
        /// Info may hold several lines separated by '|'. Each one is appended as its own entry.
        /// Nothing is added when the list or Info is null.
        /// </summary>
        public virtual void AddInformation(List<String> info)
        {
            if (info == null || Info == null )
                {
                return;
                }

            string[] splits = Info.Split('|');
            foreach ( string split in splits)
                {
                info.Add(split);
                }
        }
        }

    /// <summary>
    /// Hotspot class that can drawn, but is not draggable.  Used for displaying max/min holes.
    /// </summary>
    public class HotSpot : BaseHotspot
        {
        /// <summary>
        /// Gets or sets the hotspot scren position
        /// </summary>
        public Rectangle Position { get; set; }

        /// <summary>
        /// tol is accepted, but the hit area is Position exactly as passed in.
        /// </summary>
        public HotSpot( int rank, object target, Rectangle position, Rectangle limits, HotSpotMovementDir direction, int tol, String info )
            {
            Rank = rank;
            Position = position;
            position.Inflate(new Size(tol, tol));
            Limits = limits;
            Direction = direction;
            Target = target;
            Info = info;
            }

        /// <summary>
        /// Hit testing uses Position only. Limits and Direction play no part here.
        /// </summary>
        public override bool HitTest( Point pt )
            {
            return Position.Contains(pt);
            }

        /// <summary>
        /// Vertical movement uses the editor's own move-point cursor instead of a stock one.
        /// </summary>
        public override Cursor MoveCursor( ucLoadingEditor editor )
            {
            if (Direction == HotSpotMovementDir.Horizontal)
                {
                return Cursors.VSplit;
                }

            if (Direction == HotSpotMovementDir.Vertical)
                {
                return editor._MovePtCur;
                }

            return Cursors.Help;
            }

        /// <summary>
        /// The circle keeps Position.X and Position.Width but is centred on loc.Y. The value is
        /// printed at the x given by margin with one decimal place.
        /// </summary>
        public override void Draw( Graphics g, Point loc, double value, int margin, Font font )
            {
            int w = Position.Width;
            Rectangle r = new Rectangle(Position.X, loc.Y - w / 2, w, w);
            g.DrawEllipse(Pens.Red, r);

            SizeF sz = g.MeasureString("1.1", font);
            g.DrawString(value.ToString("F1"), font, Brushes.Red, margin, loc.Y - sz.Height / 2);
            }
        }

    /// <summary>
    /// Draggable line hotspot whose hit area is the box around the segment from StartPos to EndPos,
    /// grown by tol on every side.
    /// </summary>
    public class Stretcher : BaseHotspot
        {
        private Rectangle _Position;

        /// <summary>
        /// Gets or sets the line start pont
        /// </summary>
        public Point StartPos { get; set; }

        /// <summary>
        /// Gets or sets the line end point
        /// </summary>
        public Point EndPos { get; set; }

        public Stretcher( int rank, object target, Point start, Point end, Rectangle limits, HotSpotMovementDir direction, int tol , string info = null)
            {
            Rank = rank;
            StartPos = start;
            EndPos = end;
            Limits = limits;
            Direction = direction;
            Target = target;

            // p collects the smaller X and Y of the two ends and p1 the larger ones, so the ends
            // may be given in either order.
            Point p = new Point(start.X, start.Y);
            Point p1 = new Point(start.X, start.Y);

            if (end.X < p.X)
                {
                p.X = end.X;
                }

            if (end.Y < p.Y)
                {
                p.Y = end.Y;
                }

            if (end.X > p1.X)
                {
                p1.X = end.X;
                }

            if (end.Y > p1.Y)
                {
                p1.Y = end.Y;
                }

            // Rectangle.Contains leaves out the right and bottom edges, so the +1 keeps the far
            // end point inside the hit area. For example, start (10,20), end (30,20) and tol 3
            // give X=7, Y=17, W=27, H=7, which hits x from 7 to 33 and y from 17 to 23.
            _Position = new Rectangle(p.X - tol, p.Y - tol, p1.X - p.X + 2 * tol + 1, p1.Y - p.Y + 2 * tol + 1);
            Info = info;
            }

        /// <summary>
        /// Tests against the box built in the constructor. Changing StartPos or EndPos later does
        /// not move the hit area.
        /// </summary>
        public override bool HitTest( Point pt )
            {
            return _Position.Contains(pt);
            }

        /// <summary>
        /// Horizontal movement shows the vertical-split cursor and vertical movement the
        /// horizontal-split cursor. Any other direction falls back to the Help cursor.
        /// </summary>
        public override Cursor MoveCursor( ucLoadingEditor editor )
            {
            if (Direction == HotSpotMovementDir.Horizontal)
                {
                return Cursors.VSplit;
                }

            if (Direction == HotSpotMovementDir.Vertical)
                {
                return Cursors.HSplit;
                }

            return Cursors.Help;
            }

        /// <summary>
        /// Only the X of the stored ends is used. The dotted line is drawn at the current drag
        /// height loc.Y, so it follows the drag rather than the stored positions.
        /// </summary>
        public override void Draw( Graphics g, Point loc, double value, int margin, Font font )
            {
            using ( Pen p = new Pen(Color.Red) )
                {
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                Point p1 = new Point(StartPos.X, loc.Y);
                Point p2 = new Point(EndPos.X, loc.Y);

                g.DrawLine(p, p1, p2);

                // The sample text "1.1" gives a fixed line height, so the label is centred on
                // loc.Y whatever the value is.
                SizeF sz = g.MeasureString("1.1", font);
                g.DrawString(value.ToString("F1"), font, Brushes.Red, margin, loc.Y - sz.Height / 2);
                }
            }
        }
    }
