/*
 * Bundles the character library, the two creator factories, the renderers, the configuration
 * factory, the character map and the localizer into one ICharacterFactory, and exposes each as a
 * read-only property. The creator factories are built at construction by calling the supplied
 * delegates with the same localizer this object stores, so they share its culture setup. IsValid
 * requires at least one metadata entry in the library and a valid localizer.
 */
using System;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class CharacterFactory : ICharacterFactory
    {
        private readonly ICharacterLibrary characterLibrary;
        private readonly IIllustratedCharacterFactory illustratedCharacterFactory;
        private readonly IPhotographicCharacterFactory photographicCharacterFactory;
        private readonly IIllustratedCharacterRenderer illustratedCharacterRenderer;
        private readonly IPhotographicCharacterRenderer photographicCharacterRenderer;
        private readonly ICharacterMetaRenderer characterMetaRenderer;
        private readonly ICharacterConfigurationFactory characterConfigurationFactory;
        private readonly ICharacterMap characterMap;
        private readonly ILocalizer localizer;

        public ICharacterLibrary Library => characterLibrary;

        /// <summary>
        /// This explicit implementation lets the generic package factory interface reach the same
        /// library instance through the base metadata type.
        /// </summary>
        IPackageLibrary<ICharacterMeta> IPackageFactory<ICharacterMeta>.Library => Library;

        public IIllustratedCharacterFactory IllustratedCharacterFactory => illustratedCharacterFactory;

        public IPhotographicCharacterFactory PhotographicCharacterFactory => photographicCharacterFactory;

        public IIllustratedCharacterRenderer IllustratedCharacterRenderer => illustratedCharacterRenderer;

        public IPhotographicCharacterRenderer PhotographicCharacterRenderer => photographicCharacterRenderer;

        public ICharacterMetaRenderer CharacterMetaRenderer => characterMetaRenderer;
        public ICharacterConfigurationFactory CharacterConfigurationFactory => characterConfigurationFactory;

        public ICharacterMap CharacterMap => characterMap;

        public ILocalizer Localizer => localizer;

        /// <summary>
        /// Metas.Any() is evaluated each time this property is read. An empty library makes the
        /// factory invalid even when the localizer is valid.
        /// </summary>
        public bool IsValid => characterLibrary.Metas.Any() && localizer.IsValid;

        public CharacterFactory(
            ICharacterLibrary characterLibrary,
            Func<ILocalizer, IIllustratedCharacterFactory> illustratedCharacterFactory,
            Func<ILocalizer, IPhotographicCharacterFactory> photographicCharacterFactory,
            IIllustratedCharacterRenderer illustratedCharacterRenderer,
            IPhotographicCharacterRenderer photographicCharacterRenderer,
            ICharacterMetaRenderer characterMetaRenderer,
            ICharacterConfigurationFactory characterConfigurationFactory,
            ICharacterMap characterMap, 
            ILocalizer localizer)
        {
            this.characterLibrary = characterLibrary;
            // Each delegate is invoked exactly once here, and only its result is kept. The factory
            // instances therefore stay fixed for this object's lifetime, and later changes to what
            // a delegate would return have no effect.
            this.illustratedCharacterFactory = illustratedCharacterFactory(localizer);
            this.photographicCharacterFactory = photographicCharacterFactory(localizer);
            this.illustratedCharacterRenderer = illustratedCharacterRenderer;
            this.photographicCharacterRenderer = photographicCharacterRenderer;
            this.characterMetaRenderer = characterMetaRenderer;
            this.characterConfigurationFactory = characterConfigurationFactory;
            this.characterMap = characterMap;
            this.localizer = localizer;
        }
    }
}
