/*
 * Keeps an index from a quiz's result slide guid to the submit-quiz triggers that point at it, and
 * uses it to classify how each quiz is submitted. The index is built once from all project
 * triggers and then kept current by the project file's trigger added and removed events. Dispose
 * must be called to unsubscribe from those static events. If it is not, the handlers stay attached
 * and keep the provider alive. Classification first filters triggers by their enabled state, then
 * inspects their count, conditions and kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using Action = Zaldaren.Design.Triggers.Action;

namespace Zaldaren.Design.Publish;

public sealed class SubmitTriggerProvider : IDisposable {
    /// <summary>
    /// Only triggers whose action is SubmitQuizSL and that carry custom action data are stored,
    /// keyed by that data's guid.
    /// </summary>
    private readonly Dictionary<Guid, List<ITriggerBase>> resultSlideGuidToTriggers;

    public SubmitTriggerProvider() {
        resultSlideGuidToTriggers = ProjectProvider.Current
            .GetAllTriggers()
            .Where(trigger => trigger.Data.Action == Action.SubmitQuizSL && trigger.Data.CustomActionData != null)
            .ToLookup(trigger => trigger.Data.CustomActionData.Guid, trigger => trigger)
            .ToDictionary(key => key.Key, grouping => grouping.ToList());

        ProjectFile.TriggerAdded += ProjectFileOnTriggerAdded;
        ProjectFile.TriggerRemoved += ProjectFileOnTriggerRemoved;
    }

    public void Dispose() {
        ProjectFile.TriggerAdded -= ProjectFileOnTriggerAdded;
        ProjectFile.TriggerRemoved -= ProjectFileOnTriggerRemoved;
    }

    public List<ITriggerBase> GetSubmitTriggers(Guid resultSlideGuid) {
        if (!resultSlideGuidToTriggers.TryGetValue(resultSlideGuid, out var triggers)) return [];
        
        // A copy is returned so that callers cannot change the cached list.
        return triggers.ToList();
    }

    public List<ITriggerBase> GetSubmitTriggers(IQuiz quiz) => GetSubmitTriggers(quiz.ResultSlideGuid);

    /// <summary>
    /// Disabled triggers are dropped here unless the flag asks to keep them.
    /// </summary>
    public IEnumerable<(IQuiz Quiz, QuizSubmissionType SubmissionType)> ComputeSubmissionTypes(IEnumerable<IQuiz> quizzes, bool includeDisabledSubmissionTriggers = false)
        => quizzes.Select(quiz => (quiz, ComputeSubmissionType(quiz, GetSubmitTriggers(quiz).Where(trigger => includeDisabledSubmissionTriggers || trigger.Data.Enabled).ToList())));

    public QuizSubmissionType ComputeSubmissionType(IQuiz quiz, bool includeDisabledTriggers = false)
        => ComputeSubmissionType(quiz, GetSubmitTriggers(quiz).Where(trigger => includeDisabledTriggers || trigger.Data.Enabled).ToList());

    private void ProjectFileOnTriggerAdded(object sender, ITriggerBase trigger) {
        // Triggers of other actions, or triggers with no guid, are ignored, so the index holds
        // only submit triggers.
        if (trigger.Data?.Action == Action.SubmitQuizSL && trigger.Data?.CustomActionData?.Guid is { } guid) {
            if (resultSlideGuidToTriggers.TryGetValue(guid, out var triggers)) {
                triggers.Add(trigger);
            } else {
                resultSlideGuidToTriggers[guid] = [trigger];
            }
        }
    }

    private void ProjectFileOnTriggerRemoved(object sender, ITriggerBase trigger) {
        if (trigger.Data?.Action == Action.SubmitQuizSL && trigger.Data?.CustomActionData?.Guid is { } guid) {
            if (resultSlideGuidToTriggers.TryGetValue(guid, out var triggers)) {
                triggers.Remove(trigger);
                // Empty entries are removed, so a guid with no triggers gives the same result as
                // one never seen.
                if (triggers.Count == 0) resultSlideGuidToTriggers.Remove(guid);
            }
        }
    }

    private static QuizSubmissionType ComputeSubmissionType(IQuiz quiz, List<ITriggerBase> submitTriggers) {
        // When enabled and disabled triggers are mixed, only the enabled ones count. As a result,
        // the include-disabled flag only changes the outcome when every trigger is disabled.
        if (submitTriggers.Any(trigger => trigger.Data.Enabled) && submitTriggers.Any(trigger => !trigger.Data.Enabled)) {
            submitTriggers = submitTriggers.Where(trigger => trigger.Data.Enabled).ToList();
        }

        // With no submit trigger, the quiz counts as Combined if any slide lists its result slide
        // among its combined result slides. Otherwise it is a knowledge check.
        if (submitTriggers.Count == 0) {
            var resultSlideGuids = ProjectProvider.Current.GetAllScenes()
                .SelectMany(scene => scene.GetSlides())
                .SelectMany(slide => slide.GetCombinedResultSlideGuids());

            if (resultSlideGuids.Any(guid => guid == quiz.ResultSlideGuid)) {
                return QuizSubmissionType.Combined;
            }

            return QuizSubmissionType.KnowledgeCheck;
        }

        var firstSubmitTrigger = submitTriggers[0];

        // Two or more triggers, or a single trigger with more than one condition, cannot be
        // matched to a standard pattern.
        if (submitTriggers.Count > 1 || firstSubmitTrigger.Conditions.Count > 1) {
            return QuizSubmissionType.Custom;
        }

        if (firstSubmitTrigger.IsFinalAssessmentSubmitTrigger()) {
            return QuizSubmissionType.FinalAssessment;
        }

        if (firstSubmitTrigger.IsPreCheckSubmitTrigger(quiz)) {
            return QuizSubmissionType.PreCheck;
        }

        // A single plain trigger that is neither final-assessment nor pre-check style still counts
        // as Custom.
        return QuizSubmissionType.Custom;
    }
}
