namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents a downloader for packages
    /// </summary>
    /// <typeparam name="T">The type of package meta</typeparam>
    public interface IPackageDownloader<in T> where T : IPackageMeta
    {
        /// <summary>
        /// Raised when an asset download has been created.
        /// </summary>
        event System.EventHandler<EventArgs<IAssetDownload>> AssetDownloadCreated;

        /// <summary>
        /// Returns whether the product is downloading
        /// </summary>
        /// <param name="packageMeta">The product meta</param>
        /// <returns>Whether the product is downloading</returns>
        bool IsDownloading(T packageMeta);

        /// <summary>
        /// Creates a new asset download
        /// </summary>
        /// <param name="packageMeta">The package meta</param>
        IAssetDownload Create(T packageMeta);

        /// <summary>
        /// Creates a new asset download
        /// </summary>
        /// <param name="packageMeta">The product meta</param>
        /// <param name="assetDownloadType">The method of retrieving downloadable assets</param>
        IAssetDownload Create(T packageMeta, AssetDownloadType assetDownloadType);

        /// <summary>
        /// Gets a download
        /// </summary>
        /// <param name="packageMeta">The product meta</param>
        /// <returns>The download</returns>
        IAssetDownload Get(T packageMeta);
    }
}
