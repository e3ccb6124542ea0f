/*
 * Extends manifest persistence with a package-specific validity rule that is checked after
 * deserialization.
 */
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal abstract class PackageManifestPersistence<TInterface, TImplementor>: ManifestPersistence<TInterface, TImplementor>
        where TInterface : IPackageManifest
        where TImplementor: TInterface
    {
        /// <summary>
        /// Every constructor argument goes straight to the base class.
        /// </summary>
        protected PackageManifestPersistence
        (
            IPersistence persistence, 
            IPersistencePathFactory persistencePathFactory, 
            IContainerNames containerNames,
            ISerializer serializer, 
            ICryptor cryptor, 
            IErrorReporter errorReporter, 
            string manifestItemName
        ) : base(persistence, persistencePathFactory, containerNames, serializer, cryptor, errorReporter, manifestItemName)
        {
        }

        protected override bool ValidateCore(TInterface? deserializedObject)
        {
            // The localization checks run only when the base check passes, so a manifest is
            // rejected if it has no localization or if its localization reports itself invalid.
            return base.ValidateCore(deserializedObject) 
                   && deserializedObject.Localization is not null 
                   && deserializedObject.Localization.IsValid;
        }
    }
}
