using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model.NovaCredits;

#nullable enable
namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Service contract responsible for refreshing remote Nova credit state.
/// </summary>
public interface INovaCreditStatusService
{
    /// <summary>
    /// Executes a remote query and publishes the result to listeners.
    /// </summary>
    Task<NovaCreditStatusResult> RefreshAsync(CancellationToken cancellationToken = default);
}
