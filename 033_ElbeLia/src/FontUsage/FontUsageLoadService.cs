using System;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design;
using Zaldaren.Drawing.Theme;
using Zaldaren.Windows.Forms;
using Microsoft.VisualStudio.Threading;
using ElbeLia.FontUsage;
using Zaldaren.Translation;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.FontUsage;

// Owns the background load pipeline for FontUsageWindow.
// FontUsageFinder always runs on a background thread after switching away from the UI dispatcher,
// so the project crawl is never executed on the main thread. The latest completed result
// is retained so re-opening the dialog for the same project is instant.
internal sealed class FontUsageLoadService : IFontUsageLoadService
{
    private readonly IFontUsageFinder fontUsageFinder;
    private readonly Lock cacheLock = new();
    /// <summary>
    /// Incremented for each load and each invalidation. A finished load writes the cache only if no
    /// newer load or invalidation has happened since it started.
    /// </summary>
    private int loadGeneration;
    private IProject? cachedProject;
    private IReadOnlyList<FontUsage>? cachedUsages;

    public FontUsageLoadService(
        IFontUsageFinder fontUsageFinder,
        IMessageDispatcher messageDispatcher)
    {
        this.fontUsageFinder = fontUsageFinder;

        // Guard against stale results if the project loads or closes while the window is open.
        messageDispatcher.GetObservable<ProjectFileBase<IProject>.Messages.Closed>()
            .Subscribe(_ => Invalidate(null));

        messageDispatcher.GetObservable<ProjectFileBase<IProject>.Messages.Loaded>()
            .Subscribe(_ => Invalidate(null));
    }

    public async Task<IReadOnlyList<FontUsage>> LoadAsync(
        IProject project,
        CancellationToken cancellationToken,
        bool forceRefresh = false)
    {
        cancellationToken.ThrowIfCancellationRequested();

        // The project walk itself has no UI work, so keep it off the captured dispatcher.
        await TaskScheduler.Default;

        int generation;
        lock (cacheLock)
        {
            // A cache hit requires the identical project instance and a completed result.
            // forceRefresh bypasses it.
            if (!forceRefresh &&
                ReferenceEquals(cachedProject, project) &&
                cachedUsages is not null)
            {
                return cachedUsages;
            }

            generation = ++loadGeneration;
        }

        var usages = await fontUsageFinder
            .FindUsagesAsync(project, cancellationToken)
            .ConfigureAwait(false);

        lock (cacheLock)
        {
            // A load that was superseded or cancelled still returns its result to its own caller,
            // but does not replace the cache.
            if (generation == loadGeneration && !cancellationToken.IsCancellationRequested)
            {
                cachedProject = project;
                cachedUsages = usages;
            }
        }

        return usages;
    }

    /// <summary>
    /// The argument is ignored, and the whole cache is cleared for any project.
    /// </summary>
    public void Invalidate(IProject? project)
    {
        lock (cacheLock)
        {
            loadGeneration++;
            cachedProject = null;
            cachedUsages = null;
        }
    }
}
