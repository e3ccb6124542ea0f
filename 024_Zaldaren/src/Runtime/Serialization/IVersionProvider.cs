using System;

namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Version compares component by component, so 1.10 is greater than 1.9.
    /// </summary>
    public interface IVersionProvider
    {
        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        Version Version { get; }
    }
}
