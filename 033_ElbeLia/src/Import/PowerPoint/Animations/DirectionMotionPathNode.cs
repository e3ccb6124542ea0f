/*
 * A motion path node that carries a fixed MotionPathDirection for subclasses to supply. The
 * direction is shown to the base class through DirectionOrNull. Before the path is set up further,
 * EarlyConfigureMotionPath copies the direction onto the path.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Enums;
using DocumentFormat.OpenXml.Presentation;
using System;

namespace ElbeLia.Import.PowerPoint.Animations;

internal class DirectionMotionPathNode : MotionPathNode
{
    public MotionPathDirection Direction { get; }

    protected override MotionPathDirection? DirectionOrNull => Direction;

    protected DirectionMotionPathNode(
        ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode,
        ShapeMotionAnimation motionType, MotionPathDirection direction,
        string pathText) : base(
            parentNode, startTime, commonTimeNode, motionType, pathText)
    {
        Direction = direction;
    }

    protected override void EarlyConfigureMotionPath(IMotionPath motionPath)
    {
        // Throws unless the created path supports a direction, so a subclass must pick a motion
        // type that produces one.
        if (motionPath is not IDirectionMotionPath directionMotionPath)
        {
            throw new Exception("Unexpected motion path type");
        }
        directionMotionPath.Direction = Direction;
    }
}
