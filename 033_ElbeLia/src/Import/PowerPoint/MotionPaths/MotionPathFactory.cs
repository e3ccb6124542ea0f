/*
 * Maps a motion-animation kind to a new motion-path shape bound to the shape being animated. Each
 * case asks ShapeFactory for the matching path interface and passes an initializer that receives
 * the animated shape and true. The closed-shape kinds share one interface and differ only in the
 * path type they pass.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Enums;

namespace ElbeLia.Import.PowerPoint.MotionPaths
{
    public static class MotionPathFactory
    {
        public static IMotionPath CreateMotionPath(ShapeMotionAnimation motionAnimation, IShape shapeToAnimate)
        {
            IMotionPath motionPath;
            switch (motionAnimation)
            {
                case ShapeMotionAnimation.Line:
                    motionPath = ShapeFactory.CreateShape<ILineMotionPath>((shape) => shape.Initialize(shapeToAnimate, true));
                    break;
                case ShapeMotionAnimation.Arc:
                    motionPath = ShapeFactory.CreateShape<IArcMotionPath>((shape) => shape.Initialize(shapeToAnimate, true));
                    break;
                case ShapeMotionAnimation.Turn:
                    motionPath = ShapeFactory.CreateShape<ITurnMotionPath>((shape) => shape.Initialize(shapeToAnimate, true));
                    break;
                case ShapeMotionAnimation.Diamond:
                    // Diamond, Hexagon, Parallelogram and Triangle all build an IShapeMotionPath,
                    // and only the ShapeMotionPathType argument tells them apart. A further closed
                    // shape therefore needs its own case here with its own type value.
                    motionPath = ShapeFactory.CreateShape<IShapeMotionPath>((shape) => shape.Initialize(shapeToAnimate, ShapeMotionPathType.Diamond, true));
                    break;
                case ShapeMotionAnimation.Hexagon:
                    motionPath = ShapeFactory.CreateShape<IShapeMotionPath>((shape) => shape.Initialize(shapeToAnimate, ShapeMotionPathType.Hexagon, true));
                    break;
                case ShapeMotionAnimation.Parallelogram:
                    motionPath = ShapeFactory.CreateShape<IShapeMotionPath>((shape) => shape.Initialize(shapeToAnimate, ShapeMotionPathType.Parallelogram, true));
                    break;
                case ShapeMotionAnimation.Triangle:
                    motionPath = ShapeFactory.CreateShape<IShapeMotionPath>((shape) => shape.Initialize(shapeToAnimate, ShapeMotionPathType.Triangle, true));
                    break;
                case ShapeMotionAnimation.Custom:
                    motionPath = ShapeFactory.CreateShape<ICustomMotionPath>((shape) => shape.Initialize(shapeToAnimate, true));
                    break;
                default:

                    // Any other ShapeMotionAnimation value, including a number cast to the enum
                    // with no case above, throws NotImplementedException, so no path is returned
                    // for it.
                    throw new NotImplementedException();
            }

            return motionPath;
        }
    }
}
