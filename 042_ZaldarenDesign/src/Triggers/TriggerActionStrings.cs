/*
 * Gathers trigger action identifiers as compile-time constants, so they can appear in switch cases
 * and attributes. The text mixes camel case and Pascal case, so each value must be matched exactly
 * as written.
 */
namespace Zaldaren.Design.Triggers;

public static class TriggerActionStrings
{
    public const string NoAction = "noAction";

    public const string ChangeShapeState = "changeShapeState";
    public const string ShowSubSlide = "showSubSlide";
    public const string HideSubSlide = "hideSubSlide";
    public const string JumpToSlide = "jumpToSlide";
    public const string JumpToScene = "jumpToScene";
    /// <summary>
    /// nameof yields the identifier's own text, so this value is "SeekTimeline". The same holds for
    /// CloseWindow, Move, CompleteCourse, PauseTimeline and ResumeTimeline below.
    /// </summary>
    public const string SeekTimeline = nameof(SeekTimeline);
    /// <summary>
    /// The value spells Lightbox with a lower-case b, unlike the constant's name.
    /// </summary>
    public const string LightBoxSlide = "LightboxSlide";
    public const string CloseWindow = nameof(CloseWindow);
    public const string Move = nameof(Move);
    public const string PlayMedia = "playMedia";
    public const string PauseMedia = "pauseMedia";
    public const string StopMedia = "stopMedia";
    public const string RestartProject = "restartProject";
    public const string ExitProject = "exitProject";

    public const string CompleteCourse = nameof(CompleteCourse);

    public const string AdjustVar = "adjustVar";
    public const string PauseTimeline = nameof(PauseTimeline);
    public const string ResumeTimeline = nameof(ResumeTimeline);
    public const string JumpToFileUrl = "jumpToFileUrl";
    public const string SendEmail = "sendEmail";
    public const string ExecuteJavaScript = "executeJavaScript";
    /// <summary>
    /// This entry and the quiz entries below use Pascal-case values, unlike the camel-case ones
    /// above.
    /// </summary>
    public const string SendXApiStatement = "SendXApiStatement";
    public const string SubmitInteraction = "submitInteraction";
    public const string SubmitQuizSL = "SubmitQuizSL";
    public const string ReviewQuizSL = "ReviewQuizSL";
    public const string ResetQuizSL = "ResetQuizSL";
    public const string PrintQuizResultsSL = "PrintQuizResultsSL";
    public const string FinishQuizSL = "FinishQuizSL";
    public const string BlankSlideFeedbackQM = "BlankSlideFeedbackQM";
    public const string PrintSlide = "PrintSlide";
    public const string Emphasize = "Emphasize";
    public const string SetFocus = "SetFocus";
}
