/*
 * Holds the string identifiers of trigger actions as constants. Because they are const, each value
 * is copied into every assembly that uses it when that assembly compiles, so changing a value
 * means rebuilding those callers too.
 */
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Triggers
{
    public static class TriggerActionStrings
    {
        /// <summary>
        /// The spellings mix casing: compare "noAction" with "SeekTimeline" and "LightboxSlide"
        /// below. String comparison is exact, so each value must stay exactly as written.
        /// </summary>
        public const string NoAction = "noAction";
        public const string ChangeShapeState = "changeShapeState";
        public const string ShowSubSlide = "showSubSlide";
        public const string HideSubSlide = "hideSubSlide";
        public const string JumpToSlide = "jumpToSlide";
        public const string JumpToScene = "jumpToScene";
        public const string SeekTimeline = "SeekTimeline";
        /// <summary>
        /// The constant's name has a capital B, but its value "LightboxSlide" does not.
        /// </summary>
        public const string LightBoxSlide = "LightboxSlide";
        public const string CloseWindow = "CloseWindow";
        public const string Move = "Move";
        public const string PlayMedia = "playMedia";
        public const string PauseMedia = "pauseMedia";
        public const string StopMedia = "stopMedia";
        public const string RestartProject = "restartProject";
        public const string ExitProject = "exitProject";
        public const string CompleteCourse = "CompleteCourse";
        public const string AdjustVar = "adjustVar";
        public const string PauseTimeline = "PauseTimeline";
        public const string ResumeTimeline = "ResumeTimeline";
        public const string JumpToFileUrl = "jumpToFileUrl";
        public const string SendEmail = "sendEmail";
        public const string ExecuteJavaScript = "executeJavaScript";
        public const string SendXApiStatement = "SendXApiStatement";
        public const string SubmitInteraction = "submitInteraction";
        /// <summary>
        /// The suffixes SL and QM are part of these values, not just of the constant names.
        /// </summary>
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
}
