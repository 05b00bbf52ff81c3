namespace Galmevo.CommonDesign
{
    // Definitions that 009 (the underground blast) reads; piece written by blast009 until 007 holds them.
    public static partial class CDDefinitions
    {
        /// <summary>Detonator flag of a logger II upload: the position is a detonator of the design.</summary>
        public const byte LOGGER_II_DETONATOR = 0x50;

        /// <summary>Hole types by their index (GetHoleType), the first type being 0.</summary>
        public enum HoleTypes
        {
            HoleType1, HoleType2, HoleType3, HoleType4, HoleType5, HoleType6, HoleType7, HoleType8, HoleType9, HoleType10,
            HoleType11, HoleType12, HoleType13, HoleType14, HoleType15, HoleType16, HoleType17, HoleType18, HoleType19, HoleType20,
            HoleType21, HoleType22, HoleType23, HoleType24
        }
    }
}
