/*
 * Builds transition objects in two ways. One takes a SlideTransition kind and constructs a fresh
 * instance with that type's defaults. The other takes an existing model and wraps it, so the
 * model's stored values are kept. CreateTransitionWithDirection builds through the kind and then
 * overrides the direction. Both switches throw NotImplementedException on input they do not map.
 * The five shape kinds all produce ShapeTransition with a matching ShapeType, while a single
 * ShapeTransitionModel case wraps any stored shape.
 */
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Transitions;
using Zaldaren.Design.Transitions;

namespace Zaldaren.Design.DataModel.Transitions
{
    public class TransitionFactory : ITransitionFactory
    {
        public IDirectionTransition CreateTransitionWithDirection(SlideTransition slideTransition, Direction direction)
        {
            // The `as` cast yields null when the created transition does not implement
            // IDirectionTransition. In that case the assignment below throws
            // NullReferenceException.
            var transition = CreateTransition<IDirectionTransition>(slideTransition);
            // Applied after construction, so it replaces the constructor default; for example, a
            // SplitTransition starts at HorizontalOut and is then set to the given direction.
            transition.Direction = direction;

            return transition;
        }
        public T CreateTransition<T>(SlideTransition slideTransition) where T : class, ITransition
        {
            // A type mismatch gives null instead of an exception. An unmapped kind still throws
            // from the switch below.
            return CreateTransition(slideTransition) as T;
        }
        public ITransition CreateTransition(SlideTransition slideTransition)
        {
            // Each kind uses its parameterless constructor, so type defaults apply, such as Top
            // for UncoverTransition and In for ZoomTransition.
            switch (slideTransition)
            {
                case SlideTransition.None:
                    return new NoneTransition();
                case SlideTransition.Fade:
                    return new FadeTransition();
                case SlideTransition.Cover:
                    return new CoverTransition();
                case SlideTransition.Uncover:
                    return new UncoverTransition();
                case SlideTransition.Newsflash:
                    return new NewsflashTransition();
                case SlideTransition.Push:
                    return new PushTransition();
                case SlideTransition.Dissolve:
                    return new DissolveTransition();
                case SlideTransition.Split:
                    return new SplitTransition();
                case SlideTransition.RandomBars:
                    return new RandomBarsTransition();
                case SlideTransition.ShapeCircle:
                    // The initializer runs after the constructor has set Circle, so the shape
                    // named here wins. For example, ShapeDiamond produces Diamond, whose
                    // SlideTransition getter reports ShapeDiamond back.
                    return new ShapeTransition {ShapeType = ShapeType.Circle};
                case SlideTransition.ShapeDiamond:
                    return new ShapeTransition {ShapeType = ShapeType.Diamond};
                case SlideTransition.ShapePlus:
                    return new ShapeTransition {ShapeType = ShapeType.Plus};
                case SlideTransition.ShapeIn:
                    return new ShapeTransition {ShapeType = ShapeType.In};
                case SlideTransition.ShapeOut:
                    return new ShapeTransition {ShapeType = ShapeType.Out};
                case SlideTransition.Zoom:
                    return new ZoomTransition();
                case SlideTransition.Checkerboard:
                    return new CheckerboardTransition();
                case SlideTransition.Blinds:
                    return new BlindsTransition();
                case SlideTransition.Clock:
                    return new ClockTransition();
                default:
                    throw new System.NotImplementedException();
            }
        }
        public ITransition CreateTransition(ModelElement transitionModel)
        {
            // Matches on the runtime type of the model. A null model matches no type pattern, so
            // it reaches the default case and throws NotImplementedException.
            switch (transitionModel)
            {
                case NoneTransitionModel noneTransitionModel:
                    return new NoneTransition(noneTransitionModel);
                case FadeTransitionModel fadeTransitionModel:
                    return new FadeTransition(fadeTransitionModel);
                case CoverTransitionModel coverTransitionModel:
                    return new CoverTransition(coverTransitionModel);
                case UncoverTransitionModel uncoverTransitionModel:
                    return new UncoverTransition(uncoverTransitionModel);
                case NewsflashTransitionModel newsflashTransitionModel:
                    return new NewsflashTransition(newsflashTransitionModel);
                case PushTransitionModel pushTransitionModel:
                    return new PushTransition(pushTransitionModel);
                case DissolveTransitionModel dissolveTransitionModel:
                    return new DissolveTransition(dissolveTransitionModel);
                case SplitTransitionModel splitTransitionModel:
                    return new SplitTransition(splitTransitionModel);
                case RandomBarsTransitionModel randomBarsTransitionModel:
                    return new RandomBarsTransition(randomBarsTransitionModel);
                case ShapeTransitionModel shapeTransitionModel:
                    // One model type covers all five shapes. The shape is taken from the model
                    // rather than set here.
                    return new ShapeTransition(shapeTransitionModel);
                case ZoomTransitionModel zoomTransitionModel:
                    return new ZoomTransition(zoomTransitionModel);
                case CheckerboardTransitionModel checkerboardTransitionModel:
                    return new CheckerboardTransition(checkerboardTransitionModel);
                case BlindsTransitionModel blindsTransitionModel:
                    return new BlindsTransition(blindsTransitionModel);
                case ClockTransitionModel clockTransitionModel:
                    return new ClockTransition(clockTransitionModel);
                default:
                    throw new System.NotImplementedException();
            }
        }
    }
}
