namespace Galmevo.SPUground.Imports.DXF
{
    /// <summary>
    /// The DXF reader's shared options; SPnetDxfReader does the reading.
    /// </summary>
    public static class SPDxfReader
    {
        /// <summary>Which POINT entities a read keeps; the reader keeps them all.</summary>
        public enum DxfPointFilter
        {
            None
        }
    }
}
