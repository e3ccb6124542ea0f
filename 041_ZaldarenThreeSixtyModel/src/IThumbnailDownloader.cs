/*
 * Makes sure a downloadable asset is present, either by blocking or asynchronously with
 * cancellation, and reports the outcome as a bool.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IThumbnailDownloader
    {
        bool EnsureDownloaded(IDownloadableAsset asset);

        Task<bool> EnsureDownloadedAsync(IDownloadableAsset asset, CancellationToken cancellationToken);
    }
}
