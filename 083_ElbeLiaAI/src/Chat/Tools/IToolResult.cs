/*
 * Outcome of a tool run: success flag, response, message, and two reply flags, all settable.
 */
namespace ElbeLia.AI.Chat.Tools;

internal interface IToolResult
{
    bool IsSuccessful { get; set; }

    object ToolResponse { get; set; }

    string Message { get; set; }

    bool SendReturnValue { get; set; }

    bool AwaitsUserReply { get; set; }
}
