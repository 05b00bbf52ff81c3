using System.Drawing;

namespace DevExpress.XtraPrinting
{
    /// <summary>Stands in for the printing suite's unit converter: a length from one GDI+ unit to another.</summary>
    public partial class GraphicsUnitConverter
    {
        static float PerInch(GraphicsUnit unit)
        {
            switch (unit)
            {
                case GraphicsUnit.Inch: return 1f;
                case GraphicsUnit.Millimeter: return 25.4f;
                case GraphicsUnit.Point: return 72f;
                case GraphicsUnit.Document: return 300f;
                default: return 96f;
            }
        }

        public static float Convert(float value, GraphicsUnit fromUnit, GraphicsUnit toUnit)
        {
            return value * PerInch(toUnit) / PerInch(fromUnit);
        }
    }
}
