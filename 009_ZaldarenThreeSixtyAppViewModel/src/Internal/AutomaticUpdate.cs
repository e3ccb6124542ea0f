/*
 * Updates the desktop app in the background to its latest downloaded version, then tries a
 * Storyline update when the desktop app no longer needs one. TryUpdateAsync calls
 * TryUpdateDesktopAppAsync, which runs CanUpdate's ordered checks and sends an analytics event. It
 * then starts the installation scheduler and schedules an install callback, stopping the scheduler
 * again if that callback has not run. Scheduling failures and a missing installer service are
 * logged and tracked, and the method returns false for them. The static helpers at the end decide
 * whether the UI may show an update as available.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Doubles;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Zaldaren.ThreeSixty.Remoting.Model;
using Serilog;
using SerilogTracing;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal sealed class AutomaticUpdate : IAutomaticUpdate
{
    private readonly IWindow window;
    private readonly ICommandLineArguments commandLineArguments;
    private readonly IProductInstallationConditions productInstallationConditions;
    private readonly global::Zaldaren.ThreeSixty.Common.Deployment.IProductInstallationScheduler productInstallationScheduler;
    private readonly global::Zaldaren.ThreeSixty.Model.InstallerService.IInstallerProcess installerProcess;
    /// <summary>
    /// The desktop product whose state, versions, channel and rollout delay drive every decision in
    /// this class.
    /// </summary>
    private readonly ILatestDesktopProduct latestDesktopProduct;
    private readonly IProducts products;
    private readonly IProductService productService;
    private readonly ISubscriptionChannelInformation subscriptionChannelInformation;
    private readonly IStorylineUpdateCoordinator storylineUpdateCoordinator;
    private readonly ILegacyAnalytics analytics;
    private readonly IErrorReporter errorReporter;
    private readonly IEnvironment environment;
    private readonly ILogger logger;

    public AutomaticUpdate(
        IWindow window,
        ICommandLineArguments commandLineArguments,
        IProductInstallationConditions productInstallationConditions,
        global::Zaldaren.ThreeSixty.Common.Deployment.IProductInstallationScheduler productInstallationScheduler,
        global::Zaldaren.ThreeSixty.Model.InstallerService.IInstallerProcess installerProcess,
        ILatestDesktopProduct latestDesktopProduct,
        IProducts products,
        IProductService productService,
        ISubscriptionChannelInformation subscriptionChannelInformation,
        IStorylineUpdateCoordinator storylineUpdateCoordinator,
        ILegacyAnalytics analytics,
        IErrorReporter errorReporter,
        IEnvironment environment,
        ILogger logger)
    {
        this.window = window;
        this.commandLineArguments = commandLineArguments;
        this.productInstallationConditions = productInstallationConditions;
        this.productInstallationScheduler = productInstallationScheduler;
        this.installerProcess = installerProcess;
        this.latestDesktopProduct = latestDesktopProduct;
        this.products = products;
        this.productService = productService;
        this.subscriptionChannelInformation = subscriptionChannelInformation;
        this.storylineUpdateCoordinator = storylineUpdateCoordinator;
        this.analytics = analytics;
        this.errorReporter = errorReporter;
        this.environment = environment;
        this.logger = logger;
    }

    public async Task<bool> TryUpdateAsync(bool onStartup)
    {
        using var _ = logger.StartActivity("TryUpdateAsync({OnStartup})", onStartup);

        // The desktop app is always tried first, so its result decides whether Storyline gets a
        // turn.
        var desktopAppUpdated = await TryUpdateDesktopAppAsync(onStartup).ConfigureAwait(false);
        var storylineUpdated = false;

        // Storyline is skipped on startup, and also when the desktop app was not updated and is
        // not already at UpdateLatest. For example, onStartup false, desktop not updated, state
        // UpdateAvailable skips it and returns false. The same case with state UpdateLatest goes
        // on to Storyline.
        if (onStartup || (!desktopAppUpdated && latestDesktopProduct.State != ProductState.UpdateLatest))
        {
            logger.Information("Skipping Storyline updates - Desktop App update takes precedence");
            return desktopAppUpdated;
        }

        // Storyline exceptions are logged and reported silently, so the desktop result is still
        // returned instead of the exception.
        try
        {
            storylineUpdated = await storylineUpdateCoordinator.TryUpdateStorylineAsync().ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            logger.Error(exception, "Exception occurred during Storyline automatic updates");
            await errorReporter.SendSilentlyAsync(exception).ConfigureAwait(false);
        }

        // True when either update ran. Both values are already computed, so the non-short-circuit
        // operator changes nothing.
        return desktopAppUpdated | storylineUpdated;
    }

    private bool CanUpdate(out RolloutDelay rolloutDelay)
    {
        // Stays null on the two early exits before the rollout check, so callers may read it only
        // when this method returns true.
        rolloutDelay = null;

        using var _ = logger.StartActivity("canUpdate");

        // Non-64-bit systems return false without a log entry.
        if (!environment.Is64BitOperatingSystem)
        {
            return false;
        }

        if (latestDesktopProduct.State != ProductState.UpdateAvailable)
        {
            logger.Information(
                "Zaldaren 360 state {State} is not {ExpectedState}",
                latestDesktopProduct.State,
                ProductState.UpdateAvailable);
            return false;
        }

        // Kept in the out value so TryUpdateDesktopAppAsync can report its minutes-since-publish
        // and staggered delay to analytics.
        rolloutDelay = latestDesktopProduct.CalculateRolloutDelay();

        if (rolloutDelay.IsActive)
        {
            logger.Information("Zaldaren 360 update rollout is delayed");
            return false;
        }

        if (window.Visibility == Visibility.Visible)
        {
            logger.Information("Zaldaren 360 window is visible");
            return false;
        }

        // Only an installer already on disk is used; nothing here starts a download.
        if (!productService.IsDownloaded(latestDesktopProduct, latestDesktopProduct.LatestAvailableVersion))
        {
            logger.Information(
                "Latest available version {Version} of Zaldaren 360 is not downloaded",
                latestDesktopProduct.LatestAvailableVersion);
            return false;
        }

        if (productInstallationConditions.CanInstall(latestDesktopProduct) != InstallCondition.Clear)
        {
            logger.Information("Zaldaren 360 product installation conditions are not met");
            return false;
        }

        if (!installerProcess.GetStatus().IsRunning)
        {
            logger.Information("The Zaldaren 360 Installer Service process is not running");
            return false;
        }

        if (products.IsAnyProductDownloading)
        {
            logger.Information("One or more product downloads is in progress");
            return false;
        }

        if (productInstallationScheduler.HasQueuedInstallations)
        {
            logger.Information("One or more product installations is queued");
            return false;
        }

        logger.Information(
            "All preconditions for Zaldaren 360 automatic update to latest available version {Version} are met",
            latestDesktopProduct.LatestAvailableVersion);

        return true;
    }

    /// <summary>
    /// Returns true once ScheduleAsync completes without throwing. A start failure, a scheduling
    /// exception or ServiceNotStartedException fall through to return false.
    /// </summary>
    private async Task<bool> TryUpdateDesktopAppAsync(bool onStartup)
    {
        if (!CanUpdate(out var rolloutDelay))
        {
            return false;
        }

        // The activity starts only after the preconditions pass, so skipped attempts record no
        // span here.
        using var _ = logger.StartActivity($"{nameof(TryUpdateDesktopAppAsync)}({{OnStartup}})", onStartup);

        logger.Information("Starting the automatic update");

        // The old-version fields use null-conditional access, so they are sent as null when
        // nothing is installed yet.
        analytics.Track(
            "automatic-update-started",
            new Dictionary<string, object>
            {
                {"old-channel", subscriptionChannelInformation.RawChannelId},
                {"old-version-build", latestDesktopProduct.InstalledVersion?.Build},
                {"old-version-major", latestDesktopProduct.InstalledVersion?.Major},
                {"old-version-minor", latestDesktopProduct.InstalledVersion?.Minor},
                {"new-channel", latestDesktopProduct.Channel.ToString()},
                {"new-version-build", latestDesktopProduct.LatestAvailableVersion.Build},
                {"new-version-major", latestDesktopProduct.LatestAvailableVersion.Major},
                {"new-version-minor", latestDesktopProduct.LatestAvailableVersion.Minor},
                {"minutes-since-publish", rolloutDelay.MinutesSincePublish},
                {"staggered-rollout-delay-min", rolloutDelay.StaggeredRolloutDelayInMinutes},
                {"product-family", latestDesktopProduct.Family.ToString()}
            });

        try
        {
            // Set only by the callback below and read in the finally block to decide whether the
            // scheduler must be stopped.
            var installationStarted = false;

            // Passed to the scheduler as the install callback. The flag is set only after
            // ExecuteAsync returns without throwing. The install mode comes from
            // GetProductInstallMode for this run's onStartup value.
            async Task InstallAsync(global::Zaldaren.ThreeSixty.Model.InstallerService.IInstallerService installerService)
            {
                await installerService.ExecuteAsync(
                    productService.GetInstallerPath(
                        latestDesktopProduct,
                        latestDesktopProduct.LatestAvailableVersion),
                    latestDesktopProduct,
                    ProductInstallOperation.Update,
                    GetProductInstallMode(onStartup),
                    false).ConfigureAwait(false);

                installationStarted = true;
            }

            // When the scheduler refuses to start, the failure is tracked and the method falls
            // through to return false. StopAsync is not called on this path.
            if (!await productInstallationScheduler
                    .StartAsync(latestDesktopProduct)
                    .ConfigureAwait(false))
            {
                logger.Error("Failed to start the automatic update");
                analytics.Track(
                    "automatic-update-failure",
                    new Dictionary<string, object>
                    {
                        {"automatic-update-failure-type", "unable to start"},
                        {"product-family", latestDesktopProduct.Family.ToString()}
                    });
            }
            else
            {
                // The finally block also runs on the successful return. If ScheduleAsync returns
                // before the callback has run, the scheduler is stopped even though true is
                // returned.
                try
                {
                    try
                    {
                        logger.Information("Scheduling the automatic update");
                        await productInstallationScheduler.ScheduleAsync(
                                latestDesktopProduct,
                                InstallAsync,
                                ProductInstallOperation.Update,
                                null)
                            .ConfigureAwait(false);

                        return true;
                    }
                    catch (Exception exception)
                    {
                        // Wraps the cause and adds the installer process client count to Data, so
                        // the silent error report carries it.
                        var automaticUpdateException =
                            new AutomaticUpdateException("Exception occurred while scheduling the automatic update.",
                                                         exception)
                            {
                                Data =
                                {
                                    ["installerProcess_clientCount"] = installerProcess.ClientCount
                                }
                            };

                        logger.Error(
                            automaticUpdateException,
                            "Exception occurred while scheduling the automatic update");

                        await errorReporter.SendSilentlyAsync(automaticUpdateException).ConfigureAwait(false);
                        analytics.Track(
                            "automatic-update-failure",
                            new Dictionary<string, object>
                            {
                                {"automatic-update-failure-type", "exception"},
                                {"product-family", latestDesktopProduct.Family.ToString()}
                            });
                    }
                }
                finally
                {
                    if (!installationStarted)
                    {
                        logger.Information("Stopping the automatic update");
                        await productInstallationScheduler.StopAsync(latestDesktopProduct).ConfigureAwait(false);
                    }
                }
            }
        }
        catch (ServiceNotStartedException)
        {
            // The inner catch already takes every exception from ScheduleAsync. This handler
            // therefore sees the ones raised by StartAsync, by StopAsync in the finally block, or
            // by the failure handling.
            logger.Error("The Zaldaren 360 Installer Service was not started");
            analytics.Track(
                "automatic-update-failure",
                new Dictionary<string, object>
                {
                    {"automatic-update-failure-type", "service not running"},
                    {"product-family", latestDesktopProduct.Family.ToString()}
                });
        }

        // Reached after a start failure, a scheduling exception or a service-not-started error.
        logger.Information("Automatic update did not finish");

        return false;
    }

    /// <summary>
    /// Attended only for a startup run whose command line sets Activate; every other combination
    /// gives Default.
    /// </summary>
    private ProductInstallMode GetProductInstallMode(bool onStartup)
    {
        return onStartup && commandLineArguments.Activate
            ? ProductInstallMode.Attended
            : ProductInstallMode.Default;
    }

    /// <summary>
    /// For example, automatic updates enabled, not snoozed, state UpdateLatest gives true, while
    /// state UpdateAvailable gives false. With automatic updates disabled the result is true unless
    /// updates are snoozed.
    /// </summary>
    public static bool ShowProductUpdateIsAvailable(
        bool isAutomaticUpdatesEnabled,
        bool areUpdatesSnoozed,
        ProductState latestDesktopProductState)
    {
        var allowUpdates = AllowProductUpdates(isAutomaticUpdatesEnabled, latestDesktopProductState);
        return allowUpdates && !areUpdatesSnoozed;
    }

    public static bool AllowProductUpdates(
        bool isAutomaticUpdatesEnabled,
        ProductState latestDesktopProductState)
    {
        // True when automatic updates are disabled, whatever the state. When they are enabled it
        // is true only for UpdateLatest.
        return !isAutomaticUpdatesEnabled || (latestDesktopProductState == ProductState.UpdateLatest);
    }
}
