using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes;

/// <summary>
/// The next or previous button of an interaction's header, stored under the element name
/// intrHdrNavBtn with the interaction it belongs to ("intrG") and its direction ("nav", Next when
/// absent). Its renderer draws the arrow for the direction.
/// </summary>
[Serializable]
public sealed class InteractionHeaderNavButton : ButtonShape
{
    public const string LocalName = "intrHdrNavBtn";

    private Guid interactionGuid = Guid.Empty;

    private InteractionHeaderNavAction navAction = InteractionHeaderNavAction.Next;

    protected override XName XName => LocalName;

    public InteractionHeaderNavAction NavAction => navAction;

    public InteractionHeaderNavButton()
    {
    }

    public InteractionHeaderNavButton(InteractionHeaderNavButton other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        interactionGuid = other.interactionGuid;
        navAction = other.navAction;
    }

    public InteractionHeaderNavButton(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private InteractionHeaderNavButton(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        XElement xElement = base.CreateXElement(writer);
        xElement.Add(new XAttribute("intrG", interactionGuid), EnumValue.ToXAttribute("nav", navAction));
        return xElement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        interactionGuid = xelement.Attribute("intrG", Guid.Empty);
        navAction = xelement.Attribute("nav", InteractionHeaderNavAction.Next);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("interactionguid", interactionGuid);
        info.AddValue("navaction", navAction);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }
        object value;
        if ((value = entry.GetValue("interactionguid")) != null)
        {
            interactionGuid = (Guid)value;
            return true;
        }
        if ((value = entry.GetValue("navaction")) != null)
        {
            navAction = (InteractionHeaderNavAction)value;
            return true;
        }
        return false;
    }
}
