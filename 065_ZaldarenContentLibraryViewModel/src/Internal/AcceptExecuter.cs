/*
 * Executer that accepts by calling Accept on the injected notifier, with no state or checks of its
 * own.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class AcceptExecuter : IExecuter
    {
        private readonly INotifier notifier;

        public AcceptExecuter(INotifier notifier)
        {
            this.notifier = notifier;
        }

        public void Execute()
        {
            notifier.Accept();
        }
    }
}
