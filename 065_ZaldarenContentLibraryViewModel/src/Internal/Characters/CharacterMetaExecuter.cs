/*
 * Performs the click action on a library character tile, chosen by the tile's current download
 * state. An available character opens the page for its kind, an unavailable or failed one starts a
 * download, a downloading one cancels it, and a locked one opens the character's URL. Characters
 * gives this executer and the tile the same state object, so the action follows the same state the
 * tile shows.
 */
using System;
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using Zaldaren.ContentLibrary.ViewModel.Characters;

    internal sealed class CharacterMetaExecuter : IExecuter
    {
        private readonly ICharacterLibrary characterLibrary;
        private readonly ICharacterMeta characterMeta;
        private readonly IMetaItemState metaItemState;
        private readonly INotifier notifier;
        private readonly IUrlHandler urlHandler;

        public CharacterMetaExecuter(ICharacterLibrary characterLibrary, ICharacterMeta characterMeta, IMetaItemState metaItemState, INotifier notifier, IUrlHandler urlHandler)
        {
            this.characterLibrary = characterLibrary;
            this.characterMeta = characterMeta;
            this.metaItemState = metaItemState;
            this.notifier = notifier;
            this.urlHandler = urlHandler;
        }

        public void Execute()
        {
            // Any state outside these five throws ArgumentOutOfRangeException instead of doing
            // nothing.
            switch (metaItemState.State)
            {
                case State.Available:
                    ExecuteAvailable();
                    break;
                case State.Unavailable:
                // Error falls through to a new download, so clicking a failed tile retries it.
                case State.Error:
                    StartDownload();
                    break;
                case State.Downloading:
                    CancelDownload();
                    break;
                case State.Locked:
                    OpenOnWeb();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void StartDownload()
        {
            characterLibrary.CreateDownload(characterMeta.Id);
        }

        private void CancelDownload()
        {
            characterLibrary.CancelDownload(characterMeta.Id);
        }

        private void ExecuteAvailable()
        {
            // Illustrated characters go to the expression page and photographic ones go to the
            // pose page; any other type throws.
            switch (characterMeta.CharacterType)
            {
                case CharacterType.Illustrated:
                    notifier.ChangePage(Page.IllustratedExpression);
                    break;
                case CharacterType.Photographic:
                    notifier.ChangePage(Page.PhotographicPose);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(CharacterType));
            }
        }

        private void OpenOnWeb()
        {
            urlHandler.Open(characterMeta.Url, true);
        }
    }
}
