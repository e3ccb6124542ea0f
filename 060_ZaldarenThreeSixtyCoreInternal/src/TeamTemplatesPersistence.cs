/*
 * Stores and reads the team template manifest as a versioned list of team templates, serialized
 * with the Ruby-case JSON serializer and passed through a cryptor built from the Password
 * constant, under the container named by TeamTemplateManifest.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class TeamTemplatesPersistence : ManifestPersistence<IVersionedEnumerable<ITeamTemplate>, VersionedList<TeamTemplate>>
    {
        private const string Password = "<template-package-password>";

        public TeamTemplatesPersistence(IPersistence persistence,
            IPersistencePathFactory persistencePathFactory,
            IContainerNames containerNames,
            ICryptorFactory cryptorFactory,
            Zaldaren.Model.IErrorReporter errorReporter)
            : base(persistence, persistencePathFactory, containerNames, new IO.RubyCaseJsonConvertSerializer(),
                cryptorFactory.Create(Password), errorReporter, containerNames.TeamTemplateManifest) { }
    }
}
