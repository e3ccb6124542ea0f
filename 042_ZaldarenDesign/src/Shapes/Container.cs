/*
 * Defines a shape that acts as a non-visual holder on a slide: it cannot be deleted, shown,
 * published, retyped or given states, and its layer type is ContainerLayer. Initialize names it
 * from the SlideLayer resource and gives it a 10 by 10 size. ContainerLayer makes such a layer
 * selectable with corner size handles.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.ErrorList;
using static Zaldaren.Design.Shadow;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Globalization;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.Serialization;
using DesignResources = Zaldaren.Design.Properties.Resources;

namespace Zaldaren.Design.Shapes;

[Serializable]
public abstract class Container : Shape, IContainer
{
    public override bool IsNonVisual => true;

    public override bool CanChangeShapeType => false;

    public override bool CanDelete => false;

    protected override Type LayerType => typeof(ContainerLayer);

    protected Container(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected Container(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // Runs after base.Initialize, so these values replace whatever the base set.
        name = DesignResources.SlideLayer;
        Size = new SizeF(10, 10);
    }

    public override bool SupportsStates => false;

    public override bool CanShow => false;

    public override bool CanPublish => false;

    protected Container()
    {
    }

    protected Container(Container other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }
}

public class ContainerLayer : ShapeLayer
{
    public ContainerLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }

    protected override Handles DefaultSizeHandles => Handles.Corners;

    public override bool CanSelect => true;
}
