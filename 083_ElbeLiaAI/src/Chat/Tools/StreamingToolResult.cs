/*
 * Builds a tool result that holds, with the success flag and response set on the base ToolResult,
 * the streaming view model linked to that result.
 */
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

namespace ElbeLia.AI.Chat.Tools;

internal class StreamingToolResult : ToolResults.ToolResult
{
    public IStreamingToolViewModel StreamingToolViewModel { get; }

    public StreamingToolResult(bool isSuccessful, object toolResponse, IStreamingToolViewModel streamingToolViewModel)
    {
        IsSuccessful = isSuccessful;
        ToolResponse = toolResponse;
        StreamingToolViewModel = streamingToolViewModel;
    }

    /// <summary>
    /// Marks the result successful; the caller supplies both the response and the view model.
    /// </summary>
    public static StreamingToolResult Success(object toolResponse, IStreamingToolViewModel streamingToolViewModel) =>
        new(true, toolResponse, streamingToolViewModel);
}
