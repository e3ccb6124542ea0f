using System.Collections.ObjectModel;

using Zaldaren.BackgroundJobs;
using Zaldaren.Model;
using System.Collections.Generic;

namespace ElbeLia.Ai.AltText.Data;

/// <summary>
///     Holds bookkeeping data used to track the progress of an alt text generation operation triggered by shape imports.
/// </summary>
public class ShapeImportJobData(
    string operationName,
    string source,
    IBackgroundJob backgroundJob,
    List<IThumbnailFactory> thumbnailFactories
) : ImportJobData(operationName, source, backgroundJob)
{
    /// <summary>
    /// Holds the caller's list without copying it.
    /// </summary>
    private readonly List<IThumbnailFactory> thumbnailFactories = thumbnailFactories;

    /// <summary>
    /// Read-only view used to collect shape Guids that belong to running jobs.
    /// </summary>
    public ReadOnlyCollection<IThumbnailFactory> ThumbnailFactories => thumbnailFactories.AsReadOnly();
}
