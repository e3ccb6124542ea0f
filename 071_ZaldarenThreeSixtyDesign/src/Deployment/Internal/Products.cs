/*
 * Keeps a live list of installable products built from the product library's metas, and keeps it
 * in step as metas, downloads and settings change. Initialize snapshots the metas, builds products
 * through the application product factory and wires up the library, setting, uninstall and message
 * handlers. FinishLoadingAsync cannot get past its wait until Initialize has run. Library updates,
 * a 32-bit setting change and a full load all run UpdateMetas. Under one lock, UpdateMetas diffs
 * the new metas against the current products, disposes removed ones, notifies updated ones and
 * raises Updated. While any product is mid-operation, the diff is deferred until a ProductUpdated
 * message arrives.
 */
namespace Zaldaren.ThreeSixty.Design.Deployment.Internal
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using ApplicationDispatcher;
    using Zaldaren.Threading.Tasks;
    using Common;
    using Common.Deployment;
    using static Common.Deployment.ProductMessages;
    using Common.Startup;
    using Configuration;
    using Microsoft.VisualStudio.Threading;
    using Model;
    using Serilog;
    using Serilog.Events;
    using SerilogTracing;
    using static Zaldaren.ThreeSixty.Model.ProductExtensions;
    using ProductFamily = Zaldaren.Model.ProductFamily;

    /// <summary>
    /// Converts a flat list of versioned <see cref="IProduct"/> into a object-per-product grouping
    /// (one per <see cref="ProductFamily"/> + <see cref="UpdateChannel"/>)
    /// </summary>
    internal sealed class Products : IProducts, IDisposable
    {
        /// <summary>
        /// Replaced with a new list on each diff rather than changed in place, so an enumeration
        /// handed out by GetEnumerator keeps walking the list it started on.
        /// </summary>
        internal IEnumerable<INotifiableProduct> products;

        private readonly IProductLibrary productLibrary;

        private readonly IApplicationProductFactory applicationProductFactory;

        /// <summary>
        /// Set once at the end of Initialize. FinishLoadingAsync waits on it, so a full load never
        /// diffs metas before the first product list exists.
        /// </summary>
        private readonly AsyncManualResetEvent finishedInitializationResetEvent = new AsyncManualResetEvent();

        /// <summary>
        /// Guards the meta diff and both deferral flags. C# locks are reentrant, so the
        /// ProductUpdated handler can hold this lock and still call UpdateMetas on the same thread.
        /// </summary>
        private readonly object updateMetaLock = new();

        /// <summary>
        /// Null until Initialize runs, which is how a second Initialize call is detected.
        /// </summary>
        private IEnumerable<IProductMeta> productMetas;

        private IDisposable productUninstallEventSubscription;

        private IDisposable productUpdatedSubscription;

        private readonly ISnoozeProductUpdates snoozeProductUpdates;

        private readonly IProductMetaResolver productMetaResolver;

        private readonly IProductService productService;

        private readonly IIs32BitEnabledSetting is32BitEnabledSetting;

        private readonly IObservable<ProductUninstalledEventArgs> productUninstalled;

        private readonly IMessageDispatcher messageDispatcher;

        private readonly ILogger logger;

        /// <summary>
        /// Set when UpdateMetas is skipped because a product is in a transitional state. The next
        /// ProductUpdated message retries the diff only while this flag is set.
        /// </summary>
        private bool isMetaUpdatePending;

        /// <summary>
        /// Keeps a requested Landara rebuild across a deferral, so a 32-bit change followed by a
        /// plain library update still rebuilds those products.
        /// </summary>
        private bool isStorylineClearPending;

        public Products(
            IProductFactory modelProductFactory,
            IApplicationProductFactory applicationProductFactory,
            IProductMetaResolver productMetaResolver,
            IProductService productService,
            IObservable<ProductUninstalledEventArgs> productUninstalled,
            IMessageDispatcher messageDispatcher,
            ISnoozeProductUpdates snoozeProductUpdates,
            IIs32BitEnabledSetting is32BitEnabledSetting,
            ILogger logger)
        {
            this.applicationProductFactory = applicationProductFactory;
            this.productMetaResolver = productMetaResolver;
            this.productService = productService;
            this.productUninstalled = productUninstalled;
            this.messageDispatcher = messageDispatcher;
            this.snoozeProductUpdates = snoozeProductUpdates;
            this.is32BitEnabledSetting = is32BitEnabledSetting;
            this.logger = logger;
            this.productLibrary = modelProductFactory.Library;
            this.products = new List<INotifiableProduct>();
        }

        public event EventHandler<System.EventArgs> ProductUpdatesAvailable;

        public event EventHandler<EventArgs<IProductUpdates>> Updated;

        public bool IsAnyProductDownloading
            => this.GetDownloadingProducts().Any();

        public bool IsAnyProductInstallingOrUninstalling
            => this.products.Any(product => product.State.IsInstallingOrUninstalling());

        /// <summary>
        /// Any product in a transitional state makes UpdateMetas defer its diff.
        /// </summary>
        public bool IsProductOperationPending
            => this.products.Any(product => product.State.IsTransitional());

        public void Dispose()
        {
            // Null-conditional because these subscriptions exist only once Initialize has run.
            this.productUninstallEventSubscription?.Dispose();
            this.productUpdatedSubscription?.Dispose();
            this.is32BitEnabledSetting.Is32BitEnabledChanged -= this.Is32BitEnabledChangedHandler;
            this.productLibrary.TypedDownloadCreated -= this.DownloadCreatedHandler;
            this.productLibrary.TypedDownloadProgressed -= this.DownloadProgressedHandler;
            this.productLibrary.Updated -= this.LibraryUpdatedHandler;
        }

        public void Initialize()
        {
            if (this.productMetas != null)
            {
                throw new InvalidOperationException("Products is already initialized");
            }

            // A change of the 32-bit setting rebuilds every Landara product even when its meta
            // is unchanged, since the same family and channel may now resolve to a different
            // architecture.
            this.is32BitEnabledSetting.Is32BitEnabledChanged += this.Is32BitEnabledChangedHandler;

            // Any uninstall refreshes every product, not just the one removed, passing null to
            // each.
            this.productUninstallEventSubscription =
                this.productUninstalled.Subscribe(_ =>
                {
                    this.logger.Information($"Notifying Products on Uninstall Event");
                    foreach (INotifiableProduct product in this.products)
                    {
                        product.NotifyUpdated(null);
                    }
                });
            // The flag is read under the lock, so a message arriving during a running diff waits
            // for that diff and then sees its final value.
            this.productUpdatedSubscription =
                this.messageDispatcher.GetObservable<ProductUpdated>().Subscribe(message =>
                {
                    lock (this.updateMetaLock)
                    {
                        if (this.isMetaUpdatePending)
                        {
                            this.UpdateMetas();
                        }
                    }
                });
            // Snapshotted with ToList so the next diff compares against this exact set rather than
            // a fresh read of the library.
            this.productMetas = this.productLibrary.Metas.ToList();

            this.logger.Information("Initialize() Product metas: {productMetas}", this.productMetas);
            this.products = this.CreateProducts(this.productMetas);
            this.AssertNoDuplicates();

            // Library events are wired only after the first product list exists, so download
            // routing and diffs never run against the empty list made by the constructor.
            this.productLibrary.TypedDownloadCreated += this.DownloadCreatedHandler;
            this.productLibrary.TypedDownloadProgressed += this.DownloadProgressedHandler;
            this.productLibrary.Updated += this.LibraryUpdatedHandler;

            // Reports every product as added and none as removed; skipped when the library has no
            // metas.
            if (this.products.Any())
            {
                this.NotifyUpdated(this.products, Enumerable.Empty<IProduct>());
            }

            // Releases any FinishLoadingAsync call already waiting.
            this.finishedInitializationResetEvent.Set();
        }

        private void AssertNoDuplicates()
        {
            int distinctCount = this.products.Select(product =>
                {
                    var productArchitecture = product is IArchitectureAwareProduct architectureAwareProduct
                        ? architectureAwareProduct.PlatformArchitecture
                        : System.Runtime.InteropServices.Architecture.X86;
                    return $"{product.Channel}.{product.Family}.{productArchitecture}";
                })
                .Distinct()
                .Count();
        }

        private void Is32BitEnabledChangedHandler(object sender, bool args)
            => this.UpdateMetas(clearStorylineProducts: true);

        private void LibraryUpdatedHandler(object sender, System.EventArgs args)
            => this.UpdateMetas();

        /// <summary>
        /// Package ids with no matching meta or product are ignored by the null-conditional call.
        /// </summary>
        private void DownloadCreatedHandler(object sender, EventArgs<Download> eventArgs)
            => this.GetProduct(eventArgs.Value.PackageId)?.NotifyDownloadCreated(eventArgs.Value.Type);

        private void DownloadProgressedHandler(object sender, EventArgs<Download, int> eventArgs)
            => this.GetProduct(eventArgs.Item1.PackageId)?.NotifyDownloadProgressed(eventArgs.Item2, eventArgs.Item1.Type);

        IEnumerator IEnumerable.GetEnumerator()
            => this.GetEnumerator();

        public IEnumerator<IInstallableProduct> GetEnumerator()
            => this.products.GetEnumerator();

        /// <summary>
        /// A null filter keeps every product; the product service decides which of them are
        /// downloading.
        /// </summary>
        private IEnumerable<ProductDownload> GetDownloadingProducts(Func<IProduct, bool> productFilterFunc = null)
        {
            return this.productService.GetDownloadingProducts(this.products.Where(
                product => productFilterFunc is null || productFilterFunc(product)));
        }

        public void CancelAllForegroundDownloads()
        {
            this.CancelAllFilteredForegroundDownloads();
        }

        public void CancelAllForegroundDownloadsForProduct(IProduct product)
        {
            this.CancelAllFilteredForegroundDownloads(downloadProduct => downloadProduct.Equals(product));
        }

        /// <summary>
        /// Only foreground downloads are cancelled. The list is materialised first and returned, so
        /// a caller can poll the same downloads afterwards.
        /// </summary>
        private List<ProductDownload> CancelAllFilteredForegroundDownloads(Func<IProduct, bool> productFilterFunc = null)
        {
            var productDownloads = this.GetDownloadingProducts(productFilterFunc)
                .Where(download => download.Type == AssetDownloadType.Foreground).ToList();

            foreach (ProductDownload download in productDownloads)
            {
                this.CancelDownload(download);
            }

            return productDownloads;
        }

        /// <summary>
        /// Polls every 100 ms until the product service reports none of the cancelled downloads as
        /// still downloading; there is no time limit.
        /// </summary>
        public async Task CompletelyCancelAllForegroundDownloadsAsync()
        {
            var productDownloads = this.CancelAllFilteredForegroundDownloads();

            while (productDownloads.Any(productDownload => this.productService.IsDownloading(
                productDownload.Product, productDownload.Version)))
            {
                await Task.Delay(100).ConfigureAwait(false);
            }
        }

        private void CancelDownload(ProductDownload download)
        {
            this.productService.CancelDownload(download.Product, download.Version);
        }

        public async Task FinishLoadingAsync(LoadingState loadingState)
        {
            using var activity = this.logger.StartActivity("FinishLoadingAsync {loadingState}", loadingState);

            switch (loadingState)
            {
                // PartiallyLoaded does nothing; only a full load triggers the sync-then-diff
                // below.
                case LoadingState.PartiallyLoaded:
                    return;
                case LoadingState.FullyLoaded:
                    try
                    {
                        // If Initialize has not finished within 30 seconds, the wait throws
                        // OperationCanceledException, which lands in the catch below.
                        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(30));
                        await this.finishedInitializationResetEvent.WaitAsync(cts.Token).ConfigureAwait(false);
                        // This task completes once a synchronization is complete.
                        this.logger.Information("awaiting product synchronization");
                        await this.productLibrary.SynchronizationTask.ConfigureAwait(false);
                        this.UpdateMetas();
                    }
                    catch (Exception ex)
                    {
                        // Failures, the timeout included, are recorded on the activity at error
                        // level and not rethrown, so loading carries on without this diff.
                        activity.Complete(LogEventLevel.Error, ex);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(loadingState), loadingState, null);
            }
        }

        /// <summary>
        /// Worked case: a previous meta at version 1 whose family and channel now also have version
        /// 2 in the library counts as updated, because GetLatestProductMeta returns 2 and 2 &gt; 1.
        /// The products the service matches to that meta get NotifyUpdated and stay in the list.
        /// </summary>
        private void UpdateMetas(bool clearStorylineProducts = false)
        {
            using var activity = this.logger.StartActivity("UpdateMetas {clearStorylineProducts}", clearStorylineProducts);
            lock (this.updateMetaLock)
            {
                // Deferring keeps products from being disposed or rebuilt mid-operation. The flags
                // accumulate, so a pending Landara rebuild is not lost.
                if (this.IsProductOperationPending)
                {
                    this.isMetaUpdatePending = true;
                    this.isStorylineClearPending |= clearStorylineProducts;
                    activity.AddProperty("UpdateDeferred", true);
                    return;
                }
                else
                {
                    this.isMetaUpdatePending = false;
                    // Picks up a rebuild requested by an earlier deferred call, then clears that
                    // request.
                    clearStorylineProducts |= this.isStorylineClearPending;
                    this.isStorylineClearPending = false;
                    activity.AddProperty("UpdateDeferred", false);
                }

                // Copied before productMetas is overwritten, since updated products are found by
                // comparing these old versions against the library's latest.
                var previousProductMetas = this.productMetas.ToList();
                this.logger.Information($"{nameof(previousProductMetas)}: {{{nameof(previousProductMetas)}}}", previousProductMetas);
                this.productMetas = this.productLibrary.Metas.ToList();
                this.logger.Information("Product metas: {productMetas}", this.productMetas);
                // New products are built for metas that no current product matches. During a
                // rebuild, they are also built for every Landara meta, even one that already has a
                // product.
                IList<INotifiableProduct>
                    addedProducts = this.CreateProducts(
                        this.productMetas
                            .Where(
                                latestProductMeta =>
                                    !this.ProductExists(latestProductMeta) ||
                                    (clearStorylineProducts &&
                                     latestProductMeta.ProductFamily == ProductFamily.Landara)));
                // A product is dropped when the resolver finds no meta for it, or when it is
                // Landara during a rebuild, so a rebuild replaces each Landara product with a
                // fresh one.
                var removedProducts = this.products.Where(product => !this.ProductMetaExists(product) || (clearStorylineProducts && product.Family == ProductFamily.Landara)).ToList();

                // Removed products are disposed before the list is swapped and before Updated is
                // raised with them.
                removedProducts.ForEach(product => product.Dispose());

                // Previous metas of removed products are left out, so a rebuilt Landara product is
                // reported as added rather than updated. GetLatestProductMeta needs each remaining
                // meta's family and channel to still be in the library.
                var existingProductMetas = previousProductMetas.Where(productMeta => !removedProducts.Any(product => this.productService.IsMetaForProduct(productMeta, product))).ToList();
                var updatedProductMetas =
                    existingProductMetas.Where(existingProductMeta => this.GetLatestProductMeta(existingProductMeta).Version > existingProductMeta.Version);
                var updatedProducts = this.products.Where(product => updatedProductMetas.Any(meta => this.productService.IsMetaForProduct(meta, product))
                ).ToList();

                activity.AddProperty("AddedProductCount", addedProducts.Count);
                activity.AddProperty("RemovedProductCount", removedProducts.Count);
                activity.AddProperty("UpdatedProductCount", updatedProducts.Count);

                this.logger.Information("Notifying Updated Products");
                updatedProducts.ForEach(product => product.NotifyUpdated(null));
                // Products that were neither removed nor updated keep their existing instances;
                // only added ones are new.
                this.products = this.products
                    .Except(removedProducts)
                    .Concat(addedProducts).ToList();
                // When any Storyline product is added or removed, every Storyline product in the
                // new list is notified, newly added ones included. Products already notified as
                // updated are skipped, so none is notified twice.
                if (addedProducts.Concat(removedProducts).Any(product => product.Family == ProductFamily.Storyline))
                {
                    this.logger.Information("Notifying Added or Removed Products");
                    foreach (INotifiableProduct product in this.products.Except(updatedProducts).Where(product => product.Family == ProductFamily.Storyline))
                    {
                        product.NotifyUpdated(null);
                    }
                }

                // && binds tighter than ||. Snooze resumes when there are additions or updates
                // while snoozed until the next update, or whenever an expired snooze is present,
                // whatever changed.
                if ((addedProducts.Any() || updatedProducts.Any()) &&
                    this.snoozeProductUpdates.IsSnoozedUntilNextUpdate ||
                    this.snoozeProductUpdates.IsExpiredSnoozePresent)
                {
                    this.snoozeProductUpdates.Resume();
                }

                //// this may lead to some un-necessary updates but the performance hit is minimal
                //// and it is more 'correct' than not updating anything
                if (addedProducts.Any() || removedProducts.Any() || updatedProducts.Any())
                {
                    this.logger.Information($"Added Products: {{{nameof(addedProducts)}}}; Removed Products: {{{nameof(removedProducts)}}}; Updated Products: {{{nameof(updatedProducts)}}}", addedProducts, removedProducts, updatedProducts);
                    this.NotifyUpdated(addedProducts, removedProducts);
                }

                this.AssertNoDuplicates();

                // Runs after every completed diff, even one with no changes, so
                // ProductUpdatesAvailable can fire repeatedly while an update stays available.
                this.ShowNotificationIfUpdatesAvailable();
            }
        }

        private void ShowNotificationIfUpdatesAvailable()
        {
            if (this.products.Any(product => product.State == ProductState.UpdateAvailable))
            {
                this.ProductUpdatesAvailable?.Invoke(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Matches the id case-insensitively against the library's current metas, not the stored
        /// snapshot, then returns the product the service ties to that meta. Returns null when
        /// either lookup finds nothing.
        /// </summary>
        private INotifiableProduct GetProduct(string productId)
        {
            IProductMeta matchingProductMeta =
                this.productLibrary.Metas.FirstOrDefault(productMeta =>
                    productMeta.Id.Equals(productId, StringComparison.OrdinalIgnoreCase));
            if (matchingProductMeta is not null)
            {
                return this.products.FirstOrDefault(product => this.productService.IsMetaForProduct(matchingProductMeta, product));
            }

            return null;
        }

        /// <summary>
        /// Asks the resolver rather than productMetas, so a product survives a diff as long as the
        /// resolver returns at least one meta for it.
        /// </summary>
        private bool ProductMetaExists(IProduct product) =>
            this.productMetaResolver.GetAll(product).Any();

        private bool ProductExists(IProductMeta latestProductMeta) =>
            this.products.Any(product => this.productService.IsMetaForProduct(latestProductMeta, product));

        /// <summary>
        /// Returns the highest-versioned library meta sharing the given meta's family and channel.
        /// First throws InvalidOperationException when no library meta shares them.
        /// </summary>
        private IProductMeta GetLatestProductMeta(IProductMeta productMeta) =>
            this.productLibrary.Metas.Where(
                latestProductMeta => productMeta.ProductFamily == latestProductMeta.ProductFamily &&
                              productMeta.ProductChannel == latestProductMeta.ProductChannel)
                .OrderByDescending(meta => meta.Version)
                .First();

        private IList<INotifiableProduct> CreateProducts(IEnumerable<IProductMeta> sourceProductMetas) => this.applicationProductFactory.CreateProducts(sourceProductMetas);

        /// <summary>
        /// Handlers receive the same added and removed collections the diff built; removed products
        /// are already disposed by then.
        /// </summary>
        private void NotifyUpdated(IEnumerable<IProduct> addedProducts, IEnumerable<IProduct> removedProducts) =>
            this.Updated?.Invoke(this, System.EventArgs.Create<IProductUpdates>(new ProductUpdates(addedProducts, removedProducts)));
    }
}
