namespace Galmevo.EVLibrary
{
    /// <summary>
    /// The 32 x 32 polygon stipple masks (128 bytes, four per row) that fake transparency:
    /// Stipple25, Stipple50 and Stipple75 let through a quarter, half and three quarters of the
    /// pixels, spread evenly.
    /// </summary>
    public static class OpenGLPolygonStipple
    {
        public enum StippleType { None, Stipple25, Stipple50, Stipple75 }

        public static byte[] Stipple25;
        public static byte[] Stipple50;
        public static byte[] Stipple75;

        static OpenGLPolygonStipple()
        {
            Initialize();
        }

        /// <summary>Builds the masks; rows alternate between two byte patterns.</summary>
        public static void Initialize()
        {
            Stipple25 = Pattern(0x88, 0x22);
            Stipple50 = Pattern(0xAA, 0x55);
            Stipple75 = Pattern(0x77, 0xDD);
        }

        static byte[] Pattern(byte evenRows, byte oddRows)
        {
            var mask = new byte[128];
            for (int i = 0; i < mask.Length; i++)
                mask[i] = (i / 4) % 2 == 0 ? evenRows : oddRows;
            return mask;
        }

        public static byte[] Stipple(StippleType type)
        {
            switch (type)
            {
                case StippleType.Stipple25: return Stipple25;
                case StippleType.Stipple50: return Stipple50;
                case StippleType.Stipple75: return Stipple75;
                default: return null;
            }
        }
    }
}
