/*
 * Synchronizes the product manifest through the base manifest synchronizer, using a factory that
 * always yields a NullSynchronizer. It records each run's task in SynchronizationTask, which the
 * product library exposes.
 */
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ProductManifestSynchronizer : ManifestSynchronizer<IPackageManifest<IProductMeta>,object>, IProductManifestSynchronizer
    {
        public Task SynchronizationTask { get; private set; }

        public ProductManifestSynchronizer(
            ITypePersistence<IPackageManifest<IProductMeta>> manifestPersistence, 
            IJsonClient manifestClient) 
            : base(_ => new NullSynchronizer(), manifestPersistence, manifestClient)
        {
        }

        protected override Task SynchronizeCoreAsync(CancellationToken cancellationToken)
        {
            // Replaced on every run, so readers see the latest run; it stays null until the first
            // synchronization starts.
            SynchronizationTask = base.SynchronizeCoreAsync(cancellationToken);

            return SynchronizationTask;
        }
    }
}
