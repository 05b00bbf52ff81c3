using System;
using System.Drawing;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// A print viewport without a view: world X and Y (through an optional transform) scaled onto the page, Y
    /// upwards. Reports and printouts draw entities through it; a subclass may project through a camera instead.
    /// </summary>
    public class DefaultReportViewport : IScalePrintViewport, IDisposable
    {
        protected Font _PrintFont;
        Font _SavedFont;
        protected Rectangle _DrawRect;
        protected double _PrintScale;
        protected T3DTransform _Transform;

        public DefaultReportViewport(int width, int height, T3DTransform transform, double printScale, double textSize, bool blackAndWhite)
        {
            _DrawRect = new Rectangle(0, 0, width, height);
            _Transform = transform;
            _PrintScale = printScale;
            _PrintFont = new Font(FontFamily.GenericSansSerif, (float)textSize);
            BlackAndWhite = blackAndWhite;
            UseLayerColor = true;
        }

        /// <summary>Page units (1/100 inch) for a length in millimetres.</summary>
        public static float MMToPixel(float mm) => mm * 100f / 25.4f;

        /// <summary>Document units (1/300 inch) for a length in millimetres.</summary>
        public static float MMToDocument(float mm) => mm * 300f / 25.4f;

        public virtual Point WorldToRect(T3DVector coords, Rectangle rect)
        {
            T3DVector p = _Transform == null ? coords : _Transform.Transform(coords);
            return new Point(rect.Left + (int)Math.Round(p.X * _PrintScale), rect.Bottom - (int)Math.Round(p.Y * _PrintScale));
        }

        public Font TextPrintFont
        {
            get { return _PrintFont; }
            set { _PrintFont = value; }
        }

        public virtual void SetPrintScale(double printScale, Size paperSize)
        {
            _PrintScale = printScale;
        }

        public double UserScale => _PrintScale;
        public double PrintScale => _PrintScale;
        public double ZRotateAngle => 0;
        public bool BlackAndWhite { get; set; }
        public bool UseLayerColor { get; set; }
        public virtual double NearClip => double.MinValue;
        public virtual double FarClip => double.MaxValue;

        public virtual Color CheckPrintColor(Color color)
        {
            return BlackAndWhite ? QuateLio.Utilities.ColorToGray(color) : color;
        }

        public void SetPrintRegion(Rectangle screenRect, Rectangle marginBounds, double pageHeightmm)
        {
            _DrawRect = screenRect;
            if (screenRect.Width > 0)
                _PrintScale = (double)marginBounds.Width / screenRect.Width;
        }

        public void SaveTextPrintFont()
        {
            _SavedFont = _PrintFont;
        }

        public void RestoreTextPrintFont()
        {
            if (_SavedFont != null)
                _PrintFont = _SavedFont;
        }

        public void Dispose()
        {
            _PrintFont?.Dispose();
        }
    }

    /// <summary>
    /// A viewport that leaves points where they are (world X and Y are page units): for legends and samples drawn
    /// straight onto a page. It carries the print font and the black-and-white setting.
    /// </summary>
    public class IdentityViewport : DefaultReportViewport
    {
        public IdentityViewport() : base(1, 1, null, 1, 8, false)
        {
        }

        public override Point WorldToRect(T3DVector coords, Rectangle rect)
        {
            return new Point((int)Math.Round(coords.X), (int)Math.Round(coords.Y));
        }
    }
}
