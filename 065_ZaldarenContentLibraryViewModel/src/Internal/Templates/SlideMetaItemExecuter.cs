/*
 * Calls Accept on the notifier only when the shared meta item state is anything other than Locked,
 * so executing while the item is locked does nothing.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class SlideMetaItemExecuter : IExecuter
    {
        private readonly INotifier notifier;
        private readonly IMetaItemState metaItemState;

        public SlideMetaItemExecuter(INotifier notifier, IMetaItemState metaItemState)
        {
            this.notifier = notifier;
            this.metaItemState = metaItemState;
        }

        public void Execute()
        {
            if (this.metaItemState.State != State.Locked)
            {
                this.notifier.Accept();
            }
        }
    }
}
