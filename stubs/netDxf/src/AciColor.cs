// Stand-in for netDxf's AciColor: a colour of the DXF colour index (group 62), 1 to 255, with 0 for
// ByBlock and 256 for ByLayer.
using System;
using System.Drawing;

namespace netDxf
{
    public class AciColor
    {
        internal const short ByLayerIndex = 256;

        public AciColor(short index)
        {
            Index = index;
        }

        /// <summary>The palette index nearest to the colour.</summary>
        public AciColor(Color color)
        {
            Index = Nearest(color);
        }

        public short Index { get; set; }

        public static AciColor ByLayer => new AciColor(ByLayerIndex);

        /// <summary>The palette colour; ByLayer and ByBlock have none and give white, as index 7 does.</summary>
        public Color ToColor() => Index >= 1 && Index <= 255 ? Palette[Index] : Color.White;

        static readonly Color[] Palette = MakePalette();

        /// <summary>Black and white both give 7, the colour drawn in contrast to the background.</summary>
        static short Nearest(Color color)
        {
            short best = 7;
            if (color.R == color.G && color.G == color.B && (color.R == 0 || color.R == 255))
                return best;
            int bestDistance = int.MaxValue;
            for (short i = 1; i <= 255; i++)
            {
                Color c = Palette[i];
                int dr = c.R - color.R, dg = c.G - color.G, db = c.B - color.B;
                int distance = dr * dr + dg * dg + db * db;
                if (distance < bestDistance)
                {
                    best = i;
                    bestDistance = distance;
                }
            }
            return best;
        }

        /// <summary>
        /// The standard colours 1-9; 10-249 as 24 hues in 15 degree steps, each in five shades (255,
        /// 204, 153, 127, 76), the odd index of a pair halfway to grey of that shade; 250-255 greys.
        /// </summary>
        static Color[] MakePalette()
        {
            var p = new Color[256];
            int[][] standard =
            {
                new[] { 0, 0, 0 }, new[] { 255, 0, 0 }, new[] { 255, 255, 0 }, new[] { 0, 255, 0 }, new[] { 0, 255, 255 },
                new[] { 0, 0, 255 }, new[] { 255, 0, 255 }, new[] { 255, 255, 255 }, new[] { 128, 128, 128 }, new[] { 192, 192, 192 }
            };
            for (int i = 0; i < standard.Length; i++)
                p[i] = Color.FromArgb(standard[i][0], standard[i][1], standard[i][2]);

            double[] shades = { 255, 204, 153, 127.5, 76.5 };
            for (int i = 10; i <= 249; i++)
            {
                double hue = (i / 10 - 1) * 15.0;
                double shade = shades[(i % 10) / 2];
                bool pale = i % 2 == 1;
                double[] rgb = { HueChannel(hue + 120), HueChannel(hue), HueChannel(hue - 120) };
                int[] c = new int[3];
                for (int k = 0; k < 3; k++)
                    c[k] = (int)(pale ? shade * (1 + rgb[k]) / 2 : shade * rgb[k]);
                p[i] = Color.FromArgb(c[0], c[1], c[2]);
            }

            int[] greys = { 51, 91, 132, 173, 214, 255 };
            for (int i = 0; i < greys.Length; i++)
                p[250 + i] = Color.FromArgb(greys[i], greys[i], greys[i]);
            return p;
        }

        /// <summary>One RGB channel (0-1) of a fully saturated hue; the channel peaks at hue 120 (red is 120 for R).</summary>
        static double HueChannel(double hue)
        {
            double h = ((hue % 360) + 360) % 360;
            double distance = Math.Abs(h - 120);
            if (distance <= 60) return 1;
            if (distance >= 120) return 0;
            return (120 - distance) / 60;
        }
    }
}
