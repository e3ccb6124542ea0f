using Zaldaren.ThreeSixty.Model;
using System.Threading.Tasks;

namespace ElbeLia.Ai.Avatars;

/// <summary>
/// Supplies an access token obtained from <see cref="ISignIn.GetAccessTokenAsync"/>.
/// </summary>
/// <param name="signIn">The service sign-in abstraction.</param>
internal sealed class AiAvatarTokenProvider(ISignIn signIn) : IAiAvatarTokenProvider
{
    /// <inheritdoc />
    public Task<string> GetAccessTokenAsync() => signIn.GetAccessTokenAsync();
}
