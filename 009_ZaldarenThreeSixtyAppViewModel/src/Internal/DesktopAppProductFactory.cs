/*
 * Turns product metadata into notifiable products, one per group of family, channel and
 * architecture. When 32-bit editions are turned off, Storyline metas are handled per channel, so
 * that an installed 32-bit edition is paired with its 64-bit counterpart in one in-place upgrading
 * product; every other family is grouped as usual. The state detector decides per channel whether
 * the 32-bit edition is installed, and the remaining services are only handed on to the upgrading
 * product.
 */
using System.Collections.Generic;
using System.Linq;
using ProductFamily = Zaldaren.Model.ProductFamily;
using System.Runtime.InteropServices;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;
using Serilog;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class DesktopAppProductFactory : IApplicationProductFactory
    {
        private readonly IProductInstallerResolver productInstallerResolver;

        private readonly IProductStateDetector productStateDetector;

        private readonly IIs32BitEnabledSetting is32BitEnabledSetting;

        private readonly INotifiableProductFactory notifiableProductFactory;

        private readonly IProductUpdateSettings productUpdateSettings;

        private readonly IMessageDispatcher messageDispatcher;

        private readonly IProductReleaseFactory productReleaseFactory;

        private readonly ILogger logger;

        public DesktopAppProductFactory(
            IProductInstallerResolver productInstallerResolver,
            IProductStateDetector productStateDetector,
            IIs32BitEnabledSetting is32BitEnabledSetting,
            INotifiableProductFactory notifiableProductFactory,
            IProductUpdateSettings productUpdateSettings,
            IMessageDispatcher messageDispatcher,
            IProductReleaseFactory productReleaseFactory,
            ILogger logger)
        {
            this.productInstallerResolver = productInstallerResolver;
            this.productStateDetector = productStateDetector;
            this.is32BitEnabledSetting = is32BitEnabledSetting;
            this.notifiableProductFactory = notifiableProductFactory;
            this.productUpdateSettings = productUpdateSettings;
            this.messageDispatcher = messageDispatcher;
            this.productReleaseFactory = productReleaseFactory;
            this.logger = logger;
        }

        /// <summary>
        /// One product per family, channel and architecture. With 32-bit disabled, a Storyline
        /// channel with both editions becomes one product: an upgrading product when the 32-bit
        /// edition is installed, else the 64-bit one; a channel with only the 64-bit edition gives that one,
        /// and one with only the 32-bit edition gives none.
        /// </summary>
        public IList<INotifiableProduct> CreateProducts(IEnumerable<IProductMeta> sourceProductMetas)
        {
            if (!is32BitEnabledSetting.Is32BitEnabled)
            {
                // Materialised once because the sequence is read twice below, by the filter and by
                // Except.
                var allProductMetas = sourceProductMetas as IProductMeta[] ?? sourceProductMetas.ToArray();
                // Holds every meta whose family is not Storyline, architecture-aware or not.
                var architectureAwareProducts = allProductMetas
                    .Where(meta => meta.ProductFamily != ProductFamily.Storyline)
                    .ToArray();

                // Metas without an architecture fall to default(Architecture), which is X86, so
                // here they share a group with X86 metas of the same family and channel.
                var products1 = architectureAwareProducts.GroupBy(meta => new
                    {
                        meta.ProductFamily,
                        meta.ProductChannel,
                        PlatformArchitecture = (Architecture?)((meta as IArchitectureAwareProduct)?.PlatformArchitecture ?? default(Architecture))
                    })
                    .Select(notifiableProductFactory.Create);

                // What is left is the Storyline metas, grouped by channel.
                var remainingProductMetas = allProductMetas.Except(architectureAwareProducts).GroupBy(meta => meta.ProductChannel);
                var products2 = new List<INotifiableProduct>();
                foreach (var productMetasForChannel in remainingProductMetas)
                {
                    // Within one channel, metas are split by architecture, again with
                    // non-architecture-aware ones keyed as X86.
                    var allMetasForChannel = productMetasForChannel
                        .GroupBy(meta => (Architecture?)((meta as IArchitectureAwareProduct)?.PlatformArchitecture ?? default(Architecture)))
                        .ToDictionary(group => group.Key, group => group.ToList());

                    if (allMetasForChannel.ContainsKey(Architecture.X86) && allMetasForChannel.ContainsKey(Architecture.X64))
                    {
                        // Only the 32-bit edition's install state is checked.
                        var state = productStateDetector.Detect(allMetasForChannel[Architecture.X86], ProductFamily.Storyline, productMetasForChannel.Key, Architecture.X86);
                        // Example: a channel with x86 and x64 metas whose x86 edition is detected
                        // as installed yields one upgrading product built from both lists; if it
                        // is not installed, only the x64 metas become a product and the x86 ones
                        // are dropped.
                        products2.Add(state == ProductState.NotInstalled
                            ? notifiableProductFactory.Create(allMetasForChannel[Architecture.X64])
                            : CreateUpgradingProduct(allMetasForChannel[Architecture.X86], allMetasForChannel[Architecture.X64]));
                    }
                    else if (allMetasForChannel.ContainsKey(Architecture.X64))
                    {
                        products2.Add(notifiableProductFactory.Create(allMetasForChannel[Architecture.X64]));
                    }
                }

                // Non-Storyline products come first in the list, Storyline products after them.
                var result = products1.Concat(products2).ToList();
                logger.Information("CreateProducts() Products: {res}", result);
                return result;
            }

            // With 32-bit enabled the architecture key stays nullable, so metas without an
            // architecture form their own group rather than joining X86.
            var products = sourceProductMetas.GroupBy(meta => new
                {
                    meta.ProductFamily,
                    meta.ProductChannel,
                    PlatformArchitecture = (meta as IArchitectureAwareProduct)?.PlatformArchitecture
                })
                .Select(notifiableProductFactory.Create)
                .ToList();
            logger.Information("CreateProducts() Products: {products}", products);
            return products;
        }

        private IInPlaceUpgradingProduct CreateUpgradingProduct(List<IProductMeta> metas32, List<IProductMeta> metas64)
        {
            // Both editions' metas are checked together before the product is built.
            notifiableProductFactory.EnsureConsistency(metas32.Concat(metas64).ToList());

            return new InPlaceUpgradingProduct(
                metas32,
                metas64,
                productInstallerResolver.Resolve(metas64.First().ProductFamily),
                productStateDetector,
                productUpdateSettings,
                messageDispatcher,
                productReleaseFactory,
                logger.ForContext<InPlaceUpgradingProduct>()
            );
        }
    }
}
