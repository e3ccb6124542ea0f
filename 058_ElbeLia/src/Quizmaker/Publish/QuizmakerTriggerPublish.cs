/*
 * Turns a print-quiz-results trigger into player actions. It resolves the results slide for the
 * trigger and its quiz, then classifies what kind of results slide it is. When the trigger's bool
 * flag is set and the slide is a results slide, it publishes two actions: one stores the quiz path
 * in the print prompt's player variable, and the next opens the prompt. Otherwise it publishes a
 * direct print-results action. Once a quiz is found, either path then copies the report page into
 * the publish content folder.
 */
using Bridgewater = Zaldaren.Bridgewater;
using System;
using Zaldaren.Windows.Forms.Configuration;
using System.IO;
using Zaldaren.Bridgewater.Player.Actions.Browser;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Player;
using ElbeLia.Publish;
using ElbeLia.Quizmaker.Project;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using ElbeLia.Triggers;
using static Zaldaren.Windows.Forms.Instances;

namespace ElbeLia.Quizmaker.Publish;

public static class QuizmakerTriggerPublish
{
    public static void CreatePrintQuizResultsTrigger(IActionList actions, IPlayerService service, Bridgewater.Player.Objects.bwObject bwObject, ITriggerBase trigger, object context)
    {
        ISlide resultSlide = Zaldaren.Design.Triggers.TriggerPublish.FindSlideFromTrigger(trigger);

        // The guid stored in the trigger's custom action data takes precedence. If the slide found
        // from the trigger has a different guid, the slide is looked up again by the stored guid.
        // A null slide skips this lookup.
        if (resultSlide is not null && trigger.Data.CustomActionData.Guid != resultSlide.Guid)
        {
            resultSlide = Zaldaren.Design.Triggers.TriggerPublish.FindSlideFromGuid(trigger, trigger.Data.CustomActionData.Guid);
        }

        IQuiz quiz = exTriggerPublish.FindQuiz(resultSlide);
        if (quiz is null)
        {
            return;
        }

        // resultsInfo is null when the slide has no results interaction. In that case a trigger
        // with BoolData set still takes the else branch and prints directly, without any quiz
        // review setting.
        Tuple<ResultSlideBaseType, IQuizmakerResultsInteraction> resultsInfo = DetermineResultSlideTypeForPrintResultsTrigger(resultSlide, trigger);
        if (trigger.Data.CustomActionData.BoolData && resultsInfo is not null)
        {
            QuizmakerPrintPromptSlide printPromptSlide = GetPrintPromptSlide(quiz, resultsInfo);

            if (printPromptSlide is not null && resultSlide is not null)
            {
                {
                    // Published before the navigation action, so the prompt window's variable,
                    // keyed by the prompt slide's unique key, already names the quiz path when the
                    // prompt opens.
                    Zaldaren.Design.Triggers.TriggerPublish.PublishConditions(new bwActAdjustVar(PlayerUtils.BuildPath("_player", QuizmakerPrintPromptSlide.PrintPromptWindowQuizVar(printPromptSlide.UniqueKey)), eVarOperator.assign, eValueType.str, PlayerUtils.BuildPath("_player", quiz.UniqueKey)), service, bwObject, actions, trigger, context);
                }

                {
                    // The MessageWnd needs to know which Message slide to use (the one with the DoNotShowAgain button)
                    Zaldaren.Design.Triggers.TriggerPublish.PublishConditions(service.PlayerFrameData.PlayerType == "unified" ? StorylineTriggerPublish.BuildPrintPrompt(service, quiz.UniqueKey) : new bwActGotoAndPlay(PlayerUtils.BuildPath("_player", resultSlide.Project.MessageSceneName, printPromptSlide.Id), Bridgewater.Player.SlideMap.eSlideMapLinkType.slide, "MessageWnd"), service, bwObject, actions, trigger, context);
                }
            }
        }
        else
        {
            // ShowQuizReview is only set when the slide is a recognised results slide. Otherwise
            // the property keeps whatever value the action type starts with.
            var action = new bwActPrintResults
            {
                QuizIdType = eValueType.str,
                QuizId = PlayerUtils.BuildPath("_player", quiz.UniqueKey),
                DisplayUserName = false,
            };

            if (resultsInfo is not null)
            {
                action.ShowQuizReview = resultsInfo.Item2.GetAllowQuizReview(resultsInfo.Item1);
            }

            Zaldaren.Design.Triggers.TriggerPublish.PublishConditions(action, service, bwObject, actions, trigger, context);
        }

        // Copy report.html to the exported folder
        string sourceReport = Path.Combine(Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.LocalContentDirectory, "report.html");
        string destReport = Path.Combine(service.ContentFolder, "report.html");

        if (File.Exists(sourceReport))
        {
            if (File.Exists(destReport))
            {
                File.Delete(destReport);
            }

            // If the iOS bit is set in service.Parts, the "__SAVED_FROM__" placeholder becomes an
            // empty string. Any other set of parts gets the saved-from comment.
            bool isMobile = (service.Parts & PlayerParts.iOS) > 0;

            // For locally reviewing results in HTML5, we may need to disable the
            // XHR cross domain warning for local files in the report, so we apply
            // a little hackery here:
            var replacement = new System.Collections.Hashtable
            {
                { "__SAVED_FROM__", isMobile ? "" : "<!-- saved from url=(0014)about:internet -->" }
            };

            Html.CopyFile(sourceReport, destReport, replacement);
            service.AddFile(destReport);
        }
    }

    /// <summary>
    /// Picks between the two print prompt variants using the interaction's quiz review setting for
    /// this results slide type. Both variants are keyed by the quiz's unique key, and the method
    /// returns null when resultsInfo is null.
    /// </summary>
    private static QuizmakerPrintPromptSlide GetPrintPromptSlide(IQuiz quiz, Tuple<ResultSlideBaseType, IQuizmakerResultsInteraction> resultsInfo)
    {
        if (resultsInfo is null)
        {
            return null;
        }

        bool showQuizReview = resultsInfo.Item2.GetAllowQuizReview(resultsInfo.Item1);

        // Use the old-style quiz review Message scene (no "Quiz Review" button)
        if (!showQuizReview)
        {
            return QuizmakerPrintPromptSlide.CreateDoNotShowQuizReviewPrintPromptSlide(quiz.UniqueKey);
        }

        return QuizmakerPrintPromptSlide.CreateShowQuizReviewPrintPromptSlide(quiz.UniqueKey);
    }

    /// <summary>
    /// <para>Determines the type of result slide a user is on then returns both this information as well as a reference to the interaction
    /// on the slide - if applicable. Returns null if the slide is not a results slide.</para>
    /// </summary>
    private static Tuple<ResultSlideBaseType, IQuizmakerResultsInteraction> DetermineResultSlideTypeForPrintResultsTrigger(ISlide resultslide, ITriggerBase trigger)
    {
        // The trigger is cast directly to IPrintQuizResultsTrigger, but only when a results
        // interaction exists, because the null-conditional call skips evaluating the argument. A
        // null from either the missing interaction or the interaction itself counts as not a
        // results slide.
        var qmResultsInteraction = (resultslide as IStorylineSlideBase)?.GetInteraction() as IQuizmakerResultsInteraction;

        if (qmResultsInteraction?.GetPrintTriggerParentResultSlideType((IPrintQuizResultsTrigger)trigger) is not ResultSlideBaseType resultSlideType)
        {
            // Not a results slide
            return null;
        }

        return new Tuple<ResultSlideBaseType, IQuizmakerResultsInteraction>(resultSlideType, qmResultsInteraction);
    }
}
