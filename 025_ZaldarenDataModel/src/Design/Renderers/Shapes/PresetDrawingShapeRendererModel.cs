/*
 * Declares the preset geometry element, stored under the schema name "prstGeom", as a list element
 * whose allowed children are set by the ChildElementInfo attributes on the class rather than by
 * any code in its body. Each attribute names one concrete shape renderer model type from the
 * imported namespaces. These range from basic forms such as ovals, triangles, trapezoids and
 * rounded or snipped rectangles to arrows, callouts, buttons, stars and explosion shapes. The
 * class has no properties of its own. A shape model type not named in these attributes is not
 * declared as a child of this element. Its only member fixes the concrete type used when the
 * element is cloned.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes
{
    using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows;
    using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;
    using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Button;
    using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts;
    using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles;
    using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.StarsAndBanners;

    // Seventy shape model types are declared here, sorted by class name. The Explosion1 and
    // Explosion2 entries are the sealed subclasses defined under StarsAndBanners. The line
    // callouts come in three numbered groups with four variants each: plain, accent bar, border
    // and accent bar, and no border.
    [ChildElementInfo(typeof(ArcShapeRendererModel))]
    [ChildElementInfo(typeof(BevelShapeRendererModel))]
    [ChildElementInfo(typeof(BlockArcShapeRendererModel))]
    [ChildElementInfo(typeof(CanShapeRendererModel))]
    [ChildElementInfo(typeof(CheckBoxShapeRendererModel))]
    [ChildElementInfo(typeof(CheckMarkShapeRendererModel))]
    [ChildElementInfo(typeof(ChevronShapeRendererModel))]
    [ChildElementInfo(typeof(ChordShapeRendererModel))]
    [ChildElementInfo(typeof(CloudCalloutShapeRendererModel))]
    [ChildElementInfo(typeof(CrossShapeRendererModel))]
    [ChildElementInfo(typeof(CubeShapeRendererModel))]
    [ChildElementInfo(typeof(DiagonalStripeShapeRendererModel))]
    [ChildElementInfo(typeof(DiamondShapeRendererModel))]
    [ChildElementInfo(typeof(DonutShapeRendererModel))]
    [ChildElementInfo(typeof(DoubleCornerRectangleShapeRendererModel))]
    [ChildElementInfo(typeof(DownArrowShapeRendererModel))]
    [ChildElementInfo(typeof(Explosion1ShapeRendererModel))]
    [ChildElementInfo(typeof(Explosion2ShapeRendererModel))]
    [ChildElementInfo(typeof(FoldedCornerShapeRendererModel))]
    [ChildElementInfo(typeof(FrameShapeRendererModel))]
    [ChildElementInfo(typeof(HalfFrameShapeRendererModel))]
    [ChildElementInfo(typeof(LeftArrowShapeRendererModel))]
    [ChildElementInfo(typeof(LeftRightArrowShapeRendererModel))]
    [ChildElementInfo(typeof(LegacyOvalCalloutShapeRendererModel))]
    [ChildElementInfo(typeof(LegacyRectangularCalloutShapeRendererModel))]
    [ChildElementInfo(typeof(LegacyRoundedRectangularCalloutShapeRendererModel))]
    [ChildElementInfo(typeof(LightningBoltShapeRendererModel))]
    [ChildElementInfo(typeof(LineCallout1AccentBarShapeRendererModel))]
    [ChildElementInfo(typeof(LineCallout1BorderAndAccentBarShapeRendererModel))]
    [ChildElementInfo(typeof(LineCallout1NoBorderShapeRendererModel))]
    [ChildElementInfo(typeof(LineCallout1ShapeRendererModel))]
    [ChildElementInfo(typeof(LineCallout2AccentBarShapeRendererModel))]
    [ChildElementInfo(typeof(LineCallout2BorderAndAccentBarShapeRendererModel))]
    [ChildElementInfo(typeof(LineCallout2NoBorderShapeRendererModel))]
    [ChildElementInfo(typeof(LineCallout2ShapeRendererModel))]
    [ChildElementInfo(typeof(LineCallout3AccentBarShapeRendererModel))]
    [ChildElementInfo(typeof(LineCallout3BorderAndAccentBarShapeRendererModel))]
    [ChildElementInfo(typeof(LineCallout3NoBorderShapeRendererModel))]
    [ChildElementInfo(typeof(LineCallout3ShapeRendererModel))]
    [ChildElementInfo(typeof(LShapeRendererModel))]
    [ChildElementInfo(typeof(MoonShapeRendererModel))]
    [ChildElementInfo(typeof(NoSymbolShapeRendererModel))]
    [ChildElementInfo(typeof(NotchedRightArrowShapeRendererModel))]
    [ChildElementInfo(typeof(OvalCalloutShapeRendererModel))]
    [ChildElementInfo(typeof(OvalShapeRendererModel))]
    [ChildElementInfo(typeof(ParallelogramShapeRendererModel))]
    [ChildElementInfo(typeof(PentagonArrowShapeRendererModel))]
    [ChildElementInfo(typeof(PieShapeRendererModel))]
    [ChildElementInfo(typeof(PlaqueShapeRendererModel))]
    [ChildElementInfo(typeof(PolygonShapeRendererModel))]
    [ChildElementInfo(typeof(RadioButtonShapeRendererModel))]
    [ChildElementInfo(typeof(RectangularCalloutShapeRendererModel))]
    [ChildElementInfo(typeof(RightArrowShapeRendererModel))]
    [ChildElementInfo(typeof(RightTriangleShapeRendererModel))]
    [ChildElementInfo(typeof(RoundDiagonalCornerShapeRendererModel))]
    [ChildElementInfo(typeof(RoundedRectangleShapeRendererModel))]
    [ChildElementInfo(typeof(RoundedRectangularCalloutShapeRendererModel))]
    [ChildElementInfo(typeof(RoundSameSideCornerShapeRendererModel))]
    [ChildElementInfo(typeof(RoundSingleCornerShapeRendererModel))]
    [ChildElementInfo(typeof(SmileyFaceShapeRendererModel))]
    [ChildElementInfo(typeof(SnipAndRoundSingleCornerShapeRendererModel))]
    [ChildElementInfo(typeof(SnipDiagonalCornerShapeRendererModel))]
    [ChildElementInfo(typeof(SnipSameSideCornerShapeRendererModel))]
    [ChildElementInfo(typeof(SnipSingleCornerShapeRendererModel))]
    [ChildElementInfo(typeof(StarShapeRendererModel))]
    [ChildElementInfo(typeof(StripedRightArrowShapeRendererModel))]
    [ChildElementInfo(typeof(TrapezoidShapeRendererModel))]
    [ChildElementInfo(typeof(TriangleShapeRendererModel))]
    [ChildElementInfo(typeof(UpArrowShapeRendererModel))]
    [ChildElementInfo(typeof(UpDownArrowShapeRendererModel))]
    [Schema("prstGeom")]
    public sealed class PresetDrawingShapeRendererModel : ModelListElement
    {
        // Passes this sealed type and the deep flag to the generic CloneModel helper, so a copy of
        // a preset geometry is created as a PresetDrawingShapeRendererModel rather than as the
        // list base type.
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PresetDrawingShapeRendererModel>(deep);
        }

    }

}
