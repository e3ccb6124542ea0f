using System.Collections.Generic;
using System.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;
using Serilog;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    /// <summary>
    /// Builds products for the desktop app, picking the installer from the product family.
    /// </summary>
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
        /// Both lists belong to one product across 32-bit and 64-bit builds. metas64 must not be
        /// empty, because First() throws on an empty list.
        /// </summary>
        private IInPlaceUpgradingProduct CreateUpgradingProduct(List<IProductMeta> metas32, List<IProductMeta> metas64)
        {
            // Consistency is checked across both lists together, so 32-bit and 64-bit metas are
            // validated as one set.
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
