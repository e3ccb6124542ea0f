/*
 * Sends the window back to the character page when a character is removed from or unpublished in
 * the library while another page is shown. The constructor subscribes to both library events and
 * Dispose unsubscribes. Both events carry the character id and follow the same path.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using System;
    using ThreeSixty.Model;
    using ContentLibrary.ViewModel.Characters;

    internal sealed class RemovalListener : IDisposable
    {
        private readonly ICharacterLibrary characterLibrary;
        private readonly ISelection selection;
        private readonly IWindowState windowState;
        
        public RemovalListener(ICharacterLibrary characterLibrary, ISelection selection, IWindowState windowState)
        {
            this.characterLibrary = characterLibrary;
            this.selection = selection;
            this.windowState = windowState;

            RegisterForEvents();
        }

        public void Dispose() => UnregisterFromEvents();

        private void RegisterForEvents()
        {
            characterLibrary.Removed += CharacterLibraryOnRemoved;
            characterLibrary.Unpublished += CharacterLibraryOnUnpublished;
        }

        private void UnregisterFromEvents()
        {
            characterLibrary.Removed -= CharacterLibraryOnRemoved;
            characterLibrary.Unpublished -= CharacterLibraryOnUnpublished;
        }

        private void CharacterLibraryOnRemoved(object sender, EventArgs<string> eventArgs) =>
            ResetToCharacterPageIfRequired(eventArgs.Value);

        private void CharacterLibraryOnUnpublished(object sender, EventArgs<string> eventArgs) =>
            ResetToCharacterPageIfRequired(eventArgs.Value);

        private void ResetToCharacterPageIfRequired(string characterId)
        {
            // When the character page is already showing, there is nothing to reset.
            if (windowState.Page != Page.Character)
            {
                // Resets when no configuration is selected, whatever the id, or when the
                // configured character's id matches case-insensitively, for example "abc" against
                // "ABC". Removing some other character leaves the current page as it is.
                if (selection.CharacterConfiguration == null ||
                    selection.CharacterConfiguration.CharacterId.Equals(characterId, StringComparison.OrdinalIgnoreCase))
                {
                    windowState.ChangePage(Page.Character);
                }
            }
        }
    }
}
