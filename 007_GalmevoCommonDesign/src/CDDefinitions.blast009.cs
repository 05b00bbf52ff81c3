namespace Galmevo.CommonDesign
{
    // Definitions that 009 (the underground blast) reads; piece written by blast009 until 007 holds them.
    public static partial class CDDefinitions
    {
        /// <summary>Detonator flag of a logger II upload: the position is a detonator of the design.</summary>
        public const byte LOGGER_II_DETONATOR = 0x50;
    }
}
