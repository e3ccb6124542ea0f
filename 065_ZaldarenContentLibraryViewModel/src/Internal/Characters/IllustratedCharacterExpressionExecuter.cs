/*
 * Click action for an illustrated expression tile: it moves to the illustrated pose page whatever
 * the tile, and keeps no state beyond the notifier.
 */
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using Zaldaren.ContentLibrary.ViewModel.Characters;

    internal sealed class IllustratedCharacterExpressionExecuter : IExecuter
    {
        private readonly INotifier notifier;

        public IllustratedCharacterExpressionExecuter(INotifier notifier)
        {
            this.notifier = notifier;
        }

        public void Execute()
        {
            notifier.ChangePage(Page.IllustratedPose);
        }
    }
}
