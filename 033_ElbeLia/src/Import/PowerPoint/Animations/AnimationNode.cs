/*
 * Turns PowerPoint timing XML into animation nodes and applies them to imported shapes.
 * FromPresetCommonTimeNode picks a creator by the preset class, and that creator picks a concrete
 * node's Create factory by the preset id. Unsupported presets log a warning and give null. Any
 * exception thrown while building a node is logged and also gives null, so callers must expect
 * null. The protected constructor takes the run length, the target shape id and an optional
 * paragraph index from the first common behavior. Subclasses apply the effect in
 * AddToStorylineShape and can use ByParagraph and UpdateTimelineForShapeEntrance while doing so.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using ElbeLia.Import.Common;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Shapes;
using ElbeLia.Import.PowerPoint.Text;
using Zaldaren.Timeline.Model;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.Animations;

internal abstract class AnimationNode : TimingNode
{
    /// <summary>
    /// Each concrete node writes its effect onto the storyline shape here, using the import
    /// settings, the timing import, the imported slide shapes keyed by id and the paragraph helper.
    /// </summary>
    public abstract void AddToStorylineShape(
        ImportResizeOptions importResizeOptions, 
        TimingImport timingImport,
        ISlide storylineSlide,
        IShape storylineShape,
        IReadOnlyDictionary<long, ImportedShape> slideImportedShapesById,
        ParagraphHelper paragraphHelper);

    /// <summary>
    /// The same integer presetId is read as a different enum (EntranceExitPreset, EmphasisPreset or
    /// MotionPathPreset) depending on PresetClass. The result is null for media calls, unknown
    /// classes, unsupported presets and any failure.
    /// </summary>
    public static AnimationNode FromPresetCommonTimeNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, int presetId)
    {
        try
        {
            // A missing PresetClass becomes null, falls to the default branch and asserts.
            switch (commonTimeNode.PresetClass.Nullable())
            {
                case TimeNodePresetClassValues.Entrance:
                // Entrance and exit presets share one enum, so both are sent through one dispatch.
                case TimeNodePresetClassValues.Exit:
                    return CreateEntranceExitAnimation(parentNode, startTime, commonTimeNode, presetId);

                case TimeNodePresetClassValues.Emphasis:
                    return CreateEmphasisAnimation(parentNode, startTime, commonTimeNode, presetId);

                case TimeNodePresetClassValues.Path:
                    return CreateMotionPathAnimation(parentNode, startTime, commonTimeNode, presetId);

                case TimeNodePresetClassValues.MediaCall:
                    // Media calls produce no node, and unlike unknown classes they are not
                    // asserted on.
                    return null;

                default:
                    PowerPointImportLog.AssertFail("Invalid PresetClass value");
                    return null;
            }
        }
        catch (Exception ex)
        {
            // Exceptions from the factories, including the constructor's "Cannot get shape ID",
            // end up here, so a bad animation is dropped instead of stopping the import.
            PowerPointImportLog.Exception(ex);
            return null;
        }
    }

    private static AnimationNode CreateEntranceExitAnimation(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, int presetId)
    {
        // Casting an int to an enum never fails. Ids that are not defined in the enum reach the
        // default branch and are logged with their number.
        EntranceExitPreset preset = (EntranceExitPreset)presetId;
        switch (preset)
        {
            case EntranceExitPreset.AppearDisappear:
                // Appear/Disappear is imported as a fade, through its own factory.
                return FadeEntranceExitNode.CreateFromAppearDisappear(parentNode, startTime, commonTimeNode);
            case EntranceExitPreset.Bounce:
                return BounceEntranceExitNode.Create(parentNode, startTime, commonTimeNode);
            case EntranceExitPreset.Fade:
                return FadeEntranceExitNode.CreateFromFade(parentNode, startTime, commonTimeNode);
            case EntranceExitPreset.FloatInOutUp:
            case EntranceExitPreset.FloatInOutDown:
                // Both float directions share one class, and the preset is passed so it can tell
                // up from down.
                return FloatEntranceExitNode.Create(parentNode, startTime, commonTimeNode, preset);
            case EntranceExitPreset.FlyInOut:
                return FlyEntranceExitNode.Create(parentNode, startTime, commonTimeNode);
            case EntranceExitPreset.GrowShrinkAndTurn:
                return GrowAndTurnEntranceExitNode.Create(parentNode, startTime, commonTimeNode);
            case EntranceExitPreset.RandomBars:
                return RandomBarsEntranceExitNode.Create(parentNode, startTime, commonTimeNode);
            case EntranceExitPreset.ShapeBox:
            case EntranceExitPreset.ShapeCircle:
            case EntranceExitPreset.ShapeDiamond:
            case EntranceExitPreset.ShapePlus:
                return ShapeEntranceExitNode.Create(parentNode, startTime, commonTimeNode);
            case EntranceExitPreset.Split:
                return SplitEntranceExitNode.Create(parentNode, startTime, commonTimeNode);
            case EntranceExitPreset.Swivel:
                return SwivelEntranceExitNode.Create(parentNode, startTime, commonTimeNode);
            case EntranceExitPreset.Wheel:
                return WheelEntranceExitNode.Create(parentNode, startTime, commonTimeNode);
            case EntranceExitPreset.Wipe:
                return WipeEntranceExitNode.Create(parentNode, startTime, commonTimeNode);
            case EntranceExitPreset.Zoom:
                return ZoomEntranceExitNode.Create(parentNode, startTime, commonTimeNode);
            default:
                PowerPointImportLog.Logger.Warning("Could not import '{EntranceExitPreset}' entrance/exit animation", preset);
                return null;
        }
    }

    private static AnimationNode CreateEmphasisAnimation(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, int presetId)
    {
        EmphasisPreset preset = (EmphasisPreset)presetId;
        switch (preset)
        {
            case EmphasisPreset.Spin:
                // Spin is imported as a rotate emphasis.
                return RotateEmphasisNode.Create(parentNode, startTime, commonTimeNode);

            case EmphasisPreset.GrowShrink:
                return GrowShrinkEmphasisNode.Create(parentNode, startTime, commonTimeNode);

            case EmphasisPreset.Pulse:
                return PulseEmphasisNode.Create(parentNode, startTime, commonTimeNode);

            case EmphasisPreset.Teeter:
                return TeeterEmphasisNode.Create(parentNode, startTime, commonTimeNode);

            default:
                PowerPointImportLog.Logger.Warning("Could not import '{EmphasisPreset}' emphasis animation", preset);
                return null;
        }
    }

    private static AnimationNode CreateMotionPathAnimation(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, int presetId)
    {
        MotionPathPreset preset = (MotionPathPreset)presetId;
        switch (preset)
        {

            case MotionPathPreset.ArcDown:
            case MotionPathPreset.ArcUp:
            case MotionPathPreset.ArcLeft:
            case MotionPathPreset.ArcRight:
                // The arc preset is passed on so ArcMotionPathNode can turn it into a direction.
                return ArcMotionPathNode.Create(parentNode, startTime, commonTimeNode, preset);

            case MotionPathPreset.CustomPath:
            case MotionPathPreset.ShapeRightTriangle:
            case MotionPathPreset.ShapeDiamond:
            case MotionPathPreset.ShapeHexagon:
            case MotionPathPreset.ShapeOctagon:
            case MotionPathPreset.ShapeParallelogram:
            case MotionPathPreset.ShapePentagon:
            case MotionPathPreset.LoopVertical8:
            case MotionPathPreset.LoopDeLoop:
            case MotionPathPreset.LoopHorizontal8:
                // These presets are passed without a preset value and are imported generically as
                // custom paths. ShapeCircle, ShapeSquare, ShapeTrapezoid and ShapeEqualTriangle go
                // to ShapeMotionPathNode instead.
                return CustomMotionPathNode.Create(parentNode, startTime, commonTimeNode);

            case MotionPathPreset.LineLeft:
            case MotionPathPreset.LineDown:
            case MotionPathPreset.LineRight:
            case MotionPathPreset.LineUp:
                return LineMotionPathNode.Create(parentNode, startTime, commonTimeNode, preset);

            case MotionPathPreset.ShapeCircle:
            case MotionPathPreset.ShapeSquare:
            case MotionPathPreset.ShapeTrapezoid:
            case MotionPathPreset.ShapeEqualTriangle:
                return ShapeMotionPathNode.Create(parentNode, startTime, commonTimeNode, preset);

            case MotionPathPreset.TurnDownRight:
            case MotionPathPreset.TurnUp:
            case MotionPathPreset.TurnDown:
            case MotionPathPreset.TurnUpRight:
                return TurnMotionPathNode.Create(parentNode, startTime, commonTimeNode, preset);

            default:
                PowerPointImportLog.Logger.Warning("Could not import '{MotionPathPreset}' motion path", preset);
                return null;
        }
    }

    /// <summary>
    /// Returns the Duration attribute as given. A missing value, a negative value or a non-numeric
    /// one such as "indefinite" gives 0.
    /// </summary>
    private static uint RunLengthFromCommonTimeNode(CommonTimeNode commonTimeNode)
    {
        string durationString = commonTimeNode?.Duration.Nullable();
        if (!uint.TryParse(durationString, out uint durationValue))
        {
            return 0;
        }

        return durationValue;
    }

    /// <summary>
    /// Converts a behavior's duration into thousandths of durationPerSecond. When the duration is
    /// missing or can't be parsed, it returns 1000, which is one second.
    /// </summary>
    protected static uint RunLengthFromSelectedCommonBehavior(CommonBehavior commonBehavior, uint durationPerSecond)
    {
        string durationString = commonBehavior?.CommonTimeNode?.Duration.Nullable();
        if (!uint.TryParse(durationString, out uint durationValue))
        {
            return 1000;
        }

        // The float cast prevents integer division before rounding. For example, durationValue 1
        // with durationPerSecond 3 gives 333.33, which rounds to 333, while durationValue 2 with
        // durationPerSecond 1 gives 2000.
        return (uint)Math.Round(1000 * (float)durationValue / durationPerSecond);
    }

    private static TimingCondition AnimationTimingConditionFromCommonTimeNode(ContainerNode parentNode, CommonTimeNode animationCommonTimeNode)
    {
        // The animation's own node type is used when it is set. Otherwise the type is inherited
        // from the enclosing container.
        TimeNodeValues nodeType = animationCommonTimeNode.NodeType.Nullable() ?? parentNode.InheritedNodeType();
        return TimingCondition.FromCommonTimeNode(nodeType, animationCommonTimeNode);
    }

    /// <summary>
    /// Either supplied by the subclass or taken raw from the animation time node's Duration, with 0
    /// when that is absent.
    /// </summary>
    public uint RunLength { get; }

    /// <summary>
    /// Every constructed node has this value, because the constructor throws when it can't be
    /// resolved.
    /// </summary>
    public uint ShapeId { get; }

    /// <summary>
    /// Start of the targeted paragraph range, or null when no paragraph range is targeted.
    /// </summary>
    protected int? ParagraphIndex { get; }

    /// <summary>
    /// The timing condition is built from commonTimeNode, but the default run length is read from
    /// animationCommonTimeNode, which can be a different element.
    /// </summary>
    protected AnimationNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, CommonTimeNode animationCommonTimeNode, IReadOnlyList<CommonBehavior> commonBehaviors, uint? runLength = null)
        : base(parentNode, startTime, commonTimeNode, null, AnimationTimingConditionFromCommonTimeNode(parentNode, commonTimeNode))
    {
        RunLength = runLength ?? RunLengthFromCommonTimeNode(animationCommonTimeNode);

        // Only the first behavior decides the target. An empty list passes null on.
        CommonBehavior commonBehavior = commonBehaviors.Any() ? commonBehaviors[0] : null;

        ShapeId = ShapeIdFromCommonBehavior(commonBehavior) ?? throw new Exception("Cannot get shape ID");
        // Any missing level in this chain gives null. The uint start is narrowed to int?.
        ParagraphIndex = (int?)commonBehavior?.TargetElement?.ShapeTarget?.TextElement?.ParagraphIndexRange?.Start.Nullable();
    }

    /// <summary>
    /// Checks if whether the animation is targetted at paragraphs in a text box
    /// </summary>
    protected bool ByParagraph(TimingImport timingImport)
    {
        // Without a paragraph index, the animation is treated as applying to the whole shape.
        if (!ParagraphIndex.HasValue)
        {
            return false;
        }

        // This counts every animation in the import that targets the same shape, paragraph-based
        // or not. Three paragraph animations on one text box give 3 and true, while a single
        // animation gives 1 and false even when it names a paragraph.
        List<AnimationNode> animations = timingImport.DescendantAnimationNodes.Where(node => node.ShapeId == ShapeId).ToList();

        return animations.Count > 1;
    }

    /// <summary>
    /// By default every animation sets the shape's entrance time. Subclasses can override this for
    /// other timing.
    /// </summary>
    protected virtual void UpdateTimelineForShape(IShape storylineShape)
    {
        UpdateTimelineForShapeEntrance(storylineShape);
    }

    protected void UpdateTimelineForShapeEntrance(IShape storylineShape)
    {
        if (!StartTime.HasValue)
        {
            // Without a start time, the shape keeps its current timing.
            PowerPointImportLog.AssertFail("StartTime not set");
            return;
        }

        // The start time is StartTime plus the condition's delay. For example, 2000 + 500 gives
        // 2500.
        int startTime = (int)(StartTime.Value + TimingCondition.RunDelay);

        // Groups take their start time through the time layer context rather than the StartTime
        // property.
        if (storylineShape is Zaldaren.Design.Shapes.IGroup)
        {
            ((ITimeCollectionItem)storylineShape).TimeLayerContext.SetGroupStartTime(startTime);
        }
        else
        {
            storylineShape.StartTime = startTime;
        }
    }
}
