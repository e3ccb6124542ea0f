using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using ElbeLia.Slides;
using CaptureResources = ElbeLia.Properties.CaptureResources.Resources;

namespace ElbeLia.Timeline.Model
{
    /// <summary>
    /// The zoom regions of a slide: one fixed row on the slide's timeline whose layer contexts are
    /// the slide's zoom and pan regions. Written under the element the slide names (panTime).
    /// </summary>
    [Serializable]
    public sealed class ZoomPanTime : FixedTime, IZoomPanTime
    {
        public ZoomPanTime(IStorylineZoomPanSlideBase slide)
            : base(slide as ITimeManager)
        {
        }

        public ZoomPanTime(ZoomPanTime other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public ZoomPanTime(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        private ZoomPanTime(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            TimeLayerContexts.Deserialized += TimeLayerContexts_Deserialized;
        }

        private void TimeLayerContexts_Deserialized(object sender, EventArgs e)
        {
            TimeLayerContexts.Deserialized -= TimeLayerContexts_Deserialized;
            foreach (IZoomPanTimeLayerContext context in TimeLayerContexts)
            {
                context.Slide = Slide;
            }
        }

        public override string TypeName
        {
            get => string.IsNullOrEmpty(base.TypeName) ? CaptureResources.ZoomRegion : base.TypeName;
            set => base.TypeName = value;
        }

        public override ITimeManagerController TimeManagerController => Slide as ITimeManagerController;

        public override ITimelineService Service => ProjectFile.TimelineService;

        /// <summary>The slide of the regions; setting it also sets it on each region.</summary>
        public new IStorylineZoomPanSlideBase Slide
        {
            get => base.Slide as IStorylineZoomPanSlideBase;
            set
            {
                base.Slide = value as ITimeManager;
                if (TimeLayerContexts != null)
                {
                    foreach (IZoomPanTimeLayerContext context in TimeLayerContexts)
                    {
                        context.Slide = value;
                    }
                }
            }
        }

        protected override bool CreateInitialTimeLayerContext => false;

        public override void Delete()
        {
            for (int i = TimeLayerContexts.Count - 1; i >= 0; i--)
            {
                TimeLayerContexts.Remove(TimeLayerContexts[i]);
            }

            base.Delete();
            Slide.Invalidate();
        }

        /// <summary>The region showing at the time (a region shown until the end lasts to the slide's end).</summary>
        public IZoomPanTimeLayerContext GetZoomPanAtTime(int time)
        {
            foreach (IZoomPanTimeLayerContext context in TimeLayerContexts)
            {
                int duration = context.ShowUntilEnd ? Slide.Duration - context.StartTime : context.Duration;
                if (Zaldaren.Timeline.Model.TimeLayerContext.Overlaps(time, 1, context.StartTime, duration))
                {
                    return context;
                }
            }
            return null;
        }

        public IZoomPanTimeLayerContext CreateZoomPanTimeLayerContext(RectangleF bounds)
        {
            var context = new ZoomPanTimeLayerContext(TimeLayerContexts, Slide)
            {
                Bounds = bounds
            };
            TimeLayerContexts.Add(context);
            return context;
        }

        public void DeleteZoomPan(IZoomPanTimeLayerContext context)
        {
            TimeLayerContexts.Remove(context);
            Slide.MakeDirty();
        }

        public IZoomPanTimeLayerContext[] SelectedTimeLayerContexts
        {
            get
            {
                var result = new List<IZoomPanTimeLayerContext>();
                foreach (IZoomPanTimeLayerContext context in TimeLayerContexts)
                {
                    if (context.Selected)
                    {
                        result.Add(context);
                    }
                }
                return result.ToArray();
            }
        }

        /// <summary>The row always shows the zoom region's name; writes are ignored.</summary>
        public override string Name
        {
            get => CaptureResources.ZoomRegion;
            set { }
        }

        public override bool Hidden
        {
            get => base.Hidden;
            set
            {
                base.Hidden = value;
                Slide.Invalidate();
            }
        }

        public override bool Locked
        {
            get => base.Locked;
            set
            {
                base.Locked = value;
                Slide.Invalidate();
            }
        }
    }
}
