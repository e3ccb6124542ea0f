/*
 * Draws a video shape on the design stage and overlays the play controls supplied by a painter.
 * There are two drawing routes: a fast one that blends a cached frame bitmap straight into the
 * stage's pixel buffer, and a GDI one that draws a thumbnail. The frame shown follows the timeline
 * playhead. PlayheadTimeToFrameTime maps the playhead to a movie offset,
 * UpdateBackgroundFromPlayheadTime requests that frame asynchronously, and OnThumbnailReady stores
 * the result in BackgroundImage. Setting BackgroundImage disposes the previous image, evicts both
 * frame cache entries and invalidates the layer. The frame state is read and replaced under the
 * video's ThumbnailLocker, which the paint methods also hold.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Zaldaren.Design.Shapes.Controls.VideoRendering;
using Zaldaren.Design.Video;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Caching;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Video.Design.StillFrames;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Translation;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Runtime;

using Zaldaren.Drawing.IntelPrimitives.Interop;
using System.Xml.Linq;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Shapes.Controls
{
    public class VideoLayer : ControlLayer
    {
        /// <summary>
        /// When true, OnPaintShape insets the placeholder rectangle by 2 pixels, and
        /// OnPaintControls draws a white-and-grey frame around video shapes.
        /// </summary>
        private bool paintBorder = false;

        public IVideoShape Video => Shape as IVideoShape;


        /// <summary>
        /// Expression-bodied, so the factory is asked for a painter for the current Video and
        /// Project on every access.
        /// </summary>
        private Zaldaren.Design.Shapes.Controls.VideoRendering.IVideoControlsPainter ControlsPainter => Instances.VideoControlsPainterFactory.GetPainter(Video, Project);

        protected override bool SupportsAutofit => false;

        /// <summary>
        /// Only the size handles are offered; the constructor has already removed the two
        /// right-hand corners from that set.
        /// </summary>
        protected override Handles GetDragHandles()
        {
            return GetSizeHandles();
        }

        /* Removes the notion of captions and description */
        protected internal override void OnPaintText(PaintLayerEventArgs e)
        {
            
        }

        /// <summary>
        /// Like OnPaintText, deliberately empty, so no edit text is drawn either.
        /// </summary>
        protected internal override void OnPaintEditText(PaintLayerEventArgs e)
        {
           
        }

        protected override RectangleF AdjustRenderRectangle(RectangleF drawingLocation)
        {
            var renderRect = base.AdjustRenderRectangle(drawingLocation);
            // The painter adjusts the rectangle after the base adjustment has been applied.
            return ControlsPainter.AdjustRenderRectangle(renderRect);
        }

        /// <summary>
        /// The play button is tested before the play bar, and both before the base edges, so a
        /// point on the button always reports Button even if it also lies on a shape edge.
        /// </summary>
        protected override DragEdge GetDragEdge(int x, int y)
        {
            if (ControlsPainter.IsOnPlayButton(x, y, DrawLocation))
                return DragEdge.Button;
            if (ControlsPainter.IsOnPlayBar(x, y, DrawLocation))
                return DragEdge.PlayBar;
            return base.GetDragEdge(x, y);
        }

        protected override Cursor GetDragCursor(DragEdge dragEdge, MouseEventArgs e)
        {
            // Only the play button gets the hand cursor; PlayBar and all other edges use the base
            // cursor.
            if (dragEdge == DragEdge.Button)
                return Cursors.Hand;
            return base.GetDragCursor(dragEdge, e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var result = GetDragEdge(e.X, e.Y);
            if (result == DragEdge.Button)
			{
                // A release over the play button raises the preview event through Layers, even
                // after a drag.
                Layers.NotifyEvent(Zaldaren.Design.Shapes.Controls.Video.PreviewEventName, this);
            }

            if (e.Button == MouseButtons.Left)
            {
                // Frames are rendered at the shape's rounded size, so after a resize the frame is
                // requested again with force, even if the frame time is unchanged.
                if (OldLocation.Size != Location.Size)
                {
                    UpdateBackgroundFromPlayheadTime(ProjectFile.TimelineService.CurrentTime, true);
                }
            }
        }

        public bool PaintBorder
        {
            get { return paintBorder; }
            set { paintBorder = value; }
        }

        /// <summary>
        /// False whenever a custom poster frame is set or the playhead falls outside the shown
        /// range (-1); the poster frame is used then.
        /// </summary>
        private bool UseBackgroundFrame => !ShowPosterFrame && PlayheadTimeToFrameTime(ProjectFile.TimelineService.CurrentTime) != -1;
        


        protected override void OnSelectionChanged(LayerSelectionEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (e.Select)
            {
                // Not forced, so a new frame is requested only if the frame time changed or there
                // is no background image.
                UpdateBackgroundFromPlayheadTime(ProjectFile.TimelineService.CurrentTime, false);
            }
        }

        protected internal override void ClearCache()
        {
            base.ClearCache();
            // The setter disposes the old image and resets lastframetime to -1 before the frame
            // cache entries are evicted.
            BackgroundImage = null;
            ClearVideoCache();
        }

        /// <summary>
        /// Clears any cached movie screenshot, which correspond
        /// to the cache keys returned by VideoFrameCacheKey and
        /// PosterFrameCacheKey.
        /// </summary>
        protected internal void ClearVideoCache()
        {
            var cache = Cache;

            if (cache == null)
                return;

            var video = Shape as IVideoShape;
            if (video == null)
                return;

            // Eviction happens under the same lock that OnPaintShapeLayer holds while it reads
            // these entries.
            lock (video.ThumbnailLocker)
            {
                cache.Remove(VideoFrameCacheKey, false);
                cache.Remove(PosterFrameCacheKey, false);
            }
        }

        protected virtual bool ShouldSkipPaintWithNoAsset
        {
            get
            {
                var basicShape = Shape;

                // Web objects are still painted without an asset; only non-web shapes lacking an
                // asset are skipped.
                return basicShape != null && basicShape.HasAsset == false && Video.IsWebObject == false;
            }
        }

        protected override void OnPaintUnscaledCore(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
        {
            if(ShouldSkipPaintWithNoAsset)
            {
                // The placeholder is drawn here and the base paint still runs; OnPaintShapeLayer
                // returns early in this case, so no frame is drawn over it.
                ShapeLayer.PaintMissingAsset(e, bounds, Zaldaren.Resources.Properties.Resources.MissingVideoAsset);
            }
            
            base.OnPaintUnscaledCore(e, bounds, m);
        }

        /// <summary>
        /// Paints the shape layer.
        /// </summary>
        /// <param name="e">The paint event data.</param>
        protected override void OnPaintShapeLayer(PaintLayerEventArgs e)
        {
            using var _ = GdiSafeLock.Enter();

            IVideoShape video = Shape as IVideoShape;
            // Returns when the shape is not a video or is previewing.
            if (video is not { Previewing: false })
                return;

            if(ShouldSkipPaintWithNoAsset)
            {
                return;
            }
            
            Stage stage = e.ImageContext as Stage;
            IAppearance appearance = Shape.GetAppearanceFromPaintState(e.PaintState);

            var metafileState = e.Tag as MetafileState;
            // A metafile state's appearance replaces the one derived from the paint state.
            if (metafileState != null)
                appearance = metafileState.Appearance;

            ClipGraphics(e, false);

            // The direct blend is used only when there is a pixel buffer and a Stage, with no
            // shadow, reflection, soft edge or glow. The parent must be null or a group, and this
            // must not be a mask paint. Anything else goes through the base GDI route.
            if (e.Bits == null ||
                appearance.Shadow.Visible ||
                appearance.ReflectionType != ReflectionType.None ||
                appearance.SoftEdgeType != SoftEdgeType.None ||
                appearance.GlowType != GlowType.None ||
                stage == null ||
                (video.Parent != null && !(video.Parent is IGroup)) ||
                e.PaintState.HasFlag(PaintState.MetaMaskPaint))
            {
                base.OnPaintShapeLayer(e);
                return;
            }

            // The lock is held through the frame fetch, the blend and the controls, so the cache
            // entries and BackgroundImage cannot be replaced while the frame is in use.
            lock (video.ThumbnailLocker)
            {
                using CachedBitmapPrimitive cachedFrame = GetBitmapPrimitive();
                var frame = cachedFrame?.BitmapPrimitive;
                if (frame == null)
                {
                    // No frame could be obtained from the cache, BackgroundImage or the thumbnail,
                    // so the base GDI route draws instead.
                    base.OnPaintShapeLayer(e);
                    return;
                }

                // The appearance is painted first, and the frame is blended over it.
                appearance.Paint(e, e.Graphics, e.Bounds);


                // The bounds are mapped to device pixels through the caller's PaintTransform, or
                // through the stage matrix when there is none. Only the stage matrix, created
                // here, is disposed; the caller's transform is left alone.
                var destRect = Rectangle.Round(e.Bounds.NormalizeRectangle());
                var roi = e.Bits.Roi;
                
                Matrix transform = null;
                var paintMatrix = e.PaintTransform;

                if (paintMatrix == null)
                {
                    transform = stage.GetMatrix();

                    paintMatrix = transform;
                }
                try
                {
                    // Only two opposite corners are mapped, so the result is an axis-aligned
                    // rectangle. A flipping transform can invert it, which is why it is normalized
                    // again afterwards.
                    var destPoints = new[] { destRect.Location, new Point(destRect.Right, destRect.Bottom) };
                    paintMatrix.TransformPoints(destPoints);
                    destRect = Rectangle.FromLTRB(destPoints[0].X, destPoints[0].Y, destPoints[1].X, destPoints[1].Y);
                }
                finally
                {
                    transform?.Dispose();
                }

                destRect = destRect.NormalizeRectangle();

                // The frame is resized to the exact pixel size of the destination, and the resized
                // copy is disposed after blending.
                using (var buffer = frame.Resize(destRect.Size))
                {
                    Blend(e, roi, buffer, destRect, stage.ClientSize);
                }

                OnPaintControls(e);
            }
        }

        /// <summary>
        /// One entry per video asset. ClearVideoCache evicts it together with the poster key.
        /// </summary>
        private string VideoFrameCacheKey => this.Shape.AssetGuid.GetUniqueKey() + "_videoThumbnail";

        /// <summary>
        /// Keyed by the thumbnail asset when the video has one, otherwise by the shape's own asset.
        /// </summary>
        private string PosterFrameCacheKey => Shape is IVideoShape video && video.ThumbnailAsset != null ? video.ThumbnailAssetGuid.GetUniqueKey() + "_posterFrame" : Shape.AssetGuid.GetUniqueKey() + "_posterFrame";

        /// <summary>
        /// Tries sources in order. When the playhead frame applies, it uses the cached video frame,
        /// then BackgroundImage converted and cached, otherwise it may start an async update and
        /// falls through. After that come the cached poster frame, then the shape's thumbnail, then
        /// a movie screenshot at time 0.
        /// </summary>
        private CachedBitmapPrimitive GetBitmapPrimitive()
        {
            if (Shape is not IVideoShape video)
                return null;

            BitmapPrimitive frame = null;

            if (UseBackgroundFrame)
            {
                frame = this.Cache.Get<BitmapPrimitive>(VideoFrameCacheKey);
                if (frame != null)
                    return new CachedBitmapPrimitive(frame, true);
                if (BackgroundImage is Bitmap backgroundBitmap)
                {
                    frame = BitmapPrimitive.FromBitmap(backgroundBitmap);
                    // The frame is flipped about the horizontal axis, which matches the bottom-up
                    // row addressing Blend uses when it converts destRect.Y.
                    frame.Mirror(IppiAxis.ippAxsHorizontal);

                    return new CachedBitmapPrimitive(frame, Cache.Add(VideoFrameCacheKey, frame));
                }

                if (video.Slide == ProjectProvider.CurrentSlideBase)
                {
                    var playheadTime = ProjectFile.TimelineService.CurrentTime;
                    // Only a changed frame time triggers a request. The result arrives later
                    // through OnThumbnailReady, so this paint falls back to the poster frame.
                    if (PlayheadTimeToFrameTime(playheadTime) != this.lastframetime)
                        UpdateBackgroundFromPlayheadTime(playheadTime, false);
                }
            }

            frame = Cache.Get<BitmapPrimitive>(PosterFrameCacheKey);
            if (frame != null)
                return new CachedBitmapPrimitive(frame, true);
            using (var image = video.GetThumbnail())
            {
                Image thumbnail = image?.Image;
                Image transientThumbnail = null;
                if (thumbnail == null)
                {
                    // A screenshot at offset 0 can be null, for a web object or when the file is
                    // missing. It is stored on the shape unless the video uses a transient poster;
                    // in that case it is kept only for this call.
                    thumbnail = GetScreenshotFromMovie(0);
                    if (video is not Video { UsesTransientPosterForDisplayLanguage: true })
                        video.SetThumbnail(thumbnail);
                    else
                        transientThumbnail = thumbnail;
                }

                // Disposes only the transient screenshot; a thumbnail that is not a Bitmap leads
                // to a null return.
                using (transientThumbnail)
                if (thumbnail is Bitmap bitmap)
                {
                    frame = BitmapPrimitive.FromBitmap(bitmap);
                    frame.Mirror(IppiAxis.ippAxsHorizontal);

                    return new CachedBitmapPrimitive(frame, Cache.Add(PosterFrameCacheKey, frame));
                }
            }

            return null;
        }

        private static unsafe void Blend(PaintLayerEventArgs e, Rectangle roi, BitmapPrimitive buffer, Rectangle destRect, Size clientSize)
        {
            // With an alpha override, the buffer is premultiplied by e.Alpha scaled to a byte. For
            // example, Alpha 0.5 gives (byte)127.5, which is 127. A disabled, unpressed paint uses
            // a fixed 100 instead.
            if (e.ShouldOverrideAlpha)
            {
                buffer.AlphaPremul((byte)(255 * e.Alpha));
                if (!e.PaintState.HasFlag(PaintState.Pressed))
                    buffer.ColorTwist(AppearancePainter.GetColorMatrix(PictureRecolor.None));
            }
            else if (e.Contains(PaintState.Disabled) && !e.Contains(PaintState.Pressed))
                buffer.AlphaPremul((byte)(100));

            if (!e.Contains(PaintState.Down) && e.PaintState.HasFlag(PaintState.Slide))
            {
                // The fifth row of a ColorMatrix is the translation row, so this adds 0.25 to each
                // colour channel and lightens the frame in slide paints that are not Down.
                buffer.ColorTwist(new ColorMatrix(new[] { new[] { 1f, 0f, 0, 0, 0 }, new[] { 0f, 1f, 0, 0, 0 }, new[] { 0f, 0, 1f, 0, 0 }, new[] { 0f, 0, 0, 1f, 0 }, new[] { .25f, .25f, .25f, 0f, 1f } }));
            }

            if (e.PaintState.HasFlag(PaintState.HotLight))
                buffer.ColorTwist(AppearancePainter.GetColorMatrix(PictureRecolor.None));

            // Converts to bottom-up rows. For example, client height 600 with destRect.Bottom 500
            // gives Y = 100.
            destRect.Y = clientSize.Height - destRect.Bottom;

            // Clipping to the buffer size means part of the frame may be skipped. For example,
            // destRect.Left -20 gives overlap Left 0 and source X 20.
            Rectangle overlapRect = Rectangle.Intersect(destRect, new Rectangle(0, 0, roi.Width, roi.Height));
            Rectangle sourceRect = new Rectangle(overlapRect.Left - destRect.Left, overlapRect.Top - destRect.Top, overlapRect.Width, overlapRect.Height);

            if (destRect.Width > 0 && destRect.Height > 0)
            {
                // Pixels are 4 bytes and each row is Roi.Width pixels, so this addresses the first
                // overlapping pixel of the stage buffer.
                var ptr = (byte*)(e.Bits.Buffer + 4 * (e.Bits.Roi.Width * overlapRect.Top + overlapRect.Left));
                buffer.Blend(ptr, e.Bits.Roi.Width * 4, overlapRect.Size, sourceRect, alphaType: IppiAlphaType.IPP_ALPHA_PREMUL);
            }
        }

        /// <summary>
        /// Paints the shape.
        /// </summary>
        /// <param name="e">The paint event data.</param>
        protected override void OnPaintShape(PaintLayerEventArgs e)
        {
            IVideoShape video = Shape as IVideoShape;
            // This is the GDI route. Nothing is drawn while previewing or baking.
            if (video == null || video.Previewing || e.Contains(PaintState.Baking))
                return;

            RectangleF retval = e.Bounds;
            using var _ = GdiSafeLock.Enter();

            lock (video.ThumbnailLocker)
            {
                Image thumbnail;
                // The playhead frame is used when it applies and no thumbnail was requested
                // explicitly. If BackgroundImage has not arrived yet, the shape's thumbnail is
                // used instead.
                using (var immg = (UseBackgroundFrame && !e.Contains(PaintState.ThumbnailRequired)) ? ((BackgroundImage == null) ? video.GetThumbnail() : new CachedImageContainer(BackgroundImage, true)) : video.GetThumbnail())
                {
                    thumbnail = immg?.Image;

                    // Only the placeholder and overlay rectangle is inset; the image itself is
                    // still drawn into e.Bounds.
                    if (PaintBorder)
                        retval.Inflate(-2, -2);

                    if (thumbnail == null)
                    {
                        WebObjectPainter.PaintWebObjectPlaceholder(e.Graphics, retval, "Video");
                    }
                    else
                    {

                        e.Graphics.PerformActionAndRestoreState(() =>
                        {
                            // Set inside PerformActionAndRestoreState, so the pixel offset mode is
                            // restored after drawing.
                            e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;

                            // Draw the actual image.
                            using (var attr = new DrawImageAttributes())
                            {
                                if (e.Contains(PaintState.Disabled))
                                {
                                    // Disabled images keep their colours but are drawn at e.Alpha
                                    // when overridden, or at half opacity otherwise.
                                    float disabledAlpha = e.ShouldOverrideAlpha ? e.Alpha : 0.50F;

                                    float[][] disabled =
                                        {
                                        new[] {1f, 0, 0, 0, 0},
                                        new[] {0f, 1f, 0, 0, 0},         
                                        new[] {0, 0f, 1f, 0, 0},                           
                                        new[] {0, 0, 0, disabledAlpha, 0}, 
                                        new[] {0f, 0, 0, 0, 1f}
                                    };

                                    attr.SetColorMatrix(new ColorMatrix(disabled), ColorMatrixFlag.Default, ColorAdjustType.Default);
                                }

                                // For a custom thumbnail, the original image is drawn first, and
                                // the thumbnail is then drawn over the same bounds.
                                if (video.ThumbnailType == ThumbnailType.Custom)
                                {
                                    using (var imgContainer = video.GetOriginalThumbnail())
                                    {
                                        var originalImage = imgContainer?.Image;
                                        if (originalImage != null)
                                        {
                                            var originalBounds = originalImage.GetImageBounds();

                                            e.Graphics.DrawImageUnmanaged(originalImage, e.Bounds, originalBounds, attr);
                                        }
                                    }
                                }

                                var bounds = thumbnail.GetImageBounds();
                                e.Graphics.DrawImageUnmanaged(thumbnail, e.Bounds, bounds, attr);
                            }
                        });
                    }
                }   
            }

            // The overlay rectangle becomes the controls bounds, which are grown by the border
            // when one is drawn.
            retval = OnPaintControls(e);
            var textureSrc = video.IsWebObject && video.VideoDisplayMode == VideoDisplayMode.InSlide;
            
            // The web-video overlay appears only in the Default paint state, for web objects
            // displayed in the slide.
            if (e.Contains(PaintState.Default) && textureSrc)
            {
                WebObjectPainter.PaintWebObjectUnavailableOverlay(e.Graphics, retval, Zaldaren.Resources.Properties.Resources.WebVideo);
            }
        }

        private RectangleF OnPaintControls(PaintLayerEventArgs e)
        {
            // Turns off anti-aliasing so the one-pixel border rectangles land on whole pixels. The
            // graphics object is left in this mode.
            e.Graphics.SmoothingMode = SmoothingMode.None;
            var controlsBounds = e.Bounds;
            // Now paint a border around the video.
            if (PaintBorder && Video.IsVideo)
            {
                // Two nested one-pixel rectangles are drawn, white inside and grey outside. The
                // returned bounds are therefore e.Bounds grown by 2 on every side, or e.Bounds
                // unchanged without a border.
                controlsBounds.Inflate(1, 1);
                e.Graphics.DrawRectangle(Pens.White, controlsBounds.Left, controlsBounds.Top, controlsBounds.Width, controlsBounds.Height);
                controlsBounds.Inflate(1, 1);
                using (var pen = new Pen(Color.FromArgb(183, 183, 183)))
                {
                    e.Graphics.DrawRectangle(pen, controlsBounds.Left, controlsBounds.Top, controlsBounds.Width, controlsBounds.Height);
                }
            }

            // Now paint the controls over the video
            ControlsPainter.PaintControls(e);

            return controlsBounds;
        }

        /// <summary>
        /// Returns null when there is no asset, when the shape is a web object, or when the media
        /// file is missing. Otherwise it synchronously renders the frame at frameTime, at the
        /// shape's rounded size.
        /// </summary>
        public Image GetScreenshotFromMovie(int frameTime)
        {

            if (this.Video.Asset != null)
            {
                if (Video.IsWebObject)
                {
                    return null;
                }

                var thumbnailParams = new VideoThumbnailProvider.ThumbnailParams(Video, Size.Round(Shape.Size), frameTime);

                if (File.Exists(thumbnailParams.Filename))
                    return VideoThumbnailProvider.GetThumbnail(thumbnailParams, null);
                return null;
            }
            return null;
        }

        public void UpdateBackgroundFromPlayheadTime(int playheadTime, bool force)
        {
            // Ignored until the video is initialized.
            if (!Video.IsInitialized)
                return;
            int frameTime = PlayheadTimeToFrameTime(playheadTime);
            UpdateBackgroundFromFrameTime(frameTime, force);
        }

        /// <summary>
        /// Passed to every VideoThumbnailProvider this layer creates.
        /// </summary>
        readonly Guid BackgroundCorrelationGuid = Guid.NewGuid();
        private void UpdateBackgroundFromFrameTime(int frameTime, bool force)
        {
            lock(Video.ThumbnailLocker) {
                // A frame time of -1 clears the background, which also resets lastframetime
                // through the setter.
                if (frameTime == -1)
                {
                    this.BackgroundImage = null;
                    return;
                }

                // Frames are requested only for local, non-web videos with an asset.
                if (Video != null && Video.Asset != null && !Video.IsOnline && !Video.IsWebObject)
                {
                    if (this.Shape != null)
                    {
                        if (force || frameTime != this.lastframetime || this.BackgroundImage == null)
                        {
                            // Recorded before the request, so later paints at the same frame time
                            // do not request it again. This holds even when the file is missing
                            // and no request is made, until the time changes or force is passed.
                            this.lastframetime = frameTime;

                            if (Video.IsWebObject)
                            {
                                return;
                            }

                            var thumnailProvider = new VideoThumbnailProvider(this.BackgroundCorrelationGuid);
                            // OnThumbnailReady detaches itself when called, so each provider
                            // delivers to this layer once.
                            thumnailProvider.OnThumbnailReady += OnThumbnailReady;

                            var thumbnailParams = new VideoThumbnailProvider.ThumbnailParams(this.Video, Size.Round(this.Shape.Size), frameTime);
                            if (File.Exists(thumbnailParams.Filename))
                                thumnailProvider.GetThumbnailAsync(thumbnailParams);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Frame time of the most recent request; -1 means none.
        /// </summary>
        int lastframetime = -1;
        
        void status_TaskCompleted(Guid taskId, object methodReturnState, bool completed, bool taskCancelled, Exception exception)
        {
            if (taskCancelled)
                return;
            var image = (Image)methodReturnState;
            if (image != null)
            {
                backgroundFrameTime = this.lastframetime;
                this.BackgroundImage = image;
            }
        }

        int backgroundFrameTime = -1;

        private void OnThumbnailReady(object sender, EventArgs<Image> e)
        {
            var thumbnailProvider = sender as VideoThumbnailProvider;
            if (thumbnailProvider != null)
                thumbnailProvider.OnThumbnailReady -= this.OnThumbnailReady;

            var image = e.Value;
            if (image != null)
            {
                backgroundFrameTime = this.lastframetime;
                // The setter disposes the previous image and evicts the cached frames.
                this.BackgroundImage = image;
            }
        }

        /// <summary>
        /// When true, UseBackgroundFrame is false, so the poster frame is always shown regardless
        /// of the playhead.
        /// </summary>
        public virtual bool ShowPosterFrame
        {
            get
            {
                return Shape is IVideoShape video && video.ThumbnailType == ThumbnailType.Custom && video.ThumbnailAsset != null;
            }
        }

        Image backgroundImage = null;
        public Image BackgroundImage
        {
            get
            {
                return this.backgroundImage;
            }
            set
            {
                // Assignments are ignored when the shape is not a video.
                var video = Video;
                
                if(video != null)
                {
                    lock(video.ThumbnailLocker)
                    {
                        var original = this.backgroundImage;
                        this.backgroundImage = value;
                        if (this.backgroundImage == null)
                        {
                            // Resetting to -1 makes the next update request a frame even if the
                            // time is unchanged.
                            this.lastframetime = -1;
                        }

                        // Clear the slide thumbail because the current BackgroundImage has changed
                        if (video.Slide != null && this.backgroundImage != null && original != null)
                        {
                            // The slide thumbnail is cleared only when one existing frame replaces
                            // another, not on the first assignment or on clearing.
                            video.Slide.ClearThumbnail(false);
                        }

                        // The previous image is disposed here, so no caller may keep using an
                        // image after replacing it.
                        original?.Dispose();
                        this.ClearVideoCache();  // Removes cached frame.
                        Invalidate();
                    }
                }
            }
        }

        protected override void PaintDrag(Graphics graphics, Metafile metaFile, RectangleF destRect, RectangleF srcRect, PaintLayerEventArgs e)
        {
            // Passes all arguments unchanged to PaintDragCore.
            PaintDragCore(graphics, metaFile, destRect, srcRect, e);
        }

        public VideoLayer(Layers layers, IShape shape) : base(layers, shape)
        {
            // Removes the bottom-right and top-right corner handles, leaving the other size
            // handles.
            SizeHandles &= ~Handles.CornerBR;
            SizeHandles &= ~Handles.CornerTR;
        }

        public override void CenterOnStage(RectangleF r)
        {
            // An empty stage size leaves the location unchanged.
            if (StageSize.IsEmpty)
                return;

            // Space is reserved for a play bar outside the shape. For example, an 800x600 stage
            // with a 40-pixel external bar height fits the shape into 800x560.
            var width = StageSize.Width - this.ControlsPainter.ExternalPlayBarWidth;
            var height = StageSize.Height - this.ControlsPainter.ExternalPlayBarHeight;
             var stageRectangle = new RectangleF(0, 0, width, height);

            Location = ShrinkToFit(stageRectangle, r);
        }

        public override void Center(RectangleF r, bool fill = false)
        {
            // The same play bar reservation as in CenterOnStage. With fill, the shape grows to fit
            // the reduced rectangle instead of shrinking, and Change is raised afterwards.
            r.Width -= ControlsPainter.ExternalPlayBarWidth;
            r.Height -= ControlsPainter.ExternalPlayBarHeight;

            var locationRect = this.Location;
            var rectangle = this.ShrinkToFit(r, locationRect);
            if (fill)
                rectangle = r.GrowRectangleToFit(locationRect);

            Location = rectangle;
            Change();
        }

        /// <summary>
        /// Converts the playhead time to an offset into the movie,
        /// or -1 when there is no frame to show.
        /// </summary>
        private int PlayheadTimeToFrameTime(int playheadTime)
        {
            int time = playheadTime;
            int frameTime = -1;
            // This is a direct cast, so any shape other than a video throws here; the null check
            // covers only a null shape.
            IVideoShape video = (IVideoShape)this.Shape;

            if (video != null)
            {
                int duration = video.MovieDuration;
                // Example: start 2000 with duration 5000. Playhead 4500 gives 2500. Playhead 8000
                // gives 6000, past the end, which maps to 4880 only when AlwaysShow or
                // ShowUntilEnd is set and to -1 otherwise. A playhead before the start always
                // gives -1.
                time = time - video.TimeLayerContext.StartTime;
                if (time >= 0 && time <= duration)
                {
                    // within the movie
                    frameTime = time;
                }
                else if (video.AlwaysShow || video.ShowUntilEnd)
                {
                    // past end of movie and always show so force to the end
                    if (time > duration)
                        frameTime = duration - 120;
                }
            }

            return frameTime;
        }
        private static readonly Lazy<IStillFrameProvider> StillFrameProvider = new(() => new StillFrameProvider());
    }
}
