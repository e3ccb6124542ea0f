using System.Security.Cryptography;

namespace ElbeLia.Internal.SignIn;

/// <summary>
/// Protects the persisted sign-in state with the data protection of the current user, so only that
/// user on this machine can read it back.
/// </summary>
public sealed class OidcSignInStateFileProtector : IOidcSignInStateFileProtector
{
    public byte[] Protect(byte[] plaintext) => ProtectedData.Protect(plaintext, null, DataProtectionScope.CurrentUser);

    public byte[] Unprotect(byte[] protectedData) => ProtectedData.Unprotect(protectedData, null, DataProtectionScope.CurrentUser);
}
