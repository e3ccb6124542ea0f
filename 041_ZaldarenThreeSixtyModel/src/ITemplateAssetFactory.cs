/*
 * Extends the package asset factory for template metadata with thumbnail operations for whole
 * templates and for single slides. Load methods return IAsset values, either singly or as
 * sequences, while Create methods return IDownloadableAsset.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ITemplateAssetFactory : IPackageAssetFactory<ITemplateMeta>
    {
        IEnumerable<IAsset> LoadAllThumbnails(ITemplateMeta templateMeta);

        IAsset LoadThumbnail(ITemplateMeta templateMeta);

        IDownloadableAsset CreateThumbnail(ITemplateMeta templateMeta);

        IAsset LoadThumbnail(ISlideMeta slideMeta);

        IEnumerable<IAsset> LoadAllSlideThumbnails(ITemplateMeta templateMeta, ISlideMeta slideMeta);

        IDownloadableAsset CreateSlideThumbnail(ITemplateMeta templateMeta, ISlideMeta slideMeta);
    }
}
