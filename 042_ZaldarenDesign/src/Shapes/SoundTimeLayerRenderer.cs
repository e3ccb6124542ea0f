/*
 * Paints an audio clip's waveform onto its timeline layer. Each paint compares the target size and
 * display culture with the last drawn ones. When they differ or the path is dirty, SetWaveImage
 * rebuilds three owned bitmaps for the selected, hover and unselected looks, and painting just
 * draws one of them. The geometry comes from GetWavePathData, which starts a background task on
 * the sound's task server and returns whatever path the asset already holds. When the task
 * finishes, CreateWavePathCompleted stores the path on the asset, marks it dirty and invalidates
 * the layer on the UI thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Zaldaren.Design.Properties;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.IO;
using Zaldaren.Threading;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Design.Shapes
{
    public sealed class SoundTimeLayerRenderer : TimeLayerRenderer
    {
        public SoundTimeLayerRenderer(ITimeLayerContext context): base(context)
        {
            // _layer is null when the context's layer is not a SoundTimeLayer; Layer and the
            // DesiredWaveSize setter both allow for that.
            _layer = context.Layer as SoundTimeLayer;
        }

        private Bitmap selectedWaveImage;
        /// <summary>
        /// The renderer owns the bitmap assigned here: the previous one is disposed on replacement,
        /// so a caller must not keep using an image after assigning another. HoverWaveImage and
        /// UnSelectedWaveImage follow the same rule.
        /// </summary>
        public Bitmap SelectedWaveImage
        {
            [DebuggerStepThrough()]
            get
            {
                return this.selectedWaveImage;
            }

            set
            {
                if (this.selectedWaveImage is not null)
                {
                    this.selectedWaveImage.Dispose();
                    this.selectedWaveImage = null;
                }
                this.selectedWaveImage = value;
            }
        }
        private Bitmap hoverWaveImage;
        public Bitmap HoverWaveImage
        {
            [DebuggerStepThrough()]
            get
            {
                return this.hoverWaveImage;
            }

            set
            {
                if (this.hoverWaveImage is not null)
                {
                    this.hoverWaveImage.Dispose();
                    this.hoverWaveImage = null;
                }
                this.hoverWaveImage = value;
            }
        }
        private Bitmap unselectedWaveImage;
        public Bitmap UnSelectedWaveImage
        {
            [DebuggerStepThrough()]
            get
            {
                return this.unselectedWaveImage;
            }

            set
            {
                if (this.unselectedWaveImage is not null)
                {
                    this.unselectedWaveImage.Dispose();
                    this.unselectedWaveImage = null;
                }
                this.unselectedWaveImage = value;
            }
        }
        /// <summary>
        /// Forces a rebuild on the next paint, since both the dirty flag and the empty cached size
        /// make the check in PaintSoundTimeLayer true.
        /// </summary>
        public void MakeDirty()
        {
            IsPathDirty = true;
            cachedwavesize = Size.Empty;

            ISoundTimeLayerContext soundLayerContext = Context as ISoundTimeLayerContext;
            if(soundLayerContext is not null)
                soundLayerContext.Invalidate();
        }
        private Size cachedwavesize = Size.Empty;
        /// <summary>
        /// cultureName is null for media without culture-specific versions, so switching the
        /// display language only dirties culture-specific sounds.
        /// </summary>
        private bool IsWaveDirty(Size wavesize, string cultureName)
        {
           return cachedwavesize != wavesize || cachedCultureName!=cultureName;
        }
        // layerSize takes parameters from invalidation area
        public void PaintSoundTimeLayer(PaintLayerEventArgs e, Rectangle location, bool selected, bool mouseOver)
        {
            // These are hard casts: the context must be an ISoundTimeLayerContext and its Time an
            // ISound, or painting throws.
            ISoundTimeLayerContext context = (ISoundTimeLayerContext)Context;

            ISound sound = (ISound)Context.Time;
            if (sound.Asset is null || location.Width == 0 || location.Height == 0)
                return;

            string cultureName = sound.HasCultureSpecificMedia ? sound.Project.Languages.DisplayLanguage.Name : null;
            Size dimensions = location.Size;
            // For culture-specific media the wave is sized from the audio's full duration rather
            // than from the visible rectangle, e.g. a 2.5 s clip asks the layer for the extent
            // from 0 to 2500 ms. SetWaveImage repeats this calculation, so the size compared here
            // matches the one it caches.
            if (!string.IsNullOrEmpty(cultureName))
            {
                IAudioAsset audio = sound.Asset as IAudioAsset;
                if (audio is not null && (audio.AudioProperties?.Duration ?? 0) > 0)
                    dimensions = Context.Layer.CalcLocationFromTiming(0, (int)(audio.AudioProperties.Duration * 1000.0F)).Size.ToSize();
                else if (audio is null)
                    dimensions = Context.Layer.CalcLocationFromTiming(0, context.AudioAPI.DurationInMs).Size.ToSize();
            }

            if (IsWaveDirty(dimensions, cultureName) || IsPathDirty)
            {
                // location.Size becomes the size of the bitmaps; the wave dimensions are derived
                // again inside SetWaveImage.
                SetWaveImage(sound, location.Size, context, mouseOver, cultureName);
            }

            if (location == Rectangle.Empty)
                return;

            // Selected wins over hover and hover over unselected; a missing bitmap falls through
            // to the next one.
            if (selected == true && SelectedWaveImage is not null)
            {
                 e.Graphics.DrawImage(SelectedWaveImage, location);
            }
            else if (mouseOver == true && HoverWaveImage is not null)
            {
                e.Graphics.DrawImage(HoverWaveImage, location);
            }
            else if (UnSelectedWaveImage is not null)
            {
                e.Graphics.DrawImage(UnSelectedWaveImage, location);
            }
        }
        /// <summary>
        /// Leaves the hover bitmap alone; DisposeManagedResources clears it separately.
        /// </summary>
        public void ClearWaveImages()
        {
            if (this.selectedWaveImage is not null)
            {
                this.selectedWaveImage.Dispose();
                this.selectedWaveImage = null;
            }
            if (this.unselectedWaveImage is not null)
            {
                this.unselectedWaveImage.Dispose();
                this.unselectedWaveImage = null;
            }
        }
        /// <summary>
        /// Read from the sound's asset on every access, and null unless that asset is an
        /// IMutableAudioAsset holding path data.
        /// </summary>
        private PathData WavePathData
        {
            get
            {
                return (((IShape)(Context?.Time as ISound))?.Asset as IMutableAudioAsset)?.WavePathData;
            }
        }

        private SizeF _desiredwavesize = SizeF.Empty;
        /// <summary>
        /// Setting it invalidates the layer only when the width is positive and path data exists,
        /// so an empty or pathless state triggers no repaint.
        /// </summary>
        public SizeF DesiredWaveSize
        {
            get
            {
                return _desiredwavesize;
            }
            set
            {
                _desiredwavesize = value;
                if (DesiredWaveSize.Width > 0 && WavePathData is not null)
                {
                    if (Layer is not null)
                        Layer.Invalidate();
                }
            }
        }
        private bool IsPathDirty { get; set; } = false;

        public IAsyncTaskStatus WavePathAsyncStatus { get; private set; } 

        private readonly SoundTimeLayer _layer;

        public SoundTimeLayer Layer
        {
            get
            {
                return _layer;
            }
        }

        private string cachedCultureName;

        /// <summary>
        /// Returns the path data now stored on the asset, which may belong to another size or be
        /// null, and starts background work when needed. With no size requested yet and data
        /// present, it starts a task for dataSize but leaves DesiredWaveSize empty. With no size
        /// yet and data only on the passed asset, it records the size without a task. Otherwise a
        /// task starts when the size changed, or when data is missing and none is running. For
        /// example, repeated paints at 194x34 during a 194x34 task start nothing, while 294x34
        /// cancels it and restarts.
        /// </summary>
        public PathData GetWavePathData(SizeF dataSize, ISoundTimeLayerContext context, IAudioAsset audioAsset)
        {
            if (DesiredWaveSize == Size.Empty && WavePathData is not null)
            {
                StartCreateWavePathTask(context, dataSize, audioAsset);
                return WavePathData;
            }

            if (DesiredWaveSize == Size.Empty && WavePathData is null && audioAsset is not null && audioAsset.WavePathData is not null)
            {
                DesiredWaveSize = dataSize;
                return WavePathData;
            }

            // An asset flagged as missing never starts work here.
            if ((DesiredWaveSize != dataSize || WavePathData is null) && (audioAsset is null || !audioAsset.IsMissing))
            { 
                if (DesiredWaveSize == dataSize)
                {
                   if(WavePathAsyncStatus is null)
                         StartCreateWavePathTask(context, dataSize, audioAsset);
                }
                else
                {
                    StartCreateWavePathTask(context, dataSize, audioAsset);
                }
            }
          
            DesiredWaveSize = dataSize;
            return WavePathData;
        }

        private void StartCreateWavePathTask(ISoundTimeLayerContext context, SizeF dataSize, IAudioAsset audioAsset)
        {
            // Also returns when the sound, its asset or the missing flag is unavailable, since
            // null compares unequal to false.
            if (((IShape)(context?.Time as ISound))?.Asset?.IsMissing != false)
                return;

            // Any exception while cancelling or starting is swallowed, so painting continues with
            // the data already stored.
            try
            {
                // The renderer tracks one task at a time: the previous task is cancelled before
                // its status is replaced.
                WavePathAsyncStatus?.CancelTask();

                CreateWavePathWorkPackage package = new(context, dataSize, audioAsset);
                WavePathAsyncStatus = ((ISound)context.Time).SoundTaskServer.RunTaskAsync<CreateWavePathWorkPackage>(progress =>  CreateWavePathWorkPackage.GetWaveGraphicsPath(package, progress));
                WavePathAsyncStatus.TaskCompleted += this.CreateWavePathCompleted;
                WavePathAsyncStatus.Ready();
                Loggers.Timeline.LogInformation("===> Started Create Wave Path Task {TaskId} <====", WavePathAsyncStatus?.TaskId);
            }
            catch
            {
            }
        }

        private void CreateWavePathCompleted(Guid taskid, object methodreturnstate, bool completed, bool taskcancelled, Exception exception)
        {
            Loggers.Timeline.LogInformation("===> {TaskStatus}: Create Wave Path Task {TaskId} <====", taskcancelled ? "CANCELLED" : completed ? "COMPLETED" :"FAILED", taskid);

            // Cleared, when it is the current task, before checking the outcome so the next
            // GetWavePathData call can start a new task even after a failure or cancellation.
            if (WavePathAsyncStatus?.TaskId == taskid)
                WavePathAsyncStatus = null;

            // Only a finished, uncancelled run updates state; a null result or a null path changes
            // nothing.
            if (completed && !taskcancelled)
            {
                CreateWavePathWorkPackage result = (CreateWavePathWorkPackage)methodreturnstate;
                if (result?.PathData is null)
                    return;

                // Marks the images stale so the next paint rebuilds them, even when the run
                // produced no points.
                IsPathDirty = true;

                // Points are written to the asset only when there are some, so an empty run keeps
                // the previous path.
                if (result.PathData.Points is null || result.PathData.Points.Length == 0)
                {
                    DesiredWaveSize = SizeF.Empty;
                }
                else
                {
                    if (result.Asset is IMutableAudioAsset audioAsset)
                    {
                        audioAsset.WavePathData = result.PathData;
                    }

                }
                // Stores the size this run was computed for, and through the setter invalidates
                // the layer when the width is positive and path data exists.
                DesiredWaveSize = result.DataSize;
                if (result.Context is not null)
                {
                    result.Context.Invalidate();

                    // When the audio reports its wave as dirty, the sound is flagged for
                    // republishing.
                    if (result.Context.AudioAPI?.IsWaveDirty ?? false)
                    {
                        ((ISound)result.Context.Time)?.DirtyForPublish();
                    }
                }
                InvalidateTimeline(result);
            }
        }

        /// <summary>
        /// Completion can arrive off the UI thread. When the main form needs an invoke, the method
        /// re-posts itself through BeginInvoke and returns, so Invalidate runs on the UI thread.
        /// Without a main form it invalidates directly.
        /// </summary>
        private static void InvalidateTimeline(CreateWavePathWorkPackage package)
        {
            var mf = MainFormBase.Current;
            if (mf is not null && mf.InvokeRequired)
            {
                mf.BeginInvoke(new InvalidateTimelineHandler(InvalidateTimeline), package);
                return;
            }
            package.Context?.Layer?.Invalidate();
        }

        private delegate void InvalidateTimelineHandler(CreateWavePathWorkPackage package);

        private void AddLoadingText(Graphics g, RectangleF rect, bool selected)
        {
            AddText(g, rect, Zaldaren.Design.Properties.Resources.LoadingAudioDotDotDot, selected);
        }

        private void AddMissingAudio(Graphics g, RectangleF rect, bool selected)
        {
            AddText(g, rect, Zaldaren.Design.Properties.Resources.MissingAudio, selected);
        }

        /// <summary>
        /// Draws 12-pixel italic text, centred vertically and aligned left, in the selected or
        /// normal label colour; font, brush and format are disposed on return.
        /// </summary>
        private void AddText(Graphics g, RectangleF rect, string text, bool selected)
        {
            using var format = new StringFormat() { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Near };
            using var font = new DeviceIndependentFont(MetroTheme.Fontname, 12, System.Drawing.FontStyle.Italic, GraphicsUnit.Pixel, 1, null, true);
            using var tb = new SolidBrush(selected ? MetroTheme.ColorTable.TimelineLabelSelectedTextColor : MetroTheme.ColorTable.TimelineLabelTextColor);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            g.DrawString(text, font, tb, rect, format);
        }

        /// <summary>
        /// Rebuilds all three bitmaps at layerSize. The wave goes into an area derived from the
        /// layer or, for culture-specific media, from the audio duration.
        /// </summary>
        public void SetWaveImage(ISound sound, Size layerSize, ISoundTimeLayerContext context, bool mouseOver, string cultureName)
        {
            if (sound.Asset is null)
                return;

            if (layerSize.Width <= 0 || layerSize.Height <= 0)
                return;

            var asset = sound.Asset as IAudioAsset;

            var dimensions = layerSize;
            if (!string.IsNullOrEmpty(cultureName) && asset is not null)
            {
                if ((asset.AudioProperties?.Duration ?? 0) > 0)
                    dimensions = context.Layer.CalcLocationFromTiming(0, (int)(asset.AudioProperties.Duration * 1000.0F)).Size.ToSize();
            }
            else if (!string.IsNullOrEmpty(cultureName))
                dimensions = context.Layer.CalcLocationFromTiming(0, context.AudioAPI.DurationInMs).Size.ToSize();
            // Cached before the margin is removed, so it equals the dimensions PaintSoundTimeLayer
            // compares on the next paint.
            cachedwavesize = dimensions;

            // Leaves a 3-pixel margin on each side, matching the x offset of 3 in
            // DrawCachedWaveImage; e.g. a 200x40 layer gives a 194x34 wave. An 8-pixel-high layer
            // leaves 2 and drawing stops, but the cached size is already stored, so nothing is
            // retried until the size changes.
            dimensions.Width -= 6;
            dimensions.Height -= 6;

            if (dimensions.Width <= 2 || dimensions.Height <= 2)
                return;

            var wavePath = GetWavePathData(dimensions, context, asset);

            {
                // One GraphicsPath serves all three drawings and is disposed when this block ends,
                // after the bitmaps have been drawn.
                using var wavePathGraphics = wavePath is not null ? new GraphicsPath(wavePath.Points, wavePath.Types) : null;
                this.SelectedWaveImage = DrawCachedWaveImage(layerSize, wavePathGraphics, asset, dimensions,true, (g, imageRect) => DrawLayer(g, imageRect, true, false));
                this.UnSelectedWaveImage = DrawCachedWaveImage(layerSize, wavePathGraphics, asset, dimensions,false, (g, imageRect) => DrawLayer(g, imageRect, false, false));
                this.HoverWaveImage = DrawCachedWaveImage(layerSize, wavePathGraphics, asset, dimensions,false, (g, imageRect) => DrawLayer(g, imageRect, false, true));
                cachedCultureName = cultureName;
            }
            
            // The dirty flags are cleared only after real path data was drawn. While the loading
            // text shows, the completion callback sets IsPathDirty again, which triggers the
            // redraw.
            if (asset is not null && wavePath is not null)
            {
                sound.IsPathDirty = false;
                IsPathDirty = false;
            }
        }

        /// <summary>
        /// Returns a new bitmap that the caller owns. The layer background is drawn through
        /// drawImage, then either the waveform in a rect that starts at x 3 and is centred
        /// vertically, or a loading message if the working file exists, otherwise a missing-audio
        /// message.
        /// </summary>
        private Bitmap DrawCachedWaveImage(Size imageDimensions, GraphicsPath  wavePath, IAudioAsset audio, Size waveSize, bool selected, Action<Graphics, RectangleF> drawImage)
        {
            // Create new image
            var image = new Bitmap(imageDimensions.Width, imageDimensions.Height);
            using var imageGraphics = Graphics.FromImage(image);


            var imageRect = new RectangleF(0, 0, imageDimensions.Width, imageDimensions.Height);
            drawImage.Invoke(imageGraphics, imageRect);

            var waverect = new RectangleF(3, 0, waveSize.Width, waveSize.Height);
             waverect = imageRect.RelativeCenterVertically(waverect);

            if (audio is not null && wavePath is not null)
            {
                var c = selected ? MetroTheme.ColorTable.WaveSelectedColor : MetroTheme.ColorTable.WaveColor;
                PaintWavePath(imageGraphics, waverect, wavePath, c);
            }
            else
            {
                if (audio is not null && File.Exists(audio.WorkingFilename))
                {
                    AddLoadingText(imageGraphics, imageRect, selected);
                }
                else
                {
                    AddMissingAudio(imageGraphics, imageRect, selected);
                }
            }

            return image;
        }

        /// <summary>
        /// Scales the path horizontally so its bounds width fills waverect, e.g. bounds 388 wide in
        /// a 194 rect gives 0.5, and puts the path's y = 0 on the rect's vertical middle with no
        /// vertical scaling. A scale that rounds to 1.00, such as 0.996, is treated as exactly 1
        /// and no scale transform is added.
        /// </summary>
        static void PaintWavePath(Graphics g, RectangleF waverect, GraphicsPath wavepath, Color waveColor)
        {
            if (wavepath is null || waverect == RectangleF.Empty)
                return;

            // Any drawing exception is swallowed and leaves the image without a waveform.
            try
            {
                var wavebounds = wavepath.GetBounds();
                if (wavebounds.IsEmpty)
                    return;

                using var pen = new Pen(waveColor);
                var gstate = g.Save();
                try
                {
                    g.SetClip(waverect, CombineMode.Intersect);
                    float scale = waverect.Width / wavebounds.Width;
                    float translateX = waverect.Left;
                    float translateY = waverect.Top + waverect.Height / 2.0f;

                    var scaleX = Math.Round((double)scale, 2);
                    if (scaleX != 1)
                        g.ScaleTransform(scale, 1.0f);

                    if (scaleX == 1)
                        scale = 1.0f;
                    // The translation applies before the scale, so dividing by scale lands the
                    // path at waverect.Left on screen: with scale 0.5 and Left 3, (x + 6) * 0.5 =
                    // 0.5x + 3.
                    g.TranslateTransform(translateX / scale, translateY);
                    g.DrawPath(pen, wavepath);
                }
                finally
                {
                    // Restoring undoes the clip and the transforms, so the caller's Graphics
                    // leaves this method unchanged.
                    g.Restore(gstate);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Disposes all three bitmaps, the hover one through its setter, which disposes the old
        /// value when null is assigned.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            ClearWaveImages();
            HoverWaveImage = null;
        }
    }
}
