/*
 * Installs pending Storyline updates automatically when allowed. TryUpdateStorylineAsync returns
 * false early unless the feature and the user setting are on, Storyline is not running, at least
 * one Storyline product has a downloaded update, and the installer process is running. It then
 * installs the candidates one at a time, logging progress and tracking start and failure
 * analytics. A failure of one product does not stop the rest. The whole call runs inside a tracing
 * activity, and the result is true only if at least one install completed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Zaldaren.Model;
using Zaldaren.Progress;
using SerilogTracing;
using ILogger = Serilog.ILogger;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class StorylineUpdateCoordinator : IStorylineUpdateCoordinator
    {
        private readonly Design.Deployment.IProducts products;
        private readonly Zaldaren.ThreeSixty.Common.Deployment.IProductService productService;
        private readonly global::Zaldaren.ThreeSixty.Model.InstallerService.IInstallerProcess installerProcess;
        private readonly IStorylineAutomaticUpdatesSetting storylineAutomaticUpdatesSetting;
        private readonly global::Zaldaren.ThreeSixty.Common.Deployment.IRunningProductDetector runningProductDetector;
        private readonly ISubscriptionChannelInformation subscriptionChannelInformation;
        private readonly ILegacyAnalytics analytics;
        private readonly IErrorReporter errorReporter;
        private readonly ILogger logger;

        public StorylineUpdateCoordinator(
            Design.Deployment.IProducts products,
            Zaldaren.ThreeSixty.Common.Deployment.IProductService productService,
            global::Zaldaren.ThreeSixty.Model.InstallerService.IInstallerProcess installerProcess,
            IStorylineAutomaticUpdatesSetting storylineAutomaticUpdatesSetting,
            global::Zaldaren.ThreeSixty.Common.Deployment.IRunningProductDetector runningProductDetector,
            ISubscriptionChannelInformation subscriptionChannelInformation,
            ILegacyAnalytics analytics,
            IErrorReporter errorReporter,
            ILogger logger)
        {
            this.products = products;
            this.productService = productService;
            this.installerProcess = installerProcess;
            this.storylineAutomaticUpdatesSetting = storylineAutomaticUpdatesSetting;
            this.runningProductDetector = runningProductDetector;
            this.subscriptionChannelInformation = subscriptionChannelInformation;
            this.analytics = analytics;
            this.errorReporter = errorReporter;
            this.logger = logger;
        }

        public async Task<bool> TryUpdateStorylineAsync()
        {
            using (var activity = logger.StartActivity("TryUpdateStorylineAsync"))
            {
                // Both the feature flag and the user setting must be on; if either is off the call
                // returns false before any product is examined.
                if (!Features.StorylineAutomaticUpdates.IsAvailable() || !storylineAutomaticUpdatesSetting.IsStorylineAutomaticUpdatesEnabled)
                {
                    logger.Information("Storyline automatic updates are not enabled");
                    return false;
                }

                // The update is deferred rather than attempted while Storyline runs; nothing is
                // recorded, so a later call checks again.
                if (runningProductDetector.IsProductRunning(Product.Storyline))
                {
                    logger.Information("Storyline automatic updates deferred - Storyline is running");
                    return false;
                }

                // A product qualifies only if it is non-null, in the Storyline family, marked
                // UpdateAvailable, and its latest available version is already downloaded; an
                // update that is not yet downloaded is skipped.
                var outOfDateStorylineProducts = products
                    .Where(product => product != null &&
                                      product.Family == ProductFamily.Storyline &&
                                      product.State == ProductState.UpdateAvailable &&
                                      productService.IsDownloaded(product, product.LatestAvailableVersion))
                    .ToList();

                if (!outOfDateStorylineProducts.Any())
                {
                    logger.Information("No out-of-date Storyline products found");
                    return false;
                }

                // The installer status is checked only once candidates exist; if it is not
                // running, nothing is installed.
                if (!installerProcess.GetStatus().IsRunning)
                {
                    logger.Information("Installer process is not running");
                    return false;
                }

                var anySuccessful = false;
                // Products are installed sequentially, each awaited before the next starts.
                foreach (var product in outOfDateStorylineProducts)
                {
                    try
                    {
                        logger.Information("Starting Storyline automatic update for {Product}", product.Name);
                        // The old-version values are null when nothing is installed, because
                        // InstalledVersion is read with ?.; the new values come from
                        // LatestAvailableVersion and the product's channel.
                        analytics.Track("automatic-update-started",
                            new Dictionary<string, object>
                            {
                                { "old-channel", subscriptionChannelInformation.RawChannelId },
                                { "old-version-build", product.InstalledVersion?.Build },
                                { "old-version-major", product.InstalledVersion?.Major },
                                { "old-version-minor", product.InstalledVersion?.Minor },
                                { "new-channel", product.Channel.ToString() },
                                { "new-version-build", product.LatestAvailableVersion.Build },
                                { "new-version-major", product.LatestAvailableVersion.Major },
                                { "new-version-minor", product.LatestAvailableVersion.Minor },
                                { "product-family", product.Family.ToString() },
                            });

                        // Progress values from the product go to a debug log line; for example, a
                        // value of 40 logs Installation progress: 40%.
                        var progress = new DelegateProgress<int>(value => logger.Debug("Installation progress: {Progress}%", value));

                        EventHandler<EventArgs<int>> progressHandler = (_, e) => progress.Report(e.Value);
                        product.Progressed += progressHandler;
                        try
                        {
                            await product.InstallAsync().ConfigureAwait(false);
                            logger.Information("Successfully updated Storyline product {Product}", product.Name);

                            anySuccessful = true;
                        }
                        finally
                        {
                            // The handler is detached whether the install succeeds or throws, so
                            // repeated calls do not stack handlers on the same product.
                            product.Progressed -= progressHandler;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure is logged, reported and tracked, and the loop moves on with
                        // anySuccessful unchanged; for example, a failing first product and a
                        // succeeding second still return true.
                        logger.Error(ex, "Failed to update Storyline product {Product}", product.Name);
                        // We don't wait for this because we don't need to wait for it.
                        // ignore warning: deliberately not awaited execution
                        // https://github.com/dotnet/roslyn/issues/19149
                        errorReporter.SendSilentlyAsync(ex).Forget();
                        analytics.Track("automatic-update-failure",
                            new Dictionary<string, object>
                            {
                                { "automatic-update-failure-type", "storyline update exception" },
                                { "product-family", product.Family.ToString() },
                            });
                    }
                }

                // True if any install finished without throwing, false if every one failed.
                return anySuccessful;
            }
        }
    }
}
