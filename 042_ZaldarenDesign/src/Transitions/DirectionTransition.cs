/*
 * Abstract base that adds a Direction to Transition and carries it through copying, XML and
 * runtime serialization. CreateXElement and ReadXElement add or read the dir attribute after the
 * base element work, and GetObjectData and SetObjectData use the direction entry. Because
 * Direction is virtual, subclasses that override its getter write their own fixed or derived value
 * here.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Transitions;

public abstract class DirectionTransition : Transition, IDirectionTransition
{
    public virtual Direction Direction { get; set; }

    protected DirectionTransition()
    {
    }

    protected DirectionTransition(DirectionTransition other, CopyOptions copyOptions)
        : base(other, copyOptions) => this.Direction = other.Direction;

    protected DirectionTransition(XElement xelement)
        : base(xelement)
    {
    }

    protected DirectionTransition(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override XElement CreateXElement(IXWriter writer, XName name)
    {
        XElement xe = base.CreateXElement(writer, name);
        xe.Add(EnumValue.ToXAttribute("dir", this.Direction));
        return xe;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        this.Direction = xelement.Attribute<Direction>("dir");
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("direction", Direction);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        object value;
        // A non-null value for direction claims the entry here, and only otherwise is it passed to
        // Transition; this is the reverse of the base-first order used by FadeTransition and
        // ShapeTransition.
        if ((value = entry.GetValue("direction")) != null)
        {
            this.Direction = (Direction)value;
            return true;
        }
        return base.SetObjectData(entry, c, context);
    }
}
