/*
 * Declares loading a project's font usages, with an optional forced refresh, and invalidating what
 * was loaded for a project.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design;

namespace ElbeLia.FontUsage;

internal interface IFontUsageLoadService
{
    Task<IReadOnlyList<FontUsage>> LoadAsync(IProject project, CancellationToken cancellationToken, bool forceRefresh = false);

    void Invalidate(IProject project);
}
