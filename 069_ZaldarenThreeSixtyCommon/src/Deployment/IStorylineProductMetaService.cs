/*
 * Declares condition and operation enums for install and uninstall decisions, plus a service that
 * narrows product metas to the current channel and architecture.
 */
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
    public enum UninstallCondition
    {
        InvalidState,
        FamilialApplicationsRunning,
        CanUninstall,

        // The 360 app's names for the conditions above.
        CannotUninstall = InvalidState,
        VerifyFamilyIsNotRunning = FamilialApplicationsRunning
    }

    public enum InstallCondition
    {
        ZaldarenApplicationsRunning,
        FamilialApplicationsRunning,
        CanInstall,

        // The 360 app's names for the conditions above.
        VerifyApplicationsAreNotRunning = ZaldarenApplicationsRunning,
        VerifyFamilyIsNotRunning = FamilialApplicationsRunning,
        /// <summary>
        /// Clear has the same value as CanInstall, so both names pass the same equality checks.
        /// </summary>
        Clear = CanInstall
    }

    public enum ProductOperation
    {
        None,
        Download,
        Install,
        Uninstall,

        // The 360 app's names for no operation.
        Unspecified = None,
        /// <summary>
        /// Unspecified and NoOperation both equal None, which is 0, so a default ProductOperation
        /// matches all three names.
        /// </summary>
        NoOperation = None
    }

    public interface IStorylineProductMetaService
    {
        List<IProductMeta> FilterForCurrentChannelAndArch(IEnumerable<IProductMeta> productMetas);
    }
}
