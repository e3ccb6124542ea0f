/*
 * Downloads, installs and uninstalls products by chaining a permission prompt, a downloader, an
 * installation scheduler and an installer service. Each operation follows the same pattern: ask
 * the prompt, start a scheduler session for the product, run the work inside a callback handed to
 * the scheduler, stop the session, then raise Completed with a ProductOperationResult. Most
 * failures become failed or canceled results instead of propagating, and some also show a message
 * box with a help link from the in-product content. Progress from the scheduler is wrapped so that
 * the product's State changes to Installing or Uninstalling on the first report only.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Zaldaren.Doubles.IO;
using Zaldaren.Model;
using Zaldaren.Progress;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.Threading;
using Zaldaren.Wpf;
using Serilog;
using Resources = Zaldaren.ThreeSixty.Design.Properties.Resources;

namespace Zaldaren.ThreeSixty.Design.Deployment.Internal
{
    using Resources = global::Zaldaren.ThreeSixty.Design.Properties.Resources;
    /// <summary>
    /// Implements IProductInstaller. InstallCoreAsync, StopAsync and SupportsFreezing are virtual,
    /// so a subclass can change how the installer service is invoked for the version-based install,
    /// how a session ends, and the freezing flag.
    /// </summary>
    internal class ProductInstaller : IProductInstaller
    {
        /// <summary>
        /// Consulted at three points: before download, inside the scheduled install work, and
        /// before uninstall.
        /// </summary>
        private readonly IPromptForProductInstallationConditions promptForProductInstallationConditions;
        private readonly IProductDownloader productDownloader;
        /// <summary>
        /// Owns the session lifecycle; every operation here calls StartAsync, then ScheduleAsync,
        /// then StopAsync, in that order.
        /// </summary>
        private readonly IProductInstallationScheduler productInstallationScheduler;
        /// <summary>
        /// Maps a product and version, metadata, a product, or an upgrade-code lookup to installer
        /// or uninstaller file paths.
        /// </summary>
        private readonly IProductService productService;
        private readonly IWpfLinkMessageBox messageBox;
        /// <summary>
        /// Supplies the help links placed in the failure dialogs.
        /// </summary>
        private readonly IInProductContent inProductContent;
        /// <summary>
        /// Used only to confirm that the downloaded installer exists on disk before an install is
        /// scheduled.
        /// </summary>
        private readonly IFileSystem fileSystem;
        private readonly ILogger logger;
        /// <summary>
        /// Read only by the version-based InstallAsync. When it is false, that overload passes a
        /// null progress to the scheduler, so this class neither feeds the caller's progress nor
        /// sets State to Installing.
        /// </summary>
        private readonly bool reportProgress;

        /// <summary>
        /// Raised through NotifyCompleted on every path that gets past the first permission prompt,
        /// including canceled and failed outcomes. A refusal at that prompt returns without raising
        /// it.
        /// </summary>
        public event EventHandler<Model.EventArgs<ProductOperationResult>> Completed;

        /// <summary>
        /// Convenience constructor that forwards every dependency and turns progress reporting on.
        /// </summary>
        public ProductInstaller(
            IPromptForProductInstallationConditions promptForProductInstallationConditions,
            IProductInstallationArguments productInstallationArguments,
            IProductDownloader productDownloader,
            IProductInstallationScheduler productInstallationScheduler,
            IProductService productService,
            IWpfLinkMessageBox messageBox,
            IInProductContent inProductContent,
            IFileSystem fileSystem,
            ILogger logger)
            : this(promptForProductInstallationConditions, productInstallationArguments, productDownloader, productInstallationScheduler, productService, messageBox, inProductContent, fileSystem, logger, true)
        {
        }

        /// <summary>
        /// Main constructor. Passing false for reportProgress stops the version-based install from
        /// forwarding scheduler progress.
        /// </summary>
        public ProductInstaller(
            IPromptForProductInstallationConditions promptForProductInstallationConditions,
            IProductInstallationArguments productInstallationArguments,
            IProductDownloader productDownloader,
            IProductInstallationScheduler productInstallationScheduler,
            IProductService productService,
            IWpfLinkMessageBox messageBox,
            IInProductContent inProductContent,
            IFileSystem fileSystem,
            ILogger logger,
            bool reportProgress)
        {
            this.promptForProductInstallationConditions = promptForProductInstallationConditions;
            this.productDownloader = productDownloader;
            this.productInstallationScheduler = productInstallationScheduler;
            this.productService = productService;
            this.messageBox = messageBox;
            this.inProductContent = inProductContent;
            this.fileSystem = fileSystem;
            this.logger = logger;
            this.reportProgress = reportProgress;

            // Kept in a protected property so InstallCoreAsync and subclasses can build install
            // and uninstall arguments for a product.
            ProductInstallationArguments = productInstallationArguments;
        }

        /// <summary>
        /// Initial run
        /// </summary>
        public async Task InstallAsync(IInstallableProduct product, Version version, IProgress<int> progress)
        {
            // Stays null on success. The finally block substitutes InstallSucceeded, so null means
            // no step recorded a failure or a cancellation.
            ProductOperationResult result = null;
            // A refusal here returns before the try block, so no scheduler session is started and
            // Completed is not raised.
            if (await promptForProductInstallationConditions.CanDownloadAsync(product).ConfigureAwait(false) == false)
            {
                logger.Information("InstallAsync({Product}, {ProductVersion}) installation conditions not met", product, version);
                return;
            }

            try
            {
                // Opens a scheduler session for the product. False is reported as a canceled
                // install, while a ServiceNotStartedException reaches the outer catch.
                var start = await StartAsync(product).ConfigureAwait(false);
                if (start)
                {
                    try
                    {
                        logger.Information("InstallAsync({Product}, {ProductVersion}) starting download", product, version);
                        var downloadResult = await productDownloader.DownloadAsync(product, version).ConfigureAwait(false);
                        // Each download outcome maps to a result: Canceled gives DownloadCanceled,
                        // Failed gives DownloadFailed, and Succeeded leads to a scheduled install.
                        // An unknown status throws, and the catch below turns that into
                        // InstallFailed with a dialog.
                        switch (downloadResult)
                        {
                            case DownloadResultStatus.Canceled:
                                {
                                    logger.Information("InstallAsync({Product}, {ProductVersion}) download {DownloadStatus}", product, version, downloadResult);

                                    result = ProductOperationResult.DownloadCanceled(product, version);
                                    break;
                                }
                            case DownloadResultStatus.Failed:
                                {
                                    logger.Warning("InstallAsync({Product}, {ProductVersion}) download {DownloadStatus}", product, version, downloadResult);

                                    result = ProductOperationResult.DownloadFailed(product, version);
                                    break;
                                }
                            case DownloadResultStatus.Succeeded:
                                {
                                    logger.Information("InstallAsync({Product}, {ProductVersion}) download {DownloadStatus}", product, version, downloadResult);
                                    // Even after a reported success, the installer path for this
                                    // product and version is checked on disk. A missing file ends
                                    // as DownloadFailed and nothing is scheduled.
                                    var filePath = productService.GetInstallerPath(product, version);

                                    var exists = fileSystem.FileExists(filePath);
                                    if (exists == false)
                                    {
                                        logger.Warning(
                                            "InstallAsync({Product}, {ProductVersion}) downloaded file does not exist, package was most likely superseded by a newer version of the product in the manifest, returning download failed",
                                            product, version);

                                        result = ProductOperationResult.DownloadFailed(product, version);

                                        break;
                                    }

                                    logger.Information("InstallAsync({Product}, {ProductVersion}) scheduling install of {FilePath}", product, version, filePath);

                                    try
                                    {
                                        // Captured by the progress lambda so the State change
                                        // happens once per install, not on every report.
                                        var installStarted = false;
                                        // Example: reports of 0, 40 and 100 set State to
                                        // Installing on the 0 only, and all three values reach the
                                        // caller's progress.
                                        var scheduleProgress = reportProgress
                                                                   ? new DelegateProgress<int>(value =>
                                                                                                   {
                                                                                                       if (installStarted == false)
                                                                                                       {
                                                                                                           installStarted = true;
                                                                                                           product.State = ProductState.Installing; // only display install state once install actually started
                                                                                                       }
                                                                                                       progress.Report(value);
                                                                                                   })
                                                                   : null;

                                        // The callback runs with the installer service the
                                        // scheduler supplies and writes into the captured result.
                                        // A refusal at the install prompt sets InstallCanceled,
                                        // while a completed InstallCoreAsync leaves result null
                                        // for the success fallback.
                                        await productInstallationScheduler.ScheduleAsync(
                                                                       product, async installerService =>
                                                                                {
                                                                                    // This second prompt is separate from the download
                                                                                    // check and lets the user decline after the file has
                                                                                    // been downloaded.
                                                                                    if (await promptForProductInstallationConditions.CanInstallAsync(product).ConfigureAwait(false) == false)
                                                                                    {
                                                                                        result = ProductOperationResult.InstallCanceled(product, version);
                                                                                        return;
                                                                                    }

                                                                                    // Routed through the virtual InstallCoreAsync so a
                                                                                    // subclass can change how the installer file is
                                                                                    // executed.
                                                                                    await InstallCoreAsync(product, installerService, filePath).ConfigureAwait(false);
                                                                                },
                                                                       ProductInstallOperation.Install,
                                                                       scheduleProgress
                                                                       )
                                                                  .ConfigureAwait(false);

                                        // Leaves the switch with result still null unless the
                                        // callback set it to InstallCanceled.
                                        break;
                                    }
                                    catch (InstallServiceException ex)
                                    {
                                        // Installer service failures show a dialog that links to
                                        // the installer troubleshooting content. Any other
                                        // exception from scheduling becomes InstallFailed with no
                                        // dialog and no log entry.
                                        messageBox.Show(Resources.InstallFailure, string.Format(Resources.InstallFailureFormat, product.Name, inProductContent.GetUrl(InProductContentId.DebugProductInstallerFails)));
                                        result = ProductOperationResult.InstallFailed(product, version, ex);
                                        break;
                                    }
                                    catch (Exception ex)
                                    {
                                        result = ProductOperationResult.InstallFailed(product, version, ex);
                                        break;
                                    }
                                }
                            default:
                                // Thrown inside the try block, so the catch below reports it as
                                // InstallFailed instead of letting it escape.
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches anything thrown by the download, the path lookup or the file
                        // check; the exception is logged and a failure dialog is shown.
                        logger.Error(ex, "InstallAsync({Product}, {ProductVersion}) exception caught", product, version);
                        result = ProductOperationResult.InstallFailed(product, version, ex);
                        messageBox.Show(Resources.InstallFailure, string.Format(Resources.InstallFailureFormat, product.Name, inProductContent.GetUrl(InProductContentId.DebugProductInstallerFails)));
                    }

                    // Runs after the inner try for every outcome of a started session, so the
                    // session is closed whether the download or install succeeded, failed or was
                    // canceled.
                    await StopAsync(product).ConfigureAwait(false);
                }
                else
                {
                    // A session that could not start is reported as a cancellation, not a failure.
                    result = ProductOperationResult.InstallCanceled(product, version);
                }
            }
            catch (ServiceNotStartedException ex)
            {
                // Only StartAsync and StopAsync lie outside the inner catch-all, so this handler
                // covers a ServiceNotStartedException from either. Its help link points at the
                // start-failure content.
                messageBox.Show(Resources.InstallFailure, string.Format(Resources.InstallFailureFormat, product.Name, inProductContent.GetUrl(InProductContentId.EngineeringProductInstallerFailsToStart)));
                result = ProductOperationResult.InstallFailed(product, version, ex);
            }
            finally
            {
                // Runs once for every path past the prompt, even when another exception escapes
                // from StartAsync or StopAsync.
                NotifyCompleted(result ?? ProductOperationResult.InstallSucceeded(product, version));
            }
        }

        /// <summary>
        /// Taskbar upgrade run
        /// </summary>
        public async Task<ProductOperationResult> InstallAsync(IInstallableProduct product, IProductMeta meta, IProgress<int> progress)
        {
            // Same flow as the version-based overload, but driven by product metadata, and the
            // final result is also returned to the caller.
            ProductOperationResult result = null;
            if (await promptForProductInstallationConditions.CanDownloadAsync(product).ConfigureAwait(false) == false)
            {
                logger.Information("InstallAsync({Product}, {Meta}) installation conditions not met", product, meta);
                // Unlike the other overload, a refusal here returns a DownloadCanceled result, but
                // Completed is still not raised.
                return ProductOperationResult.DownloadCanceled(meta, product);
            }

            try
            {
                var start = await StartAsync(product).ConfigureAwait(false);
                if (start)
                {
                    try
                    {
                        logger.Information("InstallAsync({Product}, {Meta}) starting download", product, meta);
                        // Downloads by metadata instead of by product and version.
                        var downloadResult = await productDownloader.DownloadAsync(meta).ConfigureAwait(false);
                        switch (downloadResult)
                        {
                            case DownloadResultStatus.Canceled:
                                {
                                    logger.Information("InstallAsync({Product}, {Meta}) download {DownloadStatus}", product, meta, downloadResult);

                                    result = ProductOperationResult.DownloadCanceled(meta, product);
                                    break;
                                }
                            case DownloadResultStatus.Failed:
                                {
                                    logger.Warning("InstallAsync({Product}, {Meta}) download {DownloadStatus}", product, meta, downloadResult);

                                    result = ProductOperationResult.DownloadFailed(meta, product);
                                    break;
                                }
                            case DownloadResultStatus.Succeeded:
                                {
                                    logger.Information("InstallAsync({Product}, {Meta}) download {DownloadStatus}", product, meta, downloadResult);
                                    // The installer path is resolved from the metadata, which must
                                    // match the file the downloader wrote for the existence check
                                    // to pass.
                                    var filePath = productService.GetInstallerPath(meta);

                                    var exists = fileSystem.FileExists(filePath);
                                    if (exists == false)
                                    {
                                        logger.Warning("InstallAsync({Product}, {Meta}) downloaded file does not exist, package was most likely superseded by a newer version of the product in the manifest, returning download failed",
                                                       product,
                                                       meta);

                                        result = ProductOperationResult.DownloadFailed(meta, product);

                                        break;
                                    }

                                    logger.Information("InstallAsync({Product}, {Meta}) scheduling install of {FilePath}", product, meta, filePath);

                                    try
                                    {
                                        var installStarted = false;
                                        // When the caller passes a SegmentedProgress, it is
                                        // advanced to its next segment before install reports
                                        // begin. Any other progress type is used unchanged.
                                        var scheduleProgress = progress as SegmentedProgress;
                                        if (scheduleProgress != null)
                                        {
                                            scheduleProgress.NextSegment();
                                        }

                                        // Always created here, whatever reportProgress says, so
                                        // State switches to Installing on the first scheduler
                                        // report in this overload.
                                        Zaldaren.Progress.DelegateProgress<int> delegateProgress = new DelegateProgress<int>(value =>
                                                                                                {
                                                                                                    if (installStarted == false)
                                                                                                    {
                                                                                                        installStarted = true;
                                                                                                        product.State = ProductState.Installing; // only display install state once install actually started
                                                                                                    }
                                                                                                    progress.Report(value);
                                                                                                });

                                        await productInstallationScheduler.ScheduleAsync(
                                                                       product, async installerService =>
                                                                                {
                                                                                    if (await promptForProductInstallationConditions.CanInstallAsync(product).ConfigureAwait(false) == false)
                                                                                    {
                                                                                        result = ProductOperationResult.InstallCanceled(meta, product);
                                                                                        return;
                                                                                    }

                                                                                    // Calls the installer service directly instead of
                                                                                    // InstallCoreAsync, so overrides of InstallCoreAsync
                                                                                    // do not affect this path. The architecture comes
                                                                                    // from the metadata when it implements
                                                                                    // IArchitectureAwareProduct, and otherwise defaults
                                                                                    // to X86.
                                                                                    await installerService.ExecuteAsync(filePath,
                                                                                                                        product.Family,
                                                                                                                        product.Channel,
                                                                                                                        meta is IArchitectureAwareProduct ? 
                                                                                                                            ((IArchitectureAwareProduct)meta).PlatformArchitecture :
                                                                                                                            Architecture.X86,
                                                                                                                        ProductInstallOperation.Install,
                                                                                                                        ProductInstallationArguments.GetInstallArguments(product),
                                                                                                                        true)
                                                                                                          .ConfigureAwait(false);
                                                                                },
                                                                       ProductInstallOperation.Install,
                                                                       delegateProgress
                                                                       )
                                                                  .ConfigureAwait(false);

                                        break;
                                    }
                                    catch (InstallServiceException ex)
                                    {
                                        // The dialog names the package from the metadata rather
                                        // than the product.
                                        messageBox.Show(Resources.InstallFailure, string.Format(Resources.InstallFailureFormat, meta.Name, inProductContent.GetUrl(InProductContentId.DebugProductInstallerFails)));
                                        result = ProductOperationResult.InstallFailed(meta, product, ex);
                                        break;
                                    }
                                    catch (Exception ex)
                                    {
                                        result = ProductOperationResult.InstallFailed(meta, product, ex);
                                        break;
                                    }
                                }

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex, "InstallAsync({Product}, {Meta}) exception caught", product, meta);
                        result = ProductOperationResult.InstallFailed(meta, product, ex);
                        messageBox.Show(Resources.InstallFailure, string.Format(Resources.InstallFailureFormat, meta.Name, inProductContent.GetUrl(InProductContentId.DebugProductInstallerFails)));
                    }

                    await StopAsync(product).ConfigureAwait(false);
                }
                else
                {
                    // As in the other overload, a session that does not start is reported as
                    // InstallCanceled.
                    result = ProductOperationResult.InstallCanceled(meta, product);
                }
            }
            catch (ServiceNotStartedException ex)
            {
                messageBox.Show(Resources.InstallFailure, string.Format(Resources.InstallFailureFormat, meta.Name, inProductContent.GetUrl(InProductContentId.EngineeringProductInstallerFailsToStart)));
                result = ProductOperationResult.InstallFailed(meta, product, ex);
            }
            finally
            {
                // The event and the return value both fall back to InstallSucceeded when result is
                // null.
                NotifyCompleted(result ?? ProductOperationResult.InstallSucceeded(meta, product));
            }

            // Reached only when no exception escaped; it computes the same fallback as the finally
            // block.
            return result ?? ProductOperationResult.InstallSucceeded(meta, product);
        }

        /// <summary>
        /// Virtual flag that defaults to true and can be overridden by subclasses.
        /// </summary>
        public virtual bool SupportsFreezing => true;

        /// <summary>
        /// Source of the installer command-line arguments for both install and uninstall.
        /// </summary>
        protected IProductInstallationArguments ProductInstallationArguments { get; }

        /// <summary>
        /// Taskbar 
        /// </summary>
        public async Task<ProductOperationResult> UninstallAsync(IInstallableProduct product, Architecture architecture, IProgress<int> progress)
        {
            // A refusal returns UninstallCanceled without starting a session or raising Completed.
            var canUninstall = await promptForProductInstallationConditions.CanUninstallAsync(product).ConfigureAwait(false);
            if (canUninstall == false)
            {
                return ProductOperationResult.UninstallCanceled(product, product?.InstalledVersion);
            }

            // Read before any work, so every result reports the version that was installed when
            // the uninstall began.
            var version = product.InstalledVersion;

            ProductOperationResult productOperationResult = null;
            try
            {
                var start = await StartAsync(product).ConfigureAwait(false);
                if (start)
                {
                    try
                    {
                        // The uninstaller is located through an upgrade-code lookup keyed by the
                        // Taskbar family, the product's channel and the caller's architecture, not
                        // through the product itself. This lets the caller choose which
                        // architecture's install to remove.
                        var lookup = UpgradeCodeLookup.Lookup(ProductFamily.Taskbar, product.Channel, architecture);
                        var filePath = productService.GetUninstallerPath(lookup, ProductFamily.Taskbar);

                        logger.Information("UninstallAsync({Product}) scheduling uninstall of {FilePath}", product, filePath);

                        var uninstallStarted = false;
                        // Same once-only state switch as in install, here setting Uninstalling on
                        // the first report.
                        Zaldaren.Progress.DelegateProgress<int> delegateProgress = new DelegateProgress<int>(value =>
                                                                                                {
                                                                                                    if (uninstallStarted == false)
                                                                                                    {
                                                                                                        uninstallStarted = true;
                                                                                                        product.State = ProductState.Uninstalling; // only display uninstall state once uninstall actually started
                                                                                                    }
                                                                                                    progress.Report(value);
                                                                                                });

                        // The callback always passes ProductFamily.Taskbar and the caller's
                        // architecture, and there is no second prompt inside the scheduled work.
                        await productInstallationScheduler.ScheduleAsync(
                                                               product, async installerService =>
                                                                        {
                                                                            await installerService.ExecuteAsync(filePath,
                                                                                                                ProductFamily.Taskbar,
                                                                                                                product.Channel,
                                                                                                                architecture,
                                                                                                                ProductInstallOperation.Uninstall,
                                                                                                                ProductInstallationArguments.GetUninstallArguments(product),
                                                                                                                true)
                                                                                                  .ConfigureAwait(false);
                                                                        },
                                                               ProductInstallOperation.Uninstall,
                                                               delegateProgress)
                                                          .ConfigureAwait(false);
                    }
                    catch (InstallServiceException ex)
                    {
                        // Installer service failures show the uninstall dialog with its
                        // troubleshooting link. Other exceptions, including a failed path lookup,
                        // become UninstallFailed with no dialog and no log entry.
                        messageBox.Show(Resources.UninstallFailure, string.Format(Resources.UninstallFailureFormat, product.Name, inProductContent.GetUrl(InProductContentId.DebugProductUninstallerFails)));
                        productOperationResult = ProductOperationResult.UninstallFailed(product, version, ex);
                    }
                    catch (Exception ex)
                    {
                        productOperationResult = ProductOperationResult.UninstallFailed(product, version, ex);
                    }

                    // Closes the session after success or a caught failure.
                    await StopAsync(product).ConfigureAwait(false);
                }
                else
                {
                    // A session that could not start is reported as UninstallCanceled.
                    productOperationResult = ProductOperationResult.UninstallCanceled(product, version);
                }
            }
            catch (ServiceNotStartedException ex)
            {
                // Covers a ServiceNotStartedException from StartAsync or StopAsync and links to
                // the start-failure content.
                messageBox.Show(Resources.UninstallFailure, string.Format(Resources.UninstallFailureFormat, product.Name, inProductContent.GetUrl(InProductContentId.EngineeringProductInstallerFailsToStart)));
                productOperationResult = ProductOperationResult.UninstallFailed(product, version, ex);
            }
            finally
            {
                // Null means nothing failed or was canceled, so success is recorded here; the
                // event and the return value then share the same result object.
                if (productOperationResult == null)
                {
                    productOperationResult = ProductOperationResult.UninstallSucceeded(product, version);
                }

                NotifyCompleted(productOperationResult);
            }

            return productOperationResult;
        }

        /// <summary>
        /// General uninstall for a product. No result is returned, so callers learn the outcome
        /// only through Completed, and a refusal at the prompt returns silently without raising it.
        /// </summary>
        public async Task UninstallAsync(IInstallableProduct product, IProgress<int> progress)
        {
            var extension = await promptForProductInstallationConditions.CanUninstallAsync(product).ConfigureAwait(false);
            if (extension == false)
            {
                return;
            }

            var version = product.InstalledVersion;

            ProductOperationResult productOperationResult = null;
            try
            {
                var start = await StartAsync(product).ConfigureAwait(false);
                if (start)
                {
                    try
                    {
                        // The uninstaller path comes from the product itself, with no upgrade-code
                        // lookup or caller-supplied architecture.
                        var filePath = productService.GetUninstallerPath(product);

                        logger.Information("UninstallAsync({Product}) scheduling uninstall of {FilePath}", product, filePath);

                        var uninstallStarted = false;
                        Zaldaren.Progress.DelegateProgress<int> delegateProgress = new DelegateProgress<int>(value =>
                                                                                                {
                                                                                                    if (uninstallStarted == false)
                                                                                                    {
                                                                                                        uninstallStarted = true;
                                                                                                        product.State = ProductState.Uninstalling; // only display uninstall state once uninstall actually started
                                                                                                    }
                                                                                                    progress.Report(value);
                                                                                                });

                        await productInstallationScheduler.ScheduleAsync(
                                                               product, async installerService =>
                                                                        {
                                                                            // Passes the product object to the installer service
                                                                            // instead of explicit family, channel and
                                                                            // architecture values.
                                                                            await installerService.ExecuteAsync(filePath,
                                                                                                                product,
                                                                                                                ProductInstallOperation.Uninstall,
                                                                                                                ProductInstallationArguments.GetUninstallArguments(product),
                                                                                                                true)
                                                                                                  .ConfigureAwait(false);
                                                                        },
                                                               ProductInstallOperation.Uninstall,
                                                               delegateProgress)
                                                          .ConfigureAwait(false);
                    }
                    catch (InstallServiceException ex)
                    {
                        messageBox.Show(Resources.UninstallFailure, string.Format(Resources.UninstallFailureFormat, product.Name, inProductContent.GetUrl(InProductContentId.DebugProductUninstallerFails)));
                        productOperationResult = ProductOperationResult.UninstallFailed(product, version, ex);
                    }
                    catch (Exception ex)
                    {
                        productOperationResult = ProductOperationResult.UninstallFailed(product, version, ex);
                    }

                    // Closes the session after success or a caught failure, as in the other
                    // operations.
                    await StopAsync(product).ConfigureAwait(false);
                }
                else
                {
                    productOperationResult = ProductOperationResult.UninstallCanceled(product, version);
                }
            }
            catch (ServiceNotStartedException ex)
            {
                messageBox.Show(Resources.UninstallFailure, string.Format(Resources.UninstallFailureFormat, product.Name, inProductContent.GetUrl(InProductContentId.EngineeringProductInstallerFailsToStart)));
                productOperationResult = ProductOperationResult.UninstallFailed(product, version, ex);
            }
            finally
            {
                // Same fallback: a null result means the uninstall is reported as succeeded.
                NotifyCompleted(productOperationResult ?? ProductOperationResult.UninstallSucceeded(product, version));
            }
        }

        /// <summary>
        /// Default install step used only by the version-based InstallAsync. It runs the downloaded
        /// installer file for the product with the install arguments built by
        /// ProductInstallationArguments.
        /// </summary>
        protected virtual async Task InstallCoreAsync(IProduct product, IInstallerService installerService, string filePath)
        {
            await installerService.ExecuteAsync(
                                      filePath,
                                      product,
                                      ProductInstallOperation.Install,
                                      ProductInstallationArguments.GetInstallArguments(product),
                                                                                                                        true)
                                  .ConfigureAwait(false);
        }

        /// <summary>
        /// Virtual so a subclass can change how a session ends. Every started session calls it once
        /// after its work, whatever the outcome.
        /// </summary>
        protected virtual Task StopAsync(IProduct product)
        {
            return productInstallationScheduler.StopAsync(product);
        }

        /// <summary>
        /// Returns the scheduler's answer; false means no session was opened, and callers report
        /// that as a cancellation.
        /// </summary>
        private Task<bool> StartAsync(IProduct product)
        {
            return productInstallationScheduler.StartAsync(product);
        }

        /// <summary>
        /// Wraps the result in event args and invokes Completed. With no subscribers the call does
        /// nothing.
        /// </summary>
        private void NotifyCompleted(ProductOperationResult productOperationResult)
        {
            Completed?.Invoke(this, EventArgs.Create(productOperationResult));
        }
    }
}
