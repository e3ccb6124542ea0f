namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Results;

/// <summary>
/// Adds the single-question flag, which the summary variant does not have.
/// </summary>
internal sealed class GenerateQuizChooseContentTypeToolResult : ChooseContentTypeToolResult
{
    /// <summary>
    /// Whether the request is for exactly one question.
    /// </summary>
    public bool IsSingleQuestion { get; set; }
}
