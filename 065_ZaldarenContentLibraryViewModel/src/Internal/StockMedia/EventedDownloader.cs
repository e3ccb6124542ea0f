/*
 * Wraps an HTTP client wrapper so that downloads are started by URL and their outcomes are raised
 * as DownloadCompleted events. It keeps two URL-keyed maps, one for requests in flight and one for
 * requests that finished successfully. StartDownload uses them to skip a URL that is already
 * downloading or already downloaded. The client's completion handler updates both maps before
 * raising the event, so a handler calling IsDownloading or IsDownloaded sees the new state. Each
 * map has its own lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zaldaren.Net.Http;
using Zaldaren.ThreeSixty.Model;
using Microsoft.VisualStudio.Threading;
using Microsoft.Extensions.Logging;
using Zaldaren.Diagnostics;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    internal sealed class EventedDownloader : IEventedDownloader
    {
        /// <summary>
        /// A URL missing from either map counts as false, because TryGetValue leaves the default
        /// value in place.
        /// </summary>
        private readonly Dictionary<Uri, bool> downloadingDictionary;
        private readonly object downloadingDictionaryLock;
        private readonly Dictionary<Uri, bool> downloadedDictionary;
        private readonly object downloadedDictionaryLock;
        private readonly IHttpClientWrapper httpClient;
        public event EventHandler<DownloadCompletedEventArgs> DownloadCompleted;

        public EventedDownloader(IHttpClientWrapper httpClient)
        {
            this.httpClient = httpClient;
            downloadingDictionary = new Dictionary<Uri, bool>();
            downloadingDictionaryLock = new object();
            downloadedDictionary = new Dictionary<Uri, bool>();
            downloadedDictionaryLock = new object();
            SubscribeToEvents();
        }

        /// <summary>
        /// Clears only the in-progress map; the downloaded map is left as is.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeFromEvents();
            lock (downloadingDictionaryLock)
                downloadingDictionary.Clear();
            httpClient?.Dispose();
        }

        public bool IsDownloading(Uri uri) => GetDownloadingUri(uri);
        public bool IsDownloaded(Uri uri) => GetDownloadedUri(uri);

        /// <summary>
        /// A URL whose last attempt failed or was canceled is marked not downloaded, so it can be
        /// started again here.
        /// </summary>
        public void StartDownload(Uri uri)
        {
            if (IsDownloading(uri) || IsDownloaded(uri))
                return;

            SetDownloadingUri(uri, true);
            SetDownloadedUri(uri, false);

            // Not awaited; the outcome arrives only through the client's completion event.
            httpClient.DownloadDataAsync(uri).Forget();
        }

        private void SubscribeToEvents()
        {
            httpClient.DownloadDataCompleted += HttpClientDownloadCompleted;
        }

        private void UnsubscribeFromEvents()
        {
            httpClient.DownloadDataCompleted -= HttpClientDownloadCompleted;
        }

        private bool GetDownloadingUri(Uri uri)
        {
            lock (downloadingDictionaryLock)
            {
                downloadingDictionary.TryGetValue(uri, out var value);
                return value;
            }
        }

        private void SetDownloadingUri(Uri uri, bool downloading)
        {
            lock (downloadingDictionaryLock)
            {
                if (!downloadingDictionary.ContainsKey(uri))
                    downloadingDictionary.Add(uri, downloading);
                else
                    downloadingDictionary[uri] = downloading;
            }
        }

        private bool GetDownloadedUri(Uri uri)
        {
            lock (downloadedDictionaryLock)
            {
                downloadedDictionary.TryGetValue(uri, out var value);
                return value;
            }
        }

        private void SetDownloadedUri(Uri uri, bool downloaded)
        {
            lock (downloadedDictionaryLock)
            {
                if (!downloadedDictionary.ContainsKey(uri))
                    downloadedDictionary.Add(uri, downloaded);
                else
                    downloadedDictionary[uri] = downloaded;
            }
        }

        /// <summary>
        /// The URL is read back from UserState, so this handler depends on the wrapper passing the
        /// requested URI as the user state. Canceled and failed outcomes carry Stream.Null, so
        /// handlers always receive a non-null stream. A success wraps the returned data in a new
        /// stream that the event handler then owns.
        /// </summary>
        private void HttpClientDownloadCompleted(object sender, DownloadDataCompletedEventArgs args)
        {
            var uri = (Uri)args.UserState;

            SetDownloadingUri(uri, false);
            SetDownloadedUri(uri, args.Error == null && !args.Cancelled);

            if (args.Cancelled)
            {
                NotifyDownloadCompleted(DownloadResultStatus.Canceled, uri, Stream.Null);
            }
            else if (args.Error != null)
            {
                NotifyDownloadCompleted(DownloadResultStatus.Failed, uri, Stream.Null, args.Error);
            }
            else
            {
                NotifyDownloadCompleted(DownloadResultStatus.Succeeded, uri, new IO.NativeMemoryStream(args.Result, true));
            }
        }

        private void NotifyDownloadCompleted(
            DownloadResultStatus resultStatus,
            Uri uri,
            Stream stream,
            Exception error = null
        )
        {
            OnDownloadCompleted(new DownloadCompletedEventArgs(resultStatus, uri, stream, error));
        }

        private void OnDownloadCompleted(DownloadCompletedEventArgs args)
        {
            DownloadCompleted?.Invoke(this, args);
        }
    }
}
