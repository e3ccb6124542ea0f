/*
 * Streams a source stream as HTTP request content, reporting progress as (bytes written, total
 * length) pairs and bounding each chunk's write by a timeout. SerializeToStreamAsync first calls
 * PrepareContent, which allows a repeat send only by rewinding a seekable source, and then copies
 * the source in 64 KiB chunks. TryComputeLength exposes the source length so the request can carry
 * a Content-Length. The content owns the source stream: it is disposed after serialization and
 * again when the content itself is disposed.
 */
using System;
using System.Net;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace YurlDotNet
{
    internal sealed class ProgressableStreamContent : HttpContent
    {
        private readonly Stream sourceStream;
        private readonly IProgress<Tuple<long, long>> progress;
        private readonly TimeSpan chunkTimeout;
        /// <summary>
        /// Set by the first serialization; any later serialization must rewind the source or fail.
        /// </summary>
        private bool consumed;

        public ProgressableStreamContent(Stream sourceStream, IProgress<Tuple<long, long>> progress,
            TimeSpan chunkTimeout)
        {
            this.sourceStream = sourceStream;
            this.progress = progress;
            this.chunkTimeout = chunkTimeout;
        }

        protected override async Task SerializeToStreamAsync(Stream stream,
            TransportContext context)
        {
            PrepareContent();

            using (sourceStream)
            {
                // Chunk buffer of 64 KiB; for a 100000-byte source read in full chunks, progress
                // goes 0, 65536, 100000.
                var bytes = new byte[65536];
                long totalWrote = 0;
                // Reports zero up front so a listener learns the total before any bytes move.
                progress.Report(Tuple.Create(totalWrote, sourceStream.Length));
                int wrote;
                do
                {
                    wrote = await sourceStream.ReadAsync(bytes, 0, bytes.Length)
                        .ConfigureAwait(continueOnCapturedContext: false);
                    // A fresh token per chunk starts the timer as each write begins; if the write
                    // runs past chunkTimeout the token is cancelled and the registration closes
                    // the source stream.
                    using (var timeoutCancellationTokenSource = new CancellationTokenSource(chunkTimeout))
                    using (timeoutCancellationTokenSource.Token.Register(sourceStream.Close))
                    {
                        await stream.WriteAsync(bytes, 0, wrote, timeoutCancellationTokenSource.Token)
                            .ConfigureAwait(continueOnCapturedContext: false);
                    }
                    totalWrote += wrote;
                    // The final zero-byte read ends the loop without a duplicate progress report.
                    if (wrote != 0)
                    {
                        progress.Report(Tuple.Create(totalWrote, sourceStream.Length));
                    }
                } while (wrote != 0);
            }
        }

        protected override bool TryComputeLength(out long length)
        {
            // Length needs a seekable source; the uploader buffers non-seekable input into memory
            // before building this content.
            length = sourceStream.Length;
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                sourceStream.Dispose();
            }

            base.Dispose(disposing);
        }

        private void PrepareContent()
        {
            if (consumed)
            {
                if (sourceStream.CanSeek)
                {
                    sourceStream.Position = 0L;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }

            consumed = true;
        }
    }
}
