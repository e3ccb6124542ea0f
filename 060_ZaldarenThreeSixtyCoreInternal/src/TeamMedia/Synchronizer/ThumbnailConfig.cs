namespace Zaldaren.ThreeSixty.Core.Internal.TeamMedia.Synchronizer
{
    #region Using Directives

    #endregion

    /// <summary>
    /// Config with Thumbnail quality that uses Thumbnail assets and downloadable thumbnails.
    /// </summary>
    internal record ThumbnailConfig()
        : Config(QualityPreset.Thumbnail,
            LoadAssetsFunc: (store, medium) => store.LoadAllThumbnails(medium),
            CreateDownloadableAssetFunc: (store, medium) =>
            {
                var downloadableAsset = store.CreateDownloadableThumbnail(medium);
                /// <summary>
                /// Thumbnails keep metadata too, as in the Raw config; only the kind of asset
                /// loaded and created differs between them.
                /// </summary>
                downloadableAsset.KeepMetaData = true;
                return downloadableAsset;
            });
}
