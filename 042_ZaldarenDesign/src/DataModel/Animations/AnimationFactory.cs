/*
 * Creates designer shape animations in three ways: from a ShapeAnimation kind for a new animation,
 * from an XML element by its local name when loading markup, and from an existing model object by
 * its runtime type. All three paths map to the same fifteen concrete classes through the matching
 * constructor, and input they do not match throws NotImplementedException. Only Fly, Float and
 * ShapeMask receive the exit flag; the other kinds ignore it. The generic and direction helpers
 * build on the enum path.
 */
using System;
using Zaldaren.DataModel;
using Zaldaren.Design.Animations;
using Zaldaren.DataModel.Animations;
using Zaldaren.DataModel.Enums;
using Zaldaren.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.DataModel.Animations
{
    internal sealed class AnimationFactory : IAnimationFactory
    {
        /// <summary>
        /// Expects a kind whose class implements IShapeDirectionAnimation, such as Fade, Fly,
        /// GrowAndTurn or GrowShrink. For other kinds the cast returns null before Direction is
        /// set.
        /// </summary>
        public IShapeDirectionAnimation CreateAnimationWithDirection(ShapeAnimation shapeAnimation, Direction direction, bool exit = false)
        {
            IShapeDirectionAnimation animation = CreateAnimation<IShapeDirectionAnimation>(shapeAnimation, exit);
            animation.Direction = direction;
            return animation;
        }

        public T CreateAnimation<T>(ShapeAnimation shapeAnimation, bool exit = false) where T : class, IShapeAnimation
        {
            // The as cast returns null instead of throwing when the created class does not
            // implement T. ShapeAnimation.None also returns null here.
            return CreateAnimation(shapeAnimation, exit) as T;
        }

        public IShapeAnimation CreateAnimation(ShapeAnimation entranceAnimation, bool exit = false)
        {
            switch (entranceAnimation)
            {
                // None means no animation. It is the only kind that returns null instead of an
                // object.
                case ShapeAnimation.None:
                    return null;
                case ShapeAnimation.Fade:
                    return new FadeAnimation();
                case ShapeAnimation.Fly:
                    // Fly, Float and ShapeMask take the exit flag; Fly uses it to choose its
                    // easing direction.
                    return new FlyAnimation(exit);
                case ShapeAnimation.Spin:
                    return new SpinAnimation();
                case ShapeAnimation.GrowAndTurn:
                    return new GrowAndTurnAnimation();
                case ShapeAnimation.Float:
                    return new FloatAnimation(exit);
                case ShapeAnimation.Split:
                    return new SplitAnimation();
                case ShapeAnimation.Wipe:
                    return new WipeAnimation();
                case ShapeAnimation.Shape:
                    return new ShapeMaskAnimation(exit);
                case ShapeAnimation.Wheel:
                    return new WheelAnimation();
                case ShapeAnimation.RandomBars:
                    return new RandomBarsAnimation();
                case ShapeAnimation.Zoom:
                    return new ZoomAnimation();
                case ShapeAnimation.Swivel:
                    return new SwivelAnimation();
                case ShapeAnimation.Bounce:
                    return new BounceAnimation();
                case ShapeAnimation.SpinAndGrow:
                    return new SpinAndGrowAnimation();
                case ShapeAnimation.GrowShrink:
                    return new GrowShrinkAnimation();
                default:
                    // Reached for any enum value that has no case above.
                    throw new NotImplementedException();
            }
        }

        public IShapeAnimation CreateAnimation(XElement xelement, IXContext context)
        {
            // Matches only the local name, so the XML namespace is ignored and the comparison is
            // case-sensitive: "Fade" would throw where "fade" succeeds.
            switch (xelement.Name.LocalName)
            {
                case "fade":
                    return new FadeAnimation(xelement, context);
                case "fly":
                    return new FlyAnimation(xelement, context);
                case "spin":
                    return new SpinAnimation(xelement, context);
                case "growTurn":
                    return new GrowAndTurnAnimation(xelement, context);
                case "float":
                    return new FloatAnimation(xelement, context);
                case "split":
                    return new SplitAnimation(xelement, context);
                case "wipe":
                    return new WipeAnimation(xelement, context);
                case "shpMask":
                    return new ShapeMaskAnimation(xelement, context);
                case "wheel":
                    return new WheelAnimation(xelement, context);
                case "random":
                    return new RandomBarsAnimation(xelement, context);
                case "zoom":
                    return new ZoomAnimation(xelement, context);
                case "swivel":
                    return new SwivelAnimation(xelement, context);
                case "bounce":
                    return new BounceAnimation(xelement, context);
                case "spinGrow":
                    return new SpinAndGrowAnimation(xelement, context);
                case "growShrink":
                    return new GrowShrinkAnimation(xelement, context);
                default:
                    // An unknown element name throws rather than returning null.
                    throw new NotImplementedException();

            }
        }

        public IShapeAnimation CreateAnimation(ModelElement model)
        {
            // Cases are tested from top to bottom, and a model that matches more than one type
            // pattern takes the first match. SpinAndGrowAnimationModel comes before
            // SpinAnimationModel, so reordering them could change which class wraps a model.
            switch (model)
            {
                case FadeAnimationModel fade:
                    return new FadeAnimation(fade);

                case FlyAnimationModel fly:
                    return new FlyAnimation(fly);

                case SpinAndGrowAnimationModel spinGrow:
                    return new SpinAndGrowAnimation(spinGrow);

                case SpinAnimationModel spin:
                    return new SpinAnimation(spin);

                case GrowAndTurnAnimationModel growTurn:
                    return new GrowAndTurnAnimation(growTurn);

                case FloatAnimationModel @float:
                    return new FloatAnimation(@float);

                case SplitAnimationModel split:
                    return new SplitAnimation(split);

                case WipeAnimationModel wipe:
                    return new WipeAnimation(wipe);

                case ShapeMaskAnimationModel shpMask:
                    return new ShapeMaskAnimation(shpMask);

                case WheelAnimationModel wheel:
                    return new WheelAnimation(wheel);

                case RandomBarsAnimationModel random:
                    return new RandomBarsAnimation(random);

                case ZoomAnimationModel zoom:
                    return new ZoomAnimation(zoom);

                case SwivelAnimationModel swivel:
                    return new SwivelAnimation(swivel);

                case BounceAnimationModel bounce:
                    return new BounceAnimation(bounce);

                case GrowShrinkAnimationModel growShrink:
                    return new GrowShrinkAnimation(growShrink);

                default:
                    // A null model also lands here, because a type pattern never matches null.
                    throw new NotImplementedException();
            }

        }
    }
}
