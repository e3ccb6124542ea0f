/*
 * Builds the first question preview for a new-question tool call. On initialization it exports
 * block-generation workflow data for the root slides of the requested slides, giving the topic as
 * the answer to a fixed topic question. It then hands that data to the base class, which calls the
 * AI service, shows the preview and stores a history entry. The preview, or only its failure
 * message, is written back into the tool result for the chat to report.
 */
using ElbeLia.AI.Chat.Context;
using System.Linq;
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

internal sealed class GenerateNewQuestionToolViewModel : GenerateQuestionIterationViewModelBase, INeedsAsyncInitialization
{
    public GenerateNewQuestionToolViewModel(
        JoinableTaskFactory jtf,
        IAiConnect aiConnect,
        ProjectModelHelper projectModelHelper,
        IChatMessageService chatMessageService,
        QuestionIterationHistoryService questionIterationHistoryService,
        IAiContentExporter aiContentExporter,
        IErrorReporter errorReporter,
        IStorylineContext storylineContext,
        GenerateNewQuestionToolResult toolResult,
        IUndoGroup undoGroup)
        : base(jtf, aiConnect, projectModelHelper, chatMessageService, questionIterationHistoryService, aiContentExporter, errorReporter, storylineContext, toolResult, undoGroup)
    {
    }

    public async Task InitializeAsync()
    {
        // The pattern test also provides the typed result, and an already failed or differently
        // typed result is left untouched.
        if (!ToolResult.IsSuccessful || ToolResult is not GenerateNewQuestionToolResult result)
        {
            return;
        }

        var preview = await GenerateNewPreviewAsync(result.Args).ConfigureAwait(false);

        ToolResult.IsSuccessful = preview.Success;
        if (!ToolResult.IsSuccessful)
        {
            // On failure the response holds just the message string, not the preview object.
            ToolResult.ToolResponse = preview.FailureMessage;
            return;
        }

        ToolResult.ToolResponse = preview;
    }

    private Task<GenerateQuestionIterationPreviewReturnValue> GenerateNewPreviewAsync(GenerateNewQuestionToolArgs args)
    {
        var exporter = new AiProjectExporter(StorylineContext);
        var result = exporter.GetBlockGenerationWorkflowData(
            ProjectModelHelper.GetRootSlideGuidsFromSlideBaseIds(args.SlideIds).ToArray(),
            "What is the topic of the question?",
            args.Topic);
        // A new question has no original question slide, so an empty id goes into the history
        // entry.
        return GetReturnDataAsync(
            result,
            string.Empty);
    }
}
