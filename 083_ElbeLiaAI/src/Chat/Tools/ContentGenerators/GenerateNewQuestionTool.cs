/*
 * Always succeeds and returns its arguments unchanged in a new-question result. Its Generation
 * response type comes from GenerateQuestionToolBase.
 */
using GenerateNewQuestionToolResult = ElbeLia.AI.Chat.Tools.ContentGenerators.Results.GenerateNewQuestionToolResult;
using System.ComponentModel;

using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.UI.View;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators;
[Description("Displays a preview of the question so the user can accept it or provide additional instructions.")]
internal sealed class GenerateNewQuestionTool : GenerateQuestionToolBase<GenerateNewQuestionToolArgs> {
    protected override IToolResult Execute(string toolCallId, GenerateNewQuestionToolArgs args, IUndoGroup undoGroup) {
        // No validation happens here, and undoGroup is not used. Whatever args arrive are passed
        // on.
        return new GenerateNewQuestionToolResult {
            IsSuccessful = true,
            Args = args
        };
    }
}
