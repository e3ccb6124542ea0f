/*
 * Holds one zoom-and-pan region of a zoom-pan slide's timeline: when it shows, the rectangle the
 * view moves to, and how fast it moves there. The rectangle lives in a ZoomPanBounds object that
 * follows whatever slide is assigned through Slide. Both binary serialization and XML save and
 * restore the speed and the rectangle. Changing Bounds or ZoomSpeed marks this context and its
 * slide dirty. ZoomDuration turns the speed into a transition length that never exceeds the time
 * the region is shown.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using static Zaldaren.Design.Slides;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Slides;
using ElbeLia.Timeline.View.Layers;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model.Collections;

namespace ElbeLia.Timeline.Model;

[Serializable]
public sealed class ZoomPanTimeLayerContext : ShapeTimeLayerContext, IZoomPanTimeLayerContext
{
    private IStorylineZoomPanSlideBase slide;

    private ZoomPanBounds zoomPanBounds;

    public IStorylineZoomPanSlideBase Slide
    {
        get => slide;
        set
        {
            slide = value;
            // Keeps the bounds object tied to the same slide as this context. zoomPanBounds must
            // already exist before this setter runs.
            zoomPanBounds.Slide = value;
        }
    }

    private ZoomPanZoomSpeed zoomSpeed = ZoomPanZoomSpeed.Medium;

    public ZoomPanTimeLayerContext(ITimeLayerContextCollection contexts, IStorylineZoomPanSlideBase slide) : base(contexts)
    {
        // Created before Slide is assigned because the Slide setter writes through zoomPanBounds;
        // reversing these two lines would hit a null field.
        zoomPanBounds = new ZoomPanBounds(slide);
        Slide = slide;
    }

    public ZoomPanTimeLayerContext(ITimeLayerContextCollection contexts, IStorylineZoomPanSlideBase slide, int startTime, int duration) : base(contexts, startTime, duration)
    {
        zoomPanBounds = new ZoomPanBounds(slide);
        Slide = slide;
    }

    public ZoomPanTimeLayerContext(ZoomPanTimeLayerContext other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        // The bounds are cloned under the same copy options instead of being shared with the
        // source context.
        zoomPanBounds = ObjectCloner.CloneMember<ZoomPanBounds>(other.zoomPanBounds, copyOptions, null);
        zoomSpeed = other.zoomSpeed;
    }

    public override string Name
    {
        // The name always comes from the position in the collection, so Index 0 reads as region 1.
        // Values passed to the setter go to the base and are not what this getter returns.
        get => string.Format(CaptureResources.Resources.ZoomRegionX, Index + 1);
        set => base.Name = value;
    }

    public static int MinZoomPanDuration => 250;

    public override bool CanDeleteFromTimeline => true;

    public override bool CanShowAlways => false;

    /// <summary>
    /// Only the final context in the collection may run until the end of the slide.
    /// </summary>
    public override bool CanShowUntilEnd => this == LastContext;

    public override bool CanAlignToPlayhead => false;

    public override Type LayerType => typeof(ZoomPanTimeLayer);

    // De-serialization
    private ZoomPanTimeLayerContext(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("zoomPanBounds", zoomPanBounds);
        info.AddValue("zoomspeed", zoomSpeed);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // Each entry is offered to the base first. Returning true means the entry was consumed,
        // and false leaves it unrecognised.
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }
        if (entry.GetValue("zoomPanBounds") is { } valueZoomPanBounds)
        {
            zoomPanBounds = (ZoomPanBounds)valueZoomPanBounds;
            return true;
        }
        if (entry.GetValue("zoomspeed") is { } value)
        {
            zoomSpeed = (ZoomPanZoomSpeed)value;
            return true;
        }
        return false;
    }
    
    public ZoomPanTimeLayerContext(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected override XName XName
        => "zoomTmCtx";

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        xelement.Add(
            EnumValue.ToXAttribute("speed", zoomSpeed),
            zoomPanBounds.CreateXElement(writer,"rect")
        );
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The speed is read from an attribute, and the rectangle is read from the child element
        // written by CreateXElement under the name "rect".
        zoomSpeed = xelement.Attribute<ZoomPanZoomSpeed>("speed");
        zoomPanBounds = new ZoomPanBounds(xelement.Element("rect"), context);
    }

    public void Resize(Size oldSize, Size newSize)
    {
        zoomPanBounds.Resize(oldSize, newSize);
    }

    public IZoomPanBounds ZoomPanBounds => zoomPanBounds;

    public RectangleF Bounds
    {
        get => zoomPanBounds.Bounds;
        set
        {
            // Assigning an equal rectangle does nothing, so neither this context nor the slide is
            // marked dirty.
            if (zoomPanBounds.Bounds != value)
            {
                zoomPanBounds.Bounds = value;
                MakeDirty();
                Slide.MakeDirty();
            }
        }
    }

    public int ZoomDuration
    {
        get
        {
            // Instantaneous and any unlisted speed both yield 0.
            var duration = zoomSpeed switch
            {
                ZoomPanZoomSpeed.VerySlow => 1500,
                ZoomPanZoomSpeed.Slow => 1000,
                ZoomPanZoomSpeed.Medium => 750,
                ZoomPanZoomSpeed.Fast => 500,
                ZoomPanZoomSpeed.VeryFast => 250,
                ZoomPanZoomSpeed.Instantaneous => 0,
                _ => 0,
            };
            // The cap is the shown duration, or the time left on the slide when ShowUntilEnd is
            // set. For example, Fast gives 500; with a Duration of 300 the result is 300. With
            // ShowUntilEnd, StartTime 4000 and a slide Duration of 4200, the cap and the result
            // are 200.
            var maximumDuration = Duration;
            if (ShowUntilEnd)
            {
                maximumDuration = Slide.Duration - StartTime;
            }
            if (duration > maximumDuration)
            {
                duration = maximumDuration;
            }
            return duration;
        }
    }

    public ZoomPanZoomSpeed ZoomSpeed
    {
        get => zoomSpeed;
        set
        {
            if (zoomSpeed != value)
            {
                // History is added only when the speed actually differs, and it is added before
                // the new value is stored.
                AddHistory(CaptureResources.Resources.ZoomSpeed);
                zoomSpeed = value;
                MakeDirty();
                Slide.MakeDirty();
            }
        }
    }
}
