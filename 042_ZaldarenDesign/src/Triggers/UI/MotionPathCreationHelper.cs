using Zaldaren.Design.Animations;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// Makes the motion path that a "move along path" trigger asks for, on the shape the trigger
/// moves, and points the trigger at it.
/// </summary>
public static class MotionPathCreationHelper
{
    /// <summary>
    /// Creates a motion path of the preset kind for the shape (played by the trigger, so with no
    /// default timeline trigger of its own) and stores its Guid in the trigger's data. Drawn kinds
    /// (freeform, scribble, curve) need the user to draw them on the stage, so none is made for
    /// them here: false, as for Default.
    /// </summary>
    public static bool CreateMotionPath(ShapeMotionAnimation animation, IShape shape, ITriggerBase trigger)
    {
        IShape motionPath = animation switch
        {
            ShapeMotionAnimation.Lines => ShapeFactory.CreateShape<ILineMotionPath>(path => path.Initialize(shape, false)),
            ShapeMotionAnimation.Arcs => ShapeFactory.CreateShape<IArcMotionPath>(path => path.Initialize(shape, false)),
            ShapeMotionAnimation.Turns => ShapeFactory.CreateShape<ITurnMotionPath>(path => path.Initialize(shape, false)),
            ShapeMotionAnimation.Circle => ShapeFactory.CreateShape<IShapeMotionPath>(path => path.Initialize(shape, ShapeMotionPathType.Circle, false)),
            ShapeMotionAnimation.Square => ShapeFactory.CreateShape<IShapeMotionPath>(path => path.Initialize(shape, ShapeMotionPathType.Square, false)),
            ShapeMotionAnimation.EqualTriangle => ShapeFactory.CreateShape<IShapeMotionPath>(path => path.Initialize(shape, ShapeMotionPathType.EqualTriangle, false)),
            ShapeMotionAnimation.Trapezoid => ShapeFactory.CreateShape<IShapeMotionPath>(path => path.Initialize(shape, ShapeMotionPathType.Trapezoid, false)),
            _ => null
        };

        if (motionPath == null || trigger?.Data == null)
        {
            return false;
        }

        trigger.Data.MotionPathGuid = motionPath.Guid;
        return true;
    }
}
