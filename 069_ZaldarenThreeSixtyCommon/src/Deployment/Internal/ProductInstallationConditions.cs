/*
 * Decides whether a product may be downloaded, installed or uninstalled, and which install mode it
 * needs, from its state, family, channel, conflicting packages and running processes. The download
 * check looks at state and then, for uninstalled products, at a conflicting package found through
 * the handler factory. The install and uninstall checks look for running products in the relevant
 * families through the process detector, leaving out Peek, Frame and Screenshot products.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Serilog;

namespace Zaldaren.ThreeSixty.Common.Deployment.Internal;

internal sealed class ProductInstallationConditions : IProductInstallationConditions
{
    private readonly IConflictingPackageHandlerFactory conflictingPackageHandlerFactory;
    private readonly ILogger logger;
    private readonly IRunningProductDetector runningProductDetector;

    public ProductInstallationConditions(IConflictingPackageHandlerFactory conflictingPackageHandlerFactory,
        ILogger logger, IRunningProductDetector runningProductDetector)
    {
        this.conflictingPackageHandlerFactory = conflictingPackageHandlerFactory;
        this.logger = logger;
        this.runningProductDetector = runningProductDetector;
    }

    public DownloadCondition CanDownload(IProduct product)
    {
        // For example, an UpToDate product is rejected unless its family can install older
        // versions, while Uninstalled and OutOfDate products always pass this check.
        if (product.State != ProductState.Uninstalled && product.State != ProductState.OutOfDate &&
            !product.Family.CanInstallOlderVersions())
        {
            logger.Error("{Product} can not be installed because it is in the {State} state. The product will not be downloaded",
                product, product.State);
            return DownloadCondition.InvalidState;
        }

        // Conflicts are looked for only on a fresh install. A conflict the handler can uninstall
        // gives RequiresUpgrade, and one it cannot gives RequiresUninstall.
        if (product.State == ProductState.Uninstalled)
        {
            var conflictingPackageHandler = conflictingPackageHandlerFactory.Create(product);
            if (conflictingPackageHandler.Detect())
            {
                if (conflictingPackageHandler.CanUninstall())
                {
                    return DownloadCondition.RequiresUpgrade;
                }

                return DownloadCondition.RequiresUninstall;
            }
        }

        return DownloadCondition.CanDownload;
    }

    public InstallCondition CanInstall(IProduct product)
    {
        // Installing the Zaldaren family is blocked by running applications from every other
        // family, not from its own.
        if (product.Family == ProductFamily.Zaldaren)
        {
            var runningZaldarenApplications = GetRunningZaldarenApplications();

            if (!runningZaldarenApplications.Any())
            {
                return InstallCondition.CanInstall;
            }

            return InstallCondition.ZaldarenApplicationsRunning;
        }

        // A Peek product installs regardless of what is running.
        if (product.Family == ProductFamily.Peek)
        {
            return InstallCondition.CanInstall;
        }

        var runningFamilialApplications = GetRunningFamilialApplications(product);
        if (!runningFamilialApplications.Any())
        {
            return InstallCondition.CanInstall;
        }

        return InstallCondition.FamilialApplicationsRunning;
    }

    public UninstallCondition CanUninstall(IProduct product)
    {
        // Only installed products, UpToDate or OutOfDate, may be uninstalled; any other state is
        // logged and rejected.
        if (product.State != ProductState.UpToDate && product.State != ProductState.OutOfDate)
        {
            logger.Error("{Product} can not be uninstalled because it is in the {State} state", product, product.State);
            return UninstallCondition.InvalidState;
        }

        if (product.Family == ProductFamily.Peek)
        {
            return UninstallCondition.CanUninstall;
        }

        var runningFamilialApplications = GetRunningFamilialApplications(product);
        if (!runningFamilialApplications.Any())
        {
            return UninstallCondition.CanUninstall;
        }

        return UninstallCondition.FamilialApplicationsRunning;
    }

    public bool RequiresInteractiveInstall(IProduct product)
    {
        // Every Master-channel product installs interactively, whatever its family.
        return product.Channel == ProductChannel.Master;
    }

    public bool RequiresPassiveInstall(IProduct product)
    {
        return RequiresPassiveInstall(product.Family);
    }

    public bool RequiresPassiveInstall(ProductFamily family)
    {
        switch (family)
        {
            case ProductFamily.Zaldaren: return true;
            case ProductFamily.Rise:
            case ProductFamily.Peek:
            case ProductFamily.Screenshot:
            case ProductFamily.Frame:
            case ProductFamily.Storyline:
                return false;
        }

        // Any family value not listed above, including an undefined one, throws.
        throw new ArgumentOutOfRangeException();
    }

    /// <summary>
    /// Used for families other than Zaldaren, where only running products of the product's own
    /// family block install or uninstall.
    /// </summary>
    public IEnumerable<Product> GetRunningFamilialApplications(IProduct product)
    {
        return GetRunningApplications([product.Family]);
    }

    /// <summary>
    /// Within the remaining families, Peek, Frame and Screenshot products are also dropped by
    /// IsSystemApplication.
    /// </summary>
    public IEnumerable<Product> GetRunningZaldarenApplications()
    {
        // Every valid family except Zaldaren and Peek, since those do not block an Zaldaren
        // install.
        return GetRunningApplications(EnumHelper.GetValidValues<ProductFamily>().Except([
            ProductFamily.Zaldaren,
            ProductFamily.Peek
        ]));
    }

    /// <summary>
    /// The query is lazy, so each enumeration checks the processes again, and Any stops at the
    /// first running product it finds.
    /// </summary>
    private IEnumerable<Product> GetRunningApplications(IEnumerable<ProductFamily> productFamilies)
    {
        return productFamilies.SelectMany(productFamily => productFamily.GetProducts())
            .Where(product => !IsSystemApplication(product) && runningProductDetector.IsProductRunning(product));
    }

    /// <summary>
    /// These products never count as blocking, even when their own family is being checked.
    /// </summary>
    private static bool IsSystemApplication(Product product)
    {
        return product is Product.Peek or Product.Frame or Product.Screenshot;
    }
}
