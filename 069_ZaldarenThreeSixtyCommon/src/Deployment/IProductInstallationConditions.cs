/*
 * Contract for the checks that decide whether a product may be downloaded, installed or
 * uninstalled, which install mode it needs, and which products are currently running and could
 * block it.
 */
using System.Collections.Generic;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment;

public interface IProductInstallationConditions
{
    DownloadCondition CanDownload(IProduct product);
    InstallCondition CanInstall(IProduct product);
    UninstallCondition CanUninstall(IProduct product);
    bool RequiresInteractiveInstall(IProduct product);
    bool RequiresPassiveInstall(IProduct product);
    bool RequiresPassiveInstall(ProductFamily family);
    IEnumerable<Product> GetRunningFamilialApplications(IProduct product);
    IEnumerable<Product> GetRunningZaldarenApplications();
}
