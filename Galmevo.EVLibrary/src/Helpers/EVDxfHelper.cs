using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using QuateLio;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// DXF writing helpers: group code/value pairs, layer names DXF accepts, the nearest DXF
    /// colour index, and the entity writer; and the layer settings read back from a DXF file.
    /// </summary>
    public static class EVDxfHelper
    {
        /// <summary>Colours given in turn to layers an import creates without a colour of their own.</summary>
        public static readonly Color[] LAYER_COLORS =
        {
            Color.Red, Color.Green, Color.Blue, Color.Magenta, Color.DarkCyan, Color.Orange,
            Color.Purple, Color.Brown, Color.DarkOliveGreen, Color.Navy, Color.Maroon, Color.Teal
        };

        /// <summary>A layer's line style and colour as a DXF file's layer table gives them.</summary>
        public class DXFLayerDef
        {
            public BaseLayer.LayerLineStyle LineStyle { get; }
            public Color Color { get; }

            public DXFLayerDef(BaseLayer.LayerLineStyle lineStyle, Color color)
            {
                LineStyle = lineStyle;
                Color = color;
            }
        }

        /// <summary>Readies the colour table before a read or write.</summary>
        public static void Initialise() => GetBestColor(Color.Black);

        /// <summary>The DXF colour index (1-255) nearest to the colour; black and white give 7.</summary>
        public static int GetBestColor(Color color) => new netDxf.AciColor(color).Index;

        /// <summary>Spaces, which DXF layer names may not hold, as underscores.</summary>
        public static string EncodeSpaces(string name) => name.Replace(' ', '_');

        public static string DecodeSpaces(string name) => name.Replace('_', ' ');

        /// <summary>The name with spaces encoded and characters DXF forbids in names replaced by '-'.</summary>
        public static string ValidDxfLayerName(string name)
        {
            var sb = new StringBuilder(EncodeSpaces((name ?? "").Trim()));
            for (int i = 0; i < sb.Length; i++)
                if ("<>/\\\":;?*|=,'`".IndexOf(sb[i]) >= 0)
                    sb[i] = '-';
            return sb.Length > 0 ? sb.ToString() : "0";
        }

        /// <summary>One group: its code, then its value (numbers in invariant form), each on its own line.</summary>
        public static void WriteGroup(StringBuilder sb, int code, object value)
        {
            sb.Append(code.ToString(CultureInfo.InvariantCulture).PadLeft(3)).Append("\r\n");
            sb.Append(value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : Convert.ToString(value)).Append("\r\n");
        }

        /// <summary>
        /// Opens an entity of the type on the entity's layer, in the colour index, at the point (groups 10, 20, 30, in
        /// the length units shown), as the program's own DXF entities are written.
        /// </summary>
        public static void WriteEntityAt(StringBuilder sb, string type, BaseEntity entity, int color, T3DVector p)
        {
            WriteGroup(sb, 0, type);
            WriteGroup(sb, 8, ValidDxfLayerName(entity.Layer?.Name));
            WriteGroup(sb, 62, color);
            WriteGroup(sb, 10, UnitsMgr.Convert(p.X, UnitType.Distance));
            WriteGroup(sb, 20, UnitsMgr.Convert(p.Y, UnitType.Distance));
            WriteGroup(sb, 30, UnitsMgr.Convert(p.Z, UnitType.Distance));
        }

        /// <summary>
        /// Writes the entity through its own DXF writer, coloured by its layer (index 256) or by
        /// the index nearest its own colour; true when it wrote anything.
        /// </summary>
        public static bool WriteDXFEntity(StringBuilder sb, BaseEntity entity, bool useLayerColors)
        {
            return entity.WriteDXF(sb, useLayerColors ? 256 : GetBestColor(entity.DrawingColor));
        }
    }
}
