using System.Collections.ObjectModel;

using Zaldaren.Design;
using Zaldaren.BackgroundJobs;
using System.Collections.Generic;

namespace ElbeLia.Ai.AltText.Data;

/// <summary>
///     Holds bookkeeping data used to track the progress of an alt text generation operation triggered by asset imports.
/// </summary>
public class AssetImportJobData(string operationName, string source, IBackgroundJob backgroundJob, List<IAsset> assets)
    : ImportJobData(operationName, source, backgroundJob)
{
    /// <summary>
    /// Same list instance the service filtered and passed to the bulk operation; not copied.
    /// </summary>
    private readonly List<IAsset> assets = assets;

    /// <summary>
    /// Read-only view over the live list; used to find asset Guids already in an active job.
    /// </summary>
    public ReadOnlyCollection<IAsset> Assets => assets.AsReadOnly();
}
