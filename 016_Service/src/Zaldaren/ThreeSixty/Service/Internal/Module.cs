/*
 * Registers the desktop service's own components with Autofac: the configuration object passed in,
 * a JSON-RPC configuration factory, the service product factory, workspace path settings and an
 * assembly resolver. The product factory groups product metadata by family, channel and
 * architecture. It keeps only the desktop and PowerPoint add-in families and wraps each remaining
 * group in a ProductBase that shares the injected state detector, release factory and logger.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autofac;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Core;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;
using Zaldaren.ThreeSixty.Remoting.Server.Json;
using Serilog;

namespace Zaldaren.ThreeSixty.Service.Internal
{
    internal sealed class Module : Autofac.Module
    {
        private readonly IDesktopServiceConfiguration desktopServiceConfiguration;

        public Module(IDesktopServiceConfiguration desktopServiceConfiguration)
        {
            this.desktopServiceConfiguration = desktopServiceConfiguration;
        }

        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterInstance(desktopServiceConfiguration).AsImplementedInterfaces();
            builder.RegisterType<JsonRpcConfigurationFactory>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<ThreeSixtyServiceProductFactory>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<ThreeSixtyWorkspacePathSettings>().AsImplementedInterfaces().SingleInstance();
            // AutoActivate builds the resolver as soon as the container is built, even if nothing
            // depends on it.
            builder.RegisterType<AssemblyResolver>().SingleInstance().AutoActivate();
        }
    }

    internal sealed class ThreeSixtyServiceProductFactory : IServiceProductFactory
    {
        private readonly ILogger logger;
        private readonly IProductReleaseFactory productReleaseFactory;
        private readonly IProductStateDetector productStateDetector;

        public ThreeSixtyServiceProductFactory(ILogger logger, IProductReleaseFactory productReleaseFactory, IProductStateDetector productStateDetector)
        {
            this.logger = logger;
            this.productReleaseFactory = productReleaseFactory;
            this.productStateDetector = productStateDetector;
        }

        public IEnumerable<IProduct> CreateProducts(IEnumerable<IProductMeta> productMetas) => productMetas
            .GroupBy(meta =>
            {
                // Metadata without architecture information falls into the X86 group, so it never
                // passes the PowerPoint add-in X64 filter below.
                var arch = meta is Model.IArchitectureAwareProduct architectureAwareProduct ? architectureAwareProduct.PlatformArchitecture : Architecture.X86;
                return new { meta.ProductFamily, meta.ProductChannel, arch };
            })
            .Where(meta => AllowedProductFamilies.Contains(meta.Key.ProductFamily))
            .Where(meta => meta.Key.ProductFamily == ProductFamily.PowerPointAddIn && meta.Key.arch == Architecture.X64 ||
                meta.Key.ProductFamily != ProductFamily.PowerPointAddIn)
            .Select(grp => new ProductBase(grp, productStateDetector, productReleaseFactory, logger.ForContext<ProductBase>()));

        /// <summary>
        /// Families outside this list are dropped before the architecture check, whatever their
        /// channel.
        /// </summary>
        private static readonly ProductFamily[] AllowedProductFamilies = new[]
        {
            ProductFamily.DesktopAddIn,
            ProductFamily.PowerPointAddIn,
        };
    }
}
