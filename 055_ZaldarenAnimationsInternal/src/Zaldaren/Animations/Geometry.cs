/*
 * Describes where a stage object sits as an immutable set: bounds, bounding box, rotation angle
 * and rotated origin. The local factory uses only the object's own bounds and rotation. The stage
 * factory walks the ObjectParent chain, stopping at the first parent that is not a bwStageObject,
 * and maps the box and origin through the local-to-stage matrix.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using System;
using System.Drawing;

namespace Zaldaren.Animations;

public sealed class Geometry
{
    public RectangleF Bounds { get; }

    public RectangleF BoundingBox { get; }

    public float RotationDegrees { get; }
    public PointF RotatedOrigin { get; }

    public Geometry(RectangleF bounds, RectangleF boundingBox, float rotationDegrees, PointF rotatedOrigin)
    {
        Bounds = bounds;
        BoundingBox = boundingBox;
        RotationDegrees = rotationDegrees;
        RotatedOrigin = rotatedOrigin;
    }

    /// <summary>
    /// The rotation origin is Bounds location plus RotateXPos and RotateYPos. For example, bounds
    /// at (10, 20) with offsets 50 and 25 give (60, 45). The box and the rotated top-left corner
    /// are both turned about that point.
    /// </summary>
    internal static Geometry CreateLocalGeometry(bwStageObject stageObject)
    {
        var rotationOrigin = new PointF(
            stageObject.Bounds.Location.X + (float)stageObject.RotateXPos,
            stageObject.Bounds.Location.Y + (float)stageObject.RotateYPos);

        return new Geometry(
            stageObject.Bounds,
            ImagingHelper.RotateRectangle(stageObject.Bounds, stageObject.Rotation, rotationOrigin),
            stageObject.Rotation,
            ImagingHelper.RotatePoint(stageObject.Bounds.Location, rotationOrigin, stageObject.Rotation));
    }

    internal static Geometry CreateStageGeometry(bwStageObject stageObject)
    {
        return new Geometry(
            CalculateStageBounds(stageObject),
            CalculateStageBoundingBox(stageObject),
            CalculateStageRotationDegrees(stageObject),
            CalculateStageRotatedOrigin(stageObject));
    }

    /// <summary>
    /// Adds each ancestor's location to a copy of the bounds; RectangleF is a struct, so Offset
    /// never changes the object. Example: (5, 5) inside (100, 50) inside (10, 10) gives (115, 65)
    /// with the same size, and parent rotation is not applied.
    /// </summary>
    private static RectangleF CalculateStageBounds(bwStageObject stageObject)
    {
        var bounds = stageObject.Bounds;

        for (var parent = stageObject.ObjectParent as bwStageObject; parent is not null; parent = parent.ObjectParent as bwStageObject)
        {
            bounds.Offset(parent.Bounds.Location);
        }

        return bounds;
    }

    private static RectangleF CalculateStageBoundingBox(bwStageObject stageObject)
    {
        PointF[] points =
        [
            new(stageObject.Bounds.Left, stageObject.Bounds.Top),
            new(stageObject.Bounds.Left, stageObject.Bounds.Bottom),
            new(stageObject.Bounds.Right, stageObject.Bounds.Top),
            new(stageObject.Bounds.Right, stageObject.Bounds.Bottom),
        ];

        // The corners are read back from the same array afterwards, so this call must rewrite it
        // in place.
        Transform.CreateLocalToStageTransformMatrix(stageObject).TransformPoints(points);

        return RectangleF.FromLTRB(
            Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X)),
            Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y)),
            Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X)),
            Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y)));
    }

    /// <summary>
    /// Sums rotations without wrapping: 30, 45 and 300 give 375, not 15.
    /// </summary>
    private static float CalculateStageRotationDegrees(bwStageObject stageObject)
    {
        var rotation = stageObject.Rotation;

        for (var parent = stageObject.ObjectParent as bwStageObject; parent is not null; parent = parent.ObjectParent as bwStageObject)
        {
            rotation += parent.Rotation;
        }

        return rotation;
    }

    /// <summary>
    /// Maps the Bounds top-left corner, not the RotateXPos/RotateYPos point, through the matrix.
    /// </summary>
    private static PointF CalculateStageRotatedOrigin(bwStageObject stageObject)
    {
        PointF[] points = [stageObject.Bounds.Location];

        Transform.CreateLocalToStageTransformMatrix(stageObject).TransformPoints(points);

        return points[0];
    }
}
