/*
 * Adapts the notifier to IExecuter, so executing it (for example from the accept button) accepts
 * the window.
 */
#nullable enable
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    internal sealed class StockMediaExecutor : IExecuter
    {
        private readonly INotifier notifier;

        public StockMediaExecutor(INotifier notifier) => this.notifier = notifier;

        public void Execute() => notifier.Accept();
    }
}
