/*
 * Shape mask transition where ShapeType, not Direction, drives everything. TransitionType,
 * SlideTransition, DefaultDuration, MaskType and Direction are each derived from it by a switch
 * that throws NotImplementedException for any unlisted shape. ShapeType is copied after
 * DirectionTransition copies Direction, written and read as the type XML attribute next to the
 * inherited dir attribute, and stored as the shapeType serialization entry.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Model.Transitions;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Transitions;

[Serializable]
public sealed class ShapeTransition : MaskTransition, IShapeTransition
{
    public const string LocalName = "shape";

    public override XName XName => LocalName;

    /// <summary>
    /// Example: ShapeType.Out gives FrameOut here, ShapeOut for SlideTransition, 1200 ms, MaskType
    /// Box and Direction Out.
    /// </summary>
    public override TransitionType TransitionType =>
        this.ShapeType switch
        {
            ShapeType.Circle => TransitionType.Circle,
            ShapeType.Diamond => TransitionType.Diamond,
            ShapeType.Plus => TransitionType.Plus,
            ShapeType.In => TransitionType.FrameIn,
            ShapeType.Out => TransitionType.FrameOut,
            _ => throw new NotImplementedException()
        };

    public override SlideTransition SlideTransition =>
        this.ShapeType switch
        {
            ShapeType.Circle => SlideTransition.ShapeCircle,
            ShapeType.Diamond => SlideTransition.ShapeDiamond,
            ShapeType.Plus => SlideTransition.ShapePlus,
            ShapeType.In => SlideTransition.ShapeIn,
            ShapeType.Out => SlideTransition.ShapeOut,
            _ => throw new NotImplementedException()
        };

    /// <summary>
    /// Circle and Diamond share 800 ms, Plus takes 1000 ms, and In and Out take 1200 ms; the
    /// new-instance default of Circle therefore starts at 800 ms.
    /// </summary>
    public override TimeSpan DefaultDuration =>
        this.ShapeType switch
        {
            ShapeType.In or ShapeType.Out => TimeSpan.FromMilliseconds(1200),
            ShapeType.Circle or ShapeType.Diamond => TimeSpan.FromMilliseconds(800),
            ShapeType.Plus => TimeSpan.FromMilliseconds(1000),
            _ => throw new NotImplementedException()
        };

    public ShapeType ShapeType { get; set; }

    public ShapeTransition()
    {
        this.ShapeType = ShapeType.Circle;
    }

    public ShapeTransition(ShapeTransition other, CopyOptions copyOptions)
        : base(other, copyOptions) => this.ShapeType = other.ShapeType;

    public ShapeTransition(XElement xelement)
        : base(xelement)
    {
    }

    internal ShapeTransition(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override XElement CreateXElement(IXWriter writer, XName name)
    {
        XElement xe = base.CreateXElement(writer, name);
        // Both attributes end up on the element: dir from DirectionTransition, holding the derived
        // In or Out, and type, holding the shape.
        xe.Add(EnumValue.ToXAttribute("type", this.ShapeType));
        return xe;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The dir value read by the base call lands in storage that the Direction getter here
        // ignores; ShapeType alone decides the result.
        this.ShapeType = xelement.Attribute<ShapeType>("type");
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("shapeType", this.ShapeType);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // Transition and DirectionTransition see each entry first, so a direction entry is
        // consumed there and shapeType is checked only for entries they reject.
        if (base.SetObjectData(entry, c, context))
            return true;

        object value;
        if ((value = entry.GetValue("shapeType")) != null)
        {
            this.ShapeType = (ShapeType)value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Out shares the In shape's box mask; only TransitionType and SlideTransition tell the two apart.
    /// </summary>
    public override MaskType MaskType =>
        this.ShapeType switch
        {
            ShapeType.Circle => MaskType.Circle,
            ShapeType.Diamond => MaskType.Diamond,
            ShapeType.Plus => MaskType.Plus,
            ShapeType.In => MaskType.Box,
            ShapeType.Out => MaskType.Box,
            _ => throw new NotImplementedException()
        };

    /// <summary>
    /// Derived from the shape and never from the stored direction: In gives In, and every other
    /// shape, Out included, gives Out.
    /// </summary>
    public override Direction Direction =>
        this.ShapeType == ShapeType.In ? Direction.In : Direction.Out;
}
