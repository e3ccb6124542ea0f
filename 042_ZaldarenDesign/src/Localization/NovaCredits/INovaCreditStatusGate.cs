/*
 * Credit status gate: EvaluateAsync and PeekAsync both return a gate result, and the cancellation
 * token is optional.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.Localization.NovaCredits;

public interface INovaCreditStatusGate
{
    Task<NovaCreditGateResult> EvaluateAsync(CancellationToken cancellationToken = default);

    Task<NovaCreditGateResult> PeekAsync(CancellationToken cancellationToken = default);
}
