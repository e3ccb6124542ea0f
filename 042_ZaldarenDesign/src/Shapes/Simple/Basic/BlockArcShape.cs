/*
 * Models the block arc shape, written to XML under the element name "blockArc". Initialize gives
 * it its resource display name. UpdateDefaultShapeAppearance takes the base defaults and then sets
 * a Light1 foreground with no color scheme override. LayerType and ShapeRendererType point at
 * BlockArcShapeLayer and the BlockArc renderer.
 */
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class BlockArcShape : DrawingShape
{
    public const string LocalName = "blockArc";

    protected override XName XName
    {
        get { return LocalName; }
    }

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // Set after base initialization, so the resource type name is the one in effect when
        // Initialize returns.
        name = DefaultTypeName;
    }

    public BlockArcShape()
    {
    }

    public BlockArcShape(BlockArcShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public BlockArcShape(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        : base(xelement, context)
    {
    }

    protected override void UpdateDefaultShapeAppearance(object key, IAppearance a)
    {
        // The base defaults are applied first, then these two values replace the base's foreground
        // color and scheme override. Any other property keeps its base default.
        base.UpdateDefaultShapeAppearance(key, a);
        a.ForeColor = ThemeColor.FromTheme(ThemeColorType.Light1);
        a.ColorSchemeOverride = ThemeColorScheme.None;
    }

    protected override StockImages TimeLayerIconType
    {
        get
        {
            return StockImages.BlockArcShape;
        }
    }

    public override ShapeGroup ShapeGroup
    {
        get
        {
            return Zaldaren.Design.ShapeGroup.Shape;
        }
    }

    public override string PluralTriggerDescription
    {
        get { return Properties.Resources.TheBlockArcs; }
    }

    protected override string DefaultTypeName
    {
        get { return Properties.Resources.BlockArc; }
    }

    /// <summary>
    /// The framework creates this type as the shape's timeline layer.
    /// </summary>
    protected override Type LayerType
    {
        get { return typeof (BlockArcShapeLayer); }
    }

    public override ShapeRendererType ShapeRendererType
    {
        get
        {
            return Zaldaren.Design.ShapeRendererType.BlockArc;
        }
    }

    /// <summary>
    /// Private constructor for [Serializable] deserialization; the base restores all state.
    /// </summary>
    private BlockArcShape(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
