/*
 * Contract for an object that holds holes: a count and an enumeration of them.
 */
using Galmevo.CommonDesign;
using System.Collections.Generic;

namespace Galmevo.SPUground
{
    public interface IHoleOwner
    {
        int HoleCount { get; }

        IEnumerable<BaseHole> Holes();
    }
}
