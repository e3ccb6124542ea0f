/*
 * Brings locally stored team template thumbnails and slide thumbnails in line with the checksums
 * of the given templates. All templates are processed concurrently. For each one, its own
 * thumbnail is synchronized first, then all of its slides' thumbnails concurrently. The asset
 * factory supplies both the stored assets and the downloadable descriptors the asset synchronizer
 * compares and uses.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Syncs the Team Template raw assets with local persistence
    /// </summary>
    internal sealed class TeamTemplatesAssetSynchronizer : Synchronizer {
        private readonly IEnumerable<ITeamTemplate> teamTemplates;
        private readonly ITeamTemplatesAssetFactory teamTemplatesAssetFactory;
        private readonly IAssetSynchronizer assetSynchronizer;

        public TeamTemplatesAssetSynchronizer(IEnumerable<ITeamTemplate> teamTemplates, ITeamTemplatesAssetFactory teamTemplatesAssetFactory, IAssetSynchronizer assetSynchronizer)
        {
            this.teamTemplates = teamTemplates;
            this.teamTemplatesAssetFactory = teamTemplatesAssetFactory;
            this.assetSynchronizer = assetSynchronizer;
        }

        protected override async Task SynchronizeCoreAsync(CancellationToken cancellationToken)
        {
            // ToArray starts every template task before WhenAll waits; the await rethrows the
            // first failure only after all tasks have finished.
            await Task.WhenAll(teamTemplates.Select(SynchronizeTemplateAssetsAsync).ToArray()).ConfigureAwait(false);
        }

        private async Task SynchronizeTemplateAssetsAsync(ITeamTemplate teamTemplate)
        {
            // The create delegate is passed instead of a ready descriptor, leaving it to the asset
            // synchronizer whether and when to build one.
            await assetSynchronizer.SynchronizeAsync(teamTemplatesAssetFactory.LoadAllThumbnails(teamTemplate),
                    teamTemplate.Thumbnail.Md5Checksum,
                    () => teamTemplatesAssetFactory.CreateThumbnail(teamTemplate))
                .ConfigureAwait(false);

            // Runs only after the template thumbnail await completes, so a failure there skips the
            // slides of this template.
            await Task.WhenAll(teamTemplate.Slides.Select(teamSlide =>
                assetSynchronizer.SynchronizeAsync(teamTemplatesAssetFactory.LoadAllSlideThumbnails(teamSlide),
                    teamSlide.Thumbnail.Md5Checksum,
                    () => teamTemplatesAssetFactory.CreateSlideThumbnail(teamTemplate,teamSlide)))
                .ToArray()).ConfigureAwait(false);
        }
    }
}
