/*
 * Persists the review item manifest through the shared manifest persistence. It passes
 * RubyCaseJsonConvertSerializer, a cryptor created from the Password constant, and the
 * ReviewManifest container name.
 */
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ReviewItemManifestPersistence : ManifestPersistence<IManifest<IReviewItemMeta>, ReviewItemManifest>
    {
        private const string Password = "<REVIEW_MANIFEST_PASSWORD>";

        public ReviewItemManifestPersistence(IPersistence persistence, IPersistencePathFactory persistencePathFactory, IContainerNames containerNames, ICryptorFactory cryptorFactory, IErrorReporter errorReporter)
            : base(persistence, persistencePathFactory, containerNames, new RubyCaseJsonConvertSerializer(), cryptorFactory.Create(Password), errorReporter, containerNames.ReviewManifest)
        {
        }
    }
}
