/*
 * Message and optional iteration id returned to the caller of an image tool.
 */
namespace ElbeLia.AI.Chat.Tools.Images;

internal sealed class ImageToolResponse(
    string message,
    string? iterationId)
{
    public string Message { get; } = message;
    public string? IterationId { get; } = iterationId;
}
