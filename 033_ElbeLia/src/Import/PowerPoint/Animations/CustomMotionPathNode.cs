/*
 * Builds a freeform motion path from a time node's VML path text. The path points are placed on
 * the shape. Create reads the path text, and the base class creates the motion path object. This
 * override then requires that object to be a custom path. It sets the path type and the points: it
 * converts the VML points with the presentation size and shifts each one by the center of the
 * shape.
 */
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Drawing;
using ElbeLia.Import.Common;
using ElbeLia.Import.PowerPoint.MotionPaths;
using DocumentFormat.OpenXml.Presentation;
using System;
using System.Drawing;
using System.Linq;

namespace ElbeLia.Import.PowerPoint.Animations;

internal sealed class CustomMotionPathNode : MotionPathNode
{
    public static CustomMotionPathNode Create(
        ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode)
    {
        var pathText = PathTextFromCommonTimeNode(commonTimeNode);
        return new CustomMotionPathNode(parentNode, startTime, commonTimeNode, pathText);
    }

    private CustomMotionPathNode(
        ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode,
        string pathText) : base(
            parentNode, startTime, commonTimeNode, ShapeMotionAnimation.Freeform,
            pathText)
    {
    }

    protected override IMotionPath? CreateStorylineMotionPath(
        ImportResizeOptions importResizeOptions, IShape storylineShape)
    {
        // Throws if the base class makes anything other than a custom path, because the settings
        // below only exist there.
        if (base.CreateStorylineMotionPath(
            importResizeOptions, storylineShape) is not ICustomMotionPath storylineMotionPath)
        {
            throw new Exception("Invalid motion path type");
        }
        storylineMotionPath.CenterPath = false;
        storylineMotionPath.PathType = MotionPathHelper.PathTypeFromVml(PathText);
        var pathPoints = MotionPathHelper.PathPointsFromVml(
            PathText, importResizeOptions.PresentationSize, storylineMotionPath.PathType);
        var shapeCenter = storylineShape.Location.Center();
        // The converted points are taken as offsets from the shape's center. For example, (10, -5)
        // on a shape centered at (200, 100) becomes (210, 95).
        var adjustedPathPoints = pathPoints.Select(point => new PointF(
            point.X + shapeCenter.X, point.Y + shapeCenter.Y));
        storylineMotionPath.PathPoints = adjustedPathPoints.ToArray();
        return storylineMotionPath;
    }
}
