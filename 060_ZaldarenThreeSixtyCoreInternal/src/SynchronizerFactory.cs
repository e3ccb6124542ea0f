/*
 * Creates a synchronizer for each asset kind and passes the shared asset synchronizer to each one;
 * CreateNull returns a NullSynchronizer. Characters, templates and review items get their own
 * synchronizer types. Team templates are wrapped in a ConsolidatedSynchronizer that holds a single
 * TeamTemplatesAssetSynchronizer.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal sealed class SynchronizerFactory : ISynchronizerFactory
{
    private readonly IAssetSynchronizer _assetSynchronizer;
    private readonly IApiUris _apiUris;

    public SynchronizerFactory(IAssetSynchronizer assetSynchronizer, IApiUris apiUris)
    {
        _assetSynchronizer = assetSynchronizer;
        _apiUris = apiUris;
    }

    public ISynchronizer CreateNull() => new NullSynchronizer();

    public ISynchronizer Create(ICharacterManifest characterManifest,
        ICharacterAssetFactory characterAssetFactory, IEnumerable<string> legacyCharacterIds)
    {
        return new CharactersSynchronizer(characterManifest, characterAssetFactory, _assetSynchronizer, legacyCharacterIds);
    }

    public ISynchronizer Create(ITemplateManifest templateManifest, ITemplateAssetFactory templateAssetFactory)
    {
        return new TemplatesSynchronizer(templateManifest, templateAssetFactory, _assetSynchronizer);
    }

    public ISynchronizer Create(IManifest<IReviewItemMeta> reviewItemManifest,
        IReviewItemAssetFactory reviewItemAssetFactory)
    {
        return new ReviewItemsSynchronizer(reviewItemManifest, reviewItemAssetFactory, _assetSynchronizer);
    }

    public ISynchronizer Create(IEnumerable<ITeamTemplate> teamTemplates, ITeamTemplatesAssetFactory teamTemplatesAssetFactory)
    {
        // Reuses the sequence when it is already an array and otherwise enumerates it once here,
        // so the synchronizer holds a fixed snapshot rather than a query that is evaluated again
        // later.
        var items = teamTemplates as ITeamTemplate[] ?? teamTemplates.ToArray();
        return new ConsolidatedSynchronizer(new ISynchronizer[] { new TeamTemplatesAssetSynchronizer(items, teamTemplatesAssetFactory, _assetSynchronizer) });
    }
}
