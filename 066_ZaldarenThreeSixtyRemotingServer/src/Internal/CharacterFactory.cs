/*
 * Remoting facade over an in-process character factory. The constructor wraps each sub-service of
 * the given factory once in its remoting counterpart and keeps those wrappers for the object's
 * lifetime, so every read of a property returns the same instance. The three renderers can be
 * reached only through their Remoting.Model-typed properties; reading them through the
 * ThreeSixty.Model.ICharacterFactory view throws. Disposal releases the character library wrapper.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class CharacterFactory : MarshalByRefObject, Remoting.Model.ICharacterFactory, ICharacterFactory, IDisposable
    {
        private readonly CharacterLibrary characterLibrary;
        private readonly Localizer localizer;
        private readonly bool isValid;
        private readonly IllustratedCharacterFactory illustratedCharacterFactory;
        private readonly PhotographicCharacterFactory photographicCharacterFactory;
        private readonly IllustratedCharacterRenderer illustratedCharacterRenderer;
        private readonly PhotographicCharacterRenderer photographicCharacterRenderer;
        private readonly CharacterMetaRenderer characterMetaRenderer;
        private readonly CharacterConfigurationFactory characterConfigurationFactory;
        private readonly CharacterMap characterMap;

        public Remoting.Model.ICharacterLibrary Library => characterLibrary;

        /// <summary>
        /// Both explicit library views return the same wrapper, which also implements the model
        /// library interfaces.
        /// </summary>
        ThreeSixty.Model.ICharacterLibrary ICharacterFactory.Library => Library;

        IPackageLibrary<ICharacterMeta> IPackageFactory<ICharacterMeta>.Library => Library;

        public ILocalizer Localizer => localizer;

        public bool IsValid => isValid;

        public IIllustratedCharacterFactory IllustratedCharacterFactory => illustratedCharacterFactory;

        public IPhotographicCharacterFactory PhotographicCharacterFactory => photographicCharacterFactory;

        public Remoting.Model.ICharacterMetaRenderer CharacterMetaRenderer => characterMetaRenderer;

        /// <summary>
        /// Model-typed renderers are not exposed remotely; callers must use the
        /// Remoting.Model-typed property of the same name instead.
        /// </summary>
        ThreeSixty.Model.ICharacterMetaRenderer ICharacterFactory.CharacterMetaRenderer => throw new NotSupportedException();

        public Remoting.Model.IIllustratedCharacterRenderer IllustratedCharacterRenderer => illustratedCharacterRenderer;

        ThreeSixty.Model.IIllustratedCharacterRenderer ICharacterFactory.IllustratedCharacterRenderer => throw new NotSupportedException();

        public Remoting.Model.IPhotographicCharacterRenderer PhotographicCharacterRenderer => photographicCharacterRenderer;

        ThreeSixty.Model.IPhotographicCharacterRenderer ICharacterFactory.PhotographicCharacterRenderer => throw new NotSupportedException();

        public ICharacterConfigurationFactory CharacterConfigurationFactory => characterConfigurationFactory;

        public ICharacterMap CharacterMap => characterMap;

        public CharacterFactory(ThreeSixty.Model.ICharacterFactory characterFactory, IClientInfo clientInfo)
        {
            // The client info goes only to the library wrapper; none of the other wrappers receive
            // it.
            characterLibrary = new CharacterLibrary(characterFactory.Library, clientInfo);
            localizer = new Localizer(characterFactory.Localizer);
            // Validity is read once here, so a later change in the wrapped factory's validity is
            // not reflected by IsValid.
            isValid = characterFactory.IsValid;

            illustratedCharacterFactory = new IllustratedCharacterFactory(characterFactory.IllustratedCharacterFactory);
            photographicCharacterFactory = new PhotographicCharacterFactory(characterFactory.PhotographicCharacterFactory);

            illustratedCharacterRenderer = new IllustratedCharacterRenderer(characterFactory.IllustratedCharacterRenderer);
            photographicCharacterRenderer = new PhotographicCharacterRenderer(characterFactory.PhotographicCharacterRenderer);

            characterMetaRenderer = new CharacterMetaRenderer(characterFactory.CharacterMetaRenderer);

            characterConfigurationFactory = new CharacterConfigurationFactory(characterFactory.CharacterConfigurationFactory);
            characterMap = new CharacterMap(characterFactory.CharacterMap);
        }

        /// <summary>
        /// Only the library wrapper is disposed; the other wrappers and the wrapped factory are not
        /// disposed here.
        /// </summary>
        public void Dispose() => characterLibrary.Dispose();
    }
}
