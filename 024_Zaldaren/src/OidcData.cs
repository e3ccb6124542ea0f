using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren;

/// <summary>
/// The sign-in callback of the custom URL scheme: the browser starts a second instance of the
/// program with the callback address, and <see cref="SingleInstance"/> hands that instance's
/// arguments to this object in the first instance over its pipe. The listener resets it before the
/// browser opens, awaits the arguments (joined with commas, as it splits them) and cancels the
/// wait when it times out.
/// </summary>
public sealed class OidcData : IOidcData
{
    private TaskCompletionSource<string> callback = NewCallback();

    public Task<string> ServerCallbackTaskAsync() => Volatile.Read(ref callback).Task;

    public Task CallbackDataAsync(string[] args)
    {
        Volatile.Read(ref callback).TrySetResult(string.Join(",", args));
        return Task.CompletedTask;
    }

    /// <summary>
    /// A wait that is still pending ends as cancelled; the next callback completes the new one.
    /// </summary>
    public Task ResetTaskAsync()
    {
        Interlocked.Exchange(ref callback, NewCallback()).TrySetCanceled();
        return Task.CompletedTask;
    }

    public Task CancelTaskAsync()
    {
        Volatile.Read(ref callback).TrySetCanceled();
        return Task.CompletedTask;
    }

    private static TaskCompletionSource<string> NewCallback() => new(TaskCreationOptions.RunContinuationsAsynchronously);
}
