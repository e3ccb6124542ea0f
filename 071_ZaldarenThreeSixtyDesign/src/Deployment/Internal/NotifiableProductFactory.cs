/*
 * Builds NotifiableProduct instances from a set of product metas. It first checks that every meta
 * shares one family and channel, then resolves the installer and progress manager for that family
 * and passes the shared services through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using Serilog;

namespace Zaldaren.ThreeSixty.Design.Deployment.Internal;

internal sealed class NotifiableProductFactory : INotifiableProductFactory
{
    public NotifiableProductFactory(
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
        // An input that is already a List is used as is; anything else is enumerated once into a
        // list, so later passes do not enumerate the source again.
        var list = productMetas as List<IProductMeta> ?? productMetas.ToList();
        EnsureConsistency(list);

        // The first meta's family picks the installer and the progress manager, and the
        // consistency check makes every meta's family the same. An empty input passes that check,
        // then First throws InvalidOperationException.
        return new NotifiableProduct(
            list,
            productInstallerResolver.Resolve(list.First().ProductFamily),
            productStateDetector,
            productProgressManagerFactory.Create(list.First().ProductFamily),
            productUpdateSettings,
            messageDispatcher,
            productReleaseFactory,
            logger.ForContext<NotifiableProduct>());
    }

    public void EnsureConsistency(List<IProductMeta> productMetas)
    {
        // The anonymous type compares by value, so Distinct counts family and channel pairs while
        // versions may differ. For example, metas (A, Stable, 1.0) and (A, Beta, 1.1) give two
        // pairs and throw, with the message listing "A Stable 1.0; A Beta 1.1".
        if (productMetas
                .Select(meta => new { meta.ProductFamily, meta.ProductChannel })
                .Distinct()
                .Count() > 1)
        {
            throw new ArgumentException(
                "When constructing a NotifiableProduct, all provided product metas must be in the same family and channel. Actual:" +
                Environment.NewLine + string.Join("; ", productMetas.Select(meta =>
                    $"{meta.ProductFamily} {meta.ProductChannel} {meta.Version}")), nameof(productMetas));
        }
    }

    #region Fields

    private readonly IProductInstallerResolver productInstallerResolver;
    private readonly IProductStateDetector productStateDetector;
    private readonly IProductProgressManagerFactory productProgressManagerFactory;
    private readonly IProductUpdateSettings productUpdateSettings;
    private readonly IMessageDispatcher messageDispatcher;
    private readonly IProductReleaseFactory productReleaseFactory;
    private readonly ILogger logger;

    #endregion Fields
}
