/*
 * Persists the slider in two formats: SerializationInfo values named after the fields, and XML
 * attributes plus nested track and ticks elements. After a binary load, the variable reference and
 * painter are refreshed. OnDeserialization and the copy constructor share InitializeAfterClone,
 * which makes sure the track appearance exists, has a callback and is registered as a child
 * appearance.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design;
using Zaldaren.Enums;

namespace ElbeLia.Shapes.Controls;

public partial class SliderShape // IXSerializable
{
    private SliderShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("style", style);
        info.AddValue("startValue", startValue);
        info.AddValue("endValue", endValue);
        info.AddValue("tickFrequency", tickFrequency);
        info.AddValue("tickStyle", tickStyle);
        info.AddValue("updateAction", updateAction);
        info.AddValue("trackAppearance", trackAppearance);
        info.AddValue("variableGuid", variableGuid);
        info.AddValue("defaultVariableGuid", defaultVariableGuid);
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        // Layout: style, varG, defVarG and action on the slider element; start, end and an
        // optional bg appearance on track; step and style on ticks.
        xelement.Add(EnumValue.ToXAttribute("style", style),
            new XAttribute("varG", variableGuid),
            new XAttribute("defVarG", defaultVariableGuid),
            EnumValue.ToXAttribute("action", updateAction),
            new XElement("track"
                , new XAttribute("start", startValue)
                , new XAttribute("end", endValue)
                , (trackAppearance as IXElementCreator)?.CreateXElement(writer, "bg")
            ),
            new XElement("ticks",
                new XAttribute("step", tickFrequency),
                EnumValue.ToXAttribute("style", tickStyle)
            ));

        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        style = xelement.Attribute<SliderStyle>("style");

        // varG is required, since casting a missing attribute to Guid throws, while defVarG falls
        // back to Guid.Empty.
        variableGuid = (Guid) xelement.Attribute("varG");
        defaultVariableGuid = xelement.Attribute("defVarG", Guid.Empty);

        updateAction = xelement.Attribute<DraggableControlUpdateAction>("action");

        var trackElement = xelement.Element("track");
        startValue = (float) trackElement.Attribute("start");
        endValue = (float) trackElement.Attribute("end");
        // Without a bg element the track is null here and is created on first TrackAppearance
        // access.
        trackAppearance = trackElement.HasElement("bg") ? AppearanceCreator.Create(trackElement.Element("bg"), context) : null;

        var ticksElement = xelement.Element("ticks");
        tickFrequency = (float) ticksElement.Attribute("step");
        tickStyle = ticksElement.Attribute<TickStyle>("style");
    }

    public override void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.SetObjectData(info, context);

        // Each read passes the current field value as the fallback, so a missing entry keeps the
        // value already set.
        style = info.TryGetValue(nameof(style), style);
        startValue = info.GetSingle(nameof(startValue), startValue);
        endValue = info.GetSingle(nameof(endValue), endValue);
        tickFrequency = info.GetSingle(nameof(tickFrequency), tickFrequency);
        tickStyle = info.GetValue(nameof(tickStyle), tickStyle);
        updateAction = info.GetValue(nameof(updateAction), updateAction);
        trackAppearance = info.TryGetValue(nameof(trackAppearance), trackAppearance);
        variableGuid = info.GetGuid(nameof(variableGuid), variableGuid);
        defaultVariableGuid = info.TryGetGuid(nameof(defaultVariableGuid), defaultVariableGuid);

        // Runs after both Guids are read, so a cached variable whose Guid no longer matches is
        // looked up again.
        UpdateVariableReference();

        // The style may have changed, so the cached painter is dropped.
        ResetSliderPainter();
   }

    public override void OnDeserialization(object sender)
    {
        base.OnDeserialization(sender);
        InitializeAfterClone();
    }

    private void InitializeAfterClone()
    {
        // Makes sure a track exists, e.g. when none was stored.
        trackAppearance ??= AppearanceCreator.Create(new TrackAppearanceCallback(this));

        // If the track has no callback, one bound to this shape is attached so its change
        // notifications reach this slider.
        if (trackAppearance.Callback == null)
            trackAppearance.Callback = new TrackAppearanceCallback(this);

        // Registers the track as a child appearance under the track key, as Initialize does for
        // new sliders.
        InternalAppearance.AddChildAppearance(SliderTrackKeyName, trackAppearance);

        ResetSliderPainter();
    }
}
