/*
 * Keeps a timeline of zoom-pan regions on a slide and turns them into player zoom actions. Each
 * region is a time layer context with bounds, a start time and a duration. The slide also holds
 * whole-slide static bounds and two transition settings. InsertZoomPan and CopyZoomPan sort the
 * contexts, record history, create a new context and push any overlapping later contexts so they
 * start where it ends, all inside one timing update. GetSlideObject walks the contexts and chains
 * each zoom from the previous bounds, optionally rendering a cropped PNG of the background. Size
 * changes refit bounds, and copy or deserialization rebinds the zoom objects to this slide through
 * InitializeAfterClone.
 */
using Zaldaren;
using Zaldaren.Drawing.Theme;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using static Zaldaren.Design.Slides;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Timeline.View.Layers;
using ElbeLia.Timeline.Model;

namespace ElbeLia.Slides
{
    /// <summary>
    /// A slide with a zoom-pan time row (zoomPan), slide-level zoom bounds (zoomPanBounds) and two
    /// transition settings, all kept through copying, XML and ISerializable persistence.
    /// </summary>
    [Serializable]
    public class exZoomPanSlideBase : exSlideBase, IStorylineZoomPanSlideBase, IVideoEncodeInfoProvider
    {
        #region Constructor

        /// <summary>
        /// Starts with an empty zoom-pan timeline and fresh slide-level bounds, both bound to this
        /// slide.
        /// </summary>
        public exZoomPanSlideBase()
        {
            InitializeZoomPan();
        }

        /// <summary>
        /// Same as the default constructor, but for a slide created inside a slide collection.
        /// </summary>
        public exZoomPanSlideBase(ISlides slides)
            : base(slides)
        {
            InitializeZoomPan();
        }

        /// <summary>
        /// Clones both zoom objects and copies the two settings, then rebinds the clones to this
        /// slide. Each cloned context's layer is added to Shapes.TimeLayers if it is not already
        /// there, so the copied zooms take part in the slide's layer list. That step is skipped
        /// when either the contexts or Shapes is null.
        /// </summary>
        public exZoomPanSlideBase(exZoomPanSlideBase other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            zoomPan = ObjectCloner.CloneMember(other.zoomPan, copyOptions);
            zoomPanBounds = ObjectCloner.CloneMember(other.zoomPanBounds, copyOptions);
            staticzoompanboundstransitionduration = other.staticzoompanboundstransitionduration;
            usenextslidezoompantransition = other.usenextslidezoompantransition;
            InitializeAfterClone();
            if (zoomPan?.TimeLayerContexts == null || Shapes == null)
            {
                return;
            }
            foreach (var item in zoomPan.TimeLayerContexts)
            {
                if (!Shapes.TimeLayers.Contains(item.Layer))
                {
                    Shapes.TimeLayers.Add(item.Layer);
                }
            }
        }

        #endregion

        #region Constructor/Serialization

        /// <summary>
        /// Unlike the other constructors, this one does not call InitializeZoomPan. The zoom fields
        /// hold only what ReadXElement assigns, if it runs, and that can be null when panTime or
        /// panRect is absent.
        /// </summary>
        public exZoomPanSlideBase(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// Also used by InitializeAfterClone's fallbacks, which create the same two objects
        /// whenever a field is null.
        /// </summary>
        private void InitializeZoomPan()
        {
            zoomPan = new ZoomPanTime(this);
            zoomPanBounds = new ZoomPanBounds(this);
        }

        #endregion

        #region ISlideBase Members

        /// <summary>
        /// Covers the whole project area from the origin and is rebuilt on every read. For example,
        /// a 1280x720 project gives (0, 0, 1280, 720).
        /// </summary>
        public RectangleF StaticZoomPanBounds => new RectangleF(0, 0, Project.Size.Width, Project.Size.Height);

        /// <summary>
        /// The duration of the zoom from the previous slide's bounds to this slide's static bounds,
        /// emitted in GetSlideObject. It is measured in the same units as the timeline times and
        /// defaults to 1000.
        /// </summary>
        private int staticzoompanboundstransitionduration = 1000;
        public int StaticZoomPanBoundsTransitionDuration
        {
            get => staticzoompanboundstransitionduration;
            // Setting an equal value does nothing. A real change records an undo step first, while
            // the old value is still in place, and then marks the slide dirty.
            set
            {
                if (staticzoompanboundstransitionduration != value)
                {
                    AddHistory(Properties.CaptureResources.Resources.TransitionDuration);
                    staticzoompanboundstransitionduration = value;
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// When true (the default), ShouldZoomToNextSlide lets the next slide start its zoom from
        /// this slide's static bounds.
        /// </summary>
        private bool usenextslidezoompantransition = true;
        public bool UseNextSlideZoomPanTransition
        {
            get => usenextslidezoompantransition;
            // Follows the same pattern as StaticZoomPanBoundsTransitionDuration: no history entry
            // for an unchanged value, and history is recorded before the field changes.
            set
            {
                if (usenextslidezoompantransition != value)
                {
                    AddHistory(Properties.CaptureResources.Resources.NextSlideTransition);
                    usenextslidezoompantransition = value;
                    MakeDirty();
                }
            }
        }

        private ZoomPanTime zoomPan;
        public IZoomPanTime ZoomPan
        {
            get { return zoomPan; }
        }

        /// <summary>
        /// Returns the first selected context. It gives null when there is no zoom-pan timeline,
        /// when nothing is selected, or when the selected context is not an
        /// IZoomPanTimeLayerContext, because the cast uses "as".
        /// </summary>
        public IZoomPanTimeLayerContext CurrentZoomPan
        {
            get
            {
                if (ZoomPan != null)
                {
                    foreach (var timeLayerContext in ZoomPan.TimeLayerContexts)
                    {
                        if (timeLayerContext.Selected)
                        {
                            return timeLayerContext as IZoomPanTimeLayerContext;
                        }
                    }
                }
                return null;
            }
        }

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Takes its name from the first interaction shape only. That is its plain-text title, or,
        /// if the title is empty, the tab name of its interaction type with the mnemonic marker
        /// removed. Slides without an interaction shape fall back to the base name.
        /// </summary>
        protected override string DefaultName
        {
            get
            {
                if (Shapes != null)
                {
                    foreach (var shape in Shapes.AsReadOnly())
                    {
                        if (shape is IInteractionBaseShape)
                        {
                            var nh = (shape as IInteractionBaseShape).TitlePlainText;
                            return (!string.IsNullOrEmpty(nh)) ? nh : InteractionTypeDataValues.TabName((shape as IInteractionBaseShape).InteractionType).StripMnemonic();
                        }
                    }
                }
                return base.DefaultName;
            }
        }
        /// <summary>
        /// Compares against the base default, not the interaction-based name above. A slide whose
        /// name equals its interaction title is therefore not counted as default.
        /// </summary>
        public override bool NameIsDefault => Name == base.DefaultName;

        /// <summary>
        /// Slide-level zoom bounds. They are resized in Resize, registered in AddResizeableObjects
        /// and persisted as panRect.
        /// </summary>
        private ZoomPanBounds zoomPanBounds;
        /// <summary>
        /// Picks timing from the current playhead. Inside an existing context, the new one spans
        /// from that context's start to the playhead, raised to MinZoomPanDuration if shorter, and
        /// FixOverlappingLayers then moves the old context to start at the playhead. For example,
        /// with an old context at 1000–4000 and the playhead at 2500, the new one is 1000–2500 and
        /// the old one is moved to start at 2500. Before a later context, the new one fills the gap
        /// up to it. Otherwise it gets a default duration.
        /// </summary>
        public void InsertZoomPan(RectangleF r)
        {
            var timingUpdate = BeginTimingUpdate("Insert Zoom Pan", true);
            try
            {
                // Sorting first makes GetTimeLayerContextAtTime, which returns the first match in
                // list order, find the earliest-starting context at the playhead.
                zoomPan.TimeLayerContexts.SortTimeLayerContexts();
                // Recorded before any context is created or moved, so a single undo step reverts
                // the insert together with the overlap fixes.
                zoomPan.AddHistory(Properties.CaptureResources.Resources.InsertZoomPan);
                int time = ProjectFile.TimelineService.CurrentTime;
                var prevZoom = GetTimeLayerContextAtTime(time);
                var nextZoom = GetNextTimeLayerContext(time);
                ITimeLayerContext newZoom;
                if (prevZoom != null)
                {
                    int startTime = prevZoom.StartTime;
                    int duration = time - prevZoom.StartTime;
                    // Since prevZoom starts at or before the playhead, duration is never negative
                    // here. Only a playhead exactly at its start (duration 0) or very near it gets
                    // raised to the minimum.
                    if (Math.Abs(duration) < ZoomPanTimeLayerContext.MinZoomPanDuration)
                    {
                        duration = ZoomPanTimeLayerContext.MinZoomPanDuration;
                    }
                    newZoom = zoomPan.CreateZoomPanTimeLayerContext(r);
                    newZoom.ShowUntilEnd = false;
                    newZoom.SetStartTime(startTime);
                    newZoom.SetDuration(duration);
                }
                else if (nextZoom != null)
                {
                    newZoom = zoomPan.CreateZoomPanTimeLayerContext(r);
                    newZoom.ShowUntilEnd = false;
                    newZoom.SetStartTime(time);
                    // For example, with the playhead at 500 and the next context starting at 2000,
                    // the new context runs 500–2000.
                    newZoom.SetDuration(nextZoom.StartTime - time);
                }
                else
                {
                    newZoom = zoomPan.CreateZoomPanTimeLayerContext(r);
                    newZoom.ShowUntilEnd = false;
                    newZoom.SetStartTime(time);
                    // Caps the duration at 3000 and at the time left in the slide, but never goes
                    // below one timeline interval. With a total of 10000 and the playhead at 8500
                    // this gives 1500; with the playhead at 10000 it gives 0, which is raised to
                    // the interval.
                    int defaultDuration = Math.Min(3000, TotalDuration - time);
                    defaultDuration = Math.Max(defaultDuration, ProjectFile.TimelineService.Interval);
                    zoomPan.TimeLayerContexts.SortTimeLayerContexts();
                    newZoom.SetDuration(defaultDuration);
                }
                // Pushes every context that now overlaps the new one so it starts after it,
                // cascading down the timeline.
                FixOverlappingLayers(newZoom);
                // Leaves the new context's layer as the only selected time layer.
                Shapes.TimeLayers.ClearSelection();
                newZoom.Layer.Select(Zaldaren.Drawing.Imaging.SelectionReason.Unknown);
            }
            finally
            {
                // A nested call gets no state and leaves the update to the outer one.
                if (timingUpdate != null)
                {
                    EndTimingUpdate(timingUpdate);
                }
            }
        }

        /// <summary>
        /// Duplicates a context's timing, zoom speed and bounds. Except for SameSlide pastes, the
        /// bounds are shifted diagonally until no existing context has identical bounds.
        /// ShowUntilEnd is kept only when no context in this slide covers the source's start time.
        /// Overlaps are then pushed later, as in InsertZoomPan.
        /// </summary>
        public void CopyZoomPan(IZoomPanTimeLayerContext context, PasteFormatting pasteFormatting = PasteFormatting.SourceFormatting)
        {
            var timingUpdate = BeginTimingUpdate("Copy Zoom Pan", true);
            try
            {
                zoomPan.TimeLayerContexts.SortTimeLayerContexts();
                zoomPan.AddHistory(Properties.CaptureResources.Resources.CopyZoomPan);
                int startTime = context.StartTime;
                int duration = context.Duration;
                var speed = context.ZoomSpeed;
                bool showUntilEnd = context.ShowUntilEnd;
                var bounds = context.Bounds;
                var prevZoom = GetTimeLayerContextAtTime(startTime);

                // An offset of 0 still pulls bounds that extend past the slide's right or bottom
                // edge back inside, keeping their size.
                var newBounds = MoveBoundsByOffset(bounds, 0);
                IZoomPanTimeLayerContext newContext;
                if (pasteFormatting != PasteFormatting.SameSlide)
                {
                    // Each pass moves 5 units right and down, for example (100,100) to (105,105).
                    // The loop stops once no context has equal bounds, or when clamping at the
                    // slide edge leaves the bounds unchanged, which would otherwise loop forever.
                    while (zoomPan.TimeLayerContexts.Any(ctx => ctx is IZoomPanTimeLayerContext && (ctx as IZoomPanTimeLayerContext).Bounds == newBounds))
                    {
                        var oldbounds = newBounds;
                        newBounds = MoveBoundsByOffset(oldbounds, 5);
                        if (newBounds == oldbounds)
                        {
                            break;
                        }
                    }
                }

                newContext = zoomPan.CreateZoomPanTimeLayerContext(newBounds);
                newContext.ZoomSpeed = speed;
                newContext.SetStartTime(startTime);
                newContext.SetDuration(duration);
                // When an existing context already covers the start time, the copy is not left
                // showing until the slide ends.
                newContext.ShowUntilEnd = prevZoom == null ? showUntilEnd : false;
                FixOverlappingLayers(newContext);
                zoomPan.TimeLayerContexts.SortTimeLayerContexts();
                Shapes.TimeLayers.ClearSelection();
                newContext.Layer.Select(Zaldaren.Drawing.Imaging.SelectionReason.Unknown);
            }
            finally
            {
                // A nested call gets no state and leaves the update to the outer one.
                if (timingUpdate != null)
                {
                    EndTimingUpdate(timingUpdate);
                }
            }
        }

        /// <summary>
        /// Adds the offset to X and Y, but caps each so the rectangle's right and bottom stay
        /// within the static slide bounds; the size is unchanged. For example, on a 1280-wide
        /// slide, bounds 640 wide at X 638 moved by 5 would reach 643 and are capped to 640. No
        /// lower limit is applied.
        /// </summary>
        private RectangleF MoveBoundsByOffset(RectangleF bounds, int offset)
        {
            var slideBounds = StaticZoomPanBounds;

            float botOffset = slideBounds.Right - bounds.Width;
            float rightOffset = slideBounds.Bottom - bounds.Height;

            float newX = bounds.X + offset < botOffset ? bounds.X + offset : botOffset;
            float newY = bounds.Y + offset < rightOffset ? bounds.Y + offset : rightOffset;
            var newbounds = bounds;
            newbounds.X = newX;
            newbounds.Y = newY;
            return newbounds;
        }

        /// <summary>
        /// Finds the earliest-starting context that overlaps the given one, moves its start to the
        /// given context's end, and then recursively fixes the moved context before searching
        /// again. For example, with a new A at 0–2000, B at 1000–3000 and C at 2500–4000, B moves
        /// to start at 2000. If B keeps its duration it then overlaps C, which moves to B's new
        /// end. The loop ends when nothing overlaps.
        /// </summary>
        private void FixOverlappingLayers(ITimeLayerContext potentiallyOverlappedLayer)
        {
            for (var overlappingLayer = GetOverlappingTimeLayerContext(potentiallyOverlappedLayer); overlappingLayer != null; overlappingLayer = GetOverlappingTimeLayerContext(potentiallyOverlappedLayer))
            {
                overlappingLayer.SetStartTime(potentiallyOverlappedLayer.EndTime);
                FixOverlappingLayers(overlappingLayer);
            }
        }

        /// <summary>
        /// Returns the context with the smallest positive gap between its start and the given time.
        /// A context starting exactly at that time is excluded, and only gaps below 32767 can be
        /// chosen. The foreach casts every item to IZoomPanTimeLayerContext.
        /// </summary>
        private IZoomPanTimeLayerContext GetNextTimeLayerContext(int time)
        {
            IZoomPanTimeLayerContext next = null;
            int min = Int16.MaxValue;
            foreach (IZoomPanTimeLayerContext item in zoomPan.TimeLayerContexts.AsReadOnly())
            {
                int temp = item.StartTime - time;
                if (temp > 0 && temp < min)
                {
                    min = temp;
                    next = item;
                }
            }
            return next;
        }

        /// <summary>
        /// Uses the half-open span [start, start + duration): a context ending exactly at the given
        /// time does not match.
        /// </summary>
        private IZoomPanTimeLayerContext GetTimeLayerContextAtTime(int time)
        {
            return (IZoomPanTimeLayerContext)zoomPan.TimeLayerContexts.Find(item => item.StartTime <= time && item.StartTime + item.Duration > time);
        }

        /// <summary>
        /// Sorting by start time makes the cascade in FixOverlappingLayers handle the earliest
        /// overlapping context first.
        /// </summary>
        private IZoomPanTimeLayerContext GetOverlappingTimeLayerContext(ITimeLayerContext layer)
        {
            return (IZoomPanTimeLayerContext)zoomPan.TimeLayerContexts.OrderBy(item => item.StartTime)
                                                                      .FirstOrDefault(item => DoTimeLayersOverlap(layer, item));
        }

        /// <summary>
        /// The strict comparisons mean contexts that only touch, where one ends exactly where the
        /// other starts, do not overlap. A context never overlaps itself.
        /// </summary>
        private bool DoTimeLayersOverlap(ITimeLayerContext first, ITimeLayerContext second)
        {
            if (first == second)
                return false;
            return first.StartTime < second.EndTime && second.StartTime < first.EndTime;
        }

        #endregion

        #region Actions

        /// <summary>
        /// Redraws the slide only when the selection change involves a zoom-pan layer.
        /// </summary>
        protected override void OnTimeLayersSelectionChanged(LayerSelectionEventArgs e)
        {
            base.OnTimeLayersSelectionChanged(e);
            if (e.Layer is ZoomPanTimeLayer)
            {
                Invalidate();
            }
        }
        /// <summary>
        /// A slide with an interaction submits through that interaction's Guid, and otherwise uses
        /// the base action.
        /// </summary>
        public override Guid GetSubmitActionGuid()
        {
            return !HasInteraction ? base.GetSubmitActionGuid() : GetInteraction().Guid;
        }

        #endregion

        #region Resize Logic

        /// <summary>
        /// True when the static bounds, rounded up, are smaller than the output size or the slide
        /// size, or when any zoom context is smaller than the slide in either dimension. For
        /// example, a 1280x720 project with 1920x1080 output gives true even with no contexts.
        /// Contexts that are not IZoomPanTimeLayerContext are skipped, and the list is copied
        /// before it is iterated.
        /// </summary>
        public bool HasZoomPan
        {
            get
            {
                int w1 = (int)Math.Ceiling(StaticZoomPanBounds.Width);
                int h1 = (int)Math.Ceiling(StaticZoomPanBounds.Height);
                if (w1 < Project.OutputSize.Width || h1 < Project.OutputSize.Height)
                {
                    return true;
                }

                if (w1 < Size.Width || h1 < Size.Height)
                {
                    return true;
                }

                if (ZoomPan != null)
                {
                    foreach (var context in new List<ITimeLayerContext>(ZoomPan.TimeLayerContexts))
                    {
                        if (context is IZoomPanTimeLayerContext)
                        {
                            int w2 = (int)Math.Ceiling((context as IZoomPanTimeLayerContext).Bounds.Width);
                            int h2 = (int)Math.Ceiling((context as IZoomPanTimeLayerContext).Bounds.Height);
                            if (w2 >= Size.Width && h2 >= Size.Height)
                            {
                                continue;
                            }
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        #endregion

        #region Zoom Pan Resizing

        /// <summary>
        /// Resizes the shapes through the base class first, then the slide-level bounds, then each
        /// context's bounds (each one is cast, so every context must be a zoom context). Finally,
        /// any interaction shape is told that the slide was resized.
        /// </summary>
        public override void Resize(Size oldSize, Size newSize)
        {
            base.Resize(oldSize, newSize);
            zoomPanBounds.Resize(oldSize, newSize);
            foreach (var context in ZoomPan.TimeLayerContexts)
            {
                ((IZoomPanTimeLayerContext)context).Resize(oldSize, newSize);
            }
            var interactionShape = GetInteraction();
            interactionShape?.NotifySlideResized();
        }

        #endregion


        #region Fixed Rows

        /// <summary>
        /// Puts the zoom-pan row above the base rows only when it has contexts; otherwise the base
        /// list is returned unchanged.
        /// </summary>
        public override IList<ITime> GetTopFixedRows()
        {
            List<ITime> list = new List<ITime>();
            if (zoomPan == null || zoomPan.TimeLayerContexts.Count == 0)
            {
                return base.GetTopFixedRows();
            }
            list.Add(zoomPan);
            if (base.GetTopFixedRows() != null)
            {
                list.AddRange(base.GetTopFixedRows());
            }
            return list;
        }

        #endregion

        #region Rendering Logic

        /// <summary>
        /// Scales both sides by slide width over zoom width, so only the width ratio is used. For
        /// example, a 1280-wide slide and a 320-wide zoom give a ratio of 4, turning a 2500x1000
        /// picture into 10000x4000.
        /// </summary>
        private SizeF GetZoomedSize(SizeF shapeSize, SizeF zoomSize)
        {
            SizeF result = shapeSize;
            var ratio = Size.Width / zoomSize.Width;
            result.Width = shapeSize.Width * ratio;
            result.Height = shapeSize.Height * ratio;
            return result;
        }


        /// <summary>
        /// Only pictures on a slide that zooms, and only when the default says vector, are checked.
        /// If any zoom context makes the picture wider or taller than 8191, or larger than 16777215
        /// in area, it is not drawn as a vector. In the example above, 10000 &gt; 8191 gives false.
        /// Everything else goes to the base rule.
        /// </summary>
        public override bool IsVectorShape(IShape shape, bool defaultIsVector)
        {
            if (defaultIsVector && HasZoomPan)
            {
                if (shape is IPictureShape)
                {
                    foreach (var context in ZoomPan.TimeLayerContexts.AsReadOnly())
                    {
                        if (context is IZoomPanTimeLayerContext)
                        {
                            SizeF zoomedSize = GetZoomedSize((shape as IPictureShape).Size, (context as IZoomPanTimeLayerContext).Bounds.Size);
                            if (zoomedSize.Width > 8191 || zoomedSize.Height > 8191)
                            {
                                return false;
                            }
                            if (zoomedSize.Width * zoomedSize.Height > 16777215f)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return base.IsVectorShape(shape, defaultIsVector);
        }

        /// <summary>
        /// Renders the publish background so that the zoom rectangle fills the bitmap. The scale is
        /// slide width over bounds width, reduced if the scaled slide would exceed 6000 in width or
        /// height. For example, a 1280x720 slide with 640x360 bounds uses scale 2 and gives a
        /// 1280x720 bitmap. With 160x90 bounds, scale 8 would give 10240, so it drops to 6000/1280
        /// = 4.6875 and gives 750x422.
        /// </summary>
        private Bitmap GetZoomedBitmap(IPlayerService service, RectangleF bounds)
        {
            // The background export takes the service's scrubbing and preview states (as the slide's
            // own background export does).
            //use 6k to avoid the common out of memory exception
            var args = new ExportBackgroundEventArgs(service, service.ContentFolder, service.ImageContext, service.Scrubbing, service.Previewing, HideBackgroundGraphics, LosslessBackground, DrawingTheme);
            float sizeRatio = this.Size.Width / bounds.Width;
            float scaledImageWidth = this.Size.Width * sizeRatio;
            var maximumImageWidth = 6000;
            if (scaledImageWidth > maximumImageWidth)
            {
                sizeRatio = maximumImageWidth / (float)this.Size.Width;
            }
            if ((this.Size.Height * sizeRatio) > maximumImageWidth)
            {
                sizeRatio = maximumImageWidth / (float)this.Size.Height;
            }
            float heightRatio = sizeRatio;
            var targetBounds = Rectangle.Round(new RectangleF(bounds.X * sizeRatio, bounds.Y * heightRatio, bounds.Width * sizeRatio, bounds.Height * heightRatio));
            Bitmap result = new Bitmap(targetBounds.Width, targetBounds.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(result))
            {
                // With the default prepend order, the translation applies first and the scale
                // second. A point p therefore maps to (p − bounds origin) × ratio, which puts the
                // bounds' top-left at the bitmap origin.
                g.ScaleTransform(sizeRatio, heightRatio);
                g.TranslateTransform(-bounds.X, -bounds.Y);
                Rectangle rect = new Rectangle(0, 0, this.Size.Width, this.Size.Height);
                DrawPublishBackground(g, args, rect, args.ImageContext, false);
            }
            return result;
        }

        /// <summary>
        /// Rounds both rectangles to whole units with Rectangle.Round before building the player
        /// action. The last argument names the static background image and may be empty.
        /// </summary>
        private bwActZoomPan GetZoomPanEvent(int duration, RectangleF initialZoomPanBounds, RectangleF endZoomPanBounds, string staticImage)
        {
            var initialZoomPanRect = Rectangle.Round(initialZoomPanBounds);
            var endZoomPanRect = Rectangle.Round(endZoomPanBounds);
            return new bwActZoomPan(initialZoomPanRect.Left, initialZoomPanRect.Top, initialZoomPanRect.Width, initialZoomPanRect.Height,
                                        endZoomPanRect.Left, endZoomPanRect.Top, endZoomPanRect.Width, endZoomPanRect.Height, duration, staticImage);
        }

        /// <summary>
        /// Only gradient, picture and solid fills qualify, and a tiled picture never does. When the
        /// slide's own fill type is None, any non-placeholder shape on the layout or the master
        /// slide also rules the background out. All other fill types give false.
        /// </summary>
        protected virtual bool BackgroundIsZoomCompatible
        {
            get
            {
                bool hasCompatibleBackground = false;
                switch (Appearance.FillType)
                {
                    case FillType.Gradient:
                    case FillType.Picture:
                    case FillType.Solid:
                    {
                        if (Appearance.FillType == FillType.Picture)
                        {
                            if (Appearance.PictureFill.Tile)
                            {
                                return false;
                            }
                        }
                        if (Appearance.PrivateData.FillType == FillType.None)
                        {
                            if (Layout.Shapes.Any(s => !(s is IPlaceholder)))
                            {
                                return false;
                            }

                            if (MasterSlide.Shapes.Any(s => !(s is IPlaceholder)))
                            {
                                return false;
                            }
                        }
                        hasCompatibleBackground = true;
                    }
                    break;
                }

                return hasCompatibleBackground;
            }
        }

        /// <summary>
        /// A static image is made only for a zoom that is smaller than the display size in some
        /// dimension and only when the background qualifies.
        /// </summary>
        private bool ShouldCreateStaticImage(RectangleF bounds, Size displaySize)
        {
            bool isZoom = false;
            if (bounds.Width < displaySize.Width || bounds.Height < displaySize.Height)
            {
                isZoom = BackgroundIsZoomCompatible;
            }
            return isZoom;
        }

        private IStorylineZoomPanSlideBase GetNextZoomPanSlide()
        {
            return GetNextSlide() as IStorylineZoomPanSlideBase;
        }

        /// <summary>
        /// Returns the previous slide in this scene. For the first slide of a scene it returns the
        /// last slide of the nearest earlier scene that has slides. It returns null at the very
        /// start, or when that slide is not an IStorylineZoomPanSlideBase.
        /// </summary>
        public IStorylineZoomPanSlideBase GetPreviousSlide()
        {
            if (Index > 0)
            {
                return Scene.Slides.AsReadOnly()[Index - 1] as IStorylineZoomPanSlideBase;
            }
            else if (Scene.Index > 0)
            {
                var scenes = Scene.Scenes.AsReadOnly();
                for (int i = Scene.Index - 1; i > -1; i--)
                {
                    var slides = scenes[i].Slides.AsReadOnly();
                    if (slides.Count > 0)
                    {
                        return slides[slides.Count - 1] as IStorylineZoomPanSlideBase;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True only when the setting is on and the next slide supports zoom-pan.
        /// </summary>
        public bool ShouldZoomToNextSlide
        {
            get
            {
                if (!UseNextSlideZoomPanTransition)
                {
                    return false;
                }
                return GetNextZoomPanSlide() != null;
            }
        }

        public override bwSlide GetSlideObject(IPlayerService service)
        {
            return GetSlideObject(service, null);
        }

        /// <summary>
        /// Adds zoom actions only when this slide or the previous one zooms. The chain starts from
        /// this slide's static bounds, or from the previous slide's static bounds if that slide
        /// zooms onward. Each emitted action runs from prevZoomBounds to a target, which then
        /// becomes the new prevZoomBounds, so the player sees one continuous path.
        /// </summary>
        public override bwSlide GetSlideObject(IPlayerService service, bwISlideContainer slideContainer)
        {
            bwSlide result = base.GetSlideObject(service, slideContainer);
            var prevSlide = GetPreviousSlide();
            bool hasPrevZoomPan = prevSlide?.HasZoomPan == true;
            bool zoomAtTime0 = false;
            var eventCount = 0;
            if (HasZoomPan || hasPrevZoomPan)
            {
                // Scrolling is turned off so it does not compete with the zoom actions.
                result.ScrollEnabled = false;
                Size swfSize = new Size(Project.OutputSize.Width, Project.OutputSize.Height);
                RectangleF prevZoomBounds = StaticZoomPanBounds;
                if (prevSlide != null && prevSlide.ShouldZoomToNextSlide)
                {
                    prevZoomBounds = prevSlide.StaticZoomPanBounds;
                }
                // True when a context is in effect at time 0; in that case no opening actions are
                // added before the loop.
                var hasZoomAtStart = zoomAtTime0 == false && zoomPan.GetZoomPanAtTime(0) != null;
                var imageConverter = new Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen.ImageConverter() { JpegQuality = service.PublishSettings.JpegQuality, SwfSize = swfSize };
                string initialZoomUrl = string.Empty;
                if (!hasZoomAtStart)
                {
                    //add a zoom from the previous slide, this way we do not flash because of a delay in the negative timeline value
                    var initialZoom = GetZoomPanEvent(0, prevZoomBounds, prevZoomBounds, initialZoomUrl);
                    // eventCount is used as the action time: the first opening action is keyed at
                    // 0 and a second one at 1.
                    result.AddAction(eventCount++, initialZoom);
                }

                var endingZoom = StaticZoomPanBounds;

                // When the start bounds differ from this slide's static bounds and nothing zooms
                // at time 0, a transition to the static bounds is added. It lasts
                // StaticZoomPanBoundsTransitionDuration.
                if (endingZoom != prevZoomBounds && zoomPan.GetZoomPanAtTime(0) == null)
                {
                    var staticZoom = GetZoomPanEvent(StaticZoomPanBoundsTransitionDuration, prevZoomBounds, endingZoom, initialZoomUrl);
                    result.AddAction(eventCount++, staticZoom);
                    prevZoomBounds = endingZoom;
                }

                foreach (IZoomPanTimeLayerContext zoom in ZoomPan.TimeLayerContexts)
                {
                    imageConverter.SwfSize = swfSize;
                    string staticUrl = string.Empty;
                    long staticSize = 0;
                    if (ShouldCreateStaticImage(zoom.Bounds, swfSize))
                    {
                        // The file name is built from the slide key and the context key, with its
                        // extension replaced by the PNG asset extension.
                        staticUrl = System.IO.Path.ChangeExtension(UniqueKey + "_" + zoom.UniqueKey + ".swf", AssetType.Png.GetDescriptionAttribute());
                        using (Bitmap staticImage = GetZoomedBitmap(service, zoom.Bounds))
                        {
                            string staticPath = System.IO.Path.Combine(service.ContentFolder, staticUrl);
                            staticPath = System.IO.Path.ChangeExtension(staticPath, AssetType.Png.GetDescriptionAttribute());
                            staticImage.Save(staticPath, System.Drawing.Imaging.ImageFormat.Png);
                            // An unreadable file size is recorded as 0. The file is registered
                            // with the service, and the URL is then prefixed with the content
                            // folder name.
                            staticSize = Zaldaren.IO.FileHelper.GetFileSizeSafe(staticPath) ?? 0;
                            service.AddFile(staticPath);
                        }
                        staticUrl = service.ContentFolderName + "/" + staticUrl;
                    }
                    // A context starting before the opening actions' keys is shifted to eventCount
                    // so it follows them.
                    var zoomTimeStart = zoom.StartTime < eventCount ? eventCount : zoom.StartTime;
                    var zoomDuration = zoom.ZoomDuration;
                    // A zoom already in effect at time 0 is applied instantly rather than animated
                    // from the previous bounds.
                    if (zoomTimeStart == 0 && hasZoomAtStart)
                    {
                        zoomDuration = 0;
                    }
                    var zoomEvent = GetZoomPanEvent(zoomDuration, prevZoomBounds, zoom.Bounds, staticUrl);
                    if (zoomEvent.ZoomBgImage != null)
                    {
                        zoomEvent.ZoomBgImage.FileSize = staticSize;
                    }
                    result.AddAction(zoomTimeStart, zoomEvent);
                    prevZoomBounds = zoom.Bounds;

                    var zoomToTime = zoom.StartTime + zoom.Duration;
                    // When nothing covers the moment just after this context ends and the slide
                    // continues past it, a zoom back to the static bounds is added that finishes
                    // at the context's end. For example, a context ending at 5000 with
                    // ZoomDuration 500 gets a return zoom starting at 4500.
                    if (ZoomPan.GetZoomPanAtTime(zoomToTime + 1) == null && zoomToTime < this.Duration)
                    {
                        zoomEvent = GetZoomPanEvent(zoom.ZoomDuration, prevZoomBounds, endingZoom, initialZoomUrl);
                        result.AddAction(zoomToTime - zoom.ZoomDuration, zoomEvent);
                        prevZoomBounds = endingZoom;
                    }
                }
            }
            return result;
        }
        #endregion

        #region ItemType

        /// <summary>
        /// Shows the display name, or the default type name spaced out when the display name is
        /// empty. A changed value records history before the base stores it.
        /// </summary>
        public override string TypeName
        {
            get
            {
                var n = DisplayName;
                if (string.IsNullOrEmpty(n))
                {
                    n = Common.SpaceText(DefaultTypeName);
                }
                return n;
            }
            set
            {
                if (base.TypeName != value)
                {
                    AddHistory(Properties.CaptureResources.Resources.ObjectType);
                    base.TypeName = value;
                }
            }
        }

        #endregion

        #region Output Size

        /// <summary>
        /// Skipped while the undo manager is undoing or redoing, so the refit runs only on direct
        /// size changes. Each context is refit to the output aspect ratio and clamped to the
        /// project, then the thumbnail is cleared.
        /// </summary>
        public void OnOutputSizeChanged()
        {
            var undoManager = UndoManager;
            if (undoManager != null && undoManager.IsUndoingOrRedoing)
            {
                return;
            }
            foreach (IZoomPanTimeLayerContext context in ZoomPan.TimeLayerContexts)
            {
                var bounds = context.Bounds;
                context.Bounds = FixZoomPanRect(bounds, true, true);
            }
            ClearThumbnail(false);
        }

        /// <summary>
        /// Does the same refit as OnOutputSizeChanged, for a change of project size.
        /// </summary>
        public void OnProjectSizeChanged()
        {
            var undoManager = UndoManager;
            if (undoManager != null && undoManager.IsUndoingOrRedoing)
            {
                return;
            }
            foreach (IZoomPanTimeLayerContext context in ZoomPan.TimeLayerContexts)
            {
                var bounds = context.Bounds;
                context.Bounds = FixZoomPanRect(bounds, true, true);
            }
            ClearThumbnail(false);
        }

        /// <summary>
        /// Adjusts the rectangle to the output aspect ratio by changing its height when it is too
        /// wide, or its width when it is too tall. For example, with 1920x1080 output, 800x300
        /// becomes 800x450 and 400x400 becomes about 711x400. Equal ratios are left unchanged.
        /// </summary>
        private RectangleF FixZoomPanRect(RectangleF oldBounds, bool adjustForSize, bool adjustForAspectRatio)
        {
            RectangleF result = oldBounds;
            if (adjustForAspectRatio)
            {
                var cropAspectRatio = oldBounds.Width / oldBounds.Height;
                var outputAspectRatio = Project.OutputSize.Width / (float)Project.OutputSize.Height;
                if (cropAspectRatio > outputAspectRatio)
                {
                    result = RectangleF.FromLTRB(oldBounds.Left, oldBounds.Top, oldBounds.Right, oldBounds.Top + (oldBounds.Right - oldBounds.Left) / outputAspectRatio);
                }
                else if (cropAspectRatio < outputAspectRatio)
                {
                    result = RectangleF.FromLTRB(oldBounds.Left, oldBounds.Top, oldBounds.Left + (oldBounds.Bottom - oldBounds.Top) * outputAspectRatio, oldBounds.Bottom);
                }
            }
            if (adjustForSize)
            {
                // The ratio is taken before clamping so that shrinking keeps the shape. Negative X
                // or Y moves to 0 without resizing. Overflow at the bottom and then at the right
                // shrinks the rectangle. For example, in a 1280x720 project, (1000,500,400,225)
                // first becomes about 391x220 and then 280x157.5.
                var resultAspectRatio = result.Width / result.Height;
                if (result.X < 0)
                {
                    result.X = 0;
                }
                if (result.Y < 0)
                {
                    result.Y = 0;
                }
                if (result.Bottom > Project.Size.Height)
                {
                    result.Height = Project.Size.Height - result.Top;
                    result.Width = result.Height * resultAspectRatio;
                }
                if (result.Right > Project.Size.Width)
                {
                    result.Width = Project.Size.Width - result.Left;
                    result.Height = result.Width / resultAspectRatio;
                }
            }
            return result;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Writes the zoom timeline and slide bounds as panTime and panRect children (a null field
        /// adds nothing), and the two settings as zoomTransDur and useNextTrans attributes.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer)
        {
            var result = base.CreateXElement(writer);

            result.Add(
                zoomPan?.CreateXElement(writer, "panTime"),
                zoomPanBounds?.CreateXElement(writer, "panRect"),
                new XAttribute("zoomTransDur", staticzoompanboundstransitionduration),
                new XAttribute("useNextTrans", usenextslidezoompantransition)
            );
            return result;
        }

        /// <summary>
        /// A missing panTime or panRect element leaves the matching field null. Both attributes
        /// must be present, because the explicit XAttribute casts to int and bool throw on a
        /// missing attribute.
        /// </summary>
        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            zoomPan = xelement.HasElement("panTime") ? new ZoomPanTime(xelement.Element("panTime"), context) : null;
            zoomPanBounds = xelement.HasElement("panRect") ? new ZoomPanBounds(xelement.Element("panRect"), context) : null;
            staticzoompanboundstransitionduration = (int)xelement.Attribute("zoomTransDur");
            usenextslidezoompantransition = (bool)xelement.Attribute("useNextTrans");
        }

        protected override XName XName => LocalName;

        /// <summary>
        /// The XML element name used for this slide type.
        /// </summary>
        public const string LocalName = "sld";

        /// <summary>
        /// Field initializers run before this body, so the current values passed as fallbacks are
        /// the defaults of 1000 and true. They apply when an entry is absent.
        /// </summary>
        protected exZoomPanSlideBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            zoomPan = (ZoomPanTime)info.TryGetValue("zoomPan", typeof(ZoomPanTime));
            zoomPanBounds = (ZoomPanBounds)info.TryGetValue("zoomPanBounds", typeof(ZoomPanBounds));
            staticzoompanboundstransitionduration = info.TryGetInt32("staticzoompanboundstransitionduration", staticzoompanboundstransitionduration);
            usenextslidezoompantransition = info.TryGetValue("usenextslidezoompantransition", typeof(bool)) as bool? ?? usenextslidezoompantransition;
        }

        /// <summary>
        /// Uses the same four entry names that the serialization constructor and SetObjectData
        /// read.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("zoomPan", zoomPan);
            info.AddValue("zoomPanBounds", zoomPanBounds);
            info.AddValue("staticzoompanboundstransitionduration", staticzoompanboundstransitionduration);
            info.AddValue("usenextslidezoompantransition", usenextslidezoompantransition);
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// The base class handles the entry first. Otherwise each of the four names is tried in
        /// turn, and the first helper that claims the entry ends the search with true. An unknown
        /// entry gives false.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }
            if (Serialization.GetValue(entry, "zoomPan") is object val0)
            {
                zoomPan = (ZoomPanTime)val0;
                return true;
            }
            if (Serialization.GetValue(entry, "zoomPanBounds") is object val1)
            {
                zoomPanBounds = (ZoomPanBounds)val1;
                return true;
            }
            if (Serialization.GetInt32(entry, c, "staticzoompanboundstransitionduration", ref staticzoompanboundstransitionduration))
            {
                return true;
            }
            if (Serialization.GetBoolean(entry, c, "usenextslidezoompantransition", ref usenextslidezoompantransition))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// InitializeAfterClone runs first so zoomPan is never null when the handler is attached.
        /// The handler adds the context layers to the slide's time layers once the contexts finish
        /// deserializing.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            InitializeAfterClone();
            zoomPan.TimeLayerContexts.Deserialized += new EventHandler(TimeLayerContexts_Deserialized);
        }

        /// <summary>
        /// Creates a missing zoom object or points an existing one back to this slide, since copied
        /// or deserialized objects may still refer to another slide or to none.
        /// </summary>
        private void InitializeAfterClone()
        {
            if (zoomPan == null)
            {
                zoomPan = new ZoomPanTime(this);
            }
            else
            {
                zoomPan.Slide = this;
            }
            if (zoomPanBounds == null)
            {
                zoomPanBounds = new ZoomPanBounds(this);
            }
            else
            {
                zoomPanBounds.Slide = this;
            }
        }

        /// <summary>
        /// Adds each context's layer to Shapes.TimeLayers, as the copy constructor does, skipping
        /// layers already present and doing nothing if either list is null.
        /// </summary>
        private void TimeLayerContexts_Deserialized(object sender, EventArgs e)
        {
            if (zoomPan?.TimeLayerContexts == null || Shapes == null)
            {
                return;
            }
            foreach (var item in zoomPan.TimeLayerContexts)
            {
                if (!Shapes.TimeLayers.Contains(item.Layer))
                {
                    Shapes.TimeLayers.Add(item.Layer);
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// zoomPan is disposed and released, while zoomPanBounds is only released.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            zoomPanBounds = null;
            if (zoomPan != null)
            {
                zoomPan.Dispose();
                zoomPan = null;
            }
        }
        #endregion

        #region IResizeableProvider Members


        /// <summary>
        /// Registers the slide-level bounds and each context's bounds so they take part in resizing
        /// along with the base objects.
        /// </summary>
        public override void AddResizeableObjects(IResizeableService service)
        {
            base.AddResizeableObjects(service);
            service.Add(zoomPanBounds);
            foreach (IZoomPanTimeLayerContext type in ZoomPan.TimeLayerContexts)
            {
                service.Add(type.ZoomPanBounds);
            }
        }

        #endregion

        #region IVideoEncodeInfoProvider Members

        /// <summary>
        /// Returns the video's own movie size when any zoom context overlaps the video's location,
        /// and otherwise the preferred size. RectangleF.IntersectsWith uses strict comparisons, so
        /// a zoom that only touches the video's edge does not count.
        /// </summary>
        Size IVideoEncodeInfoProvider.GetEncodeSize(IVideoShape video, Size preferredSize)
        {
            if (ZoomPan != null && zoomPan.TimeLayerContexts.AsReadOnly().Cast<IZoomPanTimeLayerContext>().Any(context => context.Bounds.IntersectsWith(video.Location)))
            {
                return video.MovieSize;
            }
            return preferredSize;
        }
        #endregion
    }
}
