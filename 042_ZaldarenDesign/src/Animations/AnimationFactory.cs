/*
 * Builds shape animation objects in two ways: from a ShapeAnimation kind chosen in the designer,
 * and from a stored XML element whose local name selects the class. The kind-based path runs
 * through the non-generic CreateAnimation. The generic overload and CreateAnimationWithDirection
 * sit on top of it: the first narrows the result by type, and the second then sets a direction.
 * The XML path passes the element and context to each class's own XML constructor, which reads the
 * rest of the element. Both switches throw NotImplementedException for anything they do not list,
 * so a new animation class needs a case in each.
 */
using System;
using System.Xml.Linq;
using Zaldaren.Design.Animations;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Animations
{
    /// <summary>
    /// Holds no fields, so a single instance can serve any number of calls.
    /// </summary>
    sealed class AnimationFactory : IAnimationFactory
    {
        /// <summary>
        /// The kind must map to a class that implements IShapeDirectionAnimation. For None, or for
        /// a kind whose class does not, the cast below gives null and null is returned.
        /// </summary>
        public IShapeDirectionAnimation CreateAnimationWithDirection(ShapeAnimation shapeAnimation, Enums.Direction direction, bool exit = false)
        {
            IShapeDirectionAnimation a = CreateAnimation<IShapeDirectionAnimation>(shapeAnimation, exit);
            // The direction is set after construction, so it replaces any constructor default,
            // such as the Down that a new FlyAnimation starts with.
            if (a != null)
                a.Direction = direction;
            return a;
        }

        /// <summary>
        /// Narrows with as, so None, or a kind whose object is not a T, yields null instead of
        /// throwing. Kinds with no case still throw from the switch.
        /// </summary>
        public T CreateAnimation<T>( ShapeAnimation shapeAnimation, bool exit = false ) where T : class, IShapeAnimation
        {
            return CreateAnimation( shapeAnimation, exit ) as T;
        }

        /// <summary>
        /// Only Fly, Float and Shape receive the exit flag; every other kind is built the same for
        /// entrance and exit, and None returns null without error.
        /// </summary>
        public IShapeAnimation CreateAnimation( ShapeAnimation entranceAnimation, bool exit = false )
        {
            IShapeAnimation entrance;
            switch (entranceAnimation)
            {
                case ShapeAnimation.None:
                    entrance = null;
                    break;
                case ShapeAnimation.Fade:
                    entrance = new FadeAnimation();
                    break;
                case ShapeAnimation.Fly:
                    // With exit set, the fly's easing direction is In instead of Out, as set in
                    // the FlyAnimation constructor.
                    entrance = new FlyAnimation(exit);
                    break;
                case ShapeAnimation.Spin:
                    entrance = new SpinAnimation();
                    break;
                case ShapeAnimation.GrowAndTurn:
                    entrance = new GrowAndTurnAnimation();
                    break;
                case ShapeAnimation.Float:
                    // With exit set, the float starts descending instead of ascending, which makes
                    // its AnimationType FloatOut.
                    entrance = new FloatAnimation(exit);
                    break;
                case ShapeAnimation.Split:
                    entrance = new SplitAnimation();
                    break;
                case ShapeAnimation.Wipe:
                    entrance = new WipeAnimation();
                    break;
                case ShapeAnimation.Shape:
                    entrance = new ShapeMaskAnimation(exit);
                    break;
                case ShapeAnimation.Wheel:
                    entrance = new WheelAnimation();
                    break;
                case ShapeAnimation.RandomBars:
                    entrance = new RandomBarsAnimation();
                    break;
                case ShapeAnimation.Zoom:
                    entrance = new ZoomAnimation();
                    break;
                case ShapeAnimation.Swivel:
                    entrance = new SwivelAnimation();
                    break;
                case ShapeAnimation.Bounce:
                    entrance = new BounceAnimation();
                    break;
                case ShapeAnimation.SpinAndGrow:
                    entrance = new SpinAndGrowAnimation();
                    break;
                case ShapeAnimation.GrowShrink:
                    entrance = new GrowShrinkAnimation();
                    break;
                // Reached by any ShapeAnimation value that has no case above.
                default:
                    throw new NotImplementedException();
            }
            return entrance;
        }

        /// <summary>
        /// Only the element's local name picks the class and its namespace is ignored. There is no
        /// case for None, so an element whose name matches no listed class throws.
        /// </summary>
        public IShapeAnimation CreateAnimation(XElement xelement, IXContext context)
        {
            IShapeAnimation entrance;
            // The case labels are the classes' LocalName constants, which each shown class also
            // returns as its XName, so the names matched here are the names those classes report.
            switch (xelement.Name.LocalName)
            {
                case FadeAnimation.LocalName:
                    entrance = new FadeAnimation( xelement, context );
                    break;
                case FlyAnimation.LocalName:
                    entrance = new FlyAnimation( xelement, context );
                    break;
                case SpinAnimation.LocalName:
                    entrance = new SpinAnimation( xelement, context );
                    break;
                case GrowAndTurnAnimation.LocalName:
                    entrance = new GrowAndTurnAnimation( xelement, context );
                    break;
                case FloatAnimation.LocalName:
                    entrance = new FloatAnimation( xelement, context );
                    break;
                case SplitAnimation.LocalName:
                    entrance = new SplitAnimation( xelement, context );
                    break;
                case WipeAnimation.LocalName:
                    entrance = new WipeAnimation( xelement, context );
                    break;
                case ShapeMaskAnimation.LocalName:
                    entrance = new ShapeMaskAnimation( xelement, context );
                    break;
                case WheelAnimation.LocalName:
                    entrance = new WheelAnimation( xelement, context );
                    break;
                case RandomBarsAnimation.LocalName:
                    entrance = new RandomBarsAnimation( xelement, context );
                    break;
                case ZoomAnimation.LocalName:
                    entrance = new ZoomAnimation( xelement, context );
                    break;
                case SwivelAnimation.LocalName:
                    entrance = new SwivelAnimation( xelement, context );
                    break;
                case BounceAnimation.LocalName:
                    entrance = new BounceAnimation( xelement, context );
                    break;
                case SpinAndGrowAnimation.LocalName:
                    entrance = new SpinAndGrowAnimation( xelement, context );
                    break;
                case GrowShrinkAnimation.LocalName:
                    entrance = new GrowShrinkAnimation( xelement, context );
                    break;
                default:
                    throw new NotImplementedException();
            }
            return entrance;
        }

    }
}
