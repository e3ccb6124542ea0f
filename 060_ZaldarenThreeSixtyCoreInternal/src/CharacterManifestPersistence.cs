using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class CharacterManifestPersistence : PackageManifestPersistence<ICharacterManifest, CharacterManifest>
    {
        private const string Password = "<CHARACTER_MANIFEST_PASSWORD>";

        public CharacterManifestPersistence(
            IPersistence persistence,
            IPersistencePathFactory persistencePathFactory,
            IContainerNames containerNames,
            ICryptorFactory cryptorFactory,
            IErrorReporter errorReporter)
            : base(persistence,
                   persistencePathFactory,
                   containerNames,
                   new RubyCaseJsonConvertSerializer(),
                   cryptorFactory.Create(Password), errorReporter, containerNames.CharacterManifest)
        {
        }
    }
}
