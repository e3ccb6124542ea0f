using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace ElbeLia.Import.Common;

/// <summary>
/// Imports one source into the story and reports which slides it created.
/// </summary>
public interface IImporter
{
    /// <summary>
    /// Imports slides into the story.
    /// </summary>
    /// <returns><c>true</c> if the import was successful; otherwise, <c>false</c>.</returns>
    Task<bool> ImportAsync();

    /// <summary>
    /// Ids of the slides this importer added, read once ImportAsync has finished.
    /// </summary>
    IEnumerable<Guid> ImportedSlides { get; }
}
