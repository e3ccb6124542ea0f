/*
 * Wraps its arguments in a successful question result without checking them. It shares that result
 * type with GenerateModifiedQuestionTool but does no slide-id fallback and holds no history
 * service.
 */
using GenerateQuestionToolResult = ElbeLia.AI.Chat.Tools.ContentGenerators.Results.GenerateQuestionToolResult;
using System.ComponentModel;

using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.UI.View;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators;

[Description("Generates the question content after the user has iterated on it using the GenerateQuestionIterationTool.")]
internal sealed class GenerateQuestionTool : SyncToolBase<GenerateQuestionToolArgs> {
    public override ResponseType ResponseType => ResponseType.Generation;

    /// <summary>
    /// undoGroup is ignored, and nothing in the document changes here.
    /// </summary>
    protected override IToolResult Execute(string toolCallId, GenerateQuestionToolArgs args, IUndoGroup undoGroup) {
        return new GenerateQuestionToolResult {
            IsSuccessful = true,
            Args = args
        };
    }
}
