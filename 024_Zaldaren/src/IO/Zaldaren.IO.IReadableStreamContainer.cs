/*
 * Readable, disposable container of named stream entries, which can be enumerated or looked up by
 * name, with optional case-insensitive matching.
 */
namespace Zaldaren.IO
{
    using System;
    using System.Collections.Generic;

    public interface IReadableStreamContainer : IDisposable
    {
        IEnumerable<IStreamEntry> Entries { get; }
        IStreamEntry FindEntry(string entryName, bool ignoreCase);
    }
}
