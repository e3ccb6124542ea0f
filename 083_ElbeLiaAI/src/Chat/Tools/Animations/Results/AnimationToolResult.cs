namespace ElbeLia.AI.Chat.Tools.Animations.Results;

/// <summary>
///     Individual animation operation result within a grouped result
/// </summary>
internal class AnimationToolResult : ToolGroupedResultItem
{
    /// <summary>
    /// errorMessage defaults to null for successful items; failed items pass the reason shown in
    /// the chat.
    /// </summary>
    public AnimationToolResult(bool isSuccess, string shapeId, string title, string description, Analytics.ResponseType responseType, string? errorMessage = null)
        : base(isSuccess, shapeId, title, description, responseType, errorMessage: errorMessage)
    {
    }
}
