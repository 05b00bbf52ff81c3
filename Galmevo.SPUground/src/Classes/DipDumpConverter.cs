/*
 * Converts hole angles between stored values and the values the user sees, following the dip and
 * dump direction conventions in the current blast's user settings. It also converts hole
 * directions between bearing/angle form and dump/dip form, measured against a plane given by its
 * normal. ToPlaneCoords builds the rotation shared by ToDipDump and FromDipDump: ToDipDump
 * transforms a hole into plane coordinates and reads dump and then dip. FromDipDump rebuilds the
 * plane-space vector by undoing dip and dump in reverse order, then inverts the transform. The
 * conventions are re-read on every call.
 */
using System;
using System.Text;

using Galmevo.EVLibrary;
using Galmevo.WinForms;
using Galmevo.CommonDesign;
using QuateLio;

namespace Galmevo.SPUground.Classes {
    public class DipDumpConverter {
        /// <summary>
        /// Reference direction for dip angles: ZeroUp leaves the value as it is, ZeroLeft shifts it
        /// by a quarter turn, and ZeroRight mirrors it about a quarter turn.
        /// </summary>
        public enum DipDirectionConventionType {
            ZeroUp,
            ZeroLeft,
            ZeroRight
        }
        public enum DumpDirectionConventionType {
            ZeroUp,
            NinetyUp
        }

        static DumpDirectionConventionType DumpDirectionConvention {
            get {
                // Falls back to ZeroUp when the current context is not an SPUGBlast or has no user
                // settings.
                return (BlastContext.Context as SPUGBlast)?.UserSettings?.DumpDirectionConvention ?? DumpDirectionConventionType.ZeroUp;
            }
        }

        static DipDirectionConventionType DipDirectionConvention {
            get {
                return (BlastContext.Context as SPUGBlast)?.UserSettings?.DipDirectionConvention ?? DipDirectionConventionType.ZeroUp;
            }
        }

        public enum ConvertType {
            Dump,
            Dip
        }

        /// <summary>
        /// Converts a stored value to a display value; an unknown ConvertType throws
        /// ArgumentException.
        /// </summary>
        public static double Convert(double angle, ConvertType convertType) {
            switch (convertType) {
            case ConvertType.Dump:
                return ConvertDump(angle);
            case ConvertType.Dip:
                return ConvertDip(angle);
            default:
                throw new ArgumentException("Invalid ConvertType");
            }
        }

        static double ConvertDump(double dump) {
            switch (DumpDirectionConvention) {
            case DumpDirectionConventionType.ZeroUp:
                // dump angle is Y, already
                return UnitsMgr.Convert(dump, UnitType.Angle);
            case DumpDirectionConventionType.NinetyUp:
                // dump angle is <dump + 90d>
                return UnitsMgr.Convert(dump + T3DVector.PI_by_2, UnitType.Angle);
            default:
                throw new ArgumentException("Invalid DumpDirectionConvention");
            }
        }

        static double ConvertDip(double dip) {
            switch (DipDirectionConvention) {
            case DipDirectionConventionType.ZeroUp:
                // angle is Y, already
                return UnitsMgr.Convert(dip, UnitType.Angle);
            case DipDirectionConventionType.ZeroLeft:
                return UnitsMgr.Convert(dip + T3DVector.PI_by_2, UnitType.Angle);
            case DipDirectionConventionType.ZeroRight:
                // Mirror: a stored 0 passes PI_by_2, and a stored PI_by_2 passes 0.
                return UnitsMgr.Convert(T3DVector.PI_by_2 - dip, UnitType.Angle);
            default:
                throw new ArgumentException("Invalid DipDirectionConvention");
            }
        }

        /// <summary>
        /// Converts a display value back to a stored value, subtracting the offsets where Convert
        /// adds them.
        /// </summary>
        public static double ConvertExternal(double angle, ConvertType convertType) {
            switch (convertType) {
            case ConvertType.Dump:
                return ConvertExternalDump(angle);
            case ConvertType.Dip:
                return ConvertExternalDip(angle);
            default:
                throw new ArgumentException("Invalid ConvertType");
            }
        }

        static double ConvertExternalDump(double dump) {
            switch (DumpDirectionConvention) {
            case DumpDirectionConventionType.ZeroUp:
                return UnitsMgr.ConvertExternal(dump, UnitType.Angle);
            case DumpDirectionConventionType.NinetyUp:
                return UnitsMgr.ConvertExternal(dump - 90.0, UnitType.Angle);
            default:
                throw new ArgumentException("Invalid DumpDirectionConvention");
            }
        }

        static double ConvertExternalDip(double dip) {
            switch (DipDirectionConvention) {
            case DipDirectionConventionType.ZeroUp:
                return UnitsMgr.ConvertExternal(dip, UnitType.Angle);
            case DipDirectionConventionType.ZeroLeft:
                return UnitsMgr.ConvertExternal(dip - 90.0, UnitType.Angle);
            case DipDirectionConventionType.ZeroRight:
                // The mirror is its own reverse: 90 - (90 - x) = x.
                return UnitsMgr.ConvertExternal(90.0 - dip, UnitType.Angle);
            default:
                throw new ArgumentException("Invalid DipDirectionConvention");
            }
        }

        public static string DecimalFormatStr(string uiClass, double value, ConvertType convertType) {
            // The decimal count comes from the UI class's number settings, metric or imperial
            // according to UnitsMgr.IsMetric; if the class has no UINumberEditSettings, the as
            // cast gives null and this line throws.
            int	numDec = (UnitsMgr.IsMetric ? (UIEditControlsMgr.GetUIClassSettings(uiClass) as UINumberEditSettings).NumDecimal :
                (UIEditControlsMgr.GetUIClassSettings(uiClass) as UINumberEditSettings).NumDecimalImperial);
            // Example: numDec 2 formats the value with "F2", and then the angle unit string is
            // appended.
            return Convert(value, convertType).ToString("F" + numDec.ToString()) + UnitsMgr.UnitStr(UnitType.Angle);
        }

        public static T3DTransform ToPlaneCoords(T3DVector normal) {
            // The plane frame turns about Z to the normal's horizontal angle, then about X by 90°
            // minus its vertical angle; ReadyToUse is called after both rotations and before the
            // transform is returned.
            double	zRot = normal.HorzAngle();
            double	xRot = T3DVector.PI_by_2 - normal.VertAngle();

            T3DTransform	trf = new T3DTransform();
            trf.RotateAboutZ(zRot);
            trf.RotateAboutX(xRot);
            trf.ReadyToUse();

            return	trf;
        }

        public static T3DVector FromAngles(double length, double bearing, double angle) {
            // Starts along +Y, tilts about X by angle, then turns about Z by the negated bearing;
            // FromDipDump relies on this order when it rebuilds the vector.
            T3DVector retVec = new T3DVector(0.0, length, 0.0);
            retVec.Rotate(T3DVector.XUnitVector, angle);
            retVec.Rotate(T3DVector.ZUnitVector, -bearing);
            return	retVec;
        }

        public static void ToDipDump(T3DVector normal, double bearing, double angle, out double holeDump, out double holeDip) {
            T3DTransform trf	= ToPlaneCoords(normal);
            T3DVector hole = new T3DVector(0, 1.0, 0);
            hole.Rotate(T3DVector.XUnitVector, angle);
            hole.Rotate(T3DVector.ZUnitVector, -bearing);
            // Builds the hole the same way as FromAngles with length 1, then expresses it in plane
            // coordinates.
            T3DVector rotHole = trf.Transform(hole);

            // Dump is the tilt toward plane Y measured against |Z|, with its sign flipped when the
            // hole points to the negative Z side of the plane. Example: rotHole (0, 0, 1) gives a
            // dump of 0 and, after the rotation below, a dip of atan2(0, 1) = 0.
            holeDump = Math.Atan2(rotHole.Y, Math.Abs(rotHole.Z));
            if (rotHole.Z < 0.0)
                holeDump = -holeDump;

            // Rotating by the dump removes that component, so the dip is measured from what
            // remains.
            rotHole.Rotate(T3DVector.XUnitVector, holeDump);
            holeDip = Math.Atan2(rotHole.X, rotHole.Z);
        }

        public static void ToDipDump(T3DVector normal, T3DVector holeVector, out double holeDump, out double holeDip) {
            T3DTransform trf = ToPlaneCoords(normal);
            // Normalized first so the result does not depend on the hole vector's length; the
            // steps after this match the other overload.
            holeVector.Normalize();
            T3DVector rotHole = trf.Transform(holeVector);

            holeDump = Math.Atan2(rotHole.Y, Math.Abs(rotHole.Z));
            if (rotHole.Z < 0.0)
                holeDump = -holeDump;

            rotHole.Rotate(T3DVector.XUnitVector, holeDump);
            holeDip = Math.Atan2(rotHole.X, rotHole.Z);
        }

        public static void FromDipDump(T3DVector normal, double holeDump, double holeDip, out double bearing, out double angle) {
            T3DTransform trf = ToPlaneCoords(normal);

            // Starts on the plane's Z axis, applies dip about Y and then the negated dump about X,
            // reversing the order in which ToDipDump reads them.
            T3DVector rotHole = new T3DVector(0, 0, 1);
            rotHole.Rotate(T3DVector.YUnitVector, holeDip);
            rotHole.Rotate(T3DVector.XUnitVector, -holeDump);

            // Converts back from plane to world coordinates; bearing and angle are read the same
            // way ToPlaneCoords reads the normal.
            T3DVector	hole	= trf.Invert(rotHole);

            bearing = hole.HorzAngle();
            angle = T3DVector.PI_by_2 - hole.VertAngle();
        }

        public static T3DVector FromDipDump(T3DVector normal, double holeDump, double holeDip) {
            T3DTransform trf = ToPlaneCoords(normal);

            T3DVector rotHole = new T3DVector(0, 0, 1);
            rotHole.Rotate(T3DVector.YUnitVector, holeDip);
            rotHole.Rotate(T3DVector.XUnitVector, -holeDump);

            T3DVector hole = trf.Invert(rotHole);

            double bearing = hole.HorzAngle();
            double angle = T3DVector.PI_by_2 - hole.VertAngle();

            // Rebuilds a unit vector through FromAngles instead of returning hole directly, so the
            // result has length 1 and follows FromAngles' construction.
            return FromAngles(1.0, bearing, angle);
        }

    }
}
