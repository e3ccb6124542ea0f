/*
 * Question-generation arguments: inherits directions and slide ids, and requires the preview data
 * from the previous iteration step so generation builds on it.
 */
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;

using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal class GenerateQuestionArgs : ContentGenerationArgsBase
{
    [Description("Question data returned from the last GenerateQuestionIterationTool call.")]
    [JsonRequired]
    public GenerateQuestionIterationPreviewReturnValue PreviousIterationData { get; set; }
}
