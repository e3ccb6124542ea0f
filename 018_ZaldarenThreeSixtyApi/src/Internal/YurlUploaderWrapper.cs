/*
 * Adapts YurlDotNet's YurlUploader to the IYurlUploader interface by forwarding construction
 * arguments and upload calls.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;

    using YurlDotNet;

    internal sealed class YurlUploaderWrapper : IYurlUploader
    {
        /// <summary>
        /// One YurlUploader is created per wrapper and is reused for all of that wrapper's uploads.
        /// </summary>
        private readonly YurlUploader yurlUploader;

        public YurlUploaderWrapper(Uri baseAddress, string keyPrefix, TimeSpan uploadTimeOut, ILog log)
        {
            this.yurlUploader = new YurlUploader(baseAddress, keyPrefix, uploadTimeOut, log);
        }

        /// <summary>
        /// The JWT, file name, stream, progress and cancellation token are forwarded unchanged, and
        /// the library's result is returned as is.
        /// </summary>
        public async Task<IYurlResult> UploadAsync(string jwt, string fileName, Stream stream, IProgress<Tuple<long, long>> progress, CancellationToken cancellationToken)
        {
            IYurlResult r = await this.yurlUploader.UploadAsync(jwt, fileName, stream, progress, cancellationToken).ConfigureAwait(false);

            return r;
        }
    }
}
