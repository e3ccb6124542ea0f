/*
 * Stores the notification manifest through ManifestPersistence, with NotificationManifest as the
 * concrete type, RubyCaseJsonConvertSerializer as the format, a cryptor built from Password, and
 * containerNames.NotificationManifest as its container.
 */
using System;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal sealed class NotificationsPersistence : ManifestPersistence<INotificationManifest, NotificationManifest>
{
    /// <summary>
    /// Passed to cryptorFactory.Create, so it selects the cryptor applied to the stored manifest.
    /// </summary>
    private const String Password = "<notifications-manifest-password>";

    public NotificationsPersistence(IPersistence persistence,
                                    IPersistencePathFactory persistencePathFactory,
                                    IContainerNames containerNames,
                                    ICryptorFactory cryptorFactory,
                                    IErrorReporter errorReporter)
        : base(persistence, persistencePathFactory, containerNames,
               new RubyCaseJsonConvertSerializer(),
               cryptorFactory.Create(Password), errorReporter, containerNames.NotificationManifest)
    {
    }
}
