using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Runtime.Serialization;
using CopyOptions = Zaldaren.CopyOptions;

namespace ElbeLia.Shapes;

/// <summary>
/// The title of an interaction that has a header (drawn by <see cref="InteractionHeaderShapeRenderer"/>):
/// a text shape that knows the interaction it heads by guid, empty until linked.
/// </summary>
[Serializable]
public sealed class InteractionHeaderShape : DrawingShape
{
    public new const string LocalName = "intrHeader";

    private Guid interactionGuid = Guid.Empty;

    protected override XName XName => LocalName;

    public InteractionHeaderShape()
    {
    }

    public InteractionHeaderShape(InteractionHeaderShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        interactionGuid = other.interactionGuid;
    }

    public InteractionHeaderShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private InteractionHeaderShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// The interaction this header belongs to.
    /// </summary>
    public Guid InteractionGuid
    {
        get => interactionGuid;
        set => interactionGuid = value;
    }

    protected override Type LayerType => typeof(InteractionHeaderShapeLayer);

    public override Type RendererType => typeof(InteractionHeaderShapeRenderer);

    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);
        element.Add(new XAttribute("intrG", interactionGuid));
        return element;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        interactionGuid = (Guid?)xelement.Attribute("intrG") ?? Guid.Empty;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("interactionguid", interactionGuid);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        return base.SetObjectData(entry, c, context) ||
               entry.GetGuid(c, "interactionguid", ref interactionGuid);
    }
}
