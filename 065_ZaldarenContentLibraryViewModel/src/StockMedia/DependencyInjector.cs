/*
 * Builds the stock media browser model and batch downloaders by wiring concrete classes together
 * by hand. One query object and one saved-query provider live as long as the injector and are
 * shared by every browser model it creates, while the selection, video preview and item list are
 * new on each Create call. The logger, proxy provider and HTTP client factory are resolved lazily
 * from the global container, so that container has to be built before the first Create or
 * CreateBatchDownloader call.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.ViewModel.Internal;
using Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia;
using Zaldaren.Model;
using Zaldaren.Net.Http;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;
using Autofac;
using SettingsWrapper = Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia.SettingsWrapper;
using ThreeSixtyFactory = Zaldaren.ThreeSixty.Facade.Factory;

namespace Zaldaren.ContentLibrary.ViewModel.StockMedia
{
    public sealed class DependencyInjector : IDependencyInjector
    {
        /// <summary>
        /// Static, so one window settings factory and one settings wrapper over the default user
        /// settings serve every injector.
        /// </summary>
        private static readonly Lazy<IWindowSettingsFactory> WindowSettingsFactory = new(() => new WindowSettingsFactory());
        private static readonly Internal.ISettings SettingsWrapper = new SettingsWrapper(Properties.Settings.Default);
        private readonly IStockMediaQuery stockMediaQuery;
        private readonly IStockMediaSavedQueryProvider stockMediaSavedQueryProvider;
        private readonly ILegacyAnalytics analytics;
        /// <summary>
        /// Resolved on first use rather than at construction.
        /// </summary>
        private readonly Lazy<IDiagnosticsLogger> diagnosticsLogger = new(static () => ContainerFactoryBase.Container.Resolve<IDiagnosticsLogger>());
        private readonly Lazy<IProxyProvider> proxyProvider = new(static () => ContainerFactoryBase.Container.Resolve<IProxyProvider>());
        private readonly Lazy<IHttpClientFactory> httpClientFactory = new(static () => ContainerFactoryBase.Container.Resolve<IHttpClientFactory>());
        public DependencyInjector(ILegacyAnalytics analytics)
        {
            this.analytics = analytics;
            stockMediaQuery = new StockMediaTextBox();
            stockMediaSavedQueryProvider = new StockMediaSavedQueryProvider();
        }

        public IStockMediaBrowserModel Create(IMetroColorTable metroColorTable, ConnectionStatus connectionStatus, IUrlHandler urlHandler, IInProductContent inProductContent, StockMediaType? stockMediaType, bool multiSelect, IEnumerable<StockMediaType> allowedStockMediaTypes)
        {
            var viewOptions = new ViewOptions(multiSelect, allowedStockMediaTypes);
            // With no type given, the query keeps whatever type it had, including one set by an
            // earlier Create on this injector.
            if (stockMediaType.HasValue)
            {
                stockMediaQuery.Selected = stockMediaType.Value;
            }

            // The query is updated with these options before any of the objects below are built on
            // it.
            stockMediaQuery.Update(viewOptions);
            // The same selection and video preview instances are passed to both the item factory
            // and the returned model, so both work on shared state.
            var selection = new Selection();
            var videoPreview = new VideoPreview(stockMediaQuery);
            var stockMediaItems = new StockMediaItems(stockMediaQuery,
                ThreeSixtyFactory.StockMediaSearcher,
                new StockMediaItemFactory(selection, new Downloader(httpClientFactory.Value.Create(proxyProvider.Value)), Factory.WindowState, videoPreview, urlHandler, analytics, diagnosticsLogger.Value),
                new ErrorMessageProvider(),
                stockMediaSavedQueryProvider);
            return new StockMediaBrowserModel(
                metroColorTable,
                Factory.WindowState,
                WindowSettingsFactory.Value.Create(SettingsWrapper, new ZoomLevel(SettingsWrapper, stockMediaItems)),
                Factory.TabFocusManager,
                new MarqueeFactory().Create(connectionStatus),
                stockMediaQuery,
                stockMediaItems,
                selection,
                videoPreview,
                viewOptions);
        }

        public IBatchDownloader CreateBatchDownloader(IEnumerable<IStockMedia> stockMedia, StockMediaType stockMediaType, string searchQuery)
        {
            // Each call creates a fresh HTTP client through the proxy provider and wraps it in an
            // evented downloader.
            return new BatchDownloader(stockMedia, stockMediaType, searchQuery, new EventedDownloader(httpClientFactory.Value.Create(proxyProvider.Value)), analytics, ThreeSixtyFactory.AuthenticatedPingback, diagnosticsLogger.Value);
        }
    }
}
