/*
 * Zoom slide transition that also presents itself as a zoom animation without fade. Only the In
 * and Out directions map to a TransitionType, and any other direction throws. It starts zooming in
 * and reports a 900 ms DefaultDuration. Its constructors leave copying, XML reading and
 * deserialization to DirectionTransition.
 */
using Zaldaren.Model.Transitions;
using System;
using System.Xml.Linq;

namespace Zaldaren.Design.Transitions;

/// <summary>
/// Represents a zooming effect that can be used as a slide transition.
/// </summary>
[Serializable]
public sealed class ZoomTransition : DirectionTransition, Model.Animations.IZoomAnimation
{
    public const string LocalName = "zoom";

    /// <inheritdoc/>
    public override XName XName => LocalName;

    /// <inheritdoc/>
    public override SlideTransition SlideTransition => SlideTransition.Zoom;

    /// <inheritdoc/>
    public override TransitionType TransitionType => Direction switch
    {
        Enums.Direction.In => TransitionType.PP_ZOOM_IN,
        Enums.Direction.Out => TransitionType.PP_ZOOM_OUT,
        _ => throw new NotImplementedException()
    };

    /// <inheritdoc/>
    public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(900);

    public ZoomTransition() : base()
    {
        Direction = Enums.Direction.In;
    }

    public ZoomTransition(ZoomTransition other, CopyOptions copyOptions) : base(other, copyOptions) { }

    public ZoomTransition(XElement xelement) : base(xelement) { }

    internal ZoomTransition(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

    /// <summary>
    /// Fixed at false, so this transition never reports a fade to code that reads it as a zoom
    /// animation.
    /// </summary>
    bool Model.Animations.IZoomAnimation.Fade => false;
}
