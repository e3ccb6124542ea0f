using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.Internal.SignIn;

/// <summary>
/// Abstraction for an OIDC callback receiver. Implementations own only the receive mechanics:
/// listener lifetime, redirect URI, and returned query string. The token exchange stays in
/// <see cref="StorylineOidcSignInService"/>.
/// </summary>
public interface IStorylineOidcLoopbackListener
{
    /// <summary>
    /// Starts a loopback listener for an OIDC callback.
    /// </summary>
    /// <param name="cancellationToken">Cancellation token for cancelling the receive operation.</param>
    /// <returns>
    /// <para>
    /// The scheme-specific redirect URI and a task that completes when the callback is received.
    /// </para>
    /// <strong>The task resolves to the raw query string</strong>, for example:
    /// <c>code=abc123&state=xyz&aai_platform=desktop&aai_os=Windows</c>.
    /// Parsing `code` and `state` is *the service's* job, not this interface's job.
    /// </returns>
    (string RedirectUri, Task<string> CallbackTask) StartListening(CancellationToken cancellationToken = default);
}
