/*
 * Requests deletion of a whole question slide named by the inherited QuestionSlideId. It adds no
 * fields, so removing several questions takes one request per slide ID.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

[Description("Deletes an entire question slide identified by QuestionSlideId.\r\n" +
"Each request deletes exactly one question. To remove multiple questions (for example \"delete all questions about X\" or \"delete duplicate questions\"),\r\n" +
"emit one DeleteQuestionArg per matching QuestionSlideId.\r\n" +
"Always confirm with the user, summarizing which questions will be deleted, before emitting any DeleteQuestionArg.")]
public class DeleteQuestionArg : EditRequest
{
}
