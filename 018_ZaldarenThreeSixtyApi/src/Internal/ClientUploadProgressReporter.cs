/*
 * Turns an IClient's send-progress events into whole-percent reports for one upload target. The
 * constructor subscribes to HttpSendProgress and Dispose unsubscribes, so the reporter must be
 * disposed once the upload ends or the handler stays attached to the client.
 */
using System;
using System.Net.Http.Handlers;
using Zaldaren.Doubles.Net.Http;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal sealed class ClientUploadProgressReporter : IDisposable
    {
        private readonly IClient client;
        private readonly Uri uploadUri;
        private readonly IProgress<int> progress;

        public ClientUploadProgressReporter(IClient client, Uri uploadUri, IProgress<int> progress)
        {
            this.client = client;
            this.uploadUri = uploadUri;
            this.progress = progress;
            this.client.HttpSendProgress += OnHttpSendProgress;
        }

        public void Dispose()
        {
            this.client.HttpSendProgress -= OnHttpSendProgress;
        }

        private void OnHttpSendProgress(object sender, HttpProgressEventArgs args)
        {
            // Events for a different request URI are skipped, but events whose UserState is not an
            // IHttpRequestMessage still get through.
            if (args.UserState is IHttpRequestMessage requestMessage && requestMessage.RequestUri != uploadUri)
            {
                return;
            }

            if (!args.TotalBytes.HasValue)
            {
                return;
            }

            // Math.Round rounds midpoints to even: 1 of 8 bytes gives 12.5, which is reported as
            // 12.
            var percentProgress = (int)Math.Round((float)args.BytesTransferred / args.TotalBytes.Value * 100);
            this.progress.Report(percentProgress);
        }
    }
}
