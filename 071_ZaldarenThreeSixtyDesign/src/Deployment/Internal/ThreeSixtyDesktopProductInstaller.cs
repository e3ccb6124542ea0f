/*
 * Specializes the general product installer for desktop-app products. Once the installer service
 * has run the install operation, it records that installation has started and exits the
 * application. That flag then makes StopAsync skip the base stop step, so the base class does not
 * run it after the installer has taken over.
 */
using System.Diagnostics.CodeAnalysis;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Zaldaren.Wpf;
using System.Threading.Tasks;
using Zaldaren.Doubles.IO;
using Zaldaren.Doubles.Windows.Forms;
using Serilog;

namespace Zaldaren.ThreeSixty.Design.Deployment.Internal
{
    internal sealed class ThreeSixtyDesktopProductInstaller : ProductInstaller, IThreeSixtyDesktopProductInstaller
    {
        /// <summary>
        /// Set only after ExecuteAsync completes and never reset, so once one install has started,
        /// this instance skips StopAsync for good.
        /// </summary>
        private bool installationStarted;
        private readonly IApplication application;

        public ThreeSixtyDesktopProductInstaller(IPromptForProductInstallationConditions promptForProductInstallationConditions,
            IProductInstallationArguments productInstallationArguments, IProductDownloader productDownloader,
            IProductInstallationScheduler productInstallationScheduler, IProductService productService,
            IWpfLinkMessageBox messageBox, IInProductContent inProductContent, IFileSystem fileSystem, IApplication application, ILogger logger)
            : base(promptForProductInstallationConditions, productInstallationArguments, productDownloader,
                productInstallationScheduler, productService, messageBox, inProductContent, fileSystem, logger, false)
        {
            this.application = application;
        }

        [SuppressMessage("Usage", "VSTHRD103:Call async methods when in an async method", Justification = "console window is spawned")]
        protected override async Task InstallCoreAsync(IProduct product, IInstallerService installerService, string filePath)
        {
            // ConfigureAwait(true) resumes on the captured synchronization context, so the flag is
            // set and Exit is called back on the context that started the install.
            await installerService
                .ExecuteAsync(filePath, product, ProductInstallOperation.Install, this.ProductInstallationArguments.GetInstallArguments(product), false)
                .ConfigureAwait(true);

            this.installationStarted = true;
            this.application.Exit();
        }

        protected override async Task StopAsync(IProduct product)
        {
            // Exit has already been requested at this point, so the base stop is bypassed. Before
            // any install has started, the base behaviour runs unchanged.
            if (installationStarted)
                return;

            await base.StopAsync(product).ConfigureAwait(false);
        }
    }
}
