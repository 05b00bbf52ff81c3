// Stand-in for DevExpress.Drawing.DXGraphicsUnit (owned by dx1): the units brick graphics work in, valued as
// System.Drawing.GraphicsUnit.
namespace DevExpress.Drawing
{
    public enum DXGraphicsUnit { World, Display, Pixel, Point, Inch, Document, Millimeter }
}
