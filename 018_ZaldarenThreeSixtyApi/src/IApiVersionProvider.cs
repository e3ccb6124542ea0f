/*
 * Maps a downloadable asset type to the API version, as a byte, used for it.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api
{
    public interface IApiVersionProvider
    {
        byte GetApiVersion (DownloadableAssetType downloadableAssetType);
    }
}
