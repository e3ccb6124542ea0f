using System;

namespace Zaldaren.Design
{
    /// <summary>
    /// Extends EventType class to carry UrlTest related values.
    /// </summary>
    internal sealed class UrlTestEventArgs : EventArgs
    {
        /// <summary>
        /// Indictaes the url that was tested
        /// </summary>
        public string Url { get; }

        /// <summary>
        /// Indicates the result of the UrlTest
        /// </summary>
        public UrlTestResult UrlTestResult { get; }

        /// <summary>
        /// Initializes a new instance of the UrlTestArgs class.
        /// </summary>
        /// <param name="url">The Url tested.</param>
        /// <param name="urlTestResult">The Result of the Test.</param>
        public UrlTestEventArgs(string url, UrlTestResult urlTestResult)
        {
            // Stored as given; no check is made for null or empty values.
            Url = url;
            UrlTestResult = urlTestResult;
        }
    }
}
