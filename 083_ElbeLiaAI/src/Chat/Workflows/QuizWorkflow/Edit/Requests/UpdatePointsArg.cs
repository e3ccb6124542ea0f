/*
 * Sets the points for one choice under by-choice scoring. The scoring mode must first be switched
 * through QuestionSettingsTool.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

[Description("Changes the point value for an existing multiple-choice or word-bank answer choice. The question must already use by-choice scoring; use QuestionSettingsTool first to change its scoring mode. Only use when the question's supportsChoicePoints value is true. Never round or truncate a decimal value.")]
public class UpdatePointsArg : TargetedEditRequest
{
    /// <summary>
    /// When validated, Range allows -1000 to 1000 inclusive. An int holds only whole numbers, so a
    /// value like 2.5 is queried with the user rather than rounded.
    /// </summary>
    [Description("Exact whole-number point value requested by the user. Never round or truncate a decimal value; ask the user for a whole number instead.")]
    [Range(-1000, 1000)]
    public int Points { get; set; }
}
