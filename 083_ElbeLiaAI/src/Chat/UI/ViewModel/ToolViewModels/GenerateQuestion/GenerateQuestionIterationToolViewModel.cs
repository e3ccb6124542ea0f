/*
 * Builds a revised question preview from an earlier iteration. Initialization looks up the earlier
 * history entry by its guid and reuses its workflow data. It sets the outline from the earlier
 * response and makes the user's revision prompt the input. It then hands the data to the base
 * class, which calls the AI service and records a new history entry. Success, or the failure
 * message alone, is written back into the tool result.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.Design.Ai;
using Zaldaren.Design.UI;
using Zaldaren.Model;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.ContentGeneration;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;

internal sealed class GenerateQuestionIterationToolViewModel : GenerateQuestionIterationViewModelBase, INeedsAsyncInitialization
{
    public GenerateQuestionIterationToolViewModel(
        JoinableTaskFactory jtf,
        IAiConnect aiConnect,
        ProjectModelHelper projectModelHelper,
        IChatMessageService chatMessageService,
        QuestionIterationHistoryService questionIterationHistoryService,
        IAiContentExporter aiContentExporter,
        IErrorReporter errorReporter,
        IStorylineContext storylineContext,
        GenerateQuestionIterationToolResult toolResult,
        IUndoGroup undoGroup)
        : base(jtf, aiConnect, projectModelHelper, chatMessageService, questionIterationHistoryService, aiContentExporter, errorReporter, storylineContext, toolResult, undoGroup)
    {
    }

    public async Task InitializeAsync()
    {
        // An already failed or differently typed tool result is left as it is.
        if (!ToolResult.IsSuccessful || ToolResult is not GenerateQuestionIterationToolResult result)
        {
            return;
        }

        var preview = await GenerateIterationPreviewAsync(result.Args).ConfigureAwait(false);

        ToolResult.IsSuccessful = preview.Success;
        if (!ToolResult.IsSuccessful)
        {
            ToolResult.ToolResponse = preview.FailureMessage;
            return;
        }

        ToolResult.ToolResponse = preview;
    }

    private Task<GenerateQuestionIterationPreviewReturnValue> GenerateIterationPreviewAsync(GenerateQuestionIterationToolArgs args)
    {
        var previousState = QuestionIterationHistoryService.GetHistoryItem(args.QuestionIterationGuid);
        var blockGenerationWorkflowData = previousState?.WorkflowData;

        if (blockGenerationWorkflowData is null)
        {
            // A missing entry is reported silently without awaiting the report, and the user gets
            // a fixed message instead of an exception.
            ErrorReporter.SendSilentlyAsync(new ArgumentException($"{nameof(GenerateIterationPreviewAsync)} could not find previous {nameof(args.QuestionIterationGuid)} ({args.QuestionIterationGuid})!")).Forget();
            return Task.FromResult(new GenerateQuestionIterationPreviewReturnValue
            {
                Success = false,
                FailureMessage = "Could not find the previous version of the question."
            });
        }

        // Any earlier iteration not in new-question mode puts this one into modify mode, so the
        // view shows the modify button instead of insert; new-question chains keep the default
        // insert mode.
        if (previousState!.ViewModel.Mode != QuestionIterationMode.NewQuestionIteration)
        {
            Mode = QuestionIterationMode.ModifyQuestionIteration;
        }

        // The stored workflow data object is updated in place and reused; the outline falls back
        // to an empty array when the earlier entry has no response, as with an entry built from an
        // existing question.
        blockGenerationWorkflowData.Context.WorkflowOutline = previousState.ResponseChunk?.Context?.WorkflowOutline
                                                              ?? Array.Empty<AiConnectBlockGenerationWorkflowOutlineItem>();
        blockGenerationWorkflowData.UserInput = new { Type = "PROMPT", Value = args.RevisionPrompt };
        var result = new GetBlockGenerationWorkflowDataResult(
            blockGenerationWorkflowData);

        // The original slide id is carried forward so each later iteration stays tied to the same
        // question slide.
        return GetReturnDataAsync(
            result,
            previousState.OriginalQuestionSlideId);
    }
}
