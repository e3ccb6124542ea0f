using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    /// <summary>
    /// Uploads files to web services.
    /// </summary>
    public interface IUploader
    {
        /// <summary>
        /// Sends a local file to the upload address. Progress runs from 0 to 100.
        /// </summary>
        Task UploadFileAsync (string filePath, Uri uploadUrl, IProgress<int> progress, CancellationToken cancellationToken);
    }
}
