/*
 * Downloads a product by product and version, or by a single metadata entry, and returns the
 * download result status asynchronously.
 */
using Zaldaren.ThreeSixty.Model;
using System;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal interface IProductDownloader
    {
        Task<DownloadResultStatus> DownloadAsync(IProduct product, Version version);
        Task<DownloadResultStatus> DownloadAsync(IProductMeta meta);
    }
}
