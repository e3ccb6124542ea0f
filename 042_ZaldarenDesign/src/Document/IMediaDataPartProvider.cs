/*
 * Exposes media data parts as a read-only dictionary keyed by string.
 */
using Zaldaren.Package;
using System.Collections.Generic;

namespace Zaldaren.Design.Document
{
    public interface IMediaDataPartProvider
    {
        IReadOnlyDictionary<string, IMediaDataPart> MediaDataParts { get; }
    }
}
