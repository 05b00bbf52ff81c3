using System;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// This is an interface that should be improted by all classes that support files so 
    /// that all files recieve updated information in the same order. 
    /// </summary> 
    public delegate void SystemEvent(System.Object sender);

    /// <summary>
    /// This documents the current state of the data that is currently in a class. 
    /// It is up to the class to maintain this up to date
    /// </summary>
    public enum TBaseDelState
    { 
        /// <summary>
        /// The states are listed in order of increasing completeness, starting from Empty.
        /// </summary>
        Empty, 
        SuperValid, 
        VerticesValid, 
        Constrained
    };

    /// <summary>
    /// Delegate for updating the extents of a view object. Rect can be empty on entry,
    /// when it is known that the extents won't affect the result
    /// </summary>
    public delegate void UpdateExtentsDelegate(T3DRectPrism rect);
}
