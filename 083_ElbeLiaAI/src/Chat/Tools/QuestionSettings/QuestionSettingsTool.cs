/*
 * Applies requested question settings to a set of slides and reports one row per slide. Execute
 * validates the input, removes duplicate IDs and passes each slide to ProcessSlide. ProcessSlide
 * resolves the slide and its interaction, skips quiz result slides, asks QuestionSettingsRules
 * which settings fit, writes those onto the interaction and appends a row. Execute then picks one
 * outcome from the rows in a fixed order: no rows, nothing changed, every row failed, no changes
 * anywhere, or success. Only the success outcome refreshes the form view and returns a grouped
 * result.
 */
using Design = Zaldaren.Design;
using Zaldaren.Design.UI;
using Zaldaren.Enums;
using Zaldaren.Resources.Properties;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.QuestionSettings.Args;
using ElbeLia.AI.Chat.Tools.QuestionSettings.Results;
using ElbeLia.AI.Chat.Tools.SchemaCustomizers;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Properties;
using CaptureResources = ElbeLia.Properties.CaptureResources.Resources;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Undo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ElbeLia.AI.Chat.Tools.QuestionSettings;
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

[Description("Modify question settings: Feedback type, shuffle, score type, attempt count, Require, Submit (hotspot)")]
internal sealed class QuestionSettingsTool(
    ProjectModelHelper projectModelHelper,
    IStorylineContext storylineContext) : SyncToolBase<QuestionSettingsToolArgs>, ISupportUndo, IToolBeginsOnMainThread
{
    /// <summary>
    /// IsSlideFailureMessage matches both messages with EndsWith, so changing their text changes
    /// how runs where every row failed are worded.
    /// </summary>
    private const string SlideNotFoundOrNotQuestionMessage = "Slide not found or not a question slide.";
    private const string SlideIsNotQuestionMessage = "Slide is not a question slide.";

    public override ResponseType ResponseType => ResponseType.Update;
    public string UndoActionName => Properties.Resources.QuestionSettingsUndoTransaction;

    protected override IToolResult Execute(
        string toolCallId,
        QuestionSettingsToolArgs args,
        IUndoGroup undoGroup)
    {
        if (args.SlideIds == null || args.SlideIds.Length == 0)
        {
            return ToolResult.Failure("No slide IDs were provided.");
        }

        // IsDefined catches integers cast to the enum that match no member, which the nullable
        // property can still hold.
        if (args.Attempts.HasValue && !Enum.IsDefined(typeof(InteractionAttempts), args.Attempts.Value))
        {
            return ToolResult.Failure("Attempts must be one through ten, or unlimited.");
        }

        // Duplicate IDs are processed once, so ["a","a","b"] yields two slides; the distinct count
        // is what ResultWhenNoSlideRows compares against.
        var slideIds = args.SlideIds.Distinct().ToArray();
        var results = new List<QuestionSettingsResultItem>();
        string? firstSlideId = null;
        var skippedQuizResultSlides = 0;

        foreach (var slideId in slideIds)
        {
            ProcessSlide(slideId, args, results, ref firstSlideId, ref skippedQuizResultSlides);
        }

        // No rows means every distinct slide was either a skipped quiz result slide or a valid
        // question for which no setting was requested, since every other path in ProcessSlide adds
        // a row.
        if (results.Count == 0)
        {
            return ResultWhenNoSlideRows(slideIds.Length, skippedQuizResultSlides, args);
        }

        // This is checked before the all-failed test: every row succeeded but none changed
        // anything, so the request is reported as a failure with the rows attached.
        if (results.TrueForAll(r => r.IsSuccess && !r.HadActualChanges))
        {
            return ToolResult.FailureWithResponse(new
            {
                Message = AppendSkippedQuizNote(
                    "All slides already have the requested settings. No changes were made.",
                    skippedQuizResultSlides),
                Results = results
            });
        }

        if (results.TrueForAll(r => !r.IsSuccess))
        {
            return FailureWhenEverySlideRowFailed(results);
        }

        // Reached with a mix of failed rows and unchanged successes. Any row with HadActualChanges
        // skips this branch and makes the whole call a success.
        if (!results.Any(r => r.HadActualChanges))
        {
            return ToolResult.FailureWithResponse(new
            {
                Message = AppendSkippedQuizNote(
                    "No changes were applied. Some slides already had the requested settings; on others the requested settings could not be applied.",
                    skippedQuizResultSlides),
                Results = results
            });
        }

        // The form view is refreshed only when at least one slide actually changed.
        storylineContext.RefreshFormView();

        // The same list is passed both as the tool response and as the displayed rows, and
        // firstSlideId is the first ID that produced a success row.
        return new QuestionSettingsToolGroupedResult(
            isSuccessful: true,
            toolResponse: results,
            slideId: firstSlideId,
            settingsResults: results);
    }

    /// <summary>
    /// Adds at most one row per slide. The checks run in order: an unknown ID fails before any
    /// interaction is looked up, a quiz result slide only bumps the counter, and a valid question
    /// with no requested setting adds nothing.
    /// </summary>
    private void ProcessSlide(
        string slideId,
        QuestionSettingsToolArgs args,
        List<QuestionSettingsResultItem> results,
        ref string? firstSlideId,
        ref int skippedQuizResultSlides)
    {
        if (projectModelHelper.GetSlideBaseFromId(slideId) is not IStorylineSlideBase slideBase)
        {
            results.Add(ErrorResult(slideId, SlideNotFoundOrNotQuestionMessage, args));
            return;
        }

        var interaction = slideBase.GetInteraction();
        if (interaction == null)
        {
            // The slide resolved, so its display name titles the row; the unknown-ID case above
            // has only the raw ID to use.
            results.Add(ErrorResult(slideBase.RootSlide.DisplayName, SlideIsNotQuestionMessage, args));
            return;
        }

        // Quiz result slides produce no row; they are only counted for the skipped note and the
        // all-skipped message.
        if (interaction is IResultsInteractionShape)
        {
            skippedQuizResultSlides++;
            return;
        }

        if (!RequestedAnySetting(args))
        {
            return;
        }

        var incompatibilities = new List<QuestionSettingsIncompatibility>();
        // Incompatibilities collected here are left out of the requested description by kind and
        // are listed after it instead.
        var applicable = QuestionSettingsRules.Evaluate(interaction, args, incompatibilities);
        var requestedDescription = BuildRequestedSettingsDescription(args, incompatibilities);

        if (!applicable.HasApplicableChanges)
        {
            if (incompatibilities.Count > 0)
            {
                // The error text is the requested settings that are still compatible, a blank
                // line, then one incompatibility message per line.
                results.Add(new QuestionSettingsResultItem(
                    isSuccess: false,
                    title: slideBase.RootSlide.DisplayName,
                    description: null,
                    responseType: ResponseType,
                    errorMessage: MergeRequestedAndIncompatibilities(requestedDescription, incompatibilities)));
                return;
            }

            // User requested settings but they already match (or nothing changed) — not wrong settings.
            firstSlideId ??= slideId;
            // hadActualChanges defaults to false, so this row counts toward the all-unchanged
            // outcome in Execute.
            results.Add(new QuestionSettingsResultItem(
                isSuccess: true,
                title: slideBase.RootSlide.DisplayName,
                description: requestedDescription,
                responseType: ResponseType));
            return;
        }

        // Each setting is written only when the rules allow it and the caller supplied a value;
        // Require is stored inverted as UserMaySkip.
        if (applicable.ApplyScore && args.ScoreType.HasValue)
        {
            interaction.ScoreType = args.ScoreType.Value;
        }

        if (applicable.ApplyFeedback && args.FeedbackType.HasValue)
        {
            interaction.FeedbackType = args.FeedbackType.Value;
        }

        if (applicable.ApplyShuffle && args.Shuffle.HasValue)
        {
            interaction.Shuffle = args.Shuffle.Value;
        }

        if (applicable.ApplyRequire && args.Require.HasValue)
        {
            interaction.UserMaySkip = !args.Require.Value;
        }

        if (applicable.ApplySubmissionType && args.SubmissionType.HasValue)
        {
            interaction.SubmissionType = args.SubmissionType.Value;
        }

        // Attempts are applied by the rules helper, and its out flag is combined with the other
        // applied settings in HadActualChanges.
        QuestionSettingsRules.ApplyAttempts(interaction, args, out var attemptsApplied);

        var hadActualChanges = applicable.HadActualChanges(attemptsApplied);

        firstSlideId ??= slideId;
        var completedDescription = MergeRequestedAndIncompatibilities(requestedDescription, incompatibilities);
        var hasIncompatibilities = incompatibilities.Count > 0;

        // A success row can still carry incompatibilities, and the row's DisplayStatus then shows
        // it as a failure.
        results.Add(new QuestionSettingsResultItem(
            isSuccess: true,
            title: slideBase.RootSlide.DisplayName,
            description: completedDescription,
            responseType: ResponseType,
            errorMessage: null,
            hasIncompatibilities: hasIncompatibilities,
            hadActualChanges: hadActualChanges));
    }

    /// <summary>
    /// Builds a failed row, putting the requested settings and a blank line before the base message
    /// so that the message stays at the end, where IsSlideFailureMessage looks for it.
    /// </summary>
    private QuestionSettingsResultItem ErrorResult(
        string title,
        string errorMessage,
        QuestionSettingsToolArgs args)
    {
        if (RequestedAnySetting(args))
        {
            var requestedDescription = BuildRequestedSettingsDescription(args, null);
            if (!string.IsNullOrEmpty(requestedDescription))
            {
                errorMessage = requestedDescription + "\n\n" + errorMessage;
            }
        }

        return new QuestionSettingsResultItem(
            isSuccess: false,
            title: title,
            description: null,
            responseType: ResponseType,
            errorMessage: errorMessage,
            hasIncompatibilities: false);
    }

    /// <summary>
    /// Given a description D and incompatibilities M1 and M2, returns D, a blank line, then M1 and
    /// M2 on separate lines. With no incompatibilities, D is returned unchanged even if null; with
    /// no D, only the messages are returned.
    /// </summary>
    private static string? MergeRequestedAndIncompatibilities(
        string? requestedDescription,
        IReadOnlyList<QuestionSettingsIncompatibility>? incompatibilities)
    {
        if (incompatibilities is null || incompatibilities.Count == 0)
        {
            return requestedDescription;
        }

        var incompatibilityText = string.Join(
            "\n",
            incompatibilities.Select(i => i.Message));

        if (!string.IsNullOrEmpty(requestedDescription))
        {
            return requestedDescription + "\n\n" + incompatibilityText;
        }

        return incompatibilityText;
    }

    /// <summary>
    /// Explains an empty row list. If every distinct slide was a skipped quiz result slide, for
    /// example 3 of 3, that case gets its own message; otherwise the wording depends on whether any
    /// setting was requested.
    /// </summary>
    private static IToolResult ResultWhenNoSlideRows(
        int distinctSlideCount,
        int skippedQuizResultSlides,
        QuestionSettingsToolArgs args)
    {
        if (skippedQuizResultSlides > 0 && skippedQuizResultSlides == distinctSlideCount)
        {
            return ToolResult.Failure(
                "Quiz result slides do not use question settings. Use graded question slides only.");
        }

        if (!RequestedAnySetting(args))
        {
            return ToolResult.Failure(
                AppendSkippedQuizNote("No settings were specified to change.", skippedQuizResultSlides));
        }

        return ToolResult.Failure(
            AppendSkippedQuizNote("No changes were made.", skippedQuizResultSlides));
    }

    /// <summary>
    /// With 2 skipped slides the message gets " (2 quiz result slide(s) were skipped.)" appended;
    /// zero or less leaves it unchanged.
    /// </summary>
    private static string AppendSkippedQuizNote(string message, int skippedQuizResultSlides)
    {
        if (skippedQuizResultSlides <= 0)
        {
            return message;
        }

        return $"{message} ({skippedQuizResultSlides} quiz result slide(s) were skipped.)";
    }

    /// <summary>
    /// Says no question slides were found only if every row failed on slide lookup. A single row
    /// that failed on incompatible settings ends with that text instead, which switches the result
    /// to the settings message.
    /// </summary>
    private static IToolResult FailureWhenEverySlideRowFailed(
        IReadOnlyList<QuestionSettingsResultItem> results)
    {
        var onlySlideResolution = results.All(r => IsSlideFailureMessage(r.ErrorMessage));

        return ToolResult.FailureWithResponse(new
        {
            Message = onlySlideResolution
                ? "No question slides were found with the provided IDs."
                : "The requested settings could not be applied on any of the selected slides.",
            Results = results
        });
    }

    /// <summary>
    /// Uses EndsWith rather than equality because ErrorResult may put the requested settings before
    /// the base message; null or empty text counts as not a slide failure.
    /// </summary>
    private static bool IsSlideFailureMessage(string? errorMessage)
    {
        if (string.IsNullOrEmpty(errorMessage))
        {
            return false;
        }

        return errorMessage.EndsWith(SlideNotFoundOrNotQuestionMessage, StringComparison.Ordinal)
               || errorMessage.EndsWith(SlideIsNotQuestionMessage, StringComparison.Ordinal);
    }

    /// <summary>
    /// Lists each requested setting as a labelled line in a fixed order, leaving out any kind
    /// reported as incompatible. Returns null when no line remains, for example when the only
    /// requested setting was flagged.
    /// </summary>
    private static string? BuildRequestedSettingsDescription(
        QuestionSettingsToolArgs args,
        IReadOnlyList<QuestionSettingsIncompatibility>? incompatibilities = null)
    {
        bool HasIncompatibility(QuestionSettingsIncompatibilityKind kind) =>
            incompatibilities != null &&
            incompatibilities.Any(i => i.Kind == kind);

        var lines = new List<string>();

        if (args.FeedbackType.HasValue && !HasIncompatibility(QuestionSettingsIncompatibilityKind.Feedback))
        {
            lines.Add($"{CaptureResources.Feedback}: {InteractionFeedbackTypeInfo.GetDescription(args.FeedbackType.Value)}");
        }

        if (args.Shuffle.HasValue && !HasIncompatibility(QuestionSettingsIncompatibilityKind.Shuffle))
        {
            lines.Add($"{CaptureResources.Shuffle}: {(args.Shuffle.Value ? Zaldaren.Design.Properties.Resources.Answers : Zaldaren.Resources.Properties.Resources.None)}");
        }

        if (args.Require.HasValue && !HasIncompatibility(QuestionSettingsIncompatibilityKind.Require))
        {
            lines.Add($"{CaptureResources.RequireColon} {(args.Require.Value ? Zaldaren.Design.Properties.Resources.UserMustAnswer : Zaldaren.Design.Properties.Resources.UserMaySkip)}");
        }

        if (args.ScoreType.HasValue && !HasIncompatibility(QuestionSettingsIncompatibilityKind.Score))
        {
            lines.Add($"{CaptureResources.Score}: {InteractionScoreTypeInfo.GetDescription(args.ScoreType.Value)}");
        }

        if (args.Attempts.HasValue && !HasIncompatibility(QuestionSettingsIncompatibilityKind.Attempts))
        {
            lines.Add($"{CaptureResources.Attempts}: {InteractionAttemptsInfo.GetDescription(args.Attempts.Value)}");
        }

        if (args.SubmissionType.HasValue && !HasIncompatibility(QuestionSettingsIncompatibilityKind.SubmissionType))
        {
            lines.Add($"{CaptureResources.SubmissionType}: {InteractionSubmissionTypeInfo.GetDescription(args.SubmissionType.Value)}");
        }

        return lines.Count == 0 ? null : string.Join("\n", lines);
    }

    /// <summary>
    /// SlideIds are not counted; only the six optional settings decide whether a change was
    /// requested.
    /// </summary>
    private static bool RequestedAnySetting(QuestionSettingsToolArgs args)
    {
        return args.FeedbackType.HasValue ||
               args.Shuffle.HasValue ||
               args.Require.HasValue ||
               args.ScoreType.HasValue ||
               args.Attempts.HasValue ||
               args.SubmissionType.HasValue;
    }
}
