/*
 * Creates straight-line motion path nodes from PowerPoint line presets. Create maps the preset to
 * one of four directions, reads the path text from the timing node, and passes both to the base
 * class along with the Lines motion kind.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Enums;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.Animations;

using Import.PowerPoint.OpenXml;

internal sealed class LineMotionPathNode : DirectionMotionPathNode
{
    public static LineMotionPathNode Create(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, MotionPathPreset motionPathPreset)
    {
        // The direction comes from the preset argument alone, not from the timing node.
        var direction = DirectionFromMotionPathPreset(motionPathPreset);
        var pathText = PathTextFromCommonTimeNode(commonTimeNode);

        return new LineMotionPathNode(parentNode, startTime, commonTimeNode, direction, pathText);
    }

    /// <summary>
    /// Only the four line presets are mapped. Any other value goes through AssertFailWithValue,
    /// with Down as the value used.
    /// </summary>
    private static MotionPathDirection DirectionFromMotionPathPreset(MotionPathPreset motionPathPreset)
    {
        return motionPathPreset switch
        {
            MotionPathPreset.LineDown => MotionPathDirection.Down,
            MotionPathPreset.LineLeft => MotionPathDirection.Left,
            MotionPathPreset.LineRight => MotionPathDirection.Right,
            MotionPathPreset.LineUp => MotionPathDirection.Up,
            _ => PowerPointImportLog.AssertFailWithValue(MotionPathDirection.Down, "Unexpected motion path direction preset"),
        };
    }
    
    /// <summary>
    /// The constructor is private, so instances are created only through Create.
    /// </summary>
    private LineMotionPathNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, MotionPathDirection direction, string pathText)
        : base(parentNode, startTime, commonTimeNode, ShapeMotionAnimation.Lines, direction, pathText)
    {
    }
}
