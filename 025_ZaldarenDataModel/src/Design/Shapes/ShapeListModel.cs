/*
 * Abstract list element that declares which shape models may appear as its children. It has no
 * members of its own and only a protected constructor, so a derived list class is needed to hold
 * shapes. The declared types cover basic shapes, callouts, media, groups, text boxes, placeholders
 * and types from the Storyline shape namespaces.
 */
using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
using Zaldaren.DataModel.Design.Shapes.Simple.Callouts;
using Zaldaren.DataModel.Storyline.Shapes;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.DataModel.Design.Shapes.Controls;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    // Each ChildElementInfo names one accepted child type, in alphabetical order, and a shape type
    // not named here is not declared as a child of this list. PlaceholderShapeModel derives from
    // TextBoxShapeModel, yet both are listed separately. Line callouts come in three numbered
    // families, each with plain, accent-bar, border-and-accent-bar and no-border variants, and
    // every variant is its own type.
    [ChildElementInfo(typeof(ActionSubFrameShapeModel))]
    [ChildElementInfo(typeof(ArcShapeModel))]
    [ChildElementInfo(typeof(BevelShapeModel))]
    [ChildElementInfo(typeof(BlockArcShapeModel))]
    [ChildElementInfo(typeof(CanShapeModel))]
    [ChildElementInfo(typeof(CheckMarkShapeModel))]
    [ChildElementInfo(typeof(ChordShapeModel))]
    [ChildElementInfo(typeof(CloudCalloutShapeModel))]
    [ChildElementInfo(typeof(CrossShapeModel))]
    [ChildElementInfo(typeof(CubeShapeModel))]
    [ChildElementInfo(typeof(DiagonalStripeShapeModel))]
    [ChildElementInfo(typeof(DiamondShapeModel))]
    [ChildElementInfo(typeof(DonutShapeModel))]
    [ChildElementInfo(typeof(FeedbackTextBoxShapeModel))]
    [ChildElementInfo(typeof(FlashbackVideoLinkedAudioShapeModel))]
    [ChildElementInfo(typeof(FlashbackVideoShapeModel))]
    [ChildElementInfo(typeof(FoldedCornerShapeModel))]
    [ChildElementInfo(typeof(FrameShapeModel))]
    [ChildElementInfo(typeof(GroupShapeModel))]
    [ChildElementInfo(typeof(HalfFrameShapeModel))]
    [ChildElementInfo(typeof(LegacyOvalCalloutShapeModel))]
    [ChildElementInfo(typeof(LegacyRectangularCalloutShapeModel))]
    [ChildElementInfo(typeof(LegacyRoundedRectangularCalloutShapeModel))]
    [ChildElementInfo(typeof(LightningBoltShapeModel))]
    [ChildElementInfo(typeof(LineCallout1AccentBarShapeModel))]
    [ChildElementInfo(typeof(LineCallout1BorderAndAccentBarShapeModel))]
    [ChildElementInfo(typeof(LineCallout1NoBorderShapeModel))]
    [ChildElementInfo(typeof(LineCallout1ShapeModel))]
    [ChildElementInfo(typeof(LineCallout2AccentBarShapeModel))]
    [ChildElementInfo(typeof(LineCallout2BorderAndAccentBarShapeModel))]
    [ChildElementInfo(typeof(LineCallout2NoBorderShapeModel))]
    [ChildElementInfo(typeof(LineCallout2ShapeModel))]
    [ChildElementInfo(typeof(LineCallout3AccentBarShapeModel))]
    [ChildElementInfo(typeof(LineCallout3BorderAndAccentBarShapeModel))]
    [ChildElementInfo(typeof(LineCallout3NoBorderShapeModel))]
    [ChildElementInfo(typeof(LineCallout3ShapeModel))]
    [ChildElementInfo(typeof(LShapeModel))]
    [ChildElementInfo(typeof(MoonShapeModel))]
    [ChildElementInfo(typeof(NoSymbolShapeModel))]
    [ChildElementInfo(typeof(OvalCalloutShapeModel))]
    [ChildElementInfo(typeof(OvalShapeModel))]
    [ChildElementInfo(typeof(ParallelogramShapeModel))]
    [ChildElementInfo(typeof(PieShapeModel))]
    [ChildElementInfo(typeof(PlaceholderShapeModel))]
    [ChildElementInfo(typeof(PlaqueShapeModel))]
    [ChildElementInfo(typeof(PolygonShapeModel))]
    [ChildElementInfo(typeof(RectangularCalloutShapeModel))]
    [ChildElementInfo(typeof(RightTriangleShapeModel))]
    [ChildElementInfo(typeof(RoundedRectangularCalloutShapeModel))]
    [ChildElementInfo(typeof(SmileyFaceShapeModel))]
    [ChildElementInfo(typeof(SoundShapeModel))]
    [ChildElementInfo(typeof(SwfShapeModel))]
    [ChildElementInfo(typeof(TextBoxShapeModel))]
    [ChildElementInfo(typeof(TextToSpeechShapeModel))]
    [ChildElementInfo(typeof(TrapezoidShapeModel))]
    [ChildElementInfo(typeof(TriangleShapeModel))]
    [ChildElementInfo(typeof(VideoShapeModel))]
    [ChildElementInfo(typeof(ZoomPanShapeModel))]
    public abstract class ShapeListModel : ModelListElement
    {
        // Protected, so only derived list classes can be constructed.
        protected ShapeListModel()
        {
        }
    }
}
