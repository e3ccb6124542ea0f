/*
 * Declares the lightning bolt shape model and its layer type; the shape selects the LightningBolt
 * renderer kind and defaults to a 97x97 size.
 */
using System;
using System.Drawing;
using System.Xml.Linq;
using System.Runtime.Serialization;
using Zaldaren;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;


namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class LightningBoltShape : DrawingShape
{
    public const string LocalName = "bolt";
    protected override XName XName
    {
        get { return LocalName; }
    }
    /// <summary>
    /// Only sets the display name; the appearance keeps whatever the base initialization set.
    /// </summary>
    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        name = DefaultTypeName;
     }

    public LightningBoltShape()
    {
    }
    public LightningBoltShape(LightningBoltShape other, Zaldaren.CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }
    public LightningBoltShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    public override Size DefaultSize
    {
        get
        {
            return new Size(97, 97);   
        }
    }


    protected override StockImages TimeLayerIconType
    {
        get
        {
            return StockImages.LightningBoltShape;
        }
    }
    /// <summary>
    /// Binds the shape to LightningBoltShapeLayer, which adds nothing to DrawingShapeLayer.
    /// </summary>
    protected override System.Type LayerType
    {
        get
        {
            return typeof(LightningBoltShapeLayer);
        }
    }
    /// <summary>
    /// Selects the renderer kind used to draw the bolt.
    /// </summary>
    public override ShapeRendererType ShapeRendererType
    {
        get
        {
            return ShapeRendererType.LightningBolt;
        }
    }
    public override string PluralTriggerDescription
    {
        get
        {
            return Zaldaren.Design.Properties.Resources.TheLightningBolts;
        }
    }
    protected override string DefaultTypeName
    {
        get
        {
            return Zaldaren.Design.Properties.Resources.LightningBolt;
        }
    }
    private LightningBoltShape(SerializationInfo info, StreamingContext context)
        :
        base(info, context)
    {
    }
}
public sealed class LightningBoltShapeLayer : DrawingShapeLayer
{
    public LightningBoltShapeLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape)
        : base(layers, shape)
    {
    }

}
