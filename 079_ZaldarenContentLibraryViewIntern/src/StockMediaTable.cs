/*
 * Shows stock media results as a scrollable grid of tiles, with a centered "load more" button and
 * a loading animation placed under the last row, and a video preview player laid over the grid.
 * Each update from the item collection rebuilds the layers, repositions the button and animation,
 * and shows or hides the animation according to the search state. A preview request from the video
 * preview source adds a lazily built player centered in the control. While PreviewVisible is set,
 * a dark overlay is painted and wheel and dialog keys are ignored; a click, scroll, zoom change or
 * close notification dismisses the preview.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.ContentLibrary.View.Characters;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Doubles;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Video.Design.UserControls;
using Zaldaren.Windows.Forms.Metro;
using PaintLayeredEventArgs = Zaldaren.Windows.Forms.PaintLayeredEventArgs;
using IViewOptions = Zaldaren.ContentLibrary.ViewModel.StockMedia.IViewOptions;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class StockMediaTable : Table
    {
        /// <summary>
        /// The preview player gets this fixed pixel size and is centered in the control through
        /// PreviewLocation.
        /// </summary>
        private const int PreviewWidth = 500;
        private const int PreviewHeight = 281;
        private const int LoadMoreButtonPadding = 15;

        /// <summary>
        /// An alpha of 102 out of 255 gives a semi-transparent black that dims the grid behind an
        /// open preview.
        /// </summary>
        private static readonly Color PreviewOverlayColor =
            Color.FromArgb(102, Color.Black);

        /// <summary>
        /// Built on the first preview and reused after that; dismissal removes it from Controls,
        /// and it is disposed only with the table.
        /// </summary>
        private ChromiumVideoPlayer chromiumVideoPlayer;

        private readonly LoadMoreButton buttonLoadMore;
        private readonly IDisposable previewSubscription;

        private readonly IStockMediaItems stockMediaItems;
        private readonly IVideoPreview videoPreview;
        private readonly ITabFocusManager tabFocusManager;

        private readonly PictureBox pictureBoxSearchAnimation;

        public bool PreviewVisible { get; private set; }
        protected override int MaxItemWidthPixels => 400;
        /// <summary>
        /// Row height follows the column width and the items' aspect ratio and is truncated: a 400
        /// px column with a ratio of 1.6 gives 250 px rows.
        /// </summary>
        protected override int ItemHeightPixels =>
            (int)(ColumnWidthPixels / stockMediaItems.ItemAspectRatio);
        protected internal override int TextHeightPixels => stockMediaItems.ItemTextHeight;

        protected override bool HideControlsOnMouseDown => false;

        private static Size PreviewSize => new Size(PreviewWidth, PreviewHeight);
        /// <summary>
        /// Centers the preview in the control and rounds to whole pixels: a 1000 by 700 control
        /// gives (250, 209.5), which rounds to (250, 210).
        /// </summary>
        private Point PreviewLocation => Point.Round(new PointF(
            (Width - PreviewWidth) / 2f, (Height - PreviewHeight) / 2f));

        /// <summary>
        /// Holds a spacer only while more results can be loaded or are loading, and is null
        /// otherwise; OnScroll treats null as not visible.
        /// </summary>
        private TableSpacer TableSpacer { get; set; }

        public StockMediaTable(
            IStockMediaItems stockMediaItems,
            IMarquee marquee,
            IZoomLevel zoomLevel,
            IMetroColorTable colorTable,
            IViewOptions viewOptions,
            ISuspendable suspendableSelection,
            IVideoPreview videoPreview,
            ITabFocusManager tabFocusManager,
            IUpdateableButton loadMoreButton
        ) : base(
            () => stockMediaItems,
            marquee,
            zoomLevel,
            colorTable,
            viewOptions,
            suspendableSelection)
        {
            this.stockMediaItems = stockMediaItems;
            this.videoPreview = videoPreview;
            this.tabFocusManager = tabFocusManager;

            buttonLoadMore = new LoadMoreButton(loadMoreButton)
            {
                Location = new Point(24, 24),
                Margin = new Padding(0),
                Name = "buttonLoadMore",
                Size = new Size(200, 37),
                TabIndex = 0
            };

            // The width and location set here are replaced by UpdateLoadMorePosition, which
            // stretches the animation across the client width and aligns it with the button's
            // bottom edge.
            pictureBoxSearchAnimation = new PictureBox
            {
                Width = ClientSize.Width,   
                Height = 60,     
                ForeColor = ColorTable.TableForeColor,
                Location = new Point(250, 0),
                Name = "pictureBoxSearchAnimation",
                TabIndex = 2,
                BackColor = BackColor,
                Image = Zaldaren.ContentLibrary.Resources.Properties.Resources.LoadingAnimation60px,
                SizeMode = PictureBoxSizeMode.StretchImage
            };

            Controls.Add(buttonLoadMore);
            Controls.Add(pictureBoxSearchAnimation);
            // The item and preview-close handlers are attached first, and then layers are built
            // from whatever items are already present.
            RegisterForEvents();
            LoadLayers();
    
            // The returned task is discarded, so the subscription callback doesn't wait for the
            // video to open or start.
            previewSubscription = videoPreview.Subscribe(uri => { _ = ShowPreviewAsync(uri); });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers and the preview subscription are released before base disposal so no
                // further update or preview request reaches this table; the player is still null
                // if no preview was ever shown.
                UnregisterFromEvents();
                previewSubscription.Dispose();
                chromiumVideoPlayer?.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnPaintLayers(PaintLayeredEventArgs e)
        {
            base.OnPaintLayers(e);

            // The overlay is painted after the base layers so it dims the tiles beneath it; it
            // covers a rectangle at Location with the stage size rounded up.
            if (PreviewVisible)
            {
                using (var overlayBrush = new SolidBrush(PreviewOverlayColor))
                {
                    e.Graphics.FillRectangle(overlayBrush,
                        new Rectangle(Location, Size.Ceiling(StageSize)));
                }
            }
        }

        protected override TableItem CreateItem(IItem item)
        {
            return new StockMediaTableItem(
                this,
                (IStockMediaItem)item,
                ColorTable,
                tabFocusManager,
                videoPreview);
        }

        protected override NoResultsLayer CreateNoResultsLayer()
        {
            return new StockMediaNoResultsLayer(this, stockMediaItems);
        }

        protected override void AddItems(IEnumerable<IItem> items, ICollection<Layer> selectedLayers)
        {
            base.AddItems(items, selectedLayers);

            // The spacer layer is appended after the items only while more results exist or a
            // SearchingMore search is in progress; otherwise the property is cleared, and
            // scrolling then stops moving the button.
            if (!stockMediaItems.HasMoreAvailable && stockMediaItems.SearchState != StockMediaSearchState.SearchingMore)
            {
                TableSpacer = null;
                return;
            }
            
            TableSpacer = new TableSpacer(this);
            Layers.Add(TableSpacer);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // While a preview is open, the wheel is ignored so the grid doesn't scroll under it.
            if (PreviewVisible)
            {
                return;
            }
            base.OnMouseWheel(e);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (PreviewVisible)
            {
                // Returning true marks every dialog key as handled, which blocks keyboard focus
                // navigation while the preview is shown.
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (PreviewVisible)
            {
                // A click made while the preview is open only closes it and is not passed on, so
                // it doesn't also act on a tile.
                DismissPreview();
                return;
            }
            base.OnMouseDown(e);
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            if (PreviewVisible)
            {
                DismissPreview();
            }

            // The button is repositioned on scroll only when a visible spacer is present, because
            // its location comes from the scrolled transform.
            if (TableSpacer?.Visible ?? false)
            {
                UpdateLoadMorePosition();
            }

            base.OnScroll(se);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // A size change moves the button's horizontal center and changes the animation's
            // width, and an open player is re-centered.
            UpdateLoadMorePosition();

            if (PreviewVisible)
            {
                chromiumVideoPlayer.Location = PreviewLocation;
            }
        }

        protected override void OnZoomLevelUpdated()
        {
            if (PreviewVisible)
            {
                // The preview is closed before the new zoom is applied; afterwards the button is
                // moved to match the new content height and the control is repainted.
                DismissPreview();
            }

            base.OnZoomLevelUpdated();

            UpdateLoadMorePosition();

            Invalidate();
        }

        private void UpdateLoadMorePosition()
        {
            // Both controls are placed from one computed rectangle, with the animation's bottom
            // aligned to the button's bottom; at heights of 60 and 37, the animation reaches 23 px
            // above the button.
            var loadMoreButtonScrollRelativeBounds = CalculateLoadMoreButtonScrollRelativeBounds();
            buttonLoadMore.Location = loadMoreButtonScrollRelativeBounds.Location;
            pictureBoxSearchAnimation.Left = 0;
            pictureBoxSearchAnimation.Top = loadMoreButtonScrollRelativeBounds.Bottom - pictureBoxSearchAnimation.Height;
            pictureBoxSearchAnimation.Width = ClientSize.Width;
        }

        private Rectangle CalculateLoadMoreButtonScrollRelativeBounds()
        {
            using (var matrix = GetMatrix())
            {
                // x centers the button in the client width, and y puts it 15 px above the end of
                // the scrollable content: a width of 800 and a content height of 2000 give (300,
                // 1948) before the point goes through the matrix from GetMatrix.
                var loadMoreButtonPoint = new Point(
                    (ClientSize.Width - buttonLoadMore.Width) / 2, 
                    AutoScrollMinSize.Height - buttonLoadMore.Height - LoadMoreButtonPadding);
                var pointArray = new [] { loadMoreButtonPoint };
                matrix.TransformPoints(pointArray);
                return new Rectangle(pointArray[0], buttonLoadMore.Size);
            }
        }

        private async Task ShowPreviewAsync(Uri uri)
        {
            // The flag is set before the player exists or has loaded, so input is blocked from the
            // start of loading.
            PreviewVisible = true;

            if (chromiumVideoPlayer is null)
            {
                chromiumVideoPlayer = new ChromiumVideoPlayer( new VideoControlsData {ControlMode = VideoControls.BuiltIn}, 0.5, false)
                {
                    Size = PreviewSize, Location = PreviewLocation
                };
            }

            // Added again on every show because DismissPreview removes it from Controls.
            Controls.Add(chromiumVideoPlayer);

            // Opening has to finish before playback starts; the URI is handed to the player as a
            // string.
            await chromiumVideoPlayer.OpenUrlAsync(uri.ToString()).ConfigureAwait(false);
            await chromiumVideoPlayer.PlayAsync().ConfigureAwait(false);
        }

        private void DismissPreview()
        {
            //deactivate the player to prevent it from stealing focus.
            ActiveControl = null;

            // The player is detached and paused rather than disposed so the next preview can reuse
            // it, and Invalidate clears the overlay.
            Controls.Remove(chromiumVideoPlayer);
            chromiumVideoPlayer.PauseAsync();
            PreviewVisible = false;
            Invalidate();
        }

        private void RegisterForEvents()
        {
            stockMediaItems.Updated += StockMediaItemsOnUpdated;

            videoPreview.PreviewClosed += VideoPreview_PreviewClosed;
        }

        private void UnregisterFromEvents()
        {
            stockMediaItems.Updated -= StockMediaItemsOnUpdated;

            videoPreview.PreviewClosed -= VideoPreview_PreviewClosed;
        }

        private void StockMediaItemsOnUpdated(object sender, EventArgs eventArgs)
        {
            // Every update rebuilds the layers and repositions the button, then shows the
            // animation only while a SearchingMore search is running.
            LoadLayers();
            UpdateLoadMorePosition();

            if (stockMediaItems.SearchState == StockMediaSearchState.SearchingMore)
            {
                ShowLoadingAnimation();
            }
            else
            {
                HideLoadingAnimation();
            }

            // Recorded after the show or hide step, so that HideLoadingAnimation compares against
            // the state from the previous update.
            lastSearchState = stockMediaItems.SearchState;
        }

        private void HideLoadingAnimation()
        {
            pictureBoxSearchAnimation.Enabled = false;
            pictureBoxSearchAnimation.Hide();

            // Scrolls back only on the update where a SearchingMore search has just ended; two
            // non-SearchingMore updates in a row leave the scroll position alone.
            if (lastSearchState == StockMediaSearchState.SearchingMore)
            {
                ScrollPointIntoView(scrollPoint);
            }
        }

        private void ShowLoadingAnimation()
        {
            pictureBoxSearchAnimation.Enabled = true;
            pictureBoxSearchAnimation.Show();
            // The bottom-right corner of the last layer is stored and scrolled into view so the
            // animation under the final row can be seen; the same point is used again when the
            // search ends.
            scrollPoint = Point.Round(Layers.Last().Location.BottomRight());
            ScrollPointIntoView(scrollPoint);
        }

        private void VideoPreview_PreviewClosed(object sender, EventArgs e)
        {
            // Dismisses only when the preview is open, because DismissPreview works on the player,
            // and the player exists only after a preview has been shown.
            if (PreviewVisible)
            {
                DismissPreview();
            }
        }

        /// <summary>
        /// Point saved by ShowLoadingAnimation and scrolled to again by HideLoadingAnimation.
        /// </summary>
        private Point scrollPoint;
        /// <summary>
        /// The search state seen at the end of the previous update; it starts as the enum's default
        /// value.
        /// </summary>
        private StockMediaSearchState lastSearchState;
    }
}
