/*
 * Maps between compass directions, unit vectors and localized direction names in the XY plane,
 * with an extended set that adds Up and Down for steep vectors. The vector-to-direction methods
 * divide the atan2 angle by π, which gives a value in [-1, 1] where each 0.25 step is 45°, and
 * then pick a sector. The direction-to-vector and direction-to-string methods are plain switches
 * that fall back to East. The vector-to-string helpers chain these two steps, and one of them
 * reduces the compass to four sectors.
 */
using System;

using Galmevo.SPUground.Properties;

using Galmevo.EVLibrary;

namespace Galmevo.SPUground.Classes
{
	public class CardinalDirections
    {
        /// <summary>
        /// Listed counterclockwise from +X in 45° steps, the same order that the angle sectors and
        /// the vector mappings below follow.
        /// </summary>
        public enum CardinalDirection
        {
            East,
            NorthEast,
            North,
            NorthWest,
            West,
            SouthWest,
            South,
            SouthEast
        }

        /// <summary>
        /// The first eight names are the same as in CardinalDirection and in the same order, so
        /// ordinals 0–7 coincide; Up and Down come last.
        /// </summary>
        public enum CardinalDirectionAll
        {
            East,
            NorthEast,
            North,
            NorthWest,
            West,
            SouthWest,
            South,
            SouthEast,
            Up, 
            Down
        }

        public static CardinalDirectionAll CardinalDirectionAllFromVector(T3DVector v)
        {
            // The Z tests run first, so any vector with Z above 0.7 or below -0.7 is Up or Down
            // whatever its horizontal part is; Z is tested as given, without scaling by the
            // vector's length.
            if (v.Z > 0.7) return CardinalDirectionAll.Up;
            else if (v.Z < -0.7) return CardinalDirectionAll.Down;
            // Normalized angle in [-1, 1]: 0 is +X, 0.5 is +Y and ±1 is -X.
            double angle = Math.Atan2(v.Y, v.X) / Math.PI;

            // Sectors are 0.25 wide and centred on multiples of 0.25. Example: (1, 1, 0) gives
            // atan2 = π/4, so angle is 0.25, which lies in (0.125, 0.375] and returns NorthEast.
            // Bounds are inclusive on the far side from zero, so exactly 0.125 falls to East while
            // exactly -0.125 is SouthEast. A zero horizontal part gives atan2(0, 0) = 0 and ends
            // as East.
            if (Math.Abs(angle) > 0.875) return CardinalDirectionAll.West;
            else if (angle <= 0.875 && angle > 0.625) return CardinalDirectionAll.NorthWest;
            else if (angle > -0.875 && angle <= -0.625) return CardinalDirectionAll.SouthWest;
            else if (angle <= 0.625 && angle > 0.375) return CardinalDirectionAll.North;
            else if (angle > -0.625 && angle <= -0.375) return CardinalDirectionAll.South;
            else if (angle <= 0.375 && angle > 0.125) return CardinalDirectionAll.NorthEast;
            else if (angle > -0.375 && angle <= -0.125) return CardinalDirectionAll.SouthEast;
            else return CardinalDirectionAll.East;
        }

        public static CardinalDirection CardinalDirectionFromVector(T3DVector v)
        {
            // Uses the same sector table as CardinalDirectionAllFromVector but never looks at Z,
            // so even a vertical vector gets a compass sector; for (0, 0, 1) the angle is 0, which
            // gives East.
            double angle = Math.Atan2(v.Y, v.X) / Math.PI;

            if (Math.Abs(angle) > 0.875) return CardinalDirection.West;
            else if (angle <= 0.875 && angle > 0.625) return CardinalDirection.NorthWest;
            else if (angle > -0.875 && angle <= -0.625) return CardinalDirection.SouthWest;
            else if (angle <= 0.625 && angle > 0.375) return CardinalDirection.North;
            else if (angle > -0.625 && angle <= -0.375) return CardinalDirection.South;
            else if (angle <= 0.375 && angle > 0.125) return CardinalDirection.NorthEast;
            else if (angle > -0.375 && angle <= -0.125) return CardinalDirection.SouthEast;
            else return CardinalDirection.East;
        }

        public static T3DVector VectorFromCardinalDirectionAll(CardinalDirectionAll dir)
        {
            // Diagonals are built from equal ±√2 components, and the signs pick the quadrant.
            double	s2 = Math.Sqrt(2.0);

            switch (dir) {

            case CardinalDirectionAll.East : return T3DVector.XUnitVector;
            case CardinalDirectionAll.NorthEast : return new T3DVector(s2, s2, 0);
            case CardinalDirectionAll.North : return T3DVector.YUnitVector;
            case CardinalDirectionAll.NorthWest : return new T3DVector(-s2, s2, 0);
            case CardinalDirectionAll.West : return T3DVector.XUnitVector.Reverse();
            case CardinalDirectionAll.SouthWest : return new T3DVector(-s2, -s2, 0);
            case CardinalDirectionAll.South : return T3DVector.YUnitVector.Reverse();
            case CardinalDirectionAll.SouthEast : return new T3DVector(s2, -s2, 0);
            case CardinalDirectionAll.Up : return T3DVector.ZUnitVector;
            case CardinalDirectionAll.Down: return T3DVector.ZUnitVector.Reverse();
            }
            // Reached only for values outside the enum, which map to +X.
            return T3DVector.XUnitVector;
        }

        public static T3DVector VectorFromCardinalDirection(CardinalDirection dir)
        {
            double s2 = Math.Sqrt(2.0);

            switch (dir)
            {
                case CardinalDirection.East: return T3DVector.XUnitVector;
                case CardinalDirection.NorthEast: return new T3DVector(s2, s2, 0);
                case CardinalDirection.North: return T3DVector.YUnitVector;
                case CardinalDirection.NorthWest: return new T3DVector(-s2, s2, 0);
                case CardinalDirection.West: return T3DVector.XUnitVector.Reverse();
                case CardinalDirection.SouthWest: return new T3DVector(-s2, -s2, 0);
                case CardinalDirection.South: return T3DVector.YUnitVector.Reverse();
                case CardinalDirection.SouthEast: return new T3DVector(s2, -s2, 0);
            }
            // As above, out-of-range values fall back to +X.
            return T3DVector.XUnitVector;
        }

		/// <summary>
		/// Returns the short label from the resources; unknown values fall back to the East short
		/// label.
		/// </summary>
		public static string ShortDirectionStringFromCardinalDirection(CardinalDirection dir) {
			switch (dir) {
			case CardinalDirection.East: return strResources.stDirectionEastShort;
			case CardinalDirection.NorthEast: return strResources.stDirectionNorthEastShort;
			case CardinalDirection.North: return strResources.stDirectionNorthShort;
			case CardinalDirection.NorthWest: return strResources.stDirectionNorthWestShort;
			case CardinalDirection.West: return strResources.stDirectionWestShort;
			case CardinalDirection.SouthWest: return strResources.stDirectionSouthWestShort;
			case CardinalDirection.South: return strResources.stDirectionSouthShort;
			case CardinalDirection.SouthEast: return strResources.stDirectionSouthEastShort;
			}
			return strResources.stDirectionEastShort;			
		}

        public static string DirectionStringFromCardinalDirection(CardinalDirection dir)
        {
            switch (dir)
            {
                case CardinalDirection.East: return strResources.stDirectionEast;
                case CardinalDirection.NorthEast: return strResources.stDirectionNorthEast;
                case CardinalDirection.North: return strResources.stDirectionNorth;
                case CardinalDirection.NorthWest: return strResources.stDirectionNorthWest;
                case CardinalDirection.West: return strResources.stDirectionWest;
                case CardinalDirection.SouthWest: return strResources.stDirectionSouthWest;
                case CardinalDirection.South: return strResources.stDirectionSouth;
                case CardinalDirection.SouthEast: return strResources.stDirectionSouthEast;
            }
            return strResources.stDirectionEast;			
        }

        /// <summary>
        /// Covers all ten values including Up and Down; unknown values fall back to East.
        /// </summary>
        public static string DirectionStringFromCardinalDirectionAll(CardinalDirectionAll dir)
        {
            switch (dir)
            {
                case CardinalDirectionAll.Up: return strResources.stDirectionUp;
                case CardinalDirectionAll.Down: return strResources.stDirectionDown;
                case CardinalDirectionAll.East: return strResources.stDirectionEast;
                case CardinalDirectionAll.NorthEast: return strResources.stDirectionNorthEast;
                case CardinalDirectionAll.North: return strResources.stDirectionNorth;
                case CardinalDirectionAll.NorthWest: return strResources.stDirectionNorthWest;
                case CardinalDirectionAll.West: return strResources.stDirectionWest;
                case CardinalDirectionAll.SouthWest: return strResources.stDirectionSouthWest;
                case CardinalDirectionAll.South: return strResources.stDirectionSouth;
                case CardinalDirectionAll.SouthEast: return strResources.stDirectionSouthEast;
            }
            return strResources.stDirectionEast;			
        }

        /// <summary>
        /// Goes through the horizontal-only classifier, so the short label never says Up or Down.
        /// </summary>
        public static String ShortDirectionStringFromVector(T3DVector v)
        {
            return ShortDirectionStringFromCardinalDirection(CardinalDirectionFromVector(v));
        }

        /// <summary>
        /// Goes through the classifier with the vertical checks, so steep vectors read as Up or
        /// Down.
        /// </summary>
        public static String DirectionStringFromVector(T3DVector v)
        {
            return DirectionStringFromCardinalDirectionAll(CardinalDirectionAllFromVector(v));
        }

        public static String DirectionStringFromVectorCardinalOnly(T3DVector v)
        {
            // Uses the same vertical thresholds as CardinalDirectionAllFromVector, but only four
            // horizontal sectors follow.
            if (v.Z > 0.7) return strResources.stDirectionUp;
            else if (v.Z < -0.7) return strResources.stDirectionDown;
            double angle = Math.Atan2(v.Y, v.X) / Math.PI;

            // Sectors are 0.5 wide and centred on 0, ±0.5 and ±1. Example: (1, 1, 0) gives angle
            // 0.25, which is not above 0.25, so it reads East; (-1, 1, 0) gives 0.75, which is
            // North because West needs |angle| above 0.75.
            if (Math.Abs(angle) > 0.75) return strResources.stDirectionWest;
            else if (angle <= 0.75 && angle > 0.25) return strResources.stDirectionNorth;
            else if (angle > -0.75 && angle <= -0.25) return strResources.stDirectionSouth;
            else return strResources.stDirectionEast;
        }
    }
}
