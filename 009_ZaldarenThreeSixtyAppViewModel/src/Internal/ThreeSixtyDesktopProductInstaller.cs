/*
 * Product installer whose install step ends the running application. It reuses the base
 * ProductInstaller flow, passing false as the base's final constructor argument, and replaces only
 * the core install and stop steps. After the installer service has run the install operation, the
 * class records that installation started and exits the application. From then on StopAsync skips
 * the base stop logic.
 */
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using System.Threading.Tasks;
using Serilog;
using Zaldaren.Doubles.Windows.Forms;
using Zaldaren.Doubles.IO;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class ThreeSixtyDesktopProductInstaller :
        ProductInstaller, IThreeSixtyDesktopProductInstaller
    {
        private bool installationStarted;
        private readonly IApplication application;

        public ThreeSixtyDesktopProductInstaller(
            IPromptForProductInstallationConditions promptForProductInstallationConditions,
            IProductInstallationArguments productInstallationArguments,
            IProductDownloader productDownloader,
            IProductInstallationScheduler productInstallationScheduler,
            IInstallationPathResolver installationPathResolver,
            IWpfLinkMessageBox messageBox,
            IInProductContent inProductContent,
            IFileSystem fileSystem,
            IApplication application,
            ILogger logger)
            : base(promptForProductInstallationConditions, productInstallationArguments, 
                  productDownloader, productInstallationScheduler,
                  installationPathResolver, messageBox, 
                  inProductContent, fileSystem, logger, false)
        {
            this.application = application;
        }

        /// <summary>
        /// Awaits the installer service with the product's install arguments and a trailing false,
        /// discarding the result. The flag is set only after that call completes, so an exception
        /// leaves StopAsync still running the base stop.
        /// </summary>
        protected override async Task InstallCoreAsync(IProduct product, IInstallerService installerService,
            string filePath)
        {
            _ = await installerService.ExecuteAsync(filePath, product,
                ProductInstallOperation.Install,
                ProductInstallationArguments.GetInstallArguments(product),
                false)
                .ConfigureAwait(false);

            installationStarted = true;
            application.Exit();
        }

        /// <summary>
        /// Once installation has started, the base stop is skipped while the application exits.
        /// </summary>
        protected override async Task StopAsync(IProduct product)
        {
            if (installationStarted)
                return;

            await base.StopAsync(product).ConfigureAwait(false);
        }
    }
}
