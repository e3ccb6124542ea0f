using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using CaptureResources = ElbeLia.Properties.CaptureResources;

namespace ElbeLia.Shapes;

/// <summary>
/// Zoom-and-pan region on the timeline, saved as zoomPan with no attributes of its own; it has no
/// states and its shape type cannot be changed.
/// </summary>
[Serializable]
public sealed class ZoomPanShape : exShapeBase
{
    public const string LocalName = "zoomPan";

    protected override XName XName => LocalName;

    public ZoomPanShape()
    {
    }

    public ZoomPanShape(ZoomPanShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public ZoomPanShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private ZoomPanShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // Set after the base initialisation so that it replaces the name the base gives.
        Name = "Zoom Pan Region";
    }

    public override string PluralTriggerDescription => CaptureResources.Resources.TheZoomPanShapes;

    protected override string DefaultTypeName => CaptureResources.Resources.ZoomPanShape;

    protected override StockImages TimeLayerIconType => StockImages.Zoom;

    public override bool SupportsStates => false;

    public override bool CanChangeShapeType => false;

    protected override Type LayerType => typeof(ZoomPanShapeLayer);
}
