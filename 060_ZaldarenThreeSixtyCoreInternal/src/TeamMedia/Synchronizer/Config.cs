using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal.TeamMedia.Synchronizer
{
    #region Using Directives



    #endregion

    /// <summary>
    /// Base class for synchronizer configuration defining quality preset and delegates for asset operations.
    /// </summary>
    /// <param name="QualityPreset">Quality preset of the synchronized media.</param>
    /// <param name="LoadAssetsFunc">Delegate that loads assets for a persisted medium from the store.</param>
    /// <param name="CreateDownloadableAssetFunc">Delegate that creates a downloadable asset for a persisted medium in the store.</param>
    internal abstract record Config(QualityPreset QualityPreset,
        Func<IPersistedAssetStore<PersistedMedium>, PersistedMedium, IEnumerable<IAsset>> LoadAssetsFunc,
        Func<IPersistedAssetStore<PersistedMedium>, PersistedMedium, IDownloadableAsset> CreateDownloadableAssetFunc);
}
