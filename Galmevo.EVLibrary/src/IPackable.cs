/*
 * Declares an item with width and height that can be compared for equality with items of its type.
 */
using System;

namespace Galmevo.EVLibrary
{
    internal interface IPackable<T> : IEquatable<T>
    {
        int Width { get; }
        int Height { get; }
    }
}
