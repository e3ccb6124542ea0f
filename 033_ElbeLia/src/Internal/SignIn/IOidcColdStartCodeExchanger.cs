using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Internal.SignIn;

/// <summary>
/// Performs an OIDC code exchange on a cold-start path, with retries
/// to handle transient transport or server failures.
/// </summary>
public interface IOidcColdStartCodeExchanger
{
    /// <summary>
    /// Exchanges the authorization code for a session, retrying the underlying
    /// token exchange so a transient network or server error doesn't drop the user back to the welcome screen.
    /// </summary>
    /// <param name="code">The authorization code from the Cognito redirect.</param>
    /// <param name="pending">The pending sign-in state from the browser handoff and reload.</param>
    /// <param name="cancellationToken">Token used to cancel the exchange or retry delay.</param>
    /// <returns>The resulting session.</returns>
    Task<ISession?> ExchangeWithRetryAsync(string code, PendingSignInState pending, CancellationToken cancellationToken);
}
