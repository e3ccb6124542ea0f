/*
 * Each storyboard tile that stands for one slide is sized from the slide's thumbnail aspect ratio
 * and kept in step with the slide through its thumbnail, name and owner events. The thumbnail
 * state is thumbdirty, the pending request in result and the asyncstate token, all guarded by
 * slideAndThumbnailLock. When a slide's thumbnail changes, the item is marked dirty and given a
 * new token, and a throttled repaint is queued. On the next paint, GetImage calls UpdateThumbnail,
 * which starts an asynchronous BeginGetThumbnail request. Its callback stores a bitmap copy in the
 * storyboard's ThumbCache only if the token still matches, then clears the dirty flag and
 * repaints. Disposal unhooks the slide events and the throttle subscription.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Zaldaren.Caching;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Triggers;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Resources;
using ElbeLia.Quiz;
using ElbeLia.Shared;
using ElbeLia.Slides;
using Zaldaren.Threading;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;

using ViewType = Zaldaren.Design.UI.ViewType;
using Zaldaren;
namespace ElbeLia.Storyboard
{
    public sealed class StoryBoardSlideItem : StoryBoardItemBase, IStoryBoardItem
    {
        private const int StoryboardSlideTitleFontSize = 11;
        /// <summary>
        /// Fixed for the lifetime of the item and passed with every thumbnail request this item
        /// makes.
        /// </summary>
        private readonly Guid thumbnailid = Guid.NewGuid();

        /// <summary>
        /// Fed by InvalidateThumbnail on the main thread; the subscription built in the constructor
        /// throttles it into repaints.
        /// </summary>
        private readonly ISubject<Unit> invalidateThumbNailSubject;

        private readonly IDisposable invalidateThumbNailSubscription;
        private readonly object slideAndThumbnailLock = new object();

        /// <summary>
        /// Grey-tinted bookmark image, made lazily by DrawFavoriteIcon and disposed with the item.
        /// </summary>
        private Bitmap disabledStar;

        /// <summary>
        /// The pending thumbnail request, or null when none is outstanding; reset to null by a
        /// successful callback.
        /// </summary>
        private IAsyncResult result;
        /// <summary>
        /// Token that identifies the current request; replacing it makes any callback still
        /// carrying an older token be discarded.
        /// </summary>
        private object asyncstate;
        /// <summary>
        /// True while the cached thumbnail is missing or stale; only a successful
        /// GetThumbnailCallback sets it back to false.
        /// </summary>
        private bool thumbdirty;

        private readonly IStorylineSlideBase slide;

        public StoryBoardSlideItem(StoryBoard storyboard, IStorylineSlideBase slide) : base(storyboard)
        {
            Height = StoryBoardConstants.ItemSize.Height;
            // Width follows the slide's thumbnail ratio at the fixed item height; see
            // CalculateAspectRatioWidth.
            Width = CalculateAspectRatioWidth(slide, StoryBoardConstants.ItemSize.Height);
            Left = StoryBoardConstants.Unassigned;
            Top = StoryBoardConstants.Unassigned;
            StoryBoardAction = StoryBoardActions.None;
            // The event hookups are made under the same lock that DisposeManagedResources uses to
            // remove them.
            lock (slideAndThumbnailLock)
            {
                this.slide = slide;
                if (slide != null)
                {
                    slide.ThumbnailChanged += slide_ThumbnailChanged;
                    slide.OnSlideNameChange += StoryBoardItem_OnSlideNameChange;
                    slide.OwnerChanged += Slide_OwnerChanged;
                    InvalidateStoryBoard();
                }
            }
            thumbdirty = true;
            asyncstate = new object();
            invalidateThumbNailSubject = new Subject<Unit>();
            // Throttle emits only after 500 ms without a new signal, so a burst of thumbnail
            // changes gives one repaint. ObserveOn uses the dispatcher that is current when the
            // constructor runs.
            invalidateThumbNailSubscription = invalidateThumbNailSubject
                .Throttle(TimeSpan.FromMilliseconds(500))
                .ObserveOn(DispatcherScheduler.Current)
                .Subscribe(_ =>
                {
                    if (ProjectProvider.Current == null)
                    {
                        return;
                    }
                    // While a mouse button is held, the signal is pushed back into the subject, so
                    // the repaint waits another 500 ms and repeats until the buttons are released.
                    if (Control.MouseButtons == MouseButtons.None)
                    {
                        Invalidate();
                    }
                    else
                    {
                        invalidateThumbNailSubject.OnNext(Unit.Default);
                    }
                });
        }

        public void UpdateAspectRatio()
        {
            Width = CalculateAspectRatioWidth(slide, StoryBoardConstants.ItemSize.Height);
        }

        private void Slide_OwnerChanged(object sender, OwnerChangeEventArgs e)
        {
            storyboard.Items.SlideOwnerChanged(this);
        }

        /// <summary>
        /// Returns the default item width for a null slide or a non-positive thumbnail size.
        /// Otherwise it rounds height times width/height and clamps the result, e.g. a 1600x900
        /// thumbnail at height 90 gives 1.778 * 90 = 160, then clamped to
        /// MinItemWidth..MaxItemWidth.
        /// </summary>
        private static int CalculateAspectRatioWidth(IStorylineSlideBase slide, int height)
        {
            Size thumbnailsize = slide?.ThumbnailSize ?? Size.Empty;
            if (thumbnailsize.Width <= 0 || thumbnailsize.Height <= 0)
            {
                return StoryBoardConstants.ItemSize.Width;
            }
            float aspectratio = (float)thumbnailsize.Width / thumbnailsize.Height;
            int calculatedwidth = (int)Math.Round(height * aspectratio);

            return Math.Clamp(calculatedwidth, StoryBoardConstants.MinItemWidth, StoryBoardConstants.MaxItemWidth);
        }

        /// <summary>
        /// Only the main thread may push into the throttled subject; other threads just set the
        /// dirty flag, outside the lock, so the refresh waits for the next paint.
        /// </summary>
        private void InvalidateThumbnail()
        {
            if (ThreadHelper.IsMainThread)
            {
                invalidateThumbNailSubject.OnNext(Unit.Default);
            }
            else
            {
                thumbdirty = true;
            }
        }

        /// <summary>
        /// Ignored once the slide is gone or being disposed. A new asyncstate makes the callback of
        /// any request already in flight be dropped, so no outdated image is cached.
        /// </summary>
        private void slide_ThumbnailChanged(object sender, EventArgs e)
        {
            if (Slide != null && !Slide.IsDisposing)
            {
                lock (slideAndThumbnailLock)
                {
                    thumbdirty = true;
                    asyncstate = new object();
                }
                // Without a main form the item is only marked dirty, and nothing is repainted.
                if (Command.MainForm != null)
                {
                    if (Command.MainForm.View != ViewType.Thumbnails)
                    {
                        SlidesList.NotifySingleScene();
                    }
                    InvalidateThumbnail();
                    InvalidateStoryBoard();
                }
            }
        }

        private void StoryBoardItem_OnSlideNameChange(object sender, EventArgs e)
        {
            // The sender must be an ISlide or the cast throws; assigning Name goes through the
            // setter below, which writes the value back to the slide.
            Name = ((ISlide)sender).Name;
            InvalidateStoryBoard();
        }

        /// <summary>
        /// The star is drawn only when the item is hovered or the slide is a favourite. It is 16 px
        /// square, scaled by zoom capped at 100%, and placed 24 scaled px left of rect; at zoom 50
        /// the scale is 0.5, giving an 8x8 icon 12 px to the left.
        /// </summary>
        protected override void DrawFavoriteIcon(Graphics graphics, Rectangle rect)
        {
            if (!Hot && !Slide.IsFavorite)
            {
                return;
            }

            float scale = Math.Min(100, storyboard.Zoom) / 100f;
            RectangleF rectF = new RectangleF(rect.Left - 24 * scale, rect.Top, 16 * scale, 16 * scale);
            if (Slide.IsFavorite)
            {
                graphics.DrawImage(StockResources.GetSharedImage(StockImages.Bookmark), rectF);
            }
            else
            {
                // Built once and reused for every non-favourite hover paint.
                disabledStar ??= (StockResources

                                                .GetSharedImage(StockImages.Bookmark) as Bitmap)
                                               .TintBitmap(Color.LightGray);

                graphics.DrawImage(disabledStar, rectF);
            }
        }

        private Rectangle ThumbnailRect { get; set; }

        /// <summary>
        /// Question-bank slides always get a fixed resource image. Other slides start a refresh if
        /// dirty and return a clone of whatever is cached now, which may be stale or null while the
        /// request runs. Cloning gives the caller its own copy to dispose.
        /// </summary>
        public override Image GetImage(Rectangle rect)
        {
            if (slide is IQuestionBankSlide)
                {
                return SR.GetSharedImage("Quiz.InteractionThumbs.drawfrombank.png").Clone() as Image;
            }
            else
            {
                ThumbnailRect = rect;
                lock (slideAndThumbnailLock)
                { 
                    UpdateThumbnail();
                    return this.Slide == null ? null : StoryBoard.ThumbCache.Get<Image>(this.Slide.Guid.ToString())?.Clone() as Image;
                }
            }
        }

        /// <summary>
        /// Forces a new fetch on the next UpdateThumbnail call and queues a repaint when called on
        /// the main thread.
        /// </summary>
        public void SetThumbnailDirty()
        {
            lock (slideAndThumbnailLock)
            {
                thumbdirty = true;
            }
            InvalidateThumbnail();
        }

        /// <summary>
        /// Does nothing unless dirty. It starts a request when none is pending or the pending one
        /// carries an outdated token, cancelling that outdated one first. If the slide is not an
        /// IThumbnailFactory, no request starts and the item stays dirty. The lock is reentrant, so
        /// calls from GetImage and GetCurrentImage, which already hold it, work.
        /// </summary>
        private void UpdateThumbnail()
        {
            IThumbnailFactory tp;
            lock (slideAndThumbnailLock)
            {
                if (!thumbdirty)
                {
                    return;
                }

                const int thumbNailTimeout = 300;

                if (result == null || (result != null && result.AsyncState != asyncstate))
                {
                    if (Slide is IThumbnailFactory thumbnailFactory)
                    {
                        tp = thumbnailFactory;
                        if (result != null)
                        {
                            tp.Cancel(result);
                        }
                        asyncstate = new object();
                        // The value 300 is passed as the request timeout; the callback captures
                        // the factory so it can check later that the slide has not been replaced.
                        result = tp.BeginGetThumbnail(asyncResult => { GetThumbnailCallback(tp, asyncResult); }, thumbNailTimeout, asyncstate, thumbnailid);
                    }
                }
            }
        }

        /// <summary>
        /// Finishes the request and disposes the returned thumbnail, which is why a new Bitmap copy
        /// is what goes into the cache. The result is dropped if the item or storyboard is
        /// disposing, the slide changed, or the token is no longer current. Only on success is the
        /// cache entry, keyed by the slide Guid string, replaced and the storyboard repainted.
        /// </summary>
        private void GetThumbnailCallback(IThumbnailFactory thumbnailFactory, IAsyncResult asyncResult)
        {
            using (IThumbnail thumbnail = thumbnailFactory.EndGetThumbnail(asyncResult))
            {
                lock (slideAndThumbnailLock)
                {
                    if (IsDisposing || IsDisposed || storyboard.Disposing || storyboard.IsDisposed || thumbnailFactory != Slide || !ThumbnailFactory.StateIsEqual(asyncResult.AsyncState, asyncstate))
                    {
                        return;
                    }
                    StoryBoard.ThumbCache.Add(Slide.Guid.ToString(), new Bitmap(thumbnail.Image));
                    thumbdirty = false;
                    result = null;
                    // A fresh token after success keeps the finished request from matching again.
                    asyncstate = new object();
                }
            }
            InvalidateStoryBoard();
        }

        /// <summary>
        /// Unlike GetImage, this never returns a stale image. While dirty it starts a fetch and
        /// returns null, and it returns a clone only once the cache is current.
        /// </summary>
        public Image GetCurrentImage()
        {
            lock (slideAndThumbnailLock)
            {
                Image cached = StoryBoard.ThumbCache.Get<Image>(Slide.Guid.ToString());
                if (thumbdirty)
                {
                    cached = null;
                }
                if (cached != null)
                {
                    return cached.Clone() as Image;
                }
                UpdateThumbnail();
            }
            return null;
        }

        public IStoryBoardItem ParentItem { get; set; }

        public void ClearUsedPoints()
        {
            if (usedpoints != null)
            {
                usedpoints.Clear();
            }
        }

        /// <summary>
        /// A slide has no size of its own to recompute, so the request goes to its scene's item, if
        /// that item is found.
        /// </summary>
        public override void UpdateSize()
        {
            if (slide?.Scene == null)
            {
                return;
            }
            IStoryBoardItem parent = storyboard.FindItemByGuid(slide.Scene.Guid);
            if (parent != null)
            {
                parent.UpdateSize();
            }
        }

        /// <summary>
        /// Guid.Empty marks a slide that has no scene.
        /// </summary>
        public override Guid ParentGuid
        {
            get
            {
                if (slide != null && slide.Scene != null)
                {
                    return slide.Scene.Guid;
                }
                return Guid.Empty;
            }
        }

        public override bool IsScene => false;

        /// <summary>
        /// A slide is grouped under its scene.
        /// </summary>
        public override string GroupName => Scene?.Name;

        Rectangle IStoryBoardItem.TitleRectangle => Rectangle.Round(TitleRectangle);

        /// <summary>
        /// Reads as empty without a slide, and assignments are ignored in that case.
        /// </summary>
        public override string Name
        {
            get => slide == null ? string.Empty : slide.Name; set { if (slide != null) { slide.Name = value; } }
        }

        Guid IStoryBoardItem.Guid => slide?.Guid ?? Guid.Empty;

        void IStoryBoardItem.SetXy(int x, int y)
        {
            Left = x;
            Top = y;
        }

        /// <summary>
        /// Returns null once the storyboard is cleared or disposing, so members that go through
        /// Slide stop working after disposal while the slide field itself is kept.
        /// </summary>
        public override IStorylineSlideBase Slide
        {
            get
            {
                lock (slideAndThumbnailLock)
                {
                    return storyboard == null || storyboard.Disposing ? null : slide;
                }
            }
        }

        Point IStoryBoardItem.GetConnectionPoint(StoryBoardConnectionPoint connectionpoint)
        {
            return GetConnectionPoint(connectionpoint);
        }

        /// <summary>
        /// Setting Scene only shows a message box; the slide is not moved.
        /// </summary>
        public override ISimulationScene Scene
        {
            get { return Slide?.Scene as ISimulationScene; }
            set
            {
                MessageBoxEx.Show("Move to new Scene");
            }
        }

        /// <summary>
        /// Below 50% zoom the title uses size 7, otherwise 11.
        /// </summary>
        protected override float FontSize
        {
            get
            {
                if (storyboard != null && storyboard.Zoom < 50)
                {
                    return 7;
                }
                return StoryboardSlideTitleFontSize;
            }
        }

        protected override string FontName => MetroTheme.SymbolsFontname;

        public override string DisplayName
        {
            get
            {
                if (IsDisposing)
                {
                    return string.Empty;
                }
                if (Slide == null)
                {
                    return Properties.Resources.Slide;
                }

                return Slide.DisplayName;
            }
        }

        public override ITriggerBase Navigationtrigger
        {
            get
            {
                if (slide.HasNavigationTrigger)
                {
                    return slide.NavigationTrigger;
                }
                return null;
            }
        }

        public override bool DrawNextLines => true;

        /// <summary>
        /// When the feature flag is on, the top-left square of TotalHitRectangle is the favourite
        /// toggle. Its side is 24 scaled by zoom capped at 100, e.g. zoom 75 gives 18 px.
        /// </summary>
        public override StoryBoardActions GetActionAreaAtPoint(Point point)
        {
            if (Features.SlideTabImprovements.IsAvailable(false))
            {
                Rectangle actionRect = TotalHitRectangle;
                int appliedSizeInt = (int)Math.Round(24f * Math.Min(100, storyboard.Zoom) / 100);
                actionRect.Width = appliedSizeInt;
                actionRect.Height = appliedSizeInt;
                if (actionRect.Contains(point))
                {
                    return StoryBoardActions.ActionFavorite;
                }
            }

            return StoryBoardActions.None;
        }

        /// <summary>
        /// A slide is collapsed exactly when its scene's item is; assignments are ignored.
        /// </summary>
        public override bool Collapsed
        {
            get
            {
                var scene = slide?.Scene;
                var board = storyboard;
                if (board == null || scene == null)
                {
                    return false;
                }
                var sceneItem = board.FindItemByGuid(scene.Guid);
                return sceneItem != null && sceneItem.Collapsed;
            }
            set { }
        }

        public override ITriggerCollection Triggers => Slide == null ? null : Slide.Triggers;

        public override IShapeCollection Shapes => Slide == null ? null : Slide.Shapes;

        public override ISubSlides SubSlides => Slide?.SubSlides;

        /// <summary>
        /// Unhooks the slide events under the lock and clears storyboard, after which Slide returns
        /// null. It also stops the throttled repaints and releases the tinted star and used points.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            ParentItem = null;
            lock (slideAndThumbnailLock)
            {
                if (slide != null)
                {
                    slide.OwnerChanged -= Slide_OwnerChanged;
                    slide.ThumbnailChanged -= slide_ThumbnailChanged;
                    slide.OnSlideNameChange -= StoryBoardItem_OnSlideNameChange;
                }
            }
            storyboard = null;
            invalidateThumbNailSubscription.Dispose();
            disabledStar?.Dispose();
            disabledStar = null;
            ClearUsedPoints();
            usedpoints = null;
        }

        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
