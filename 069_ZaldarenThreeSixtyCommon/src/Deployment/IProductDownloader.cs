/*
 * Downloads a product asynchronously, either by product and version or by a resolved meta, and
 * returns the download result status.
 */
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
    public interface IProductDownloader
    {
        Task<DownloadResultStatus> DownloadAsync(IProduct product, System.Version version);
        Task<DownloadResultStatus> DownloadAsync(IProductMeta meta);
    }
}
