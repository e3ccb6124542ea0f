using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Loads the signed-in user's avatar from the service when a session begins and hands it to the
/// avatar listener (the header's profile); a session that is not signed in clears it.
/// </summary>
internal sealed class ProfileLoader : ISessionListener
{
    private readonly IProfileFactory profileFactory;
    private readonly IAvatarListener avatarListener;

    public ProfileLoader(IProfileFactory profileFactory, IAvatarListener avatarListener)
    {
        this.profileFactory = profileFactory;
        this.avatarListener = avatarListener;
    }

    public async Task UpdateAsync(ISession newSession)
    {
        if (newSession?.SignInResult?.IsSignedIn != true)
        {
            avatarListener.Update(null);
            return;
        }

        using var avatarStream = await profileFactory.RenderAvatarAsync().ConfigureAwait(false);
        avatarListener.Update(avatarStream);
    }
}
