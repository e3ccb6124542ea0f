/*
 * Builds a motion-path node for the geometric shape presets. The factory maps the preset to a
 * motion type and reads the path text through the MotionPathNode helper, then the private
 * constructor passes both to the base. Placement, direction and triggers are left to the base
 * class defaults.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Design.Shapes.MotionPaths;
using DocumentFormat.OpenXml.Presentation;
using System;

namespace ElbeLia.Import.PowerPoint.Animations;

internal sealed class ShapeMotionPathNode : MotionPathNode
{
    /// <summary>
    /// The preset is mapped first, so a non-shape preset throws before the AnimateMotion lookup. A
    /// missing AnimateMotion throws in PathTextFromCommonTimeNode.
    /// </summary>
    public static ShapeMotionPathNode Create(ContainerNode parentNode, uint? startTime,
        CommonTimeNode commonTimeNode, MotionPathPreset motionPathPreset)
    {
        var motionAnimation = MotionTypeFromMotionPathPreset(motionPathPreset);
        var pathText = PathTextFromCommonTimeNode(commonTimeNode);
        return new ShapeMotionPathNode(parentNode, startTime, commonTimeNode, motionAnimation, pathText);
    }

    /// <summary>
    /// Only four presets are accepted. ShapeSquare, for example, becomes Square, which
    /// CreateMotionPath builds as an IShapeMotionPath of type Square.
    /// </summary>
    private static ShapeMotionAnimation MotionTypeFromMotionPathPreset(MotionPathPreset motionPathPreset)
    {
        return motionPathPreset switch
        {
            MotionPathPreset.ShapeCircle => ShapeMotionAnimation.Circle,
            MotionPathPreset.ShapeEqualTriangle => ShapeMotionAnimation.EqualTriangle,
            MotionPathPreset.ShapeSquare => ShapeMotionAnimation.Square,
            MotionPathPreset.ShapeTrapezoid => ShapeMotionAnimation.Trapezoid,
            _ => throw new Exception("Invalid motion path preset")
        };
    }

    /// <summary>
    /// No hook or direction override is present here, so EarlyConfigureMotionPath does nothing and
    /// DirectionOrNull stays null.
    /// </summary>
    private ShapeMotionPathNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode,
        ShapeMotionAnimation motionType, string? pathText) :
        base(parentNode, startTime, commonTimeNode, motionType, pathText) { }
}
