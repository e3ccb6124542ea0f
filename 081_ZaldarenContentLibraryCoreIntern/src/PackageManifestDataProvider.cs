/*
 * Extends the generic manifest data provider for package manifests by also keeping the manifest's
 * Localization. Whenever UpdateManifest runs, the base handling goes first and Localization is
 * then taken from that same manifest.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal class PackageManifestDataProvider<T> : ManifestDataProvider<IPackageManifest<T>, T>,
                                                    IPackageManifestDataProvider<T> where T : IPackageMeta
    {
        public ILocalization Localization { get; private set; }

        public PackageManifestDataProvider(ITypePersistence<IPackageManifest<T>> manifestPersistence) : base(manifestPersistence)
        {

        }

        protected override void UpdateManifest(IPackageManifest<T> manifest)
        {
            base.UpdateManifest(manifest);
            Localization = manifest.Localization;
        }
    }
}
