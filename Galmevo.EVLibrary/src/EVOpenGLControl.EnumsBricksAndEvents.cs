/*
 * Gives the GL control its view and draw-flag enums, its DevExpress printing hooks and its
 * editing-interface events. Printing runs in order: Initialize stores the printing system and
 * link, then CreateArea stores the brick graphics and, for the "Detail" area alone, places one
 * image brick holding the control's screen bitmap sized to the page. The DrawBrick overloads that
 * take a type name need both stored objects, so they work only after Initialize and CreateArea
 * have run. The explicit IEditView events hand each subscription straight to the control's own
 * mouse and keyboard events.
 */
using System;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using Galmevo.WinForms;
using Galmevo.EVLibrary.Classes;

namespace Galmevo.EVLibrary
{
    public partial class EVOpenGLControl : OpenTK.GLControl, IEditView, IDataView, IScalePrintViewport, IPrintable
    {
        public static float Z_COMPRESSION = 0.01f;
       public enum ViewType
        {
            Skew = 0,   // default view
            YAxisPlus = 1,  // side view
            XAxisPlus = 2,  // end view
            YAxisMinus = 3, // side view
            XAxisMinus = 4, // end view
            Top = 5,
            Top2 = 6,
            Top3 = 7,
            Top4 = 8,
            // Names the layout view's callers use.
            Front = 9,
            Left = 10,
            Right = 11,
            // The layout view's four plan rotations.
            IS60 = Top,
            IS120 = Top2,
            IS240 = Top3,
            IS300 = Top4,
            PLAN = 12,
        }

        /// <summary>
        /// Each value is a separate bit, so flags combine with bitwise OR and are tested with AND;
        /// for example, Color | LineWidth gives 0x03.
        /// </summary>
        public enum AccelerateDrawFlags
        {
            Color = 0x01,
            LineWidth = 0x02,
            Is2DGraphics = 0x04,
            DrawMode = 0x08,
            LoadIdentity = 0x10,
            PointSize = 0x20
        }

        public static int NUM_CIRCLE_SEGMENTS = 9;    // We want an odd number. Circles are then drawn as triangles with 
        // (NumCircleSegments -1) / 2 segments in the arc      
        public static int NUM_SMOOTH_CIRCLE_SEGMENTS = 19;

        private static double DEFAULT_PRINT_SCALE = 3.125;

        /// <summary>
        /// Always keeps the brick graphics for later DrawBrick calls; only the exact,
        /// case-sensitive name "Detail" adds the screen image, sized to fill the client page.
        /// </summary>
        public void CreateArea(string areaName, BrickGraphics brickGraphics)
        {
            _BrickGraph = brickGraphics;
            if (areaName.Equals("Detail"))
            {
                SizeF size = brickGraphics.ClientPageSize;
                DrawBrick(new RectangleF(0, 0, size.Width, size.Height));
            }
        }
        public void CreateArea(string areaName, IBrickGraphics graph)
        {
            _BrickGraph = graph;
            if( areaName.Equals("Detail"))
            {
                // The cast needs graph to be a BrickGraphics; for any other implementation it
                // yields null, and reading ClientPageSize throws.
                SizeF size = (graph as BrickGraphics).ClientPageSize;
                DrawBrick(new RectangleF(0, 0, size.Width, size.Height));
            }
        }
        public void Finalize(IPrintingSystem ps, ILink link)
        { }
        public void Initialize(IPrintingSystem ps, ILink link)
        {
            _PrintingSystem = ps;
            _PrintableComponentLink = link;
        }
        /// <summary>
        /// Creates a brick of the named type through the stored printing system, places it with the
        /// stored brick graphics and returns the placed brick.
        /// </summary>
        IBrick DrawBrick(string typeName, RectangleF rect)
        {
            IBrick brick = _PrintingSystem.CreateBrick(typeName);
            return _BrickGraph.DrawBrick(brick, rect);
        }

        IBrick DrawBrick(string typeName, Object[,] properties, RectangleF rect)
        {
            IBrick brick = _PrintingSystem.CreateBrick(typeName);
            brick.SetProperties(properties);
            return _BrickGraph.DrawBrick(brick, rect);
        }

        IBrick DrawBrick(RectangleF rect)
        {
            ImageBrick ib = new ImageBrick();
            ib.Image = GetScreenBitmap();
            // Fits the bitmap inside rect while keeping the control's aspect ratio, anchored at
            // the origin. For an 800×400 control and a 600×600 rect, 800/600 > 400/600, so the
            // width limits it and the image is placed at 600 × 300.
            if (this.Width / rect.Width > this.Height / rect.Height)
            {
                return _BrickGraph.DrawBrick(ib, new RectangleF(0, 0, rect.Width, this.Height * rect.Width / this.Width));
            }
            return _BrickGraph.DrawBrick(ib, new RectangleF(0, 0, this.Width * rect.Height / this.Height, rect.Height));
        }
        /// <summary>
        /// NaN always throws. With truncation on, values at or beyond the int range, infinities
        /// included, clamp to int.MinValue or int.MaxValue; with it off, Convert.ToInt32 throws
        /// OverflowException for them. In range, it rounds half to even, so 2.5 gives 2 and 3.5
        /// gives 4.
        /// </summary>
        private int ConvertToInt32(double value, bool truncateIfNecessary = true)
        {
            if (double.IsNaN(value))
            {
                throw new System.NotFiniteNumberException(value);
            }
            if (truncateIfNecessary)
            {
                if (value <= int.MinValue)
                {
                    return int.MinValue;
                }
                if (value >= int.MaxValue)
                {
                    return int.MaxValue;
                }
            }
            return Convert.ToInt32(value);
        }
        public void SetTextPrintFont(string fontName)
        {
            // Changes only the font family and keeps the current size, so _TextPrintFont must
            // already hold a font.
            _TextPrintFont = new Font(fontName, _TextPrintFont.Size);
        }

        bool IEditView.Focus()
        {
            return base.Focus();
        }

        /// <summary>
        /// Each accessor adds the handler to the control's own event, so a handler added through
        /// IEditView can be removed either way; the nine events below work the same way.
        /// </summary>
        event MouseEventHandler IEditView.MouseDown
        {
            add { this.MouseDown += value; }
            remove { this.MouseDown -= value; }
        }

        event MouseEventHandler IEditView.MouseMove
        {
            add { this.MouseMove += value; }
            remove { this.MouseMove -= value; }
        }

        event MouseEventHandler IEditView.MouseWheel
        {
            add { this.MouseWheel += value; }
            remove { this.MouseWheel -= value; }
        }

        event EventHandler IEditView.MouseLeave
        {
            add { this.MouseLeave += value; }
            remove { this.MouseLeave -= value; }
        }

        event MouseEventHandler IEditView.MouseUp
        {
            add { this.MouseUp += value; }
            remove { this.MouseUp -= value; }
        }

        event MouseEventHandler IEditView.MouseClick
        {
            add { this.MouseClick += value; }
            remove { this.MouseClick -= value; }
        }

        event EventHandler IEditView.DoubleClick
        {
            add { this.DoubleClick += value; }
            remove { this.DoubleClick -= value; }
        }

        event KeyPressEventHandler IEditView.KeyPress
        {
            add { this.KeyPress += value; }
            remove { this.KeyPress -= value; }
        }

        event KeyEventHandler IEditView.KeyDown
        {
            add { this.KeyDown += value; }
            remove { this.KeyDown -= value; }
        }

        event KeyEventHandler IEditView.KeyUp
        {
            add { this.KeyUp += value; }
            remove { this.KeyUp -= value; }
        }
    }
}
