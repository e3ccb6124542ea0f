#nullable disable
using Zaldaren;
using Zaldaren.Package;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;

/// <summary>
/// Represents a record of clipboard media part metadata.
/// </summary>
/// <remarks>This record is used to encapsulate information about a media part in the clipboard. It includes the
/// file path, content hash, media data part type, and a collection of references.</remarks>
/// <param name="FilePath">The local path to the media part file.</param>
/// <param name="ContentHash">The content hash of the media part file.</param>
/// <param name="MediaDataPartType">A value that specifies the type of media data part.</param>
/// <param name="References">A list of references associated with the media part.</param>
internal sealed record ClipboardMediaPart(
    string FilePath,
    UInt32 ContentHash,
    MediaDataPartType MediaDataPartType,
    List<string> References);
