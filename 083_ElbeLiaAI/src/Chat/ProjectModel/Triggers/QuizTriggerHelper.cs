/*
 * Reads and writes the quiz options reachable through quiz-related trigger actions. Printing
 * results keeps its prompt-for-name flag on the trigger's custom action data. The review and reset
 * options live on the quiz found through the trigger's results slide, so Apply writes those to the
 * quiz itself. The getters return null when the trigger's action does not own the option or when
 * no quiz is found.
 */
using Zaldaren.Design.Publish;
using Zaldaren.Design.Triggers;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

internal static class QuizTriggerHelper
{
    internal static void Apply(ITriggerBase trigger, TriggerModel triggerModel, ProjectModelHelper projectModelHelper)
    {
        var action = trigger.Data.Action;

        if (action == Action.PrintQuizResultsSL && triggerModel.PromptForUserName.HasValue)
        {
            // Created on demand so the flag can be stored on a trigger that has no custom action
            // data yet.
            trigger.Data.CustomActionData ??= new CustomActionData();

            trigger.Data.CustomActionData.BoolData = triggerModel.PromptForUserName.Value;
        }

        if (action is not Action.ReviewQuizSL and not Action.ResetQuizSL)
            return;

        // Checking for supplied values first avoids looking up the quiz when there is nothing to
        // write; for a review trigger only the two review options count, and for a reset trigger
        // only the reset option.
        var hasQuizChanges = action == Action.ReviewQuizSL
            ? triggerModel.ShowCorrectIncorrectInReview.HasValue || triggerModel.ReviewIncorrectQuestionsOnly.HasValue
            : triggerModel.ResetIncorrectQuestionsOnly.HasValue;

        if (!hasQuizChanges)
            return;

        var quiz = TryGetQuizForTrigger(trigger, triggerModel, projectModelHelper);
        if (quiz == null)
            return;

        if (action == Action.ReviewQuizSL)
        {
            if (triggerModel.ShowCorrectIncorrectInReview.HasValue)
                quiz.ShowCorrectIncorrectInReview = triggerModel.ShowCorrectIncorrectInReview.Value;

            if (triggerModel.ReviewIncorrectQuestionsOnly.HasValue)
                quiz.ReviewIncorrectQuestionsOnly = triggerModel.ReviewIncorrectQuestionsOnly.Value;
        }

        if (action == Action.ResetQuizSL && triggerModel.ResetIncorrectQuestionsOnly.HasValue)
            quiz.ResetIncorrectQuestionsOnly = triggerModel.ResetIncorrectQuestionsOnly.Value;
    }

    internal static bool? GetPromptForUserName(ITriggerBase trigger)
    {
        return trigger.Data.Action switch
        {
            Action.PrintQuizResultsSL => trigger.Data.CustomActionData?.BoolData,
            _ => null
        };
    }

    internal static bool? GetShowCorrectIncorrectInReview(ITriggerBase trigger, ProjectModelHelper projectModelHelper)
    {
        if (trigger.Data.Action != Action.ReviewQuizSL)
            return null;

        return TryGetQuizForTrigger(trigger, null, projectModelHelper)?.ShowCorrectIncorrectInReview;
    }

    internal static bool? GetReviewIncorrectQuestionsOnly(ITriggerBase trigger, ProjectModelHelper projectModelHelper)
    {
        if (trigger.Data.Action != Action.ReviewQuizSL)
            return null;

        return TryGetQuizForTrigger(trigger, null, projectModelHelper)?.ReviewIncorrectQuestionsOnly;
    }

    internal static bool? GetResetIncorrectQuestionsOnly(ITriggerBase trigger, ProjectModelHelper projectModelHelper)
    {
        if (trigger.Data.Action != Action.ResetQuizSL)
            return null;

        return TryGetQuizForTrigger(trigger, null, projectModelHelper)?.ResetIncorrectQuestionsOnly;
    }

    private static IQuiz TryGetQuizForTrigger(ITriggerBase trigger, TriggerModel triggerModel, ProjectModelHelper projectModelHelper)
    {
        // The model's target id wins when it names a results slide. An id that does not resolve
        // falls back to the trigger's current target, and the getters pass no model, so they
        // always use that current target.
        if (!string.IsNullOrEmpty(triggerModel?.TargetId)
            && projectModelHelper.TryGetResultsSlide(triggerModel.TargetId, out var resultsSlide, out _))
        {
            return projectModelHelper.TryGetQuizFromResultsSlide(resultsSlide);
        }

        var targetId = projectModelHelper.GetTriggerTargetId(trigger);
        if (string.IsNullOrEmpty(targetId))
            return null;

        if (!projectModelHelper.TryGetResultsSlide(targetId, out resultsSlide, out _))
            return null;

        return projectModelHelper.TryGetQuizFromResultsSlide(resultsSlide);
    }
}
