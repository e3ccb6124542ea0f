/*
 * Assembles the stock media browser's view model from injected services. It exposes them through
 * the browser interfaces and builds the load-more and accept buttons on top of them. One query
 * object serves as the search box, the media-type combo box and the query executor, and one window
 * state object serves as both notifier and notification source. On accept, the model saves the
 * window settings and stores the query info for the current selection; on cancel, it only saves
 * the window settings. Event subscriptions made in the constructor are removed on disposal.
 */
#nullable enable
using System;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    internal sealed class StockMediaBrowserModel : DisposableBase, IStockMediaBrowserModel
    {
        private readonly IStockMediaQuery stockMediaQuery;

        /// <summary>
        /// Read from the query on every access, so the caption and StockMediaType always follow
        /// whichever media type is currently selected.
        /// </summary>
        public string Caption => stockMediaQuery.Selected.GetBrowserCaption();

        public INotifier Notifier { get; }

        public INotifications Notifications { get; }

        public IMarquee Marquee { get; }

        public ThreeSixty.Model.StockMediaType StockMediaType => stockMediaQuery.Selected;

        public IStockMediaItems Items { get; }

        /// <summary>
        /// The explicit implementation lets IBrowserModel consumers see the same items instance as
        /// the base IItems type.
        /// </summary>
        IItems IBrowserModel.Items => Items;

        public ISelection<ThreeSixty.Model.IStockMedia> Selection { get; }

        public IVideoPreview VideoPreview { get; }

        public ViewModel.StockMedia.IViewOptions ViewOptions { get; }

        public IWindowSettings WindowSettings { get; }

        public ITabFocusManager TabFocusManager { get; }

        public IMetroColorTable ColorTable { get; }

        public IAcceptButton AcceptButton { get; }

        public IUpdateableButton LoadMoreButton { get; }

        public ISearchTextBox SearchTextBox { get; }

        public IComboBox<ThreeSixty.Model.StockMediaType> ComboBox { get; }

        public IExecuter QueryExecutor { get; }

        public StockMediaBrowserModel(IMetroColorTable metroColorTable, IWindowState windowState, IWindowSettings windowSettings, ITabFocusManager tabFocusManager, IMarquee marquee,
            IStockMediaQuery stockMediaQuery, IStockMediaItems items, ISelection<ThreeSixty.Model.IStockMedia> selection, IVideoPreview videoPreview, ViewModel.StockMedia.IViewOptions viewOptions)
        {
            this.stockMediaQuery = stockMediaQuery;

            Notifier = windowState;
            Notifications = windowState;
            ColorTable = metroColorTable;
            WindowSettings = windowSettings;
            TabFocusManager = tabFocusManager;
            Marquee = marquee;
            QueryExecutor = stockMediaQuery;

            Items = items;

            LoadMoreButton = new StockMediaLoadMoreButton(Items);
            // The accept button's executor calls Accept on the window state, the same object whose
            // Accepted event is handled below.
            AcceptButton = new StockMediaAcceptButton(new StockMediaExecutor(windowState), selection, metroColorTable);

            SearchTextBox = stockMediaQuery;
            ComboBox = stockMediaQuery;

            Selection = selection;
            VideoPreview = videoPreview;
            ViewOptions = viewOptions;
            // These handlers are detached in DisposeManagedResources; otherwise the window state
            // would keep holding a reference to this model through them.
            Notifications.Accepted += Notifications_Accepted;
            Notifications.Canceled += Notifications_Canceled;
        }

        protected override void DisposeManagedResources()
        {
            Notifications.Accepted -= Notifications_Accepted;
            Notifications.Canceled -= Notifications_Canceled;

            // Only Items and the accept button created here are disposed. The other dependencies
            // are passed in and not released by this model.
            Items.Dispose();
            (AcceptButton as IDisposable)?.Dispose();
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        /// <summary>
        /// Only acceptance stores query info for the selection; the cancel handler below saves the
        /// window settings alone.
        /// </summary>
        private void Notifications_Accepted(object sender, EventArgs args)
        {
            WindowSettings.Save();
            Items.SaveQueryInfo(Selection);
        }

        private void Notifications_Canceled(object sender, EventArgs e) => WindowSettings.Save();
    }
}
