/*
 * Whether a question tool modifies a question or makes a new iteration.
 */
namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;

internal enum QuestionIterationMode
{
   ModifyQuestionStart,
   ModifyQuestionIteration,
   NewQuestionIteration
}
