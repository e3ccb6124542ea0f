/*
 * Sets a trigger's target right after its action changes. The public Initialize switches on the
 * action and sends each group of actions to the unit factory that owns that kind of target. With
 * each group it passes a delegate that supplies a fallback value. The generic helper either copies
 * the main trigger's value or calls that delegate, and writes the result through the factory's
 * Ungrouped unit. Slide and scene actions skip the helper and handle the copy themselves.
 */
using Zaldaren.Design.Triggers;
using System;
using System.Linq;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

/// <summary>
/// Takes one unit factory for each kind of action target. Every factory is reached only through its
/// Ungrouped unit.
/// </summary>
internal class ActionInitializer(TargetMediaTriggerUnitFactory targetMediaTriggerUnitFactory,
    TimelineTargetUnitFactory timelineTargetUnitFactory,
    MoveShapeUnitFactory moveShapeUnitFactory,
    SetShapeStateUnitFactory setShapeStateUnitFactory,
    ShowHideUnitFactory showHideUnitFactory,
    TargetSlideUnitFactory targetSlideUnitFactory,
    JumpToSceneUnitFactory jumpToSceneUnitFactory,
    TargetVariableUnitFactory targetVariableUnitFactory,
    SubmitInteractionUnitFactory submitInteractionUnitFactory,
    ResultsSlideUnitFactory resultsSlideUnitFactory,
    EmphasizeShapeUnitFactory emphasizeShapeUnitFactory,
    SetFocusShapeUnitFactory setFocusShapeUnitFactory)
{
    /// <summary>
    /// Gives a newly chosen action its target. An else action (mainTrigger given) takes the main
    /// trigger's target for the same action; otherwise a media action takes the slide's first
    /// media, a timeline action the trigger's own slide. A target already set is kept.
    /// </summary>
    public void Initialize(ITrigger trigger, ITrigger mainTrigger)
    {
        // Actions with no case here fall out of the switch, and the trigger keeps whatever targets
        // it had.
        switch (trigger.Action)
        {
            case Action.playMedia:
            case Action.pauseMedia:
            case Action.stopMedia:
                // The fallback prefers a video over a sound and gives null if the slide has
                // neither.
                Initialize(targetMediaTriggerUnitFactory, trigger, mainTrigger, () => GetFirstMediaShapeOnSlide(trigger));
                break;
            case Action.PauseTimeline:
            case Action.ResumeTimeline:
            case Action.SeekTimeline:
                // Timeline actions default to the trigger's own slide, so a new pause, resume or
                // seek refers to the current timeline.
                Initialize(timelineTargetUnitFactory, trigger, mainTrigger, () => trigger.Slide);
                break;
            case Action.Move:
                // A null fallback means that, without a main trigger, no target is chosen and the
                // unit is simply offered null.
                Initialize(moveShapeUnitFactory, trigger, mainTrigger, () => null);
                break;
            case Action.changeShapeState:
                // This unit holds a Guid, so its empty fallback is Guid.Empty rather than null.
                Initialize(setShapeStateUnitFactory, trigger, mainTrigger, () => Guid.Empty);
                break;
            case Action.showSubSlide:
            case Action.hideSubSlide:
                Initialize(showHideUnitFactory, trigger, mainTrigger, () => null);
                break;
            case Action.jumpToSlide:
            case Action.LightboxSlide:
            case Action.PrintSlide:
                // These actions use SetValue, not SetIfDefault. With a main trigger the slide is
                // copied over any existing value; without one nothing is written at all.
                if (mainTrigger is not null)
                {
                    targetSlideUnitFactory.Ungrouped.SetValue(trigger, targetSlideUnitFactory.Ungrouped.GetCurrent(mainTrigger));
                }
                break;
            // This follows the same rule as slides: the scene is copied unconditionally from a
            // main trigger, and is left alone otherwise.
            case Action.jumpToScene:
                if (mainTrigger is not null)
                {
                    jumpToSceneUnitFactory.Ungrouped.SetValue(trigger, jumpToSceneUnitFactory.Ungrouped.GetCurrent(mainTrigger));
                }
                break;
            case Action.adjustVar:
                Initialize(targetVariableUnitFactory, trigger, mainTrigger, () => null);
                break;
            case Action.submitInteraction:
                Initialize(submitInteractionUnitFactory, trigger, mainTrigger, () => Guid.Empty);
                break;
            case Action.SubmitQuizSL:
            case Action.ReviewQuizSL:
            case Action.ResetQuizSL:
            case Action.PrintQuizResultsSL:
                Initialize(resultsSlideUnitFactory, trigger, mainTrigger, () => null);
                break;
            case Action.Emphasize:
                Initialize(emphasizeShapeUnitFactory, trigger, mainTrigger, () => null);
                break;
            case Action.SetFocus:
                Initialize(setFocusShapeUnitFactory, trigger, mainTrigger, () => null);
                break;
        }
    }

    /// <summary>
    /// Taking first as a Func means the fallback, such as the media search, runs only when
    /// mainTrigger is null.
    /// </summary>
    private static void Initialize<T>(ITriggerUnitFactory<T> factory, ITrigger trigger, ITrigger mainTrigger, Func<T> first) =>
        factory.Ungrouped.SetIfDefault(trigger, mainTrigger is not null ? factory.Ungrouped.GetCurrent(mainTrigger) : first());

    /// <summary>
    /// Searches the trigger's shapes including the root, keeping only sounds and videos.
    /// OrderByDescending on IsVideo puts true first, and the sort is stable. For example, with
    /// sound A, video B and video C, it returns B. It returns null when there is no media.
    /// </summary>
    private static IShape GetFirstMediaShapeOnSlide(ITrigger trigger) => trigger
        .GetShapesIncludingRoot()
        .Where(shape => shape.IsSound || shape.IsVideo)
        .OrderByDescending(shape => shape.IsVideo)
        .FirstOrDefault();
}
