namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// Flag of a detonator position in a logger upload (SPIkonDetUpData.Flag), the values of the logger's
    /// FLAG_ constants (SPUGLogger).
    /// </summary>
    public enum LoggerInitType : byte
    {
        Blocked = 0x10,
        HoleMismatch = 0x11,
        NoLog = 0x13,
        CreateExtraHole = 0x21,
        /// <summary>An extra hole of an earlier upload that has since been put right.</summary>
        CorrectedExtraHole = 0x22,
        NotDrilled = 0x30
    }

    /// <summary>Bits of the high byte of a detonator position's flag (SPIkonDetUpData.ExtraFlag).</summary>
    public enum LoggerExtraBits : byte
    {
        CreateHole = 1
    }

    /// <summary>
    /// Bits of a hole's LoggingException that importing a logger upload sets, as BaseHole.UpdateLoggingExceptions
    /// uses them: 1 extra hole, 4 missing detonator, 16 hole not drilled, 32 not logged, 64 hole mismatch.
    /// </summary>
    public static class LoggingException
    {
        public const int ExtraHolesCreated = 1;
        public const int MissingDeactivations = 4;
        public const int DetTooHigh = 16;
        public const int DelayedDet = 32;
        public const int HoleMismatch = 64;
    }
}
