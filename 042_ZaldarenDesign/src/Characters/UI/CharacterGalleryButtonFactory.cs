/*
 * Builds the buttons used by the character galleries: one kind each for illustrated expressions,
 * poses and perspectives, plus a placeholder for characters that cannot be shown. The illustrated
 * buttons share this factory's cache factory and key calculator. They take the character factory
 * from the global facade rather than from a constructor argument. The injected library is used
 * only to choose the unavailable button's wording.
 */
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.Design.Properties;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Characters.UI
{
    using Resources = Zaldaren.Design.Properties.Resources;
    internal sealed class CharacterGalleryButtonFactory : ICharacterGalleryButtonFactory
    {
        #region Fields

        private readonly ICharacterLibrary characterLibrary;
        private readonly ICacheFactory cacheFactory;
        private readonly ICacheKeyCalculator cacheKeyCalculator;

        #endregion

        #region Initialization

        public CharacterGalleryButtonFactory(
            ICharacterLibrary characterLibrary,
            ICacheFactory cacheFactory,
            ICacheKeyCalculator cacheKeyCalculator)
        {
            this.characterLibrary = characterLibrary;
            this.cacheFactory = cacheFactory;
            this.cacheKeyCalculator = cacheKeyCalculator;
        }

        #endregion

        #region Methods

        public ICharacterGalleryButton CreateIllustratedCharacterExpressionButton(
            ICharacterSelectionNotifier notifier,
            IIllustratedCharacterConfiguration configuration,
            int contentDimension)
        {
            return new IllustratedCharacterExpressionGalleryButton(notifier, configuration, Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory, this.cacheFactory, this.cacheKeyCalculator, contentDimension);
        }

        public ICharacterGalleryButton CreateIllustratedCharacterPoseButton(
            ICharacterSelectionNotifier notifier,
            IIllustratedCharacterConfiguration configuration,
            int contentDimension)
        {
            return new IllustratedCharacterPoseGalleryButton(notifier, configuration, Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory, this.cacheFactory, cacheKeyCalculator, contentDimension);
        }

        /// <summary>
        /// Only the perspective button takes an enabled flag, which is passed straight through.
        /// </summary>
        public ICharacterGalleryButton CreateIllustratedCharacterPerspectiveButton(
            ICharacterSelectionNotifier notifier,
            IIllustratedCharacterConfiguration configuration,
            int contentDimension,
            bool isEnabled)
        {
            return new IllustratedCharacterPerspectiveGalleryButton(
                notifier,
                configuration,
                Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory,
                this.cacheFactory,
                this.cacheKeyCalculator,
                contentDimension,
                isEnabled);
        }

        /// <summary>
        /// A character still downloading gets the downloading message; any other unavailable
        /// character gets the not-installed message. The image comes from the caller rather than
        /// from a render.
        /// </summary>
        public ICharacterGalleryButton CreateCharacterUnavailableButton(ICharacterConfiguration configuration, IImageContainer unavailableImage)
        {
            string text = this.characterLibrary.IsDownloading(configuration.CharacterId) ? Resources.ThisCharacterIsDownloading : Resources.ThisCharacterIsNotInstalled;
            return new CharacterUnavailableGalleryButton(text, unavailableImage);
        }

        #endregion
    }
}
