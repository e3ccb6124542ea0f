/*
 * Checks that a question iteration id was supplied and otherwise passes the arguments through as a
 * successful iteration result. A missing id is reported silently to the error reporter and becomes
 * a failed result whose text tells the model to retry.
 */
using Zaldaren;
using System;
using System.ComponentModel;

using Zaldaren.Model;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using ElbeLia.AI.Chat.UI.View;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators;

[Description("Displays a preview of the question so the user can accept it or provide additional instructions.")]
internal sealed class GenerateQuestionIterationTool(IErrorReporter errorReporter) : GenerateQuestionToolBase<GenerateQuestionIterationToolArgs> {
    protected override IToolResult Execute(string toolCallId, GenerateQuestionIterationToolArgs args, Zaldaren.Undo.IUndoGroup undoGroup) {
        if (args.QuestionIterationGuid == Guid.Empty) {
            // The report is fire-and-forget, so the failed result is returned without waiting for
            // the send to finish.
            errorReporter.SendSilentlyAsync(new ArgumentException("GenerateQuestionIterationTool called without QuestionIterationGuid!")).Forget();
            return new GenerateQuestionIterationToolResult {
                IsSuccessful = false,
                ToolResponse = "QuestionIterationGuid MUST be supplied when calling this tool! Please try again with the latest QuestionIterationGuid. Don't give the user a message if you can retry."
            };
        }

        return new GenerateQuestionIterationToolResult {
            IsSuccessful = true,
            Args = args
        };
    }
}
