using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
using Zaldaren.DataModel.Storyline.Shapes;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.DataModel.Design.Shapes.Controls;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    // Every shape type a shape list may hold; a shape type missing from this list cannot be a
    // child of the list.
    [ChildElementInfo(typeof(ActionSubFrameShapeModel))]
    [ChildElementInfo(typeof(ArcShapeModel))]
    [ChildElementInfo(typeof(BevelShapeModel))]
    [ChildElementInfo(typeof(BlockArcShapeModel))]
    [ChildElementInfo(typeof(CanShapeModel))]
    [ChildElementInfo(typeof(CheckMarkShapeModel))]
    [ChildElementInfo(typeof(ChordShapeModel))]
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
    [ChildElementInfo(typeof(LightningBoltShapeModel))]
    [ChildElementInfo(typeof(LShapeModel))]
    [ChildElementInfo(typeof(MoonShapeModel))]
    [ChildElementInfo(typeof(NoSymbolShapeModel))]
    [ChildElementInfo(typeof(OvalShapeModel))]
    [ChildElementInfo(typeof(ParallelogramShapeModel))]
    [ChildElementInfo(typeof(PlaceholderShapeModel))]
    [ChildElementInfo(typeof(PieShapeModel))]
    [ChildElementInfo(typeof(PlaqueShapeModel))]
    [ChildElementInfo(typeof(PolygonShapeModel))]
    [ChildElementInfo(typeof(RightTriangleShapeModel))]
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
        protected ShapeListModel()
        {
        }
    }
}
