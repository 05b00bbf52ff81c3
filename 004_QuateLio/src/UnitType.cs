namespace QuateLio
{
    /// <summary>
    /// Possible unit types for values shown to the user.
    /// </summary>
    public enum UnitType
    {
        /// <summary>
        /// Members after Length take implicit values 1, 2, 3 and so on in declaration order.
        /// Inserting or reordering a member shifts every later value, so add new kinds only at the
        /// end.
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
        PowderFactorPerTonne
    }
}
