using System.ComponentModel;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;
using ElbeLia.AI.Utils;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Models;

/// <summary>
/// Structured result produced by a quiz validator after a candidate fails.
/// Includes the internal slide ID so edits can be routed to the evaluated question.
/// </summary>
internal sealed class ValidatorFinding
{
    /// <summary>
    /// Name of the validator that produced this finding. Local only;
    /// not part of the validator's structured output.
    /// </summary>
    [JsonIgnore]
    public string ValidatorName { get; set; }

    /// <summary>
    /// Human-readable title of the failed check, suitable for a future validation-results UI.
    /// Use the matching check heading from the validator instructions.
    /// </summary>
    [Description("Human-readable title of the failed check, suitable for a future validation-results UI. Use the matching check heading from the validator instructions.")]
    public string Check { get; init; }

    /// <summary>
    /// Concrete evidence supporting the finding, formatted as concise Markdown. Prefer short bullets
    /// or quoted visible text. Do not show internal IDs as visible text; they may appear only inside
    /// supported Markdown command link targets.
    /// </summary>
    [Description("Concrete evidence supporting the finding, formatted as concise Markdown. Prefer short bullets or quoted visible text. Do not show internal IDs as visible text; they may appear only inside supported Markdown command link targets.")]
    public string Evidence { get; init; }

    /// <summary>
    /// User-facing explanation of the issue. Return exactly one short sentence suitable to show in
    /// chat or failure messages. Do not show internal IDs as visible text; they may appear only
    /// inside supported Markdown command link targets.
    /// </summary>
    [Description("User-facing explanation of the issue. Return exactly one short sentence suitable to show in chat or failure messages. Do not show internal IDs as visible text; they may appear only inside supported Markdown command link targets.")]
    public string UserFacingExplanation { get; init; }

    /// <summary>
    /// Internal slide identifier for the evaluated question; never visible to the user.
    /// </summary>
    [SchemaIgnore]
    public string QuestionSlideId { get; set; }

    /// <summary>
    /// Option ids affected by this finding. Return an empty array when the whole question is
    /// affected.
    /// </summary>
    [Description("Option ids affected by this finding. Return an empty array when the whole question is affected.")]
    public string[] AffectedOptionIds { get; init; }

    /// <summary>
    /// Issue impact grade, argued both ways. The failed check is authoritative: when the failed
    /// check states the severity for this defect, return exactly that severity and never soften
    /// it. Grade generally only when the check states none: Blocker when the question is unfit to
    /// ship as written, Major for a serious defect that still leaves a usable question, Minor for
    /// a fixable quality problem, and Suggestion for polish.
    /// </summary>
    [Description("Issue impact grade, argued both ways. The failed check is authoritative: when the failed check states the severity for this defect, return exactly that severity and never soften it. Grade generally only when the check states none: Blocker when the question is unfit to ship as written, Major for a serious defect that still leaves a usable question, Minor for a fixable quality problem, and Suggestion for polish.")]
    public CheckedValue<QuizValidationSeverity> Severity { get; init; }

    /// <summary>
    /// Evidence certainty grade, argued both ways. Weigh how much of the case rests on quotable
    /// learner-visible text against how much rests on interpretation.
    /// </summary>
    [Description("Evidence certainty grade, argued both ways. Weigh how much of the case rests on quotable learner-visible text against how much rests on interpretation.")]
    public CheckedValue<QuizValidationConfidence> Confidence { get; init; }

    /// <summary>
    /// Edit requests that would resolve this finding. Always return at least one. Text in specific
    /// edit requests is inserted unchanged and must be final learner-visible content, never an
    /// instruction or placeholder. Return one edit per field or option that has to change, so
    /// several edits for one finding are expected when several do. Use UpdateGenericArg
    /// when exact replacement content cannot be provided, and ReplaceQuestionArg only
    /// when no edit to this question's existing content could resolve the defect.
    /// </summary>
    [Description("Edit requests that would resolve this finding. Always return at least one. Text in specific edit requests is inserted unchanged and must be final learner-visible content, never an instruction or placeholder. Return one edit per field or option that has to change, so several edits for one finding are expected when several do. Use UpdateGenericArg when exact replacement content cannot be provided, and ReplaceQuestionArg only when no edit to this question's existing content could resolve the defect.")]
    [System.ComponentModel.DataAnnotations.MinLength(1)]
    public EditRequest[] RecommendedEdits { get; set; } = [];
}
