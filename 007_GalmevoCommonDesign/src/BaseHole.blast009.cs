using System.Linq;
using Galmevo.EVLibrary;

namespace Galmevo.CommonDesign
{
    // Members of BaseHole that 009 (the underground blast) calls; piece written by blast009 until 007 holds them.
    public abstract partial class BaseHole
    {
        /// <summary>
        /// Bits of LoggingException that a logger upload sets on a hole (see UpdateLoggingExceptions for the bits
        /// rebuilt from the detonator flags).
        /// </summary>
        public static class LoggingExceptionErrors
        {
            public const int FlaggedMISF = 4;
            public const int Blocked = 8;
            public const int MissedHole = 16;
            public const int NotScanned = 32;
            public const int FlaggedDetEarly = 128;
            public const int Programmed = 256;
        }

        /// <summary>The point at the given depth down the hole (along its track).</summary>
        public T3DVector GetPointDownHole(double depth)
        {
            return GetPointDownHole(depth, true);
        }

        /// <summary>A pyrotechnic (non-electronic) tie comes into the hole on the surface.</summary>
        public bool HasPyroSurface()
        {
            return BackwardTies.Any(x => !x.IsEBS());
        }

        /// <summary>A tie already runs from the given hole to this one.</summary>
        public bool IsPreviousConnection(BaseHole node)
        {
            return BackwardTies.Any(x => x.Node1 == node);
        }
    }
}
