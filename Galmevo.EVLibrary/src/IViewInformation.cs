/*
 * Declares how a view adds lines of text to a list, given a grip index and a transform.
 */
using System.Collections.Generic;

namespace Galmevo.EVLibrary
{
    using Collector = List<string>;

    public interface IViewInformation
    {
        void AddInformation(Collector info, int grip, T3DTransform transform);
    }
}
