/*
 * Preview model for characters that works out the display name for the current selection. When a
 * character configuration exists, the name comes from the illustrated or photographic factory,
 * looked up by character id. Otherwise the localized name of the selected character meta is used.
 * The configuration tabs and the localizer are reached only through getters that first call the
 * base CheckInitialized.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using Zaldaren.ContentLibrary.ViewModel.Characters;

    using System;
    using ThreeSixty.Model;
    using ContentLibrary.ViewModel.Characters;

    internal sealed class Preview : Preview<ICharacterMeta>, IPreview
    {
        private readonly ICharacterFactory characterFactory;
        private readonly ILocalizer localizer;

        public ITab ConfigurationTabs
        {
            get
            {
                CheckInitialized();
                return tab;
            }
        }

        private ILocalizer Localizer
        {
            get
            {
                CheckInitialized();
                return localizer;
            }
        }

        private readonly ITab tab;

        public Preview(
            IPreviewImage previewImage, 
            IAcceptButton acceptButton, 
            ISelection selection,
            IUrlHandler urlHandler, 
            IInProductContent inProductContent,
            ICharacterFactory characterFactory,
            ILocalizer localizer,
            ITab tab)
            : base(previewImage, acceptButton, selection, urlHandler, inProductContent)
        {
            this.characterFactory = characterFactory;
            this.localizer = localizer;
            this.tab = tab;
        }

        protected override void UpdateCore()
        {
            // The base Selection property is typed more generally, so it is cast to the characters
            // ISelection. The cast throws if a different selection type was supplied.
            var localSelection = (ISelection)Selection;
            if (localSelection.CharacterConfiguration != null)
            {
                switch (localSelection.CharacterConfiguration.CharacterType)
                {
                    case CharacterType.Illustrated:
                        DisplayName = characterFactory.IllustratedCharacterFactory
                            .GetName(localSelection.CharacterConfiguration.CharacterId);
                        break;
                    case CharacterType.Photographic:
                        DisplayName = characterFactory.PhotographicCharacterFactory
                            .GetName(localSelection.CharacterConfiguration.CharacterId);
                        break;
                    default:
                        // Only the two known character types have a name lookup; any other value
                        // throws instead of leaving DisplayName unchanged.
                        throw new ArgumentOutOfRangeException(nameof(CharacterType));
                }
            }
            else if (localSelection.Current != null)
            {
                // With no configuration, the meta's Name is used as the localization key. If
                // Current is also null, DisplayName keeps whatever value it had before.
                DisplayName = Localizer.GetLocalization(localSelection.Current.Name);
            }
        }
    }
}
