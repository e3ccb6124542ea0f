namespace ElbeLia.Internal.SignIn;

/// <summary>
/// Protects persisted OIDC sign-in state so it is safe to keep on disk while the
/// browser round-trip is in flight.
/// </summary>
public interface IOidcSignInStateFileProtector
{
    /// <summary>
    /// Encrypts plaintext (e.g. JSON) for storage.
    /// </summary>
    /// <param name="plaintext">The plaintext bytes to protect.</param>
    /// <returns>The protected bytes.</returns>
    byte[] Protect(byte[] plaintext);

    /// <summary>
    /// Decrypts previously protected bytes back to plaintext.
    /// </summary>
    /// <param name="protectedData">The protected bytes.</param>
    /// <returns>The unprotected plaintext bytes.</returns>
    byte[] Unprotect(byte[] protectedData);
}
