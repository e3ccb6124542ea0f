/*
 * Drives installs and uninstalls of products through an installation scheduler, turns each outcome
 * into a ProductOperationResult and raises Completed with it. Each operation first checks a user
 * prompt, then asks the scheduler to start for the product. Only if that start succeeds does it
 * download (installs only), resolve the installer or uninstaller path and schedule a callback that
 * runs the installer service in the mode chosen by ProductInstallationArguments. Each successful
 * start is paired with StopAsync in a finally block. Failures are caught in layers, and each maps
 * to a failed or canceled result, some with a message box linking to help content.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal {
	using System;
	using System.Threading.Tasks;
	using Zaldaren.Doubles.IO;
	using Zaldaren.Progress;
	using Zaldaren.ThreeSixty.Common.Deployment;
	using Zaldaren.ThreeSixty.Design.Deployment;
	using Zaldaren.ThreeSixty.Design.Properties;
	using Zaldaren.ThreeSixty.Model;
	using Zaldaren.ThreeSixty.Model.InstallerService;
	using Zaldaren.ThreeSixty.Remoting.Model;
	using Zaldaren.Threading;
	using Zaldaren.Wpf;
	using Serilog;
	internal class ProductInstaller : IProductInstaller {
		
		private readonly IPromptForProductInstallationConditions promptForProductInstallationConditions;
		
		private readonly IProductDownloader productDownloader;
		
		private readonly IProductInstallationScheduler productInstallationScheduler;
		
		private readonly IInstallationPathResolver installationPathResolver;
		
		private readonly IWpfLinkMessageBox messageBox;
		
		private readonly IInProductContent inProductContent;
		
		private readonly IFileSystem fileSystem;
		
		private readonly ILogger logger;
		
		/// <summary>
		/// When false, the version-based install passes no progress object to the scheduler, so it
		/// never sets the product to Installing or forwards progress to the caller. The other
		/// operations ignore this flag.
		/// </summary>
		private readonly Boolean reportProgress;
		
		/// <summary>
		/// Raised from each operation's outer finally whenever the first prompt check passed, so
		/// handlers get a result even after a caught exception.
		/// </summary>
		public event EventHandler<EventArgs<ProductOperationResult>> Completed;
		
		protected IProductInstallationArguments ProductInstallationArguments { get; }
		
		/// <summary>
		/// Defaults reportProgress to true.
		/// </summary>
		public ProductInstaller(IPromptForProductInstallationConditions promptForProductInstallationConditions, IProductInstallationArguments productInstallationArguments, IProductDownloader productDownloader, IProductInstallationScheduler productInstallationScheduler, IInstallationPathResolver installationPathResolver, IWpfLinkMessageBox messageBox, IInProductContent inProductContent, IFileSystem fileSystem, ILogger logger) : this(promptForProductInstallationConditions, productInstallationArguments, productDownloader, productInstallationScheduler, installationPathResolver, messageBox, inProductContent, fileSystem, logger, true) { }
		
		public ProductInstaller(IPromptForProductInstallationConditions promptForProductInstallationConditions, IProductInstallationArguments productInstallationArguments, IProductDownloader productDownloader, IProductInstallationScheduler productInstallationScheduler, IInstallationPathResolver installationPathResolver, IWpfLinkMessageBox messageBox, IInProductContent inProductContent, IFileSystem fileSystem, ILogger logger, Boolean reportProgress) {
			this.promptForProductInstallationConditions = promptForProductInstallationConditions;
			this.productDownloader = productDownloader;
			this.productInstallationScheduler = productInstallationScheduler;
			this.installationPathResolver = installationPathResolver;
			this.messageBox = messageBox;
			this.inProductContent = inProductContent;
			this.fileSystem = fileSystem;
			this.logger = logger;
			this.reportProgress = reportProgress;
			ProductInstallationArguments = productInstallationArguments;
		}
		
		/// <summary>
		/// Installs the given version and returns nothing, so callers learn the outcome only from
		/// Completed, which is not raised when the download prompt is declined.
		/// </summary>
		public async Task InstallAsync(IInstallableProduct product, Version version, IProgress<Int32> progress) {
			ProductOperationResult productOperationResult = null;
			if(promptForProductInstallationConditions.CanDownload(product) is false) {
				logger.Information("InstallAsync({Product}, {Version}) installation conditions not met", product, version);
				return;
			}
			try {
				// A false start yields InstallCanceled, while a ServiceNotStartedException thrown
				// by StartAsync goes to the outer catch.
				if(await StartAsync(product).ConfigureAwait(false)) {
					try {
						logger.Information("InstallAsync({Product}, {Version}) starting download", product, version);
						// The returns inside this switch still run both finally blocks, so
						// StopAsync and then NotifyCompleted happen on every exit after a
						// successful start.
						switch(await productDownloader.DownloadAsync(product, version).ConfigureAwait(false)) {
						case DownloadResultStatus.Canceled:
							logger.Information("InstallAsync({Product}, {Version}) download canceled", product, version);
							productOperationResult = ProductOperationResult.DownloadCanceled(product, version);
							return;
						case DownloadResultStatus.Failed:
							logger.Warning("InstallAsync({Product}, {Version}) download failed", product, version);
							productOperationResult = ProductOperationResult.DownloadFailed(product, version);
							return;
						case DownloadResultStatus.Succeeded:
							logger.Information("InstallAsync({Product}, {Version}) download succeeded", product, version);
							var filePath = installationPathResolver.GetInstallerPath(product, version);
							// A download reported as successful can still leave no file at the
							// resolved path; that case is recorded as a failed download, and
							// nothing is scheduled.
							if(fileSystem.FileExists(filePath) is false) {
								logger.Warning("InstallAsync({Product}, {Version}) downloaded file does not exist, package was most likely superseded by a newer version of the product in the manifest, returning download failed", product, version);
								productOperationResult = ProductOperationResult.DownloadFailed(product, version);
								return;
							}
							logger.Information("InstallAsync({Product}, {Version}) scheduling install of {FilePath}", product, version, filePath);
							try {
								// The flag lets the first progress value switch the product to
								// Installing exactly once; later values are only forwarded to the
								// caller's progress.
								var installStarted = false;
								var delegateProgress = reportProgress ? new DelegateProgress<Int32>(value => {
									if(installStarted is false) {
										installStarted = true;
										product.State = ProductState.Installing;
									}
									progress.Report(value);
								}) : null;
								// The callback writes to the same local that the outer finally
								// reads, so a declined install prompt inside it yields
								// InstallCanceled instead of the success fallback. The download
								// prompt and the install prompt are separate checks.
								await productInstallationScheduler.ScheduleAsync(product,
									async installerService=> { if(promptForProductInstallationConditions.CanInstall(product) is false) {
										productOperationResult = ProductOperationResult.InstallCanceled(product, version);
									} else {
										await InstallCoreAsync(product, installerService, filePath).ConfigureAwait(false);
									};
								}, ProductInstallOperation.Install, delegateProgress).ConfigureAwait(false);
							}catch(InstallServiceException ex) {
								// Only installer-service failures show the install-failure box
								// here; any other exception from scheduling is recorded as
								// InstallFailed without a message or log entry.
								messageBox.Show(Resources.InstallFailure, String.Format(Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.InstallFailureFormat, product.Name, inProductContent.GetUrl(InProductContentId.InstallationUnknownError)));
								productOperationResult = ProductOperationResult.InstallFailed(product, version, ex);
							}catch(Exception ex) {
								productOperationResult = ProductOperationResult.InstallFailed(product, version, ex);
							}
							return;
						default:
							// An unknown download status is thrown here and caught below, where it
							// is logged and shown, and recorded as a failed install.
							throw new ArgumentOutOfRangeException();
						}
					}catch(Exception exception) {
						// Handles errors raised outside the scheduling try, such as from the
						// downloader, path resolution or the file check; these are logged,
						// recorded and shown.
						logger.Error(exception, "InstallAsync({Product}, {Version}) exception caught", product, version);
						productOperationResult = ProductOperationResult.InstallFailed(product, version, exception);
						messageBox.Show(Resources.InstallFailure, String.Format(Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.InstallFailureFormat, product.Name, inProductContent.GetUrl(InProductContentId.InstallationUnknownError)));
					} finally {
						// If StopAsync throws ServiceNotStartedException, the outer catch replaces
						// any result set above with InstallFailed.
						await StopAsync(product).ConfigureAwait(false);
					}
					return;
				} else {
					productOperationResult = ProductOperationResult.InstallCanceled(product, version);
				}
			}catch(ServiceNotStartedException ex) {
				// If the service cannot be started, the user sees a service-specific help link,
				// and the install is recorded as failed.
				productOperationResult = ProductOperationResult.InstallFailed(product, version, ex);
				// Every exception inside the inner try is caught there, so this handler only sees
				// exceptions from StartAsync or from StopAsync.
				messageBox.Show(Resources.InstallFailure, String.Format(Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.InstallFailureFormat, product.Name, inProductContent.GetUrl(InProductContentId.InstallationUnknownServiceError)));
			} finally {
				// The fallback means every path that leaves no result is reported to listeners
				// as a success.
				NotifyCompleted(productOperationResult ?? ProductOperationResult.InstallSucceeded(product, version));
			}
		}
		
		/// <summary>
		/// Follows the same flow as the version overload but is keyed by product metadata, and it
		/// also returns the result. A declined download prompt returns DownloadCanceled without
		/// raising Completed. The switch uses break so that control reaches the final return.
		/// </summary>
		public async Task<ProductOperationResult> InstallAsync(IInstallableProduct product, IProductMeta meta, IProgress<Int32> progress) {
			ProductOperationResult productOperationResult = null;
			if(promptForProductInstallationConditions.CanDownload(product) is false) {
				logger.Information("InstallAsync({Product}, {Meta}) installation conditions not met", product, meta);
				return ProductOperationResult.DownloadCanceled(meta, product);
			}
			try {
				if(await StartAsync(product).ConfigureAwait(false)) {
					try {
						logger.Information("InstallAsync({Product}, {Meta}) starting download", product, meta);
						switch(await productDownloader.DownloadAsync(meta).ConfigureAwait(false)) {
						case DownloadResultStatus.Canceled:
							logger.Information("InstallAsync({Product}, {Meta}) download canceled", product, meta);
							productOperationResult = ProductOperationResult.DownloadCanceled(meta, product);
							break;
						case DownloadResultStatus.Failed:
							logger.Warning("InstallAsync({Product}, {Meta}) download failed", product, meta);
							productOperationResult = ProductOperationResult.DownloadFailed(meta, product);
							break;
						case DownloadResultStatus.Succeeded:
							logger.Information("InstallAsync({Product}, {Meta}) download succeeded", product, meta);
							var filePath = installationPathResolver.GetInstallerPath(meta);
							if(fileSystem.FileExists(filePath) is false) {
								logger.Warning("InstallAsync({Product}, {Meta}) downloaded file does not exist, package was most likely superseded by a newer version of the product in the manifest, returning download failed", product, meta);
								productOperationResult = ProductOperationResult.DownloadFailed(meta, product);
								break;
							}
							logger.Information("InstallAsync({Product}, {Meta}) scheduling install of {FilePath}", product, meta, filePath);
							try {
								var installStarted = false;
								// Advancing a SegmentedProgress here makes install progress fill a
								// new segment instead of the current one; any other progress type
								// is used as is.
								if(progress is SegmentedProgress segmentedProgress) { segmentedProgress.NextSegment(); }
								// Progress is always wrapped here, so reportProgress has no
								// effect, and progress must not be null once the installer reports
								// a value.
								var delegateProgress = new DelegateProgress<Int32>(value => {
									if(installStarted is false) {
										installStarted = true;
										product.State = ProductState.Installing;
									}
									progress.Report(value);
								});
								await productInstallationScheduler.ScheduleAsync(product,
									async installerService=> { if(promptForProductInstallationConditions.CanInstall(product) is false) {
										productOperationResult = ProductOperationResult.InstallCanceled(meta, product);
									} else {
										// Runs the installer directly rather than through
										// InstallCoreAsync, so an override of that method does not
										// change this overload. The architecture comes from the
										// metadata when it is architecture-aware; otherwise the
										// type's default value is cast.
										await installerService.ExecuteAsync(filePath, product.Family, product.Channel, (System.Runtime.InteropServices.Architecture)(meta is IArchitectureAwareProduct architectureAwareProduct ? architectureAwareProduct.PlatformArchitecture : default), ProductInstallOperation.Install, ProductInstallationArguments.GetInstallArguments(product), true).ConfigureAwait(false);
									};
								}, ProductInstallOperation.Install, delegateProgress).ConfigureAwait(false);
							} catch(InstallServiceException ex) {
								messageBox.Show(Resources.InstallFailure, String.Format(Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.InstallFailureFormat, meta.Name, inProductContent.GetUrl(InProductContentId.InstallationUnknownError)));
								productOperationResult = ProductOperationResult.InstallFailed(meta, product, ex);
							} catch(Exception ex) {
								productOperationResult = ProductOperationResult.InstallFailed(meta, product, ex);
							}
							break;
						default:
							// As in the version overload, this throw is caught by the catch below.
							throw new ArgumentOutOfRangeException();
						}
					} catch(Exception exception) {
						logger.Error(exception, "InstallAsync({Product}, {Meta}) exception caught", product, meta);
						productOperationResult = ProductOperationResult.InstallFailed(meta, product, exception);
						messageBox.Show(Resources.InstallFailure, String.Format(Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.InstallFailureFormat, meta.Name, inProductContent.GetUrl(InProductContentId.InstallationUnknownError)));
					} finally {
						await StopAsync(product).ConfigureAwait(false);
					}
				} else {
					productOperationResult = ProductOperationResult.InstallCanceled(meta, product);
				}
			} catch(ServiceNotStartedException ex) {
				messageBox.Show(Resources.InstallFailure, String.Format(Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.InstallFailureFormat, meta.Name, inProductContent.GetUrl(InProductContentId.InstallationUnknownServiceError)));
				productOperationResult = ProductOperationResult.InstallFailed(meta, product, ex);
			} finally {
				// The fallback is evaluated again for the return value, so a path that left no
				// result both notifies and returns InstallSucceeded.
				NotifyCompleted(productOperationResult ?? ProductOperationResult.InstallSucceeded(meta, product));
			}
			return productOperationResult ?? ProductOperationResult.InstallSucceeded(meta, product);
		}
		
		/// <summary>
		/// Uninstalls the ThreeSixty family build for the product's channel and the given
		/// architecture and returns the result. A declined prompt returns UninstallCanceled without
		/// raising Completed.
		/// </summary>
		public async Task<ProductOperationResult> UninstallAsync(IInstallableProduct product, System.Runtime.InteropServices.Architecture architecture, IProgress<Int32> progress) {
			if(promptForProductInstallationConditions.CanUninstall(product) is false) {
				return ProductOperationResult.UninstallCanceled(product, product?.InstalledVersion);
			}
			// The version is read before uninstalling, so every result reports what was installed
			// when the operation began.
			var version = product.InstalledVersion;
			ProductOperationResult productOperationResult = null;
			try {
				if(await StartAsync(product).ConfigureAwait(false)) {
					try {
						// The uninstaller path comes from the upgrade code for ThreeSixty, the
						// product's channel and the architecture argument rather than from the
						// product itself. The same family and architecture are passed to
						// ExecuteAsync.
						var filePath = installationPathResolver.GetUninstallerPath(UpgradeCodeLookup.Lookup(Zaldaren.Model.ProductFamily.ThreeSixty, product.Channel, architecture), Zaldaren.Model.ProductFamily.ThreeSixty);
						logger.Information("UninstallAsync({Product}) scheduling uninstall of {FilePath}", product, filePath);
						var uninstallStarted = false;
						// As with installs, the first progress value switches the product to
						// Uninstalling; later values are only forwarded.
						var delegateProgress = new DelegateProgress<Int32>(value => {
							if(uninstallStarted is false) {
								uninstallStarted = true;
								product.State = ProductState.Uninstalling;
							}
							progress.Report(value);
						});
						await productInstallationScheduler.ScheduleAsync(product,
							async installerService => {
								await installerService.ExecuteAsync(filePath, Zaldaren.Model.ProductFamily.ThreeSixty, product.Channel, architecture, ProductInstallOperation.Uninstall, ProductInstallationArguments.GetUninstallArguments(product), true).ConfigureAwait(false);
							}, ProductInstallOperation.Uninstall, delegateProgress
						).ConfigureAwait(false);
					}catch(InstallServiceException ex) {
						// Installer-service errors link to the uninstall help entry, while a
						// service that cannot start, handled below, links to the same service help
						// entry the install paths use.
						messageBox.Show(Resources.UninstallFailure, String.Format(Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.UninstallFailureFormat, product.Name, inProductContent.GetUrl(InProductContentId.UninstallationUnknownError)));
						productOperationResult = ProductOperationResult.UninstallFailed(product, version, ex);
					} catch(Exception ex) {
						// Other failures, including errors from the upgrade code lookup or path
						// resolution, are recorded without a message or log entry.
						productOperationResult = ProductOperationResult.UninstallFailed(product, version, ex);
					} finally {
						await StopAsync(product).ConfigureAwait(false);
					}
				} else {
					productOperationResult = ProductOperationResult.UninstallCanceled(product, version);
				}
			} catch(ServiceNotStartedException ex) {
				messageBox.Show(Resources.UninstallFailure, String.Format(Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.UninstallFailureFormat, product.Name, inProductContent.GetUrl(InProductContentId.InstallationUnknownServiceError)));
				productOperationResult = ProductOperationResult.UninstallFailed(product, version, ex);
			} finally {
				// The fallback is stored back, so Completed and the return value get the same
				// instance.
				productOperationResult = productOperationResult ?? ProductOperationResult.UninstallSucceeded(product, version);
				NotifyCompleted(productOperationResult);
			}
			return productOperationResult;
		}
		
		/// <summary>
		/// Uninstalls using the product's own uninstaller path and identity and returns nothing, so
		/// callers learn the outcome only from Completed, which is skipped when the prompt is
		/// declined.
		/// </summary>
		public async Task UninstallAsync(IInstallableProduct product, IProgress<int> progress) {
			if(promptForProductInstallationConditions.CanUninstall(product) is false) {
				return;
			}
			var version = product.InstalledVersion;
			ProductOperationResult productOperationResult = null;
			try {
				if(await StartAsync(product).ConfigureAwait(false)) {
					try {
						// Path resolution sits inside the inner try, so a failure there becomes
						// UninstallFailed and StopAsync still runs.
						var filePath = installationPathResolver.GetUninstallerPath(product);
						logger.Information("UninstallAsync({Product}) scheduling uninstall of {FilePath}", product, filePath);
						var uninstallStarted = false;
						var delegateProgress = new DelegateProgress<Int32>(value => {
							if(uninstallStarted is false) {
								uninstallStarted = true;
								product.State = ProductState.Uninstalling;
							}
							progress.Report(value);
						});
						await productInstallationScheduler.ScheduleAsync(product,
							async installerService => {
								// This overload passes the product itself to ExecuteAsync instead
								// of an explicit family, channel and architecture.
								await installerService.ExecuteAsync(filePath, product, ProductInstallOperation.Uninstall, ProductInstallationArguments.GetUninstallArguments(product), true).ConfigureAwait(false);
							}, ProductInstallOperation.Uninstall, delegateProgress
						).ConfigureAwait(false);
					}catch(InstallServiceException ex) {
						messageBox.Show(Resources.UninstallFailure, String.Format(Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.UninstallFailureFormat, product.Name, inProductContent.GetUrl(InProductContentId.UninstallationUnknownError)));
						productOperationResult = ProductOperationResult.UninstallFailed(product, version, ex);
					} catch(Exception ex) {
						productOperationResult = ProductOperationResult.UninstallFailed(product, version, ex);
					} finally {
						await StopAsync(product).ConfigureAwait(false);
					}
				} else {
					productOperationResult = ProductOperationResult.UninstallCanceled(product, version);
				}
			} catch(ServiceNotStartedException ex) {
				messageBox.Show(Resources.UninstallFailure, String.Format(Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.UninstallFailureFormat, product.Name, inProductContent.GetUrl(InProductContentId.InstallationUnknownServiceError)));
				productOperationResult = ProductOperationResult.UninstallFailed(product, version, ex);
			} finally {
				NotifyCompleted(productOperationResult ?? ProductOperationResult.UninstallSucceeded(product, version));
			}
		}
		
		/// <summary>
		/// Only the version-based install calls this. The base runs the installer service with the
		/// product and the install mode from ProductInstallationArguments.
		/// </summary>
		protected virtual async Task InstallCoreAsync(IProduct product, IInstallerService installerService, String filePath) => await installerService.ExecuteAsync(filePath, product, ProductInstallOperation.Install, ProductInstallationArguments.GetInstallArguments(product), true).ConfigureAwait(false);
		
		/// <summary>
		/// All four operations call this after a successful start, so an override changes teardown
		/// for each of them.
		/// </summary>
		protected virtual Task StopAsync(IProduct product) => productInstallationScheduler.StopAsync(product);
		
		/// <summary>
		/// True lets the operation proceed; each caller maps false to a canceled result.
		/// </summary>
		private Task<Boolean> StartAsync(IProduct product) => productInstallationScheduler.StartAsync(product);
		
		/// <summary>
		/// The null-conditional call lets an operation with no subscribers finish normally. Because
		/// of ConfigureAwait(false), handlers may run off the thread that started the operation.
		/// </summary>
		private void NotifyCompleted(ProductOperationResult productOperationResult) => Completed?.Invoke(this, Zaldaren.ThreeSixty.Model.EventArgs.Create(productOperationResult));
		
	}
}
