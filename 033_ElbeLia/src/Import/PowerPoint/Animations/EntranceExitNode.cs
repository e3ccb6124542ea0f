/*
 * Puts entrance and exit animations on imported shapes, or on single paragraphs of text boxes. It
 * sets their visibility times and click triggers to match. The preset class, fixed in the
 * constructor, decides whether a node acts as an exit or an entrance. A shape has one slot for
 * each. The first node to reach a slot creates the animation, sets timing and adds a trigger.
 * Later nodes for the same shape only reuse the existing animation to set the timing of their
 * paragraph.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.Import.Common;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Shapes;
using ElbeLia.Import.PowerPoint.Text;
using DocumentFormat.OpenXml.Presentation;
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;

namespace ElbeLia.Import.PowerPoint.Animations;

internal abstract class EntranceExitNode : AnimationNode
{
    protected abstract IShapeAnimation? CreateStorylineAnimation();

    private bool IsExitAnimation { get; }

    protected EntranceExitNode(
        ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode,
        CommonTimeNode animationCommonTimeNode,
        IReadOnlyList<CommonBehavior> commonBehaviors, uint? runLength = null) : base(
            parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors,
            runLength)
    {
        // Any preset class other than Exit, including a missing one, is handled as an entrance.
        IsExitAnimation = commonTimeNode.PresetClass.Nullable() == TimeNodePresetClassValues.Exit;
    }

    protected IShapeAnimation CreateBaseStorylineAnimation(ShapeAnimation shapeAnimation)
    {
        // The exit flag goes to the factory, so one animation type serves both directions.
        var storylineAnimation = AnimationCreator.CreateAnimation(
            shapeAnimation, IsExitAnimation);
        storylineAnimation.Duration = TimeSpan.FromMilliseconds(RunLength);
        return storylineAnimation;
    }

    public override void AddToStorylineShape(
        ImportResizeOptions importResizeOptions, TimingImport timingImport,
        ISlide storylineSlide, IShape storylineShape,
        IReadOnlyDictionary<long, ImportedShape> slideImportedShapesById,
        ParagraphHelper paragraphHelper)
    {
        var existingStorylineAnimation = IsExitAnimation
            ? storylineShape.Animations.Exit
            : storylineShape.Animations.Entrance;

        // The slot is already taken, often by an earlier paragraph of the same text box. No second
        // animation or trigger is made. Only this node's paragraph timing is applied to the
        // existing animation.
        if (existingStorylineAnimation != null)
        {
            UpdateFollowingParagraphTimeline(
                timingImport, storylineShape, existingStorylineAnimation, paragraphHelper);
            return;
        }
        var storylineAnimation = CreateStorylineAnimation();
        if (storylineAnimation == null)
        {
            return;
        }
        if (IsExitAnimation)
        {
            storylineShape.Animations.Exit = storylineAnimation;
        }
        else
        {
            storylineShape.Animations.Entrance = storylineAnimation;
        }
        // The timeline must be updated before the trigger, and the new animation must already be
        // in its slot.
        UpdateTimeline(timingImport, storylineShape, storylineAnimation, paragraphHelper);
        AddTrigger(storylineShape, slideImportedShapesById);
    }

    private void UpdateTimeline(TimingImport timingImport,
        IShape storylineShape, IShapeAnimation storylineAnimation,
        ParagraphHelper paragraphHelper)
    {
        // Event-triggered nodes have no start time, so the timeline is left alone. Their timing
        // comes from the trigger instead.
        if (StartTime == null)
        {
            return;
        }
        // Paragraph mode needs all four of these: a paragraph index, by-paragraph timing in the
        // import, a text box shape, and a TextBoxBaseLayer. If any one is missing, the whole shape
        // is animated.
        if (ParagraphIndex != null && ByParagraph(timingImport) &&
            storylineShape is ITextBox storylineTextBox &&
            storylineTextBox.Layer is TextBoxBaseLayer textBoxBaseLayer)
        {
            // Animate by paragraph
            storylineAnimation.Level = AnimateByLevel.AnimateTextByFirstLevel;
            // Paragraph shapes may not exist yet, so they are built before a match is looked for.
            if (storylineTextBox.Paragraphs.Count < 1)
            {
                textBoxBaseLayer.BuildParagraphs();
            }
            var matchingParagraphShape = paragraphHelper.MatchingParagraphShape(
                storylineTextBox.Paragraphs, (long)ShapeId, ParagraphIndex!.Value);
            // If no paragraph shape matches the shape id and index, nothing is timed. The
            // animation level has still been switched to first level.
            if (matchingParagraphShape != null)
            {
                UpdateTimelineForParagraph(matchingParagraphShape);
            }
        }
        else
        {
            storylineAnimation.Level = AnimateByLevel.AnimateLevelNone; // Shapes are the default
            // Animate the shape itself
            UpdateTimelineForShape(storylineShape);
        }
    }

    /// <summary>
    /// Works like the paragraph branch of UpdateTimeline, but without falling back to the whole
    /// shape. A shape that already has its animation keeps its shape-level timing.
    /// </summary>
    private void UpdateFollowingParagraphTimeline(
        TimingImport timingImport,
        IShape storylineShape, IShapeAnimation storylineAnimation,
        ParagraphHelper paragraphHelper)
    {
        if (StartTime == null)
        {
            return;
        }
        if (ParagraphIndex != null && ByParagraph(timingImport) &&
            storylineShape is ITextBox storylineTextBox &&
            storylineTextBox.Layer is TextBoxBaseLayer textBoxBaseLayer)
        {
            // Animate by paragraph
            storylineAnimation.Level = AnimateByLevel.AnimateTextByFirstLevel;
            if (storylineTextBox.Paragraphs.Count < 1)
            {
                textBoxBaseLayer.BuildParagraphs();
            }
            var matchingParagraphShape = paragraphHelper.MatchingParagraphShape(
                storylineTextBox.Paragraphs, (long)ShapeId, ParagraphIndex!.Value);
            if (matchingParagraphShape != null)
            {
                UpdateTimelineForParagraph(matchingParagraphShape);
            }
        }
    }

    protected override void UpdateTimelineForShape(IShape storylineShape)
    {
        if (IsExitAnimation)
        {
            UpdateTimelineForShapeExit(storylineShape);
        }
        else
        {
            UpdateTimelineForShapeEntrance(storylineShape);
        }
    }

    private void UpdateTimelineForParagraph(IParagraphShape storylineParagraphShape)
    {
        if (IsExitAnimation)
        {
            UpdateTimelineForParagraphExit(storylineParagraphShape);
        }
        else
        {
            UpdateTimelineForParagraphEntrance(storylineParagraphShape);
        }
    }

    private void UpdateTimelineForShapeExit(IShape storylineShape)
    {
        if (StartTime == null)
        {
            PowerPointImportLog.AssertFail("StartTime not set");
            return;
        }
        // The shape stays visible until this exit finishes, measured from the shape's own start.
        // For example, a StartTime of 2000, a RunDelay of 0 and a RunLength of 500 on a shape
        // starting at 1000 give a duration of 1500.
        var duration = (int)(StartTime.Value + TimingCondition.RunDelay + RunLength -
            storylineShape.StartTime);
        // Groups keep their duration in the time layer context, not on the shape itself.
        if (storylineShape is IGroup storylineGroupShape)
        {
            storylineGroupShape.TimeLayerContext.SetGroupDuration(duration);
            storylineGroupShape.TimeLayerContext.SetGroupShowUntilEnd(false);
        }
        else
        {
            storylineShape.Duration = duration;
            storylineShape.ShowUntilEnd = false;
        }
    }

    private void UpdateTimelineForParagraphEntrance(IParagraphShape storylineParagraphShape)
    {
        if (StartTime == null)
        {
            PowerPointImportLog.AssertFail("StartTime not set");
            return;
        }
        // The paragraph appears when its entrance begins, after the node's delay.
        storylineParagraphShape.StartTime = (int)(StartTime.Value + TimingCondition.RunDelay);
    }

    private void UpdateTimelineForParagraphExit(IParagraphShape storylineParagraphShape)
    {
        if (StartTime == null)
        {
            PowerPointImportLog.AssertFail("StartTime not set");
            return;
        }
        // Uses the same end-time calculation as the shape exit, measured from the paragraph's
        // start, so the paragraph is hidden once its exit finishes.
        storylineParagraphShape.Duration = (int)(StartTime.Value + TimingCondition.RunDelay + RunLength -
            storylineParagraphShape.StartTime);
        storylineParagraphShape.ShowUntilEnd = false;
    }

    private void AddTrigger(IShape animationStorylineShape,
        IReadOnlyDictionary<long, ImportedShape> slideImportedShapesById)
    {
        var eventTiming = EventTimingCondition();
        // Only a click on a shape gets a trigger here. Timed nodes, next-click nodes and nodes not
        // triggered by an event return without one.
        if (eventTiming is not { TriggeredByEvent: true } || eventTiming.TriggeredByNextClick)
        {
            return;
        }
        var triggeringShapeId = eventTiming.TriggeringShapeId;
        if (!triggeringShapeId.HasValue ||
            !slideImportedShapesById.TryGetValue(triggeringShapeId.Value, out var triggeringImportedShape))
        {
            return;
        }
        // Entrance targets start out in the "Hidden" state, so they are not visible before the
        // click.
        if (!IsExitAnimation)
        {
            animationStorylineShape.InitialState = "Hidden";
        }
        AddShapeClickTriggerToStorylineShape(animationStorylineShape, triggeringImportedShape.StorylineShape);
    }

    private static void AddShapeClickTriggerToStorylineShape(IShape animationStorylineShape, IShape triggeringStorylineShape)
    {
        // If the clicked shape already has a trigger that assigns "Hidden" to this shape, nothing
        // is added. So an entrance and an exit from the same click share one trigger.
        if (triggeringStorylineShape.Triggers.Any(
            trigger => trigger.Data.SetShapeStateGuid == animationStorylineShape.Guid &&
                trigger.Data.SetShapeStateName == "Hidden"))
        {
            return;
        }
        var storylineTrigger = TriggerBaseCreator.Create();
        storylineTrigger.Data.OnStringEvent = "OnClick";
        storylineTrigger.Data.Action = Zaldaren.Design.Triggers.Action.changeShapeState;
        storylineTrigger.Data.SetStateOperator = StateOperators.Assignment;
        storylineTrigger.Data.SetShapeStateName = "Hidden";
        storylineTrigger.Data.SetShapeStateGuid = animationStorylineShape.Guid;
        triggeringStorylineShape.Triggers.Add(storylineTrigger);
    }
}
