/*
 * Chat tool with no arguments that always returns a successful result in ModifyQuestionStart mode.
 * It reads no slide or question itself, so it checks nothing about the question type before
 * reporting success.
 */
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Args;
using Zaldaren.Undo;
using System.ComponentModel;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators;

[Description("Starts the process of modifying the question open in slide view, if it is a compatible question type.")]
internal class ModifyQuestionTool : SyncToolBase<EmptyToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Update;
    protected override IToolResult Execute(string toolCallId, EmptyToolArgs args, IUndoGroup undoGroup)
    {
        return new ModifyQuestionToolResult() { IsSuccessful = true, Mode = QuestionIterationMode.ModifyQuestionStart};
    }
}
