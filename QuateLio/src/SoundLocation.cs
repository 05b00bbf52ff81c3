namespace QuateLio
{
    /// <summary>
    /// A point or direction in the space sounds are placed in (the listener, what it looks at and
    /// its up direction, or a sound's source).
    /// </summary>
    public struct SoundLocation
    {
        public double X, Y, Z;

        public SoundLocation(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
