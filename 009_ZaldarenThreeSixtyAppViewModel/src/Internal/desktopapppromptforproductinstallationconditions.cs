/*
 * Turns the download, install and uninstall conditions for a product into yes-or-no answers,
 * showing message boxes where the user has to confirm or act. Download may ask to upgrade older
 * versions or report a conflicting version. Install and uninstall loop while blocking applications
 * run, offering Retry or Cancel each time. Every answer is computed synchronously and returned as
 * a completed task, and a condition value outside the handled cases throws
 * ArgumentOutOfRangeException.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Design.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;

using Zaldaren.Configuration;
using Product = Zaldaren.Model.Product;
using ProductFamily = Zaldaren.Model.ProductFamily;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using Resources = global::Zaldaren.ThreeSixty.Design.Properties.Resources;
    internal sealed class DesktopAppPromptForProductInstallationConditions : Design.Deployment.IPromptForProductInstallationConditions
    {
        private readonly IProductInstallationConditions productInstallationConditions;

        /// <summary>
        /// Used for every dialog here; its Show returns a nullable bool.
        /// </summary>
        private readonly IWpfLinkMessageBox messageBox;

        private readonly IPeekLifetimeManager peekLifetimeManager;

        public DesktopAppPromptForProductInstallationConditions(
            IProductInstallationConditions productInstallationConditions,
            IWpfLinkMessageBox messageBox,
            IPeekLifetimeManager peekLifetimeManager)
        {
            this.productInstallationConditions = productInstallationConditions;
            this.messageBox = messageBox;
            this.peekLifetimeManager = peekLifetimeManager;
        }

        public Task<bool> CanDownloadAsync(IProduct product)
        {
            // The conditions service decides the case; this class only adds the dialogs around it.
            var condition = productInstallationConditions.CanDownload(product);
            switch (condition)
            {
                case DownloadCondition.CannotDownload:
                    return Task.FromResult(false);
                case DownloadCondition.RequiresInPlaceUpgrade:
                    // The user's answer to the upgrade prompt decides whether the download goes
                    // ahead.
                    return Task.FromResult(ShowUpgradeMessageBox(product));
                case DownloadCondition.RequiresUninstall:
                    // A version conflict is only reported; the download is refused whatever button
                    // is pressed.
                    return Task.FromResult(ShowUninstallMessageBox(product));
                case DownloadCondition.CanDownload:
                    return Task.FromResult(true);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public Task<bool> CanInstallAsync(IProduct product)
        {
            if (product.Family == ProductFamily.LandaraSelfUpdate)
            {
                // The self-update family stops the peek lifetime manager before any condition is
                // checked, so it is stopped even when the install is then refused.
                peekLifetimeManager.Stop();
            }

            var condition = productInstallationConditions.CanInstall(product);
            switch (condition)
            {
                // Some installs wait for a wider set of running applications, others only for the
                // product's own family; both use the install dialog text.
                case InstallCondition.VerifyApplicationsAreNotRunning:
                    return Task.FromResult(EnsureZaldarenApplicationsAreNotRunning(product));
                case InstallCondition.VerifyFamilyIsNotRunning:
                    return Task.FromResult(EnsureFamilialApplicationsAreNotRunning(product, InstallPromptForRetry));
                case InstallCondition.CanInstall:
                    return Task.FromResult(true);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public Task<bool> CanUninstallAsync(IProduct product)
        {
            var condition = productInstallationConditions.CanUninstall(product);
            switch (condition)
            {
                case UninstallCondition.CannotUninstall:
                    return Task.FromResult(false);
                case UninstallCondition.VerifyFamilyIsNotRunning:
                    // Uninstall checks only the product's family and uses the uninstall dialog
                    // text.
                    return Task.FromResult(EnsureFamilialApplicationsAreNotRunning(product, UninstallPromptForRetry));
                case UninstallCondition.CanUninstall:
                    return Task.FromResult(true);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private bool ShowUpgradeMessageBox(IProduct product)
        {
            var result = messageBox.Show(
                Resources.UpgradeOldVersions,
                string.Format(
                    Resources.InstallationWillUpgradePreviouslyInstalledVersionsFormat,
                    product.GetChannelVersionedProductName(),
                    product.Family
                ),
                LinkMessageBoxButtons.OkCancel,
                System.Windows.MessageBoxImage.Asterisk
            );

            // A null answer from the dialog counts as false.
            return result.GetValueOrDefault();
        }

        private bool ShowUninstallMessageBox(IProduct product)
        {
            messageBox.Show(Resources.UninstallOldVersions,
                string.Format(Resources.ConflictingVersionCurrentlyInstalledFormat, product.Family),
                LinkMessageBoxButtons.Ok,
                System.Windows.MessageBoxImage.Asterisk);

            return false;
        }

        private bool EnsureFamilialApplicationsAreNotRunning(
            IProduct product,
            Func<System.Collections.Generic.IEnumerable<Product>, IProduct, bool> promptForRetry)
        {
            // The lambda re-queries the product's family on each loop pass, so applications
            // started or closed between prompts are seen.
            return EnsureApplicationsAreNotRunning(
                product,
                () => productInstallationConditions.GetRunningFamilialApplications(product),
                promptForRetry
            );
        }

        private bool EnsureZaldarenApplicationsAreNotRunning(IProduct product)
        {
            // Passed as a method group, so each pass asks again for the running applications.
            return EnsureApplicationsAreNotRunning(
                product,
                productInstallationConditions.GetRunningZaldarenApplications,
                InstallPromptForRetry
            );
        }

        /// <summary>
        /// Returns true once no blocking application runs, and false as soon as a prompt returns
        /// false; the loop has no limit, so it lasts as long as the user keeps choosing Retry while
        /// something still runs.
        /// </summary>
        private static bool EnsureApplicationsAreNotRunning(
            IProduct product,
            Func<System.Collections.Generic.IEnumerable<Product>> getRunningProducts,
            Func<System.Collections.Generic.IEnumerable<Product>, IProduct, bool> promptForRetry)
        {
            System.Collections.Generic.IEnumerable<Product> application;

            // ToList takes one snapshot per pass, so Any and the prompt see the same applications.
            while ((application = getRunningProducts().ToList()).Any())
            {
                // Only a true answer, such as Retry, keeps the loop going.
                if (promptForRetry(application, product) == false)
                {
                    return false;
                }
            }

            return true;
        }

        private bool InstallPromptForRetry(
            System.Collections.Generic.IEnumerable<Product> runningProducts,
            IProduct targetProduct)
        {
            // Reuses the sequence when it is already an array; each pass hands over a List, so a
            // copy is made.
            var runningProductsArray = runningProducts as Product[] ?? runningProducts.ToArray();
            // One running application is named in a single-product message; two or more are listed
            // one per line in the plural message.
            if (runningProductsArray.Length == 1)
            {
                // Single cannot throw here since the length is one.
                return messageBox.Show(
                        Resources.InstallFailure,
                        string.Format(
                            Resources.InstallRunningProductDetectedFormat,
                            runningProductsArray.Single().GetParentProcessNameAttribute(),
                            targetProduct.GetChannelVersionedProductName()
                        ),
                        LinkMessageBoxButtons.RetryCancel,
                        System.Windows.MessageBoxImage.Hand)
                    .GetValueOrDefault();
            }

            return messageBox.Show(
                    Resources.InstallFailure,
                    string.Format(
                        Resources.InstallRunningProductsDetectedFormat,
                        targetProduct.GetChannelVersionedProductName(),
                        BuildRunningProductList(runningProductsArray)
                    ),
                    LinkMessageBoxButtons.RetryCancel,
                    System.Windows.MessageBoxImage.Hand)
                .GetValueOrDefault();
        }

        /// <summary>
        /// Mirrors the install prompt but with the uninstall title and format strings.
        /// </summary>
        private bool UninstallPromptForRetry(
            System.Collections.Generic.IEnumerable<Product> runningProducts,
            IProduct targetProduct)
        {
            var runningProductsArray = runningProducts as Product[] ?? runningProducts.ToArray();
            if (runningProductsArray.Length == 1)
            {
                return messageBox.Show(
                        Resources.UninstallFailure,
                        string.Format(
                            Resources.UninstallRunningProductDetectedFormat,
                            runningProductsArray.Single().GetParentProcessNameAttribute(),
                            targetProduct.GetChannelVersionedProductName()
                        ),
                        LinkMessageBoxButtons.RetryCancel,
                        System.Windows.MessageBoxImage.Hand)
                    .GetValueOrDefault();
            }

            return messageBox.Show(
                    Resources.UninstallFailure,
                    string.Format(
                        Resources.UninstallRunningProductsDetectedFormat,
                        targetProduct.GetChannelVersionedProductName(),
                        BuildRunningProductList(runningProductsArray)
                    ),
                    LinkMessageBoxButtons.RetryCancel,
                    System.Windows.MessageBoxImage.Hand)
                .GetValueOrDefault();
        }

        /// <summary>
        /// Each process name goes on its own line via AppendLine, so the text ends with a line
        /// break; two products give two lines.
        /// </summary>
        private static string BuildRunningProductList(System.Collections.Generic.IEnumerable<Product> runningProducts)
        {
            return runningProducts
                .Aggregate(
                    new StringBuilder(),
                    (builder, product) => builder.AppendLine(product.GetParentProcessNameAttribute())
                )
                .ToString();
        }
    }
}
