using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.AI.Chat.Tools.Variables;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;
using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Chat.Tools.Quiz;

/// <summary>
/// Grouped <c>EditQuiz</c> tool row, grouped by question.
/// </summary>
internal sealed class EditQuizToolGroupedResult : QuizToolGroupedResultBase
{
    private const string MarkdownBulletPrefix = "- ";
    private const string MarkdownHorizontalRule = "---";

    /// <summary>
    /// Marks this row as a modifying action.
    /// </summary>
    public override ActionType ActionType => ActionType.Modifying;

    /// <summary>
    /// Creates a grouped row for one <c>EditQuiz</c> call.
    /// </summary>
    /// <param name="slideId">Quiz group identifier.</param>
    /// <param name="results">Per-question rows.</param>
    /// <param name="toolResponse">Original tool response payload.</param>
    public EditQuizToolGroupedResult(
        string slideId,
        IReadOnlyList<IToolGroupedResultItem> results,
        object toolResponse)
        : base(slideId, results, toolResponse)
    {
    }

    /// <inheritdoc />
    public override string GetToolBlockTitle(int itemCount)
        => itemCount == 1
            ? Resources.QuizEditQuestionTitle
            : Resources.QuizEditQuestionsTitle;

    /// <summary>
    /// Builds grouped child rows: one <see cref="QuizQuestionResultItem"/> per target question slide.
    /// </summary>
    /// <param name="outcomes">Ordered per-question outcomes in tool-call order.</param>
    /// <param name="resolveNavTarget">
    /// Optional resolver that returns the navigate-target GUID for a question's slide id. It is only used
    /// when the question name is non-empty.
    /// </param>
    /// <param name="registerDeferredEdit">
    /// Optional sink handed to rows that carry a deferred <see cref="EditRequest"/>; receives the request and
    /// returns the pending-edit identifier.
    /// </param>
    public static IReadOnlyList<IToolGroupedResultItem> CreateItems(
        IReadOnlyList<EditQuestionsWorkflow.QuestionEditOutcome> outcomes,
        Func<string, Guid?>? resolveNavTarget,
        Func<EditRequest, string>? registerDeferredEdit = null)
    {
        var items = new List<IToolGroupedResultItem>();
        // Outcomes are grouped by slide id, so several edits on one question produce a single row;
        // GroupBy keeps first-seen order, so rows follow tool-call order.
        foreach (var group in (outcomes ?? Array.Empty<EditQuestionsWorkflow.QuestionEditOutcome>())
            .GroupBy(outcome => outcome.Request.QuestionSlideId))
        {
            var groupOutcomes = group.ToArray();
            // Every group has at least one element, so index 0 is safe; the name, stem and slide
            // id of the first outcome stand for the whole group.
            var firstOutcome = groupOutcomes[0];
            var questionSlideName = firstOutcome.QuestionSlideName;
            var allApplied = groupOutcomes.All(outcome =>
                outcome.Status == QuestionEditStatus.Applied);
            var deleteApplied = groupOutcomes.Any(outcome => outcome.Request is DeleteQuestionArg);
            // A delete only gets the struck-through row when every edit on that question
            // succeeded; a partial failure falls through to the normal handling.
            if (deleteApplied && allApplied)
            {
                items.Add(new QuizQuestionResultItem(
                    isSuccess: true,
                    questionSlideName: string.Format(System.Globalization.CultureInfo.CurrentCulture,
                        Resources.QuizQuestionDeletedRowTitleFormat,
                        questionSlideName),
                    details: WrapDeletedQuestionText(firstOutcome.QuestionStem)));
                continue;
            }

            // An empty name yields no navigate target and a generic row title.
            var haveName = !string.IsNullOrEmpty(questionSlideName);
            var targetGuid = haveName && resolveNavTarget is not null
                ? resolveNavTarget(firstOutcome.Request.QuestionSlideId)
                : default(Guid?);

            var appliedAny = groupOutcomes.Any(outcome =>
                outcome.Status == QuestionEditStatus.Applied);
            // A Deferred outcome is picked even when nothing was applied, whereas
            // AlreadyTargetType and NoChange skips are only reported next to at least one applied
            // edit.
            var exclusiveConflictOutcome = groupOutcomes.FirstOrDefault(IsSkippedExclusiveConflict);
            var skippedAlreadyThisTypeOutcome = appliedAny
                ? groupOutcomes.FirstOrDefault(IsSkippedAlreadyThisTypeChangeType)
                : null;
            var skippedOutcome = exclusiveConflictOutcome ?? skippedAlreadyThisTypeOutcome;
            var skippedNoChangeOutcomes = appliedAny
                ? groupOutcomes.Where(IsSkippedNoChange).ToArray()
                : Array.Empty<EditQuestionsWorkflow.QuestionEditOutcome>();
            if (skippedOutcome is not null || skippedNoChangeOutcomes.Length > 0)
            {
                // Returns true whenever anything was applied; otherwise only when every outcome is
                // Applied, NoChange or Deferred, so a group with a real failure falls through to
                // the failure row.
                var showExclusiveConflictWarning = ShouldShowExclusiveConflictWarning(groupOutcomes);

                if (showExclusiveConflictWarning)
                {
                    // Only a status of AlreadyTargetType sets this, because exclusive-conflict
                    // skips take precedence in skippedOutcome; it decides both line order and
                    // whether a deferred request is offered.
                    var skippedIsAlreadyThisType =
                        skippedOutcome is not null &&
                        ReferenceEquals(skippedOutcome, skippedAlreadyThisTypeOutcome);

                    var skippedMarkdownLines = new List<string>();
                    // An already-this-type reason is listed first and an exclusive-conflict reason
                    // last, with no-change lines between them.
                    if (skippedOutcome is not null && skippedIsAlreadyThisType)
                    {
                        skippedMarkdownLines.Add(GetDisplayReason(skippedOutcome));
                    }

                    foreach (var noChange in skippedNoChangeOutcomes)
                    {
                        skippedMarkdownLines.Add(
                            string.IsNullOrWhiteSpace(noChange.DisplayDescription)
                                ? GetDisplayReason(noChange)
                                : $"{noChange.DisplayDescription}: {GetDisplayReason(noChange)}");
                    }

                    if (skippedOutcome is not null && !skippedIsAlreadyThisType)
                    {
                        skippedMarkdownLines.Add(GetDisplayReason(skippedOutcome));
                    }

                    // Delete requests are left out because the deleted question has its own row
                    // form.
                    var successfulChangesMarkdown = string.Join(
                        Environment.NewLine,
                        groupOutcomes
                            .Where(outcome =>
                                outcome.Request is not DeleteQuestionArg &&
                                outcome.Status == QuestionEditStatus.Applied)
                            .Select(outcome => PrefixFoldLine(
                                MarkdownBulletPrefix,
                                outcome.DisplayDescription))
                            .Where(line => !string.IsNullOrWhiteSpace(line)));
                    var skippedSectionMarkdown = FormatMarkdownHeading(Resources.QuizEditSkippedEdits)
                        + Environment.NewLine
                        + string.Join(
                            Environment.NewLine,
                            skippedMarkdownLines
                                .Select(line => PrefixFoldLine(MarkdownBulletPrefix, line))
                                .Where(line => !string.IsNullOrWhiteSpace(line)));
                    // With no applied edit listed, only the skipped section is shown, without the
                    // successful heading or rule.
                    var changedMarkdown = string.IsNullOrEmpty(successfulChangesMarkdown)
                        ? skippedSectionMarkdown
                        : FormatMarkdownHeading(Resources.QuizEditSuccessfulEdits)
                            + Environment.NewLine + successfulChangesMarkdown
                            + Environment.NewLine + Environment.NewLine + MarkdownHorizontalRule
                            + Environment.NewLine + Environment.NewLine
                            + skippedSectionMarkdown;

                    var rowTitle = haveName
                        ? questionSlideName
                        : Resources.QuizQuestionNotEditedRowTitle;
                    items.Add(new QuizQuestionResultItem(
                        isSuccess: appliedAny,
                        questionSlideName: rowTitle,
                        details: changedMarkdown,
                        questionSlideGuid: targetGuid,
                        conflictReason: skippedMarkdownLines.FirstOrDefault(),
                        conflictWasSkipped: true,
                        deferredRequest:
                            skippedOutcome is not null &&
                            !skippedIsAlreadyThisType
                                ? skippedOutcome.Request
                                : null,
                        registerDeferredEdit: registerDeferredEdit));
                    continue;
                }
            }

            // Reached also when the skip branch does not show a warning; a group with any
            // non-applied status goes to the failure row.
            if (allApplied)
            {
                items.Add(new QuizQuestionResultItem(
                    isSuccess: true,
                    questionSlideName: questionSlideName,
                    details: BuildChangeList(groupOutcomes),
                    questionSlideGuid: targetGuid));
                continue;
            }

            var failureTitle = haveName
                ? questionSlideName
                : Resources.QuizQuestionNotEditedRowTitle;
            items.Add(new QuizQuestionResultItem(
                isSuccess: false,
                questionSlideName: failureTitle,
                details: null,
                questionSlideGuid: targetGuid,
                failureMessage: BuildFailureMessage(firstOutcome)));
        }

        return items;
    }

    private static bool IsSkippedExclusiveConflict(EditQuestionsWorkflow.QuestionEditOutcome outcome)
        => outcome.Status == QuestionEditStatus.Deferred;

    private static bool IsSkippedAlreadyThisTypeChangeType(EditQuestionsWorkflow.QuestionEditOutcome outcome)
        => outcome.Status == QuestionEditStatus.AlreadyTargetType;

    private static bool IsSkippedNoChange(EditQuestionsWorkflow.QuestionEditOutcome outcome)
        => outcome.Status == QuestionEditStatus.NoChange;

    private static string GetDisplayReason(EditQuestionsWorkflow.QuestionEditOutcome outcome)
        => outcome.Status switch
        {
            QuestionEditStatus.NoChange => Resources.QuizEditFailureNoChanges,
            QuestionEditStatus.Deferred => QuestionEditRequestHelper.GetExclusiveConflictMessage(outcome.Request),
            QuestionEditStatus.AlreadyTargetType => Resources.QuizEditFailureAlreadyThisType,
            QuestionEditStatus.NotFound => Resources.QuizEditFailureNotFound,
            QuestionEditStatus.SaveFailed => Resources.QuizEditFailureCouldNotSave,
            QuestionEditStatus.DeleteFailed => Resources.QuizEditFailureCouldNotDelete,
            QuestionEditStatus.QualityRejected => Resources.QuizEditFailureQualityStandards,
            _ => string.Empty
        };

    private static bool ShouldShowExclusiveConflictWarning(
        IReadOnlyList<EditQuestionsWorkflow.QuestionEditOutcome> groupOutcomes)
    {
        if (groupOutcomes.Any(outcome => outcome.Status == QuestionEditStatus.Applied))
        {
            return true;
        }

        return groupOutcomes.All(outcome =>
            outcome.Status is QuestionEditStatus.Applied or
            QuestionEditStatus.NoChange or
            QuestionEditStatus.Deferred);
    }

    private static string BuildChangeList(IReadOnlyList<EditQuestionsWorkflow.QuestionEditOutcome> outcomes)
        => JoinFoldLines(outcomes
            .Where(outcome =>
                outcome.Request is not DeleteQuestionArg &&
                outcome.Status == QuestionEditStatus.Applied)
            .Select(outcome => outcome.DisplayDescription));

    private static string BuildFailureMessage(EditQuestionsWorkflow.QuestionEditOutcome outcome)
    {
        var lines = new List<string>();
        var reason = GetDisplayReason(outcome);
        if (!string.IsNullOrEmpty(reason))
        {
            lines.Add(reason);
        }

        if (outcome.FailureDetails is not null)
        {
            // Details equal to the reason are dropped so it is not printed twice.
            lines.AddRange(outcome.FailureDetails.Where(detail =>
                !string.IsNullOrWhiteSpace(detail) && detail != reason));
        }

        return JoinFoldLines(lines);
    }

    private static string FormatMarkdownHeading(string heading) => $"**{heading}**";

    /// <summary>
    /// Blank lines keep no prefix, so the later whitespace filter still removes them.
    /// </summary>
    private static string PrefixFoldLine(string prefix, string line)
        => string.IsNullOrWhiteSpace(line) ? line : prefix + line;

    /// <summary>
    /// A blank line between entries makes each one its own Markdown paragraph.
    /// </summary>
    private static string JoinFoldLines(IEnumerable<string> lines)
        => string.Join(
            Environment.NewLine + Environment.NewLine,
            lines.Where(line => !string.IsNullOrWhiteSpace(line)));

    private static string WrapDeletedQuestionText(string? questionText)
    {
        if (string.IsNullOrEmpty(questionText))
        {
            return string.Empty;
        }

        var sanitized = VariableMarkdownSanitizer.SanitizeForMarkdownInline(questionText);
        // A zero-width space before every tilde stops text tildes from pairing with the wrapping
        // ~~ markers and ending the strikethrough early.
        var escaped = sanitized.Replace("~", "\u200B~");
        return "~~" + escaped + "~~";
    }
}
