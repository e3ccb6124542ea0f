namespace Zaldaren.ThreeSixty.Core.Internal.TeamMedia.Synchronizer
{
    #region Using Directives

    #endregion

    /// <summary>
    /// Config with Raw quality that uses Raw assets and downloadable assets. 
    /// </summary>
    internal record RawConfig()
        : Config(QualityPreset.Raw,
            LoadAssetsFunc: (store, medium) => store.LoadAllAssets(medium),
            CreateDownloadableAssetFunc: (store, medium) =>
            {
                /// <summary>
                /// Every original this config hands out is created here, then told to keep its
                /// metadata before being returned.
                /// </summary>
                var downloadableAsset = store.CreateDownloadableAsset(medium);
                downloadableAsset.KeepMetaData = true;
                return downloadableAsset;
            });
}
