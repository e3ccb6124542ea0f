/*
 * Timeline entry that owns a slide's zoom-and-pan regions. It keeps a collection of region
 * contexts, creates and removes them, looks one up by playhead time, and reports which are
 * selected. The slide is stored on the base as an ITimeManager and pushed down to every context,
 * both when Slide is assigned and once after deserialization. Visibility, locking, removal and
 * deletion ask the slide to invalidate or mark itself dirty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Storyline.Timeline;
using Zaldaren.Design;
using Zaldaren.Resources;
using ElbeLia.Slides;
using ElbeLia.Timeline.Model;
using Zaldaren.Timeline;
using Zaldaren.Timeline.DataModel.Model;
using Zaldaren.Timeline.Interfaces;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using CaptureResources = ElbeLia.Properties.CaptureResources.Resources;

namespace ElbeLia.DataModel.Timeline
{
    [Serializable]
    public sealed class ZoomPanTime : FixedTime<ZoomPanTimeModel>, IZoomPanTime
    {
        protected override StockImages TimeLayerIconType => StockImages.ZoomPan;

        /// <summary>
        /// The slide reaches the base as an ITimeManager and is then stored through the Slide
        /// setter, which also hands it to any existing contexts.
        /// </summary>
        public ZoomPanTime(IStorylineZoomPanSlideBase slide, ZoomPanTimeModel model)
            : base(slide as ITimeManager, model)
        {
            Slide = slide;
        }

        /// <summary>
        /// Leaves the slide unset until the Slide property is assigned.
        /// </summary>
        public ZoomPanTime(ZoomPanTimeModel model)
            : base(model)
        {
        }

        /// <summary>
        /// The slide is not copied to the contexts here. A handler does it when the contexts
        /// collection raises Deserialized.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            // Needed to set the Slide property when deserializing
            TimeLayerContexts.Deserialized += TimeLayerContexts_Deserialized;
        }

        /// <summary>
        /// Unsubscribes before looping, so the copy runs at most once even if the collection raises
        /// the event again.
        /// </summary>
        private void TimeLayerContexts_Deserialized(object sender, EventArgs e)
        {
            // Only set the first time.
            TimeLayerContexts.Deserialized -= TimeLayerContexts_Deserialized;
            foreach (IZoomPanTimeLayerContext context in TimeLayerContexts)
            {
                context.Slide = Slide;
            }
        }

        public override string TypeName
        {
            get
            {
                // A null or empty stored type name falls back to the zoom region resource string.
                if (string.IsNullOrEmpty(base.TypeName))
                    return CaptureResources.ZoomRegion;
                return base.TypeName;
            }
            set { base.TypeName = value; }
        }

        /// <summary>
        /// Null when the slide does not implement ITimeManagerController.
        /// </summary>
        public sealed override ITimeManagerController TimeManagerController => Slide as ITimeManagerController;

        public override Zaldaren.Timeline.Model.ITimelineService Service => ProjectFile.TimelineService;

        #region ISerializable

        private ZoomPanTime(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region ZoomPanTime

        /// <summary>
        /// Hides the base Slide behind the zoom-pan slide type. Reading returns null if the stored
        /// ITimeManager is not an IStorylineZoomPanSlideBase.
        /// </summary>
        public new IStorylineZoomPanSlideBase Slide
        {
            get { return (base.Slide as IStorylineZoomPanSlideBase); }
            set
            {
                base.Slide = value as ITimeManager;
                // Propagation is skipped while the contexts collection does not exist yet.
                if (TimeLayerContexts != null)
                {
                    foreach (IZoomPanTimeLayerContext context in TimeLayerContexts)
                    {
                        context.Slide = value;
                    }
                }
            }
        }

        public int SelectedTimeLayerContextCount
        {
            get
            {
                int result = 0;
                foreach (ITimeLayerContext context in TimeLayerContexts)
                {
                    if (context.Selected)
                        result++;
                }
                return result;
            }
        }

        /// <summary>
        /// Tells the base not to create an initial context. Regions are added through
        /// CreateZoomPanTimeLayerContext.
        /// </summary>
        protected override bool CreateInitialTimeLayerContext => false;

        public override void Delete()
        {
            // Removes from the end so the remaining indices stay valid while the collection
            // shrinks. With 3 contexts it removes indices 2, 1 and 0.
            for (int i = TimeLayerContexts.Count - 1; i >= 0; i--)
                TimeLayerContexts.Remove(TimeLayerContexts[i]);

            base.Delete();
            // Repaints the slide so the removed regions disappear.
            Slide.Invalidate();
        }

        /// <summary>
        /// Returns the first context, in collection order, whose span overlaps a one-unit span at
        /// the given time. Returns null if none does.
        /// </summary>
        public IZoomPanTimeLayerContext GetZoomPanAtTime(int time)
        {
            foreach (IZoomPanTimeLayerContext context in TimeLayerContexts)
            {
                int duration = context.Duration;
                // A show-until-end region lasts to the slide's end. Start 2000 on a 5000-long
                // slide gives an effective duration of 3000.
                if (context.ShowUntilEnd)
                    duration = Slide.Duration - context.StartTime;
                if (TimeLayerContext.Overlaps(time, 1, context.StartTime, duration))
                    return context;
            }
            return null;
        }

        public IZoomPanTimeLayerContext CreateZoomPanTimeLayerContext(RectangleF bounds)
        {
            // Each region gets a fresh model, the shared collection and the current slide. Bounds
            // is set before Add, so the context enters the collection with its rectangle already
            // in place.
            ZoomPanTimeLayerContext context = new ZoomPanTimeLayerContext(new ZoomPanTimeLayerContextModel(), TimeLayerContexts, Slide)
            {
                Bounds = bounds
            };
            TimeLayerContexts.Add(context);
            return context;
        }

        public void DeleteZoomPan(IZoomPanTimeLayerContext context)
        {
            TimeLayerContexts.Remove(context);
            // Marks the slide dirty so the removal is saved.
            Slide.MakeDirty();
        }

        public void UpdateZoomPan(IZoomPanTimeLayerContext context, Rectangle bounds)
        {
            // The integer Rectangle converts to RectangleF. The context's setter marks things
            // dirty only when the value differs.
            context.Bounds = bounds;
        }

        public IZoomPanTimeLayerContext[] SelectedTimeLayerContexts
        {
            get
            {
                // A new array is built on each read, so callers get a snapshot that later
                // selection changes do not alter.
                List<IZoomPanTimeLayerContext> result = new List<IZoomPanTimeLayerContext>();
                foreach (IZoomPanTimeLayerContext context in TimeLayerContexts)
                {
                    if (context.Selected)
                        result.Add(context);
                }
                return result.ToArray();
            }
        }

        public override string Name
        {
            get { return CaptureResources.ZoomRegion; }
            // The assigned value is discarded, so the name always reads as the zoom region
            // resource string.
            set { }
        }

        public override bool Hidden
        {
            get { return base.Hidden; }
            set
            {
                base.Hidden = value;
                // Repaints so the slide reflects the new hidden state.
                Slide.Invalidate();
            }
        }

        public override bool Locked
        {
            get { return base.Locked; }
            set
            {
                base.Locked = value;
                // Repaints so the slide reflects the new locked state.
                Slide.Invalidate();
            }
        }

        #endregion
    }
}
