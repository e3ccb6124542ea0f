/*
 * Stores the product manifest in the product-manifest container, serialized by the ruby-case JSON
 * serializer and passed through a cryptor that the factory creates from the fixed password
 * constant.
 */
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ProductManifestPersistence : PackageManifestPersistence<IPackageManifest<IProductMeta>, ProductManifest>
    {
        private const string Password = "<PRODUCT_MANIFEST_PASSWORD>";

        public ProductManifestPersistence(
            IPersistence persistence,
            IPersistencePathFactory persistencePathFactory,
            IContainerNames containerNames,
            ICryptorFactory cryptorFactory,
            IErrorReporter errorReporter) 
            : base(persistence,
                   persistencePathFactory,
                   containerNames,
                   new RubyCaseJsonConvertSerializer(),
                   cryptorFactory.Create(Password), errorReporter, containerNames.ProductManifest)
        {
        }

        /// <summary>
        /// Every deserialized manifest passes validation at this layer.
        /// </summary>
        protected override bool ValidateCore(IPackageManifest<IProductMeta> deserializedObject)
        {
            return true;
        }
    }
}
