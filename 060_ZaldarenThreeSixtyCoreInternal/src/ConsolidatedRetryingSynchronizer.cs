/*
 * Wraps each given synchronizer with the supplied retrying factory once, at construction, and
 * forwards Start and Cancel to every wrapper in the order they were given.
 */
namespace Zaldaren.ThreeSixty.Core.Internal
{
    using System;
    using System.Linq;
    using System.Collections.Generic;

    internal sealed class ConsolidatedRetryingSynchronizer : IRetryingSynchronizer
    {
        private readonly List<IRetryingSynchronizer> synchronizers;

        public ConsolidatedRetryingSynchronizer(IEnumerable<ISynchronizer> synchronizers, Func<ISynchronizer, IRetryingSynchronizer> retryingFactory)
        {
            // ToList runs the factory eagerly, so one wrapper is created per synchronizer and the
            // same wrappers are reused by both Start and Cancel.
            this.synchronizers = synchronizers.Select(retryingFactory).ToList();
        }

        public void Start()
        {
            foreach (var synchronizer in synchronizers)
            {
                synchronizer.Start();
            }
        }

        public void Cancel()
        {
            foreach (var synchronizer in synchronizers)
            {
                synchronizer.Cancel();
            }
        }
    }
}
