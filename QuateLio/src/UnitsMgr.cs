/*
 * Converts numbers between the units they are held in and the units shown, using one conversion
 * entry per internal kind. The static constructor maps each UnitType name to a kind once and reads
 * the unit system, the feet-and-inches choice and the Z direction from preferences. Convert,
 * ConvertExternal, UnitStr and GetConversion then look up the kind (an unmapped type falls back to
 * None) and apply the metric factor, or the imperial factor plus offset, to whichever system is
 * current. SetUnits and SetImperialFeetAndInches write their choice back to preferences;
 * SetZDirection and SetHoleAngleConvention change it for the session only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Calnoza.Utils.IO;

namespace QuateLio
{
    /// <summary>
    /// Converts values between the units they are held in and the units shown to the user, metric
    /// or imperial, and gives the unit strings. Values are held in metres, millimetres for
    /// diameters, kilograms, degrees Celsius and radians; angles are shown in degrees, hole angles
    /// measured by the chosen convention (held with 0 pointing straight down) and bearings from 0
    /// to 360. Imperial lengths may be shown in feet and inches. The unit system is kept in the
    /// user's preferences; the Z direction is read from them and can be changed for the session.
    /// </summary>
    public static class UnitsMgr
    {
        /// <summary>
        /// Read once in the static constructor; SetZDirection does not write it back, so the stored
        /// direction comes back on the next start.
        /// </summary>
        public const string PREF_ZDIR = "ZDirection";
        private const string PREF_METRIC = "Metric";
        private const string PREF_FEETINCHES = "FeetAndInches";

        /// <summary>
        /// Many UnitType names share one kind, so they share one conversion entry and one unit
        /// string.
        /// </summary>
        private enum Kind
        {
            None, Count, Length, SmallLength, Mass, Temperature, Angle, HoleAngle, Bearing, Area, Volume, PowderFactor,
            PowderFactorMass, Density, LinearCharge, PPV, Velocity, Airblast, Acceleration, AccelerationG, SpecificEnergy,
            ChargePerArea, EnergyFactor, ScaledDistance, ScaledDepth, InvScaledDistance, Fragmentation
        }

        /// <summary>
        /// Shown value = held value × factor, plus ImperialOffset in imperial only; metric has no
        /// offset.
        /// </summary>
        private struct Conversion
        {
            public string Metric, Imperial;
            public double MetricFactor, ImperialFactor, ImperialOffset;
            public Conversion(string metric, double metricFactor, string imperial, double imperialFactor, double imperialOffset = 0)
            {
                Metric = metric; MetricFactor = metricFactor; Imperial = imperial; ImperialFactor = imperialFactor; ImperialOffset = imperialOffset;
            }
        }

        /// <summary>
        /// Radians to degrees (about 57.2958), so the angle kinds are held in radians.
        /// </summary>
        private const double Degrees = 180.0 / Math.PI;
        /// <summary>
        /// Feet per metre, pounds per kilogram, cubic yards per cubic metre and short tons per
        /// tonne.
        /// </summary>
        private const double Feet = 3.280839895, Pounds = 2.2046226218, CubicYards = 1.307950619, ShortTons = 1.1023113109;

        /// <summary>
        /// Every Kind value has an entry, so looking up the kind from KindOf never misses. For
        /// example, 1 kg/m³ is shown as 2.2046 / 1.30795 ≈ 1.686 lb/yd³. Because each metric factor
        /// is 1 outside the angle kinds, held values are in the metric unit named, such as
        /// centimetres for Fragmentation.
        /// </summary>
        private static readonly Dictionary<Kind, Conversion> Conversions = new Dictionary<Kind, Conversion>
        {
            { Kind.None, new Conversion("", 1, "", 1) },
            { Kind.Count, new Conversion("units", 1, "units", 1) },
            { Kind.Length, new Conversion("m", 1, "ft", Feet) },
            { Kind.SmallLength, new Conversion("mm", 1, "in", 1 / 25.4) },
            { Kind.Mass, new Conversion("kg", 1, "lb", Pounds) },
            { Kind.Temperature, new Conversion("°C", 1, "°F", 1.8, 32) },
            { Kind.Angle, new Conversion("°", Degrees, "°", Degrees) },
            { Kind.HoleAngle, new Conversion("°", Degrees, "°", Degrees) },
            { Kind.Bearing, new Conversion("°", Degrees, "°", Degrees) },
            { Kind.Area, new Conversion("m²", 1, "ft²", Feet * Feet) },
            { Kind.Volume, new Conversion("m³", 1, "yd³", CubicYards) },
            { Kind.PowderFactor, new Conversion("kg/m³", 1, "lb/yd³", Pounds / CubicYards) },
            { Kind.PowderFactorMass, new Conversion("kg/t", 1, "lb/ton", Pounds / ShortTons) },
            { Kind.Density, new Conversion("g/cc", 1, "g/cc", 1) },
            { Kind.LinearCharge, new Conversion("kg/m", 1, "lb/ft", Pounds / Feet) },
            { Kind.PPV, new Conversion("mm/s", 1, "in/s", 1 / 25.4) },
            { Kind.Velocity, new Conversion("m/s", 1, "ft/s", Feet) },
            { Kind.Airblast, new Conversion("dB", 1, "dB", 1) },
            { Kind.Acceleration, new Conversion("m/s²", 1, "ft/s²", Feet) },
            { Kind.AccelerationG, new Conversion("g", 1, "g", 1) },
            { Kind.SpecificEnergy, new Conversion("MPa", 1, "psi", 145.0377377) },
            { Kind.ChargePerArea, new Conversion("kg/m²", 1, "lb/ft²", Pounds / (Feet * Feet)) },
            { Kind.EnergyFactor, new Conversion("MJ/t", 1, "MJ/ton", 1 / ShortTons) },
            { Kind.ScaledDistance, new Conversion("m/kg½", 1, "ft/lb½", Feet / Math.Sqrt(Pounds)) },
            { Kind.ScaledDepth, new Conversion("m/kg⅓", 1, "ft/lb⅓", Feet / Math.Pow(Pounds, 1.0 / 3)) },
            { Kind.InvScaledDistance, new Conversion("kg½/m", 1, "lb½/ft", Math.Sqrt(Pounds) / Feet) },
            { Kind.Fragmentation, new Conversion("cm", 1, "in", 1 / 2.54) },
        };

        /// <summary>
        /// Not stored in preferences; it keeps the enum's default until SetHoleAngleConvention is
        /// called.
        /// </summary>
        private static HoleAngleConventionType _HoleAngleConvention;
        /// <summary>
        /// Filled only by the static constructor. Static field initialisers run before the
        /// constructor body, so Conversions and this dictionary already exist when Map is called.
        /// </summary>
        private static readonly Dictionary<UnitType, Kind> Kinds = new Dictionary<UnitType, Kind>();

        /// <summary>
        /// Assigning through the indexer means a type listed under two kinds keeps the last one,
        /// with no exception.
        /// </summary>
        private static void Map(Kind kind, params UnitType[] types)
        {
            foreach (UnitType type in types)
                Kinds[type] = kind;
        }

        static UnitsMgr()
        {
            // KindOf gives None for any type not mapped, so these entries give the same result as
            // leaving the types out.
            Map(Kind.None, UnitType.NONE, UnitType.Unitless, UnitType.RockIndex);
            Map(Kind.Count, UnitType.Item, UnitType.ItemCount, UnitType.Unit);
            Map(Kind.Length, UnitType.Length, UnitType.Depth, UnitType.Relief, UnitType.Distance, UnitType.BurdenSpacing,
                UnitType.LENGTH, UnitType.Dimension, UnitType.Shorter, UnitType.utMETRE, UnitType.DISTANCE, UnitType.utLength,
                UnitType.UT_LENGTH, UnitType.HoleLength, UnitType.Default, UnitType.PositionXY, UnitType.DistanceDecimal,
                UnitType.MetreSmall, UnitType.StemmingLength);
            Map(Kind.SmallLength, UnitType.Diameter, UnitType.Displacement, UnitType.LongLength, UnitType.HoleDiameter,
                UnitType.holeDiameter, UnitType.utDiameter, UnitType.SmallDistance, UnitType.RHOLEDIA, UnitType.Millimeter);
            Map(Kind.Mass, UnitType.DeckWeight, UnitType.ProductWeight, UnitType.BulkWeight, UnitType.StringWeight,
                UnitType.Weight, UnitType.Mass, UnitType.WEIGHT, UnitType.WtLong, UnitType.SmallMass, UnitType.MediumWeight,
                UnitType.MassPerDistance, UnitType.EDIT_WEIGHT, UnitType.WtShort, UnitType.LoadingDensity,
                UnitType.utWEIGHT, UnitType.ProductMass, UnitType.BulkProductWeight);
            Map(Kind.Temperature, UnitType.Temperature, UnitType.utTemperature);
            Map(Kind.Angle, UnitType.Angle, UnitType.ANGLE, UnitType.utInclinationAngle, UnitType.Areal);
            Map(Kind.HoleAngle, UnitType.DrillAngle, UnitType.HoleAngle);
            Map(Kind.Bearing, UnitType.Bearing, UnitType.Azimuth);
            Map(Kind.Area, UnitType.Area, UnitType.utArea, UnitType.LeaderArea, UnitType.DistanceSqrd);
            Map(Kind.Volume, UnitType.Volume, UnitType.BlastVolume, UnitType.VOLUME, UnitType.Cylinder);
            Map(Kind.PowderFactor, UnitType.PF, UnitType.PowderFactor, UnitType.UT_POWDERFACTOR);
            Map(Kind.PowderFactorMass, UnitType.PowderFactorPerTonne, UnitType.UT_POWDERFACTOR_MASS);
            Map(Kind.Density, UnitType.Density, UnitType.BulkDensity, UnitType.UT_DENSITY, UnitType.DENSITY);
            Map(Kind.LinearCharge, UnitType.LinearFactor);
            Map(Kind.PPV, UnitType.PPV, UnitType.Velocity, UnitType.Kinematic, UnitType.VelocityMillimeters);
            Map(Kind.Velocity, UnitType.PWaveVelocity);
            Map(Kind.Airblast, UnitType.Airblast, UnitType.PressureDecibel, UnitType.AirBlast);
            Map(Kind.Acceleration, UnitType.Acceleration);
            Map(Kind.AccelerationG, UnitType.AccelerationInG);
            Map(Kind.SpecificEnergy, UnitType.SpecificEnergy, UnitType.utSpecificEnergy, UnitType.Hardness);
            Map(Kind.ChargePerArea, UnitType.SpecificExplosiveEnergy);
            Map(Kind.EnergyFactor, UnitType.EnergyFactor);
            Map(Kind.ScaledDistance, UnitType.ScaledDist);
            Map(Kind.ScaledDepth, UnitType.ScaledDepthOfBurial);
            Map(Kind.InvScaledDistance, UnitType.InvScaleDistance);
            Map(Kind.Fragmentation, UnitType.FragmentationMeasure);

            // A missing preference gives metric, no feet and inches, and Z up.
            IsMetric = PreferenceMgr.UserData.asBool(PrefPath(PREF_METRIC), true);
            ImperialFeetAndInches = PreferenceMgr.UserData.asBool(PrefPath(PREF_FEETINCHES), false);
            // Any stored negative value gives -1; any other value, including 0, gives 1.
            ZDirection = PreferenceMgr.UserData.asDouble(PrefPath(PREF_ZDIR), 1) < 0 ? -1 : 1;
        }

        public static bool IsMetric { get; private set; }
        public static bool ImperialFeetAndInches { get; private set; }
        /// <summary>
        /// 1 when Z is shown upwards, -1 when downwards; shown Z values are multiplied by it.
        /// </summary>
        public static double ZDirection { get; private set; }
        public static bool IsZup => ZDirection > 0;
        /// <summary>
        /// Hole angles are shown as held, 0 pointing down.
        /// </summary>
        public static bool DrillZeroDown => _HoleAngleConvention == HoleAngleConventionType.Default || _HoleAngleConvention == HoleAngleConventionType.ZeroDown;
        /// <summary>
        /// Taken from the current culture, independent of IsMetric.
        /// </summary>
        public static string CurrencySymbol => CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;

        /// <summary>
        /// Takes effect for every later conversion. Held values are not changed; only how they are
        /// shown changes.
        /// </summary>
        public static void SetUnits(bool metric)
        {
            IsMetric = metric;
            PreferenceMgr.UserData.SetValue(PrefPath(PREF_METRIC), metric);
        }

        public static void SetImperialFeetAndInches(bool feetAndInches)
        {
            ImperialFeetAndInches = feetAndInches;
            PreferenceMgr.UserData.SetValue(PrefPath(PREF_FEETINCHES), feetAndInches);
        }

        /// <summary>
        /// Not saved, unlike SetUnits.
        /// </summary>
        public static void SetZDirection(bool zUp)
        {
            ZDirection = zUp ? 1 : -1;
        }

        public static void SetHoleAngleConvention(HoleAngleConventionType convention)
        {
            _HoleAngleConvention = convention;
        }

        /// <summary>
        /// From the held value to the value shown.
        /// </summary>
        public static double Convert(this double value, UnitType unitType = UnitType.Length)
        {
            // Hole angles are remapped in radians before scaling to degrees. Bearings are wrapped
            // into 0 to 2π: -π/2 gives -π/2 - 2π·floor(-0.25) = 3π/2, which is shown as 270°.
            Kind kind = KindOf(unitType);
            if (kind == Kind.HoleAngle)
                value = HoleAngleShown(value);
            else if (kind == Kind.Bearing)
                value = value - 2 * Math.PI * Math.Floor(value / (2 * Math.PI));
            Conversion c = Conversions[kind];
            // The imperial offset is added after scaling, so 20 °C gives 20 × 1.8 + 32 = 68 °F.
            return IsMetric ? value * c.MetricFactor : value * c.ImperialFactor + c.ImperialOffset;
        }

        /// <summary>
        /// From a value entered or read in the shown units to the held value.
        /// </summary>
        public static double ConvertExternal(this double value, UnitType unitType = UnitType.Length)
        {
            Kind kind = KindOf(unitType);
            Conversion c = Conversions[kind];
            // This reverses Convert's order: the offset is removed before dividing, so 68 °F gives
            // (68 - 32) / 1.8 = 20 °C. Bearings are not wrapped here, so an entered 370° is held
            // as about 6.46 rad.
            value = IsMetric ? value / c.MetricFactor : (value - c.ImperialOffset) / c.ImperialFactor;
            // The convention is undone only after the value is back in radians.
            return kind == Kind.HoleAngle ? HoleAngleHeld(value) : value;
        }

        /// <summary>
        /// The factor from held to shown units.
        /// </summary>
        public static double GetConversion(UnitType unitType)
        {
            // The imperial offset and the hole-angle remapping are not included, so for
            // temperature this gives 1.8, which suits differences only.
            Conversion c = Conversions[KindOf(unitType)];
            return IsMetric ? c.MetricFactor : c.ImperialFactor;
        }

        public static string UnitStr(UnitType unitType)
        {
            Conversion c = Conversions[KindOf(unitType)];
            return IsMetric ? c.Metric : c.Imperial;
        }

        public static string DisplayStr(double value, UnitType unitType, string format)
        {
            // Formatted with the current culture.
            return Convert(value, unitType).ToString(format);
        }

        /// <summary>
        /// The shown value and its unit, such as "12.5m"; an imperial length in feet and inches
        /// looks like 41' 0.1".
        /// </summary>
        public static string DisplayStrWithUnits(this double value, UnitType unitType = UnitType.Length, string format = "F2")
        {
            // Feet and inches apply only to imperial Length-kind values with the option on;
            // everything else gets the plain number and unit string.
            if (IsMetric || !ImperialFeetAndInches || KindOf(unitType) != Kind.Length)
                return DisplayStr(value, unitType, format) + UnitStr(unitType);
            // The absolute value is used so that whole feet round towards zero; the sign is put
            // back in front. For example, -0.4572 m gives -1' 6.00".
            double feet = Math.Abs(Convert(value, unitType));
            double whole = Math.Floor(feet);
            // Rounding to six places removes floating-point noise from the fraction.
            double inches = Math.Round((feet - whole) * 12, 6);
            // The check is made on the formatted text, so that a value which would show as 12
            // inches carries into the feet. For example, 3.9999 ft gives 11.9988 inches, which
            // formats as "12.00" and so is shown as 4' 0.00". Parsing uses the same culture as
            // ToString.
            if (double.Parse(inches.ToString(format)) >= 12)
            {
                whole++;
                inches = 0;
            }
            // For example, 12.5 m is 41.0105 ft: 41 whole feet and 0.126 inches, shown as 41'
            // 0.13".
            return string.Format("{0}{1}' {2}\"", value < 0 ? "-" : "", whole, inches.ToString(format));
        }

        private static Kind KindOf(UnitType unitType)
        {
            // Unknown types give None: factor 1, no offset and an empty unit string.
            return Kinds.TryGetValue(unitType, out Kind kind) ? kind : Kind.None;
        }

        private static string PrefPath(string name)
        {
            // For example, "QuateLio/Metric".
            return Utilities.PREF_NODENAME + "/" + name;
        }

        // Held hole angles are radians from straight down
        private static double HoleAngleShown(double angle)
        {
            switch (_HoleAngleConvention)
            {
                // Held 0 (straight down) is shown as π, which is 180°.
                case HoleAngleConventionType.ZeroUp: return Math.PI - angle;
                case HoleAngleConventionType.ZeroHorizPosUp:
                // Held 0 is shown as -π/2 (-90°), and horizontal (π/2) is shown as 0.
                case HoleAngleConventionType.SideAngle: return angle - Math.PI / 2;
                // Held 0 is shown as +π/2 (90°), and horizontal is shown as 0.
                case HoleAngleConventionType.ZeroHorizPosDown: return Math.PI / 2 - angle;
                default: return angle;
            }
        }

        /// <summary>
        /// Inverts each branch of HoleAngleShown. The ZeroUp and ZeroHorizPosDown formulas are
        /// their own inverses, and the side conventions add π/2 back, so a shown -π/2 becomes a
        /// held 0.
        /// </summary>
        private static double HoleAngleHeld(double angle)
        {
            switch (_HoleAngleConvention)
            {
                case HoleAngleConventionType.ZeroUp: return Math.PI - angle;
                case HoleAngleConventionType.ZeroHorizPosUp:
                case HoleAngleConventionType.SideAngle: return angle + Math.PI / 2;
                case HoleAngleConventionType.ZeroHorizPosDown: return Math.PI / 2 - angle;
                default: return angle;
            }
        }
    }
}
