/*
 * Adds emphasis animations to imported shapes, together with the triggers that start them.
 * Subclasses supply the animation through CreateStorylineAnimation, and
 * CreateBaseStorylineAnimation sets its duration from RunLength in milliseconds.
 * AddToStorylineShape appends the animation to the shape's emphasis list. A shape can therefore
 * collect several of them. It then either updates the shape's timeline and adds a timed trigger on
 * the slide, or adds a click trigger on another shape, depending on whether the node has a known
 * start time or is triggered by an event.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Animations.Emphasis;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.EmphasisAnimation;
using ElbeLia.Import.Common;
using ElbeLia.Import.PowerPoint.Shapes;
using ElbeLia.Import.PowerPoint.Text;
using DocumentFormat.OpenXml.Presentation;
using System;
using System.Collections.Generic;
using Zaldaren.Design;

namespace ElbeLia.Import.PowerPoint.Animations;

internal abstract class EmphasisNode : AnimationNode
{
    protected abstract IShapeEmphasisAnimation? CreateStorylineAnimation();

    protected EmphasisNode(
        ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode,
        CommonTimeNode animationCommonTimeNode,
        IReadOnlyList<CommonBehavior> commonBehaviors, uint? runLength = null) : base(
            parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors,
            runLength)
    {
    }

    protected IShapeEmphasisAnimation? CreateBaseStorylineAnimation(
        ShapeEmphasisAnimation shapeEmphasisAnimation)
    {
        var storylineAnimation = EmphasisAnimationFactory.CreateEmphasisAnimation(
            shapeEmphasisAnimation);
        storylineAnimation.Duration = TimeSpan.FromMilliseconds(RunLength);
        return storylineAnimation;
    }

    public override void AddToStorylineShape(
        ImportResizeOptions importResizeOptions, TimingImport timingImport,
        ISlide storylineSlide, IShape storylineShape,
        IReadOnlyDictionary<long, ImportedShape> slideImportedShapesById,
        ParagraphHelper paragraphHelper)
    {
        var storylineAnimation = CreateStorylineAnimation();
        // A subclass returns null when it has nothing to add. In that case the shape stays
        // unchanged and no trigger is created.
        if (storylineAnimation == null)
        {
            return;
        }
        storylineShape.Animations.EmphasisAnimations.Add(storylineAnimation);
        // Only nodes with a known start time affect the shape's timeline. Event-triggered ones do
        // not.
        if (StartTime != null)
        {
            UpdateTimelineForShape(storylineShape);
        }
        AddTriggerToStorylineShape(
            storylineSlide, storylineShape, storylineAnimation, slideImportedShapesById);
    }

    private void AddTriggerToStorylineShape(
        ISlide storylineSlide, IShape animationStorylineShape,
        IShapeEmphasisAnimation storylineAnimation,
        IReadOnlyDictionary<long, ImportedShape> slideImportedShapesById)
    {
        if (StartTime != null)
        {
            // A timed emphasis starts after the node's own delay. For example, a StartTime of 1000
            // and a RunDelay of 250 put the trigger at 1250 ms.
            var animationStartTime = StartTime.Value + TimingCondition.RunDelay;
            AddTimeTriggerToStorylineShape(
                storylineSlide, animationStorylineShape, animationStartTime, storylineAnimation);
            return;
        }
        var eventTiming = EventTimingCondition();
        // A node with neither a start time nor an event trigger breaks the timing tree's rules. It
        // is reported, and no trigger is made.
        if (eventTiming is not { TriggeredByEvent: true })
        {
            PowerPointImportLog.AssertFail("No start time or event");
            return;
        }
        // Next-click events get no trigger here.
        if (eventTiming.TriggeredByNextClick)
        {
            return;
        }
        var triggeringShapeId = eventTiming.TriggeringShapeId;
        // A click on a shape that was not imported on this slide, or a missing shape id, is
        // skipped quietly.
        if (!triggeringShapeId.HasValue ||
            !slideImportedShapesById.TryGetValue(triggeringShapeId.Value, out var triggeringImportedShape))
        {
            return;
        }
        AddShapeClickTriggerToStorylineShape(
            animationStorylineShape, triggeringImportedShape.StorylineShape, storylineAnimation);
    }

    private void AddTimeTriggerToStorylineShape(
        ISlide storylineSlide, IShape animationStorylineShape,
        uint animationStartTime, IShapeEmphasisAnimation storylineAnimation)
    {
        // A timeline trigger on the slide that emphasizes the given animation on the given shape.
        // The shape and animation are identified by their Guids.
        var storylineTrigger = TriggerBaseCreator.Create();
        storylineTrigger.Data.OnStringEvent = "OnTimelineEvent";
        storylineTrigger.Data.Time = TimeSpan.FromMilliseconds(animationStartTime);
        storylineTrigger.Data.Action = Zaldaren.Design.Triggers.Action.Emphasize;
        storylineTrigger.Data.EmphasisAnimationData = new Zaldaren.Design.Triggers.EmphasisAnimationData()
        {
            ShapeGuid = animationStorylineShape.Guid,
            EmphasisAnimationGuid = storylineAnimation.Guid,
        };
        storylineSlide.Triggers.Add(storylineTrigger);
    }

    private static void AddShapeClickTriggerToStorylineShape(
        IShape animationStorylineShape, IShape triggeringStorylineShape,
        IShapeEmphasisAnimation storylineAnimation)
    {
        // The trigger is attached to the clicked shape, not to the animated one. It names the
        // animated shape and the animation by Guid.
        var storylineTrigger = TriggerBaseCreator.Create();
        storylineTrigger.Data.OnStringEvent = "OnClick";
        storylineTrigger.Data.Action = Zaldaren.Design.Triggers.Action.Emphasize;
        storylineTrigger.Data.EmphasisAnimationData = new Zaldaren.Design.Triggers.EmphasisAnimationData()
        {
            ShapeGuid = animationStorylineShape.Guid,
            EmphasisAnimationGuid = storylineAnimation.Guid,
        };
        triggeringStorylineShape.Triggers.Add(storylineTrigger);
    }
}
