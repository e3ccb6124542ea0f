/*
 * Defines the "no" sign shape stored under the "noSymbol" element, pairing the NoSymbol renderer
 * type with NoSymbolShapeLayer and taking its names from resources. Both initialization and
 * default appearance updates set the fore colour to the Accent1 theme colour. Default updates also
 * clear any colour scheme override.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class NoSymbolShape : DrawingShape
{
    public const string LocalName = "noSymbol";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        name = DefaultTypeName;
        // Setting the colour here as well as in UpdateDefaultShapeAppearance means a newly
        // initialized shape already has the Accent1 fore colour.
        this.Appearance.ForeColor = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
    }

    

    public NoSymbolShape()
    {
    }

    public NoSymbolShape(NoSymbolShape other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public NoSymbolShape(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private NoSymbolShape(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Returns false whatever the shape state is.
    /// </summary>
    protected override bool EmfVectored(IShapeStateInfo shapeState)
    {
        return false;
    }

    protected override void UpdateDefaultShapeAppearance(object key, IAppearance a)
    {
        // The base defaults are applied first and then overridden, so these two values replace
        // whatever the base set.
        base.UpdateDefaultShapeAppearance(key, a);

        a.ForeColor = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
        a.ColorSchemeOverride = ThemeColorScheme.None;
    }


    protected override StockImages TimeLayerIconType => StockImages.NoSymbolShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

    public override string PluralTriggerDescription => Properties.Resources.TheNoSymbols;

    protected override string DefaultTypeName => Properties.Resources.NoSymbol;

    protected override Type LayerType => typeof(NoSymbolShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.NoSymbol;
}

public sealed class NoSymbolShapeLayer(Layers layers, IShape shape) : DrawingShapeLayer(layers, shape);
