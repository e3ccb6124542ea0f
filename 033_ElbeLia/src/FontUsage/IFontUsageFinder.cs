using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design;

namespace ElbeLia.FontUsage;

/// <summary>
/// The token defaults to CancellationToken.None, so a call that omits it runs a search that cannot
/// be cancelled.
/// </summary>
internal interface IFontUsageFinder
{
    /// <summary>
    /// Gets the font usages in the project.
    /// </summary>
    Task<IReadOnlyList<FontUsage>> FindUsagesAsync(IProject project, CancellationToken cancellationToken = default);
}
