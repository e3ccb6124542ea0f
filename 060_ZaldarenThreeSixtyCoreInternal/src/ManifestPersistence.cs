/*
 * Base for persisting one manifest type. It fixes the storage location to the named item inside
 * the manifests container and passes the serializer, cryptor and error reporter through to
 * TypePersistence.
 */
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal abstract class ManifestPersistence<TInterface, TImplementer> : TypePersistence<TInterface, TImplementer> where TImplementer : TInterface
    {
        protected ManifestPersistence(IPersistence persistence, IPersistencePathFactory persistencePathFactory, IContainerNames containerNames, ISerializer serializer, ICryptor cryptor, IErrorReporter errorReporter, string manifestItemName)
            : base(persistence, new PersistenceItem(persistencePathFactory.Create(new[] { containerNames.ManifestsContainer, manifestItemName })), serializer, cryptor, errorReporter)
        {
        }
    }
}
