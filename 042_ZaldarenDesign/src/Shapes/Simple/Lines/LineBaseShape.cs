using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Lines;

/// <summary>
/// Base of the drawn lines: a drawing shape styled as a line, grouped with the lines and
/// without autofit.
/// </summary>
[Serializable]
public abstract class LineBaseShape : DrawingShape, ILineBaseShape
{
    protected LineBaseShape()
    {
    }

    protected LineBaseShape(LineBaseShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    protected LineBaseShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected LineBaseShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override ShapeGroup ShapeGroup => ShapeGroup.Line;

    public override QuickStyleType QuickStyleType => QuickStyleType.Line;

    public override string PluralTriggerDescription => Properties.Resources.TheLines;

    protected override string DefaultTypeName => Properties.Resources.Line;

    public override IList<object> GetDefaultShapeAppearanceKeys()
    {
        return ["Line"];
    }

    protected override Type LayerType => typeof(LineBaseShapeLayer);
}
