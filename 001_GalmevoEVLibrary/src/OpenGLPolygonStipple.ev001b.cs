namespace Galmevo.EVLibrary
{
    // Piece of ev001c's OpenGLPolygonStipple (polygon fill patterns) that ev001b's files need before
    // that class lands; drop this file once it has.
    public static partial class OpenGLPolygonStipple
    {
        public enum StippleType { None, Stipple25, Stipple50, Stipple75 }

        public static byte[] Stipple25 = Pattern(0x88, 0x22);
        public static byte[] Stipple50 = Pattern(0xAA, 0x55);
        public static byte[] Stipple75 = Pattern(0x77, 0xDD);

        static byte[] Pattern(byte even, byte odd)
        {
            byte[] p = new byte[128];
            for (int row = 0; row < 32; row++)
                for (int b = 0; b < 4; b++)
                    p[row * 4 + b] = row % 2 == 0 ? even : odd;
            return p;
        }

        public static void Initialize()
        {
        }

        public static byte[] Stipple(StippleType type) =>
            type == StippleType.Stipple25 ? Stipple25 : type == StippleType.Stipple50 ? Stipple50 : type == StippleType.Stipple75 ? Stipple75 : null;
    }
}
