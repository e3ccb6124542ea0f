/*
 * A rectangle with rounded corners whose radius is stored in RoundedCorners and kept in step with
 * a RoundedRectangleShapeRenderer. Corners start as a percentage radius of 0.16666667. While they
 * stay at that default, the base renderer type is used; otherwise the generic rounded-corners
 * renderer is used. A corner change is pushed to the renderer, and a newly created renderer's
 * radius is copied back into RoundedCorners as an absolute value.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

[Serializable]
public class RoundedRectangleShape : DrawingShape, INeedChangeShapeReset
{
    public const string LocalName = "roundRect";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    public override string PluralTriggerDescription =>
        Properties.Resources.TheRectangles;

    protected override string DefaultTypeName => Properties.Resources.Rectangle;

    public override bool SupportsRoundedCorners => true;

    public void ChangeShapeReset()
    {
        RoundedCorners = null;
    }

    public RoundedRectangleShape()
    {
    }

    public RoundedRectangleShape(
        RoundedRectangleShape other,
        CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public RoundedRectangleShape(
        XElement xelement,
        IXContext context)
        : base(xelement, context)
    {
    }

    protected RoundedRectangleShape(
        SerializationInfo info,
        StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.RoundedRectangleShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Rectangle;

    protected override Type LayerType => typeof(RoundedRectangleShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.RoundedRectangle;

    /// <summary>
    /// Example: UsePercentages true with RadiusAll 0.16666667 keeps the base type, while turning
    /// percentages off or changing the radius selects ShapeRendererType.RoundedCorners.
    /// </summary>
    public override Type RendererType =>
        RoundedCornersIsDefault()
            ? base.RendererType
            : ShapeRendererFactory.TypeFromShapeRendererType(ShapeRendererType.RoundedCorners);

    protected override void OnRoundedCornersChanged()
    {
        base.OnRoundedCornersChanged();
        // Only a RoundedRectangleShapeRenderer receives the radius; other renderers are left
        // alone.
        if (Renderer is RoundedRectangleShapeRenderer roundedRectangleShapeRenderer)
            roundedRectangleShapeRenderer.Radius = RoundedCorners.RadiusAll;
    }

    /// <summary>
    /// Both conditions must hold, and the epsilon comparison is effectively an exact match with the
    /// value used by CreateRoundedCorners.
    /// </summary>
    protected override bool RoundedCornersIsDefaultCore() =>
        RoundedCorners.UsePercentages
        && Math.Abs(RoundedCorners.RadiusAll - 0.16666667f) < float.Epsilon;

    protected override RoundedCorners CreateRoundedCorners() => new(this, true, 0.16666667f);

    protected override IShapeRenderer CreateRendererInstance(
        IShapeRenderer existingRenderer = null)
    {
        IShapeRenderer renderer = base.CreateRendererInstance(existingRenderer);

        // Runs only for a brand-new renderer; when an existing renderer is passed in,
        // RoundedCorners stays as it is.
        if (renderer is RoundedRectangleShapeRenderer roundedRectangleShapeRenderer
            && existingRenderer == null)
        {
            UpdateRoundedCorners(roundedRectangleShapeRenderer);
        }

        return renderer;
    }

    protected override bool EmfVectored(IShapeStateInfo shapeState) => false;

    void UpdateRoundedCorners(
        RoundedRectangleShapeRenderer roundedRectangleShapeRenderer)
    {
        // The result has UsePercentages off, so RoundedCornersIsDefaultCore returns false
        // afterwards.
        RoundedCorners = RoundedCorners.NewUsePercentages(false).NewAll(roundedRectangleShapeRenderer.Radius);
    }
}
