using System.Collections.Generic;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal;

/// <summary>
/// Builds the synchronizer for each kind of manifest.
/// </summary>
internal interface ISynchronizerFactory
{
    ISynchronizer CreateNull();

    ISynchronizer Create(ICharacterManifest characterManifest,
        ICharacterAssetFactory characterAssetFactory, IEnumerable<string> legacyCharacterIds);

    ISynchronizer Create(ITemplateManifest templateManifest, ITemplateAssetFactory templateAssetFactory);

    ISynchronizer Create(IManifest<IReviewItemMeta> reviewItemManifest,
        IReviewItemAssetFactory reviewItemAssetFactory);

    ISynchronizer Create(IEnumerable<ITeamTemplate> teamTemplates, ITeamTemplatesAssetFactory teamTemplatesAssetFactory);
}
