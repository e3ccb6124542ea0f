/*
 * Represents one zoom-and-pan region on a slide's timeline. It wraps a serializable model holding
 * the region's bounds and zoom speed, and keeps a reference to the owning slide. The bounds are
 * exposed through a ZoomPanBounds wrapper built lazily from the slide and the model, and kept in
 * step when either changes. The zoom speed maps to a transition length clamped to the region's
 * effective span. Edits to bounds or speed mark both the context and the slide dirty, and speed
 * edits are also registered for undo and repaint the slide. Legacy serialization entries are
 * mapped onto the model.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Timeline;
using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using ElbeLia.Player.Models.Interactions;
using ElbeLia.Slides;
using ElbeLia.Timeline.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Model.Collections;
using CaptureResources = ElbeLia.Properties.CaptureResources.Resources;

namespace ElbeLia.DataModel.Timeline
{
    [Serializable]
    public sealed class ZoomPanTimeLayerContext : TimeLayerContext<ZoomPanTimeLayerContextModel>, IZoomPanTimeLayerContext
    {
        #region Constructors

        public ZoomPanTimeLayerContext(ZoomPanTimeLayerContextModel model, ITimeLayerContextCollection contexts)
            : base(model, contexts)
        {
        }

        public ZoomPanTimeLayerContext(ZoomPanTimeLayerContextModel model, ITimeLayerContextCollection contexts, IStorylineZoomPanSlideBase slide)
            : base(model, contexts)
        {
            // Assigned through the property so a bounds wrapper, if one exists, gets the slide
            // too.
            this.Slide = slide;
        }

        public ZoomPanTimeLayerContext(ZoomPanTimeLayerContextModel model, ITimeLayerContextCollection contexts, IStorylineZoomPanSlideBase slide, int startTime, int duration)
            : base(model, contexts, startTime, duration)
        {
            // Same as above, but the base also receives an explicit start time and duration.
            this.Slide = slide;
        }

        #endregion

        #region ISerializable

        private ZoomPanTimeLayerContext(global::System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        #endregion

        public override void OnModelChanged()
        {
            base.OnModelChanged();
            // Forwards only if the wrapper has been created. A wrapper built later reads the
            // current model when first created.
            zoomPanBounds?.OnModelChanged();
        }

        public IStorylineZoomPanSlideBase Slide
        {
            get { return this.slide; }
            set
            {
                // Passes the new slide to the bounds wrapper if one exists. Otherwise the lazy
                // getter uses this value when it builds the wrapper.
                this.slide = value;
                if (zoomPanBounds != null)
                    zoomPanBounds.Slide = value;
            }
        }

        public override string Name
        {
            // Index is zero-based, so the first region is shown with the number 1.
            get { return string.Format(CaptureResources.ZoomRegionX, Index + 1); }
            set { base.Name = value; }
        }

        public static int MinZoomPanDuration => 250;

        private void InvalidateSlide()
        {
            Slide?.Invalidate();
        }

        public override bool CanDeleteFromTimeline => true;

        public override bool CanShowAlways => false;

        /// <summary>
        /// Only the last context in the collection may run to the end of the slide.
        /// </summary>
        public override bool CanShowUntilEnd => this == LastContext;

        public override bool CanAlignToPlayhead => false;

        public override Type LayerType => typeof(ElbeLia.Timeline.View.Layers.ZoomPanTimeLayer);

        /// <summary>
        /// Handles one legacy entry per call. The base gets the first chance, then the bounds key
        /// and the speed key are tried. Returning false means the entry was not recognised here.
        /// </summary>
        protected override bool LegacySetObjectData(global::System.Runtime.Serialization.SerializationEntry entry, global::System.Runtime.Serialization.IFormatterConverter c, global::System.Runtime.Serialization.StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context)) return true;

            object zoomPanBoundsEntry;
            if ((zoomPanBoundsEntry = Serialization.GetValue(entry, SerializationConstants.ZoomPanBounds)) != null)
            {
                // The stored bounds object is turned into an XElement and used to build a new
                // bounds model.
                Model.Bounds = new ZoomPanBoundsModel(((IXElementCreator)zoomPanBoundsEntry).CreateXElement(Document.EmptyWriter.Empty, "abc"));
                return true;
            }

            // Reads the legacy speed entry into Model.Speed and reports success.
            if (Serialization.GetEnumValue(entry, SerializationConstants.ZoomSpeed, Model.Speed))
                return true;

            return false;
        }

        public void Resize(Size oldSize, Size newSize)
        {
            // Goes through the ZoomPanBounds property, so the wrapper is created here if it did
            // not exist.
            this.ZoomPanBounds.Resize(oldSize, newSize);
        }

        /// <summary>
        /// Built on first read from the current slide and the model's bounds, then cached in
        /// zoomPanBounds.
        /// </summary>
        public IZoomPanBounds ZoomPanBounds => zoomPanBounds ?? (zoomPanBounds = new ZoomPanBounds(Slide, Model.Bounds));

        public RectangleF Bounds
        {
            get { return this.ZoomPanBounds.Bounds; }
            set
            {
                // An equal value returns without marking anything dirty.
                if (this.ZoomPanBounds.Bounds != value)
                {
                    this.ZoomPanBounds.Bounds = value;
                    MakeDirty();
                    Slide.MakeDirty();
                }
            }
        }

        public int ZoomDuration
        {
            get
            {
                int result;
                // Speed maps to a fixed length: Slow 1500, Medium 1000, Fast1 750, Fast2 500,
                // Fast3 250. Instant and any other value map to 0.
                switch (Model.Speed.Value)
                {
                    case ZoomPanZoomSpeed.Slow:
                        result = 1500;
                        break;
                    case ZoomPanZoomSpeed.Medium:
                        result = 1000;
                        break;
                    case ZoomPanZoomSpeed.Fast1:
                        result = 750;
                        break;
                    case ZoomPanZoomSpeed.Fast2:
                        result = 500;
                        break;
                    case ZoomPanZoomSpeed.Fast3:
                        result = 250;
                        break;
                    case ZoomPanZoomSpeed.Instant:
                        result = 0;
                        break;
                    default:
                        result = 0;
                        break;
                }

                int duration = this.Duration;
                // Uses the same effective span rule as the timeline lookup. Start 4200 on a
                // 5000-long slide gives 800.
                if (ShowUntilEnd)
                    duration = Slide.Duration - this.StartTime;

                // The zoom cannot outlast the region. Slow (1500) on an 800-long region yields
                // 800.
                if (result > duration)
                    result = duration;
                return result;
            }
        }

        public ZoomPanZoomSpeed ZoomSpeed
        {
            get { return Model.Speed; }
            set
            {
                if (Model.Speed != value)
                {
                    // Undo is registered before the model changes, while the old speed is still in
                    // place.
                    this.RegisterUndo(CaptureResources.ZoomSpeed, "ZoomSpeed");
                    Model.Speed = value;
                    // Repaint and the dirty flags follow only a real change of speed.
                    InvalidateSlide();
                    MakeDirty();
                    Slide.MakeDirty();
                }
            }
        }

        #region SerializationConstants

        /// <summary>
        /// Entry names looked up in LegacySetObjectData.
        /// </summary>
        static class SerializationConstants
        {
            public const string ZoomPanBounds = "zoomPanBounds";
            public const string ZoomSpeed = "zoomspeed";
        }

        #endregion

        #region internal

        /// <summary>
        /// Backing field for Slide. The setter also copies it to the bounds wrapper.
        /// </summary>
        private ElbeLia.Slides.IStorylineZoomPanSlideBase slide;
        /// <summary>
        /// Cache for the lazily created bounds wrapper. It stays null until ZoomPanBounds is first
        /// read.
        /// </summary>
        private ZoomPanBounds zoomPanBounds;

        #endregion
    }
}
