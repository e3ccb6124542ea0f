/*
 * Translates the Action enum to and from text that matches each member name exactly, and maps each
 * member to localized display text. The static constructor fills an array, indexed by each
 * member's integer value, with the text from GetActionString, so ToCachedString is a single array
 * read. GetAction parses that same text back into the enum. GetDescription, GetInlineString and
 * GetUiLabel each return either a typed property of the generated Resources class or
 * StockResources.GetString with a fixed key. Each switch throws for a member it has no case for,
 * so a new Action member needs a case in every switch.
 */
#region

using System;
using System.Linq;
using Zaldaren.Resources;

#endregion

namespace Zaldaren.Design.Triggers;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
///   Zaldaren Extensions Class
/// </summary>
public static class ActionInfo
{
    #region Fields

    /// <summary>
    /// Indexed by (int)action. Its length is one more than the largest member value, so slots for
    /// integers that no member uses stay null. The static constructor fills it once, and after that
    /// it is only read.
    /// </summary>
    private static readonly string[] ActionStrings;

    #endregion

    #region Constructors

    /// <summary>
    ///   Initializes static members of the <see cref="ActionInfo" /> class .
    /// </summary>
    /// <remarks>
    /// </remarks>
    static ActionInfo()
    {
        // precache
        Action[] values = Enum.GetValues(typeof(Action)).Cast<Action>().ToArray();
        // Sizing by the largest value rather than by the member count keeps every member's integer
        // usable as an index. For example, members valued 0 to 32 give a 33-slot array. A negative
        // member value would make the indexing below throw.
        ActionStrings = new string[values.Cast<int>().Max() + 1];
        // This runs inside the type initializer. If GetActionString throws for any member, the
        // error surfaces as a TypeInitializationException, and every later use of ActionInfo in
        // the process fails as well.
        foreach (Action action in values)
        {
            // Each slot holds the text GetActionString returns; for example, the slot for
            // Action.jumpToSlide holds "jumpToSlide".
            ActionStrings[(int)action] = GetActionString(action);
        }
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    ///   This is called very often and needs to be highly optimized.
    /// </summary>
    /// <returns></returns>
    public static string ToCachedString(this Action action)
    {
        // The lookup is one array index, with no switch and no allocation. An integer cast to
        // Action that lies beyond the array throws IndexOutOfRangeException, and one that lands in
        // an unused slot returns null.
        return ActionStrings[(int)action];
    }

    /// <summary>
    /// Returns text identical to the member name, casing included ("CloseWindow", "adjustVar").
    /// Only the static constructor calls it, so its cost is paid once per member. Its cases must
    /// stay in step with GetAction so that GetAction(a.ToCachedString()) returns a; this holds for
    /// the 33 members listed in both.
    /// </summary>
    private static string GetActionString(Action action)
    {
        switch (action)
        {
            case Action.adjustVar:
                return "adjustVar";
            case Action.changeShapeState:
                return "changeShapeState";
            case Action.CloseWindow:
                return "CloseWindow";
            case Action.CompleteCourse:
                return "CompleteCourse";
            case Action.Emphasize:
                return "Emphasize";
            case Action.executeJavaScript:
                return "executeJavaScript";
            case Action.SetFocus:
                return "SetFocus";
            case Action.exitProject:
                return "exitProject";
            case Action.hideSubSlide:
                return "hideSubSlide";
            case Action.jumpToFileUrl:
                return "jumpToFileUrl";
            case Action.jumpToScene:
                return "jumpToScene";
            case Action.jumpToSlide:
                return "jumpToSlide";
            case Action.LightboxSlide:
                return "LightboxSlide";
            case Action.Move:
                return "Move";
            case Action.noAction:
                return "noAction";
            case Action.pauseMedia:
                return "pauseMedia";
            case Action.PauseTimeline:
                return "PauseTimeline";
            case Action.playMedia:
                return "playMedia";
            case Action.restartProject:
                return "restartProject";
            case Action.ResumeTimeline:
                return "ResumeTimeline";
            case Action.SeekTimeline:
                return "SeekTimeline";
            case Action.sendEmail:
                return "sendEmail";
            case Action.SendXApiStatement:
                return "SendXApiStatement";
            case Action.showSubSlide:
                return "showSubSlide";
            case Action.stopMedia:
                return "stopMedia";
            case Action.submitInteraction:
                return "submitInteraction";
            case Action.SubmitQuizSL:
                return "SubmitQuizSL";
            case Action.ReviewQuizSL:
                return "ReviewQuizSL";
            case Action.ResetQuizSL:
                return "ResetQuizSL";
            case Action.PrintQuizResultsSL:
                return "PrintQuizResultsSL";
            case Action.FinishQuizSL:
                return "FinishQuizSL";
            case Action.BlankSlideFeedbackQM:
                return "BlankSlideFeedbackQM";
            case Action.PrintSlide:
                return "PrintSlide";
            // Reached only by a member without a case. The static constructor calls this method
            // for every member, so this throw fails the type initializer rather than a single
            // call.
            default:
                throw new ArgumentException("action");
        }
    }

    /// <summary>
    ///   Returns the Action enum given a string.
    /// </summary>
    /// <param name="actionString"></param>
    /// <returns></returns>
    public static Action GetAction(string actionString)
    {
        // Exact, case-sensitive match against the same 33 texts that GetActionString produces. For
        // example, "jumpToSlide" returns Action.jumpToSlide, while "JumpToSlide" or " jumpToSlide"
        // reaches the default. A null string matches no case and also reaches the default.
        switch (actionString)
        {
            case "adjustVar":
                return Action.adjustVar;
            case "changeShapeState":
                return Action.changeShapeState;
            case "CloseWindow":
                return Action.CloseWindow;
            case "CompleteCourse":
                return Action.CompleteCourse;
            case "executeJavaScript":
                return Action.executeJavaScript;
            case "exitProject":
                return Action.exitProject;
            case "hideSubSlide":
                return Action.hideSubSlide;
            case "jumpToFileUrl":
                return Action.jumpToFileUrl;
            case "jumpToScene":
                return Action.jumpToScene;
            case "jumpToSlide":
                return Action.jumpToSlide;
            case "LightboxSlide":
                return Action.LightboxSlide;
            case "Move":
                return Action.Move;
            case "noAction":
                return Action.noAction;
            case "pauseMedia":
                return Action.pauseMedia;
            case "PauseTimeline":
                return Action.PauseTimeline;
            case "playMedia":
                return Action.playMedia;
            case "restartProject":
                return Action.restartProject;
            case "ResumeTimeline":
                return Action.ResumeTimeline;
            case "SeekTimeline":
                return Action.SeekTimeline;
            case "sendEmail":
                return Action.sendEmail;
            case "SendXApiStatement":
                return Action.SendXApiStatement;
            case "PrintSlide":
                return Action.PrintSlide;
            case "showSubSlide":
                return Action.showSubSlide;
            case "stopMedia":
                return Action.stopMedia;
            case "submitInteraction":
                return Action.submitInteraction;
            case "SubmitQuizSL":
                return Action.SubmitQuizSL;
            case "ReviewQuizSL":
                return Action.ReviewQuizSL;
            case "ResetQuizSL":
                return Action.ResetQuizSL;
            case "PrintQuizResultsSL":
                return Action.PrintQuizResultsSL;
            case "FinishQuizSL":
                return Action.FinishQuizSL;
            case "BlankSlideFeedbackQM":
                return Action.BlankSlideFeedbackQM;
            case "Emphasize":
                return Action.Emphasize;
            case "SetFocus":
                return Action.SetFocus;
            // Unknown text throws rather than falling back to noAction, so a caller parsing stored
            // text has to handle ArgumentException.
            default:
                throw new ArgumentException("actionString");
        }
    }

    /// <summary>
    /// Maps each member to its long description. Most members read a typed Resources property.
    /// restartProject, exitProject and the six quiz-related members instead look up a string key in
    /// StockResources, so their text depends on those keys matching entries in that store.
    /// </summary>
    public static string GetDescription(this Action action)
    {
        // Nothing here is cached: the text is fetched again on every call, unlike ToCachedString.
        switch (action)
        {
            // noAction still has a description here, while GetInlineString and GetUiLabel return
            // string.Empty for it.
            case Action.noAction:
                return Resources.TriggerActionNoneDesc;
            case Action.changeShapeState:
                return Resources.TriggerActionChangeShapeStateDesc;
            case Action.showSubSlide:
                return Resources.TriggerActionShowSubSlideDesc;
            case Action.hideSubSlide:
                return Resources.TriggerActionHideSubSlideDesc;
            case Action.ResumeTimeline:
                return Resources.TriggerActionResumeTimelineDesc;
            case Action.PauseTimeline:
                return Resources.TriggerActionPauseTimelineDesc;
            case Action.SeekTimeline:
                return Resources.TriggerActionSeekTimelineDesc;
            case Action.jumpToSlide:
                return Resources.TriggerActionJumpToSlideDesc;
            case Action.jumpToScene:
                return Resources.TriggerActionJumpToSceneDesc;
            case Action.LightboxSlide:
                return Resources.TriggerActionLightboxSlideDesc;
            case Action.CloseWindow:
                return Resources.TriggerActionCloseWindowDesc;
            case Action.playMedia:
                return Resources.TriggerActionPlayMediaDesc;
            case Action.pauseMedia:
                return Resources.TriggerActionPauseMediaDesc;
            case Action.stopMedia:
                return Resources.TriggerActionStopMediaDesc;
            case Action.submitInteraction:
                return Resources.TriggerActionSubmitInteractionDesc;
            // GetInlineString uses the same two keys, so both methods return the same text for
            // restartProject and exitProject.
            case Action.restartProject:
                return StockResources.GetString("ActionRestartProject");
            case Action.exitProject:
                return StockResources.GetString("ActionExitProject");
            case Action.adjustVar:
                return Resources.TriggerActionAdjustVarDesc;
            case Action.jumpToFileUrl:
                return Resources.TriggerActionOpenFileUrlDesc;
            case Action.sendEmail:
                return Resources.TriggerActionSendEmailDesc;
            case Action.executeJavaScript:
                return Resources.TriggerActionExecuteJavaScriptDesc;
            case Action.SendXApiStatement:
                return Resources.TriggerActionSendXapiStatement;
            case Action.PrintSlide:
                return Resources.TriggerActionPrintSlide;
            case Action.Move:
                return Resources.TriggerActionMoveDesc;
            case Action.CompleteCourse:
                return Resources.TriggerActionCompleteCourseDesc;
            // The quiz actions each use their own key here, while GetUiLabel puts four of them on
            // one shared key.
            case Action.SubmitQuizSL:
                return StockResources.GetString("SubmitQuizActionDesc");
            case Action.ReviewQuizSL:
                return StockResources.GetString("ReviewQuizActionDesc");
            case Action.ResetQuizSL:
                return StockResources.GetString("ResetQuizActionDesc");
            case Action.PrintQuizResultsSL:
                return StockResources.GetString("PrintQuizResultsActionDesc");
            case Action.FinishQuizSL:
                return StockResources.GetString("FinishQuizActionDesc");
            case Action.BlankSlideFeedbackQM:
                return StockResources.GetString("BlankSlideFeedbackActionDesc");
            case Action.Emphasize:
                return Resources.TriggerActionEmphasizeDesc;
            case Action.SetFocus:
                return Resources.TriggerActionSetFocusDesc;
            // Unlisted members throw ArgumentOutOfRangeException naming the action parameter.
            // GetActionString and GetAction throw ArgumentException instead, so callers that catch
            // only one of these types will not catch the other.
            default:
                throw new ArgumentOutOfRangeException(nameof(action));
        }
    }

    /// <summary>
    /// Produces the shorter inline text for an action. It follows GetDescription for most members
    /// but reads the *Inline resources for the timeline, slide-jump and lightbox actions. It also
    /// reads differently named resources for jumpToFileUrl, SendXApiStatement and PrintSlide, so
    /// the two methods can return different text for the same member.
    /// </summary>
    public static string GetInlineString(this Action action)
    {
        switch (action)
        {
            // noAction gives string.Empty here instead of a description.
            case Action.noAction:
                return string.Empty;
            case Action.changeShapeState:
                return Resources.TriggerActionChangeShapeStateDesc;
            case Action.showSubSlide:
                return Resources.TriggerActionShowSubSlideDesc;
            case Action.hideSubSlide:
                return Resources.TriggerActionHideSubSlideDesc;
            // The three timeline actions read *Inline resources, not the *Desc ones that
            // GetDescription uses.
            case Action.ResumeTimeline:
                return Resources.TriggerActionResumeTimelineInline;
            case Action.SeekTimeline:
                return Resources.TriggerActionSeekTimelineInline;
            case Action.PauseTimeline:
                return Resources.TriggerActionPauseTimelineInline;
            case Action.jumpToSlide:
                return Resources.TriggerActionJumpToSlideInline;
            case Action.jumpToScene:
                return Resources.TriggerActionJumpToSlideInline;
            case Action.LightboxSlide:
                return Resources.TriggerActionLightboxSlideInline;
            case Action.CloseWindow:
                return Resources.TriggerActionCloseWindowDesc;
            case Action.playMedia:
                return Resources.TriggerActionPlayMediaDesc;
            case Action.pauseMedia:
                return Resources.TriggerActionPauseMediaDesc;
            case Action.stopMedia:
                return Resources.TriggerActionStopMediaDesc;
            case Action.submitInteraction:
                return Resources.TriggerActionSubmitInteractionDesc;
            case Action.restartProject:
                return StockResources.GetString("ActionRestartProject");
            case Action.exitProject:
                return StockResources.GetString("ActionExitProject");
            case Action.adjustVar:
                return Resources.TriggerActionAdjustVarDesc;
            case Action.jumpToFileUrl:
                return Resources.TriggerActionJumpToFileUrlDesc;
            case Action.sendEmail:
                return Resources.TriggerActionSendEmailDesc;
            case Action.executeJavaScript:
                return Resources.TriggerActionExecuteJavaScriptDesc;
            case Action.SendXApiStatement:
                return Resources.TriggerActionSendXApiStatementDesc;
            case Action.PrintSlide:
                return Resources.TriggerActionPrintSlideDesc;
            case Action.Move:
                return Resources.TriggerActionMoveDesc;
            case Action.CompleteCourse:
                return Resources.TriggerActionCompleteCourseDesc;
            case Action.SubmitQuizSL:
                return StockResources.GetString("SubmitQuizActionDesc");
            case Action.ReviewQuizSL:
                return StockResources.GetString("ReviewQuizActionDesc");
            case Action.ResetQuizSL:
                return StockResources.GetString("ResetQuizActionDesc");
            case Action.PrintQuizResultsSL:
                return StockResources.GetString("PrintQuizResultsActionDesc");
            case Action.FinishQuizSL:
                return StockResources.GetString("FinishQuizActionDesc");
            case Action.BlankSlideFeedbackQM:
                return StockResources.GetString("BlankSlideFeedbackActionDesc");
            case Action.Emphasize:
                return Resources.TriggerActionEmphasizeDesc;
            case Action.SetFocus:
                return Resources.TriggerActionSetFocusDesc;
            default:
                throw new ArgumentOutOfRangeException(nameof(action));
        }
    }

    /// <summary>
    /// Returns a label, or string.Empty for eight members: noAction, CloseWindow, restartProject,
    /// exitProject, Emphasize, SetFocus, PrintSlide and SendXApiStatement. Empty text is a normal
    /// result, not an error; only members without a case throw.
    /// </summary>
    public static string GetUiLabel(this Action action)
    {
        switch (action)
        {
            case Action.noAction:
                return string.Empty;
            case Action.changeShapeState:
                return Resources.TriggerActionChangeShapeStateUiLabel;
            case Action.showSubSlide:
                return Resources.TriggerActionShowSubSlideUiLabel;
            case Action.hideSubSlide:
                return Resources.TriggerActionShowSubSlideUiLabel;
            case Action.ResumeTimeline:
                return Resources.TriggerActionResumeTimelineUiLabel;
            case Action.PauseTimeline:
                return Resources.TriggerActionPauseTimelineUiLabel;
            case Action.SeekTimeline:
                return Resources.TriggerActionSeekTimelineUiLabel;
            case Action.jumpToSlide:
                return Resources.TriggerActionJumpToSlideUiLabel;
            case Action.jumpToScene:
                return Resources.TriggerActionJumpToSceneUiLabel;
            case Action.LightboxSlide:
                return Resources.TriggerActionJumpToSlideUiLabel;
            case Action.CloseWindow:
                return string.Empty;
            case Action.playMedia:
                return Resources.TriggerActionPlayMediaUiLabel;
            // pauseMedia and stopMedia return the same label as playMedia, so the three media
            // actions share one label.
            case Action.pauseMedia:
                return Resources.TriggerActionPlayMediaUiLabel;
            case Action.stopMedia:
                return Resources.TriggerActionPlayMediaUiLabel;
            case Action.submitInteraction:
                return Resources.TriggerActionSubmitInteractionUiLabel;
            case Action.restartProject:
                return string.Empty;
            case Action.exitProject:
                return string.Empty;
            case Action.adjustVar:
                return Resources.TriggerActionAdjustVarUiLabel;
            case Action.jumpToFileUrl:
                return Resources.TriggerActionJumpToFileUrlUiLabel;
            case Action.sendEmail:
                return Resources.TriggerActionSendEmailUiLabel;
            case Action.executeJavaScript:
                return Resources.TriggerActionExecuteJavaScriptUiLabel;
            case Action.Move:
                return Resources.TriggerActionMoveUiLabel;
            case Action.CompleteCourse:
                return Resources.TriggerActionStatusUiLabel;
            // SubmitQuizSL, ReviewQuizSL, ResetQuizSL and PrintQuizResultsSL all read the
            // ResultTriggerActionUiTitle key, while FinishQuizSL and BlankSlideFeedbackQM each
            // have a key of their own.
            case Action.SubmitQuizSL:
                return StockResources.GetString("ResultTriggerActionUiTitle");
            case Action.ReviewQuizSL:
                return StockResources.GetString("ResultTriggerActionUiTitle");
            case Action.ResetQuizSL:
                return StockResources.GetString("ResultTriggerActionUiTitle");
            case Action.PrintQuizResultsSL:
                return StockResources.GetString("ResultTriggerActionUiTitle");
            case Action.FinishQuizSL:
                return StockResources.GetString("FinishQuizActionUiTitle");
            case Action.BlankSlideFeedbackQM:
                return StockResources.GetString("BlankSlideFeedbackActionUiTitle");
            case Action.Emphasize:
                return string.Empty;
            case Action.SetFocus:
                return string.Empty;
            case Action.PrintSlide:
                return string.Empty;
            case Action.SendXApiStatement:
                return string.Empty;
            default:
                // Any Action without a case here throws when its label is requested.
                throw new ArgumentOutOfRangeException(nameof(action));
        }
    }

    #endregion
}
