namespace Galmevo.RMLibrary
{
    /// <summary>
    /// The tie types an initiating system resource carries in ISResource.TieType: how the device
    /// is tied in and so which pick lists, selectors and consumption rules apply to it.
    /// </summary>
    public static class ISShockTube
    {
        /// <summary>Combination (surface and in-hole delay) detonator</summary>
        public const int TieTypeSonicGold = 2;
        /// <summary>Shock tube detonator or surface connector (SurfaceOnly tells them apart)</summary>
        public const int TieTypeSignalTube = 3;
        /// <summary>Nonel detonator</summary>
        public const int TieTypeNonel = 4;
        /// <summary>Harness wire (cordless lead)</summary>
        public const int TieTypeMultiple = 5;
        /// <summary>Electric detonator with leg wires</summary>
        public const int TieTypeLegWires = 6;
        /// <summary>Detonating cord</summary>
        public const int TieTypeDetCord = 8;
        /// <summary>Delay connector tied into detonating cord</summary>
        public const int TieTypeSeconds = 9;
        /// <summary>Electronic detonator, timed by an external blasting system</summary>
        public const int TieTypeExternal = 13;
        /// <summary>Wireless apparatus (receivers)</summary>
        public const int TieTypeDragon = 15;
    }
}
