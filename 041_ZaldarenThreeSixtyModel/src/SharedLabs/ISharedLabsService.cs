using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model.SharedLabs;

/// <summary>
///     The client-side front for shared labs.
/// </summary>
public interface ISharedLabsService
{
    /// <summary>
    ///     Submits one lab change and waits for the product to accept it.
    /// </summary>
    Task<SharedLabsUpdateResult> SetEnabledAsync(string userId, bool isStage, string labsKey, bool isEnabled, CancellationToken cancellationToken = default);

    /// <summary>
    ///     Waits for the account snapshot to be refreshed.
    /// </summary>
    Task<bool> WaitForRefreshAsync(string userId, TimeSpan timeout, CancellationToken cancellationToken = default);
}
