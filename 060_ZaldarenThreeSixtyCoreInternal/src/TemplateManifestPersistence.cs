using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class TemplateManifestPersistence : PackageManifestPersistence<ITemplateManifest, TemplateManifest>
    {
        private const string Password = "<TEMPLATE_MANIFEST_PASSWORD>";

        public TemplateManifestPersistence(
            IPersistence persistence,
            IPersistencePathFactory persistencePathFactory,
            IContainerNames containerNames,
            ICryptorFactory cryptorFactory,
            IErrorReporter errorReporter)
            : base(persistence,
                   persistencePathFactory,
                   containerNames,
                   new RubyCaseJsonConvertSerializer(),
                   cryptorFactory.Create(Password), errorReporter, containerNames.TemplateManifest)
        {
        }
    }
}
