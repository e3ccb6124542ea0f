/*
 * Base class for typed tool results; the generic factories create any subclass T that has a
 * parameterless constructor and fill its init-only properties.
 */
namespace ElbeLia.AI.Chat.Tools.ToolResults;

internal abstract class ToolResultBase : IToolResultEx
{
    public bool IsSuccessful { get; init; }

    public object ToolResponse { get; init; }

    public string Message { get; init; }

    public bool SendReturnValue { get; set; }

    public static T Success<T>(object toolResponse, string message = null) where T : ToolResultBase, new()
        => new() { ToolResponse = toolResponse, IsSuccessful = true, Message = message};

    /// <summary>
    /// Unlike Success, Failure puts the text into ToolResponse and leaves Message null.
    /// </summary>
    public static T Failure<T>(string message) where T : ToolResultBase, new()
        => new() { ToolResponse = message, IsSuccessful = false };


}
