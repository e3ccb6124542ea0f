/*
 * Answers per-product install questions: download, install and uninstall conditions, interactive
 * or passive installation, and which running applications relate to it.
 */
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IProductInstallationConditions
{
    DownloadCondition CanDownload(IProduct product);
    InstallCondition CanInstall(IProduct product);
    UninstallCondition CanUninstall(IProduct product);
    bool RequiresInteractiveInstall(IProduct product);
    bool RequiresPassiveInstall(IProduct product);
    /// <summary>
    /// Overload answering the passive-install question for a whole product family rather than one
    /// product.
    /// </summary>
    bool RequiresPassiveInstall(ProductFamily family);
    IEnumerable<Product> GetRunningFamilialApplications(IProduct product);
    IEnumerable<Product> GetRunningZaldarenApplications();
}
