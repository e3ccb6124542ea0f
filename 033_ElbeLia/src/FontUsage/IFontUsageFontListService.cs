using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.FontUsage;

/// <summary>
/// Await EnsureLoadedAsync before reading FontNames, so the list reflects the loaded fonts.
/// </summary>
internal interface IFontUsageFontListService
{
    /// <summary>
    /// Gets all available font names.
    /// </summary>
    IReadOnlyList<string> FontNames { get; }

    /// <summary>
    /// Ensures the font list is loaded.
    /// </summary>
    Task EnsureLoadedAsync(CancellationToken cancellationToken);
}
