/*
 * Names each kind of quantity whose value is shown to the user. The first member is set to 0, and
 * every later member takes the previous value plus one, so each value depends on where the member
 * sits in the list.
 */
namespace QuateLio
{
    /// <summary>
    /// Possible unit types for values shown to the user.
    /// </summary>
    public enum UnitType
    {
        /// <summary>
        /// Because Length is 0, it is also default(UnitType). Counting on from here gives Depth 1,
        /// Diameter 2, and so on.
        /// </summary>
        Length = 0,
        Depth,
        Diameter,
        DeckWeight,
        ProductWeight,
        Temperature,
        Angle,
        Area,
        Volume,
        BulkWeight,
        PF,
        DrillAngle,
        PPV,
        Airblast,
        Item,
        EnergyFactor,
        FragmentationMeasure,
        InvScaleDistance,
        Bearing,
        Displacement,
        Acceleration,
        AccelerationInG,
        PWaveVelocity,
        Relief,
        ScaledDist,
        ScaledDepthOfBurial,
        LinearFactor,
        RockIndex,
        StringWeight,
        Density,
        BulkDensity,
        /// <summary>
        /// This member is 31 and Distance is 32. Adding a member anywhere above shifts the value of
        /// every member after it.
        /// </summary>
        PowderFactorPerTonne,
        // The kinds below are the names callers use; UnitsMgr gives each its conversion.
        Distance, BurdenSpacing, Weight, LENGTH, Dimension, Mass, WEIGHT, Shorter, NONE, utMETRE, DISTANCE, utLength,
        /// <summary>
        /// Member names are case-sensitive, so LENGTH, Length and utLength are separate members
        /// with separate values. The same holds for holeDiameter and HoleDiameter, and for AirBlast
        /// and Airblast.
        /// </summary>
        UT_LENGTH, Unitless, PowderFactor, HoleLength, HoleAngle, BlastVolume, WtLong, LongLength, HoleDiameter,
        holeDiameter, VOLUME, UT_DENSITY, Default, utDiameter, UT_POWDERFACTOR_MASS, UT_POWDERFACTOR, SmallMass,
        PositionXY, MediumWeight, MassPerDistance, EDIT_WEIGHT, DistanceDecimal, DENSITY, WtShort, Velocity,
        SpecificExplosiveEnergy, SpecificEnergy, SmallDistance, PressureDecibel, MetreSmall, LoadingDensity, LeaderArea,
        Kinematic, ItemCount, Cylinder, Azimuth, ANGLE, utWEIGHT, utTemperature, utSpecificEnergy, utInclinationAngle,
        utArea, VelocityMillimeters, Unit, StemmingLength, RHOLEDIA, ProductMass, Millimeter, Hardness, DistanceSqrd,
        BulkProductWeight, Areal, AirBlast
    }
}
