/*
 * Get-only record of one question iteration: the AI response (null when built from an existing
 * question), the workflow data, the view-model that produced it and the original question slide
 * key, if any.
 */
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;

internal sealed class QuestionIterationHistoryData
{
    public AiConnectBlockGenerationWorkflowResponseChunk? ResponseChunk { get; }
    public AiConnectBlockGenerationWorkflowData? WorkflowData { get; }
    /// <summary>
    /// Later iterations read this view-model's Mode; the entry keeps it reachable.
    /// </summary>
    public GenerateQuestionIterationViewModelBase ViewModel { get; }
    public string? OriginalQuestionSlideId { get; }

    public QuestionIterationHistoryData(
        AiConnectBlockGenerationWorkflowResponseChunk? responseChunk,
        AiConnectBlockGenerationWorkflowData? workflowData,
        GenerateQuestionIterationViewModelBase viewModel,
        string? originalQuestionSlideId)
    {
        ResponseChunk = responseChunk;
        WorkflowData = workflowData;
        ViewModel = viewModel;
        OriginalQuestionSlideId = originalQuestionSlideId;
    }
}
