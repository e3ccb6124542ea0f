using System.ComponentModel;

namespace Zaldaren.Net.Http
{
    /// <summary>
    /// Provides data for the DownloadDataCompleted event.
    /// </summary>
    public sealed class DownloadDataCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Gets the data that is returned from a call to the DownloadDataAsync method.
        /// </summary>
        public byte[] Result { get; } 

        /// <summary>
        /// Initializes a new instance of the DownloadDataCompletedEventArgs class.
        /// </summary>
        /// <param name="result">The downloaded data for the original asynchronous invocation.</param>
        /// <param name="error">Any error that occurred during the asynchronous operation.</param>
        /// <param name="canceled">Indicates whether the asynchronous operation was cancelled</param>
        /// <param name="userState">The unique identifier for the asynchronous task.</param>
        internal DownloadDataCompletedEventArgs(byte[] result, System.Exception error, bool canceled, object userState) : base(error, canceled, userState)
        {
            // The wrapper passes an empty array, never null, when the download failed or was
            // cancelled. Check Error and Cancelled rather than Result; UserState holds the
            // requested Uri.
            Result = result;
        }
    }
}
