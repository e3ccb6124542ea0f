/*
 * Downloads a URI through the wrapped HTTP client and returns the data wrapped in a
 * NativeMemoryStream; disposing the downloader disposes the client.
 */
using System;
using System.IO;
using Zaldaren.IO;
using Zaldaren.Net.Http;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class Downloader : IDownloader
    {
        private readonly IHttpClientWrapper httpClient;

        public Downloader(IHttpClientWrapper httpClient)
        {
            this.httpClient = httpClient;
        }

        public void Dispose()
        {
            this.httpClient?.Dispose();
        }

        public Stream Download(Uri uri)
        {
            return new NativeMemoryStream(httpClient.DownloadData(uri), true);
        }
    }
}
