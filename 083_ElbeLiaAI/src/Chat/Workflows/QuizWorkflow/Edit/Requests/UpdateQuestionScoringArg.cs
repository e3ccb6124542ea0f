/*
 * Sets whole-question correct and incorrect points under by-question scoring. Either field may be
 * null to keep its current value.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

[Description("Changes whole-question point values. The question must already use by-question scoring; use QuestionSettingsTool first to change its scoring mode.")]
public class UpdateQuestionScoringArg : EditRequest
{
    /// <summary>
    /// Range checks -1000 to 1000 inclusive on a value that is set. A null value passes, since
    /// RangeAttribute treats null as valid.
    /// </summary>
    [Description("Exact whole-number points awarded for a fully correct response, or null to leave unchanged. Never round or truncate a decimal value; ask the user for a whole number instead.")]
    [Range(-1000, 1000)]
    public int? CorrectPoints { get; set; }

    [Description("Exact whole-number points awarded for an incorrect response, or null to leave unchanged. Never round or truncate a decimal value; ask the user for a whole number instead.")]
    [Range(-1000, 1000)]
    public int? IncorrectPoints { get; set; }
}
