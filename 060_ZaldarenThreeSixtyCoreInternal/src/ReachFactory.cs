/*
 * Exposes, unchanged, the reach publisher passed to its constructor.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ReachFactory : IReachFactory
    {
        public IReachPublisher Publisher { get; }

        public ReachFactory(IReachPublisher publisher)
        {
            Publisher = publisher;
        }
    }
}
