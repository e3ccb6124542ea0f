/*
 * Carries the outcome of one URL download: a status, the URL, a stream and an optional exception.
 */
using System;
using System.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    internal sealed class DownloadCompletedEventArgs : EventArgs
    {
        public DownloadResultStatus Result { get; }
        public Uri Uri { get; }
        public Stream Stream { get; }
        /// <summary>
        /// Set only for failed downloads; null when the constructor is called without it.
        /// </summary>
        public Exception Error { get; }

        public DownloadCompletedEventArgs(
            DownloadResultStatus result,
            Uri uri,
            Stream stream,
            Exception error = null
        )
        {
            Result = result;
            Uri = uri;
            Stream = stream;
            Error = error;
        }
    }
}
