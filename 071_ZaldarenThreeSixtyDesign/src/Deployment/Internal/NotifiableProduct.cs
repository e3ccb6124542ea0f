/*
 * Tracks one product's install state and its last failed operation, runs install and uninstall
 * through a product installer, and reports download and install progress. Callers start work
 * through InstallAsync and UninstallAsync, or feed download events in through the Notify methods.
 * Installer completion events come back through ProductInstallerOnCompleted, which updates frozen
 * versions, re-detects state, records any failure and dispatches a completion message. Changes to
 * State and FailedOperation happen inside a StateOrFailedOperationChangedNotification scope built
 * with the message dispatcher, and progress from the progress manager is re-raised as Progressed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Common.Deployment;
using static Zaldaren.ThreeSixty.Common.Deployment.ProductMessages;
using Zaldaren.ThreeSixty.Model;
using Serilog;
using SerilogTracing;

namespace Zaldaren.ThreeSixty.Design.Deployment.Internal;

internal sealed class NotifiableProduct
    : ProductBase, INotifiableProduct
{
    public event EventHandler<EventArgs<int>> Progressed;

    /// <summary>
    /// Holds the last operation reported as failed; it returns to None after a success, a move to a
    /// transitional state, or ClearFailure.
    /// </summary>
    private ProductOperation failedOperation;
    private readonly IProgress<int> downloadProgress;
    private readonly ExclusiveAsyncOperation<Version, Task> installOperation;
    private readonly ExclusiveAsyncOperation uninstallOperation;
    private readonly IProductInstaller productInstaller;
    private readonly IMessageDispatcher messageDispatcher;
    private readonly ILogger logger;
    private readonly IProductUpdateSettings productUpdateSettings;
    public ProductOperation FailedOperation
    {
        get => failedOperation;
        private set
        {
            // Equal values return early, so no notification scope is opened and nothing is logged.
            if (failedOperation == value)
            {
                return;
            }

            // The scope is obtained before the assignment and disposed only after the field is set
            // and logged, so anything it does on disposal sees the new value.
            using (StateOrFailedOperationChangedNotification.Get(this, messageDispatcher))
            {
                failedOperation = value;
                logger.Information("{Product} new FailedOperation: {ProductOperation}", this, failedOperation);
            }
        }
    }

    public override ProductState State
    {
        set
        {
            // Compares with the current State and returns early when nothing changes; otherwise
            // the base setter stores the value inside a notification scope.
            if (State == value)
            {
                return;
            }

            using (StateOrFailedOperationChangedNotification.Get(this, messageDispatcher))
            {
                base.State = value;
                logger.Information("{Product} new ProductState: {ProductState}", this, State);
                // Clearing the failure inside the same scope means the state change and the reset
                // of FailedOperation are wrapped together.
                if (State.IsTransitional())
                {
                    // Assuming a new operation is starting
                    FailedOperation = ProductOperation.None;
                }
            }
        }
    }

    public NotifiableProduct(
        IEnumerable<IProductMeta> productMetas,
        IProductInstaller productInstaller,
        IProductStateDetector productStateDetector,
        IProductProgressManager productProgressManager,
        IProductUpdateSettings productUpdateSettings,
        IMessageDispatcher messageDispatcher,
        IProductReleaseFactory productReleaseFactory,
        ILogger logger)
        : base(productMetas, productStateDetector, productReleaseFactory, logger, false)
    {
        this.productInstaller = productInstaller;
        this.productUpdateSettings = productUpdateSettings;
        this.messageDispatcher = messageDispatcher;
        this.logger = logger;
        // Download progress is kept for the Notify methods, while install progress is captured
        // only by the operation lambdas below.
        downloadProgress = productProgressManager.DownloadProgress;
        var installProgress = productProgressManager.InstallProgress;
        // Progress that the manager raises is re-raised as this product's Progressed event.
        productProgressManager.Progressed += (_, args) => { NotifyProgressed(args.Value); };

        // State is detected before failedOperation is set. The direct field assignment bypasses
        // the property, so construction logs no FailedOperation change and opens no notification
        // scope for it.
        DetectState();
        failedOperation = ProductOperation.None;
        SubscribeToInstallerEvents();

        // Each start first tells the progress manager which kind of work begins, then hands this
        // product and the install progress reporter to the installer; the install also carries the
        // requested version.
        installOperation = new ExclusiveAsyncOperation<Version, Task>(version =>
        {
            productProgressManager.StartInstall();
            return productInstaller.InstallAsync(this, version, installProgress);
        });
        uninstallOperation = new ExclusiveAsyncOperation(() =>
        {
            productProgressManager.StartUninstall();
            return productInstaller.UninstallAsync(this, installProgress);
        });

        logger.Information("{Product} constructed", this);
    }

    public void Dispose()
    {
        logger.Information("{Product} disposing", this);
        // Removes the Completed handler so results from the installer no longer reach this
        // product.
        UnsubscribeFromInstallerEvents();
    }

    public Task InstallAsync()
    {
        // Installs the LatestAvailableVersion supplied by the base class.
        return InstallAsync(LatestAvailableVersion);
    }

    public Task InstallAsync(Version version)
    {
        return installOperation.StartAsync(version);
    }

    public Task UninstallAsync()
    {
        return uninstallOperation.StartAsync();
    }

    public void NotifyDownloadCreated()
    {
        NotifyDownloadCreated(AssetDownloadType.Primary);
    }

    public void NotifyDownloadCreated(AssetDownloadType downloadType)
    {
        // Only the primary download moves State to WaitingToDownload; other download types are
        // ignored here.
        if (downloadType == AssetDownloadType.Primary)
        {
            State = ProductState.WaitingToDownload;
        }
    }

    public void NotifyDownloadProgressed(int newProgressPercent)
    {
        NotifyDownloadProgressed(newProgressPercent, AssetDownloadType.Primary);
    }

    public void NotifyDownloadProgressed(int newProgressPercent, AssetDownloadType downloadType)
    {
        // Progress is reported for every download type, but only the primary one sets State. For
        // example, a non-primary download at 40 reports 40 while State stays unchanged.
        if (downloadType == AssetDownloadType.Primary)
        {
            State = ProductState.Downloading;
        }

        downloadProgress.Report(newProgressPercent);
    }

    public void NotifyUpdated(IEnumerable<IProductMeta> newProductMetas = null)
    {
        using (logger.StartActivity("NotifyUpdated for {Product}", this))
        {
            // A null argument keeps the current metas; state is re-detected either way.
            if (newProductMetas != null)
            {
                SetProductMetas(newProductMetas);
            }

            DetectState();
        }
    }

    public void ClearFailure()
    {
        FailedOperation = ProductOperation.None;
    }

    #region ProductInstaller

    private void SubscribeToInstallerEvents()
    {
        productInstaller.Completed += ProductInstallerOnCompleted;
    }

    private void UnsubscribeFromInstallerEvents()
    {
        productInstaller.Completed -= ProductInstallerOnCompleted;
    }

    private void ProductInstallerOnCompleted(object sender, EventArgs<ProductOperationResult> eventArgs)
    {
        var productOperationResult = eventArgs.Value;
        using (var activity = logger.StartActivity("ProductInstallerOnCompleted {result} for {Product}",
                   productOperationResult, this))
        {
            activity.AddProperty("ProductOperation", productOperationResult.Operation);
            activity.AddProperty("ProductVersion", productOperationResult.Version);
            activity.AddProperty("Canceled", productOperationResult.Canceled);
            activity.AddProperty("IsFailure", productOperationResult.IsFailure);

            // Results for this exact product run the full update. Results for another product of
            // the same family only re-detect state.
            if (Equals(productOperationResult.Product))
            {
                // One notification scope wraps every step. FailedOperation is set after
                // DetectState because a detected transitional state would otherwise reset a
                // failure that had just been recorded back to None.
                using (StateOrFailedOperationChangedNotification.Get(this, messageDispatcher))
                {
                    UpdateFrozenVersion(eventArgs.Value);
                    LogProductOperationAnalytics(eventArgs.Value);
                    DetectState();
                    FailedOperation = eventArgs.Value.IsFailure
                        ? eventArgs.Value.Operation
                        : ProductOperation.None;
                    NotifyInstallCompleted(productOperationResult);
                }
            }
            else if (Family == productOperationResult.Family)
            {
                DetectState();
            }
        }
    }

    private void LogProductOperationAnalytics(ProductOperationResult productOperationResult)
    {
        // Only completed, non-cancelled installs that did not fail are counted.
        if (productOperationResult.Operation != ProductOperation.Install || productOperationResult.Canceled || productOperationResult.IsFailure)
        {
            return;
        }

        LogInstallAnalytics(productOperationResult.Version);
    }

    private void UpdateFrozenVersion(ProductOperationResult productOperationResult)
    {
        // Failed or canceled results, and installers without freezing support, leave the update
        // settings untouched.
        if (productOperationResult.IsFailure || productOperationResult.Canceled || !productInstaller.SupportsFreezing)
        {
            return;
        }

        // Operations other than Install and Uninstall match no case and change nothing.
        switch (productOperationResult.Operation)
        {
            case ProductOperation.Install:
                // Installing the latest available version thaws the product, and any other version
                // freezes it there. For example, installing 2.0 while 2.1 is latest freezes it at
                // 2.0.
                if (productOperationResult.Version == productOperationResult.Product.LatestAvailableVersion)
                {
                    productUpdateSettings.Thaw(productOperationResult.Product);
                }
                else
                {
                    productUpdateSettings.Freeze(productOperationResult.Product, productOperationResult.Version);
                }


                break;
            case ProductOperation.Uninstall:
                productUpdateSettings.Thaw(productOperationResult.Product);
                break;
        }
    }

    #endregion ProductInstaller

    private void NotifyProgressed(int value)
    {
        OnProgressed(System.EventArgs.Create(value));
    }

    private void OnProgressed(EventArgs<int> eventArgs)
    {
        // The null-conditional invoke makes raising the event a no-op when there are no
        // subscribers.
        Progressed?.Invoke(this, eventArgs);
    }

    private void NotifyInstallCompleted(ProductOperationResult productOperationResult)
    {
        // Called from inside the caller's notification scope, after FailedOperation has been set.
        messageDispatcher.Dispatch(new ProductOperationCompleted(productOperationResult));
    }
}
