/*
 * Lists the trigger actions as an enum. Each member carries an ActionData attribute that holds
 * eight boolean flags and an ActionGroup, which sorts the actions into CommonActions,
 * MediaActions, ProjectActions, MoreActions or QuizActions. Members are declared group by group,
 * and their numeric values follow declaration order from zero, so inserting a member renumbers
 * every member after it.
 */
using Zaldaren.Attributes;
namespace Zaldaren.Design.Triggers;

/// <summary>
/// The name Action is shared with System.Action. Inside this namespace a plain Action resolves to
/// this enum, while generic forms such as Action&lt;T&gt; still resolve to the System delegate.
/// </summary>
[LocalizableDescription(typeof(ActionInfo))]
public enum Action
{
    /// <summary>
    /// noAction is the only member placed in ActionGroup.None, and the fifth flag is the only one
    /// it sets.
    /// </summary>
    [ActionData(false, false, false, false, true, false, ActionGroup.None, false, false)]
    noAction,

    [ActionData(true, false, true, false, true, true, ActionGroup.CommonActions, false, false)]
    changeShapeState,

    [ActionData(true, false, true, false, true, true, ActionGroup.CommonActions, false, false)]
    showSubSlide,

    [ActionData(true, false, true, false, true, true, ActionGroup.CommonActions, false, false)]
    hideSubSlide,

    /// <summary>
    /// The eighth flag is set on jumpToSlide, jumpToScene and LightboxSlide, and also on the three
    /// project actions, jumpToFileUrl, ReviewQuizSL, FinishQuizSL and BlankSlideFeedbackQM.
    /// </summary>
    [ActionData(true, false, true, false, true, true, ActionGroup.CommonActions, true, false)]
    jumpToSlide,

    [ActionData(true, false, true, false, true, true, ActionGroup.CommonActions, true, false)]
    jumpToScene,

    /// <summary>
    /// SeekTimeline and adjustVar are the only members whose fifth flag is false.
    /// </summary>
    [ActionData(true, false, false, false, false, false, ActionGroup.CommonActions, false, false)]
    SeekTimeline,

    [ActionData(true, false, true, false, true, true, ActionGroup.CommonActions, true, false)]
    LightboxSlide,

    [ActionData(false, false, false, false, true, false, ActionGroup.CommonActions, false, false)]
    CloseWindow,

    [ActionData(true, false, true, false, true, true, ActionGroup.CommonActions, false, false)]
    Move,

    [ActionData(true, false, true, false, true, true, ActionGroup.CommonActions, false, false)]
    Emphasize,

    [ActionData(true, false, true, false, true, true, ActionGroup.CommonActions, false, false)]
    SetFocus,

    /// <summary>
    /// The three media actions and jumpToFileUrl are the only members that set the fourth flag.
    /// </summary>
    [ActionData(true, false, true, true, true, true, ActionGroup.MediaActions, false, false)]
    playMedia,

    [ActionData(true, false, true, true, true, true, ActionGroup.MediaActions, false, false)]
    pauseMedia,

    [ActionData(true, false, true, true, true, true, ActionGroup.MediaActions, false, false)]
    stopMedia,

    [ActionData(false, false, false, false, true, false, ActionGroup.ProjectActions, true, false)]
    restartProject,

    [ActionData(false, false, false, false, true, false, ActionGroup.ProjectActions, true, false)]
    exitProject,

    [ActionData(true, false, false, false, true, false, ActionGroup.ProjectActions, true, false)]
    CompleteCourse,

    [ActionData(true, false, false, false, false, false, ActionGroup.MoreActions, false, false)]
    adjustVar,

    [ActionData(true, false, true, false, true, true, ActionGroup.MoreActions, false, false)]
    PauseTimeline,

    [ActionData(true, false, true, false, true, true, ActionGroup.MoreActions, false, false)]
    ResumeTimeline,

    /// <summary>
    /// jumpToFileUrl is the only member whose second flag is true.
    /// </summary>
    [ActionData(true, true, false, true, true, true, ActionGroup.MoreActions, true, false)]
    jumpToFileUrl,

    [ActionData(true, false, false, false, true, true, ActionGroup.MoreActions, false, false)]
    sendEmail,

    [ActionData(false, false, false, false, true, false, ActionGroup.MoreActions, false, false)]
    executeJavaScript,

    [ActionData(false, false, false, false, true, false, ActionGroup.MoreActions, false, false)]
    SendXApiStatement,

    [ActionData(true, false, true, false, true, true, ActionGroup.MoreActions, false, false)]
    PrintSlide,

    /// <summary>
    /// submitInteraction is the only member whose ninth and final flag is true.
    /// </summary>
    [ActionData(true, false, true, false, true, true, ActionGroup.QuizActions, false, true)]
    submitInteraction,

    [ActionData(true, false, true, false, true, true, ActionGroup.QuizActions, false, false)]
    SubmitQuizSL,

    [ActionData(true, false, true, false, true, true, ActionGroup.QuizActions, true, false)]
    ReviewQuizSL,

    [ActionData(true, false, true, false, true, true, ActionGroup.QuizActions, false, false)]
    ResetQuizSL,

    [ActionData(true, false, true, false, true, true, ActionGroup.QuizActions, false, false)]
    PrintQuizResultsSL,

    [ActionData(false, false, false, false, true, false, ActionGroup.QuizActions, true, false)]
    FinishQuizSL,

    [ActionData(false, false, false, false, true, false, ActionGroup.QuizActions, true, false)]
    BlankSlideFeedbackQM
}
