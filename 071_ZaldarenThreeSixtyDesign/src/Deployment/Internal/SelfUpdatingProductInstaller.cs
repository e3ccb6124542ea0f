/*
 * Installs a product by running its installer through the installer service, then switching to the
 * main thread and exiting the running application. InstallCoreAsync sets InstallationStarted after
 * the installer call returns. StopAsync reads that flag, so a stop request after that point
 * returns at once instead of reaching the base class. All other dependencies go unchanged to the
 * ProductInstaller base.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.Doubles.Windows.Forms;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Zaldaren.Wpf;
using Zaldaren.Doubles.IO;
using Serilog;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.ThreeSixty.Design.Deployment.Internal
{
    internal sealed class SelfUpdatingProductInstaller : ProductInstaller, ISelfUpdatingProductInstaller
    {
        private readonly IApplication _application;
        private readonly JoinableTaskFactory _joinableTaskFactory;

        /// <summary>
        /// Overrides the base value so this installer reports that it cannot freeze a product.
        /// </summary>
        public override bool SupportsFreezing => false;

        /// <summary>
        /// Set only in InstallCoreAsync after ExecuteAsync returns and never reset, so an instance
        /// stays in the started state.
        /// </summary>
        public bool InstallationStarted { get; private set; }

        public SelfUpdatingProductInstaller(
            IPromptForProductInstallationConditions promptForProductInstallationConditions,
            IProductInstallationArguments productInstallationArguments,
            IProductDownloader productDownloader,
            IProductInstallationScheduler productInstallationScheduler,
            IProductService productService,
            IWpfLinkMessageBox messageBox,
            IInProductContent inProductContent,
            IFileSystem fileSystem,
            IApplication application,
            ILogger logger,
            JoinableTaskFactory joinableTaskFactory)
            : base(
                promptForProductInstallationConditions,
                productInstallationArguments,
                productDownloader,
                productInstallationScheduler,
                productService,
                messageBox,
                inProductContent,
                fileSystem,
                logger, false)
        {
            _application = application;
            _joinableTaskFactory = joinableTaskFactory;
        }

        protected override async Task InstallCoreAsync(IProduct product, IInstallerService installerService, string filePath)
        {
            // If this call throws, the exception propagates before InstallationStarted is set, and
            // the application keeps running.
            await installerService.ExecuteAsync(
                    filePath,
                    product,
                    ProductInstallOperation.Install,
                    ProductInstallationArguments.GetInstallArguments(product),
                    false)
                .ConfigureAwait(false);

            InstallationStarted = true;

            // The earlier ConfigureAwait(false) may leave execution on a pool thread, so the code
            // switches to the main thread before calling Exit on the application.
            await _joinableTaskFactory.SwitchToMainThreadAsync();
            _application.Exit();
        }

        protected override async Task StopAsync(IProduct product)
        {
            // Once the installer has started, the base stop logic is skipped and the task
            // completes immediately.
            if (InstallationStarted)
            {
                return;
            }

            await base.StopAsync(product).ConfigureAwait(false);
        }
    }
}
