using System;
using OpenTK.Graphics;

namespace Galmevo.EVLibrary.TextPrinter.Graphics
{
    /// <summary>
    /// Defines the interface for a graphics resource.
    /// </summary>
    internal interface IGraphicsResource : IDisposable
    {
        /// <summary>
        /// Id is only meaningful together with the Context it was created in.
        /// </summary>
        IGraphicsContext Context { get; }
        int Id { get; }
    }
}
