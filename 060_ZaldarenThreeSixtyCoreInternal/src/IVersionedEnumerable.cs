using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// A list of values with the version the server gave it.
    /// </summary>
    internal interface IVersionedEnumerable<out T>
    {
        string Version { get; }

        IEnumerable<T> Values { get; }
    }
}
