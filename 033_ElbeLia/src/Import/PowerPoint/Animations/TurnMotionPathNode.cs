/*
 * Builds the import node for a turn motion path from a PowerPoint timing node. Create maps the
 * motion path preset to one of four directions and reads the path text from the node. The private
 * constructor hands both to the DirectionMotionPathNode base, together with
 * ShapeMotionAnimation.Turns as the animation kind.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Animations;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Presentation;
using CommonPath = DocumentFormat.OpenXml.Drawing.Path;

namespace ElbeLia.Import.PowerPoint.Animations
{
    internal sealed class TurnMotionPathNode : DirectionMotionPathNode
    {
        public static TurnMotionPathNode Create(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, MotionPathPreset motionPathPreset)
        {
            var direction = DirectionFromMotionPathPreset(motionPathPreset);
            var pathText = MotionPathNode.PathTextFromCommonTimeNode(commonTimeNode);
            return new TurnMotionPathNode(parentNode, startTime, commonTimeNode, direction, pathText);
        }

        private static MotionPathDirection DirectionFromMotionPathPreset(MotionPathPreset motionPathPreset)
        {
          switch (motionPathPreset)
          {
            // The mapping is one to one for the four turn presets. For example, TurnUpRight gives
            // MotionPathDirection.UpRight.
            case MotionPathPreset.TurnDown:
              return MotionPathDirection.Down;

            case MotionPathPreset.TurnDownRight:
              return MotionPathDirection.DownRight;

            case MotionPathPreset.TurnUp:
              return MotionPathDirection.Up;

            case MotionPathPreset.TurnUpRight:
              return MotionPathDirection.UpRight;

            // Any preset other than the four turn presets goes to AssertFailWithValue, with Down
            // supplied as the fallback direction.
            default:
              return PowerPointImportLog.AssertFailWithValue(MotionPathDirection.Down, $"Unexpected motion path direction preset");
          }
        }

        private TurnMotionPathNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, MotionPathDirection direction, string pathText)
            : base(parentNode, startTime, commonTimeNode, ShapeMotionAnimation.Turns, direction, pathText)
        {

        }
    }
}
