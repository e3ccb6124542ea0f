using System.Collections.Generic;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Represents a type of file to be hosted.
/// </summary>
[MessagePackObject(true)]
public sealed record GlobalFileType
{
    /// <summary>The id of the file type (ie. "builtin-help-file").</summary>
    public string Id { get; init; }

    /// <summary>A description of the file type (ie. "Zaldaren's Built-in Help File.").</summary>
    public string Description { get; init; }
}

/// <summary>
/// Represents a file hosted via our File Service.
/// </summary>
[MessagePackObject(true)]
public sealed record GlobalFileItem
{
    /// <summary>The id of the file (ie. "builtin-help-file_6_6_0_4564.aspx").</summary>
    public string Id { get; init; }

    /// <summary>The id of the file type (ie. "builtin-help-file").</summary>
    public string Type { get; init; }

    /// <summary>A description of the file (ie. "Zaldaren's Built-in Help File.").</summary>
    public string Description { get; init; }
}

/// <summary>
/// Returns both the available types and available files.
/// </summary>
[MessagePackObject(true)]
public sealed record GlobalFilesResponse
{
    /// <summary>All available types.</summary>
    public IReadOnlyList<GlobalFileType> Types { get; init; }

    /// <summary>All available files.</summary>
    public IReadOnlyList<GlobalFileItem> Files { get; init; }
}
