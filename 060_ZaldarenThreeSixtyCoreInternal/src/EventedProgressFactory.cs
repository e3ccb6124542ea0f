/*
 * Each call creates a new EventedProgress, so callers never share handlers.
 */
namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class EventedProgressFactory : IEventedProgressFactory
    {
        public IEventedProgress<T> Create<T>()
        {
            return new EventedProgress<T>();
        }
    }
}
