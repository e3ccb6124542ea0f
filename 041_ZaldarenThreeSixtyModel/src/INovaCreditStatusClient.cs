using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model.NovaCredits;

#nullable enable
namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Client contract that executes a remote query for Nova subscription credit.
/// </summary>
public interface INovaCreditStatusClient
{
    /// <summary>
    /// Executes the remote request and returns a status payload when available.
    /// </summary>
    Task<NovaCreditStatusResult> GetNovaCreditStatusAsync(CancellationToken cancellationToken = default);
}
