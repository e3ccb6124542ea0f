using System.Collections.Generic;
namespace Zaldaren.CloudProjects;

/// <summary>A list of copies of project files made when an overwrite of a file in use is refused.</summary>
public sealed record CloudProjectPreservedCopies
{
    /// <summary>Gets the full paths of the copies; one, where a file was given; otherwise, one for each file refused.</summary>
    public IReadOnlyList<string> FilePaths { get; init; } = [];
}
