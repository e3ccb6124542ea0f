namespace ElbeLia.Internal.SignIn;

/// <summary>
/// The OIDC handoff state of a sign-in whose browser round-trip is in flight: the CSRF state token,
/// the PKCE code verifier and the exact redirect URI of the original request.
/// </summary>
public sealed record PendingSignInState(string State, string CodeVerifier, string RedirectUri);
