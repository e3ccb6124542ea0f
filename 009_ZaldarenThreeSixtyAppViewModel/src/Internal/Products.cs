/*
 * Keeps a live list of installable products in step with the product library's metadata. It builds
 * product objects from grouped metas and rebuilds the list when the library, the 32-bit setting or
 * uninstall and update messages change. Initialize must run after construction: it stores the
 * factory and notifier, builds the first list, subscribes to the library's download and update
 * events, raises Updated and signals the event that FinishLoadingAsync waits on. UpdateMetas is
 * the single re-sync path; it runs under updateMetaLock and defers itself while any product is
 * transitional, leaving a pending flag for the ProductUpdated subscription. Download queries and
 * commands resolve a product and version to a meta and forward its id to the library.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections.Generic;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using Microsoft.VisualStudio.Threading;
using Product.Messages;
using Serilog.Events;
using SerilogTracing;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class Products : IProducts, IEnumerable<IInstallableProduct>, ILoadingTask, IDisposable
    {
        /// <summary>
        /// Set once, at the end of Initialize; FinishLoadingAsync waits on it for up to 30 seconds
        /// before syncing.
        /// </summary>
        private readonly AsyncManualResetEvent finishedInitializationResetEvent = new AsyncManualResetEvent();
        private readonly IDisposable productUninstallEventSubscription;
        private readonly IProductLibrary productLibrary;
        private readonly IDisposable productUpdatedSubscription;
        private readonly IProductMetaResolver productMetaResolver;
        private readonly ISnoozeProductUpdates snoozeProductUpdates;
        private readonly IIs32BitEnabledSetting is32BitEnabledSetting;
        private readonly IProductStateDetector stateDetector;
        /// <summary>
        /// Guards productMetas, products and isMetaUpdatePending in both UpdateMetas and the
        /// ProductUpdated subscription; C# lock is reentrant, so UpdateMetas taking it again inside
        /// the subscription's lock on the same thread does not block.
        /// </summary>
        private readonly object updateMetaLock = new object();
        private readonly Serilog.ILogger logger;
        private IEnumerable<IProductMeta> productMetas;
        /// <summary>
        /// Replaced wholesale rather than mutated: UpdateMetas assigns a new list, so an enumerator
        /// already returned by GetEnumerator keeps walking the old sequence.
        /// </summary>
        internal IEnumerable<INotifiableProduct> products;
        private IProductFactory productFactory;
        private INotifier notifier;
        /// <summary>
        /// True when an UpdateMetas call was skipped because a product was mid-transition; cleared
        /// as soon as a full update runs.
        /// </summary>
        private bool isMetaUpdatePending;

        /// <summary>
        /// Only stores dependencies and subscribes; this factory supplies just the library, while
        /// the factory that builds products and the notifier arrive later through Initialize.
        /// </summary>
        public Products(IProductFactory modelProductFactory, IProductMetaResolver productMetaResolver,
            IObservable<ProductUninstalledEventArgs> productUninstalled, IMessageDispatcher messageDispatcher,
            ISnoozeProductUpdates snoozeProductUpdates, IIs32BitEnabledSetting is32BitEnabledSetting,
            IProductStateDetector stateDetector, Serilog.ILogger logger)
        {
            this.productMetaResolver = productMetaResolver;
            this.snoozeProductUpdates = snoozeProductUpdates;
            this.is32BitEnabledSetting = is32BitEnabledSetting;
            this.stateDetector = stateDetector;
            this.logger = logger;
            is32BitEnabledSetting.Is32BitEnabledChanged += Is32BitEnabledChangedHandler;
            productUninstallEventSubscription = productUninstalled.Subscribe(args =>
            {
                logger.Information("Notifying Products on Uninstall Event");
                products.ForEach(product => product.NotifyUpdated());
            });

            // Replays a deferred UpdateMetas when a ProductUpdated message arrives; if no update
            // was deferred, the message is ignored.
            productUpdatedSubscription = messageDispatcher.GetObservable<ProductUpdated>().Subscribe(message =>
            {
                lock (updateMetaLock)
                {
                    if (isMetaUpdatePending)
                    {
                        UpdateMetas();
                    }
                }
            });
            productLibrary = modelProductFactory.Library;
            products = new List<INotifiableProduct>();
        }

        public event EventHandler<EventArgs<IProduct, DownloadResultStatus>> DownloadCompleted;
        public event EventHandler<EventArgs<IProductMeta, DownloadResultStatus>> MetaDownloadCompleted;

        public event EventHandler<EventArgs<IProductUpdates>> Updated;

        /// <summary>
        /// Releases both Rx subscriptions and detaches every handler attached in the constructor or
        /// in Initialize.
        /// </summary>
        public void Dispose()
        {
            productUninstallEventSubscription?.Dispose();
            productUpdatedSubscription?.Dispose();
            is32BitEnabledSetting.Is32BitEnabledChanged -= Is32BitEnabledChangedHandler;
            productLibrary.TypedDownloadCreated -= DownloadCreatedHandler;
            productLibrary.TypedDownloadProgressed -= DownloadProgressedHandler;
            productLibrary.TypedDownloadCompleted -= DownloadCompletedHandler;
            productLibrary.Updated -= LibraryUpdatedHandler;
        }

        /// <summary>
        /// The 32-bit setting changes how metas are grouped into products, so the update passes
        /// clearStorylineProducts, which drops and rebuilds every Storyline product.
        /// </summary>
        private void Is32BitEnabledChangedHandler(object sender, bool args)
        {
            UpdateMetas(true);
        }

        private void LibraryUpdatedHandler(object sender, object args)
        {
            UpdateMetas();
        }

        /// <summary>
        /// Must run before the download handlers or UpdateMetas can do useful work, since
        /// productFactory and notifier are null until here; the library handlers are attached only
        /// after the first product list exists.
        /// </summary>
        public void Initialize(IProductFactory initialProductFactory, INotifier initialNotifier)
        {
            productFactory = initialProductFactory;
            notifier = initialNotifier;
            productMetas = productLibrary.Metas.ToList();
            logger.Information("Initialize() Product metas: {productMetas}", productMetas);
            products = CreateProducts(productMetas);
            AssertNoDuplicates();

            productLibrary.TypedDownloadCreated += DownloadCreatedHandler;
            productLibrary.TypedDownloadProgressed += DownloadProgressedHandler;
            productLibrary.TypedDownloadCompleted += DownloadCompletedHandler;

            productLibrary.Updated += LibraryUpdatedHandler;

            // Raises Updated with every initial product as added and nothing removed; an empty
            // library raises no event.
            if (products.Any())
            {
                NotifyUpdated(products, Enumerable.Empty<IProduct>());
            }

            finishedInitializationResetEvent.Set();
        }

        private void AssertNoDuplicates()
        {
            string Selector(INotifiableProduct product)
            {
                return
                    $"{product.Channel}.{product.Family}.{((product as IArchitectureAwareProduct)?.PlatformArchitecture ?? default(Architecture))}";
            }

            products.Select(Selector).Distinct().Count();
        }

        /// <summary>
        /// Download events carry a package id; GetProduct maps it to a meta and then to a product,
        /// and an unknown id is dropped by the null-conditional call.
        /// </summary>
        private void DownloadCreatedHandler(object sender, EventArgs<Download> eventArgs)
        {
            GetProduct(eventArgs.Value.PackageId)?.NotifyDownloadCreated(eventArgs.Value.Type);
        }

        private void DownloadProgressedHandler(object sender, EventArgs<Download, int> eventArgs)
        {
            GetProduct(eventArgs.Item1.PackageId)?.NotifyDownloadProgressed(eventArgs.Item2, eventArgs.Item1.Type);
        }

        /// <summary>
        /// Both events fire even when the id matches nothing, in which case the meta or product in
        /// the arguments is null.
        /// </summary>
        private void DownloadCompletedHandler(object sender, EventArgs<Download, DownloadResultStatus> eventArgs)
        {
            MetaDownloadCompleted?.Invoke(this, EventArgs.Create(GetMeta(eventArgs.Item1.PackageId), eventArgs.Item2));
            DownloadCompleted?.Invoke(this, EventArgs.Create<IProduct, DownloadResultStatus>(GetProduct(eventArgs.Item1.PackageId), eventArgs.Item2));
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IInstallableProduct> GetEnumerator()
        {
            return products.GetEnumerator();
        }

        /// <summary>
        /// Returns false without asking the library when the resolver finds no meta for that
        /// product and version.
        /// </summary>
        public bool IsDownloaded(IProduct product, Version version)
        {
            var meta = GetProductMeta(product, version);

            return meta != null && productLibrary.IsDownloaded(meta.Id);
        }

        public bool IsDownloaded(IProductMeta meta)
        {
            return productLibrary.IsDownloaded(meta.Id);
        }

        public bool IsDownloading(IProduct product, Version version)
        {
            var meta = GetProductMeta(product, version);

            return meta != null && productLibrary.IsDownloading(meta.Id);
        }

        public Download GetDownload(IProduct product, Version version)
        {
            var productMeta = GetProductMeta(product, version);

            if (productMeta == null)
            {
                return null;
            }

            return productLibrary.GetDownload(productMeta.Id);
        }

        /// <summary>
        /// For each product and each of its released versions, keeps the versions for which the
        /// library returns a Download and projects them to ProductDownload with that download's
        /// type; each version costs one resolver lookup and one library lookup.
        /// </summary>
        public IEnumerable<ProductDownload> GetDownloadingProducts()
        {
            return products.SelectMany(
                product => product.AllVersions()
                    .Select(productRelease => Tuple.Create(productRelease, GetDownload(product, productRelease.Version)))
                    .Where(download => download.Item2 != null)
                    .Select(download => new ProductDownload(product, download.Item2.Type, download.Item1.Version)));
        }

        /// <summary>
        /// Unlike the query methods, an unknown product and version is an error here rather than a
        /// null or false result.
        /// </summary>
        public void CreateDownload(IProduct product, Version version)
        {
            var meta = GetProductMeta(product, version);

            if (meta == null)
            {
                throw new InvalidOperationException(
                    $"No matching product meta found for {product} version {version}!");
            }

            productLibrary.CreateDownload(meta.Id);
        }

        public void CreateDownload(IProductMeta meta)
        {
            productLibrary.CreateDownload(meta.Id);
        }

        /// <summary>
        /// Cancels only when a meta exists and the library reports it as downloading; otherwise
        /// does nothing.
        /// </summary>
        public void CancelDownload(ProductDownload download)
        {
            var meta = GetProductMeta(download.Product, download.Version);

            if (meta != null && productLibrary.IsDownloading(meta.Id))
            {
                productLibrary.CancelDownload(meta.Id);
            }
        }

        public string GetInstallerPath(IProduct product, Version version)
        {
            var meta = GetProductMeta(product, version);

            if (meta == null)
            {
                return null;
            }

            return productLibrary.GetInstallerPath(meta.Id);
        }

        public string GetInstallerPath(IProductMeta meta)
        {
            return productLibrary.GetInstallerPath(meta.Id);
        }

        /// <summary>
        /// Sign-in pages need no products and return at once; Main waits for Initialize, then for
        /// the library's synchronization task, then runs UpdateMetas so the list reflects the
        /// synced metadata. Any other page value throws.
        /// </summary>
        public async Task FinishLoadingAsync(Page destinationPage)
        {
            using (var activity = logger.StartActivity("FinishLoadingAsync {destinationPage}", destinationPage))
            {
                switch (destinationPage)
                {
                    case Page.SignIn:
                    case Page.SignOutError:
                        return;
                    case Page.Main:
                        try
                        {
                            // The 30-second token bounds only the wait for initialization; the
                            // synchronization task is awaited without it. A timeout or any other
                            // exception is recorded on the activity as an error and not rethrown,
                            // so loading carries on.
                            using (var delay = new CancellationTokenSource(TimeSpan.FromSeconds(30)))
                            {
                                await finishedInitializationResetEvent.WaitAsync(delay.Token).ConfigureAwait(false);
                                
                                logger.Information("awaiting product synchronization");
                                await productLibrary.SynchronizationTask.ConfigureAwait(false);
                                UpdateMetas();
                            }
                        }
                        catch (Exception exception)
                        {
                            activity.Complete(LogEventLevel.Error, exception);
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(destinationPage), destinationPage, null);
                }
            }
        }

        /// <summary>
        /// Diffs the library's current metas against the product list, disposes and drops products
        /// that lost their metas, creates products for new metas, notifies products whose latest
        /// version rose, and raises Updated when anything was added or removed or changed.
        /// </summary>
        private void UpdateMetas(bool clearStorylineProducts = false)
        {
            using (logger.StartActivity("UpdateMetas {clearStorylineProducts}", clearStorylineProducts))
            {
                lock (updateMetaLock)
                {
                    // While any product reports a transitional state the list is left untouched
                    // and the update is marked pending for the next ProductUpdated message.
                    if (products.Any(p => p.State.IsTransitional()))
                    {
                        isMetaUpdatePending = true;
                        return;
                    }

                    isMetaUpdatePending = false;
                    // Snapshot of the metas from before this update, used below to find products
                    // whose latest version has risen.
                    var previousProductMetas = productMetas.ToList();
                    logger.Information("previousProductMetas: {previousProductMetas}", previousProductMetas);

                    productMetas = productLibrary.Metas.ToList();
                    logger.Information("Product metas: {productMetas}", productMetas);

                    // Added metas are those with no matching product, matched by full architecture
                    // when 32-bit is enabled and ignoring architecture otherwise; with
                    // clearStorylineProducts every Storyline meta counts as added. Both
                    // CreateProducts branches materialize the input, so the filter runs against
                    // the old product list.
                    var addedProducts = CreateProducts(productMetas.Where(latestProductMeta => !ProductExists(latestProductMeta) || (clearStorylineProducts && latestProductMeta.ProductFamily == ProductFamily.Storyline)));
                    // Removed products are those the resolver finds no meta for, plus every
                    // Storyline product when clearStorylineProducts is set, so those are replaced
                    // rather than kept.
                    var removedProducts = products.Where(product => !ProductMetaExists(product) || (clearStorylineProducts && product.Family == ProductFamily.Storyline)).ToList();

                    removedProducts.ForEach(product => product.Dispose());

                    // Old metas that did not belong to a removed product, using the same 32-bit
                    // matching rule as ProductExists.
                    var alreadyPresentProducts = previousProductMetas.Where(productMeta => !removedProducts.Any(product => is32BitEnabledSetting.Is32BitEnabled ? product.IsMatch(productMeta) : product.IsArchitectureAgnosticMatch(productMeta))).ToList();
                    // A meta counts as updated when the newest library meta of the same family and
                    // channel has a higher version: an old meta at 2.1 with the library holding
                    // 2.1 and 2.3 gives 2.3 > 2.1. This query is lazy and is re-evaluated for each
                    // product below.
                    var updatedProductMetas = alreadyPresentProducts.Where(existingProductMeta => GetLatestProductMeta(existingProductMeta).Version > existingProductMeta.Version);

                    // Taken from the old list before added products are appended, so a newly
                    // created product is never counted as updated; matching here uses IsMatch
                    // whatever the 32-bit setting.
                    var updatedProducts = products
                        .Where(product => updatedProductMetas.Any(productMeta => product.IsMatch(productMeta)))
                        .ToList();

                    logger.Information("Notifying Updated Products");

                    updatedProducts.ForEach(product => product.NotifyUpdated());

                    // New list is the old list minus the removed products, with the added products
                    // appended at the end.
                    products = products.Except(removedProducts).Concat(addedProducts).ToList();

                    // Any Landara product coming or going makes every other Landara
                    // product refresh; products already notified as updated are skipped so none is
                    // notified twice.
                    if ((addedProducts.Concat(removedProducts)).Any(product =>
                        product.Family == ProductFamily.Landara))
                    {
                        logger.Information("Notifying Added or Removed Products");

                        products.Except(updatedProducts).Where(product =>
                            product.Family == ProductFamily.Landara).ForEach(product =>
                            product.NotifyUpdated());
                    }
                    
                    // Because && binds tighter than ||, snoozing resumes when something was added
                    // or updated while the snooze lasts until the next update, and also whenever
                    // an expired snooze is present, whether or not anything changed.
                    if ((addedProducts.Any() || updatedProducts.Any()) && snoozeProductUpdates.IsSnoozedUntilNextUpdate || snoozeProductUpdates.IsExpiredSnoozePresent)
                    {
                        snoozeProductUpdates.Resume();
                    }

                    // The event payload carries only added and removed products; updated products
                    // were notified one by one above.
                    if (addedProducts.Any() || removedProducts.Any() || updatedProducts.Any())
                    {
                        logger.Information("Added Products: {addedProducts}", addedProducts);
                        logger.Information("Removed Products: {removedProducts}", removedProducts);
                        logger.Information("Updated Products: {updatedProducts}", updatedProducts);

                        NotifyUpdated(addedProducts, removedProducts);
                    }

                    AssertNoDuplicates();
                    // Runs after every completed update, even one with no changes, so the notifier
                    // is asked again whenever any product is in UpdateAvailable.
                    ShowNotificationIfUpdatesAvailable();
                }
            }
        }

        private void ShowNotificationIfUpdatesAvailable()
        {
            if (products.Any(product => product.State == ProductState.UpdateAvailable))
            {
                notifier.ShowUpdatesAvailable();
            }
        }

        /// <summary>
        /// Finds the meta by id case-insensitively in the library's current metas, then the first
        /// product matching it under the 32-bit rule; returns null if either lookup finds nothing.
        /// </summary>
        private INotifiableProduct GetProduct(string productId)
        {
            var matchingProductMeta = productLibrary.Metas.FirstOrDefault(
                productMeta => productMeta.Id.Equals(productId, StringComparison.OrdinalIgnoreCase));

            if (matchingProductMeta != null)
            {
                return products.FirstOrDefault(product =>
                    is32BitEnabledSetting.Is32BitEnabled
                        ? product.IsMatch(matchingProductMeta)
                        : product.IsArchitectureAgnosticMatch(matchingProductMeta));
            }

            return null;
        }

        private IProductMeta GetMeta(string productId)
        {
            return productLibrary.Metas.FirstOrDefault(
                productMeta => productMeta.Id.Equals(productId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A product survives UpdateMetas as long as the resolver returns at least one meta for it,
        /// whatever its versions.
        /// </summary>
        private bool ProductMetaExists(IProduct product)
        {
            return productMetaResolver.GetAll(product).Any();
        }

        private bool ProductExists(IProductMeta latestProductMeta)
        {
            return products.Any(product => is32BitEnabledSetting.Is32BitEnabled
                ? product.IsMatch(latestProductMeta)
                : product.IsArchitectureAgnosticMatch(latestProductMeta));
        }

        private IProductMeta GetProductMeta(IProduct product, Version version)
        {
            return productMetaResolver.Get(product, version);
        }

        /// <summary>
        /// Newest meta of the same family and channel, ignoring architecture, so x86 and x64 metas
        /// compete for the latest version.
        /// </summary>
        private IProductMeta GetLatestProductMeta(IProductMeta productMeta)
        {
            return productLibrary.Metas
                .Where(latestProductMeta => productMeta.ProductFamily == latestProductMeta.ProductFamily && productMeta.ProductChannel == latestProductMeta.ProductChannel)
                .OrderByDescending(meta => meta.Version)
                .First();
        }

        /// <summary>
        /// Groups metas into products. With 32-bit enabled there is one product per family, channel
        /// and architecture. Otherwise non-Storyline metas are grouped the same way, with
        /// default(Architecture) for metas that are not architecture-aware, and Storyline metas are
        /// handled per channel below.
        /// </summary>
        private IList<INotifiableProduct> CreateProducts(IEnumerable<IProductMeta> sourceProductMetas)
        {
            if (!is32BitEnabledSetting.Is32BitEnabled)
            {
                // Materializes the input once so it can be filtered and then excepted without
                // enumerating the source twice.
                var allProductMetas = sourceProductMetas as IProductMeta[] ?? sourceProductMetas.ToArray();
                var architectureAwareProducts = allProductMetas
                    .Where(meta => meta.ProductFamily != ProductFamily.Storyline)
                    .ToArray();

                var products1 = architectureAwareProducts.GroupBy(meta => new
                    {
                        meta.ProductFamily,
                        meta.ProductChannel,
                        PlatformArchitecture = (Architecture?)((meta as IArchitectureAwareProduct)?.PlatformArchitecture ?? default(Architecture))
                    })
                    .Select(productFactory.Create);

                // Storyline metas only, grouped by channel.
                var remainingProductMetas = allProductMetas.Except(architectureAwareProducts).GroupBy(meta => meta.ProductChannel);
                var products2 = new List<INotifiableProduct>();
                foreach (var productMetasForChannel in remainingProductMetas)
                {
                    var allMetasForChannel = productMetasForChannel.GroupBy(meta => new
                    {
                        Architecture = (Architecture?)((meta as IArchitectureAwareProduct)?.PlatformArchitecture ?? default(Architecture))
                    })
                    .ToDictionary(z => z.Key.Architecture, z => z.ToList());

                    // In this mode a channel yields a Storyline product only when it has both X86
                    // and X64 metas. If the x86 build is detected as not installed, a plain
                    // product is made from the x64 metas; otherwise an upgrading product is built
                    // from both lists.
                    if (allMetasForChannel.ContainsKey(Architecture.X86) && allMetasForChannel.ContainsKey(Architecture.X64))
                    {
                        var results = stateDetector.Detect(allMetasForChannel[Architecture.X86], ProductFamily.Storyline, productMetasForChannel.Key, Architecture.X86);
                        if (results == ProductState.NotInstalled)
                        {
                            products2.Add(productFactory.Create(allMetasForChannel[Architecture.X64]));
                        }
                        else
                        {
                            products2.Add(productFactory.CreateUpgradingProduct(allMetasForChannel[Architecture.X86], allMetasForChannel[Architecture.X64]));
                        }
                    }
                }

                var res = products1.Concat(products2).ToList();

                logger.Information("CreateProducts() Products: {res}", res);

                return res;
            }

            // In 32-bit mode a meta that is not architecture-aware gets a null architecture key
            // rather than the default value, so it forms its own group.
            var products = sourceProductMetas.GroupBy(meta => new
                {
                    meta.ProductFamily,
                    meta.ProductChannel,
                    PlatformArchitecture = (meta as IArchitectureAwareProduct)?.PlatformArchitecture
                })
                .Select(productFactory.Create)
                .ToList();

            logger.Information("CreateProducts() Products: {products}", products);

            return products;
        }

        /// <summary>
        /// Wraps both sequences in ProductUpdates as given; UpdateMetas passes its added and
        /// removed lists, and Initialize passes the initial product list as added.
        /// </summary>
        private void NotifyUpdated(IEnumerable<IProduct> addedProducts, IEnumerable<IProduct> removedProducts)
        {
            Updated?.Invoke(this, EventArgs.Create<IProductUpdates>(new ProductUpdates(addedProducts, removedProducts)));
        }
    }
}
