/*
 * Holds a user's name and avatar. The profile-backed constructor follows the session stream. On
 * any session that is not signed in, it clears name and avatar. Otherwise it reloads them from the
 * profile factory, blocking through the JoinableTaskFactory. The parameterless constructor builds
 * a plain data holder with no subscription.
 */
using Zaldaren.Design;
using Zaldaren.ThreeSixty.Model;
namespace ElbeLia.Subscription;

using System;
using System.IO;
using System.Threading.Tasks;
using Design;
using Microsoft.VisualStudio.Threading;
using Serilog;

public class User : IUser, IProfileMeta, IDisposable
{
    private readonly IProfileFactory profileFactory;
    private readonly IDisposable sessionObservableSubscription;
    private readonly ILogger logger;

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public byte[] Avatar { get; set; }

    /// <summary>The team member's id, as the team's user list gives it (null for the signed-in profile).</summary>
    public string UserId { get; set; }

    public string Email { get; set; }

    /// <summary>The team member's picture links from the team's user list.</summary>
    public UserAvatars Avatars { get; set; } = new UserAvatars();

    public string UserInitials
    {
        get
        {
            // Each part contributes its upper-cased first letter, or nothing if blank: "ada" and
            // "lovelace" give "AL", and a whitespace-only last name gives "A".
            var firstlCharStr = string.IsNullOrWhiteSpace(this.FirstName) ? string.Empty : char.ToUpper(this.FirstName[0]).ToString();
            var lastCharStr = string.IsNullOrWhiteSpace(this.LastName) ? string.Empty : char.ToUpper(this.LastName[0]).ToString();
            var userInitials = firstlCharStr + lastCharStr;
            return userInitials;
        }
    }

    /// <summary>
    /// A team member as <see cref="Team"/> reads it from the team's user list (no profile behind it).
    /// </summary>
    public User()
    {
    }

    public User(IProfileFactory profileFactory, IObservable<ISession> sessionObservable, JoinableTaskFactory jtf, ILogger logger)
    {
        this.profileFactory = profileFactory;
        this.logger = logger;

        this.sessionObservableSubscription = sessionObservable.Subscribe(newSession =>
        {
            // User is no longer signed in, reset user data
            if (newSession.SignInResult != SignInResult.SignedIn)
            {
                this.FirstName = string.Empty;
                this.LastName = string.Empty;
                this.Avatar = null;
                return;
            }

            // jtf.Run blocks the session callback until the profile and avatar load has finished.
            jtf.Run(async () => { await this.UpdateUserAsync().ConfigureAwait(true); });
        });
    }

    public async Task UpdateUserAsync()
    {
        // Any failure from profile load or avatar render is logged and swallowed; if only the
        // avatar fails, the new name is kept while Avatar keeps its previous value.
        try
        {
            var profileMeta = await this.profileFactory.LoadAsync().ConfigureAwait(true);
            this.FirstName = profileMeta.FirstName;
            this.LastName = profileMeta.LastName;

            byte[] avatarBytes = await this.GetAvatarAsync().ConfigureAwait(true);
            this.Avatar = avatarBytes;
        }
        catch (Exception ex)
        {
            this.logger.Error(ex, "Error occurred while updating user data.");
        }
    }

    private async Task<byte[]> GetAvatarAsync()
    {
        // Copies the whole rendered avatar stream into memory and returns its bytes; both streams
        // are disposed on exit.
        using var avatarStream = await this.profileFactory.RenderAvatarAsync().ConfigureAwait(true);
        using var ms = new MemoryStream();
        await avatarStream.CopyToAsync(ms).ConfigureAwait(true);
        var avatarBytes = ms.ToArray();

        return avatarBytes;
    }

    public void Dispose()
    {
        // Only the profile-backed instance has a subscription; for the parameterless one this
        // field is null and the call is skipped.
        this.sessionObservableSubscription?.Dispose();
    }
}
