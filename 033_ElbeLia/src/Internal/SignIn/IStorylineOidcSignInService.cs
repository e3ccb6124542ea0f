using Zaldaren.ThreeSixty.Model;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.Internal.SignIn;

/// <summary>
/// Orchestrates the OIDC claimed-https browser redirect sign-in flow.
/// </summary>
public interface IStorylineOidcSignInService
{
    /// <summary>
    /// End-to-end OIDC sign-in: generate state, persist it for cold-start resume,
    /// open the browser, wait for the platform redirect, validate state,
    /// exchange the code, and restore the main window.
    /// </summary>
    /// <param name="cancellationToken">Controls timeout, cancellation, and blocking wait behavior.</param>
    /// <returns>The resulting session, or <see langword="null"/> if the user cancelled or the listener could not be started on any loopback host.</returns>
    Task<ISession?> SignInWithBrowserAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Resumes an in-progress sign-in from a callback URL received through OS URL dispatch
    /// (cold start, e.g. a platform redirect activated in a fresh process).
    /// Loads persisted state/verifier, validates that the URL
    /// matches, exchanges the code for tokens, and completes the same activation/cleanup
    /// steps as the warm-start path.
    /// </summary>
    /// <param name="callbackUrl">The externally claimed browser redirect URL.</param>
    /// <param name="cancellationToken">Controls timeout or cancellation for the resume operation.</param>
    Task<ISession?> ResumeFromCallbackUrlAsync(string callbackUrl, CancellationToken cancellationToken = default);
}
