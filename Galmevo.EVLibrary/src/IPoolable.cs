/*
 * Declares acquire and release hooks for disposable pooled objects, plus a link to their owning
 * ObjectPool.
 */
using System;

namespace Galmevo.EVLibrary
{
    internal interface IPoolable : IDisposable
    {
        void OnAcquire();
        void OnRelease();
    }

    internal interface IPoolable<T> : IPoolable where T : IPoolable<T>, new()
    {
        ObjectPool<T> Owner { get; set; }
    }
}
