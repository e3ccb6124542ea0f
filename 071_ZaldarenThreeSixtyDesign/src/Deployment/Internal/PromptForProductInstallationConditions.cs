/*
 * Turns the download, install and uninstall conditions reported by IProductInstallationConditions
 * into a yes/no answer, asking the user through a link message box where the condition calls for
 * it. Upgrade and uninstall conditions show a single message. Process conflicts enter a loop that
 * re-queries the running products after each Retry and gives up on Cancel. The retry prompts use a
 * single-product or multi-product wording depending on how many products are running. Before the
 * install check of a desktop-app product, the peek lifetime manager is stopped.
 */
using System.Linq;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace Zaldaren.ThreeSixty.Design.Deployment.Internal
{
    internal sealed partial class PromptForProductInstallationConditions : IPromptForProductInstallationConditions
    {
        private readonly IProductInstallationConditions productInstallationConditions;
        private readonly IWpfLinkMessageBox messageBox;
        private readonly IPeekLifetimeManager peekLifetimeManager;

        public PromptForProductInstallationConditions(IProductInstallationConditions productInstallationConditions,
            IWpfLinkMessageBox messageBox, IPeekLifetimeManager peekLifetimeManager)
        {
            this.productInstallationConditions = productInstallationConditions;
            this.messageBox = messageBox;
            this.peekLifetimeManager = peekLifetimeManager;
        }

        /// <summary>
        /// Only RequiresUpgradePrompt depends on the user's answer; RequiresUninstallPrompt just
        /// informs and always yields false. A value outside the four named cases throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public bool CanDownload(IProduct product)
        {
            return productInstallationConditions.CanDownload(product) switch
            {
                DownloadCondition.CantDownload => false,
                DownloadCondition.RequiresUpgradePrompt => ShowUpgradeMessageBox(product),
                DownloadCondition.RequiresUninstallPrompt => ShowUninstallMessageBox(product),
                DownloadCondition.CanDownload => true,
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        public bool CanInstall(IProduct product)
        {
            if (product.Family == Zaldaren.Model.ProductFamily.DesktopApp)
            {
                // This runs before the conditions are queried. Nothing in this method restarts the
                // manager, even when the result is false.
                this.peekLifetimeManager.Stop();
            }

            // MustClearProcesses shows retry prompts until no familial application runs or the
            // user cancels. CantInstall delegates to EnsureZaldarenApplicationsAreNotRunning.
            return productInstallationConditions.CanInstall(product) switch
            {
                InstallCondition.CantInstall => EnsureZaldarenApplicationsAreNotRunning(product),
                InstallCondition.MustClearProcesses => EnsureFamilialApplicationsAreNotRunning(product, InstallPromptForRetry),
                InstallCondition.CanInstall => true,
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// Unlike CanInstall, the blocking case returns false at once with no prompt, and the peek
        /// lifetime manager is never stopped here.
        /// </summary>
        public bool CanUninstall(IProduct product)
        {
            return productInstallationConditions.CanUninstall(product) switch
            {
                UninstallCondition.CantUninstall => false,
                UninstallCondition.MustClearProcesses => EnsureFamilialApplicationsAreNotRunning(product, UninstallPromptForRetry),
                UninstallCondition.CanUninstall => true,
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// GetValueOrDefault turns a null dialog result into false, so only a true answer allows
        /// the download.
        /// </summary>
        private bool ShowUpgradeMessageBox(IProduct product)
        {
            return this.messageBox.Show(
                Properties.Resources.UpgradeOldVersions,
                string.Format(Properties.Resources.InstallationWillUpgradePreviouslyInstalledVersionsFormat, product.GetChannelVersionedProductName(), product.Family),
                LinkMessageBoxButtons.YesNo,
                MessageBoxImage.Information).GetValueOrDefault();
        }

        /// <summary>
        /// The box offers only OK and its result is discarded, so the download is refused however
        /// the dialog is dismissed.
        /// </summary>
        private bool ShowUninstallMessageBox(IProduct product)
        {
            this.messageBox.Show(
                Properties.Resources.UninstallOldVersions,
                string.Format(Properties.Resources.ConflictingVersionCurrentlyInstalledFormat, product.Family),
                LinkMessageBoxButtons.OK,
                MessageBoxImage.Information);

            return false;
        }

        /// <summary>
        /// The lambda captures the product so that every retry pass asks the conditions object
        /// afresh instead of reusing the previous list.
        /// </summary>
        private bool EnsureFamilialApplicationsAreNotRunning(IProduct product, Func<IEnumerable<Zaldaren.Model.Product>, IProduct, bool> promptForRetry)
        {
            return EnsureApplicationsAreNotRunning(product, () => this.productInstallationConditions.GetRunningFamilialApplications(product), promptForRetry);
        }

        /// <summary>
        /// Each pass queries the running products, returns true if there are none, and otherwise
        /// prompts; a true answer repeats the query and a false answer ends with false. There is no
        /// retry limit. Example: with two products running, the user closes one and clicks Retry;
        /// the second pass finds one and prompts with the single-product wording; after the second
        /// is closed, the third pass finds none and returns true.
        /// </summary>
        private static bool EnsureApplicationsAreNotRunning(IProduct product, Func<IEnumerable<Zaldaren.Model.Product>> getRunningProducts, Func<IEnumerable<Zaldaren.Model.Product>, IProduct, bool> promptForRetry)
        {
            IEnumerable<Zaldaren.Model.Product> runningProducts;
            do
            {
                // ToList takes one snapshot, so Any and the prompt see the same products instead
                // of enumerating the source twice.
                runningProducts = getRunningProducts().ToList();

                if (runningProducts.Any() == false)
                {
                    return true;
                }
            }
            while (promptForRetry(runningProducts, product));

            // Reached only when the prompt returned false: Cancel, or a null dialog result mapped
            // to false.
            return false;
        }

        /// <summary>
        /// With exactly one running product, the single-product format puts its parent process name
        /// first. Any other count uses the list format with the target product name first. From
        /// EnsureApplicationsAreNotRunning the list is never empty.
        /// </summary>
        private bool InstallPromptForRetry(IEnumerable<Zaldaren.Model.Product> runningProducts, IProduct targetProduct)
        {
            // The sequence is reused only when it is already an array. The List built in
            // EnsureApplicationsAreNotRunning is not an array, so it is copied here.
            var enumerable = runningProducts as Zaldaren.Model.Product[] ?? runningProducts.ToArray();

            return enumerable.Length != 1 ? this.messageBox.Show(
                    Properties.Resources.InstallFailure,
                    string.Format(Properties.Resources.InstallRunningProductsDetectedFormat, targetProduct.GetChannelVersionedProductName(), BuildRunningProductList(enumerable)),
                    LinkMessageBoxButtons.RetryCancel,
                    MessageBoxImage.Stop).GetValueOrDefault() :
                this.messageBox.Show(
                    Properties.Resources.InstallFailure,
                    string.Format(Properties.Resources.InstallRunningProductDetectedFormat, enumerable.Single().GetParentProcessNameAttribute(), targetProduct.GetChannelVersionedProductName()),
                    LinkMessageBoxButtons.RetryCancel,
                    MessageBoxImage.Stop).GetValueOrDefault();
        }

        /// <summary>
        /// Same branching as InstallPromptForRetry, but with the uninstall caption and format
        /// strings.
        /// </summary>
        private bool UninstallPromptForRetry(IEnumerable<Zaldaren.Model.Product> runningProducts, IProduct targetProduct)
        {
            var enumerable = runningProducts as Zaldaren.Model.Product[] ?? runningProducts.ToArray();

            return enumerable.Length != 1 ? this.messageBox.Show(
                    Properties.Resources.UninstallFailure,
                    string.Format(Properties.Resources.UninstallRunningProductsDetectedFormat, targetProduct.GetChannelVersionedProductName(), BuildRunningProductList(enumerable)),
                    LinkMessageBoxButtons.RetryCancel,
                    MessageBoxImage.Stop).GetValueOrDefault() :
                this.messageBox.Show(
                    Properties.Resources.UninstallFailure,
                    string.Format(Properties.Resources.UninstallRunningProductDetectedFormat, enumerable.Single().GetParentProcessNameAttribute(), targetProduct.GetChannelVersionedProductName()),
                    LinkMessageBoxButtons.RetryCancel,
                    MessageBoxImage.Stop).GetValueOrDefault();
        }

        /// <summary>
        /// Each parent process name is followed by a line terminator. For products named A and B
        /// the result is A, newline, B, newline, including the trailing line break.
        /// </summary>
        private static string BuildRunningProductList(IEnumerable<Zaldaren.Model.Product> runningProducts)
        {
            return runningProducts.Aggregate(
                    new StringBuilder(),
                    (builder, product) => builder.AppendLine(product.GetParentProcessNameAttribute()))
                .ToString();
        }
    }
}
