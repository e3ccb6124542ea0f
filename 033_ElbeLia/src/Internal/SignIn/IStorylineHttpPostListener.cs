using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.Internal.SignIn;

/// <summary>
/// Listens for an HTTP POST from the sign-in broker. Register exactly one exact callback path like
/// <c>http://127.0.0.1:port/callback/&lt;random&gt;</c>; non-callback paths return 404 (no static file serving).
/// </summary>
public interface IStorylineHttpPostListener
{
    /// <summary>
    /// Start listening on the given URI prefix (must end with '/'), e.g. "http://127.0.0.1:51234/".
    /// </summary>
    /// <param name="listenUri">The loopback URI prefix to listen on.</param>
    void StartListening(string listenUri);

    /// <summary>
    /// Waits for a request. Requests to paths other than <paramref name="redirectUri"/> receive HTTP 404 and do not complete this task.
    /// </summary>
    /// <returns>The <paramref name="redirectUri"/> query string as a single decoded string (e.g., "code=...&state=...").</returns>
    /// <param name="redirectUri">The fully qualified redirect uri to listen for.</param>
    /// <param name="token">Cancellation token that is let's us control when we should wait for the request. This is also signalled when the listener prefix or context fails unexpectedly.</param>
    /// <exception cref="StorylineNoCallbackReceivedException"></exception>
    /// <exception cref="StorylineHttpListenerException"></exception>
    Task<string> WaitForCallbackAsync(string redirectUri, CancellationToken token = default);
}
