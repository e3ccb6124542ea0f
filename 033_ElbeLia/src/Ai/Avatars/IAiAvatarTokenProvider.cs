using System.Threading.Tasks;

namespace ElbeLia.Ai.Avatars;

/// <summary>
/// Gives the AI avatar service the signed-in user's access token.
/// </summary>
internal interface IAiAvatarTokenProvider
{
    Task<string> GetAccessTokenAsync();
}
