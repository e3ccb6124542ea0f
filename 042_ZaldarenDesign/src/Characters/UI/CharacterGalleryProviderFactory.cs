/*
 * Creates the three illustrated character gallery providers, for expressions, poses and
 * perspectives, with identical dependencies. All of them share one button factory, built from the
 * facade's character library, the shared character cache factory and a cache key calculator over
 * that library. Thumbnails cached by one gallery can therefore be served to another when keys
 * match. Each provider gets a fresh RibbonPopupGallery in its own wrapper, which the provider
 * disposes along with itself.
 */
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.ThreeSixty.Facade;

using System;
using System.Drawing;

namespace Zaldaren.Design.Characters.UI
{
    public static class CharacterGalleryProviderFactory
    {
        #region Constants

        /// <summary>
        /// Static readonly, so it is built during type initialization; the facade's character
        /// factory must be available before any method here is called.
        /// </summary>
        private static readonly ICharacterGalleryButtonFactory CharacterGalleryButtonFactory = new CharacterGalleryButtonFactory(
            Factory.CharacterFactory.Library,
            Zaldaren.ContentLibrary.ViewModel.Factory.CharacterCacheFactory,
            new CacheKeyCalculator(Factory.CharacterFactory.Library));

        #endregion

        #region Methods

        /// <summary>
        /// The provider calls getCurrentConfigurationFunc at every popup, so it has to return the
        /// configuration that is current at that moment.
        /// </summary>
        public static ICharacterGalleryProvider<IIllustratedCharacterConfiguration> CreateIllustratedCharacterExpressionsGalleryProvider(
            Func<IIllustratedCharacterConfiguration> getCurrentConfigurationFunc,
            Func<IImageContainer> unavailableImageFunc,
            Size galleryViewportSize,
            int buttonContentSize)
        {
            return new
                IllustratedCharacterExpressionsGalleryProvider(
                    getCurrentConfigurationFunc,
                    unavailableImageFunc,
                    Factory.CharacterFactory,
                    CharacterGalleryButtonFactory,
                    Factory.CharacterFactory.CharacterConfigurationFactory,
                    new RibbonPopupGalleryWrapper(new RibbonPopupGallery()),
                    galleryViewportSize,
                    buttonContentSize);
        }

        public static ICharacterGalleryProvider<IIllustratedCharacterConfiguration> CreateIllustratedCharacterPosesGalleryProvider(
            Func<IIllustratedCharacterConfiguration> getCurrentConfigurationFunc,
            Func<IImageContainer> unavailableImageFunc,
            Size galleryViewportSize,
            int buttonContentSize)
        {
            return new
                IllustratedCharacterPosesGalleryProvider(
                    getCurrentConfigurationFunc,
                    unavailableImageFunc,
                    Factory.CharacterFactory,
                    CharacterGalleryButtonFactory,
                    Factory.CharacterFactory.CharacterConfigurationFactory,
                    new RibbonPopupGalleryWrapper(new RibbonPopupGallery()),
                    galleryViewportSize,
                    buttonContentSize);
        }

        public static ICharacterGalleryProvider<IIllustratedCharacterConfiguration> CreateIllustratedCharacterPerspectivesGalleryProvider(
            Func<IIllustratedCharacterConfiguration> getCurrentConfigurationFunc,
            Func<IImageContainer> unavailableImageFunc,
            Size galleryViewportSize,
            int buttonContentSize)
        {
            return new
                IllustratedCharacterPerspectivesGalleryProvider(
                    getCurrentConfigurationFunc,
                    unavailableImageFunc,
                    Factory.CharacterFactory,
                    CharacterGalleryButtonFactory,
                    Factory.CharacterFactory.CharacterConfigurationFactory,
                    new RibbonPopupGalleryWrapper(new RibbonPopupGallery()),
                    galleryViewportSize,
                    buttonContentSize);
        }

        #endregion
    }
}
