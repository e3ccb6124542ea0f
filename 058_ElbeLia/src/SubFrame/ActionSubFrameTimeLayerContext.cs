/*
 * Time-layer context that ActionSubFrame creates for its timeline entry; apart from its own XML
 * name, it differs from ShapeTimeLayerContext only in refusing resizing. Its copy, XML and binary
 * constructors pass straight to the base, and only the base handles deserialization entries.
 */
using Zaldaren;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model.Collections;

namespace ElbeLia.SubFrame;

[Serializable]
public sealed class ActionSubFrameTimeLayerContext : ShapeTimeLayerContext
{
    public ActionSubFrameTimeLayerContext(ITimeLayerContextCollection contexts) : base(contexts)
    {
    }

    public ActionSubFrameTimeLayerContext(ActionSubFrameTimeLayerContext other, CopyOptions copyOptions) : base(other,
        copyOptions)
    {
    }

    public override bool CanResize => false;

    public ActionSubFrameTimeLayerContext(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected override XName XName => "actSubTmCtx";

    private ActionSubFrameTimeLayerContext(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
            return true;

        return false;
    }
}
