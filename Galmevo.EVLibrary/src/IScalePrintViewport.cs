/*
 * Declares the viewport that a scaled print is drawn through. It maps world coordinates into a
 * target rectangle, sets the print scale and paper size, reports clip distances and colour
 * handling for black-and-white output, and holds a text font that can be saved and restored.
 */
using System.Drawing;

namespace Galmevo.EVLibrary
{
    public interface IScalePrintViewport
    {
        Point WorldToRect (T3DVector coords, Rectangle rect);

        Font TextPrintFont { get; set; }
        void SetPrintScale(double printScale, Size paperSize);

        double UserScale { get; }
        double PrintScale { get; }
        double ZRotateAngle { get; }
        bool BlackAndWhite { get; set; }
        Color CheckPrintColor(Color color);
        bool UseLayerColor { get; set; }

        double NearClip { get; }

        double FarClip { get; }
        void SetPrintRegion(Rectangle screenRect, Rectangle marginBounds, double pageHeightmm);
        void SaveTextPrintFont();
        void RestoreTextPrintFont();
    }
}
