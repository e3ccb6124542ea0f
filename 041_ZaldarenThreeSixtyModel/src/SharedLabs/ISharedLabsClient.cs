using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model.SharedLabs;

/// <summary>
///     Client for the shared labs API.
/// </summary>
public interface ISharedLabsClient
{
    /// <summary>
    ///     Reads the shared labs snapshot.
    /// </summary>
    Task<SharedLabsFetchResult> GetSharedLabsAsync(CancellationToken cancellationToken = default);

    /// <summary>
    ///     Records the change of one lab feature.
    /// </summary>
    Task<SharedLabsUpdateResult> SetSharedLabsFeatureEnabledAsync(string labsKey, bool isEnabled, CancellationToken cancellationToken = default);
}
