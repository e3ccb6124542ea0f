/*
 * Imports the arc motion path presets. Create turns the preset into a direction and reads the path
 * text from the time node. It then passes both, with the Arcs motion type, to the shared
 * DirectionMotionPathNode base.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.Animations;

internal sealed class ArcMotionPathNode : DirectionMotionPathNode
{
    public static ArcMotionPathNode Create(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, MotionPathPreset motionPathPreset)
    {
        MotionPathDirection direction = DirectionFromMotionPathPreset(motionPathPreset);
        string pathText = PathTextFromCommonTimeNode(commonTimeNode);

        return new ArcMotionPathNode(parentNode, startTime, commonTimeNode, direction, pathText);
    }

    /// <summary>
    /// Only the four arc presets are expected. Any other value asserts and falls back to Down so
    /// the import can continue.
    /// </summary>
    private static MotionPathDirection DirectionFromMotionPathPreset(MotionPathPreset motionPathPreset)
    {
        switch (motionPathPreset)
        {
            case MotionPathPreset.ArcDown:
                return MotionPathDirection.Down;
            case MotionPathPreset.ArcLeft:
                return MotionPathDirection.Left;
            case MotionPathPreset.ArcRight:
                return MotionPathDirection.Right;
            case MotionPathPreset.ArcUp:
                return MotionPathDirection.Up;
            default:
                return PowerPointImportLog.AssertFailWithValue(MotionPathDirection.Down, "Unexpected motion path direction preset");
        }
    }

    /// <summary>
    /// The constructor is private, so Create is the only way in and the direction always comes from
    /// a preset.
    /// </summary>
    private ArcMotionPathNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, MotionPathDirection direction, string pathText)
        : base(parentNode, startTime, commonTimeNode, ShapeMotionAnimation.Arcs, direction, pathText)
    {
    }
}
