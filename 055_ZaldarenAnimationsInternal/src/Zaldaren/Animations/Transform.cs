/*
 * Builds System.Drawing matrices that convert between stage coordinates and a stage object's local
 * space, using the chain of its bwStageObject ancestors. Both transforms walk the same ancestor
 * list; the local-to-stage one applies each ancestor's offset and rotation about its pivot from
 * outermost inward. The stage-to-local one goes from innermost outward, undoing each rotation and
 * translating by the rotated origin.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Animations;

public static class Transform
{
    public static Matrix CreateStageToLocalTransformMatrix(bwStageObject targetObject)
    {
        List<bwStageObject> stageObjectPath = Transform.CreateStageObjectPathToTarget(targetObject);
        Matrix matrix = new ();
        for (int index = stageObjectPath.Count - 1; index >= 0; --index)
        {
            bwStageObject bwStageObject = stageObjectPath[index];
            RectangleF rect = new (bwStageObject.XPos, bwStageObject.YPos, bwStageObject.Width, bwStageObject.Height);
            // Rotates the object's top-left corner about its pivot (position plus
            // RotateXPos/RotateYPos) by Rotation, giving where its local origin lands on the
            // parent.
            PointF pointF = ImagingHelper.RotatePoint(rect.Location, new PointF(bwStageObject.XPos + (float)bwStageObject.RotateXPos, bwStageObject.YPos + (float)bwStageObject.RotateYPos), bwStageObject.Rotation);
            matrix.Rotate(-bwStageObject.Rotation);
            matrix.Translate(-pointF.X, -pointF.Y);
        }
        return matrix;
    }

    internal static Matrix CreateLocalToStageTransformMatrix(bwStageObject targetObject)
    {
        List<bwStageObject> stageObjectPath = Transform.CreateStageObjectPathToTarget(targetObject);
        Matrix matrix = new ();
        for (int index = 0; index < stageObjectPath.Count; ++index)
        {
            bwStageObject bwStageObject = stageObjectPath[index];
            matrix.Translate(bwStageObject.XPos, bwStageObject.YPos);
            matrix.RotateAt(bwStageObject.Rotation, new PointF((float)bwStageObject.RotateXPos, (float)bwStageObject.RotateYPos));
        }
        return matrix;
    }

    private static List<bwStageObject> CreateStageObjectPathToTarget(bwStageObject targetObject)
    {
        List<bwStageObject> stageObjectPath = new List<bwStageObject>();
        // Stops at the first parent that is not a bwStageObject. The target itself is never
        // included, so a top-level object gives an empty list and an identity matrix.
        while (targetObject.ObjectParent is bwStageObject)
        {
            stageObjectPath.Insert(0, (bwStageObject) targetObject.ObjectParent);
            targetObject = (bwStageObject) targetObject.ObjectParent;
        }
        return stageObjectPath;
    }
}
