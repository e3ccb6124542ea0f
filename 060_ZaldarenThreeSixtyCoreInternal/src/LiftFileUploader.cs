using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class LiftFileUploader : ILiftFileUploader
    {
        private readonly Zaldaren.ThreeSixty.Api.IUploadClient uploadClient;

        public LiftFileUploader(Zaldaren.ThreeSixty.Api.IUploadClient uploadClient)
        {
            this.uploadClient = uploadClient;
        }

        /// <summary>
        /// Uploads the specified file and reports progress.
        /// </summary>
        /// <param name="filePath">File to upload</param>
        /// <param name="progress">Progress for the upload</param>
        /// <param name="cancellationToken">Cancels the upload</param>
        /// <returns>The full file path that can be used to create a media item in lift</returns>
        public Task<string> UploadFileAsync(string filePath, IProgress<int> progress, CancellationToken cancellationToken)
            => this.uploadClient.UploadFileAsync(filePath, progress, cancellationToken);
    }
}
