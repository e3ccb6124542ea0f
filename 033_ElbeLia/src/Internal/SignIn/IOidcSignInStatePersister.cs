namespace ElbeLia.Internal.SignIn;

/// <summary>
/// Persists the OIDC sign-in handoff state across app restarts. Used by the cold-start
/// path so that a deep-link activation in a new process can resume the code exchange.
/// </summary>
public interface IOidcSignInStatePersister
{
    /// <summary>
    /// Saves the pending OIDC state to disk in a protected format.
    /// </summary>
    /// <param name="state">The CSRF state token.</param>
    /// <param name="codeVerifier">The PKCE code verifier.</param>
    /// <param name="redirectUri">The exact redirect URI used on the original request.</param>
    void Save(string state, string codeVerifier, string redirectUri);

    /// <summary>
    /// Attempts to load and unprotect the pending OIDC state from disk.
    /// </summary>
    /// <returns>The pending sign-in state, or <see langword="null"/> if none exists or expired.</returns>
    PendingSignInState? TryLoad();

    /// <summary>
    /// Deletes the persisted OIDC state from disk.
    /// </summary>
    void Clear();
}
