/*
 * Checks UnitsMgr's process-wide settings: conversion of stored metric values to display units,
 * unit strings, feet-and-inches text and drill hole angle conventions. Dispose restores metric,
 * decimal feet and the default convention so later tests start the same.
 */
using System;
using Calnoza.Utils.IO;
using QuateLio;
using Xunit;

namespace Tests.QuateLio
{
    public class UnitsMgrTests : IDisposable
    {
        public void Dispose()
        {
            UnitsMgr.SetUnits(true);
            UnitsMgr.SetImperialFeetAndInches(false);
            UnitsMgr.SetHoleAngleConvention(HoleAngleConventionType.Default);
        }

        [Fact]
        public void LengthConvertsBetweenMetricAndImperialWithItsUnitString()
        {
            UnitsMgr.SetUnits(true);
            Assert.Equal(12.5, UnitsMgr.Convert(12.5, UnitType.Length));
            Assert.Equal("m", UnitsMgr.UnitStr(UnitType.Length));
            Assert.Equal("12.5m", UnitsMgr.DisplayStrWithUnits(12.5, UnitType.Length, "F1"));

            UnitsMgr.SetUnits(false);
            // In imperial mode 12.5 m is 12.5 / 0.3048 ≈ 41.0105 ft, and ConvertExternal turns
            // that back into 12.5. A 101.6 mm diameter gives 4 in, and 100 °C gives 212 °F.
            Assert.Equal(41.0105, UnitsMgr.Convert(12.5, UnitType.Length), 4);
            Assert.Equal("ft", UnitsMgr.UnitStr(UnitType.Distance));
            Assert.Equal(12.5, UnitsMgr.ConvertExternal(UnitsMgr.Convert(12.5)), 9);
            Assert.Equal("in", UnitsMgr.UnitStr(UnitType.Diameter));
            Assert.Equal(4.0, UnitsMgr.Convert(101.6, UnitType.Diameter), 9);
            Assert.Equal(212, UnitsMgr.Convert(100, UnitType.Temperature), 9);

            UnitsMgr.SetImperialFeetAndInches(true);
            // 41.0105 ft shows as 41 feet and 0.126 inches, which F1 formats as 0.1. 0.9144 m is
            // exactly 3 ft. The choice is also saved in the preference file.
            Assert.Equal("41' 0.1\"", UnitsMgr.DisplayStrWithUnits(12.5, UnitType.Length, "F1"));
            Assert.Equal("3' 0.0\"", UnitsMgr.DisplayStrWithUnits(0.9144, UnitType.Length, "F1"));
            Assert.True(new PreferenceMgr(PreferenceMgr.UserData.FileName).asBool("QuateLio/FeetAndInches"));
        }

        [Fact]
        public void HoleAnglesFollowTheConvention()
        {
            double up = Math.PI * 0.75; // 45 degrees above horizontal
            UnitsMgr.SetHoleAngleConvention(HoleAngleConventionType.ZeroDown);
            Assert.True(UnitsMgr.DrillZeroDown);
            // The angle 0.75π is 135° from straight down and 45° from straight up. The horizontal,
            // positive-down convention gives -45, which ConvertExternal maps back to radians.
            Assert.Equal(135, UnitsMgr.Convert(up, UnitType.HoleAngle), 9);
            UnitsMgr.SetHoleAngleConvention(HoleAngleConventionType.ZeroUp);
            Assert.Equal(45, UnitsMgr.Convert(up, UnitType.HoleAngle), 9);
            UnitsMgr.SetHoleAngleConvention(HoleAngleConventionType.ZeroHorizPosDown);
            Assert.Equal(-45, UnitsMgr.Convert(up, UnitType.HoleAngle), 9);
            Assert.Equal(up, UnitsMgr.ConvertExternal(-45, UnitType.HoleAngle), 9);
            Assert.False(UnitsMgr.DrillZeroDown);
            // A bearing of -90° comes out as 270.
            Assert.Equal(270, UnitsMgr.Convert(-Math.PI / 2, UnitType.Bearing), 9);
        }
    }
}
