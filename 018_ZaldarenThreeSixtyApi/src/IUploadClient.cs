/*
 * Declares an asynchronous contract for uploading a file from a local path.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    public interface IUploadClient
    {
        /// <summary>
        /// The nullable annotation lets callers pass null to skip progress reports.
        /// </summary>
        Task<string> UploadFileAsync(string filePath, IProgress<int>? progress, CancellationToken cancellationToken);
    }
}
