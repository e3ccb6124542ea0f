/*
 * Holds a tool call's outcome, a success flag and a response object, plus Message, SendReturnValue
 * and AwaitsUserReply, which callers set after construction.
 */
namespace ElbeLia.AI.Chat.Tools;

class ToolResult(bool isSuccessful, object toolResponse) : IToolResult
{
    public bool IsSuccessful { get; set; } = isSuccessful;

    public object ToolResponse { get; set; } = toolResponse;

    public string Message { get; set; }

    public bool SendReturnValue { get; set; }

    public bool AwaitsUserReply { get; set; }

    public static ToolResult Success(object toolResponse)
        => new(true, toolResponse);

    /// <summary>
    /// The failure text becomes ToolResponse, and Message stays null.
    /// </summary>
    public static ToolResult Failure(string message)
        => new(false, message);

    public static ToolResult FailureShapeNotFound(string shapeId)
        => new(false, $"Shape with id '{shapeId}' not found.");
}
