using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// The review items of the manifest for one product's clients: the metas and the renderer of
    /// the manifest, a publisher made for the product, and a run of the review items synchronizer.
    /// </summary>
    internal sealed class CompatibleReviewItemFactory : IReviewItemFactory
    {
        private readonly IManifestDataProvider<IReviewItemMeta> manifestDataProvider;
        private readonly ISynchronizer synchronizer;

        public event EventHandler<EventArgs> Updated
        {
            add => manifestDataProvider.Updated += value;
            remove => manifestDataProvider.Updated -= value;
        }

        public CompatibleReviewItemFactory(
            IManifestDataProvider<IReviewItemMeta> manifestDataProvider,
            IReviewItemMetaRenderer metaRenderer,
            Func<Product, IReviewItemPublisher> publisherFactory,
            ISynchronizer synchronizer,
            Product product)
        {
            this.manifestDataProvider = manifestDataProvider;
            this.synchronizer = synchronizer;
            MetaRenderer = metaRenderer;
            Publisher = publisherFactory(product);
        }

        public bool IsValid => manifestDataProvider.IsManifestAvailable;

        public IEnumerable<IReviewItemMeta> Metas => manifestDataProvider.Metas;

        public IReviewItemMetaRenderer MetaRenderer { get; }

        public IReviewItemPublisher Publisher { get; }

        public Task SynchronizeAsync() => synchronizer.SynchronizeAsync();
    }
}
