/*
 * Immutable outcome of a dev command, built only through Success, which may carry no message, or
 * Failure, which always sets IsError.
 */
namespace ElbeLia.AI.Chat.Dev.Commands;

internal sealed class DevCommandResult
{
    public bool IsError { get; private set; }
    public string? Message { get; private set; }

    private DevCommandResult() { }

    public static DevCommandResult Success(string? message = null) => new()
    {
        Message = message
    };

    public static DevCommandResult Failure(string message) => new()
    {
        IsError = true,
        Message = message
    };
}
