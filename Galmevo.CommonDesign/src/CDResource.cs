namespace Galmevo.CommonDesign
{
    // Record flags of the electronic initiation data that 009's timing checks read. The values follow the detonator
    // flags of BaseHole (FLAG_NOHOLE, FLAG_MISSING, FLAG_DELETED, ...).
    public static class CDResource
    {
        public const ushort IKON_RECORD_EMPTY_HOLE = 0x11;
        public const ushort IKON_RECORD_MISSING = 0x12;
        public const ushort IKON_RECORD_MISFIRE = 0x13;
        public const ushort IKON_RECORD_VOID = 0x14;
        public const ushort IKON_RECORD_VOID_SAME_HOLE = 0x15;
        public const ushort IKON_RECORD_DISARMED = 0x16;
        public const ushort IKON_RECORD_LEAD = 0x17;
        /// <summary>A detonator on a surface path (a tie) rather than in a hole.</summary>
        public const ushort IKON_RECORD_PATH_DET = 0x22;
        /// <summary>A position left at the default, not programmed (FLAG_NOPROG).</summary>
        public const ushort IKON_RECORD_DEFAULT = 0xFE;
    }
}
