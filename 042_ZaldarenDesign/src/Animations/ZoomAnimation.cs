using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Animations;

/// <summary>
/// Provides an <see cref="ZoomAnimation"/> animation.
/// </summary>
/// <seealso cref="Animation" />
[Serializable]
public sealed class ZoomAnimation : Animation, IZoomAnimation, IShapeZoomAnimation
{
    /// <summary>
    /// The xml element name for this animation.
    /// </summary>
    public new const string LocalName = "zoom";

    /// <inheritdoc cref="Animation.XName"/>>
    public override XName XName => LocalName;

    /// <inheritdoc cref="Animation.ShapeAnimation"/>
    public override ShapeAnimation ShapeAnimation => ShapeAnimation.Zoom;

    /// <inheritdoc cref="Animation.AnimationType"/>
    public override AnimationType AnimationType => AnimationType.PresentationZoom;

    /// <summary>
    /// Gets or sets ordinal direction in for <see cref="VanishingPoint"/>.
    /// </summary>
    /// <value>
    /// One of the <see cref="VanishingPoint" /> values.The default value is <see cref="VanishingPoint.Right" />.
    /// </value>
    public VanishingPoint VanishingPoint { get; set; }

    /// <summary>
    /// The vanishing point is given as the general direction for shared direction code.
    /// </summary>
    Direction IDirectionAnimation.Direction => (Direction)VanishingPoint;

    /// <summary>
    /// Zoom always fades; no property can turn the fade off.
    /// </summary>
    bool IZoomAnimation.Fade => true;

    /// <summary>
    /// Initializes a new instance of the <see cref="ZoomAnimation"/> class.
    /// </summary>
    public ZoomAnimation()
    {
        // New zooms start with the vanishing point on the shape.
        VanishingPoint = VanishingPoint.Shape;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ZoomAnimation"/> class.
    /// </summary>
    public ZoomAnimation(ZoomAnimation other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        // Only the vanishing point is copied here; the base copies the shared state.
        VanishingPoint = other.VanishingPoint;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ZoomAnimation"/> class.
    /// </summary>
    /// <param name="xelement">The element.</param>
    /// <param name="context">Deserialization helper methods and context data.</param>
    public ZoomAnimation(XElement xelement, IXContext context) : base(xelement, context) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ZoomAnimation"/> class.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo"/> to populate with data.</param>
    /// <param name="context">The destination (see <see cref="StreamingContext"/>) for this serialization. This parameter is reserved and can be <see langword="null" />.</param>
    [Obsolete("Use other constructor")]
    internal ZoomAnimation(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    /// <inheritdoc />
    public override XElement CreateXElement(IXWriter writer, XName name)
    {
        var element = base.CreateXElement(writer, name);
        // The vp attribute is added after the base attributes and must match ReadXElement.
        element.Add(EnumValue.ToXAttribute("vp", VanishingPoint));
        return element;
    }

    /// <inheritdoc />
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The base state is read before the vanishing point.
        VanishingPoint = xelement.Attribute<VanishingPoint>("vp");
    }

    /// <summary>Populates a <see cref="SerializationInfo" /> with the data needed to serialize the target object.</summary>
    /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
    /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization. This parameter is reserved and can be <see langword="null" />.</param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        // The key vanishingPoint must match the one checked in SetObjectData.
        info.AddValue("vanishingPoint", VanishingPoint);
    }

    /// <inheritdoc />
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        object value;
        // On a match the entry is handled and true is returned; other keys go to the base.
        if ((value = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "vanishingPoint")) is not null)
        {
            VanishingPoint = (VanishingPoint)value;
            return true;
        }
        // Base keys are restored by the base class.
        return base.SetObjectData(entry, c, context);
    }
}
