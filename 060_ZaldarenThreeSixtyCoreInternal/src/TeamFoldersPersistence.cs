/*
 * Stores the versioned team folder list in the TeamFolderManifest container. It serialises the
 * list with RubyCaseJsonConvertSerializer and encrypts it with a cryptor created from the constant
 * password. The concrete VersionedList<TeamFolder> type backs the
 * IVersionedEnumerable<ITeamFolder> interface.
 */
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal sealed class TeamFoldersPersistence :
    ManifestPersistence<IVersionedEnumerable<ITeamFolder>, VersionedList<TeamFolder>>
{
    private const string Password = "<TEAM_FOLDERS_PERSISTENCE_PASSWORD>";

    public TeamFoldersPersistence(IPersistence persistence, IPersistencePathFactory persistencePathFactory,
        IContainerNames containerNames, ICryptorFactory cryptorFactory, Zaldaren.Model.IErrorReporter errorReporter)
        : base(persistence, persistencePathFactory, containerNames,
            new RubyCaseJsonConvertSerializer(), cryptorFactory.Create(Password),
            errorReporter, containerNames.TeamFolderManifest)
    {
    }
}
