/*
 * Builds product view models from groups of product metadata. Each product receives the shared
 * services, an installer resolved from the group's family and a logger scoped to its own type.
 * Create handles a single group and also gives it a progress manager for that family, while
 * CreateUpgradingProduct takes two lists, metas32 and metas64, and resolves the installer from
 * metas64. Both methods first check that all supplied metas share one family and channel and throw
 * ArgumentException otherwise.
 */
using System.Collections.Generic;
using System.Linq;

using Zaldaren.ApplicationDispatcher;
using Zaldaren.Linq;
using Zaldaren.ThreeSixty.Model;

using JetBrains.Annotations;

using Serilog;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    /// <summary>
    /// Marks the class as used implicitly, so JetBrains analysis does not report it as unused.
    /// </summary>
    [UsedImplicitly]
    internal sealed class ProductFactory : IProductFactory
    {
        private readonly IProductInstallerResolver productInstallerResolver;
        private readonly IProductStateDetector productStateDetector;
        private readonly IProductProgressManagerFactory productProgressManagerFactory;
        private readonly IProductUpdateSettings productUpdateSettings;
        private readonly IMessageDispatcher messageDispatcher;
        private readonly IProductReleaseFactory productReleaseFactory;
        private readonly ILogger logger;

        public ProductFactory(
            IProductInstallerResolver productInstallerResolver,
            IProductStateDetector productStateDetector,
            IProductProgressManagerFactory productProgressManagerFactory,
            IProductUpdateSettings productUpdateSettings,
            IMessageDispatcher messageDispatcher,
            IProductReleaseFactory productReleaseFactory,
            ILogger logger)
        {
            this.productInstallerResolver = productInstallerResolver;
            this.productStateDetector = productStateDetector;
            this.productProgressManagerFactory = productProgressManagerFactory;
            this.productUpdateSettings = productUpdateSettings;
            this.messageDispatcher = messageDispatcher;
            this.productReleaseFactory = productReleaseFactory;
            this.logger = logger;
        }

        public INotifiableProduct Create(IEnumerable<IProductMeta> productMetas)
        {
            // An argument that is already a List is reused as is, so the sequence is not
            // enumerated again across EnsureConsistency, the First calls and Product. Empty input
            // passes the check, because it has zero distinct pairs, and First then throws
            // InvalidOperationException.
            var metas = productMetas as List<IProductMeta> ?? productMetas.ToList();
            EnsureConsistency(metas);

            return new Product(
                metas,
                this.productInstallerResolver.Resolve(metas.First().ProductFamily),
                this.productStateDetector,
                this.productProgressManagerFactory.Create(metas.First().ProductFamily),
                this.productUpdateSettings,
                this.messageDispatcher,
                this.productReleaseFactory,
                this.logger.ForContext<Product>());
        }

        public InPlaceUpgradingProduct CreateUpgradingProduct(List<IProductMeta> metas32, List<IProductMeta> metas64)
        {
            // The check runs over both lists together, so the two lists must also match each other
            // in family and channel. An empty metas64 makes First throw below.
            EnsureConsistency(metas32.Concat(metas64).ToList());

            return new InPlaceUpgradingProduct(
                metas32,
                metas64,
                this.productInstallerResolver.Resolve(metas64.First().ProductFamily),
                this.productStateDetector,
                this.productUpdateSettings,
                this.messageDispatcher,
                this.productReleaseFactory,
                this.logger.ForContext<InPlaceUpgradingProduct>());
        }

        private static void EnsureConsistency(List<IProductMeta> productMetas)
        {
            // Anonymous types compare by property values, so Distinct merges metas with the same
            // family and channel. For example, three versions in one family on the same channel
            // give one pair and pass, but adding one meta on another channel gives two pairs and
            // throws, listing every meta as family, channel and version separated by "; ".
            var productMetaFamilyAndChannels = productMetas.Select(
                                                                meta => new
                                                                        {
                                                                            Family = meta.ProductFamily,
                                                                            Channel = meta.ProductChannel
                                                                        })
                                                            .Distinct()
                                                            .ToList();

            if (productMetaFamilyAndChannels.Count > 1)
            {
                throw new System.ArgumentException(
                    "When constructing a Product, all provided product metas must be in the same family and channel. Actual:"
                    + System.Environment.NewLine
                    + string.Join("; ", productMetas.Select(
                        meta => $"{meta.ProductFamily} {meta.ProductChannel} {meta.Version}")),
                    nameof(productMetas));
            }
        }
    }
}
