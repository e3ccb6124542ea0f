/*
 * Result of one quiz question edit, from applied through each failure kind.
 */
namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit;

internal enum QuestionEditStatus
{
   Applied,
   NoChange,
   Deferred,
   AlreadyTargetType,
   NotFound,
   SaveFailed,
   DeleteFailed,
   QualityRejected
}
