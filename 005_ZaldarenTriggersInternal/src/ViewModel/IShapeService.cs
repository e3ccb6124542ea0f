using System;

using Zaldaren.Design;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Finds design shapes by Guid.
    /// </summary>
    internal interface IShapeService
    {
        Shape FindShape(Guid shapeGuid);

        /// <summary>
        /// Starts a caching scope for lookups; disposing the result ends it.
        /// </summary>
        IDisposable BeginCache();
    }
}
