/*
 * Carries the outcome of a tool call as a success flag, a response object, an optional message and
 * two flags. Results are built through the static factories, or through the generic ones for
 * subclasses that add typed data.
 */
using System.Globalization;

namespace ElbeLia.AI.Chat.Tools.ToolResults;

internal class ToolResult: IToolResult
{
    public bool IsSuccessful { get; set; }

    public object ToolResponse { get; set; }

    public string Message { get; set; }

    public bool SendReturnValue { get; set; }

    public bool AwaitsUserReply { get; set; }

    public ToolResult()
    {
    }

    /// <summary>
    /// A failure made this way holds its message as ToolResponse, as <see cref="Failure(string)"/> does.
    /// </summary>
    public ToolResult(bool isSuccessful, object toolResponse)
    {
        IsSuccessful = isSuccessful;
        ToolResponse = toolResponse;
    }

    /// <summary>
    /// Keeps the response and the message apart, and both default to null.
    /// </summary>
    public static IToolResult Success(object toolResponse = null, string message = null)
    {
        return new ToolResult
        {
            ToolResponse = toolResponse,
            IsSuccessful = true,
            Message = message
        };
    }

    /// <summary>
    /// The failure text goes into ToolResponse, not Message, so every factory-made failure leaves
    /// Message null.
    /// </summary>
    public static IToolResult Failure(string message)
    {
        return new ToolResult
        {
            ToolResponse = message,
            IsSuccessful = false
        };
    }

    public static IToolResult FailureWithResponse(object toolResponse)
    {
        return new ToolResult
        {
            ToolResponse = toolResponse,
            IsSuccessful = false
        };
    }

    public static IToolResult FailureShapeNotFound(string shapeId)
    {
        // Formats with the invariant culture so the text does not change with the thread culture,
        // and routes through Failure so the text lands in ToolResponse.
        return Failure(string.Format(CultureInfo.InvariantCulture, "Shape with id '{0}' not found.", shapeId));
    }

    /// <summary>
    /// Builds a subclass such as ArgumentToolResult through its parameterless constructor and sets
    /// the same three fields as Success; any members the subclass adds keep their defaults.
    /// </summary>
    public static T Success<T>(object toolResponse = null, string message = null) where T : ToolResult, new()
    {
        var toolResult = new T();
        toolResult.ToolResponse = toolResponse;
        toolResult.IsSuccessful = true;
        toolResult.Message = message;
        return toolResult;
    }

    public static T Failure<T>(string message) where T : ToolResult, new()
    {
        var toolResult = new T();
        toolResult.ToolResponse = message;
        toolResult.IsSuccessful = false;
        return toolResult;
    }
}
