using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    /// <summary>
    /// The character browser's settings: the sorting and the applied filters (see
    /// <see cref="FilterBrowserSettings"/>), and the character chosen when the browser was last
    /// accepted. Opened for a new character, the browser restores the filters and chooses that
    /// character again when it is listed; opened to edit a character, it keeps that character and
    /// shows the unfiltered library.
    /// </summary>
    internal sealed class BrowserSettings : FilterBrowserSettings
    {
        private const string PreviouslySelectedCharacter = "c4f2a6d81b3e4f0a9d5c7e1b2a8f6d30";

        private readonly ISelection<ICharacterMeta> selection;

        public BrowserSettings(IWindowSettings windowSettings, IEnumerable<IFilter> availableFilters, IFilters filters,
            ISortingSelection sortingSelection, IDictionary<string, object> properties, bool editingCharacter,
            ISelection<ICharacterMeta> selection, ICharacterLibrary library, IEnumerable<IItem> characters)
            : base(windowSettings, sortingSelection, properties, availableFilters, filters, !editingCharacter)
        {
            this.selection = selection;
            if (editingCharacter || !selection.IsEmpty ||
                !Properties.TryGetValue(PreviouslySelectedCharacter, out var value) || value is not string characterId)
            {
                return;
            }

            var listed = characters.OfType<IMetaItem<ICharacterMeta>>().Any(item => item.Meta.Id == characterId);
            var meta = library.Metas.FirstOrDefault(characterMeta => characterMeta.Id == characterId);
            if (listed && meta != null)
            {
                selection.Set(meta);
            }
        }

        public override void Save()
        {
            var selected = selection.Current.FirstOrDefault();
            if (selected != null)
            {
                Properties[PreviouslySelectedCharacter] = selected.Id;
            }

            base.Save();
        }
    }
}
