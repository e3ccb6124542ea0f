/*
 * Defines the diagonal stripe shape type: its default name, 60×60 default size, icon, group, layer
 * type and renderer kind. Initialize and UpdateDefaultShapeAppearance both set the foreground to
 * the theme's Light1 colour. The default appearance also resets the colour scheme override. New
 * shapes and default-styled shapes therefore start with the same foreground.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class DiagonalStripeShape : DrawingShape
{
    public const string LocalName = "diaStripe";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);

        // Set after base initialization, so these values are final.
        name = DefaultTypeName;
        // Same colour as in UpdateDefaultShapeAppearance; the two places are kept in step.
        Appearance.ForeColor = ThemeColor.FromTheme(ThemeColorType.Light1, 100000);
    }

    public DiagonalStripeShape()
    {
    }

    public DiagonalStripeShape(DiagonalStripeShape other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public DiagonalStripeShape(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected override void UpdateDefaultShapeAppearance(object key, IAppearance a)
    {
        // Base defaults are applied first and then partly overridden.
        base.UpdateDefaultShapeAppearance(key, a);

        a.ForeColor = ThemeColor.FromTheme(ThemeColorType.Light1, 100000);
        // The scheme override is reset only for default appearances, not in Initialize.
        a.ColorSchemeOverride = ThemeColorScheme.Default;
    }

    public override Size DefaultSize => new(60, 60);

    protected override StockImages TimeLayerIconType => StockImages.DiagonalStripeShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

    public override string PluralTriggerDescription => Properties.Resources.TheDiagonalStripes;

    protected override string DefaultTypeName => Properties.Resources.DiagonalStripe;

    protected override Type LayerType => typeof(DiagonalStripeShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.DiagonalStripe;

    #region Serialization

    /// <summary>
    /// Deserialization constructor; the type adds no fields of its own.
    /// </summary>
    private DiagonalStripeShape(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    #endregion
}
