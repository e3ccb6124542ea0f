/*
 * Brings one medium's asset for a quality preset, chosen by TConfig, into the persisted asset
 * store. The medium first gets full details: it is used as given if it already holds the preset,
 * and otherwise it is fetched again by id from the team media client. The preset's asset must
 * exist and carry an MD5 checksum. The config's functions then load the stored assets and create a
 * downloadable one, and the asset synchronizer gets both along with the checksum. Failures are
 * logged and never rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Diagnostics;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Api;
using Microsoft.Extensions.Logging;

namespace Zaldaren.ThreeSixty.Core.Internal.TeamMedia.Synchronizer
{
    internal class MediaSynchronizer<TConfig> : Core.Internal.Synchronizer where TConfig : Config, new()
    {
        /// <summary>
        /// Created once per synchronizer instance; QualityPreset and the two asset functions all
        /// come from it.
        /// </summary>
        private readonly TConfig config = new TConfig();
        private readonly Medium initialMedium;
        private readonly ITeamMediaClient teamMediaClient;
        private readonly IAssetSynchronizer assetSynchronizer;
        private readonly IPersistedAssetStore<PersistedMedium> persistedAssetStore;
        private readonly IApiUris apiUris;

        public MediaSynchronizer(
            Medium initialMedium,
            ITeamMediaClient teamMediaClient,
            IPersistedAssetStore<PersistedMedium> persistedAssetStore,
            IAssetSynchronizer assetSynchronizer,
            IApiUris apiUris)
        {
            this.initialMedium = initialMedium;
            this.teamMediaClient = teamMediaClient;
            this.persistedAssetStore = persistedAssetStore;
            this.assetSynchronizer = assetSynchronizer;
            this.apiUris = apiUris;
        }

        protected override Task SynchronizeCoreAsync(CancellationToken cancellationToken)
        {
            return ProcessMediumAsync(initialMedium, cancellationToken);
        }

        private async Task ProcessMediumAsync(Medium medium, CancellationToken cancellationToken)
        {
            try
            {
                // If the given medium lacks the preset, it may be a partial listing entry, so the
                // full medium is requested by its id.
                var fullMedium = medium.Has(config.QualityPreset)
                    ? medium
                    : await GetMediumAsync(medium.Id).ConfigureAwait(false);
                await SynchronizeMediumAsync(fullMedium).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so the returned task never faults, and a failure in
                // one medium does not fault the Task.WhenAll that waits on all media.
                Loggers.ThreeSixtyDesktopService.LogCritical(ex.ToString());
            }
        }

        private async Task<Medium> GetMediumAsync(string mediumId)
        {
            var mediumResponse = await teamMediaClient
                .GetMediumAsync(null, new ObjectId(mediumId))
                .ConfigureAwait(false);

            // The response value is deserialized with camel-case property names into a Medium.
            return new CamelCaseJsonConvertSerializer().Deserialize<Medium>(mediumResponse.Value);
        }

        private async Task SynchronizeMediumAsync(Medium medium)
        {
            // If the medium is null, the method ends with no log entry.
            if (medium == null)
            {
                return;
            }

            // The checksum check below depends on this asset; without one, the medium is skipped
            // with a warning.
            var asset = medium.Find(config.QualityPreset);
            if (asset == null)
            {
                Loggers.ThreeSixtyDesktopService.LogWarning(
                    $"Unable to synchronise medium {medium.Id}: " +
                    $"{config.QualityPreset} asset was not found in the medium assets.");
                return;
            }

            // An empty checksum is treated the same as a null one, because the asset synchronizer
            // needs a value to compare against.
            if (string.IsNullOrEmpty(asset.Md5Checksum))
            {
                Loggers.ThreeSixtyDesktopService.LogWarning(
                    $"Unable to synchronise medium {medium.Id}: " +
                    $"{config.QualityPreset} asset {asset.Id} doesn't have MD5 checksum.");
                return;
            }

            try
            {
                var persistedMedium = new PersistedMedium(medium, apiUris);
                // The stored assets are loaded before synchronizing, so the asset synchronizer can
                // compare them with the checksum.
                var assets = config.LoadAssetsFunc(persistedAssetStore, persistedMedium);
                // Creating the downloadable asset is deferred through a lambda, so it runs only if
                // the asset synchronizer calls it.
                await assetSynchronizer
                    .SynchronizeAsync(
                        assets,
                        asset.Md5Checksum,
                        () => config.CreateDownloadableAssetFunc(persistedAssetStore, persistedMedium))
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Logged as an error rather than critical, and swallowed, so ProcessMediumAsync
                // sees normal completion.
                Loggers.ThreeSixtyDesktopService.LogError(ex.ToString());
            }
        }
    }
}
