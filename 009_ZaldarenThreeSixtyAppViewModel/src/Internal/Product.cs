/*
 * Models one installable product for the view model, adding install, uninstall, download and
 * progress handling on top of the base class's state detection. Install and uninstall each go
 * through an exclusive async operation that first starts a phase on the progress manager and then
 * calls the installer. The installer's Completed event returns to ProductInstallerOnCompleted,
 * which updates frozen-version settings, records analytics, re-detects state, records any failure
 * and dispatches a completion message. Every change to State or FailedOperation is made inside a
 * StateOrFailedOperationChangedNotification scope tied to the message dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections.Generic;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Common;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.Extensions;

using JetBrains.Annotations;

using SerilogTracing;

using ILogger = Serilog.ILogger;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class Product : ProductBase, INotifiableProduct
    {
        [PublicAPI]
        public static class Messages
        {
            /// <summary>
            /// Immutable message that pairs a product with a state and a failed operation recorded
            /// as its previous values.
            /// </summary>
            public sealed class ProductUpdated
            {
                public IProduct Product { get; }
                public ProductState PreviousState { get; }
                public ProductOperation PreviousFailedOperation { get; }

                public ProductUpdated(
                    IProduct product,
                    ProductState previousState,
                    ProductOperation previousFailedOperation)
                {
                    this.Product = product;
                    this.PreviousState = previousState;
                    this.PreviousFailedOperation = previousFailedOperation;
                }
            }

            /// <summary>
            /// Dispatched by NotifyInstallCompleted once the installer reports a result for this
            /// product.
            /// </summary>
            public sealed class ProductOperationCompleted
            {
                public ProductOperationResult ProductOperationResult { get; }

                public ProductOperationCompleted(ProductOperationResult productOperationResult)
                {
                    this.ProductOperationResult = productOperationResult;
                }
            }
        }

        /// <summary>
        /// Used only for analytics: New when nothing is installed, Downgrade when the new version
        /// is lower than the installed one, otherwise Upgrade.
        /// </summary>
        internal enum InstallType
        {
            New,
            Upgrade,
            Downgrade
        }

        private readonly IProductInstaller productInstaller;
        private readonly IMessageDispatcher messageDispatcher;
        private readonly ILogger logger;
        private readonly IProductUpdateSettings productUpdateSettings;

        private readonly IProgress<int> downloadProgress;

        /// <summary>
        /// Both operations are built in the constructor, and each starts a progress phase before
        /// calling the installer.
        /// </summary>
        private readonly ExclusiveAsyncOperation<Version, Task> installOperation;
        private readonly ExclusiveAsyncOperation uninstallOperation;

        private ProductOperation failedOperation;
        public ProductOperation FailedOperation
        {
            get => this.failedOperation;
            private set
            {
                // Writing the same value returns early, so no notification scope opens and nothing
                // is logged.
                if (this.failedOperation == value)
                {
                    return;
                }

                using (StateOrFailedOperationChangedNotification.Get(this, this.messageDispatcher))
                {
                    this.failedOperation = value;
                    this.logger.Information("{Product} new FailedOperation: {ProductOperation}", this, failedOperation);
                }
            }
        }

        public override ProductState State
        {
            set
            {
                if (this.State == value)
                {
                    return;
                }

                using (StateOrFailedOperationChangedNotification.Get(this, this.messageDispatcher))
                {
                    base.State = value;
                    this.logger.Information("{Product} new ProductState: {ProductState}", this, this.State);

                    // Entering a transitional state clears any earlier failure; that nested
                    // FailedOperation write runs inside the scope opened above.
                    if (this.State.IsTransitional())
                    {
                        this.FailedOperation = ProductOperation.None;
                    }
                }
            }
        }

        public event EventHandler<EventArgs<int>> Progressed;

        public Product(
            IEnumerable<IProductMeta> productMetas,
            IProductInstaller productInstaller,
            IProductStateDetector productStateDetector,
            IProductProgressManager productProgressManager,
            IProductUpdateSettings productUpdateSettings,
            IMessageDispatcher messageDispatcher,
            IProductReleaseFactory productReleaseFactory,
            ILogger logger)
            : base(productMetas, productStateDetector, productReleaseFactory, logger)
        {
            this.productInstaller = productInstaller;
            this.productUpdateSettings = productUpdateSettings;
            this.messageDispatcher = messageDispatcher;
            this.logger = logger;
            // Download progress is kept for NotifyDownloadProgressed, while install progress is
            // captured locally and handed to both operation lambdas.
            this.downloadProgress = productProgressManager.DownloadProgress;

            var installProgress = productProgressManager.InstallProgress;
            // Progress reported by the manager is raised again as this product's Progressed event.
            productProgressManager.Progressed += (_, args) => this.NotifyProgressed(args.Value);

            // State is detected before anything else, and failedOperation is set through its
            // field, which skips the setter so construction produces no notification or log entry.
            this.DetectState();
            this.failedOperation = ProductOperation.None;
            this.SubscribeToInstallerEvents();

            this.installOperation = new ExclusiveAsyncOperation<Version, Task>(
                version =>
                {
                    // The progress manager is switched into the install phase before the installer
                    // starts, so reports on installProgress belong to that phase.
                    productProgressManager.StartInstall();
                    return productInstaller.InstallAsync(this, version, installProgress);
                });

            this.uninstallOperation = new ExclusiveAsyncOperation(
                () =>
                {
                    productProgressManager.StartUninstall();
                    return productInstaller.UninstallAsync(this, installProgress);
                });

            this.logger.Information("{Product} constructed", this);
        }

        /// <summary>
        /// Detaches from the installer's Completed event so the installer stops calling back into
        /// this product.
        /// </summary>
        public void Dispose()
        {
            this.logger.Information("{Product} disposing", this);
            this.UnsubscribeFromInstallerEvents();
        }

        /// <summary>
        /// Installs the latest available version known to the base class.
        /// </summary>
        public Task InstallAsync() => this.InstallAsync(this.LatestAvailableVersion);

        public Task InstallAsync(Version version) => this.installOperation.StartAsync(version);

        public Task UninstallAsync() => this.uninstallOperation.StartAsync();

        public void NotifyDownloadCreated()
        {
            this.NotifyDownloadCreated(AssetDownloadType.Installer);
        }

        public void NotifyDownloadCreated(AssetDownloadType downloadType)
        {
            // Only installer downloads change the state; other asset types are ignored.
            if (downloadType != AssetDownloadType.Installer)
            {
                return;
            }

            this.State = ProductState.DownloadPending;
        }

        public void NotifyDownloadProgressed(int newProgressPercent)
        {
            this.NotifyDownloadProgressed(newProgressPercent, AssetDownloadType.Installer);
        }

        public void NotifyDownloadProgressed(int newProgressPercent, AssetDownloadType downloadType)
        {
            // Downloads of other asset types still report progress but leave State as it is; for
            // example, 40 on an installer download sets Downloading and reports 40.
            if (downloadType == AssetDownloadType.Installer)
            {
                this.State = ProductState.Downloading;
            }

            this.downloadProgress.Report(newProgressPercent);
        }

        /// <summary>
        /// The new metas are optional; state is detected again in both cases, inside a tracing
        /// activity.
        /// </summary>
        public void NotifyUpdated(IEnumerable<IProductMeta> newProductMetas = null)
        {
            using (this.logger.StartActivity(nameof(NotifyUpdated)))
            {
                if (newProductMetas != null)
                {
                    this.SetProductMetas(newProductMetas);
                }

                this.DetectState();
            }
        }

        public void ClearFailure()
        {
            this.FailedOperation = ProductOperation.None;
        }

        private void SubscribeToInstallerEvents()
        {
            this.productInstaller.Completed += this.ProductInstallerOnCompleted;
        }

        private void UnsubscribeFromInstallerEvents()
        {
            this.productInstaller.Completed -= this.ProductInstallerOnCompleted;
        }

        private void ProductInstallerOnCompleted(object sender, EventArgs<ProductOperationResult> eventArgs)
        {
            var productOperationResult = eventArgs.Value;

            using (this.logger.StartActivity(nameof(this.ProductInstallerOnCompleted) + " {result}", productOperationResult))
            {
                // A result for this product gets the full handling below, while a result for
                // another product of the same family only triggers re-detection, so this product's
                // state follows installs made by a sibling.
                if (this.Equals(productOperationResult.Product))
                {
                    // One scope is held across the updates below, so the scopes opened by the
                    // State and FailedOperation setters run nested inside it.
                    using var _ = StateOrFailedOperationChangedNotification.Get(this, this.messageDispatcher);
                    // Frozen-version and analytics handling run before DetectState(true), so the
                    // analytics still read the version that was installed before the operation.
                    this.UpdateFrozenVersion(eventArgs.Value);
                    this.LogInstallAnalytics(eventArgs.Value);

                    this.DetectState(true);

                    // A failed result records which operation failed, and a success clears it;
                    // this runs after DetectState so that a transitional state set there cannot
                    // wipe the new failure.
                    this.FailedOperation = eventArgs.Value.IsFailure ? eventArgs.Value.Operation : ProductOperation.None;

                    this.NotifyInstallCompleted(productOperationResult);
                }
                else if (this.Family == productOperationResult.Family)
                {
                    this.DetectState();
                }
            }
        }

        private void LogInstallAnalytics(ProductOperationResult productOperationResult)
        {
            // Only installs that succeeded and were not canceled are tracked.
            if (productOperationResult.Operation != ProductOperation.Install || productOperationResult.Canceled || productOperationResult.IsFailure)
            {
                return;
            }

            // With 2.0 installed, a new 1.5 is a Downgrade and a new 2.0 or 2.1 is an Upgrade,
            // because an equal version counts as an upgrade; with nothing installed it is New.
            var installType = this.InstalledVersion == null
                ? InstallType.New
                : productOperationResult.Version < this.InstalledVersion
                    ? InstallType.Downgrade
                    : InstallType.Upgrade;

            // The current-version entry is null for a new install.
            Instances.Analytics.Track("product-install", new Dictionary<string, object>
            {
                {"product-install-name", this.Name},
                {"product-install-current-version", this.InstalledVersion?.ToString()},
                {"product-install-new-version", productOperationResult.Version.ToString()},
                {"product-install-type", installType.ToHumanReadableString()},
            });
        }

        private void UpdateFrozenVersion(ProductOperationResult productOperationResult)
        {
            // Failed or canceled results leave the freeze settings unchanged.
            if (productOperationResult.IsFailure || productOperationResult.Canceled)
            {
                return;
            }

            switch (productOperationResult.Operation)
            {
                case ProductOperation.Install:
                    // Installing exactly the latest version thaws updates, and any other version
                    // freezes the product there; with 3.1 as latest, installing 3.0 freezes at
                    // 3.0.
                    if (productOperationResult.Version == productOperationResult.Product.LatestAvailableVersion)
                    {
                        this.productUpdateSettings.Thaw(productOperationResult.Product);
                    }
                    else
                    {
                        this.productUpdateSettings.Freeze(productOperationResult.Product, productOperationResult.Version);
                    }

                    break;
                // An uninstall always thaws; other operations fall through the switch without
                // touching the settings.
                case ProductOperation.Uninstall:
                    this.productUpdateSettings.Thaw(productOperationResult.Product);
                    break;
            }
        }

        private void NotifyProgressed(int value)
        {
            this.OnProgressed(EventArgs.Create(value));
        }

        private void OnProgressed(EventArgs<int> eventArgs)
        {
            // The null-conditional call makes raising with no subscribers a no-op.
            this.Progressed?.Invoke(this, eventArgs);
        }

        private void NotifyInstallCompleted(ProductOperationResult productOperationResult)
        {
            this.messageDispatcher.Dispatch(new Messages.ProductOperationCompleted(productOperationResult));
        }
    }
}
