using System.Collections.Generic;
using System.IO;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// An XML metadata parser.
    /// </summary>
    /// <typeparam name="T">The meta type.</typeparam>
    public interface IMetadataParser<out T>
    {
        /// <summary>
        /// Parses the metadata.
        /// </summary>
        /// <param name="metadataStream">The metadata stream.</param>
        /// <returns>The instances.</returns>
        IEnumerable<T> Parse(Stream metadataStream);
    }
}
