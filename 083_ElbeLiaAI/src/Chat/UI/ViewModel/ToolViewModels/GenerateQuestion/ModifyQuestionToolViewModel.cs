/*
 * Starts a modify-question session from the question on the current slide. Initialization takes
 * the mode from the tool result and reads the current slide's question data. It shows that
 * question as the preview with a modify message and builds workflow data for it. The data goes
 * into the question history with no AI response, so later revision tools can iterate on it by
 * guid. When the slide holds no readable question, the tool result fails with a user-facing
 * message and the tool view is hidden.
 */
using ElbeLia.AI.Chat.Context;
using Zaldaren.Design.Ai;
using Zaldaren.Design.UI;
using Zaldaren.Model;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.ContentGeneration;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;
using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;

internal sealed class ModifyQuestionToolViewModel : GenerateQuestionIterationViewModelBase, INeedsInitialization
{
    public ModifyQuestionToolViewModel(
        JoinableTaskFactory jtf,
        IAiConnect aiConnect,
        ProjectModelHelper projectModelHelper,
        IChatMessageService chatMessageService,
        QuestionIterationHistoryService questionIterationHistoryService,
        IAiContentExporter aiContentExporter,
        IErrorReporter errorReporter,
        IStorylineContext storylineContext,
        ModifyQuestionToolResult toolResult,
        IUndoGroup undoGroup)
        : base(jtf, aiConnect, projectModelHelper, chatMessageService, questionIterationHistoryService, aiContentExporter, errorReporter, storylineContext, toolResult, undoGroup)
    {
    }

    public void Initialize()
    {
        // An already failed or differently typed tool result is left as it is.
        if (!ToolResult.IsSuccessful
            || ToolResult is not ModifyQuestionToolResult result)
        {
            return;
        }

        Mode = result.Mode;

        var preview = GeneratePreviewFromQuestion();
        if (preview is null)
        {
            ToolResult.ToolResponse = "To modify a question, open a multiple choice or multiple response question.";
            ToolResult.IsSuccessful = false;
            DisplayToolView = false;
            return;
        }

        ToolResult.ToolResponse = preview;
        // GeneratePreviewFromQuestion returns either null or a successful value, so this is true
        // here.
        ToolResult.IsSuccessful = preview.Success;
    }

    private ExistingQuestionPreviewReturnValue? GeneratePreviewFromQuestion()
    {
        var slide = StorylineContext.CurrentSlide;
        var question = AiContentExporter.GetQuestionData(slide);

        if (question is null)
        {
            return null;
        }

        Preview.Update(question);
        QuestionPreviewVisible = true;
        HeaderVisible = true;
        MessageVisible = true;
        Message = Resources.ModifyQuestionMessage;
        var exporter = new AiProjectExporter(StorylineContext);
        var result = exporter.GetBlockGenerationWorkflowDataForExistingQuestion(question);

        // The null response chunk makes a later iteration fall back to an empty outline.
        historyDataGuid = QuestionIterationHistoryService.AddHistoryItem(
                new QuestionIterationHistoryData(
                    responseChunk: null,
                    workflowData: result,
                    viewModel: this,
                    originalQuestionSlideId: slide?.UniqueKey));

        return new ExistingQuestionPreviewReturnValue
        {
            SlideId = slide?.UniqueKey,
            Success = true,
            QuestionIterationGuid = historyDataGuid
        };
    }
}
