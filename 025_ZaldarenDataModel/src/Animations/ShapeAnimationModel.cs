/*
 * Abstract list that the entrance and exit lists derive from. Its ChildElementInfo attributes name
 * sixteen concrete animation kinds as child types. The unsealed bases AnimationModel,
 * DirectionAnimationModel and MaskAnimationModel are not among them. SpinAnimationModel is listed
 * as a concrete kind even though SpinAndGrowAnimationModel extends it. The protected constructor
 * leaves creation to subclasses.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Animations
{
    [ChildElementInfo(typeof(BounceAnimationModel))]
    [ChildElementInfo(typeof(FadeAnimationModel))]
    [ChildElementInfo(typeof(FloatAnimationModel))]
    [ChildElementInfo(typeof(FlyAnimationModel))]
    [ChildElementInfo(typeof(GrowAndTurnAnimationModel))]
    [ChildElementInfo(typeof(GrowShrinkAnimationModel))]
    [ChildElementInfo(typeof(MotionPathAnimationModel))]
    [ChildElementInfo(typeof(RandomBarsAnimationModel))]
    [ChildElementInfo(typeof(ShapeMaskAnimationModel))]
    [ChildElementInfo(typeof(SpinAndGrowAnimationModel))]
    [ChildElementInfo(typeof(SpinAnimationModel))]
    [ChildElementInfo(typeof(SplitAnimationModel))]
    [ChildElementInfo(typeof(SwivelAnimationModel))]
    [ChildElementInfo(typeof(WheelAnimationModel))]
    [ChildElementInfo(typeof(WipeAnimationModel))]
    [ChildElementInfo(typeof(ZoomAnimationModel))]
    public abstract class ShapeAnimationModel : ModelListElement
    {
        protected ShapeAnimationModel()
        {
        }
    }
}
