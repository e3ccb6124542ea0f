/*
 * Tool result that adds a question iteration mode; ModifyQuestionTool returns it marked successful
 * with ModifyQuestionStart.
 */
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Results;

using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

internal sealed class ModifyQuestionToolResult : ToolResult
{
    public QuestionIterationMode Mode { get; set; }
}
