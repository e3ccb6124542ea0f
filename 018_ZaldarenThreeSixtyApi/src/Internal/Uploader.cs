/*
 * Uploads a file with an HTTP PUT through IClient. It sends the file as stream content labeled
 * with a MIME type derived from the file path, and reports progress while the request runs.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.IO;
    using System.Reactive.Threading.Tasks;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web;

    using Zaldaren.Doubles.IO;

    internal sealed class Uploader : IUploader
    {
        private readonly IFileSystem fileSystem;
        private readonly IClient client;

        public Uploader(IFileSystem fileSystem, IClient client)
        {
            this.fileSystem = fileSystem;
            this.client = client;
        }

        public Task UploadFileAsync(string filePath, Uri uploadUrl, IProgress<int> progress, CancellationToken cancellationToken)
        {
            // Hands off to the private async method, which does all of the work.
            return this.ReadAndUploadFileAsync(filePath, uploadUrl, progress, cancellationToken);
        }

        private async Task ReadAndUploadFileAsync(string filePath, Uri uploadUrl, IProgress<int> progress, CancellationToken cancellationToken)
        {
            // The file is opened for reading with FileShare.Read and stays open until the upload
            // finishes.
            using (Stream stream = this.fileSystem.FileOpen(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The MIME type comes from the file extension through MimeMapping, whose own table
                // is consulted before the MimeMapping library.
                MediaTypeHeaderValue mediaTypeHeaderValue = new MediaTypeHeaderValue(MimeMapping.GetMimeMapping(filePath));

                try
                {
                    await this.UploadStreamAsync(stream, mediaTypeHeaderValue, uploadUrl, progress, cancellationToken)
                        .ConfigureAwait(false);
                }
                catch (HttpException e)
                {
                    // An HttpException is rethrown with the file path added and the original kept
                    // as the inner exception. Other exceptions pass through unchanged.
                    throw new HttpException("Exception while attempting to upload file " + filePath, e);
                }
            }
        }

        private async Task UploadStreamAsync(Stream stream, MediaTypeHeaderValue mediaType, Uri uploadUrl, IProgress<int> progress, CancellationToken cancellationToken)
        {
            // The progress reporter is created before the content and disposed after it, so
            // progress reporting covers the whole PUT.
            using (ClientUploadProgressReporter progressReporter = new ClientUploadProgressReporter(this.client, uploadUrl, progress))
            using (StreamContent content = new StreamContent(stream) { Headers = { ContentType = mediaType } })
            {
                // The string result of the PUT is discarded; the task only signals completion or
                // failure.
                await this.client.PutAsync<string>(uploadUrl, content, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
