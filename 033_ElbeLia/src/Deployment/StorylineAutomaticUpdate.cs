/*
 * Runs a guarded automatic update of the single tracked Storyline product through an installer
 * scheduler, recording analytics and errors along the way. Initialize must be called once to
 * attach the product collection. TryUpdateAsync then reads the sole product, checks a chain of
 * preconditions in CanUpdate, starts the scheduler and schedules a quiet install of the latest
 * available version. A flag set by the install callback decides whether the scheduler is stopped
 * afterwards. Failures at each stage are logged and tracked under their own failure type, and
 * Dispose detaches the collection's Updated handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Zaldaren.ThreeSixty.Remoting.Model;
using Serilog;
using SerilogTracing;
using EventArgs = System.EventArgs;
using AutomaticUpdateException = Zaldaren.ThreeSixty.App.ViewModel.Internal.AutomaticUpdateException;

namespace ElbeLia.Deployment;

/// <summary>
/// The product collection is the only field that changes after construction; every other dependency
/// is injected once and kept read-only.
/// </summary>
internal sealed class StorylineAutomaticUpdate : IStorylineAutomaticUpdate, IProductsDependent, IDisposable
{
    /// <summary>
    /// Key handed to the delayed rollout service, so Storyline's rollout delay is calculated under
    /// its own name.
    /// </summary>
    private const string DelayedRolloutKeyName = "StorylineDelayedRollout";
    /// <summary>
    /// Null until Initialize runs; that null check is how a second Initialize call is detected.
    /// </summary>
    private IProducts products;
    private readonly ILegacyAnalytics analytics;
    private readonly IDelayedRolloutService delayedRolloutService;
    private readonly IErrorReporter errorReporter;
    private readonly IInstallerProcess installerProcess;
    private readonly ILogger logger;
    private readonly IProductInstallationScheduler productInstallationScheduler;
    private readonly IProductService productService;
    private readonly IStorylineAutomaticUpdatesSetting storylineAutomaticUpdatesSetting;
    private readonly IStorylineInstances storylineInstances;
    private readonly ISubscriptionChannelInformation subscriptionChannelInformation;

    public StorylineAutomaticUpdate(ILegacyAnalytics analytics, IDelayedRolloutService delayedRolloutService,
        IErrorReporter errorReporter, IInstallerProcess installerProcess, ILogger logger,
        IProductInstallationScheduler productInstallationScheduler, IProductService productService,
        IStorylineAutomaticUpdatesSetting storylineAutomaticUpdatesSetting, IStorylineInstances storylineInstances,
        ISubscriptionChannelInformation subscriptionChannelInformation)
    {
        this.analytics = analytics;
        this.delayedRolloutService = delayedRolloutService;
        this.errorReporter = errorReporter;
        this.installerProcess = installerProcess;
        this.logger = logger;
        this.productInstallationScheduler = productInstallationScheduler;
        this.productService = productService;
        this.storylineAutomaticUpdatesSetting = storylineAutomaticUpdatesSetting;
        this.storylineInstances = storylineInstances;
        this.subscriptionChannelInformation = subscriptionChannelInformation;
    }

    public void Dispose()
    {
        // Unsubscribes only if Initialize has attached a collection; before that the field is null
        // and nothing happens.
        products?.Updated -= ProductsUpdated;
    }

    public void Initialize(IProducts initialProducts)
    {
        if (products is not null)
        {
            throw new InvalidOperationException("Initialize can only be called once");
        }

        products = initialProducts;
        // Removed again in Dispose, so the subscription lasts until disposal.
        products.Updated += ProductsUpdated;
    }

    private void ProductsUpdated(object sender, EventArgs e)
    {
        var storyline = GetTargetProduct();
        var updateIsReady = storyline?.State == ProductState.Ready;
    }

    private IInstallableProduct GetTargetProduct()
    {
        // Expects at most one product: SingleOrDefault yields null for an empty collection, which
        // CanUpdate rejects, and throws InvalidOperationException when there are two or more.
        return products.SingleOrDefault();
    }

    public async Task TryUpdateAsync()
    {
        // The activity scope wraps the whole attempt, so every log below, including the early
        // return, falls inside it.
        using (SerilogTracing.LoggerTracingExtensions.StartActivity(logger, "TryUpdateAsync"))
        {
            var targetProduct = GetTargetProduct();
            // When this returns true, CanUpdate has already assigned rolloutDelay, so the
            // analytics below can read it without a null check.
            if (!CanUpdate(targetProduct, out var rolloutDelay))
            {
                return;
            }

            logger.Information("Starting the automatic update");
            // InstalledVersion is read with ?. because no earlier check requires an installed
            // version, while LatestAvailableVersion was already used by CanUpdate's download
            // check.
            analytics.Track("automatic-update-started", new Dictionary<string, object>
            {
                { "old-channel", subscriptionChannelInformation.RawChannelId },
                { "old-version-build", targetProduct.InstalledVersion?.Build },
                { "old-version-major", targetProduct.InstalledVersion?.Major },
                { "old-version-minor", targetProduct.InstalledVersion?.Minor },
                { "new-channel", targetProduct.Channel.ToString() },
                { "new-version-build", targetProduct.LatestAvailableVersion.Build },
                { "new-version-major", targetProduct.LatestAvailableVersion.Major },
                { "new-version-minor", targetProduct.LatestAvailableVersion.Minor },
                { "minutes-since-publish", rolloutDelay.MinutesSincePublish },
                { "staggered-rollout-delay-min", rolloutDelay.StaggeredRolloutDelayInMinutes },
                { "product-family", targetProduct.Family.ToString() }
            });
            try
            {
                // Set only by the install callback after ExecuteAsync returns; the finally block
                // uses it to decide whether the scheduler must be stopped.
                var installationStarted = false;
                var started = await productInstallationScheduler.StartAsync(targetProduct).ConfigureAwait(false);
                // A false result means the scheduler did not start, so this path issues no stop.
                if (!started)
                {
                    logger.Error("Failed to start the automatic update");
                    TrackAutomaticUpdateFailure(targetProduct, "unable to start");
                }
                else
                {
                    try
                    {
                        logger.Information("Scheduling the automatic update");
                        await productInstallationScheduler
                            .ScheduleAsync(targetProduct,
                                async installerService =>
                                {
                                    // Runs the installer for LatestAvailableVersion in quiet
                                    // install mode, with the installer path resolved by the
                                    // product service.
                                    await installerService.ExecuteAsync(
                                        productService.GetInstallerPath(targetProduct,
                                            targetProduct.LatestAvailableVersion), targetProduct,
                                        ProductInstallOperation.Install, ProductInstallMode.Quiet, false)
                                        .ConfigureAwait(false);
                                    installationStarted = true;
                                },
                                ProductInstallOperation.Install, null)
                            .ConfigureAwait(false);
                        // Returning here still runs the finally block, and skips the closing "did
                        // not finish" log, so that log appears only when scheduling did not
                        // complete.
                        return;
                    }
                    catch (Exception exception)
                    {
                        // Wraps the original exception and attaches the installer process client
                        // count in Data, so the silently sent report carries it.
                        var automaticUpdateException =
                            new AutomaticUpdateException("Exception occurred while scheduling the automatic update.",
                                exception)
                            {
                                Data =
                                {
                                    ["installerProcess_clientCount"] = installerProcess.ClientCount
                                }
                            };

                        logger.Error(automaticUpdateException, "Exception occurred while scheduling the automatic update");
                        await errorReporter.SendSilentlyAsync(automaticUpdateException).ConfigureAwait(false);
                        TrackAutomaticUpdateFailure(targetProduct, "exception");
                    }
                    finally
                    {
                        // Example: if ScheduleAsync throws before the callback finishes, the flag
                        // stays false and the started scheduler is stopped; if the callback
                        // completed, the stop is skipped.
                        if (!installationStarted)
                        {
                            logger.Information("Stopping the automatic update");
                            await productInstallationScheduler.StopAsync(targetProduct).ConfigureAwait(false);
                        }
                    }
                }
            }
            catch (ServiceNotStartedException)
            {
                // The inner catch takes every exception from scheduling, so this handler only sees
                // one raised by StartAsync or by the calls inside the inner catch and finally
                // blocks.
                logger.Error("The Storyline Installer Service was not available");
                TrackAutomaticUpdateFailure(targetProduct, "service not running");
            }

            // Reached after a failed start, a handled scheduling exception or an unavailable
            // service.
            logger.Information("Automatic update did not finish");
        }
    }

    /// <summary>
    /// Checks preconditions in a fixed order and stops at the first failure with an information
    /// log. rolloutDelay stays null unless the checks reach the rollout step. Example: with updates
    /// enabled and a product whose state is not Ready, it returns false with rolloutDelay still
    /// null.
    /// </summary>
    private bool CanUpdate(IProduct storylineProduct, out RolloutDelay rolloutDelay)
    {
        using (SerilogTracing.LoggerTracingExtensions.StartActivity(logger, "CanUpdate"))
        {
            rolloutDelay = null;

            if (!storylineAutomaticUpdatesSetting.IsStorylineAutomaticUpdatesEnabled)
            {
                logger.Information("Storyline automatic updates are not enabled");
                return false;
            }

            // Null here means the collection held no product.
            if (storylineProduct is null)
            {
                logger.Information("Storyline product does not exist");
                return false;
            }

            if (storylineProduct.State != ProductState.Ready)
            {
                logger.Information("Storyline state {State} is not {ExpectedState}", storylineProduct.State,
                    ProductState.Ready);
                return false;
            }

            // Calculated only once the product is known to be Ready; an active delay blocks the
            // update even though the delay has already been assigned.
            rolloutDelay = delayedRolloutService.CalculateRolloutDelay(storylineProduct, DelayedRolloutKeyName);
            if (rolloutDelay.IsActive)
            {
                logger.Information("Storyline update rollout is delayed");
                return false;
            }

            if (storylineInstances.IsAnotherStorylineInstanceRunning(true))
            {
                logger.Information("Storyline update is deferred due to other instance running");
                return false;
            }

            // Only an already downloaded latest version qualifies, since the install callback runs
            // the installer for exactly that version.
            if (!productService.IsDownloaded(storylineProduct, storylineProduct.LatestAvailableVersion))
            {
                logger.Information("Latest available version {Version} of Storyline is not downloaded",
                    storylineProduct.LatestAvailableVersion);
                return false;
            }

            // Even when the process reports as running, TryUpdateAsync still handles
            // ServiceNotStartedException in case the service is unavailable when scheduling
            // starts.
            if (!installerProcess.GetStatus().IsRunning)
            {
                logger.Information("The Storyline Installer Service process is not running");
                return false;
            }

            logger.Information(
                "All preconditions for Storyline automatic update to latest available version {Version} are met",
                storylineProduct.LatestAvailableVersion);
            return true;
        }
    }

    private void TrackAutomaticUpdateFailure(IInstallableProduct targetProduct, string failureType)
    {
        // Records a failure event tagged with the stage label passed in by TryUpdateAsync: "unable
        // to start", "exception" or "service not running".
        analytics.Track("automatic-update-failure", new Dictionary<string, object>
        {
            { "automatic-update-failure-type", failureType },
            { "product-family", targetProduct.Family.ToString() }
        });
    }
}

/// <summary>
/// Exposes only the update attempt; Initialize and Dispose are not part of this interface.
/// </summary>
public interface IStorylineAutomaticUpdate
{
    /// <summary>
    /// Returns without error when a precondition fails; it does not report whether the update was
    /// scheduled.
    /// </summary>
    Task TryUpdateAsync();
}
