using Zaldaren.Design.Triggers;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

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
    /// Video shapes are ordered before sound shapes, so a video is returned when both exist; null
    /// when the slide has neither.
    /// </summary>
    private static IShape GetFirstMediaShapeOnSlide(ITrigger trigger) => trigger
        .GetShapesIncludingRoot()
        .Where(shape => shape.IsSound || shape.IsVideo)
        .OrderByDescending(shape => shape.IsVideo)
        .FirstOrDefault();
}
