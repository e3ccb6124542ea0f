using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
    /// <summary>
    /// Only CanUninstall allows the removal to proceed; the other values give the reason it is
    /// blocked.
    /// </summary>
    public enum UninstallCondition
    {
        InvalidState,
        FamilialApplicationsRunning,
        CanUninstall
    }

    public enum InstallCondition
    {
        ZaldarenApplicationsRunning,
        FamilialApplicationsRunning,
        CanInstall
    }

    public enum ProductOperation
    {
        None,
        Download,
        Install,
        Uninstall
    }

    public interface IStorylineProductMetaService
    {
        /// <summary>
        /// Returns a new list holding only the metas matching the current release channel and
        /// processor architecture.
        /// </summary>
        List<IProductMeta> FilterForCurrentChannelAndArch(IEnumerable<IProductMeta> productMetas);
    }
}
