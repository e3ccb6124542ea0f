/*
 * Builds profile data from the stored sign-in id token: each public method loads a sign-in value
 * under its own persistence key, turns it into a JWT through the token helper, and reads claims
 * from it. Names come from optional first- and last-name claims. The avatar is downloaded for the
 * token's "sub" claim into a memory stream. Token load or parse failures and avatar download
 * failures are wrapped in ProfileException.
 */
using Zaldaren.Diagnostics;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ProfileFactory : IProfileFactory
    {
        private const string FirstName = "first_name";
        private const string LastName = "last_name";

        private readonly ISignInPersistence signInPersistence;
        private readonly IJwtHelper tokenHelper;
        private readonly IAvatarClient avatarClient;

        public ProfileFactory(
            ISignInPersistence signInPersistence,
            IJwtHelper tokenHelper,
            IAvatarClient avatarClient)
        {
            this.signInPersistence = signInPersistence;
            this.tokenHelper = tokenHelper;
            this.avatarClient = avatarClient;
        }

        public async Task<IProfileMeta> LoadAsync()
        {
            var idToken = await LoadIdTokenAsync("444B68D0").ConfigureAwait(false);
            // A missing name claim gives an empty string rather than null, so both names are
            // always non-null.
            return new ProfileMeta(
                firstName: idToken.TryGetClaim(FirstName) ?? string.Empty,
                lastName:  idToken.TryGetClaim(LastName) ?? string.Empty);
        }

        public async Task<Stream> RenderAvatarAsync()
        {
            var idToken = await LoadIdTokenAsync("A2FC4263").ConfigureAwait(false);
            var subject = idToken.GetClaim("sub");

            // The caller owns this stream on success: the download writes into it, then it is
            // rewound to position 0 so reading starts at the beginning.
            var stream = new MemoryStream();

            try
            {
                await avatarClient.DownloadAsync(subject, stream).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Loggers.ThreeSixtyAuthorization.LogWarning("Error downloading avatar {1}", e);
                throw new ProfileException("Failed to get avatar", e);
            }
            
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Any exception from loading the sign-in value or creating the token becomes
        /// ProfileException, so callers only need to handle that type.
        /// </summary>
        private async Task<IJwtSecurityToken> LoadIdTokenAsync(string persistenceKey)
        {
            try
            {
                var signInValue = await signInPersistence.LoadAsync(persistenceKey).ConfigureAwait(false);
                return tokenHelper.CreateToken(signInValue);
            }
            catch (Exception e)
            {
                throw new ProfileException("Unable to retrieve profile", e);
            }
        }
    }
}
