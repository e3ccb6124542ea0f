/*
 * Requests replacement of the whole question text, so the model must resend every line, such as a
 * "Question 5 of 6" header, with only the requested change applied.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

[Description("Replaces the question's full text: everything in its QuestionText from the slide context, every line included.")]
public class UpdateQuestionTextArg : EditRequest
{
    [Description("The new full question text, inserted unchanged: the current QuestionText with only the requested change applied. Keep every other line and word exactly as it is, including lines such as a question number ('Question 5 of 6'). Never provide instructions, placeholders, examples, alternatives, or commentary. Use UpdateGenericArg when exact question text cannot be provided.")]
    public string? Text { get; set; }
}
