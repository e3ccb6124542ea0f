/*
 * Decides whether conflicting installed packages block this bootstrapper run and, when they are
 * allowed to, removes them. Both public methods first run detection, then the eligibility check,
 * which needs the inner handler to report it can uninstall and the model's display mode to be
 * anything other than Full. HandleConflictingPackages then uninstalls silently, and every step is
 * logged.
 */
using Zaldaren.Desktop.InstalledPackages;

namespace Zaldaren.Bootstrapper.Application
{
    internal sealed class ConflictingPackageHandler : IConflictingPackageHandler
    {
        private readonly ILogger logger;
        private readonly Zaldaren.Bootstrapper.Application.Models.IModel model;
        private readonly Zaldaren.Desktop.InstalledPackages.IConflictingPackageHandler conflictingPackageHandler;

        public ConflictingPackageHandler(
            ILogger logger,
            Zaldaren.Bootstrapper.Application.Models.IModel model,
            Zaldaren.Desktop.InstalledPackages.IConflictingPackageHandler conflictingPackageHandler)
        {
            this.logger = logger;
            this.model = model;
            this.conflictingPackageHandler = conflictingPackageHandler;
        }

        /// <summary>
        /// Returns true when nothing conflicts or when the conflicts could be removed
        /// automatically, but never uninstalls anything. Calling it and then
        /// HandleConflictingPackages runs detection twice.
        /// </summary>
        public bool CanHandleConflictingPackages()
        {
            if (!DetectConflictingPackages())
            {
                return true;
            }

            return CanUninstallConflictingPackages();
        }

        public bool HandleConflictingPackages()
        {
            // Check whether any conflicting packages are installed.
            if (!DetectConflictingPackages())
            {
                // No conflicting packages detected, nothing to do.
                return true;
            }

            // Check whether conflicting packages can be automatically uninstalled.
            if (!CanUninstallConflictingPackages())
            {
                // Nothing is uninstalled here; CanUninstallConflictingPackages has already logged
                // the reason as an error.
                return false;
            }

            // Conflicting packages can be automatically uninstalled, attempt to do so.
            try
            {
                logger.Log("Attempting to silently uninstall conflicting packages...");
                // Silent is passed whatever the model's display mode, because the earlier check
                // has already refused Full.
                conflictingPackageHandler.Uninstall(InstallerDisplay.Silent);
                logger.Log("Conflicting packages successfully uninstalled.");

                return true;
            }
            catch (PackageUninstallException ex)
            {
                // Only PackageUninstallException becomes a false result; any other exception from
                // Uninstall reaches the caller. The {0} placeholder formats the exception's
                // ToString output.
                logger.LogError("Error uninstalling conflicting packages:\n{0}", ex);
                return false;
            }
        }

        private bool DetectConflictingPackages()
        {
            logger.Log("Checking for conflicting packages...");
            if (conflictingPackageHandler.Detect())
            {
                logger.Log("Conflicting packages detected!");
                return true;
            }

            logger.Log("No conflicting packages detected.");
            return false;
        }

        private bool CanUninstallConflictingPackages()
        {
            // The inner handler's refusal is checked before the display mode, so it is the error
            // logged when both apply.
            if (!conflictingPackageHandler.CanUninstall())
            {
                logger.LogError("Conflicting packages detected that cannot be automatically uninstalled!");
                return false;
            }

            if (model.Display == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Display.Full)
            {
                // Conflicting packages are not uninstalled automatically while the
                // current install is interacting with the user.
                logger.LogError("Conflicting packages detected during interactive install, automatic uninstall not supported!");
                return false;
            }

            return true;
        }
    }
}
