/*
 * Routes each download request to one of two keyed factories: live assets go to the
 * temporary-location factory, and every other asset type goes to the persistent one. Autofac's
 * KeyFilter attributes choose which registered factory fills each constructor parameter, so both
 * keyed registrations must exist for this class to be built.
 */
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Ioc;
using Zaldaren.ThreeSixty.Model;
using Autofac.Features.AttributeFilters;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ConsolidatedApiAssetDownloadFactory : IApiAssetDownloadFactory
    {
        private readonly IApiAssetDownloadFactory permanentApiAssetDownloadFactory;
        private readonly IApiAssetDownloadFactory tempApiAssetDownloadFactory;

        [SuppressMessage("ReSharper", "SuggestBaseTypeForParameter")]
        public ConsolidatedApiAssetDownloadFactory(
            [KeyFilter(LocationKeys.Persistent)]IApiAssetDownloadFactory permanentApiAssetDownloadFactory,
            [KeyFilter(LocationKeys.Temporary)]IApiAssetDownloadFactory tempApiAssetDownloadFactory)
        {
            this.permanentApiAssetDownloadFactory = permanentApiAssetDownloadFactory;
            this.tempApiAssetDownloadFactory = tempApiAssetDownloadFactory;
        }

        /// <summary>
        /// Requests made without a download type are treated as foreground downloads.
        /// </summary>
        public IApiAssetDownload Create(IDownloadableAsset asset)
        {
            return Create(asset, AssetDownloadType.Foreground);
        }

        public IApiAssetDownload Create(IDownloadableAsset asset, AssetDownloadType assetDownloadType)
        {
            // Only Live is sent to the temporary factory; any other DownloadableAssetType value
            // falls through to the persistent factory.
            return asset.DownloadableAssetType == DownloadableAssetType.Live
                ? tempApiAssetDownloadFactory.Create(asset, assetDownloadType)
                : permanentApiAssetDownloadFactory.Create(asset, assetDownloadType);
        }
    }
}
