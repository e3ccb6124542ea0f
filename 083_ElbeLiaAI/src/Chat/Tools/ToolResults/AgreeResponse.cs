namespace ElbeLia.AI.Chat.Tools.ToolResults;

/// <summary>
/// A tool response that only acknowledges the request: the model reads Response as what was done
/// and needs no further step.
/// </summary>
internal sealed class AgreeResponse<T>(T response)
{
    public T Response { get; } = response;
}
