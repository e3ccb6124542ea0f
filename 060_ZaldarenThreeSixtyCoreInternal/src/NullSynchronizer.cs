/*
 * A Synchronizer whose SynchronizeCoreAsync does no work and completes at once.
 */
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal sealed class NullSynchronizer : Synchronizer
{
    protected override Task SynchronizeCoreAsync(System.Threading.CancellationToken cancellationToken) => Task.FromResult(true);
}
