/*
 * Decides whether the single tracked product may update itself on close and, if so, hands the
 * update to an installer service. Initialize subscribes to the product list, and each Updated
 * event recomputes IsFrozen and IsUpdateAvailable through UpdateState before dispatching
 * UpdateCheckComplete. TryUpdateAsync refreshes the same state and runs the CanUpdate precondition
 * chain. It then logs analytics, starts the installation scheduler and schedules an update
 * operation, stopping the scheduler again if installation never started. CheckForUpdatesAsync
 * marks the check as forced, which lets a frozen product with a newer version count as updatable.
 * Failures are logged, tracked and reported silently rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Zaldaren.ThreeSixty.Remoting.Model;
using Serilog;
using SerilogTracing;
using static ElbeLia.Deployment.StorylineDeploymentMessages;
using AutomaticUpdateException = Zaldaren.ThreeSixty.App.ViewModel.Internal.AutomaticUpdateException;

namespace ElbeLia.Deployment
{
	internal sealed class StorylineSelfUpdate : IStorylineSelfUpdate, IProductsDependent
	{
		/// <summary>
		/// Only CheckForUpdatesAsync sets this, and nothing here clears it, so after the first
		/// forced check the frozen-version branch of UpdateState stays enabled.
		/// </summary>
		bool forcedCheckForUpdates;

		private const string DelayedRolloutKeyName = "StorylineDelayedRollout";

		/// <summary>
		/// Assigned once by Initialize and null until then; Initialize uses that null to reject a
		/// second call.
		/// </summary>
		IProducts products;

		private readonly ILegacyAnalytics analytics;
		private readonly IDelayedRolloutService delayedRolloutService;
		private readonly IDeploymentManager deploymentManager;
		private readonly IErrorReporter errorReporter;
		private readonly IInstallerProcess installerProcess;
		private readonly ILogger logger;
		private readonly IProductInstallationArguments productInstallationArguments;
		private readonly IProductInstallationScheduler productInstallationScheduler;
		private readonly IProductService productService;
		private readonly IProductUpdateSettings productUpdateSettings;
		private readonly ISelfUpdatingProductInstaller selfUpdatingProductInstaller;
		private readonly IStorylineAutomaticUpdateOnCloseSetting storylineAutomaticUpdateOnCloseSetting;
		private readonly IStorylineInstances storylineInstances;
        private readonly ISubscriptionChannelInformation subscriptionChannelInformation;

        public bool IsFrozen { get; private set; }

		public bool IsUpdateAvailable { get; private set; }

		/// <summary>
		/// An explicit user choice: true pushes an attempt past the setting and freeze checks in
		/// CanUpdate, false vetoes it, and null defers to the setting.
		/// </summary>
		public bool? RequestedUpdateOnClose { get; set; }

		public StorylineSelfUpdate(ILegacyAnalytics analytics,
			IDelayedRolloutService delayedRolloutService,
			IDeploymentManager deploymentManager,
			IErrorReporter errorReporter,
			IInstallerProcess installerProcess,
			ILogger logger,
			IProductInstallationArguments productInstallationArguments,
			IProductInstallationScheduler productInstallationScheduler,
			IProductService productService,
			IProductUpdateSettings productUpdateSettings,
			ISelfUpdatingProductInstaller selfUpdatingProductInstaller,
			IStorylineAutomaticUpdateOnCloseSetting storylineAutomaticUpdateOnCloseSetting,
			IStorylineInstances storylineInstances,
            ISubscriptionChannelInformation subscriptionChannelInformation)
		{
			this.analytics = analytics;
			this.delayedRolloutService = delayedRolloutService;
			this.deploymentManager = deploymentManager;
			this.errorReporter = errorReporter;
			this.installerProcess = installerProcess;
			this.logger = logger;
			this.productInstallationArguments = productInstallationArguments;
			this.productInstallationScheduler = productInstallationScheduler;
			this.productService = productService;
			this.productUpdateSettings = productUpdateSettings;
			this.selfUpdatingProductInstaller = selfUpdatingProductInstaller;
			this.storylineAutomaticUpdateOnCloseSetting = storylineAutomaticUpdateOnCloseSetting;
			this.storylineInstances = storylineInstances;
			this.subscriptionChannelInformation = subscriptionChannelInformation;
		}

		public void Dispose()
		{
			// Null-conditional, so disposing before Initialize has run does nothing.
			products?.Updated -= ProductsUpdated;
		}

		public void Initialize(IProducts initialProducts)
		{
			if (products != null)
				throw new InvalidOperationException("Initialize can only be called once");

			products = initialProducts;

			products.Updated += ProductsUpdated;
		}

		public async Task PrepareForUpdateOnCloseAsync(IInstallableProduct product)
		{
			try
			{
				// Because the property is read inside the try, a null product throws here and is
				// reported instead of reaching the caller.
				var _ = product.LatestAvailableVersion;

				// Both tasks are started before either is awaited, so starting the installer
				// process and the background download overlap.
				var installerProcessTask = installerProcess.StartAsync();
				var downloadProduct = deploymentManager.DownloadUpdatesInBackgroundAsync();

				await installerProcessTask.ConfigureAwait(false);
				await downloadProduct.ConfigureAwait(false);
			}
			catch (Exception exc)
			{
				// Errors are sent silently and swallowed, so the returned task completes normally.
				await errorReporter.SendSilentlyAsync(exc).ConfigureAwait(false);
			}
		}

		void ProductsUpdated(object sender, EventArgs e)
		{
			// State is refreshed first so that handlers of UpdateCheckComplete read the current
			// IsFrozen and IsUpdateAvailable.
			UpdateState();

			Messages.Dispatch(new UpdateCheckComplete());
		}

		IInstallableProduct UpdateState()
		{
			var product = GetTargetProduct();

			// Freeze is judged against the installed version. With no product both flags end up
			// false. For example, a frozen product on 1.0 with 1.1 published, but in a state other
			// than UpdateAvailable, counts as updatable only once CheckForUpdatesAsync has been
			// called.
			IsFrozen = product is not null && productUpdateSettings.IsFrozen(product, product.InstalledVersion);

			// && binds tighter than ||, so this reads (product present and UpdateAvailable) or
			// (forced and frozen and versions differ). The second branch needs IsFrozen, which is
			// only true for a non-null product.
			IsUpdateAvailable = product is not null && product.State == ProductState.UpdateAvailable
													 || forcedCheckForUpdates
													 && IsFrozen
													 && product.InstalledVersion != product.LatestAvailableVersion;
			// Returning the product lets TryUpdateAsync act on the same instance the flags were
			// computed from.
			return product;
		}

		public Task CheckForUpdatesAsync()
		{
			// The flag is raised before the check runs, so any later state recomputation already
			// treats the check as forced.
			forcedCheckForUpdates = true;

			return deploymentManager.CheckForUpdatesAsync();
		}

		public IInstallableProduct GetTargetProduct()
		{
			// SingleOrDefault yields null for an empty list and throws if more than one product is
			// present; Initialize must have run first.
			return products.SingleOrDefault();
		}

		public async Task TryUpdateAsync()
		{
			using (logger.StartActivity("TryUpdateAsync"))
			{
				// Recomputing here keeps IsFrozen and IsUpdateAvailable current for CanUpdate,
				// which reads these properties rather than the product.
				var targetProduct = UpdateState();

				// CanUpdate assigns rolloutDelay before returning true, so the analytics below can
				// dereference it.
				if (!CanUpdate(targetProduct, out var rolloutDelay))
					return;

				logger.Information("Starting the self update");

				analytics.Track(eventName: "automatic-update-started",
					 eventData: new Dictionary<string, object>()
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
					//
					// Start the installer service if necessary.
					//
					bool installationStarted = false;

					// A false result ends the attempt before anything is scheduled, so StopAsync
					// is not called on this path.
					if (!await productInstallationScheduler.StartAsync(targetProduct).ConfigureAwait(false))
					{
						logger.Error("Failed to start the self update");

						TrackSelfUpdateFailure(targetProduct, failureType: "unable to start");

						logger.Information("Self update did not finish");

						return;
					}

					try
					{
						logger.Information("Scheduling the self update");

						// The flag flips only if the scheduled action gets past ExecuteAsync
						// without throwing; otherwise the finally block stops the scheduler.
						await productInstallationScheduler.ScheduleAsync(targetProduct,
							installationAction: async installerService =>
							{
								await installerService.ExecuteAsync(productService.GetInstallerPath(targetProduct, targetProduct.LatestAvailableVersion),
									targetProduct,
									ProductInstallOperation.Update,
									productInstallationArguments.GetInstallArguments(targetProduct),
									false).ConfigureAwait(false);

								installationStarted = true;
							},
							 operation: ProductInstallOperation.Update,
							 progress: null).ConfigureAwait(false);

						// A successful attempt returns here and skips the closing "did not finish"
						// log; the finally block still runs.
						return;
					}
					catch (Exception exc)
					{
						// The installer process client count is attached to the exception data for
						// the silent error report.
						var exception = new AutomaticUpdateException("Exception occurred while scheduling the self update.", exc)
						{
							Data =
						{
							["installerProcess_clientCount"] = installerProcess.ClientCount
						}
						};

						logger.Error(exception, "Exception occurred while scheduling the self update");

						await errorReporter.SendSilentlyAsync(exception).ConfigureAwait(false);

						TrackSelfUpdateFailure(targetProduct, failureType: "exception");
					}
					finally
					{
						if (!installationStarted)
						{
							logger.Information("Stopping the self update");

							await productInstallationScheduler.StopAsync(targetProduct).ConfigureAwait(false);
						}
					}
				}
				catch (ServiceNotStartedException exc)
				{
					// The inner block handles its own exceptions, so this catches
					// ServiceNotStartedException thrown by StartAsync, by StopAsync in the
					// finally, or by the reporting calls.
					logger.Error(exc, "The Storyline Installer Service was not available");

					TrackSelfUpdateFailure(targetProduct, failureType: "service not running");
				}

				logger.Information("Self update did not finish");
			}
		}

		bool CanUpdate(IProduct storylineProduct, out RolloutDelay rolloutDelay)
		{
			using (logger.StartActivity("CanUpdate"))
			{
				// Every early false leaves rolloutDelay null; it is set only after the
				// user-choice, product and availability checks have passed.
				rolloutDelay = null;

				// A manually started installation always wins, even over an explicit request to
				// update on close.
				if (selfUpdatingProductInstaller.InstallationStarted)
				{
					logger.Information("Storyline update started manually");

					return false;
				}

				// Order matters: an explicit request skips both the automatic-update setting and
				// the freeze check, while a null request must pass both.
				if (RequestedUpdateOnClose == true)
				{
					logger.Information("Storyline update on close was manually requested");
				}
				else if (RequestedUpdateOnClose == false)
				{
					logger.Information("Storyline update on close was manually declined");

					return false;
				}
				else if (!storylineAutomaticUpdateOnCloseSetting.IsStorylineAutomaticUpdateOnCloseEnabled)
				{
					logger.Information("Storyline setting to update on close is not enabled");

					return false;
				}
				else if (IsFrozen)
				{
					logger.Information("Storyline is frozen, ignoring setting to automatically update on close");

					return false;
				}
				else
				{
					logger.Information("Storyline update on close was automatically requested");
				}

				if (storylineProduct is null)
				{
					logger.Information("Storyline product does not exist");

					return false;
				}

				// IsUpdateAvailable comes from the most recent UpdateState call, not from
				// storylineProduct itself.
				if (!IsUpdateAvailable)
				{
					logger.Information("Storyline update not available");

					return false;
				}

				rolloutDelay = delayedRolloutService.CalculateRolloutDelay(
					product: storylineProduct,
					delayedRolloutKeyName: DelayedRolloutKeyName);

				if (rolloutDelay.IsActive)
				{
					logger.Information("Storyline update rollout is delayed");

					return false;
				}

				if (storylineInstances.IsAnotherStorylineInstanceRunning(onFailure: true))
				{
					logger.Information("Storyline update is deferred due to other instance running");

					return false;
				}

				if (!productService.IsDownloaded(storylineProduct, storylineProduct.LatestAvailableVersion))
				{
					logger.Information("Latest available version {Version} of Storyline is not downloaded",
						storylineProduct.LatestAvailableVersion);

					return false;
				}

				// The installer service process must already be running; this check does not start
				// it.
				if (!installerProcess.GetStatus().IsRunning)
				{
					logger.Information("The Storyline Installer Service process is not running");

					return false;
				}

				logger.Information("All preconditions for Storyline self update to latest available version {Version} are met",
					storylineProduct.LatestAvailableVersion);

				return true;
			}
		}

		void TrackSelfUpdateFailure(IInstallableProduct targetProduct, string failureType)
		{
			// Shared by every failure path in TryUpdateAsync; failureType is one of the fixed
			// strings passed there.
			analytics.Track("automatic-update-failure", new Dictionary<string, object>()
				{
					{ "automatic-update-failure-type", failureType },
					{ "product-family", targetProduct.Family.ToString() }
				});
		}
	}
}
