/*
 * Wraps a slide whose view can zoom and pan, keeping a project-sized static view rectangle plus
 * timed zoom-pan layers, and turns them into player timeline events at publish time. Lazily built
 * wrappers over the model's zoom-pan data are cached in two fields and dropped whenever the model
 * is replaced, so getters rebuild them from the current model. InsertZoomPan places a new layer at
 * the timeline's current time, then pushes later layers so none overlap. GetSlideObject walks the
 * previous slide, the static bounds and each layer in turn, carrying the last target rectangle
 * forward as the start of the next zoom event. Size changes refit layer rectangles to the output
 * aspect ratio and the project bounds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Text.Forms;
using Zaldaren.Presentation.Drawing;
using ElbeLia.Timeline.View;
using ElbeLia.Timeline.View.Layers;
using Zaldaren.Undo;
using Zaldaren.Design.Triggers;
using System.Drawing;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Slides;
using Zaldaren.DataModel.Storyline.Timeline;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.DataModel.Slides;
using Zaldaren.Design.Shapes;
using Zaldaren.Extensions;
using Zaldaren.Windows.Forms;
using Zaldaren.Globalization;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Player;
using ElbeLia.Slides;
using ElbeLia.Timeline.Model;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Drawing;
using ElbeLia.DataModel.Timeline;
using ElbeLia.Properties;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Collections.Generic;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.SwfGen;
using IEnumerable = System.Collections.IEnumerable;
using ImageConverter = Zaldaren.SwfGen.ImageConverter;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel;
using Zaldaren.Runtime.Serialization;


namespace ElbeLia.DataModel.Slides
{
    [Serializable]
    public abstract class exZoomPanSlideBase<TModel> : 
        exSlideBase<TModel>, 
        IStorylineZoomPanSlideBase,
        IVideoEncodeInfoProvider
        where TModel : StorylineZoomPanSlideBaseModel, new()
    {
        /// <summary>
        /// Lazy wrapper over Model.ZoomPanTime, created by the ZoomPan getter; helper methods below
        /// read this field directly, so ZoomPan must have been read first.
        /// </summary>
        private ZoomPanTime zoomPan;
        /// <summary>
        /// Lazy wrapper over Model.ZoomPanBounds, created by the ZoomPanBounds getter and cleared
        /// whenever the model data is replaced.
        /// </summary>
        private ZoomPanBounds zoomPanBounds;

        protected exZoomPanSlideBase(TModel model) : base(model)
        {
        }

        protected exZoomPanSlideBase(ISlides slides, TModel model) : base(slides, model)
        {
        }

        /// <summary>
        /// Forwards the change only to wrappers already created; uncreated ones are built later
        /// from the new model anyway.
        /// </summary>
        public override void OnModelChanged()
        {
            base.OnModelChanged();
            zoomPanBounds?.OnModelChanged();
            zoomPan?.OnModelChanged();
        }
        
        #region ZoomPanBounds

        /// <summary>
        /// Setting a non-null value serializes it into a new XML element on the model; setting null
        /// leaves the model as is, and either way the cache is cleared so the next get wraps the
        /// model's current data.
        /// </summary>
        private IZoomPanBounds ZoomPanBounds
        {
            get { return zoomPanBounds ?? (zoomPanBounds = new ZoomPanBounds(this, Model.ZoomPanBounds)); }
            set
            {
                if (value != null)
                {
                    StorylineZoomPanSlideBaseModel slideModel = (StorylineZoomPanSlideBaseModel)Model;
                    StorylineZoomPanBoundsModel zoomPanModel = new StorylineZoomPanBoundsModel();
                    zoomPanModel.InnerElement = value.CreateXElement(Document.EmptyWriter.Empty, "ZoomPanBounds");
                    slideModel.ZoomPanBounds = zoomPanModel;
                }
                zoomPanBounds = null;
            }
        }

        /// <summary>
        /// Always the whole project area at the origin, for example 0,0,720,540 for a 720x540
        /// project.
        /// </summary>
        public RectangleF StaticZoomPanBounds
        {
            get
            {
                return new RectangleF(0, 0, Project.Size.Width, (float)Project.Size.Height);
            }
        }

        /// <summary>
        /// Undo is registered before the model changes, and only when the value actually differs,
        /// so repeated sets of the same value add no undo steps or dirty marks.
        /// </summary>
        public int StaticZoomPanBoundsTransitionDuration
        {
            get { return Model.StaticZoomPanBoundsTransitionDuration; }
            set
            {
                if (Model.StaticZoomPanBoundsTransitionDuration != value)
                {
                    this.RegisterUndo(CaptureResources.Resources.TransitionDuration, "StaticZoomPanBoundsTransitionDuration");
                    Model.StaticZoomPanBoundsTransitionDuration = value;
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Same undo-then-set-then-dirty order as the transition duration; ShouldZoomToNextSlide
        /// reads this flag.
        /// </summary>
        public bool UseNextSlideZoomPanTransition
        {
            get { return Model.UseNextSlideZoomPanTransition; }
            set
            {
                if (Model.UseNextSlideZoomPanTransition != value)
                {
                    this.RegisterUndo(CaptureResources.Resources.NextSlideTransition, "UseNextSlideZoomPanTransition");
                    Model.UseNextSlideZoomPanTransition = value;
                    MakeDirty();
                }
            }
        }

        #endregion

        #region ZoomPan

        /// <summary>
        /// Created on first read; later reads return the same instance until the model changes or
        /// the slide is disposed.
        /// </summary>
        public IZoomPanTime ZoomPan
        {
            get { return zoomPan ?? (zoomPan = new ZoomPanTime(this, Model.ZoomPanTime)); }
        }

        /// <summary>
        /// Returns the first selected time layer; if that layer is not a zoom-pan layer the cast
        /// yields null even when a later zoom-pan layer is selected.
        /// </summary>
        public IZoomPanTimeLayerContext CurrentZoomPan
        {
            get
            {
                if (ZoomPan != null)
                {
                    foreach (ITimeLayerContext layer in ZoomPan.TimeLayerContexts)
                    {
                        if (layer.Selected)
                            return layer as IZoomPanTimeLayerContext;
                    }
                }
                return null;
            }
        }

        #endregion

        #region Misc

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Uses only the first interaction shape found: its plain title text if non-empty,
        /// otherwise its interaction type's tab name with the mnemonic marker stripped; later
        /// shapes are never examined.
        /// </summary>
        protected override string DefaultName
        {
            get
            {
                if (Shapes != null)
                {
                    foreach (IShape shape in Shapes.AsReadOnly())
                    {
                        IInteractionBaseShape baseShape = shape as IInteractionBaseShape;
                        if (baseShape != null)
                        {
                            string plainText = baseShape.TitlePlainText;
                            string typeName = baseShape.InteractionType.TabName().StripMnemonic();

                            if (!string.IsNullOrEmpty(plainText))
                                return plainText;
                            return typeName;
                        }
                    }
                }
                return base.DefaultName;
            }
        }
        
        /// <summary>
        /// Splits, fills or appends a zoom-pan layer at the timeline's current time, then selects
        /// it; all changes share one undo group and one timing update.
        /// </summary>
        public void InsertZoomPan(RectangleF r)
        {
            // The finally block ends the timing update even if layer creation throws.
            var ur = BeginTimingUpdate("Insert Zoom Pan", true);
            try
            {
                // Reading ZoomPan here also creates the zoomPan field that the lookups and
                // creation calls below use directly.
                ZoomPan.TimeLayerContexts.SortTimeLayerContexts();

                using (UndoManager.BeginUndoGrouping(CaptureResources.Resources.InsertZoomPan))
                {

                    int time = ProjectFile.TimelineService.CurrentTime;
                    // Finds the layer whose half-open span start <= time < start + duration
                    // contains the current time.
                    IZoomPanTimeLayerContext previous = GetTimeLayerContextAtTime(time);
                    IZoomPanTimeLayerContext next = GetNextTimeLayerContext(time);

                    ITimeLayerContext layer = null;

                    if (previous != null)
                    {
                        // If (previous) layer is presenting at the current time, split that layer into two
                        
                        int start = previous.StartTime;
                        // The new layer takes over the front of the containing layer, from its
                        // start up to the current time, at least MinZoomPanDuration long; for a
                        // layer 1000 to 5000 and time 3000 the new layer is 1000 with duration
                        // 2000.
                        int max = time - previous.StartTime;
                        if(Math.Abs(max) < ZoomPanTimeLayerContext.MinZoomPanDuration)
                            max = ZoomPanTimeLayerContext.MinZoomPanDuration;

                        // FixOverlappingLayers later moves the split layer to start at the new
                        // layer's end, 3000 in the example above.
                        layer = zoomPan.CreateZoomPanTimeLayerContext(r);
                        layer.ShowUntilEnd = false;
                        layer.SetStartTime(start, true);
                        layer.SetDuration(max, true);
                    }
                    else if (next != null)
                    {

                        // If we are not inside a layer, insert layer before next layer

                        layer = zoomPan.CreateZoomPanTimeLayerContext(r);
                        layer.ShowUntilEnd = false;
                        layer.SetStartTime(time, true);
                        // Fills exactly the gap up to the next layer, so it ends where the next
                        // begins and does not overlap it.
                        layer.SetDuration(next.StartTime - time, true);
                    }
                    else
                    {
                        layer = zoomPan.CreateZoomPanTimeLayerContext(r);
                        layer.ShowUntilEnd = false;
                        layer.SetStartTime(time, true);
                        // At most 3000 ms and no longer than the slide's remaining time; with
                        // TotalDuration 5000 and time 4000 the duration is 1000.
                        int duration = Math.Min(3000, TotalDuration - time);

                        int interval = ProjectFile.TimelineService.Interval;
                        // Keeps the duration at least one timeline interval, so a layer inserted
                        // at the very end (remaining time 0) still has length.
                        duration = Math.Max(duration, interval);

                        zoomPan.TimeLayerContexts.SortTimeLayerContexts();
                        layer.SetDuration(duration, true);
                    }

                    // Must run after the duration is set, since overlap is judged from the layer's
                    // start and end times.
                    FixOverlappingLayers(layer);

                    // Clears the previous selection so only the new layer ends up selected.
                    Shapes.TimeLayers.ClearSelection(ShapeSelectionReason.Added);
                    layer.Layer.Select(ShapeSelectionReason.Added);
                }
            }
            finally
            {
                if (ur != null) EndTimingUpdate(ur, true, true);
            }
        }

        /// <summary>
        /// Moves each layer that overlaps the given one to start at its end, then repeats for the
        /// moved layer, so a chain of layers is pushed forward one after another.
        /// </summary>
        private void FixOverlappingLayers(ITimeLayerContext potentiallyOverlappedLayer)
        {
            IZoomPanTimeLayerContext overlappingLayer = GetOverlappingTimeLayerContext(potentiallyOverlappedLayer);
            while (overlappingLayer != null)
            {
                overlappingLayer.SetStartTime(potentiallyOverlappedLayer.EndTime, true);
                FixOverlappingLayers(overlappingLayer);

                // Searches again because one pass moves only the earliest overlapping layer, and
                // others may still overlap.
                overlappingLayer = GetOverlappingTimeLayerContext(potentiallyOverlappedLayer);
            };
        }

        /// <summary>
        /// Picks the layer with the smallest positive start offset after the given time; a layer
        /// starting exactly at the time, or short.MaxValue (32767) or more after it, is never
        /// chosen.
        /// </summary>
        private IZoomPanTimeLayerContext GetNextTimeLayerContext(int time)
        {
            IZoomPanTimeLayerContext next = null;
            int startOffset = short.MaxValue;

            foreach (IZoomPanTimeLayerContext layer in zoomPan.TimeLayerContexts.AsReadOnly())
            {
                int offset = layer.StartTime - time;
                if (offset > 0 && offset < startOffset)
                {
                    startOffset = offset;
                    next = layer;
                }
            }

            return next;
        }

        /// <summary>
        /// The span is half-open, so a layer 1000 to 3000 covers time 1000 but not 3000.
        /// </summary>
        private IZoomPanTimeLayerContext GetTimeLayerContextAtTime(int time)
        {
            return zoomPan.TimeLayerContexts.Find(item => item.StartTime <= time && (item.StartTime + item.Duration) > time) as IZoomPanTimeLayerContext;
        }

        /// <summary>
        /// Sorting by start makes the earliest overlapping layer come first, which gives
        /// FixOverlappingLayers its front-to-back order.
        /// </summary>
        private IZoomPanTimeLayerContext GetOverlappingTimeLayerContext(ITimeLayerContext layer)
        {
            return zoomPan.TimeLayerContexts.OrderBy(item => item.StartTime).FirstOrDefault(item => DoTimeLayersOverlap(layer, item)) as IZoomPanTimeLayerContext;
        }

        /// <summary>
        /// A layer never overlaps itself; intervals that only touch, such as 0 to 1000 and 1000 to
        /// 2000, do not overlap.
        /// </summary>
        private bool DoTimeLayersOverlap(ITimeLayerContext first, ITimeLayerContext second)
        {
            if (first == second) return false;
            return (first.StartTime < second.EndTime) && (second.StartTime < first.EndTime);
        }

        #endregion

        /// <summary>
        /// Redraws the slide when a zoom-pan layer's selection changes so the selected rectangle is
        /// shown.
        /// </summary>
        protected override void OnTimeLayersSelectionChanged(LayerSelectionEventArgs e)
        {
            base.OnTimeLayersSelectionChanged(e);

            if (e.Layer is ZoomPanTimeLayer)
                Invalidate();
        }

        /// <summary>
        /// Slides with an interaction submit through that interaction's Guid; others fall back to
        /// the base result.
        /// </summary>
        public override Guid GetSubmitActionGuid()
        {
            if(HasInteraction)
                return GetInteraction().Guid;
            return base.GetSubmitActionGuid();
        }

        /// <summary>
        /// True if the project area is smaller than the output size or the slide size, or any
        /// zoom-pan layer is narrower or shorter than the slide; for example a 720x540 project
        /// published at 1024x768 counts as zooming even with no layers.
        /// </summary>
        public bool HasZoomPan
        {
            get
            {
                int w = (int)Math.Ceiling(StaticZoomPanBounds.Width);
                int h = (int)Math.Ceiling(StaticZoomPanBounds.Height);

                if (w < Project.OutputSize.Width ||
                    h < Project.OutputSize.Height)
                    return true;

                if (w < Size.Width || h < Size.Height)
                    return true;

                if (ZoomPan != null)
                {
                    // Iterates over a copy of the layer list rather than the live collection.
                    List<ITimeLayerContext> layers = new List<ITimeLayerContext>(ZoomPan.TimeLayerContexts);
                    foreach (ITimeLayerContext layer in layers)
                    {
                        IZoomPanTimeLayerContext zoomPanLayer = layer as IZoomPanTimeLayerContext;
                        if(zoomPanLayer != null)
                        {
                            int zw = (int)Math.Ceiling(zoomPanLayer.Bounds.Width);
                            int zh = (int)Math.Ceiling(zoomPanLayer.Bounds.Height);
                            // A layer only counts when it is smaller than the slide in at least
                            // one dimension; full-size layers are skipped.
                            if (zw >= Size.Width && zh >= Size.Height)
                                continue;
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Scales the static bounds and every layer's bounds with the slide, then lets the
        /// interaction adjust itself.
        /// </summary>
        public override void Resize(Size oldSize, Size newSize)
        {
            base.Resize(oldSize, newSize);

            ZoomPanBounds.Resize(oldSize, newSize);

            foreach (IZoomPanTimeLayerContext layer in ZoomPan.TimeLayerContexts)
                layer.Resize(oldSize, newSize);

            var action = GetInteraction();
            action?.NotifySlideResized();
        }

        /// <summary>
        /// Puts the zoom-pan row above the base rows; it is left out when the lazy zoomPan field
        /// has not been created yet or holds no layers.
        /// </summary>
        public override IList<ITime> GetTopFixedRows()
        {
            List<ITime> rows = new List<ITime>();
            //slidebase may return null
            if (zoomPan == null || zoomPan.TimeLayerContexts.Count == 0) return base.GetTopFixedRows();
            rows.Add(zoomPan);
            //add the rest
            if (base.GetTopFixedRows() != null)
                rows.AddRange(base.GetTopFixedRows());
            return rows;
        }

        /// <summary>
        /// Scales both sides by the width ratio of slide to zoom rectangle; for a 720-wide slide
        /// and a 360-wide zoom, a 5000x4000 picture becomes 10000x8000.
        /// </summary>
        private SizeF GetZoomedSize(SizeF shapeSize, SizeF zoomSize)
        {
            SizeF s = shapeSize;

            var ratio = Size.Width/zoomSize.Width;
            s.Width = shapeSize.Width*ratio;
            s.Height = shapeSize.Height*ratio;
            return s;
        }

        /// <summary>
        /// On zooming slides, a picture that would become too large when zoomed into any layer is
        /// reported as not vector; otherwise the base decides.
        /// </summary>
        public override bool IsVectorShape(IShape shape, bool defaultIsVector)
        {
            if (defaultIsVector && HasZoomPan)
            {
                IPictureShape pictureShape = shape as IPictureShape;
                if (pictureShape != null)
                {
                    foreach (ITimeLayerContext timeLayer in ZoomPan.TimeLayerContexts.AsReadOnly())
                    {
                        IZoomPanTimeLayerContext layer = timeLayer as IZoomPanTimeLayerContext;
                        if (layer == null)
                            continue;

                        SizeF size = GetZoomedSize(pictureShape.Size, layer.Bounds.Size);
                        // Side limit of 8191; the 10000x8000 example above is over it, so the
                        // picture is not treated as vector.
                        if (size.Width > 8191 || size.Height > 8191)
                            return false;

                        // 0x00FFFFFF is 16,777,215 pixels, a total-area limit checked even when
                        // both sides pass.
                        if (size.Width * size.Height > 0x00FFFFFF)
                            return false;
                    }
                }
            }
            return base.IsVectorShape(shape, defaultIsVector);
        }

        /// <summary>
        /// Renders the slide background for the given rectangle at a scale that fills the slide
        /// width, capped so the full slide stays within 6000 pixels on each side; the caller owns
        /// and disposes the returned bitmap.
        /// </summary>
        private Bitmap GetZoomedBitmap(IPlayerService service, RectangleF bounds)
        {

            bool isSwf = (service.PublishType & PublishTypes.Swf) > 0;
            bool isHtml = (service.PublishType & PublishTypes.Html) > 0;
            var e = new ExportBackgroundEventArgs(service, service.ContentFolder, service.ImageContext, isSwf, isHtml, HideBackgroundGraphics, LosslessBackground, DrawingTheme);

            Bitmap bmp = null;

            //determine upper scale needed for full background size
            float fillScale = Size.Width / bounds.Width;
            // For a 720x540 slide and bounds 90 wide the scale is 8 (5760 pixels, kept); for
            // bounds 60 wide it is 12 (8640), which is reduced to 6000/720, about 8.33.
            float XPixels = Size.Width * fillScale;
            
            const float MaxSizeInPixels = 6000f;
            if (XPixels > MaxSizeInPixels)
                fillScale = MaxSizeInPixels / Size.Width;

            // The height cap is applied after the width cap, so the smaller of the two scales
            // wins.
            if (Size.Height * fillScale > MaxSizeInPixels)
                fillScale = MaxSizeInPixels / Size.Height;

            float YfillScale = fillScale;
                  
            // Only the requested rectangle is allocated, scaled; at scale 8.33 a 60x45 rectangle
            // becomes about 500x375 pixels.
            Rectangle bmpSize = Rectangle.Round(new RectangleF(bounds.X * fillScale, bounds.Y * YfillScale, bounds.Width * fillScale, bounds.Height * YfillScale));
            bmp = new Bitmap(bmpSize.Width, bmpSize.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                //scale hi-res graphics up
                g.ScaleTransform(fillScale, YfillScale);

                //scroll left and up
                g.TranslateTransform(-bounds.X, -bounds.Y);

                //draw background images and timeline images
                var rectf = new Rectangle(0, 0, Size.Width, Size.Height);
                DrawPublishBackground(g, e, rectf, e.ImageContext, false);
            }
            return bmp;

        }

        /// <summary>
        /// Rounds both rectangles to whole pixels before building the player action; staticImage
        /// may be an empty string when no image was made.
        /// </summary>
        private bwActZoomPan GetZoomPanEvent(int duration, RectangleF initialZoomPanBounds, RectangleF endZoomPanBounds, string staticImage)
        {
            Rectangle initial = Rectangle.Round(initialZoomPanBounds);
            Rectangle final = Rectangle.Round(endZoomPanBounds);
            var e = new bwActZoomPan(initial.Left, initial.Top, initial.Width, initial.Height, final.Left, final.Top, final.Width, final.Height, duration, staticImage);

            return e;
        }

        /// <summary>
        /// If the background is a solid color fill, gradient fill, or the default theme background (which is also solid color),
        /// then we can create a small, high resolution background image to display instead of the background images themselves.
        /// </summary>
        /// <returns>True if the small background image can be created, false if we need to pass background image to the player</returns>
        protected virtual bool BackgroundIsZoomCompatible
        {
            // Fill types other than solid, gradient or picture fall through the switch and give
            // false.
            get
            {
                var zoomCompatible = false;
                switch (Appearance.FillType)
                {
                    case FillType.Solid:
                    case FillType.Gradient:
                    case FillType.PictureOrTexture:
                        //check for picture texture fill and picture tiled fill, or image fill
                        if (Appearance.FillType == FillType.PictureOrTexture && Appearance.PictureFill.Tile)
                            return false;

                        //check the theme shape
                        if (Appearance.PrivateData.FillType == FillType.Theme)
                        {
                            //the theme is participating, so check if the layout slide or parent master have any background shapes
                            foreach (IShape s in Layout.Shapes)
                            {
                                // Any non-placeholder shape on the layout or master would be drawn
                                // in the background, so it rules out the small image.
                                if (!(s is IPlaceholder))
                                    return false;
                            }

                            foreach (IShape s in MasterSlide.Shapes)
                            {
                                if (!(s is IPlaceholder))
                                    return false;
                            }
                        }
                        zoomCompatible = true;
                        break;
                }
                return zoomCompatible;
            }
        }

        /// <summary>
        /// An image is made only when the view is smaller than the display in width or height,
        /// meaning it is zoomed in, and the background allows it.
        /// </summary>
        private bool ShouldCreateStaticImage(RectangleF bounds, Size displaySize)
        {
            var shouldCreateImage = false;
            //determine if we should create a slide-size image for the static zoom pan bounds
            if (bounds.Width < displaySize.Width || bounds.Height < displaySize.Height)
                shouldCreateImage = BackgroundIsZoomCompatible;

            return shouldCreateImage;
        }

        //get the next published slide in order (the slide might be contained in another scene)
        private IStorylineZoomPanSlideBase GetNextZoomPanSlide()
        {
            return GetNextSlide() as IStorylineZoomPanSlideBase;
        }

        /// <summary>
        /// Returns the slide before this one in its scene, otherwise the last slide of the nearest
        /// earlier scene that has slides, or null at the start; a slide not of the zoom-pan type
        /// also gives null.
        /// </summary>
        public IStorylineZoomPanSlideBase GetPreviousSlide()
        {
            if (Index > 0)
            {
                return Scene.Slides[Index - 1] as IStorylineZoomPanSlideBase;
            }
            //find the previous scene, then grab the last slide in that scene
            //start two scenes back if the current scene isn't participating (this scene has no participating slides)
            if (Scene.Index > 0)
            {
                // Skips back over empty scenes until one with slides is found.
                for (int i = Scene.Index - 1; i > -1; i--)
                {
                    int count = Scene.Scenes[i].Slides.Count;
                    if (count > 0)
                    {
                        return Scene.Scenes[i].Slides[count - 1] as IStorylineZoomPanSlideBase;
                    }
                }
            }
            //this is the first slide in the course
            return null;
        }

        /// <summary>
        /// Requires both the flag and a next slide of the zoom-pan type.
        /// </summary>
        public bool ShouldZoomToNextSlide
        {
            get
            {
                if (!UseNextSlideZoomPanTransition)
                    return false;
                return GetNextZoomPanSlide() != null;
            }
        }

        public override bwSlide GetSlideObject(IPlayerService service)
        {
            return GetSlideObject(service, null);
        }
        /// <summary>
        /// Builds timeline events when this slide or the previous one zooms: an initial view at the
        /// incoming bounds, an optional move to the static bounds, then one zoom per layer and a
        /// return to the static bounds after the last layer of a run.
        /// </summary>
        public override bwSlide GetSlideObject(IPlayerService service, bwISlideContainer slideContainer)
        {
            var s = base.GetSlideObject(service, slideContainer);

            var prevSlide = GetPreviousSlide();
            var prevSlideHasZoom = prevSlide != null && prevSlide.HasZoomPan;

            bool first = false;
            int i = 0;

            if (HasZoomPan || prevSlideHasZoom)
            {
                // Scrolling is turned off on any slide that takes part in zooming.
                s.ScrollEnabled = false;

                Size size = new Size(Project.OutputSize.Width, Project.OutputSize.Height);

                //if the previous slide is zooming to us, use that static zoom bounds.
                RectangleF previousStaticZoomPanBounds = StaticZoomPanBounds;
                if (prevSlide != null && prevSlide.ShouldZoomToNextSlide)
                {
                    prevSlide.ZoomPan.GetZoomPanAtTime(prevSlide.Duration - 1);
                    previousStaticZoomPanBounds = prevSlide.StaticZoomPanBounds;
                }

                //add initial zoom pan
                var firstZoomPan = (first == false && ZoomPan.GetZoomPanAtTime(0) != null);

                //create background images that wont look blocky at zoomed in levels
                var converter = new ImageConverter
                {
                    JpegQuality = service.PublishSettings.JpegQuality,
                    SwfSize = size
                };
                var fileName = Guid.ToString("D") + "_InitialZoom.swf";
                string bgImagePath = string.Empty;

                Zaldaren.Bridgewater.Player.Actions.Object.bwActZoomPan yz;
                RectangleF staticBounds;

                // With no layer at time 0, event 0 shows the incoming bounds with zero duration,
                // optionally with a pre-rendered background SWF written to the content folder and
                // registered with the service.
                if (!firstZoomPan)
                {
                    if (ShouldCreateStaticImage(previousStaticZoomPanBounds, size) && service.Swf)
                    {
                        bgImagePath = service.ContentFolderName + "/" + fileName;
                        using (var bg = GetZoomedBitmap(service, previousStaticZoomPanBounds))
                        {
                            var path = Path.Combine(service.ContentFolder, fileName);
                            using (var stream = File.Create(path))
                            {
                                converter.CreateSwf(null, bg, stream, true);
                            }
                            service.AddFile(path);
                        }
                    }

                    yz = GetZoomPanEvent(0, previousStaticZoomPanBounds, previousStaticZoomPanBounds, bgImagePath);
                    // Event times here are the counter i, so these opening events sit at 0 and 1.
                    s.AddTimelineEvent(i++).AddAction(yz);
                }

                //move from the incoming bounds to this slide's static bounds
                staticBounds = StaticZoomPanBounds;
                // Moves from the incoming view to this slide's static view over the configured
                // duration, only when they differ and no layer is active at time 0.
                if (staticBounds != previousStaticZoomPanBounds && ZoomPan.GetZoomPanAtTime(0) == null)
                {
                    if (service.Swf)
                    {
                        converter = new ImageConverter
                        {
                            JpegQuality = service.PublishSettings.JpegQuality,
                            SwfSize = size
                        };
                        fileName = Guid.ToString("D") + "_InitialStaticZoom.swf";
                        bgImagePath = string.Empty;
                        // bgImagePath is reset first, so it is empty unless this image is made;
                        // the end-of-layer events below reuse whatever value it holds.
                        if (ShouldCreateStaticImage(staticBounds, size))
                        {
                            bgImagePath = service.ContentFolderName + "/" + fileName;
                            using (var bg = GetZoomedBitmap(service, staticBounds))
                            {
                                var path = Path.Combine(service.ContentFolder, fileName);
                                using (var stream = File.Create(path))
                                {
                                    converter.CreateSwf(null, bg, stream, true);
                                }
                                service.AddFile(path);
                            }
                        }
                    }

                    yz = GetZoomPanEvent(StaticZoomPanBoundsTransitionDuration, previousStaticZoomPanBounds, staticBounds, bgImagePath);
                    s.AddTimelineEvent(i++).AddAction(yz);
                    // The static bounds become the start rectangle of the next zoom event.
                    previousStaticZoomPanBounds = staticBounds;
                }

                //add timeline zoom pans
                foreach (IZoomPanTimeLayerContext lc in ZoomPan.TimeLayerContexts)
                {
                    //Create lower resolution images that will scale for high zoom levels
                    converter.SwfSize = size;
                    string bgName = string.Empty;
                    long bgSize = 0;

                    // For each layer a background is made only when the layer is zoomed in and the
                    // background allows it; the PNG is always saved then, the SWF only for SWF
                    // output.
                    if (ShouldCreateStaticImage(lc.Bounds, size))
                    {
                        bgName = UniqueKey + "_" + lc.UniqueKey + ".swf";

                        using (var bg = GetZoomedBitmap(service, lc.Bounds))
                        {
                            var path = Path.Combine(service.ContentFolder, bgName);
                            if (service.Swf)
                            {
                                using (var stream = System.IO.File.Create(path))
                                {
                                    converter.CreateSwf(null, bg, stream, true);
                                }
                                service.AddFile(path);
                            }
                            path = Path.ChangeExtension(path, AssetType.PngImage.DescriptionOfEnum());
                            bg.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                            // The PNG's size on disk is attached to the event below, with 0 if it
                            // cannot be read.
                            bgSize = FileHelper.GetFileSizeSafe(path) ?? 0;
                            service.AddFile(path);
                        }

                        //Make sure the path is permanently set here
                        bgName = service.ContentFolderName + "/" + bgName;
                    }
                    // The event time is the layer's start, but not less than i, the number of
                    // opening events already added; a layer at 0 after two opening events is
                    // placed at 2.
                    var time = lc.StartTime < i ? i : lc.StartTime;
                    var duration = lc.ZoomDuration;
                    // A layer already active at time 0 snaps into place with no zoom animation.
                    if (time == 0 && firstZoomPan)
                        duration = 0;

                    yz = GetZoomPanEvent(duration, previousStaticZoomPanBounds, lc.Bounds, bgName);
                    if (yz.ZoomBgImage != null)
                        yz.ZoomBgImage.FileSize = bgSize;
                    s.AddTimelineEvent(time).AddAction(yz);
                    // Each layer's rectangle becomes the start of the next event, so consecutive
                    // layers zoom from one to the next.
                    previousStaticZoomPanBounds = lc.Bounds;

                    //add zoom at end
                    var zoomOutTime = lc.StartTime + lc.Duration;
                    // When no layer is active just after this one ends and the slide continues,
                    // zoom back to the static bounds, timed to finish at the layer's end; a layer
                    // 1000 to 4000 with zoom duration 500 adds the event at 3500.
                    if (ZoomPan.GetZoomPanAtTime(zoomOutTime + 1) == null && zoomOutTime < Duration)
                    {
                        //Last zoompan, go from present to the static zoom pan bounds
                        yz = GetZoomPanEvent(lc.ZoomDuration, previousStaticZoomPanBounds, staticBounds, bgImagePath);
                        s.AddTimelineEvent(zoomOutTime - lc.ZoomDuration).AddAction(yz);
                        previousStaticZoomPanBounds = staticBounds;
                    }
                }
            }

            return s;
        }

        #region Name

        /// <summary>
        /// The getter reads base.DisplayName, falling back to the spaced default type name; the
        /// setter records history only when the value changes.
        /// </summary>
        public override string TypeName
        {
            get
            {
                string s = base.DisplayName;
                if (string.IsNullOrEmpty(s))
                {
                    s = DefaultTypeName.SpaceText();
                }
                return s;
            }
            set
            {
                if (base.TypeName != value)
                {
                    AddHistory(CaptureResources.Resources.ObjectType);
                    base.TypeName = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Refits every layer to the new output aspect and project bounds and clears the thumbnail;
        /// skipped while undoing or redoing, and run when there is no undo manager.
        /// </summary>
        public void OnOutputSizeChanged()
        {
            if (UndoManager == null || UndoManager.IsUndoingOrRedoing == false)
            {
                foreach (IZoomPanTimeLayerContext layer in ZoomPan.TimeLayerContexts)
                {
                    RectangleF oldBounds = layer.Bounds;
                    layer.Bounds = FixZoomPanRect(oldBounds, true, true);
                }
                ClearThumbnail(false);
            }
        }

        /// <summary>
        /// Same refit as for output size changes, for a change in project size.
        /// </summary>
        public void OnProjectSizeChanged()
        {
            if (UndoManager == null || UndoManager.IsUndoingOrRedoing == false)
            {
                foreach (IZoomPanTimeLayerContext layer in ZoomPan.TimeLayerContexts)
                {
                    RectangleF oldBounds = layer.Bounds;
                    layer.Bounds = FixZoomPanRect(oldBounds, true, true);
                }

                ClearThumbnail(false);
            }
        }

        /// <summary>
        /// First matches the rectangle to the output aspect by keeping its top-left and changing
        /// height or width, then moves it inside the project and shrinks it, keeping that aspect,
        /// if it still overflows.
        /// </summary>
        private RectangleF FixZoomPanRect(RectangleF oldBounds, bool adjustForSize, bool adjustForAspectRatio)
        {
            RectangleF adjustedBounds = oldBounds;
            if (adjustForAspectRatio)
            {
                // A zero-height rectangle gives an infinite or undefined ratio here.
                float oldAspect = oldBounds.Width / oldBounds.Height;
                float newAspect = (float)Project.OutputSize.Width / (float)Project.OutputSize.Height;

                //only adjust if the aspects are different
                if (oldAspect > newAspect)
                {
                    //zoom panel is too wide, so reduce height
                    adjustedBounds = RectangleF.FromLTRB(oldBounds.Left, oldBounds.Top, oldBounds.Right, (oldBounds.Top + (oldBounds.Right - oldBounds.Left) / newAspect));
                }
                else if (oldAspect < newAspect)
                {
                    // Too narrow: width grows to height times the new aspect; 400x300 (1.33) with
                    // a 16:9 output (1.78) becomes about 533x300.
                    adjustedBounds = RectangleF.FromLTRB(oldBounds.Left, oldBounds.Top, (oldBounds.Left + (oldBounds.Bottom - oldBounds.Top) * newAspect), oldBounds.Bottom);
                }
            }

            if (adjustForSize)
            {
                // The aspect is taken after the aspect fix, so shrinking below keeps the output
                // proportion.
                float adjustAspect = adjustedBounds.Width / adjustedBounds.Height;
                //check bounds
                if (adjustedBounds.X < 0)
                    adjustedBounds.X = 0;
                if (adjustedBounds.Y < 0)
                    adjustedBounds.Y = 0;

                // Shrinks height to fit, then width to match; in a 720x540 project a 533x300
                // rectangle at top 400 gets height 140 and width about 249.
                if (adjustedBounds.Bottom > Project.Size.Height)
                {
                    adjustedBounds.Height = Project.Size.Height - adjustedBounds.Top;
                    adjustedBounds.Width = adjustedBounds.Height * adjustAspect;
                }

                // The right edge is checked after the height fix, so a rectangle can be shrunk
                // twice.
                if (adjustedBounds.Right > Project.Size.Width)
                {
                    adjustedBounds.Width = Project.Size.Width - adjustedBounds.Left;
                    adjustedBounds.Height = adjustedBounds.Width / adjustAspect;
                }
            }

            return adjustedBounds;
        }

        #region Serialization

        /// <summary>
        /// Fields are filled through LegacySetObjectData, which the base constructor is expected to
        /// call for each entry.
        /// </summary>
        protected exZoomPanSlideBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Handles one legacy entry at a time: returns true when the base or one of the zoom-pan
        /// entries took it, false so others can try.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
                return true;

            object value;
            // Legacy bounds objects are converted into the XML model form and the cache is cleared
            // so the getter wraps the new model.
            if ((value = Serialization.GetValue(entry, "zoomPanBounds")) != null)
            {
                StorylineZoomPanSlideBaseModel slideModel = (StorylineZoomPanSlideBaseModel)Model;
                StorylineZoomPanBoundsModel zoomPanModel = new StorylineZoomPanBoundsModel();
                zoomPanModel.InnerElement = ((IZoomPanBounds)value).CreateXElement(Document.EmptyWriter.Empty, "ZoomPanBounds");
                slideModel.ZoomPanBounds = zoomPanModel;
                zoomPanBounds = null;
                return true;
            }

            // Legacy zoom-pan timing is converted into the model the same way, and its cache is
            // cleared too.
            if ((value = Serialization.GetValue(entry, "zoomPan")) != null)
            {
                Model.ZoomPanTime = new ZoomPanTimeModel()
                {
                    InnerElement =
                        ((IZoomPanTime) value).CreateXElement(Document.EmptyWriter.Empty, "ZoomPan")
                };
                zoomPan = null;
                return true;
            }

            if (Serialization.GetSimpleValue(entry, c, "staticzoompanboundstransitionduration", Model.StaticZoomPanBoundsTransitionDuration))
                return true;

            if (Serialization.GetSimpleValue(entry, c, "usenextslidezoompantransition", Model.UseNextSlideZoomPanTransition))
                return true;

            return false;
        }

        /// <summary>
        /// Subscribes so that, once the layer list has been deserialized, its layers are attached
        /// to the slide's time layers.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            ZoomPan.TimeLayerContexts.Deserialized += TimeLayerContexts_Deserialized;
        }

        /// <summary>
        /// Adds each zoom-pan layer missing from the slide's time layers; layers already present
        /// are not added twice.
        /// </summary>
        private void TimeLayerContexts_Deserialized(object sender, EventArgs e)
        {
            if(ZoomPan.TimeLayerContexts != null)
            {
                if(Shapes != null)
                {
                    foreach(var layer in zoomPan.TimeLayerContexts)
                    {
                        if (!Shapes.TimeLayers.Contains(layer.Layer))
                            Shapes.TimeLayers.Add(layer.Layer);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// zoomPan is disposed before it is cleared; the bounds wrapper is only cleared.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            zoomPanBounds = null;
            zoomPan?.Dispose();
            zoomPan = null;
        }

        /// <summary>
        /// Registers the static bounds and each layer's bounds so a resize service scales them
        /// along with the slide.
        /// </summary>
        public override void AddResizeableObjects(IResizeableService service)
        {
            base.AddResizeableObjects(service);
            service.Add(ZoomPanBounds);
            foreach (IZoomPanTimeLayerContext layer in ZoomPan.TimeLayerContexts)
                service.Add(layer.ZoomPanBounds);
        }

        /// <summary>
        /// A video overlapped by any zoom-pan layer is encoded at its full movie size so zooming in
        /// keeps detail; otherwise the preferred size is used.
        /// </summary>
        Size IVideoEncodeInfoProvider.GetEncodeSize(IVideoShape video, Size preferredSize)
        {
            if (ZoomPan != null)
            {
                foreach (IZoomPanTimeLayerContext layer in ZoomPan.TimeLayerContexts.AsReadOnly())
                {
                    if (layer.Bounds.IntersectsWith(video.Location))
                    {
                        return video.MovieSize;
                    }
                }
            }
            return preferredSize;
        }
    }
}
