using Zaldaren.ProjectVisitor;
using Zaldaren.Threading;

namespace Zaldaren.Globalization.Internal
{
    /// <summary>
    /// Passes each traversal on to the inner visitor and ticks the progress: one major tick when a
    /// traversal starts, one minor tick for each node visited.
    /// </summary>
    internal sealed class TickableProgressDecorator<T> : IProjectNodeVisitor<T>
        where T : IProjectNode
    {
        private readonly ITickableProgress progress;
        private readonly IProjectNodeVisitor<T> inner;

        public TickableProgressDecorator(ITickableProgress progress, IProjectNodeVisitor<T> inner)
        {
            this.progress = progress;
            this.inner = inner;
        }

        public void OnTraversalStart()
        {
            progress.MajorTick();
            inner.OnTraversalStart();
        }

        public void Visit(T node)
        {
            inner.Visit(node);
            progress.MinorTick();
        }
    }
}
