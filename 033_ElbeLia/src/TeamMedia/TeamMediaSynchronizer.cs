/*
 * Holds the last TeamMedia manifest and replaces it only when the server reports a different
 * version. Each call sends the cached version, which is null on the first call. It then
 * deserializes the returned string with a camel-case serializer and compares the versions with
 * ordinal string equality.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using static System.StringComparison;

namespace ElbeLia.TeamMedia
{
    internal sealed class TeamMediaSynchronizer : ITeamMediaSynchronizer
    {
        private TeamMediaManifest? currentManifest;

        private readonly Zaldaren.ThreeSixty.Model.ITeamMedia teamMedia;
        private readonly ISerializer serializer;

        public TeamMediaSynchronizer(Zaldaren.ThreeSixty.Model.ITeamMedia teamMedia)
        {
            this.teamMedia = teamMedia;
            serializer = new CamelCaseJsonConvertSerializer();
        }

        public async Task<TeamMediaManifest> SynchronizeAsync()
        {
            // Throws NotSupportedException before any remote call when the feature flag is off.
            ThrowIfDisabled();
            var manifestString = await teamMedia.SynchronizeAsync(currentManifest?.Version).ConfigureAwait(false);
            var manifest = serializer.Deserialize<TeamMediaManifest>(manifestString);
            // Example: with cached version "3", a response of "4" replaces the cache, while a
            // response of "3" keeps the earlier object and drops the new one.
            if (!string.Equals(currentManifest?.Version, manifest.Version, Ordinal))
            {
                return currentManifest = manifest;
            }
            return currentManifest;
        }

        private static void ThrowIfDisabled()
        {
            if (!Features.TeamMedia.IsAvailable(false))
            {
                throw new NotSupportedException("TeamMedia operations are not supported because the feature is disabled");
            }
        }

    }
}
