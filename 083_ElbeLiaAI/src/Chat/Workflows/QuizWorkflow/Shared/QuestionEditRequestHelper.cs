/*
 * Turns validator findings into edit requests for a quiz question, picks escalation steps when
 * repairs change nothing, supplies text for exclusive edits, and checks a set of edit requests for
 * conflicts before they are applied. CreateValidationRepairs and CreateEscalationRepair build
 * UpdateGenericArg or ReplaceQuestionArg requests whose prompts carry findings text in a shared
 * Issue/Evidence layout. ValidateRequest first checks the requests against each other. When a
 * question is given, it then checks them against that question's current options and score type,
 * and returns EditConflict entries deduplicated by message. CreateValidationRepairs reuses
 * ValidateRequest without a question to decide which repairs are applied directly and which are
 * folded into one free-text rewrite request. The class holds no state, so each method works only
 * on its arguments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.Enums;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Models;
using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;

/// <summary>
/// Static helpers shared by the quiz edit and validation flows; nothing here is cached between
/// calls.
/// </summary>
internal static class QuestionEditRequestHelper
{
    /// <summary>
    /// Each format takes the question slide ID as {0}, except the conflicting-choice-points format,
    /// which takes the answer choice ID. The two range formats also get -1000 and 1000 as {1} and
    /// {2}. All of them are filled with the invariant culture.
    /// </summary>
    const string ChoiceModeRequiredFormat = "Question {0} must use by-choice scoring before answer-choice points can be edited. Call QuestionSettingsTool with ScoreType set to ByChoice first.";
    const string ChoicePointsRangeFormat = "Question {0} answer-choice points must be between {1} and {2}.";
    const string ConflictingChoicePointsFormat = "Answer choice {0} has conflicting point updates. Keep only one point value.";
    const string DuplicateCorrectPointsFormat = "Question {0} has multiple correct-point updates. Keep only one correct-point value.";
    const string DuplicateIncorrectPointsFormat = "Question {0} has multiple incorrect-point updates. Keep only one incorrect-point value.";
    const string MixedPointScopesFormat = "Question {0} cannot combine whole-question point changes with answer-choice point changes.";
    const string MultipleResponseChoicePointsFormat = "Question {0} is multiple-response. Multiple-response questions evaluate the complete answer set and support only by-question scoring, so by-answer point edits cannot be applied.";
    const string NoScoringChangesFormat = "Question {0} has a scoring edit with no changes. Provide correct points or incorrect points.";
    const string QuestionModeRequiredFormat = "Question {0} must use by-question scoring before whole-question points can be edited. Call QuestionSettingsTool with ScoreType set to ByInteraction first.";
    const string QuestionPointsRangeFormat = "Question {0} points must be between {1} and {2}.";
    const string UnsupportedChoicePointsFormat = "Question {0} does not support by-answer scoring. Use by-question scoring.";

    /// <summary>
    /// Appended to both free-text rewrite prompts (the validation repair and escalation step 0). It
    /// is not added to the replacement instructions, which ask for a different answer set.
    /// </summary>
    const string KeyPreservationRule =
        "Keep the current answer text and which option is marked correct, unless an issue below says the answer itself is wrong. They are what the cited source supports, so changing them to tidy up the answer set replaces a graded question with a different one.";
    /// <summary>
    /// Returns either a single question replacement or the directly applicable repairs, optionally
    /// followed by one UpdateGenericArg that describes the repairs that could not be applied as
    /// edits.
    /// </summary>
    internal static IReadOnlyList<EditRequest> CreateValidationRepairs(IEnumerable<ValidatorFinding> findings)
    {
        // Only high-confidence findings at Blocker severity or above are acted on; everything else
        // is ignored.
        ValidatorFinding[] blockingFindings = findings
            .Where(finding => finding.Confidence == QuizValidationConfidence.High)
            .Where(finding => finding.Severity >= QuizValidationSeverity.Blocker)
            .ToArray();
        // A recommended replacement wins outright: only the first one found is returned, and every
        // other recommendation is dropped.
        ReplaceQuestionArg? replacementEdit = blockingFindings
            .SelectMany(finding => finding.RecommendedEdits ?? [])
            .OfType<ReplaceQuestionArg>()
            .FirstOrDefault();
        // If no finding recommends a replacement, the code below builds two lists. The first holds
        // non-generic edits paired with their finding, sorted with the highest severity first. The
        // second holds generic prompts, deduplicated by exact prompt text, keeping the first
        // occurrence.
        if (replacementEdit != null)
            return [replacementEdit];

        (ValidatorFinding Finding, EditRequest Edit)[] repairs = blockingFindings
            .SelectMany(finding => (finding.RecommendedEdits ?? [])
                .Where(edit => edit is not UpdateGenericArg)
                .Select(edit => (Finding: finding, Edit: edit)))
            .OrderByDescending(repair => repair.Finding.Severity)
            .ToArray();
        (ValidatorFinding Finding, UpdateGenericArg Edit)[] fallbackRepairs = blockingFindings
            .Where(finding => finding.Severity >= QuizValidationSeverity.Blocker)
            .SelectMany(finding => (finding.RecommendedEdits ?? [])
                .OfType<UpdateGenericArg>()
                .Select(edit => (Finding: finding, Edit: edit)))
            .DistinctBy(repair => repair.Edit.Prompt, StringComparer.Ordinal)
            .ToArray();

        // Called without a question, so only the request-against-request checks run. Any edit
        // named in any conflict is held back; for example, two UpdateTextArg edits on the same
        // choice ID are both held back.
        HashSet<EditRequest> conflictedEdits = ValidateRequest(repairs.Select(repair => repair.Edit))
            .SelectMany(conflict => conflict.Edits)
            .ToHashSet();
        // Remaining edits keep the severity order established above.
        List<EditRequest> edits = repairs
            .Where(repair => !conflictedEdits.Contains(repair.Edit))
            .Select(repair => repair.Edit)
            .ToList();

        (ValidatorFinding Finding, string Suggestion)[] conflictedRepairs = repairs
            .Where(repair => conflictedEdits.Contains(repair.Edit))
            .Select(repair => (Finding: repair.Finding, Suggestion: QuizContextService.SerializeToYaml(repair.Edit)))
            .Concat(fallbackRepairs.Select(repair => (Finding: repair.Finding, Suggestion: repair.Edit.Prompt)))
            .ToArray();
        // Held-back edits, serialized to YAML as suggestions, are followed by the generic prompts.
        // When neither exists, only the direct edits are returned and no rewrite request is added.
        if (conflictedRepairs.Length == 0)
            return edits;

        // Issue blocks are separated by "\n---\n", and each block lists the explanation, the
        // evidence and the suggested change.
        string issues = string.Join("\n---\n", conflictedRepairs.Select(repair =>
            $"Issue: {repair.Finding.UserFacingExplanation}\r\nEvidence: {repair.Finding.Evidence}\r\nSuggested change: {repair.Suggestion}"));
        // The rewrite request targets the slide of the first held-back repair's finding and is
        // added after the direct edits.
        edits.Add(new UpdateGenericArg
        {
            QuestionSlideId = conflictedRepairs[0].Finding.QuestionSlideId,
            Prompt = "Fix the following blocking validation issues while preserving everything else about the question.\r\n" + KeyPreservationRule + "\r\n\r\n" + issues
        });
        // The result then holds the direct edits with the combined rewrite request last.
        return edits;
    }

    /// <summary>
    /// Produces the next, stronger repair once targeted edits have failed. Count 0 asks for a
    /// rewrite, count 1 asks for a full replacement, and any other count, including a negative one,
    /// gives null so the caller stops escalating.
    /// </summary>
    internal static EditRequest? CreateEscalationRepair(
        BaseQuestion question,
        IReadOnlyCollection<ValidatorFinding> blockingFindings,
        QuestionRequestTypes requestedQuestionType,
        int escalationCount)
    {
        // A null question or an empty findings list yields no repair.
        if (question == null || blockingFindings.Count == 0)
            return null;

        // Uses the same Issue/Evidence layout as the validation repair prompt, but without a
        // suggested change.
        string issues = DescribeFindings(blockingFindings);
        // At count 1 the replacement keeps the question's slide ID and source IDs, but uses the
        // requested question type and tells the writer not to reuse the old answers.
        return escalationCount switch
        {
            0 => new UpdateGenericArg
            {
                QuestionSlideId = question.QuestionSlideId,
                Prompt = "Targeted edits to this question changed nothing, so rewrite it to resolve every issue below.\r\n" + KeyPreservationRule + "\r\n\r\n" + issues
            },
            1 => new ReplaceQuestionArg
            {
                QuestionSlideId = question.QuestionSlideId,
                SourceIds = question.SourceIds,
                TargetType = requestedQuestionType,
                Instructions = "Write a new question on the same topic and source. The previous attempt could not be\r\n" +
                               "repaired, so do not reuse its wording, answers, or answer set. Avoid these defects:\r\n\r\n" + issues
            },
            _ => null
        };
    }

    /// <summary>
    /// Unlike the filter in CreateValidationRepairs, this matches Blocker exactly, so a severity
    /// above Blocker does not count as blocking here.
    /// </summary>
    internal static bool IsBlocking(ValidatorFinding finding)
        => finding.Confidence == QuizValidationConfidence.High
           && finding.Severity == QuizValidationSeverity.Blocker;

    /// <summary>
    /// Delete, type change and generic rewrite are exclusive; ValidateRequest treats every other
    /// request type as an answer-choice edit.
    /// </summary>
    internal static bool IsExclusiveEdit(EditRequest request)
        => request is DeleteQuestionArg or ChangeQuestionTypeArg or UpdateGenericArg;

    /// <summary>
    /// Maps each exclusive edit to its localized conflict text; any other type falls back to the
    /// generic conflict text.
    /// </summary>
    internal static string GetExclusiveConflictMessage(EditRequest request)
        => request switch
        {
            ChangeQuestionTypeArg => Resources.QuizEditConflictChangeType,
            DeleteQuestionArg => Resources.QuizEditConflictDelete,
            UpdateGenericArg => Resources.QuizEditConflictGeneric,
            _ => GetUnexpectedExclusiveConflictMessage(request)
        };

    /// <summary>
    /// Only a delete gets its own button label; every other request uses the generic apply label.
    /// </summary>
    internal static string GetExclusiveApplyButtonText(EditRequest request)
        => request is DeleteQuestionArg
            ? Resources.QuizEditDeleteQuestion
            : Resources.QuizEditApplyEdit;

    /// <summary>
    /// Builds a localized description of the edit and wraps it in the user-message format using the
    /// current UI culture.
    /// </summary>
    internal static string GetApplyEditUserMessage(EditRequest request)
    {
        // For a type change, the target type is shown by its localized name from a new QuizMapper.
        string description = request switch
        {
            ChangeQuestionTypeArg changeType => string.Format(CultureInfo.CurrentCulture,
                Resources.QuizEditApplyChangeTypeFormat,
                new QuizMapper().GetLocalizedName(changeType.TargetType)),
            DeleteQuestionArg => Resources.QuizEditApplyDelete,
            UpdateGenericArg => Resources.QuizEditApplyGeneric,
            _ => GetUnexpectedApplyEditSummary(request)
        };

        // Unlike the conflict formats above, this user-facing text is formatted with the current
        // culture.
        return string.Format(CultureInfo.CurrentCulture, Resources.QuizEditApplyUserMessageFormat, description);
    }

    /// <summary>
    /// Returns every conflict found in the request set, empty when none. Checks between requests
    /// always run, while checks against option IDs, counts and score type need a question and at
    /// least one non-exclusive edit.
    /// </summary>
    internal static IReadOnlyList<EditConflict> ValidateRequest(
        IEnumerable<EditRequest> requests,
        BaseQuestion? question = null,
        bool supportsChoicePoints = false)
    {
        // Materialized once because the sequence is scanned many times below.
        EditRequest[] requestArray = requests.ToArray();
        List<EditConflict> conflicts = [];

        // Messages name the first request's slide ID; with no requests it is null and prints as
        // empty text.
        string? questionSlideId = requestArray.FirstOrDefault()?.QuestionSlideId;
        if (requestArray.OfType<DeleteQuestionArg>().Any())
        {
            // A delete on its own is accepted; a delete combined with any other edit flags the
            // whole request.
            if (requestArray.Any(request => request is not DeleteQuestionArg))
                conflicts.Add(new EditConflict(
                    $"Question {questionSlideId} has both a delete-question request and other edits, which conflict. Do not delete it. Ask the user to clarify whether they want to delete this question or edit it, and if they meant a different question, which one.",
                    requestArray));
        }

        UpdateQuestionTextArg[] textUpdates = requestArray.OfType<UpdateQuestionTextArg>().ToArray();
        // Two or more question-text replacements conflict even if their text is the same.
        if (textUpdates.Length > 1)
            conflicts.Add(new EditConflict($"Question {questionSlideId} has multiple edits that replace the question text. Keep only one question-text edit.", textUpdates));

        UpdateQuestionFeedbackArg[] feedbackUpdates = requestArray.OfType<UpdateQuestionFeedbackArg>().ToArray();
        // Correct and incorrect feedback are counted separately, so one edit that sets both counts
        // toward each limit.
        UpdateQuestionFeedbackArg[] correctFeedbackUpdates = feedbackUpdates
            .Where(edit => edit.CorrectFeedback != null)
            .ToArray();
        if (correctFeedbackUpdates.Length > 1)
            conflicts.Add(new EditConflict($"Question {questionSlideId} has multiple edits that replace the correct feedback. Keep only one correct-feedback edit.", correctFeedbackUpdates));
        UpdateQuestionFeedbackArg[] incorrectFeedbackUpdates = feedbackUpdates
            .Where(edit => edit.IncorrectFeedback != null)
            .ToArray();
        if (incorrectFeedbackUpdates.Length > 1)
            conflicts.Add(new EditConflict($"Question {questionSlideId} has multiple edits that replace the incorrect feedback. Keep only one incorrect-feedback edit.", incorrectFeedbackUpdates));

        // Whole-question points come from scoring edits and per-choice points come from
        // UpdatePointsArg; the checks below keep the two scopes apart.
        UpdateQuestionScoringArg[] scoringUpdates = requestArray.OfType<UpdateQuestionScoringArg>().ToArray();
        UpdatePointsArg[] pointsUpdates = requestArray.OfType<UpdatePointsArg>().ToArray();
        // A scoring edit counts as a whole-question points change only if it sets at least one
        // value.
        bool hasWholeQuestionPointsUpdate = scoringUpdates.Any(edit => edit.CorrectPoints.HasValue || edit.IncorrectPoints.HasValue);
        UpdateQuestionScoringArg[] emptyScoringUpdates = scoringUpdates
            .Where(edit => !edit.CorrectPoints.HasValue && !edit.IncorrectPoints.HasValue)
            .ToArray();
        // Scoring edits that set neither value are reported as empty.
        if (emptyScoringUpdates.Length != 0)
            conflicts.Add(new EditConflict(string.Format(CultureInfo.InvariantCulture, NoScoringChangesFormat, questionSlideId), emptyScoringUpdates));
        UpdateQuestionScoringArg[] correctPointsUpdates = scoringUpdates.Where(edit => edit.CorrectPoints.HasValue).ToArray();
        // A second value for the same field conflicts regardless of whether the values agree.
        if (correctPointsUpdates.Length > 1)
            conflicts.Add(new EditConflict(string.Format(CultureInfo.InvariantCulture, DuplicateCorrectPointsFormat, questionSlideId), correctPointsUpdates));
        UpdateQuestionScoringArg[] incorrectPointsUpdates = scoringUpdates.Where(edit => edit.IncorrectPoints.HasValue).ToArray();
        if (incorrectPointsUpdates.Length > 1)
            conflicts.Add(new EditConflict(string.Format(CultureInfo.InvariantCulture, DuplicateIncorrectPointsFormat, questionSlideId), incorrectPointsUpdates));
        // Mixing the scopes flags every scoring and every points edit in the request, including
        // empty scoring edits.
        if (hasWholeQuestionPointsUpdate && pointsUpdates.Length != 0)
            conflicts.Add(new EditConflict(
                string.Format(CultureInfo.InvariantCulture, MixedPointScopesFormat, questionSlideId),
                scoringUpdates.Cast<EditRequest>().Concat(pointsUpdates).ToArray()));
        // Limits are inclusive: 1000 and -1000 pass, 1001 fails, and an unset value is never out
        // of range.
        UpdateQuestionScoringArg[] invalidScoringPoints = scoringUpdates
            .Where(edit => edit.CorrectPoints is < -1000 or > 1000 || edit.IncorrectPoints is < -1000 or > 1000)
            .ToArray();
        if (invalidScoringPoints.Length != 0)
            conflicts.Add(new EditConflict(
                string.Format(CultureInfo.InvariantCulture, QuestionPointsRangeFormat, questionSlideId, -1000, 1000),
                invalidScoringPoints));
        // Per-choice points use the same inclusive range of -1000 to 1000.
        UpdatePointsArg[] invalidChoicePoints = pointsUpdates.Where(edit => edit.Points is < -1000 or > 1000).ToArray();
        if (invalidChoicePoints.Length != 0)
            conflicts.Add(new EditConflict(
                string.Format(CultureInfo.InvariantCulture, ChoicePointsRangeFormat, questionSlideId, -1000, 1000),
                invalidChoicePoints));

        // Targeted edits are grouped by answer choice ID so each choice is checked on its own.
        foreach (IGrouping<string, TargetedEditRequest> targetGroup in requestArray
                     .OfType<TargetedEditRequest>()
                     .GroupBy(edit => edit.TargetId))
        {
            // A delete plus any other edit on the same choice is one conflict, and the remaining
            // checks for that choice are skipped.
            if (targetGroup.Any(edit => edit is DeleteChoiceArg) && targetGroup.Count() > 1)
            {
                conflicts.Add(new EditConflict($"Answer choice {targetGroup.Key} cannot be deleted and edited in the same request.", targetGroup.ToArray()));
                // The delete conflict already covers every other edit on this choice.
                continue;
            }
            ReorderChoiceArg[] reorderEdits = targetGroup.OfType<ReorderChoiceArg>().ToArray();
            // Two reorders on one choice conflict even if they name the same position.
            if (reorderEdits.Length > 1)
                conflicts.Add(new EditConflict($"Answer choice {targetGroup.Key} has multiple reorder requests. Keep only one reorder request.", reorderEdits));
            UpdateCorrectnessArg[] correctnessEdits = targetGroup.OfType<UpdateCorrectnessArg>().ToArray();
            // Correctness and points conflict only when the values differ; two identical edits are
            // allowed.
            if (correctnessEdits.Select(edit => edit.Correct).Distinct().Count() > 1)
                conflicts.Add(new EditConflict($"Answer choice {targetGroup.Key} has conflicting correctness updates. Keep only one correctness value.", correctnessEdits));
            UpdatePointsArg[] pointEdits = targetGroup.OfType<UpdatePointsArg>().ToArray();
            // For example, points 5 and 5 pass, while points 5 and 10 give one conflict that lists
            // both edits.
            if (pointEdits.Select(edit => edit.Points).Distinct().Count() > 1)
                conflicts.Add(new EditConflict(string.Format(CultureInfo.InvariantCulture, ConflictingChoicePointsFormat, targetGroup.Key), pointEdits));
            UpdateChoiceFeedbackArg[] choiceFeedbackEdits = targetGroup.OfType<UpdateChoiceFeedbackArg>().ToArray();
            // Feedback on one choice, like reorders, may appear only once, whatever its content.
            if (choiceFeedbackEdits.Length > 1)
                conflicts.Add(new EditConflict($"Answer choice {targetGroup.Key} has multiple feedback updates. Keep only one feedback update for this answer choice.", choiceFeedbackEdits));
            // Everything not listed here, such as text, matching or numeric updates, counts as a
            // value update.
            TargetedEditRequest[] valueEdits = targetGroup.Where(edit => edit is not DeleteChoiceArg and not ReorderChoiceArg and not UpdateCorrectnessArg and not UpdatePointsArg and not UpdateChoiceFeedbackArg).ToArray();
            if (valueEdits.Length > 1)
                conflicts.Add(new EditConflict($"Answer choice {targetGroup.Key} has multiple value updates. Keep only one value update for this answer choice.", valueEdits));
        }

        // Without a question, or when a delete is present, the question-level checks are skipped.
        if (question == null || requestArray.OfType<DeleteQuestionArg>().Any())
            return DistinctByMessage(conflicts);

        // Non-exclusive edits also include question-text, feedback and scoring edits; the type
        // switch and counting switch below pass them through unchanged.
        EditRequest[] answerChoiceEdits = requestArray.Where(request => !IsExclusiveEdit(request)).ToArray();
        if (answerChoiceEdits.Length == 0)
            return DistinctByMessage(conflicts);

        // Per-choice points on a question that cannot take them get the unsupported message.
        // Otherwise, if the request has no scoring edit, the question must already use by-choice
        // scoring.
        if (!supportsChoicePoints && pointsUpdates.Length != 0)
            conflicts.Add(new EditConflict(CreateUnsupportedByAnswerScoringError(questionSlideId, question), pointsUpdates));
        else if (pointsUpdates.Length != 0 && scoringUpdates.Length == 0 && question.ScoreType != InteractionScoreType.ByChoice)
            conflicts.Add(new EditConflict(string.Format(CultureInfo.InvariantCulture, ChoiceModeRequiredFormat, questionSlideId), pointsUpdates));

        // Whole-question points alone require by-question scoring; when per-choice points are also
        // present, the mixed-scope conflict above covers it.
        if (hasWholeQuestionPointsUpdate && pointsUpdates.Length == 0 && question.ScoreType != InteractionScoreType.ByInteraction)
            conflicts.Add(new EditConflict(string.Format(CultureInfo.InvariantCulture, QuestionModeRequiredFormat, questionSlideId), scoringUpdates));

        List<TargetedEditRequest> invalidTargetIds = [];
        // Options with null or blank IDs are left out, and for a duplicate ID only the first
        // option is kept.
        Dictionary<string, Option> existingOptions = question.Options
            .Where(option => option != null && !string.IsNullOrWhiteSpace(option.Id))
            .GroupBy(option => option.Id)
            .ToDictionary(group => group.Key, group => group.First());

        // This count includes every option, even ones left out of the lookup above.
        int existingChoiceCount = question.Options.Count;
        // Only Choice options are counted as correct, so other option types start at zero.
        int existingCorrectChoices = question.Options
            .OfType<Choice>()
            .Count(choice => choice.Correct);
        // Adds and updates that mark a choice correct; setting it false is not counted.
        EditRequest[] correctnessRequests = requestArray
            .Where(edit => edit is AddTextArg { Correct: true } or UpdateCorrectnessArg { Correct: true })
            .ToArray();
        // Single-answer types allow at most one such request in one edit set.
        if (question is MultipleChoiceQuestion or TrueFalseQuestion or WordBankQuestion)
        {
            // In that case the method returns at once, so later checks, including invalid IDs, are
            // not reported.
            if (correctnessRequests.Length > 1)
            {
                conflicts.Add(new EditConflict(
                    $"Question {questionSlideId} can only have one correct answer. Mark one answer choice as correct.",
                    correctnessRequests));
                return DistinctByMessage(conflicts);
            }
        }

        // Replays each edit on the counts so the final option and correct totals can be checked
        // once.
        foreach (EditRequest answerChoiceEdit in answerChoiceEdits)
        {
            // A missing or unknown target ID is collected and the edit is skipped, so it changes
            // no count.
            if (answerChoiceEdit is TargetedEditRequest targetedEdit &&
                (string.IsNullOrWhiteSpace(targetedEdit.TargetId) ||
                 !existingOptions.ContainsKey(targetedEdit.TargetId)))
            {
                invalidTargetIds.Add(targetedEdit);
                continue;
            }

            // Rejects edits whose kind does not fit the question's option type; the first matching
            // arm gives the message.
            string? conflictMessage = answerChoiceEdit switch
            {
                AddTextArg when question is TrueFalseQuestion =>
                    $"{nameof(AddTextArg)} is not valid for {nameof(TrueFalseQuestion)} question {answerChoiceEdit.QuestionSlideId}.",
                AddTextArg when question is not BaseQuestion<Choice> and not BaseQuestion<TextOption> =>
                    $"{nameof(AddTextArg)} is not valid for {question.GetType().Name} question {answerChoiceEdit.QuestionSlideId}.",
                AddMatchingArg when question is not BaseQuestion<MatchPair> =>
                    $"{nameof(AddMatchingArg)} is not valid for {question.GetType().Name} question {answerChoiceEdit.QuestionSlideId}.",
                AddNumericArg when question is not BaseQuestion<NumericEvaluationCriteria> =>
                    $"{nameof(AddNumericArg)} is not valid for {question.GetType().Name} question {answerChoiceEdit.QuestionSlideId}.",
                UpdateTextArg updateText when question is not BaseQuestion<Choice> and not BaseQuestion<TextOption> =>
                    $"Cannot update text for {updateText.TargetId}. Text option edits can only be applied to text-based answer choices.",
                UpdateCorrectnessArg updateCorrectness when question is not BaseQuestion<Choice>  =>
                    $"Cannot update correctness for {updateCorrectness.TargetId}. Correctness edits can only be applied to multiple-choice, multiple-response, true/false, or word-bank answer choices.",
                UpdateChoiceFeedbackArg updateChoiceFeedback when question is not MultipleChoiceQuestion and not WordBankQuestion =>
                    $"Cannot update choice feedback for {updateChoiceFeedback.TargetId}. Choice-level feedback can only be applied to multiple-choice or word-bank choices. Use UpdateQuestionFeedbackArg instead.",
                UpdateMatchingArg updateMatching when question is not BaseQuestion<MatchPair> =>
                    $"Cannot update {updateMatching.TargetId}. Matching pair edits can only be applied to matching question pairs.",
                UpdateNumericArg updateNumeric when question is not BaseQuestion<NumericEvaluationCriteria> =>
                    $"Cannot update {updateNumeric.TargetId}. Numeric criteria edits can only be applied to numeric question criteria.",
                DeleteChoiceArg deleteChoice when question is TrueFalseQuestion =>
                    $"Cannot remove {deleteChoice.TargetId}. True/false questions must have exactly two answer choices. Try changing an existing choice or use a multiple-choice question instead.",
                _ => null
            };

            // A rejected edit is reported alone and skipped, so it does not change the counts.
            if (conflictMessage != null)
            {
                conflicts.Add(new EditConflict(conflictMessage, new[] { answerChoiceEdit }));
                continue;
            }

            // True when the targeted option is currently a Choice marked correct; adds and
            // non-targeted edits give false.
            bool willBeCorrect = answerChoiceEdit is TargetedEditRequest { TargetId: not null } existingTarget &&
                                 existingOptions.TryGetValue(existingTarget.TargetId, out Option? existingOption) &&
                                 existingOption is Choice { Correct: true };

            // Only adds, deletes and correctness changes move the counts; other edits leave them
            // unchanged.
            switch (answerChoiceEdit)
            {
                case AddTextArg addTextEdit:
                    // Each add grows the option count, and marking it correct also grows the
                    // correct count.
                    existingCorrectChoices += addTextEdit.Correct ? 1 : 0;
                    existingChoiceCount++;
                    break;
                case AddMatchingArg or AddNumericArg:
                    // Matching and numeric options are never counted as correct.
                    existingChoiceCount++;
                    break;
                // Only a real change counts: marking an already correct choice correct changes
                // nothing, while marking it false lowers the total by one.
                case UpdateCorrectnessArg correctnessEdit when correctnessEdit.Correct != willBeCorrect:
                    existingCorrectChoices += correctnessEdit.Correct ? 1 : -1;
                    break;
                case DeleteChoiceArg:
                    // Deleting a correct choice also lowers the correct total, so, for example,
                    // deleting the only correct choice of a three-choice question leaves 2 options
                    // and 0 correct.
                    if (willBeCorrect)
                        existingCorrectChoices--;
                    existingChoiceCount--;
                    break;
            }
        }

        // Arms are tried in order and only one message is produced; a multiple-choice question
        // left with one option and no correct choice reports the two-choice rule.
        string? conflict = question switch
        {
            MultipleChoiceQuestion or MultipleResponseQuestion when existingChoiceCount < 2 =>
                $"Question {questionSlideId} must have at least two answer choices.",
            MatchingQuestion or SequenceQuestion when existingChoiceCount < 2 =>
                $"Question {questionSlideId} must have at least two answer choices.",
            MultipleChoiceQuestion or MultipleResponseQuestion when existingCorrectChoices < 1 =>
                $"Question {questionSlideId} needs at least one correct answer.",
            WordBankQuestion when existingCorrectChoices < 1 =>
                $"Question {questionSlideId} needs at least one correct answer.",
            FillInTheBlankQuestion or NumericQuestion or WordBankQuestion when existingChoiceCount < 1 =>
                $"Question {questionSlideId} must have at least one answer.",
            _ => null
        };

        if (conflict != null)
        {
            // The count conflict lists every add, delete and correctness edit in the request,
            // since any of them may have caused it.
            conflicts.Add(new EditConflict(conflict, requestArray
                .Where(edit => edit is AddTextArg or AddMatchingArg or AddNumericArg or DeleteChoiceArg or UpdateCorrectnessArg)
                .ToArray()));
        }

        if (invalidTargetIds.Count > 0)
        {
            // Invalid IDs are inserted first so they lead the list and win over any later conflict
            // with the same message; null IDs print as empty.
            conflicts.Insert(0, new EditConflict(
                $"The following IDs are invalid in this request. Make sure TargetIds are only answer choice IDs and QuestionSlideIds are only question slide IDs: {string.Join(", ", invalidTargetIds.Select(edit => edit.TargetId ?? string.Empty).Distinct())}",
                invalidTargetIds));
        }

        // When messages repeat, only the first conflict with that message is kept, compared by
        // exact text.
        return DistinctByMessage(conflicts);
    }

    /// <summary>
    /// Fallback for exclusive edit types that have no arm of their own; the request itself is not
    /// used.
    /// </summary>
    static string GetUnexpectedExclusiveConflictMessage(EditRequest request)
        => Resources.QuizEditConflictGeneric;

    /// <summary>
    /// Fallback description for request types without their own summary.
    /// </summary>
    static string GetUnexpectedApplyEditSummary(EditRequest request)
        => Resources.QuizEditApplyGeneric;

    /// <summary>
    /// Multiple-response questions get a message explaining that they are scored only by question.
    /// </summary>
    static string CreateUnsupportedByAnswerScoringError(string? questionSlideId, BaseQuestion question)
        => question is MultipleResponseQuestion
            ? string.Format(CultureInfo.InvariantCulture, MultipleResponseChoicePointsFormat, questionSlideId)
            : string.Format(CultureInfo.InvariantCulture, UnsupportedChoicePointsFormat, questionSlideId);

    /// <summary>
    /// Joins findings with the same "\n---\n" separator used by the validation repair prompt.
    /// </summary>
    static string DescribeFindings(IEnumerable<ValidatorFinding> findings)
        => string.Join("\n---\n", findings.Select(finding =>
            $"Issue: {finding.UserFacingExplanation}\r\nEvidence: {finding.Evidence}"));

    /// <summary>
    /// Compares messages with ordinal comparison and keeps the first conflict of each.
    /// </summary>
    static IReadOnlyList<EditConflict> DistinctByMessage(IEnumerable<EditConflict> conflicts)
        => conflicts.DistinctBy(conflict => conflict.Message, StringComparer.Ordinal).ToArray();
}
