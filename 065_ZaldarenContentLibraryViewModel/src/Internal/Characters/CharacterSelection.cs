/*
 * Abstract base for a character selection that keeps an optional character id for subclasses,
 * which supply the resulting configuration; the parameterless constructor leaves the id null.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    internal abstract class CharacterSelection : ICharacterSelection
    {
        protected string characterId;

        protected CharacterSelection()
        {
        }

        protected CharacterSelection(string characterId)
        {
            this.characterId = characterId;
        }

        public abstract ICharacterConfiguration Configuration { get; }
    }
}
