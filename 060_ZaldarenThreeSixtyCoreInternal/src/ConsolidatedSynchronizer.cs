/*
 * Synchronizes several synchronizers as one: the core step starts every child's SynchronizeAsync
 * at once and completes when all have finished.
 */
namespace Zaldaren.ThreeSixty.Core.Internal
{
    using Serilog;
    using Serilog.Events;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using System.Linq;

    internal sealed class ConsolidatedSynchronizer : Zaldaren.ThreeSixty.Core.Internal.Synchronizer
    {
        private readonly IEnumerable<ISynchronizer> synchronizers;

        public ConsolidatedSynchronizer(IEnumerable<ISynchronizer> synchronizers)
        {
            this.synchronizers = synchronizers;
        }

        protected override async Task SynchronizeCoreAsync(CancellationToken cancellationToken)
        {
            // Task.WhenAll waits for all children even if one fails, and awaiting it then throws
            // the failure; ConfigureAwait(false) resumes off the captured context.
            await Task.WhenAll(synchronizers.Select(synchronizer => synchronizer.SynchronizeAsync())).ConfigureAwait(false);
        }
    }
}
