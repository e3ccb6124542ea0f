/*
 * Wraps the installed-packages downgrade handler with the bootstrapper model's display mode and
 * logging. Eligibility is refused outright in Full display mode and is otherwise decided by the
 * inner handler. UninstallForDowngrade does not check eligibility itself, so that check is up to
 * the caller.
 */
using Zaldaren.Desktop.InstalledPackages;

namespace Zaldaren.Bootstrapper.Application
{
    internal sealed class DowngradePackageHandler : IDowngradePackageHandler
    {
        private readonly ILogger logger;
        private readonly Zaldaren.Bootstrapper.Application.Models.IModel model;
        private readonly Zaldaren.Desktop.InstalledPackages.IDowngradePackageHandler downgradePackageHandler;

        public DowngradePackageHandler(
            ILogger logger,
            Zaldaren.Bootstrapper.Application.Models.IModel model,
            Zaldaren.Desktop.InstalledPackages.IDowngradePackageHandler downgradePackageHandler)
        {
            this.logger = logger;
            this.model = model;
            this.downgradePackageHandler = downgradePackageHandler;
        }

        public bool IsDowngradeEligible()
        {
            // An automatic downgrade is only performed when the installer is not interactive.
            if (model.Display == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Display.Full)
            {
                logger.Log("Cannot perform automatic downgrade when running an interactive installer.");
                return false;
            }

            return downgradePackageHandler.IsDowngradeEligible();
        }

        public void UninstallForDowngrade()
        {
            logger.Log("Attempting silent uninstall for downgrade...");
            // There is no exception handling here. A failure in the inner uninstall propagates,
            // and the completion message is not logged.
            downgradePackageHandler.UninstallForDowngrade();
            logger.Log("Uninstall for downgrade complete");
        }
    }
}
