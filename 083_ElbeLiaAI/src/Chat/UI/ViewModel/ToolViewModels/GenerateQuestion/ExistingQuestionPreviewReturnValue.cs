/*
 * Preview result for an existing question, adding the key of its slide.
 */
namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;

internal sealed class ExistingQuestionPreviewReturnValue : GenerateQuestionIterationPreviewReturnValue
{
    public string? SlideId { get; set; }
}
