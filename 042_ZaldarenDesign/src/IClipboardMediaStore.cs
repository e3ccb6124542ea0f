using Zaldaren.Package;
using System;
using System.Collections.Generic;
using System.IO;
namespace Zaldaren.Design;

/// <summary>
/// Temp store for full-size media data entries as part of the copy operation for transfer from one
/// instance of the app to another instance without putting it on the Windows clipboard which can
/// sometimes interfere with performance of the destination app.
/// </summary>
interface IClipboardMediaStore
{
    /// <summary>
    /// Entries are grouped under operationId; each part in the returned list refers back to a
    /// stored entry.
    /// </summary>
    IReadOnlyList<ClipboardMediaPart> AddToStore(Guid operationId, IReadOnlyDictionary<string, IMediaDataPart> mediaDataParts);
    /// <summary>
    /// expectedHash lets the reader confirm the stored file holds the data that was written.
    /// </summary>
    Stream ReadFromStore(string filePath, uint expectedHash);
}
