using System;

namespace Zaldaren.Analytics
{
    /// <summary>
    /// Browser details reported as system information; any property may be empty when the browser
    /// does not expose it.
    /// </summary>
    public interface IBrowser
    {
        /// <summary>
        /// Gets the name of the browser.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Gets the version of the browser.
        /// </summary>
        string Version { get; }
        /// <summary>
        /// Gets the path of the browser executable.
        /// </summary>
        string Path { get; }
        /// <summary>
        /// Gets the version-independent ProgID for the browser.
        /// https://en.wikipedia.org/wiki/ProgID
        /// </summary>
        string ProgId { get; }
    }
}
