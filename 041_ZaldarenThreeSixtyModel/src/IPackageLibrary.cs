using System;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents a library of packages
    /// </summary>
    /// <typeparam name="T">The product meta type</typeparam>
    public interface IPackageLibrary<out T> where T : IPackageMeta
    {
        /// <summary>
        /// Raised when a product has been published.
        /// </summary>
        [System.Obsolete("This method has been deprecated. Please use IPackageLibrary.TypedDownloadCreated instead.", true)]
        event EventHandler<EventArgs<string>> DownloadCreated;

        /// <summary>
        /// Raised when a product has downloads progress.
        /// </summary>
        [System.Obsolete("This method has been deprecated. Please use IPackageLibrary.TypedDownloadProgressed instead.", true)]
        event EventHandler<EventArgs<string, int>> DownloadProgressed;

        /// <summary>
        /// Raised when a product download has completed.
        /// </summary>
        /// <remarks>
        /// The second argument refers to the status of the download operation.
        /// </remarks>
        [System.Obsolete("This method has been deprecated. Please use IPackageLibrary.TypedDownloadCompleted instead.", true)]
        event EventHandler<EventArgs<string, DownloadResultStatus>> DownloadCompleted;

        /// <summary>
        /// Raised when a product has been published.
        /// </summary>
        event EventHandler<EventArgs<Download>> TypedDownloadCreated;

        /// <summary>
        /// Raised when a product has downloads progress.
        /// </summary>
        event EventHandler<EventArgs<Download, int>> TypedDownloadProgressed;

        /// <summary>
        /// Raised when a product download has completed.
        /// </summary>
        /// <remarks>
        /// The second argument refers to the status of the download operation.
        /// </remarks>
        event EventHandler<EventArgs<Download, DownloadResultStatus>> TypedDownloadCompleted;

        /// <summary>
        /// Gets all product metas
        /// </summary>
        /// <value>The product metas</value>
        IEnumerable<T> Metas { get; }

        /// <summary>
        /// Gets whether a package exists
        /// </summary>
        /// <param name="packageId">The package ID</param>
        /// <returns>Whether the package exists</returns>
        bool IsPublished(string packageId);

        /// <summary>
        /// Gets whether a package has been downloaded
        /// </summary>
        /// <param name="packageId">The package ID</param>
        /// <returns>Whether the package has been downloaded</returns>
        bool IsDownloaded(string packageId);

        /// <summary>
        /// Gets whether a package is currently being downloaded
        /// </summary>
        /// <param name="packageId">The package ID</param>
        /// <returns>Whether the package is currently being downloaded</returns>
        bool IsDownloading(string packageId);

        /// <summary>
        /// Returns a download an existing download
        /// </summary>
        /// <param name="packageId">The package ID</param>
        /// <returns>The download</returns>
        Download GetDownload(string packageId);

        /// <summary>
        /// Creates a download
        /// </summary>
        /// <param name="packageId">The package ID</param>
        void CreateDownload(string packageId);

        /// <summary>
        /// Cancels a product download.
        /// </summary>
        /// <param name="packageId">The product ID.</param>
        void CancelDownload(string packageId);
    }
}
