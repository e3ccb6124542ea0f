/*
 * Holds a language model's answer to a question edit: one summary sentence for the author and the
 * complete updated question, typed to the question kind T.
 */
using System.ComponentModel;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit;

internal sealed class QuestionEditLlmResult<T> where T : BaseQuestion
{
    [Description("One short sentence for the author describing what changed, in {language}. No internal IDs.")]
    public required string ChangeSummary { get; set; }

    [Description("The full updated question.")]
    public required T Question { get; set; }
}
